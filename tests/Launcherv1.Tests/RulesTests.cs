/*
 * Pins the launcher's rules for update messages and version comparisons by checking the outputs
 * the launcher's methods return for sample versions, including the null and empty inputs.
 */
using Launcherv1.Classes;
using Xunit;

namespace Launcherv1.Tests
{
    public class RulesTests
    {
        [Fact]
        public void NeedsToUpdateMessageShowsDirectLinkByItsSpokenName()
        {
            // The product key "Directlink" is expected to show as a two-word name, and the message
            // is expected to be empty when either version is missing.
            Assert.Equal("Your version of Direct Link is 5.1, most current version is 5.2.", Messages.setMessage_NeedstoUpdate("Directlink", "5.1", "5.2"));
            Assert.Equal("", Messages.setMessage_NeedstoUpdate("Centurion", "", "5.2"));
            Assert.Equal("", Messages.setMessage_NeedstoUpdate("Centurion", "5.1", null));
        }

        [Fact]
        public void UpdatedMessageNeedsALocalVersion()
        {
            Assert.Equal("Centurion is up to date: Your version of Centurion is 5.2, most current version is 5.2.", Messages.setMessage_Updated("Centurion", "5.2", "5.2"));
            Assert.Equal("", Messages.setMessage_Updated("Centurion", null, "5.2"));
        }

        [Fact]
        public void DirectLinkUpToTheBuggyBuildMustUpdate()
        {
            var launcher = new Launcher();
            // The build 5.4454 must update, the next build does not, and a missing version never
            // forces an update.
            Assert.True(launcher.isDirectLinkMUSTUpdate("5.4454"));
            Assert.False(launcher.isDirectLinkMUSTUpdate("5.4455"));
            Assert.False(launcher.isDirectLinkMUSTUpdate(null));
        }

        [Fact]
        public void OnlyAnOlderLocalVersionNeedsAnUpdate()
        {
            var launcher = new Launcher();
            Assert.True(launcher.isNeededToUpdate("5.2.1", "5.2"));
            Assert.False(launcher.isNeededToUpdate("5.2", "5.2"));
            // A missing feed or local version counts as no update, which is what
            // CheckUpdateViaAppcast relies on when a feed can't be read.
            Assert.False(launcher.isNeededToUpdate(null, "5.2"));
            Assert.False(launcher.isNeededToUpdate("5.2", null));
        }
    }
}
