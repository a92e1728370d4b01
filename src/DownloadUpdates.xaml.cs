/*
 * Downloads an installer for the given software into the temp folder and shows progress in the
 * window. Window_Loaded starts a separate thread. When the window was opened for fixing, that
 * thread sets a status message and picks the installer URL into files through the dispatcher, then
 * queues StartDownloadingUpdates back onto the UI thread. That builds a BackgroundWorker whose
 * DoWork reads the size with one GET and streams a second GET to the temp folder as SoftwareName
 * plus ".exe". The reported percentages are turned into kilobytes through the shared total field.
 * On success the software's update flag is cleared and the window closes after half a second.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;
using System.IO;
using Launcherv1.Classes;

namespace Launcherv1
{
    public partial class DownloadUpdates : Window
    {
        Software _software;
        AutoResetEvent _reseter = new AutoResetEvent(false);
        Thread loadingThread;
        BackgroundWorker downloadworker = new BackgroundWorker();
        /// <summary>
        /// When false, no URL is chosen, files stays null and no download starts.
        /// </summary>
        bool _isforfixingsoftware;

        /*Delegate functions*/
        private delegate void setMessageDelegate(string txt, TextBlock txb);
        setMessageDelegate SetMessageDelegate;
        private delegate void UpdateSoftwareInfo();
        UpdateSoftwareInfo UpdateSoftwareInfoDel;
        private delegate void StartDownloading(String file);
        StartDownloading StartDownloadingDel;
        /// <summary>
        /// Size in bytes of the current download, set by DoWork on the worker thread and read by
        /// ProgressChanged to show kilobytes.
        /// </summary>
        double total = 0;
        /// <summary>
        /// Holds a single URL after assignFile runs; stays null when the window was not opened for
        /// fixing.
        /// </summary>
        string[] files;
        /*Constructor*/
        public DownloadUpdates(Software software,bool isforfixingsoftware)
        {
            InitializeComponent();
            AssignDelegates(software);
            _isforfixingsoftware = isforfixingsoftware;
        }

        /// <summary>
        /// Called from the constructor so every delegate exists before Window_Loaded starts the
        /// background thread that invokes them.
        /// </summary>
        private void AssignDelegates(Software s)
        {
            _software = s;
            SetMessageDelegate = new setMessageDelegate(showMessage);
            UpdateSoftwareInfoDel = new UpdateSoftwareInfo(UpdateSoftwareInfoMeth);
            StartDownloadingDel = new StartDownloading(StartDownloadingUpdates);
            AssignFileDel = new AssignFileDelegate(assignFile);
        }

        /*Delegate assigned functions*/
        private void showMessage(string txt , TextBlock label)
        {
            label.Text = txt;
        }

        /// <summary>
        /// Reached only after a download completes without error.
        /// </summary>
        private void UpdateSoftwareInfoMeth()
        {
            _software.IsNeededtoUpdate = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The startup steps sleep between messages, so they run off the UI thread to keep the
            // window responsive.
            loadingThread = new Thread(startUpdate);
            loadingThread.Start();
        }

        private void startUpdate()
        {
            // Dispatcher.Invoke in ThreadAssignFile is synchronous, so files is already set when
            // the check below reads it.
            ThreadAssignFile();
            if(files != null && files.Length > 0)
                tasks();
        }

        private delegate void AssignFileDelegate();
        AssignFileDelegate AssignFileDel;

        private void assignFile()
        {
            files = new string[1];
            // Exact, case-sensitive match; any other name gets the second installer URL.
            if(_software.SoftwareName == "Centurion")
                files[0] = @"https://updates.example/data/Vendor%20Centurion%20Installer.exe";
            else
                files[0] = @"https://updates.example/data/Vendor%20DirectLink%20Installer.exe";
        }

        private void ThreadAssignFile()
        {
            if (_isforfixingsoftware)
            {
                // txbProgress belongs to the UI thread, so it is set through the dispatcher rather
                // than directly from this thread.
                this.Dispatcher.Invoke(SetMessageDelegate, "Downloading.", txbProgress);
                Thread.Sleep(250);
                this.Dispatcher.Invoke(AssignFileDel);
                Thread.Sleep(250);
            }
        }

        private void tasks()
        {
            // BeginInvoke creates the worker on the UI thread, so its ProgressChanged and
            // Completed events are raised there and can update the controls.
            Thread.Sleep(200);
            /*Delegate invoked for downloading the file asynchronously*/
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, StartDownloadingDel,files[0]);
        }

        //Close the Window after 0.5s
        private void EndMainThread()
        {
            Thread.Sleep(500);
            // Completed calls this on the UI thread, where Invoke runs the close at once after the
            // sleep.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                this.Close();
            }));
        }

        /*Actual Download Code*/
        public void StartDownloadingUpdates(String FileToDownload)
        {
            // The argument is passed on, but DoWork reads the URL from files[0]; both hold the
            // same value here.
            BackgroundWorker worker = buildeBackgroundWorker();
            worker.RunWorkerAsync(FileToDownload);
        }

        public BackgroundWorker buildeBackgroundWorker()
        {
            // Replaces the field on each call, since DoWork reports progress through
            // downloadworker rather than through its sender.
            downloadworker = new BackgroundWorker();
            downloadworker.WorkerSupportsCancellation = true;
            downloadworker.WorkerReportsProgress = true;
            downloadworker.DoWork += new DoWorkEventHandler(downloadworker_DoWork);
            downloadworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(downloadworker_Completed);
            downloadworker.ProgressChanged += new ProgressChangedEventHandler(downloadworker_ProgressChanged);

            return downloadworker;
        }

        private void downloadworker_DoWork(object sender, DoWorkEventArgs e)
        {
            Uri url = new Uri(files[0]);
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "GET";

            // This first response is used only for ContentLength, which is -1 when the header is
            // absent; it is closed before any body is read.
            var resp = (HttpWebResponse)req.GetResponse();

            long filesize = resp.ContentLength;
            resp.Close();

            var httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
            httpWebRequest.Method = "GET";

            // Second request, whose body is the one written to disk.
            resp = (HttpWebResponse)httpWebRequest.GetResponse();
            Stream strReceived = resp.GetResponseStream();

            string tempPath = Path.GetTempPath();

            // Strips the last segment to get the folder: with tempPath "C:\Temp\" and name
            // "Centurion", GetFileName gives "Centurion", Replace leaves "C:\Temp\", and Remove
            // drops the trailing backslash to give "C:\Temp".
            StringBuilder path = new StringBuilder(tempPath + _software.SoftwareName);

            path.Replace(Path.GetFileName(path.ToString()), "");

            path.Remove(path.Length - 1, 1);

            long bytesread = 0;

            if (!Directory.Exists(path.ToString()))
            {
                Directory.CreateDirectory(path.ToString());
            }

            Directory.SetCurrentDirectory(tempPath);

            using (WebClient client = new WebClient())
            {
                using (Stream source = resp.GetResponseStream())
                {
                    // FileMode.Create overwrites an earlier download of the same name, and
                    // FileShare.None keeps other openers out while it is written; Completed
                    // deletes this same path on failure.
                    using (Stream target = new FileStream(tempPath + _software.SoftwareName+".exe", FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            int read = int.MaxValue;
                            byte[] buffer = new byte[81920];

                            double progressFraction;
                            int progressPercentage;

                            try
                            {
                                // Read returns 0 at end of stream, ending the loop; each pass
                                // copies up to 81920 bytes.
                                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                                {
                                    target.Write(buffer, 0, read);
                                    bytesread += read;
                                    // For example, 40960 of 81920 bytes gives 0.5, and the cast
                                    // below turns 50.0 into 50.
                                    progressFraction = (double)bytesread / filesize;

                                    total = filesize;

                                    progressPercentage = (int)(progressFraction * 100);

                                    // With no Content-Length the size is -1, and no percentage is known.
                                    if (filesize > 0)
                                        downloadworker.ReportProgress(progressPercentage);
                                }

                                target.Close();
                             }
                             catch (Exception ex)
                             {
                                // Rethrown so the worker ends with e.Error set and Completed takes
                                // its failure path.
                                Console.Write(ex);
                                throw;
                             }
                        }

                        source.Close();
                }
            }
            Console.WriteLine("Download Complete, status {0}", resp.StatusDescription);
            resp.Close();

        }

        /// <summary>
        /// Runs on the UI thread; e.Error holds any exception thrown by DoWork.
        /// </summary>
        private void downloadworker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // The caller starts this file once the window closes; a failed download leaves none.
                File.Delete(Path.GetTempPath() + _software.SoftwareName + ".exe");
                this.Dispatcher.Invoke(SetMessageDelegate, "Download failed.", txbProgress);
                return;
            }
            this.Dispatcher.Invoke(SetMessageDelegate, "Downloaded ", txbProgress);
            this.Dispatcher.Invoke(SetMessageDelegate, "Finalizing..", txbProgress);
            // The update flag is cleared before EndMainThread, so it is set by the time the window
            // closes.
            this.Dispatcher.Invoke(UpdateSoftwareInfoDel);
            this.Dispatcher.Invoke(SetMessageDelegate, "Done!", txbProgress);

            EndMainThread();
        }

        private void downloadworker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Console.WriteLine(e.ProgressPercentage);

            // Converts the percentage back to kilobytes: at 50% of a 2048000-byte file, 0.5 ×
            // 2048000 / 1024 gives 1000.00 shown against 2000.00 kb.
            double count = Convert.ToDouble(e.ProgressPercentage)/100 * total/1024;

            txbPercent.Text = "Downloading \n " + count.ToString("F") + "/" + (total/1024).ToString("F") + " kb";
            prgPercent.Value = e.ProgressPercentage;
            lblPercentNo.Content = e.ProgressPercentage.ToString() + "%";
        }

    }
}
