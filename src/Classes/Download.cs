/*
 * Downloads five PNG images for a launcher tab into a temp folder and stores the saved files'
 * paths in one of three public arrays. getAdsFromWebsitePerTab maps the tab index to a folder
 * name, builds the URLs 0.png to 4.png under a web path for that tab, downloads them one at a
 * time, and then lists the folder. Each array stays null until its tab has been fetched, so
 * readers must allow for null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;

namespace Launcherv1.Classes
{
    public static class Download
    {
        /// <summary>
        /// Set by getAdsFromWebsitePerTab for tabs 0, 1 and 3, in that order.
        /// </summary>
        public static string[] adslocationce;
        public static string[] adslocationdl;
        public static string[] adslocationtb;

        public static void getAdsFromWebsitePerTab(int tabindex)
        {

            string[] result;
            string folder = "";

            // Tab 2 and any other index keep an empty folder name. Their images still download,
            // into images\_2 for example, but no array is updated.
            switch (tabindex)
            {
                case 0:
                    folder = "cent";
                    break;

                case 1:
                    folder = "dl";
                    break;

                case 3:
                    folder = "tb";
                    break;

                default:
                    break;
            }

            // For tab 1 this is <temp>images\dl_1. GetTempPath already ends with a backslash.
            StringBuilder savelocation = new StringBuilder(Path.GetTempPath() + @"images\" + folder + "_" + tabindex);
            if (!Directory.Exists(savelocation.ToString()))
            {
                Directory.CreateDirectory(savelocation.ToString());
            }
            try
            {
                StringBuilder preurl = new StringBuilder();
                string tpr = "http://jalnorel.com/images/news/launcher_pics_comb/" + tabindex;
                preurl.Append(tpr);
                List<string> output = new List<string>();
                // The builder is cleared and seeded again each pass so suffixes don't pile up. Tab
                // 3 yields .../3/0.png through .../3/4.png.
                for (int i = 0; i < 5; i++)
                {
                    output.Add(preurl.Append("/" + i + ".png").ToString());
                    preurl.Clear().Append(tpr);
                }

                for (int i = 0; i < output.Count; i++)
                {
                    try
                    {
                        using (var wcl = new custWebClient())
                        {
                            try
                            {
                                wcl.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 8.0)");
                                Uri fileUrl = new Uri(output[i]);
                                // The saved file takes the URL's last segment, such as 2.png. The
                                // empty loop then waits for this download before the next one
                                // starts.
                                wcl.DownloadFileAsync(fileUrl, savelocation.ToString() + "\\" + Path.GetFileName(output[i]));
                                wcl.DownloadFileCompleted += wc_DownloadFileCompleted;
                                wcl.DownloadProgressChanged += Wc_DownloadProgressChanged;
                                do
                                {
                                } while (wcl.IsBusy);
                                Console.WriteLine(output[i]);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                                wcl.Dispose();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // One image's failure is logged, and the loop goes on to the next image.
                        Console.Write(ex.Message);
                    }
                }

                // Lists every file in the folder, so files left from earlier runs are included
                // along with the new ones.
                string[] files = Directory.GetFiles(savelocation.ToString());
                result = files;

                if (tabindex == 0)
                {
                    adslocationce = result;
                }
                else if (tabindex == 1)
                {
                    adslocationdl = result;
                }
                else if (tabindex == 3)
                {
                    adslocationtb = result;
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
            return;
        }

        private static void Wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
        }

        private static void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            Console.WriteLine(sender.ToString());
        }
    }
}
