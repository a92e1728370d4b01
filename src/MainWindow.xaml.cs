/*
 * Runs the launcher's main window, which shows two managed programs held on one shared static
 * Launcher (its Centurion and DirectLink members) and lets the user launch them, check and
 * download updates, open help, manuals, release notes and web pages. On Loaded it compares the
 * launcher's own file version with its appcast version, may show a forced-update warning, and then
 * starts a background STA thread that checks both programs silently. Worker threads change no
 * controls themselves: each UI change is a delegate field passed to Dispatcher.Invoke, so
 * setDelegates or setDelegateChangeSilentUpdate must fill those fields before a worker starts. Two
 * integer gates set with Interlocked let at most one startup check and one tab or per-program
 * refresh run at a time. The isAThreadRunning flag makes tab-change refreshes skip while a
 * per-program check is marked as running.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Diagnostics;
using Launcherv1.Classes;
using Launcherv1;
using System.Net;
using System.ComponentModel;


namespace Launcherv1
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static, so every window instance and every reader of the public TR_Launcher property
        /// shares this one Launcher and the software objects it holds.
        /// </summary>
        private static Launcher _trlauncher = new Launcher();
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        private BackgroundWorker worktime = new BackgroundWorker();

        /// <summary>
        /// Loaded flags per tab, indexed by tab number; setTabLoadedFunc writes indexes 0 and 1,
        /// and an index outside 0..2 throws IndexOutOfRangeException.
        /// </summary>
        private bool[] isTabLoaded = new bool[3];
        /// <summary>
        /// Written on the UI thread through informRunningThreadDel; while it is true,
        /// triggerUIChangesPerTab starts no refresh.
        /// </summary>
        private bool isAThreadRunning;
        /// <summary>
        /// Stays 0 until the forced-update message box has been shown, then becomes 1 so a later
        /// Loaded event does not ask again.
        /// </summary>
        private int dlMsgProcessed = 0;
        /// <summary>
        /// Set at the end of the version read in Loaded; frmLauncher_Activated reloads the ad page
        /// only once this is true.
        /// </summary>
        private static bool _isloadedcomplete = false;

        /// <summary>
        /// Gate for the tab refresh and the per-program check: 0 means free, 1 means a worker holds
        /// it; it is claimed with Interlocked.CompareExchange and set back to 0 in the worker's
        /// finally block.
        /// </summary>
        private int tabRefreshGate = 0;
        /// <summary>
        /// Gate for the startup silent check, with the same 0/1 meaning and release in a finally
        /// block.
        /// </summary>
        private int silentCheckGate = 0;
        /// <summary>
        /// Records the tab index most recently handed to a refresh worker.
        /// </summary>
        private static int globalIndex = 0;
        public static System.Text.StringBuilder ImageFolder;
        /// <summary>
        /// Holds the most recently started worker; all three thread starters assign it, so it
        /// refers only to the last thread created.
        /// </summary>
        private Thread loadingUpdatesThread;
        /// <summary>
        /// Each delegate type here matches one UI-changing method; its field is filled by
        /// setDelegates or setDelegateChangeSilentUpdate and then passed to Dispatcher.Invoke,
        /// whose extra arguments must match the delegate's parameters in number and type or the
        /// invoke throws.
        /// </summary>
        private delegate void setTabLoadedDelegate(int index, bool r);
        private setTabLoadedDelegate setTabLoaded;
        private delegate void setTabBtnVisibilityDelegate(Button b, Visibility v);
        private setTabBtnVisibilityDelegate setTabBtnVisibility;
        private delegate void showhideenableElement(int index);
        private showhideenableElement showhideenableElementDel;

        private delegate void informRunningThread(bool isrunning);
        private informRunningThread informRunningThreadDel;

        private delegate void refreshAds();
        private refreshAds refreshAdsDel;

        private delegate void setCheckerUpdateMessageDelegate(string message);
        private delegate void setDownloadAreaDelegate();

        private delegate void setUpdateButtonLabelText(string s,TextBlock txb,Button button, bool toEnable, string result);
        private setUpdateButtonLabelText setUpdateButtonLabelTextDel;

        private delegate void setGridVisibility(Visibility v);
        private setGridVisibility setGridVisibilityDel;

        private delegate void setButtonVisibility(Visibility v, Button b);
        private setButtonVisibility setButtonVisibilityDel;

        private delegate void setLaunchButtonText(int index);
        private delegate void setLaunchButtonTextIndividually(string text, Button button, bool isenabled);
        private setLaunchButtonTextIndividually setLaunchButtonTextIndividuallyDel;

        private delegate void setWarningTextFile(TextBlock txbox, string softwarename);
        private setWarningTextFile setWarningTextFileDel;

        private delegate void setWarningDebugInfo(Label lbl, string softwarename);
        private setWarningDebugInfo setWarningDebugInfoDel;
        
        public Uri StartupUri { get; private set; }
        
        public MainWindow()
        {
            InitializeComponent();
            // Registers this window as the application's main window, so
            // Application.Current.MainWindow returns it.
            System.Windows.Application.Current.MainWindow = this;

        }
        #region button functions
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Ends the process at once with exit code 0 instead of closing the window.
            Environment.Exit(0);
        }
        /// <summary>
        /// Public read-only access to the shared static Launcher instance.
        /// </summary>
        public static Launcherv1.Classes.Launcher TR_Launcher
        {
            get { return Launcherv1.MainWindow._trlauncher; }
        }
        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            // Minimizes through the named window element; the next line only logs the resulting
            // state.
            frmLauncher.WindowState = WindowState.Minimized;
            Console.WriteLine(this.WindowState);
        }
        #endregion

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void pnlTItleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // DragMove throws InvalidOperationException unless the left mouse button is down, so
            // only a left press on the title bar drags the window.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        #region mouse functions
        private void cnvMouseCatcher_MouseMove(object sender, MouseEventArgs e)
        {

        }
        #endregion
        #region Tabs

        /// <summary>
        /// Starts a tab refresh unless a per-program check is marked as running; the refresh itself
        /// is also dropped if its gate is held.
        /// </summary>
        void triggerUIChangesPerTab(int index)
        {
            if (!(isAThreadRunning))
            {
            OpenPopUpForImagesAndLabelUpdates(index);
            }
            
            
        }
        private void tabAll_SelectionChange(object sender, SelectionChangedEventArgs e)
        {

        }
        private void tabAll_GotFocus(object sender, RoutedEventArgs e)
        {
           
        }

        #endregion 
        #region buttons
        /// <summary>
        /// Runs on the UI thread and blocks it while the appcast is read. When online it stores the
        /// remote version, warns if the local copy is older, or reports the program as missing when
        /// no local version is known; in all three cases it then hands the button to
        /// SetLaunchButtonLink and refreshes the update text. The info file text is reloaded last.
        /// </summary>
        private void btnLaunch_Click(object sender, RoutedEventArgs e)
        {
            string appcastVersion = "";
            if (_trlauncher.isConnectedTotheInternet())
            {
                // The appcast version is written back to RemoteVersion so later text built from
                // the software object shows the value just read.
                appcastVersion = AppCast.ReadAppCastVersion(_trlauncher.Centurion.SoftwareName);
                _trlauncher.Centurion.RemoteVersion = appcastVersion;
                Console.WriteLine("Appcast version is " + appcastVersion);
                // A null LocalVersion is treated as the program not being found.
                if(_trlauncher.Centurion.LocalVersion != null)
                {
                    if (_trlauncher.isNeededToUpdate(appcastVersion, _trlauncher.Centurion.LocalVersion))
                        System.Windows.MessageBox.Show("Centuion is out of date! Your version is " + _trlauncher.Centurion.LocalVersion + ". The latest version is " + appcastVersion,
                            "JalnoRel - Centurion Version", MessageBoxButton.OK);
                    _trlauncher.SetLaunchButtonLink(sender, _trlauncher.Centurion);
                    _trlauncher.SetTextToUpdateButtons(txbUpdate, _trlauncher.Centurion);
                }
                else
                {
                    System.Windows.MessageBox.Show("Cannot find Centurion ", "JalnoRel - Centurion Missing", MessageBoxButton.OK);
                    _trlauncher.SetLaunchButtonLink(sender, _trlauncher.Centurion);
                    _trlauncher.SetTextToUpdateButtons(txbUpdate, _trlauncher.Centurion);

                }





            }
            else
            {
                System.Windows.MessageBox.Show("Updates cannot be checked becuase no connection is detected." + appcastVersion, "JalnoRel - Centurion Version", MessageBoxButton.OK);
                _trlauncher.SetLaunchButtonLink(sender, _trlauncher.Centurion);
                _trlauncher.SetTextToUpdateButtons(txbUpdate, _trlauncher.Centurion);



            }
            // Reloads the info text block from the program's info file after the launch handling
            // has finished.
            setWarningTextFileFunc(lblCEInfo, "Centurion");

        }
        void CheckRunningProcess()
        {
            BackgroundWorker bg = new BackgroundWorker();
           


        }
        /// <summary>
        /// Same flow as btnLaunch_Click for the DirectLink member, except that the appcast is read
        /// only when a local version is known.
        /// </summary>
        private void btnLaunchDL_Click(object sender, RoutedEventArgs e)
        {
            string appcastVersion = "";
            if (_trlauncher.isConnectedTotheInternet())
            {
                // Without a local version no appcast read is made, and the missing-program message
                // is shown instead.
                if(_trlauncher.DirectLink.LocalVersion != null)
                {
                appcastVersion = AppCast.ReadAppCastVersion(_trlauncher.DirectLink.SoftwareName);
                _trlauncher.DirectLink.RemoteVersion = appcastVersion;
                Console.WriteLine("Appcast version is " + appcastVersion);
                if (_trlauncher.isNeededToUpdate(appcastVersion, _trlauncher.DirectLink.LocalVersion))
                {
                    System.Windows.MessageBox.Show("DirectLink is out of date! Your version is " + _trlauncher.DirectLink.LocalVersion + ". The latest version is " + appcastVersion,
                        "JalnoRel - DirectLink Version", MessageBoxButton.OK);
                    _trlauncher.SetLaunchButtonLink(sender, _trlauncher.DirectLink);
                    _trlauncher.SetTextToUpdateButtons(txbUpdateDL, _trlauncher.DirectLink);
                }
                else
                {
                    _trlauncher.SetLaunchButtonLink(sender, _trlauncher.DirectLink);
                    _trlauncher.SetTextToUpdateButtons(txbUpdateDL, _trlauncher.DirectLink);
                }


                }
                else
                {
                    System.Windows.MessageBox.Show("Unable to find Direct Link.", "JalnoRel - DirectLink Version", MessageBoxButton.OK);
                    _trlauncher.SetLaunchButtonLink(sender, _trlauncher.DirectLink);
                    _trlauncher.SetTextToUpdateButtons(txbUpdateDL, _trlauncher.DirectLink);
                }
                
                

            }
            else
            {
                // With no connection, this branch refreshes only the update text.
                System.Windows.MessageBox.Show("Updates cannot be checked becuase no connection is detected.", "JalnoRel - DirectLink Version", MessageBoxButton.OK);
                _trlauncher.SetTextToUpdateButtons(txbUpdateDL, _trlauncher.DirectLink);
            }
            // Reloads the DirectLink info file text into lblDLInfo.
            setWarningTextFileFunc(lblDLInfo, "DirectLink");
        }

        
        
       
        /// <summary>
        /// Euclid's algorithm by recursion. Example with 1920 and 1080: (1920,1080) → (1080,840) →
        /// (840,240) → (240,120) → (120,0), which returns 120. With b equal to 0 it returns a, so
        /// both arguments 0 give 0.
        /// </summary>
        private static int GetGreatestCommonDivisor(int a, int b)
        {
            if (b == 0)
            {
                return a;
            }

            return GetGreatestCommonDivisor(b, a % b);
        }
        /// <summary>
        /// Reduces the primary screen size to its ratio and writes it to the console only. Example:
        /// 1920 by 1080 divided by their divisor 120 gives 16:9. Convert.ToInt32 rounds the
        /// device-independent sizes to whole numbers before the divisor is found.
        /// </summary>
        private static void getAspectRatio()
        {

            var screenSize = new Point();
            screenSize.X = System.Windows.SystemParameters.PrimaryScreenWidth;
            screenSize.Y = System.Windows.SystemParameters.PrimaryScreenHeight;
            int greatest = GetGreatestCommonDivisor(Convert.ToInt32(screenSize.X), Convert.ToInt32(screenSize.Y));
            var ratio = new Point(screenSize.X / greatest, screenSize.Y / greatest);
            Console.WriteLine(ratio.ToString());

        }
        #endregion
        #region miscellaneous stuffs
        private void frmLauncher_Loaded(object sender, RoutedEventArgs e)
        {

            // Sizes the viewbox to three quarters of the primary screen height, in
            // device-independent units.
            viewbox.Height = System.Windows.SystemParameters.PrimaryScreenHeight * .75;
            // The version is read from Launcherv1.exe in the launcher's own folder, whatever the
            // working directory.
            System.Diagnostics.FileVersionInfo launcherVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "Launcherv1.exe");
            // Reads the launcher's own remote version; the comparison below decides whether the
            // launcher updates itself.
            string appcast = Launcherv1.Classes.AppCast.ReadAppCastVersion("launcher");
            string current = launcherVersionInfo.ProductVersion;
            lblLauncherVersion.Content = current;
            _isloadedcomplete = true;
            Console.WriteLine("Appcast version is " + appcast);
            // When the appcast version is newer, the launcher's updater is started without showing
            // its UI.
            if (_trlauncher.isNeededToUpdate(appcast, current))
            {
                SoftwareUpdate.CheckUpdateViaAppcastwithoutUI("launcher");
            }
            
            // Records that the program is not in the tray; the flag is passed as the string
            // "false".
            Launcher.SetProgramIsInsideTheTray("false");
            UI.assignCursorDefault(this);

            // The forced-update prompt is shown at most once per window, guarded by
            // dlMsgProcessed.
            if (dlMsgProcessed == 0)
            {
                if (_trlauncher.isDirectLinkMUSTUpdate(_trlauncher.DirectLink.LocalVersion))
                {
                    MessageBoxResult result = System.Windows.MessageBox.Show("We have detected that you are using an old version of JalnoRel software. Please do a full install using the installation packages on our website. Would you like the launcher to open the download page now?", "Direct Link", MessageBoxButton.YesNo);
                    // The warning grid is shown whatever the user answers; Yes also opens the
                    // download page in the default browser.
                    grdWarning.Visibility = Visibility.Visible;
                    if (result == MessageBoxResult.Yes)
                    {
                        System.Diagnostics.Process.Start("http://jalnorel.example/index.php/support/downloads");

                    }

                    dlMsgProcessed = 1;
                }
                else
                {
                    grdWarning.Visibility = Visibility.Hidden;
                }
            }


            // The silent background check starts last, after the launcher's own version check and
            // the warning prompt have finished on the UI thread.
            SetUpThreadforSilentUpdate();
        }
        /// <summary>
        /// Blocks the update while the program is running: the executable name is checked without
        /// its .exe part, and only when no such process is found does the updater start.
        /// </summary>
        private void btnDownloadUpdateCent_Click(object sender, RoutedEventArgs e)
        {
            if (Launcherv1.Classes.RunningProcess.isThisProcessRunning(_trlauncher.Centurion.ExeName.Replace(".exe", "")))
            {
                System.Windows.MessageBox.Show("Please close " + _trlauncher.Centurion.ExeName + " before running an update", "JalnoRel");

            }
            else
            {
                AppCast.RunUpdater(_trlauncher.Centurion.SoftwareName);
            }
        }
        private void btnRemoteCent_Click(object sender, RoutedEventArgs e)
        {
            // Opens the Popup for the Centurion member as a modal dialog; the handler returns only
            // after it closes.
            new Popup(_trlauncher.Centurion).ShowDialog();

        }
        private void btnRemoteDL_Click(object sender, RoutedEventArgs e)
        {
            new Popup(_trlauncher.DirectLink).ShowDialog();
        }
        #endregion

        #region async function for silent update

        private void btnRemoteSocio_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnRemoteTB_Click(object sender, RoutedEventArgs e)
        {

        }

        private void frmLauncher_StateChanged(object sender, EventArgs e)
        {
        }



        #endregion

        #region method for backgroundworkers

        void setButtonText(int index)
        {
        }
        public void showMessage(string message)
        {

        }
        #endregion
        #region for silent thread

        /// <summary>
        /// Calls setButtonText, then clears the Launcher's load-checker flag for that tab index.
        /// </summary>
        public void ChangeButtonText(int index)
        {
            setButtonText(index);
            _trlauncher.setIsGoingToLoadChecker(false, index);
        }
        /// <summary>
        /// Must run on the UI thread because it writes control properties. Index 0 selects the
        /// Centurion controls and software and index 1 the DirectLink ones; any other index leaves
        /// all four locals null. It enables the launch button, then writes the update text from the
        /// software's state and disables the download button where a message is set.
        /// </summary>
        private void showhideenableElementMethod(int index)
        {
            Button _btnLaunch = null;
            Button _btndownloadbutton = null;
            TextBlock _textBlock = null;
            Software _software = null;

            if (index == 0)
            {
                _software = _trlauncher.Centurion;
                _btnLaunch = btnLaunch;
                _btndownloadbutton = btnDownloadUpdateCent;
                _textBlock = txbUpdate;
            }
            else if (index == 1)
            {
                _software = _trlauncher.DirectLink;
                _btnLaunch = btnLaunchDL;
                _btndownloadbutton = btnDownloadUpdateDL;
                _textBlock = txbUpdateDL;

            }
            else
            {

            }
            this.enableLaunchButton(_btnLaunch);
            #region txb message
            // A program that is not present gets a blank update text and a disabled download
            // button.
            if (_software.isExisting == false)
            {
                _btndownloadbutton.IsEnabled = false;
                _textBlock.Text = "";

            }
            else
            {
                // Convert.ToBoolean turns a null value into false, so an unknown update state
                // takes the up-to-date path.
                if (System.Convert.ToBoolean(_software.IsNeededtoUpdate) == true)
                {
                    _btndownloadbutton.IsEnabled = false;
                    _textBlock.Text = Messages.setMessage_NeedstoUpdate(_software.SoftwareName, _software.LocalVersion, _software.RemoteVersion);

                    // The compare is exact and case-sensitive, so the warning grid changes here
                    // only when SoftwareName equals "Directlink" character for character.
                    if (_software.SoftwareName == "Directlink")
                    {
                        if (_trlauncher.isDirectLinkMUSTUpdate(_software.LocalVersion))
                        {
                            grdWarning.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            grdWarning.Visibility = Visibility.Hidden;
                        }
                    }



                }
                else
                {
                    if (_software.isExisting == true)
                    {
                        // An empty or null remote version is shown as the server being
                        // unreachable, as no version comparison text can be built without it.
                        if (_software.RemoteVersion == "" || _software.RemoteVersion == null)
                        {
                            _btndownloadbutton.IsEnabled = false;
                            _textBlock.Text = "Unable to reach server.";
                        }
                        else
                        {
                            _btndownloadbutton.IsEnabled = false;
                            if (System.Convert.ToBoolean(_software.IsNeededtoUpdate) == true)
                            {
                                _textBlock.Text = Messages.setMessage_NeedstoUpdate(_software.SoftwareName, _software.LocalVersion, _software.RemoteVersion);
                            }
                            else
                            {
                                _textBlock.Text = Messages.setMessage_Updated(_software.SoftwareName, _software.LocalVersion, _software.RemoteVersion);

                            }

                        }


                    }
                    else
                    {
                        _textBlock.Text = "";
                    }






                }




            }
            #endregion
            // The load-checker flag for this index is cleared only after the text and buttons have
            // been set.
            _trlauncher.setIsGoingToLoadChecker(false, index);
        }
        /// <summary>
        /// Enables the given button; a null button throws NullReferenceException.
        /// </summary>
        public void enableLaunchButton(System.Windows.Controls.Button btn)
        {
            btn.IsEnabled = true;
        }
        /// <summary>
        /// Invoked on the UI thread through informRunningThreadDel, so workers change the flag only
        /// by marshalling.
        /// </summary>
        public void setIsRunningThread(bool isrunning)
        {
            this.isAThreadRunning = isrunning;
        }
        /// <summary>
        /// Marks a tab as loaded or not; the index must be 0, 1 or 2.
        /// </summary>
        private void setTabLoadedFunc(int index, bool r)
        {
            this.isTabLoaded[index] = r;
        }
        private void setTabBtnVisibilityFunc(Button b, Visibility v)
        {
            b.Visibility = Visibility.Visible; ;
        }
        #endregion

        /// <summary>
        /// Fills the delegate fields first, because the worker started below passes them to
        /// Dispatcher.Invoke and would find them unset otherwise.
        /// </summary>
        public void OpenPopUpForImagesAndLabelUpdates(int tabindex)
        {

            setDelegates();



            // Only one worker runs through this gate at a time: the flag flips from 0 to 1
            // atomically, and a call made while it is 1 is dropped, not queued.
            // SetUpThreadforSilentUpdateIndie shares the same tabRefreshGate field, so the two
            // kinds of worker also exclude each other.
            if (Interlocked.CompareExchange(ref this.tabRefreshGate, 1, 0) == 0)
            {


                // The lambda captures tabindex, so the worker refreshes the tab that was asked for
                // even if later calls are dropped at the gate.
                loadingUpdatesThread = new Thread(() =>
                {
                    // Any exception from the refresh is discarded; the finally block still reopens
                    // the gate so a later tab change can refresh again.
                    try
                    {


                        globalIndex = tabindex;
                        LoadImagesAndChangeText(tabindex);



                    }
                    catch
                    {

                    }
                    finally
                    {
                        // Reopening the gate with a plain write is enough here, as writing an int
                        // is atomic and only the gate's holder writes 0.
                        this.tabRefreshGate = 0;


                    }

                });

                // SetApartmentState must be called before Start, or it throws; the name carries
                // the tab index to tell workers apart in a debugger.
                loadingUpdatesThread.SetApartmentState(ApartmentState.STA);
                loadingUpdatesThread.Name = "launcherthreadloadimages" + tabindex;
                loadingUpdatesThread.Start();

            }
        }
        /// <summary>
        /// Rebuilds the three delegates used by tab refreshes; each call replaces the previous
        /// instances.
        /// </summary>
        public void setDelegates()
        {
            setTabLoaded = new setTabLoadedDelegate(setTabLoadedFunc);
            setTabBtnVisibility = new setTabBtnVisibilityDelegate(setTabBtnVisibilityFunc);
            showhideenableElementDel = new showhideenableElement(showhideenableElementMethod);

        }
        /// <summary>
        /// Runs on the worker thread. Dispatcher.Invoke blocks until the UI thread has run each
        /// delegate, so the controls for the tab are updated before the tab is marked loaded.
        /// </summary>
        void LoadImagesAndChangeText(int tabindex)
        {
            Thread.Sleep(5);
            this.Dispatcher.Invoke(this.showhideenableElementDel, tabindex);
            Thread.Sleep(5);
            this.Dispatcher.Invoke(this.setTabLoaded, tabindex, true);

        }
        /// <summary>
        /// Wires every delegate the silent checks use, including the three from setDelegates, since
        /// StartCheckingUpdateSilently also invokes setTabLoaded.
        /// </summary>
        public void setDelegateChangeSilentUpdate()
        {
            setDelegates();
            this.setUpdateButtonLabelTextDel = SetButtonlabelMessage;
            this.setLaunchButtonTextIndividuallyDel = setLaunchButtonTextIndividuallyMeth;
            this.refreshAdsDel = refreshWebBroswer;
            this.setWarningTextFileDel = setWarningTextFileFunc;
            this.setWarningDebugInfoDel = setWarningDebugInfoDelFunc;
            this.setGridVisibilityDel = setWarningVisibility;
            this.setButtonVisibilityDel = setButtonVisibilityFunc;
            this.informRunningThreadDel = setIsRunningThread;

        }
        /// <summary>
        /// Picks CenturionInfo.txt in the Centurion member's root folder when the name matches its
        /// SoftwareName, and DirectLinkInfo.txt in the DirectLink member's root folder for any
        /// other name. The whole file becomes the text; a missing file clears it.
        /// </summary>
        void setWarningTextFileFunc(TextBlock txb, string sofwarename)
        {
            string path;
            if (sofwarename == _trlauncher.Centurion.SoftwareName)
            {
                path = _trlauncher.Centurion.RootDirectoryofSoftware + "\\CenturionInfo.txt";
            }
            else
            {
                path = _trlauncher.DirectLink.RootDirectoryofSoftware + "\\DirectLinkInfo.txt";
            }

            if (_trlauncher.isFileExisting(path))
            {
                txb.Text = System.IO.File.ReadAllText(path);
            }
            else
            {
                txb.Text = "";
            }


        }
        /// <summary>
        /// Writes the given string into the label's content.
        /// </summary>
        void setWarningDebugInfoDelFunc(Label lbl, string info)
        {

            lbl.Content = info;
        }


        /// <summary>
        /// Exceptions from setting the warning grid's visibility are ignored.
        /// </summary>
        void setWarningVisibility(Visibility v)
        {
            try
            {
                grdWarning.Visibility = v;
            }
            catch
            {

            }
        }
        /// <summary>
        /// Applies the given visibility to the given button.
        /// </summary>
        void setButtonVisibilityFunc(Visibility v, Button b)
        {
            b.Visibility = v;
        }
        /// <summary>
        /// Shows the ad browser, hides the no-connection grid and reloads the ad address from the
        /// Launcher.
        /// </summary>
        void refreshWebBroswer()
        {
            webB_ads.Visibility = Visibility.Visible;
            grdNoNet.Visibility = Visibility.Hidden;
            webB_ads.Source = _trlauncher.WebAd;

        }
        /// <summary>
        /// Has two modes chosen by result. With "evaluate", text is a software name: a match with
        /// the Centurion member's name picks that program, any other name picks DirectLink, and the
        /// update flag decides between the needs-update and up-to-date messages, with the button
        /// disabled either way. With any other result value, text and toEnable are applied as
        /// given.
        /// </summary>
        void SetButtonlabelMessage(string text, TextBlock txb, Button button, bool toEnable, string result)
        {
            
            #region evaluate
            if (result == "evaluate")
            {
                Software _soft;
                if (text == _trlauncher.Centurion.SoftwareName)
                {
                    _soft = _trlauncher.Centurion;
                }
                else
                {
                    _soft = _trlauncher.DirectLink;
                }

                if (evaluateResult(text))
                {
                    txb.Text = Launcherv1.Classes.Messages.setMessage_NeedstoUpdate(_soft.SoftwareName, _soft.LocalVersion, _soft.RemoteVersion);
                    button.IsEnabled = false;
                }
                else
                {
                    txb.Text = Launcherv1.Classes.Messages.setMessage_Updated(_soft.SoftwareName, _soft.LocalVersion, _soft.RemoteVersion);
                    button.IsEnabled = false;
                }
            }
            #endregion
            #region set
            else
            {
                txb.Text = text;
                button.IsEnabled = toEnable;
            }
            #endregion



        }
        /// <summary>
        /// Applies the enabled state to the button.
        /// </summary>
        void setLaunchButtonTextIndividuallyMeth(string text, Button button, bool isenabled)
        {


                button.IsEnabled = isenabled;
            

        }
        /// <summary>
        /// Returns the update flag of the Centurion member when the name matches its SoftwareName
        /// and of the DirectLink member for any other name; a null flag counts as false.
        /// </summary>
        bool evaluateResult(string sofwarename)
        {
            if (sofwarename == _trlauncher.Centurion.SoftwareName)
            {
                if (System.Convert.ToBoolean(_trlauncher.Centurion.IsNeededtoUpdate) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (System.Convert.ToBoolean(_trlauncher.DirectLink.IsNeededtoUpdate) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Fills every delegate the silent check uses, then runs it on an STA worker; an exception
        /// is written to the console and the finally block reopens silentCheckGate.
        /// </summary>
        private void SetUpThreadforSilentUpdate()
        {
            setDelegateChangeSilentUpdate();


            // This uses its own gate, silentCheckGate, so the startup check does not block tab
            // refreshes and tab refreshes do not block it.
            if (Interlocked.CompareExchange(ref this.silentCheckGate, 1, 0) == 0)
            {


                loadingUpdatesThread = new Thread(() =>
                {
                    try
                    {

                        StartCheckingUpdateSilently();


                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        this.silentCheckGate = 0;
                    }

                });

                loadingUpdatesThread.SetApartmentState(ApartmentState.STA);
                loadingUpdatesThread.Name = "launcherthreadsilentchecker";
                loadingUpdatesThread.Start();

            }
        }

        /// <summary>
        /// Runs on the worker thread and changes controls only through Dispatcher.Invoke. Offline,
        /// it enables both launch buttons, writes the failure text with both download buttons
        /// disabled, hides the contact button and returns before marking tabs loaded. Online, it
        /// disables both launch buttons while checking, sets the warning grid from the DirectLink
        /// version, re-enables each launch button as installed or not, then reloads the ads, shows
        /// the contact button, clears the running flag and marks tabs 0 and 1 loaded.
        /// </summary>
        private void StartCheckingUpdateSilently()
        {
            if (!_trlauncher.isConnectedTotheInternet())
            {
                this.Dispatcher.Invoke(this.setLaunchButtonTextIndividuallyDel, "DirectLink", btnLaunchDL, true);
                this.Dispatcher.Invoke(this.setLaunchButtonTextIndividuallyDel, "Centurion", btnLaunch, true);
                this.Dispatcher.Invoke(this.setUpdateButtonLabelTextDel, "Failed to check updates. Please check your internet connection.", txbUpdate, btnDownloadUpdateCent, false, "set");
                this.Dispatcher.Invoke(this.setUpdateButtonLabelTextDel, "Failed to check updates. Please check your internet connection.", txbUpdateDL, btnDownloadUpdateDL, false, "set");
                this.Dispatcher.Invoke(this.setButtonVisibilityDel, Visibility.Hidden, btnContactCent);
                return;
            }
            


            this.Dispatcher.Invoke(this.setLaunchButtonTextIndividuallyDel, "Checking Updates", btnLaunch, false);
            this.Dispatcher.Invoke(this.setLaunchButtonTextIndividuallyDel, "Checking Updates", btnLaunchDL, false);

            //check directlink
            if (_trlauncher.DirectLink.isInstalled())
            {
                // The local version is read from the installed program before it is compared.
                _trlauncher.DirectLink.SetLocalVersion();
                if (_trlauncher.DirectLink.LocalVersion != null)
                {

                    // A string that Version cannot parse throws here; the exception reaches
                    // SetUpThreadforSilentUpdate's catch after both launch buttons were disabled.
                    var localversion = new Version(_trlauncher.DirectLink.LocalVersion);
                    var desiredversion = new Version("5.4454");
                    // Version compares each part as an integer: equal to the threshold gives 0 and
                    // shows the grid, 5.5 counts as lower than 5.4454 because 5 < 4454 and also
                    // shows it, and 5.4455 hides it.
                    if (localversion.CompareTo(desiredversion) <= 0)
                    {
                        this.Dispatcher.Invoke(this.setGridVisibilityDel, Visibility.Visible);
                    }
                    else
                    {
                        this.Dispatcher.Invoke(this.setGridVisibilityDel, Visibility.Hidden);
                    }
                }
                else
                {
                    this.Dispatcher.Invoke(this.setGridVisibilityDel, Visibility.Hidden);
                }

            }
            if (_trlauncher.Centurion.isInstalled())
            {
                // The Centurion local version is refreshed before its launch button is re-enabled
                // and its info text loaded.
                _trlauncher.Centurion.SetLocalVersion();
                this.Dispatcher.Invoke(this.setLaunchButtonTextIndividuallyDel, "Centurion", btnLaunch, true);
                this.Dispatcher.Invoke(this.setWarningTextFileDel, this.lblCEInfo, "Centurion");

            }
            else
            {
                this.Dispatcher.Invoke(this.setLaunchButtonTextIndividuallyDel, "Install Centurion", btnLaunch, true);
            }
            if (_trlauncher.DirectLink.isInstalled())
            {
                this.Dispatcher.Invoke(this.setLaunchButtonTextIndividuallyDel, "DirectLink", btnLaunchDL, true);
                this.Dispatcher.Invoke(this.setWarningTextFileDel, this.lblDLInfo, "DirectLink");
            }
            else
            {
                this.Dispatcher.Invoke(this.setLaunchButtonTextIndividuallyDel, "Install DirectLink", btnLaunchDL, true);
            }
            // These final steps run only on the online path, after both programs have been
            // checked.
            this.Dispatcher.Invoke(this.refreshAdsDel);
            this.Dispatcher.Invoke(this.setButtonVisibilityDel, Visibility.Visible, btnContactCent);
            this.Dispatcher.Invoke(this.informRunningThreadDel, false);
            this.Dispatcher.Invoke(this.setTabLoaded, 0, true);
            this.Dispatcher.Invoke(this.setTabLoaded, 1, true);
        }

        /// <summary>
        /// Uses the same tabRefreshGate as OpenPopUpForImagesAndLabelUpdates, so a per-program
        /// check and a tab refresh never run together; a call made while the gate is held is
        /// dropped.
        /// </summary>
        private void SetUpThreadforSilentUpdateIndie(TextBlock txb, Button btn, Software software)
        {
            setDelegateChangeSilentUpdate();

            if (Interlocked.CompareExchange(ref tabRefreshGate, 1, 0) == 0)
            {


                loadingUpdatesThread = new Thread(() =>
                {
                    try
                    {

                        StartCheckingUpdateSilentlyIndie(txb, btn, software);


                    }
                    catch
                    {

                    }
                    finally
                    {
                        tabRefreshGate = 0;
                    }

                });

                loadingUpdatesThread.SetApartmentState(ApartmentState.STA);
                loadingUpdatesThread.Name = "launcherthreadsilentcheckerindie";
                loadingUpdatesThread.Start();

            }
        }


        /// <summary>
        /// Runs on the worker thread. It marks a check as running first so tab changes start no
        /// refresh meanwhile, shows "Checking Updates..." with the download button disabled, and
        /// clears the running flag at the end.
        /// </summary>
        private void StartCheckingUpdateSilentlyIndie(TextBlock txb, Button btn, Software software)
        {
            Thread.Sleep(100);
            this.Dispatcher.Invoke(this.informRunningThreadDel, true);

            Thread.Sleep(100);
            this.Dispatcher.Invoke(this.setUpdateButtonLabelTextDel, "Checking Updates...", txb, btn, false, "set");
            if (_trlauncher.Centurion.isInstalled())
            {
                Thread.Sleep(100);
                // The appcast check runs on the worker thread; the evaluate step then picks the
                // message from the update flag set for the software named.
                SoftwareUpdate.CheckUpdateViaAppcast(_trlauncher.Centurion);
                this.Dispatcher.Invoke(this.setUpdateButtonLabelTextDel, software.SoftwareName, txb, btn, false, "evaluate");
            }
            else
            {
                Thread.Sleep(200);
                this.Dispatcher.Invoke(this.setUpdateButtonLabelTextDel, "", txb, btn, false, "set");
                this.Dispatcher.Invoke(this.setLaunchButtonTextIndividuallyDel, "Install" + software.SoftwareName, txb);
            }

            Thread.Sleep(1000);
            this.Dispatcher.Invoke(this.showhideenableElementDel);
            Thread.Sleep(100);
            this.Dispatcher.Invoke(this.informRunningThreadDel, false);
        }

        /// <summary>
        /// Hovering applies the drop-shadow effect taken from UI.setDropDownShadow;
        /// removerGlowHandler removes it.
        /// </summary>
        private void btnClose_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Button).Effect = Launcherv1.Classes.UI.setDropDownShadow(sender).Effect;
        }


        private void btnContactSocio_Click(object sender, RoutedEventArgs e)
        {
            CheckContactLink();
        }

        private void btnContactTB_Click(object sender, RoutedEventArgs e)
        {
            CheckContactLink();
        }
        /// <summary>
        /// Opens the contact page in the default browser through the shell.
        /// </summary>
        private void CheckContactLink()
        {
            if (_trlauncher.isConnectedTotheInternet())
            {
                Process.Start("http://jalnorel-info.example/contact/");
            }
            else
            {
                try
                {
                    System.Diagnostics.Process.Start("http://jalnorel-info.example/contact/");
                }
                catch (System.Net.WebException exc)
                {
                    System.Windows.MessageBox.Show("Unable to reach website. Please check your internet connection.");
                    Console.WriteLine(exc.Message);
                }
            }
        }
        /// <summary>
        /// Sets the launch label from a command. Example: "loading" gives "loading..." with the
        /// button disabled; "install" for a program named X gives "install X" with it enabled. Any
        /// other command changes nothing.
        /// </summary>
        public void SetLaunchLoadingButton(TextBlock txb, Button b, string command, Software s)
        {
            if (command == "loading")
            {
                txb.Text = command + "...";
                b.IsEnabled = false;
            }
            else if (command == "launch" || command == "install")
            {
                txb.Text = command + " " + s.SoftwareName;
                b.IsEnabled = true;
            }
            else { }
        }


        #region mouse events

        private void btnCentTab_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Button).Effect = Launcherv1.Classes.UI.setDropDownShadow(sender).Effect;
        }
        private void btnDLTab_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Button).Effect = Launcherv1.Classes.UI.setDropDownShadow(sender).Effect;
        }
        private void btnTBTab_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Button).Effect = Launcherv1.Classes.UI.setDropDownShadow(sender).Effect;
        }
        private void btnDownloadUpdateCent_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Button).Effect = Launcherv1.Classes.UI.setDropDownShadow(sender).Effect;


        }
        /// <summary>
        /// Removes any hover effect from the button.
        /// </summary>
        private void removerGlowHandler(object sender, MouseEventArgs e)
        {
            (sender as Button).Effect = null;
        }
        /// <summary>
        /// Shows the contact number label when either login check succeeds and hides it otherwise.
        /// </summary>
        private void setVisiblity()
        {
            if (_trlauncher.isLoggedIn() || _trlauncher.isLoggedInReg())
            {
                _trlauncher.setVisibility(lblContactNo, Visibility.Visible);
            }
            else
            {
                _trlauncher.setVisibility(lblContactNo, Visibility.Hidden);
            }
        }
        #endregion



        private void frmLauncher_Closed(object sender, EventArgs e)
        {
            

            // Releases the shared updater's resources when the window closes.
            SoftwareUpdate._updater.Cleanup();
            
       


           
        }
     
        private void btnDownloadUpdateDL_Click(object sender, RoutedEventArgs e)
        {
          
            // The download page opens only when the update flag is true; false or null does
            // nothing.
            if (_trlauncher.DirectLink.IsNeededtoUpdate == true)
            {
                System.Diagnostics.Process.Start("http://jalnorel.example/index.php/support/downloads");
            }
        }

        private void btnWarning_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://jalnorel.example/index.php/support/downloads");
        }
        

       

        private void btnHome_MouseEnter(object sender, MouseEventArgs e)
        {
            UI.assignCursorHand(this);
        }

        private void btnHome_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Opens the help file in the program's HelpDocs folder through the shell; any failure,
        /// such as a missing file, is shown as the exception's message.
        /// </summary>
        private void btnHelpCent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                Process.Start(_trlauncher.Centurion.RootDirectoryofSoftware + "\\HelpDocs\\CenturionHelp.chm");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnHelpTB_Click(object sender, RoutedEventArgs e)
        {
        }

      

        private void btnHelpDL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(_trlauncher.DirectLink.RootDirectoryofSoftware + "\\HelpDocs\\DirectLinkHelp.chm");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void btnChat_Click(object sender, RoutedEventArgs e)
        {
            // Opens the chat window without blocking this one.
            Chatbox chatBoxWindow = new Chatbox();
            chatBoxWindow.Show();
        }

        /// <summary>
        /// Online it shows the ad browser and loads the ad address; offline it shows the
        /// no-connection grid. Hidden keeps the hidden element's layout space.
        /// </summary>
        private void webB_CE_ads_Loaded(object sender, RoutedEventArgs e)
        {
            if (TR_Launcher.isConnectedTotheInternet())
            {
                webB_ads.Visibility = Visibility.Visible;
                grdNoNet.Visibility = Visibility.Hidden;
                webB_ads.Source = _trlauncher.WebAd;

            }
            else
            {
                webB_ads.Visibility = Visibility.Hidden;
                grdNoNet.Visibility = Visibility.Visible;
            }
         
        }

        /// <summary>
        /// Unloading the window shuts the application down; any exception from Shutdown is ignored.
        /// </summary>
        private void frmLauncher_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Application.Current.Shutdown();
               
            }
            catch
            {

            }

        }


        /// <summary>
        /// Same as webB_CE_ads_Loaded, but Collapsed is used, so the hidden element takes no layout
        /// space.
        /// </summary>
        private void webB_ads_Loaded(object sender, RoutedEventArgs e)
        {
            if (TR_Launcher.isConnectedTotheInternet())
            {
                webB_ads.Visibility = Visibility.Visible;
                grdNoNet.Visibility = Visibility.Collapsed;
                webB_ads.Source = _trlauncher.WebAd;

            }
            else
            {
                webB_ads.Visibility = Visibility.Collapsed;
                grdNoNet.Visibility = Visibility.Visible;
            }
        }

        private void btnLaunch_MouseEnter(object sender, MouseEventArgs e)
        {
         
        }

        /// <summary>
        /// Leaving the launch button restores the default cursor and removes the hover background.
        /// </summary>
        private void btnLaunch_MouseLeave(object sender, MouseEventArgs e)
        {
            UI.assignCursorDefault(this);
            imgLaunchBGCE.Source = null;
        }

        private void btnLaunchDL_MouseEnter(object sender, MouseEventArgs e)
        {
            UI.assignCursorHand(this);
            // The hover background comes from UI.ChangeButtonHover's default image; the leave
            // handler clears it.
            imgLaunchBGDL.Source = new BitmapImage(UI.ChangeButtonHover());

      
        }

        private void btnLaunchDL_MouseLeave(object sender, MouseEventArgs e)
        {
            UI.assignCursorDefault(this);
            imgLaunchBGDL.Source = null;

        }

        private void btnRemoteCent_MouseEnter(object sender, MouseEventArgs e)
        {
            UI.assignCursorHand(this);
            // The small buttons use the small hover image; each leave handler sets the image
            // source back to null.
            imgLaunchBGTV.Source = new BitmapImage(UI.ChangeButtonHover("/Resources/button-small-hover.png"));
            


        }

        private void btnRemoteCent_MouseLeave(object sender, MouseEventArgs e)
        {
            UI.assignCursorDefault(this);
            imgLaunchBGTV.Source = null;
        }

     

        private void ContentPresenter_MouseEnter(object sender, MouseEventArgs e)
        {
            
        }

        private void bntCEReleaseNotes_MouseEnter(object sender, MouseEventArgs e)
        {

            UI.assignCursorHand(this);
            imgbtnReleaseNotesCE.Source = new BitmapImage(UI.ChangeButtonHover("/Resources/button-small-hover.png"));
        }

        private void bntCEReleaseNotes_MouseLeave(object sender, MouseEventArgs e)
        {
            UI.assignCursorDefault(this);
            imgbtnReleaseNotesCE.Source = null;
        }

        private void bntDLManual_MouseEnter(object sender, MouseEventArgs e)
        {
            UI.assignCursorHand(this);
            imgbntDLManual.Source = new BitmapImage(UI.ChangeButtonHover("/Resources/button-small-hover.png")); ;
        }

        private void bntDLManual_MouseLeave(object sender, MouseEventArgs e)
        {
            UI.assignCursorDefault(this);
            imgbntDLManual.Source = null;
        }

        private void bntCEManual_MouseEnter(object sender, MouseEventArgs e)
        {
            UI.assignCursorHand(this);
            imgbntCEManual.Source = new BitmapImage(UI.ChangeButtonHover("/Resources/button-small-hover.png")); ;
        }

        private void bntCEManual_MouseLeave(object sender, MouseEventArgs e)
        {
            UI.assignCursorDefault(this);
            imgbntCEManual.Source = null;
        }

        private void bntDLReleaseNotes_MouseEnter(object sender, MouseEventArgs e)
        {
            UI.assignCursorHand(this);
            imgbtnReleaseNotesDL.Source = new BitmapImage(UI.ChangeButtonHover("/Resources/button-small-hover.png"));
        }

        private void bntDLReleaseNotes_MouseLeave(object sender, MouseEventArgs e)
        {
            UI.assignCursorDefault(this);
            imgbtnReleaseNotesDL.Source = null;
        }

       

        private void bntCEReleaseNotes_Click(object sender, RoutedEventArgs e)
        {
            // Opens the release notes window without blocking this one.
            new ReleaseNote("Centurion", 1).Show();
        }

        private void bntDLReleaseNotes_Click(object sender, RoutedEventArgs e)
        {
            new ReleaseNote("Directlink", 1).Show();
        }

        /// <summary>
        /// Every activation after Loaded reloads the ad address into the browser.
        /// </summary>
        private void frmLauncher_Activated(object sender, EventArgs e)
        {
            if (_isloadedcomplete == true)
            {
                webB_ads.Source = _trlauncher.WebAd;
            }
        }

        private void bntCEManual_Click(object sender, RoutedEventArgs e)
        {
            // Opens the online manual in the default browser through the shell.
            Process.Start("http://jalnorel-info.example/manuals/centurion_help_files/Introduction.html");
        }

        private void bntDLManual_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://jalnorel-info.example/manuals/directlink_help_files/Introduction.html");
        }

        private void webB_ads_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Uri.ToString().Equals("about:blank", StringComparison.InvariantCultureIgnoreCase))
            {
                Process.Start(e.Uri.ToString());
                e.Cancel = true;
            }
        }

        private void webB_ads_Navigated(object sender, NavigationEventArgs e)
        {

        }

        /// <summary>
        /// Hover handler for the first launch button: hand cursor and hover background, which
        /// btnLaunch_MouseLeave clears.
        /// </summary>
        private void btnLaunch_MouseEnter_1(object sender, MouseEventArgs e)
        {
            UI.assignCursorHand(this);
            imgLaunchBGCE.Source = new BitmapImage(UI.ChangeButtonHover());
        }

        
    }
}
