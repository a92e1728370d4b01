/*
 * Starts a remote support program for the given software, trying three sources in order: a file
 * the launcher already reports for this software, a fixed-name executable in the software's root
 * directory, then a download. Window_Loaded assigns the delegates and runs tasks on a separate
 * thread that posts status text through the dispatcher. Either local branch stops the process
 * checked by name if it is running, runs the file and closes the window. The download branch is
 * taken only when the launcher reports an internet connection. Its BackgroundWorker saves the file
 * into the root directory or C:\Temp\, records it, and on success runs TeamviewerFullPathwithName
 * and closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Windows.Controls;
using System.Threading;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32;
using Launcherv1.Classes;

namespace Launcherv1
{
    public partial class Popup : Window
    {
        Thread loadingThread;
        Software _software;
        BackgroundWorker downloadworker = new BackgroundWorker();
        /// <summary>
        /// Fetched only when neither local source is found.
        /// </summary>
        private const string REMOTE_SUPPORT_URL = "https://updates.example/data/TeamViewerQS.exe";
        
        /*delegate functions*/
        private delegate void setMessageDelegate(string txt);
        setMessageDelegate SetMessageDelegate;
        private delegate void StartDownloading();
        StartDownloading StartDownloadingDel;

        /// <summary>
        /// Static, so one value is shared by every Popup; DoWork writes it and the lambda in
        /// buildeBackgroundWorker reads it when each progress event fires.
        /// </summary>
        private static double _total =0; 

        public Popup(Software software)
        {
            InitializeComponent();
            _software = software;
        }

        private void showMessage(string txt)
        {
            lblProgress.Text = txt;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Assigned before the thread starts because tasks invokes these delegates straight
            // away.
            AssignDelegates();
            loadingThread = new Thread(tasks);
            loadingThread.Start();
        }

        private void AssignDelegates()
        {
            StartDownloadingDel = new StartDownloading(StartDownloadingUpdates);
            SetMessageDelegate = new setMessageDelegate(showMessage);
        }

        /// <summary>
        /// Runs on loadingThread; the sleeps only pace the status messages, since this thread does
        /// not block the UI.
        /// </summary>
        private void tasks()
        {
            Thread.Sleep(500);
            /*Search for local installer file*/
            this.Dispatcher.Invoke(SetMessageDelegate, "Locating Local File..");
            Thread.Sleep(500);

            // First branch: the launcher reports a remote support file already kept for this
            // software, so nothing is downloaded.
            if (MainWindow.TR_Launcher.isTVFileInLocalDir(_software))
            {
                /*Terminate Team viewer before doing anything with the file*/
                if (RunningProcess.isThisProcessRunning("TeamViewer"))
                {
                    Thread.Sleep(200);
                    // Stops the running instance before the file is started.
                    MainWindow.TR_Launcher.TerminateTVEXE();
                }
                /*Run the remote support file kept for this software*/
                MainWindow.TR_Launcher.RunTVFileOfSoftware(_software);
                Thread.Sleep(500);
                /*Close the Updates window*/
                EndMainThread();
            }else if (System.IO.File.Exists(_software.RootDirectoryofSoftware + @"\TR Live Remote.exe"))
            {
                // Second branch: the copy in the software's root directory is run, then recorded
                // for the software through setSoftwareRemoteTVFile.
                Thread.Sleep(500);
                this.Dispatcher.Invoke(SetMessageDelegate, "Locating Local File..");

                if (RunningProcess.isThisProcessRunning("TeamViewer"))
                {
                    Thread.Sleep(500);
                    MainWindow.TR_Launcher.TerminateTVEXE();
                }

                Thread.Sleep(500);
                MainWindow.TR_Launcher.RunEXE(_software.RootDirectoryofSoftware + @"\TR Live Remote.exe");

                Thread.Sleep(500);
                MainWindow.TR_Launcher.setSoftwareRemoteTVFile(_software, _software.RootDirectoryofSoftware + @"\TR Live Remote.exe");
                Thread.Sleep(100);
                EndMainThread();
            }
            else
            {
                Thread.Sleep(500);
                this.Dispatcher.Invoke(SetMessageDelegate, "Unable to find local file. Connecting to server..");
                // Third branch: with no connection, the window only shows messages and stays open
                // until btnClose_Click closes it.
                if (MainWindow.TR_Launcher.isConnectedTotheInternet())
                {
                    Thread.Sleep(500);
                    this.Dispatcher.Invoke(SetMessageDelegate, "Downloading...");
                    Thread.Sleep(100);
                    // BeginInvoke creates the worker on the UI thread, so Completed and
                    // ProgressChanged run there and can touch controls directly.
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, StartDownloadingDel);
                }
                else
                {
                    Thread.Sleep(500);
                    this.Dispatcher.Invoke(SetMessageDelegate, "Unable to connect to server.");
                    Thread.Sleep(500);
                    this.Dispatcher.Invoke(SetMessageDelegate, "Please check your internet connection.");
                }
            }
        }

        /*Actual Download of remote file*/
        public void StartDownloadingUpdates()
        {
            BackgroundWorker worker = buildeBackgroundWorker();
            worker.RunWorkerAsync();
        }
        

        public BackgroundWorker buildeBackgroundWorker()
        {
            downloadworker = new BackgroundWorker();
            downloadworker.WorkerSupportsCancellation = true;
            downloadworker.WorkerReportsProgress = true;
            downloadworker.DoWork += new DoWorkEventHandler(downloadworker_DoWork);
            downloadworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(downloadworker_Completed);
            // The lambda adapts the three-argument handler to the event, reading _total at the
            // moment each event is raised.
            downloadworker.ProgressChanged += (sender, e) => downloadworker_ProgressChanged(sender, e, _total);
            return downloadworker;
        }

        public void downloadworker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Uri url = new Uri(REMOTE_SUPPORT_URL);
                string dir;
                // An empty or null root directory sends the file to C:\Temp\; otherwise a
                // backslash is appended to the root.
                if (_software.RootDirectoryofSoftware == "" || _software.RootDirectoryofSoftware == null)
                {
                    dir = @"C:\Temp\";
                }
                else
                {
                    dir = _software.RootDirectoryofSoftware + @"\";
                }

                var req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                // A timeout of -1 makes the request wait indefinitely for a response.
                req.Timeout = -1;
                req.KeepAlive = true;

                // Used only to read ContentLength, which is -1 if the header is absent, then
                // closed before a second request fetches the body.
                var resp = (HttpWebResponse)req.GetResponse();

                long filesize = resp.ContentLength;
                resp.Close();

                var httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpWebRequest.Method = "GET";
                // Only this second request drops the proxy; the first uses the default one.
                httpWebRequest.Proxy = null;

                resp = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream strReceived = resp.GetResponseStream();

                // Gets the folder by removing the file name: with dir "D:\App\", the path
                // "D:\App\TR Live Remote.exe" becomes "D:\App\" and then "D:\App", which is
                // created if missing, as the C:\Temp\ case may need.
                StringBuilder path = new StringBuilder(dir + "TR Live Remote.exe");

                path.Replace(Path.GetFileName(path.ToString()), "");

                path.Remove(path.Length - 1, 1);

                long bytesread = 0;

                if (!Directory.Exists(path.ToString()))
                {
                    Directory.CreateDirectory(path.ToString());

                }

                Directory.SetCurrentDirectory(dir);

                using (WebClient client = new WebClient())
                {
                    using (Stream source = resp.GetResponseStream())
                    {
                        // FileMode.Create overwrites any earlier copy, and FileShare.None keeps
                        // other openers out during the write.
                        using (Stream target = new FileStream(dir + "TR Live Remote.exe", FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            int read = int.MaxValue;
                            byte[] buffer = new byte[81920];

                            double progressFraction;
                            int progressPercentage;

                            try
                            {
                                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                                {
                                    target.Write(buffer, 0, read);
                                    bytesread += read;
                                    // For example, 61440 of 245760 bytes gives 0.25, reported as
                                    // 25.
                                    progressFraction = (double)bytesread / filesize;

                                    _total = filesize;

                                    progressPercentage = (int)(progressFraction * 100);

                                    // With no Content-Length the size is -1, and no percentage is known.
                                    if (filesize > 0)
                                        downloadworker.ReportProgress(progressPercentage);
                                }

                                target.Close();
                            }
                            catch
                            {
                                // Left behind, a partial file would be run by the next remote support request.
                                target.Close();
                                File.Delete(dir + "TR Live Remote.exe");
                                throw;
                            }
                        }

                        source.Close();
                    }
                }

                Console.WriteLine("Download Complete, status {0}", resp.StatusDescription);
                // Recorded only after the whole file is written; an exception above skips this.
                MainWindow.TR_Launcher.setSoftwareRemoteTVFile(_software, dir + "TR Live Remote.exe");
                resp.Close();
            }
            catch (WebException ex)
            {
                Console.Write(ex.Message);
                throw;
            }


        }

        /// <summary>
        /// Runs on the UI thread; on error the message is shown and the window stays open.
        /// </summary>
        public void downloadworker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                showMessage("Download failed.");
                return;
            }
            // Runs the path held in TeamviewerFullPathwithName, not the dir value built in DoWork.
            MainWindow.TR_Launcher.RunEXE(_software.TeamviewerFullPathwithName);
            EndMainThread();
        }

        private void downloadworker_ProgressChanged(object sender, ProgressChangedEventArgs e, double total)
        {
            Console.WriteLine(e.ProgressPercentage);

            prgPercent.Value = e.ProgressPercentage;
            lblPercentNo.Content = e.ProgressPercentage.ToString() + "%";
        }

        private void prgPercent_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        /// <summary>
        /// Called from tasks on loadingThread and from handlers on the UI thread; Dispatcher.Invoke
        /// closes the window in either case.
        /// </summary>
        private void EndMainThread()
        {
            Thread.Sleep(100);
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                this.Close();
            }));
        }

        /// <summary>
        /// Lets the user close the window, as needed after the offline or failed-download messages,
        /// where nothing else closes it.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            EndMainThread();
        }


    }
}
