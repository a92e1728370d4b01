// Stand-in for WinSparkleDotNet's WinSparkle, a wrapper of a native Windows update library that no
// registry here serves. Only the members this program calls: it reads the feed, and when the
// feed's version is newer than the running program's, downloads the installer into the temp
// folder and starts it.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;

namespace WinSparkleDotNet
{
    public class WinSparkle
    {
        private string _appCastUrl;
        private WebClient _client;

        public void SetAppCastUrl(string url)
        {
            _appCastUrl = url;
        }

        public void Init()
        {
            if (_client == null)
            {
                _client = new WebClient();
            }
        }

        /// <summary>
        /// Takes the first enclosure's sparkle:version and url. A feed that can't be read or used
        /// is logged, as the native library reports it without throwing.
        /// </summary>
        public void CheckUpdateWithoutUi()
        {
            Init();
            try
            {
                XmlDocument feed = new XmlDocument();
                feed.XmlResolver = null;
                feed.LoadXml(_client.DownloadString(_appCastUrl));
                XmlNode enclosure = feed.SelectSingleNode("/rss/channel/item/enclosure");
                Version feedVersion = new Version(enclosure.Attributes["sparkle:version"].InnerText);
                if (feedVersion.CompareTo(Assembly.GetEntryAssembly().GetName().Version) > 0)
                {
                    Uri url = new Uri(enclosure.Attributes["url"].InnerText);
                    string installer = Path.Combine(Path.GetTempPath(), Path.GetFileName(url.LocalPath));
                    _client.DownloadFile(url, installer);
                    Process.Start(installer);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " update check failed.");
            }
        }

        public void Cleanup()
        {
            if (_client != null)
            {
                _client.Dispose();
                _client = null;
            }
        }
    }
}
