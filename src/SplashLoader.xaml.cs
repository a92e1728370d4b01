/*
 * Shows a splash window whose Loaded handler starts a worker thread that runs the launcher's
 * startup steps. The worker posts status text through Dispatcher.Invoke, because only the UI
 * thread may touch txtLoading. It then opens MainWindow and closes the splash on the UI thread.
 * The delegate fields must be assigned in Window_Loaded before the thread starts.
 */
using System;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Threading;

namespace Launcherv1
{
    /// <summary>
    /// Interaction logic for SplashLoader.xaml
    /// </summary>
    public partial class SplashLoader : Window
    {
        Thread loadingThread;

        private delegate void ShowDelegate(string txt);
        ShowDelegate showDelegate;

        private delegate void HideDelegate();

        private delegate void MainFormDelegate();

        MainFormDelegate mainFormDelegate;

        private delegate void ShowMainFormDelegate();

        ShowMainFormDelegate showMainFormDelegate;

        public SplashLoader()
        {
            InitializeComponent();
        }

        // Updates the loading text
        void showProgrss(string txt)
        {
            // Runs only on the UI thread, reached through showDelegate from load.
            txtLoading.Text = txt;
        }

        void createMain()
        {

        }

        void openMainForm()
        {
            // Runs through showMainFormDelegate, so the new window is created on the splash's UI
            // thread.
            MainWindow newWindow = new MainWindow();
            newWindow.Show();
        }

        void load()
        {
            // Pause in milliseconds between steps; it blocks only the worker thread, not the UI.
            int wait = 50;
            Thread.Sleep(wait);

            this.Dispatcher.Invoke(showDelegate, "Searching for Centurion...");
            // The Build calls run on the worker thread, so the splash can repaint while they
            // execute.
            MainWindow.TR_Launcher.BuildSoftwareInfomartionCenturion();

            MainWindow.TR_Launcher.BuildWebAd();

            this.Dispatcher.Invoke(showDelegate, "Searching for DirectLink....");
            MainWindow.TR_Launcher.BuildSoftwareInfomartionDirectLink();

            Thread.Sleep(wait);

            this.Dispatcher.Invoke(showDelegate, "Checking Internet Connection...");

            this.Dispatcher.Invoke(showDelegate, "Checking Updates for Centurion....");

            this.Dispatcher.Invoke(showDelegate, "Checking Updates for DirectLink....");

            // Opens the main window before the Close below, so it is already shown when the splash
            // goes away.
            this.Dispatcher.Invoke(showMainFormDelegate);

            Thread.Sleep(wait);

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => Close()));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            showDelegate = new ShowDelegate(showProgrss);
            mainFormDelegate = new MainFormDelegate(createMain);
            showMainFormDelegate = new ShowMainFormDelegate(openMainForm);
            Launcherv1.Classes.UI.assignCursorLoading(this);
            // A new Thread is a foreground thread by default, so the process stays alive until
            // load returns.
            loadingThread = new Thread(this.load);
            loadingThread.Start();
        }
    }
}
