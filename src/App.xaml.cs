using System;
using System.Collections.Generic;
using System.Windows;

namespace Launcherv1
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Microsoft.Shell;

    // The App class must implement ISingleInstanceApp interface
    public partial class App : Application, ISingleInstanceApp
    {
        public int counter;
        public MainWindow mainWindow;

        private const string Unique = "My_Unique_Application_String";

        [STAThread]
        public static void Main()
        {
            // Only the first copy gets past this check. A later start skips Run and exits, leaving
            // the running copy to bring its window forward.
            if (SingleInstance<App>.InitializeAsFirstInstance(Unique))
            {
                Launcherv1.Classes.Launcher.SetProgramIsInsideTheTray("false");
                var application = new App();

                application.InitializeComponent();
                application.Run();
                // Allow single instance code to perform cleanup operations
                SingleInstance<App>.Cleanup();
            }
        }

        #region ISingleInstanceApp Members

        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            // Bring window to foreground
            if (Current.MainWindow.WindowState == WindowState.Minimized)
            {
                // A second launch while the window is minimized restores it, so the program is no
                // longer in the tray.
                Launcherv1.Classes.Launcher.SetProgramIsInsideTheTray("false");
                Current.MainWindow.WindowState = WindowState.Normal;
            }

            Current.MainWindow.Activate();
            Current.MainWindow.BringIntoView();

            return true;
        }

        #endregion

        protected override void OnStartup(StartupEventArgs e)
        {
            // App.xaml sets no StartupUri, so this splash is the first window shown.
            var sw = new SplashLoader();
            sw.Show();
        }
    }
}
