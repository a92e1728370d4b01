/*
 * Downloads a product's RSS appcast feed and reads update details from it. ReadAppCastVersion and
 * ReadAppcastFileURL each delete any earlier copy of the feed in the temp folder, download a fresh
 * copy through custWebClient, load it with XmlDocument, and read one attribute of the first item's
 * enclosure element: sparkle:version or url. Both return null when the file is absent or the XML
 * can't be read, so callers must handle null. RunUpdater hands the same feed URL to WinSparkle
 * instead.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Net;
using System.Xml;
using WinSparkleDotNet;

namespace Launcherv1.Classes
{
    public static class AppCast
    {
        /// <summary>
        /// The feeds' address before appcast_&lt;name&gt;.xml, read once from the AppCastAddress
        /// setting in App.config.
        /// </summary>
        public static string AppCastAddress = ConfigurationManager.AppSettings["AppCastAddress"];

        /// <summary>
        /// A product's feed: AppCastAddress plus appcast_&lt;lowercased name&gt;.xml.
        /// </summary>
        public static string FeedUrl(string softwarename)
        {
            // No separator is added, so AppCastAddress must end with one: an address ending in "/"
            // and the name "MyApp" give ".../appcast_myapp.xml".
            return AppCastAddress + "appcast_" + softwarename.ToLower() + ".xml";
        }

        /// <summary>
        /// Returns the version string of the feed's first enclosure, or null when the download or
        /// parse fails.
        /// </summary>
        public static string ReadAppCastVersion(string softwarename)
        {
            string version = "";
            string softwarenamefilename = "";
            try
            {
                // Removes a stale copy so that the File.Exists check below only finds a file from
                // this download.
                if (File.Exists(Path.GetTempPath() + "\\" + softwarename.ToLower() + ".xml"))
                {
                    File.Delete(Path.GetTempPath() + "\\" + softwarename.ToLower() + ".xml");
                }
                softwarenamefilename = softwarename.ToLower();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "xml replacement");
            }

            using (var wc = new custWebClient())
            {
                try
                {
                    Console.WriteLine(Path.GetTempPath() + softwarenamefilename + ".xml");
                    wc.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 8.0)");
                    // DownloadFileAsync returns at once; the empty loop below blocks this thread
                    // until IsBusy is false, so the download has finished or failed before the
                    // file is parsed.
                    wc.DownloadFileAsync(new Uri(FeedUrl(softwarename)), Path.GetTempPath() + softwarenamefilename + ".xml");
                    wc.DownloadFileCompleted += Wc_DownloadFileCompleted;
                    wc.DownloadProgressChanged += Wc_DownloadProgressChanged;
                    do
                    {
                    } while (wc.IsBusy);
                }
                catch (Exception e)
                {
                    // Download errors are only logged; the file is then missing and the result
                    // below becomes null.
                    Console.WriteLine(e.Message);
                    wc.Dispose();
                }
            }

            XmlDocument xml = new XmlDocument();
            // With no resolver, loading the feed does not fetch external DTDs or entities.
            xml.XmlResolver = null;
            try
            {
                if (File.Exists((Path.GetTempPath() + softwarenamefilename + ".xml")))
                {
                    xml.Load((Path.GetTempPath() + softwarenamefilename + ".xml"));
                    // The XPath is absolute, so it searches from the document root. A missing
                    // enclosure or attribute throws on InnerText, and the catch below turns that
                    // into null.
                    version = xml.DocumentElement.SelectSingleNode("/rss/channel/item/enclosure").Attributes["sparkle:version"].InnerText;
                }
                else
                {
                    version = null;
                }

                return version;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " xml error.");
                return null;
            }
        }

        private static void Wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            Console.WriteLine(sender.ToString());
        }

        /// <summary>
        /// Logs only the sender and ignores the completion's error or cancel state.
        /// </summary>
        private static void Wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            Console.WriteLine(sender.ToString());
        }

        /// <summary>
        /// Same steps as ReadAppCastVersion, but the synchronous DownloadFile blocks until it is
        /// done, and the enclosure's url attribute is returned.
        /// </summary>
        public static string ReadAppcastFileURL(string softwarename)
        {
            string url = "";
            string softwarenamefilename = "";
            try
            {
                if (File.Exists(Path.GetTempPath() + softwarename.ToLower() + ".xml"))
                {
                    File.Delete(Path.GetTempPath() + softwarename.ToLower() + ".xml");
                }
                softwarenamefilename = softwarename.ToLower();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "xml replacement");
            }

            using (var wc = new custWebClient())
            {
                try
                {
                    // Any download failure is swallowed without logging, and the File.Exists check
                    // then yields null.
                    wc.DownloadFile(FeedUrl(softwarename), Path.GetTempPath() + "\\" + softwarenamefilename + ".xml");
                }
                catch
                {
                    wc.Dispose();
                }
            }

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            try
            {
                if (File.Exists((Path.GetTempPath() + "\\" + softwarenamefilename + ".xml")))
                {
                    xml.Load((Path.GetTempPath() + "\\" + softwarenamefilename + ".xml"));
                    url = xml.DocumentElement.SelectSingleNode("/rss/channel/item/enclosure").Attributes["url"].InnerText;
                }
                else
                {
                    url = null;
                }

                return url;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " xml error.");
                return null;
            }
        }

        /// <summary>
        /// Points a new WinSparkle instance at the product's feed, asks it to check for an update
        /// without UI, then calls Init.
        /// </summary>
        public static void RunUpdater(string softwarename)
        {
            var updater = new WinSparkle();
            updater.SetAppCastUrl(FeedUrl(softwarename));
            updater.CheckUpdateWithoutUi();
            updater.Init();
        }

        /// <summary>
        /// Streams the feed node by node and echoes each element with its attributes, each text
        /// node and each end tag to the console.
        /// </summary>
        private static string ReadAppCastVersionDirectly(string softwarename)
        {
            XmlTextReader reader = new XmlTextReader(FeedUrl(softwarename));
            // Ignore skips any DTD instead of throwing on it.
            reader.DtdProcessing = DtdProcessing.Ignore;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element: // The node is an element.
                        Console.Write(" " + reader.Name);
                        while (reader.MoveToNextAttribute()) // Read the attributes.
                            Console.Write(" " + reader.Name + "='" + reader.Value + "'");
                        Console.Write(">");
                        Console.WriteLine(">");
                        break;
                    case XmlNodeType.Text: //Display the text in each element.
                        Console.WriteLine(reader.Value);
                        break;
                    case XmlNodeType.EndElement: //Display the end of the element.
                        Console.Write("</" + reader.Name);
                        Console.WriteLine(">");
                        break;
                }
            }
            return "";
        }
    }

    /// <summary>
    /// WebClient whose requests each get a Timeout of 15000 ms (15 seconds), set as the request is
    /// created.
    /// </summary>
    internal class custWebClient : WebClient
    {
        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest w = base.GetWebRequest(uri);
            w.Timeout = 15000;
            return w;
        }
    }
}
