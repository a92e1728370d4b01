/*
 * Checks how a product's install folder and version are found, using throwaway folders under the
 * temp path. PlaceProduct writes the location file that BuildSofwareInfomation reads, then builds
 * the product folder and its exe beneath it. Each test then calls a launcher build method and
 * checks isExisting, the root folder and LocalVersion. Dispose removes both the location files and
 * the folders.
 */
using System;
using System.IO;
using Launcherv1.Classes;
using Xunit;

namespace Launcherv1.Tests
{
    /// <summary>
    /// Each product's location comes from the &lt;temp&gt;\&lt;exe&gt;_loc.txt that the folder
    /// dialog writes; these tests write it and remove it again.
    /// </summary>
    public class SoftwareTests : IDisposable
    {
        /// <summary>
        /// A unique parent per instance that ends in a separator, because the saved location and
        /// the subfolder are joined with no separator between them.
        /// </summary>
        private readonly string parent = Path.Combine(Path.GetTempPath(), "launcher-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly Launcher launcher = new Launcher();

        private string PlaceProduct(string exe, string folder)
        {
            File.WriteAllText(Path.GetTempPath() + exe + "_loc.txt", parent);
            string root = parent + folder;
            Directory.CreateDirectory(root);
            // The launcher's own assembly stands in as the exe, so FileVersionInfo finds a real
            // product version in it.
            File.Copy(typeof(Launcher).Assembly.Location, Path.Combine(root, exe));
            return root;
        }

        [Fact]
        public void SplashFindsAnInstalledProductAndItsVersion()
        {
            string root = PlaceProduct("centurion.exe", "Centurion");

            launcher.BuildSoftwareInfomartionCenturion();

            Assert.True(launcher.Centurion.isExisting);
            Assert.Equal(root, launcher.Centurion.RootDirectoryofSoftware);
            // The expected version is the product version of the copied launcher assembly.
            Assert.Equal("2.0.95.0", launcher.Centurion.LocalVersion);
        }

        [Fact]
        public void AFolderWithoutItsExeIsStillInstalledWithNoVersion()
        {
            string root = PlaceProduct("DirectLink.exe", "Directlink");
            // The folder stays, so isInstalled still holds, but SetLocalVersion finds no exe and
            // sets LocalVersion to null.
            File.Delete(Path.Combine(root, "DirectLink.exe"));

            launcher.BuildSoftwareInfomartionDirectLink();

            Assert.True(launcher.DirectLink.isInstalled());
            Assert.True(launcher.DirectLink.isExisting);
            Assert.Null(launcher.DirectLink.LocalVersion);
        }

        [Fact]
        public void AMissingFolderIsNotInstalled()
        {
            PlaceProduct("centurion.exe", "Centurion");
            // The location file still points at the deleted parent, so the folder check fails and
            // SetLocalVersion is never called, leaving LocalVersion at its default null.
            Directory.Delete(parent, true);

            launcher.BuildSoftwareInfomartionCenturion();

            Assert.False(launcher.Centurion.isInstalled());
            Assert.False(launcher.Centurion.isExisting);
            Assert.Null(launcher.Centurion.LocalVersion);
        }

        [Fact]
        public void AFlagFileThatWasReadCanBeWrittenAgain()
        {
            string flag = Path.GetTempPath() + "flag-Centurion.txt";
            File.WriteAllText(flag, "a.dll\n\nb.dll\n");

            // The blank line in the file is expected to be skipped.
            Assert.Equal(new[] { "a.dll", "b.dll" }, launcher.ReadFlagFile(new Software { SoftwareName = "Centurion" }));
            // This second write throws if ReadFlagFile left the file open.
            File.WriteAllText(flag, "");
        }

        /// <summary>
        /// xUnit disposes after each test; File.Delete doesn't throw for files a test never wrote.
        /// </summary>
        public void Dispose()
        {
            File.Delete(Path.GetTempPath() + "flag-Centurion.txt");
            File.Delete(Path.GetTempPath() + "centurion.exe_loc.txt");
            File.Delete(Path.GetTempPath() + "DirectLink.exe_loc.txt");
            if (Directory.Exists(parent))
            {
                Directory.Delete(parent, true);
            }
        }
    }
}
