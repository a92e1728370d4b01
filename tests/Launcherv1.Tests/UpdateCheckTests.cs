/*
 * Checks the update-feed path against a feed file in a temp folder rather than over the network.
 * The constructor writes one feed file and points AppCast.AppCastAddress, a static setting, at
 * that folder. CheckUpdateViaAppcast then sets RemoteVersion from the feed and compares it with
 * LocalVersion. A product with no feed file stands for a feed that can't be reached.
 */
using System;
using System.IO;
using Launcherv1.Classes;
using Xunit;

namespace Launcherv1.Tests
{
    /// <summary>
    /// The feed address setting points at a folder of this machine. The tests share the product
    /// names that AppCast downloads under, so they stay in this one class and run one at a time.
    /// </summary>
    public class UpdateCheckTests : IDisposable
    {
        private readonly string feeds = Path.Combine(Path.GetTempPath(), "launcher-feeds-" + Guid.NewGuid().ToString("N"));

        public UpdateCheckTests()
        {
            Directory.CreateDirectory(feeds);
            File.WriteAllText(Path.Combine(feeds, "appcast_centurion.xml"),
                "<rss version=\"2.0\" xmlns:sparkle=\"http://www.andymatuschak.org/xml-namespaces/sparkle\"><channel><item>" +
                "<enclosure url=\"http://localhost/Centurion%20Setup.exe\" sparkle:version=\"5.2.1\" type=\"application/octet-stream\" />" +
                "</item></channel></rss>");
            // A file URI ending in a separator, so a feed's file name can be appended to it.
            AppCast.AppCastAddress = new Uri(feeds + Path.DirectorySeparatorChar).AbsoluteUri;
        }

        [Fact]
        public void OnlyAnOlderLocalVersionNeedsTheFeedsUpdate()
        {
            var older = new Software { SoftwareName = "Centurion", LocalVersion = "5.2" };
            var same = new Software { SoftwareName = "Centurion", LocalVersion = "5.2.1" };

            SoftwareUpdate.CheckUpdateViaAppcast(older);
            SoftwareUpdate.CheckUpdateViaAppcast(same);

            Assert.Equal("5.2.1", older.RemoteVersion);
            // The feed's 5.2.1 is newer than 5.2, so an update is needed; with an equal local
            // version it isn't.
            Assert.True(older.IsNeededtoUpdate);
            Assert.Equal("5.2.1", same.RemoteVersion);
            Assert.False(same.IsNeededtoUpdate);
        }

        [Fact]
        public void AFeedThatCannotBeReachedGivesNoRemoteVersion()
        {
            var directlink = new Software { SoftwareName = "Directlink", LocalVersion = "5.5" };

            SoftwareUpdate.CheckUpdateViaAppcast(directlink);

            // No feed file exists for this product, so RemoteVersion stays null and
            // isNeededToUpdate returns false.
            Assert.Null(directlink.RemoteVersion);
            Assert.False(directlink.IsNeededtoUpdate);
        }

        [Fact]
        public void TheInstallerUrlIsTheFirstEnclosures()
        {
            // The url attribute is expected back exactly as written, still percent-encoded.
            Assert.Equal("http://localhost/Centurion%20Setup.exe", AppCast.ReadAppcastFileURL("Centurion"));
        }

        public void Dispose()
        {
            // Removes the feed folder and its file after each test.
            Directory.Delete(feeds, true);
        }
    }
}
