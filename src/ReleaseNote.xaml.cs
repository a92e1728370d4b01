/*
 * Shows product release notes in an embedded web browser and lets the user pick the language they
 * are shown in. The first navigation, made on load, opens the English page directly, and each
 * later one goes through a translation proxy with the chosen language as the target. The product
 * name picks the page's prefix, and the first-run flag picks the URL form for one navigation only.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Security.Cryptography;
using io = System.IO;
using System.Web;

namespace Launcherv1
{
    /// <summary>
    /// Lógica de interacción para ReleaseNote.xaml
    /// </summary>
    public partial class ReleaseNote : Window
    {
        /// <summary>
        /// Each window keeps its own product name and first-run flag.
        /// </summary>
        private String _softwarename;
        /// <summary>
        /// A value of 1 means the next URL built is the direct page; setURL then sets it to 0, so
        /// every later call uses the proxied form.
        /// </summary>
        private Int32 _flagFirstRun;

        public ReleaseNote(String s, Int32 i)
        {
            InitializeComponent();
            _softwarename = s;
            _flagFirstRun = i;
            
        }

        private void wndRleaseNote_Loaded(object sender, RoutedEventArgs e)
        {
            // Load always asks for "en", but with a first-run flag of 1 the direct page is used
            // and the language is ignored.
            wbrBrowser.Navigate(new Uri(setURL("en")));          
        }

        private void btnLangEnglish_Click(object sender, RoutedEventArgs e)
        {
   
        }

        private void btnLangEspanol_Click(object sender, RoutedEventArgs e)
        {

        }

        private static void openPDF(String url)
        {
            
            Process process = new Process()
            {
                StartInfo =
                {
                    WindowStyle = ProcessWindowStyle.Minimized,
                    FileName = @"explorer",
                    Arguments = url
                }
            };
            process.Start();
        }

        private String setURL(String l)
        {
            String siglasProducto = "";
            String pageURL = "";
            // The comparison is exact and case-sensitive, so any other name, null included, gets
            // the "DL" prefix.
            if (_softwarename == "Centurion")
            {
                siglasProducto = "CE";
            }
            else
            {
                siglasProducto = "DL";
            }

            // Example: with the flag at 1, setURL("fr") returns the direct "CE" or "DL" page and
            // clears the flag; a second call with "fr" returns the proxied URL with _x_tr_tl=fr.
            if (_flagFirstRun == 1)
            {
                 pageURL = "https://jalnorel.info/release-notes-pdf/" + siglasProducto + "-ReleaseNotes.html?_x_tr_sl=en&_x_tr_tl=en&_x_tr_hl=en-US&_x_tr_pto=nui";
                _flagFirstRun = 0;
            }
            else
            {
                pageURL = "https://jalnorel-info.translate.goog/release-notes-pdf/" + siglasProducto + "-ReleaseNotes.html?_x_tr_sl=en&_x_tr_tl=" + l + "&_x_tr_hl=en-US&_x_tr_pto=nui";
            }

            return pageURL;
        }

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // DragMove throws unless the left button is down, hence the check.
                DragMove();
            }
        }

        private void btnLangFr_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnLangIt_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnLangDt_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnLangPR_Click(object sender, RoutedEventArgs e)
        {

        }

        private void wbrBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // ActiveXInstance is a non-public property of the WPF WebBrowser, read through
            // reflection; dynamic lets Silent be set without a COM interop reference, which stops
            // the browser control from showing script error dialogs.
            dynamic activeX = this.wbrBrowser.GetType().InvokeMember("ActiveXInstance",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty,
                null, this.wbrBrowser, new object[] { });

            activeX.Silent = true;
           

        }

        private void wbrBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {

        }

        private void wbrBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {

        }

        private void cbxLanguages_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbxLanguages.SelectedItem != null & wbrBrowser != null)
            {
                ComboBoxItem cboi = (ComboBoxItem)cbxLanguages.SelectedItem;
                // The item's Tag carries the language code; a null Tag becomes an empty string
                // through Convert.ToString.
                wbrBrowser.Navigate(new Uri(setURL(Convert.ToString(cboi.Tag))));

               
            }
        }
    }
}
