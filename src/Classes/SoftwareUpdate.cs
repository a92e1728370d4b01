using WinSparkleDotNet;

namespace Launcherv1.Classes
{
    /// <summary>
    /// Checks a product's update feed, and runs the launcher's own updater.
    /// </summary>
    public static class SoftwareUpdate
    {
        /// <summary>
        /// The launcher's own updater. MainWindow cleans it up on every normal close.
        /// </summary>
        public static WinSparkle _updater = new WinSparkle();

        /// <summary>
        /// RemoteVersion becomes the feed's version, null when the feed can't be read, and
        /// IsNeededtoUpdate is true only when the feed's version is newer than LocalVersion.
        /// </summary>
        public static void CheckUpdateViaAppcast(Software software)
        {
            software.RemoteVersion = AppCast.ReadAppCastVersion(software.SoftwareName);
            software.IsNeededtoUpdate = new Launcher().isNeededToUpdate(software.RemoteVersion, software.LocalVersion);
        }

        public static void CheckUpdateViaAppcastwithoutUI(string softwarename)
        {
            _updater.SetAppCastUrl(AppCast.FeedUrl(softwarename));
            _updater.CheckUpdateWithoutUi();
            _updater.Init();
        }
    }
}
