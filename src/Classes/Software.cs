using System;
using System.Diagnostics;
using System.IO;

namespace Launcherv1.Classes
{
    /// <summary>
    /// One installed product: where its folder is, whether it is there, and its local and feed
    /// versions.
    /// </summary>
    public class Software
    {
        public string SoftwareName { get; set; }
        public string ExeName { get; set; }
        /// <summary>
        /// The name of the folder that holds the exe.
        /// </summary>
        public string SubDirectoryOfExe { get; set; }
        public string RootDirectoryofSoftware { get; set; }
        public string TeamviewerFullPathwithName { get; set; }
        public string LocalVersion { get; set; }
        public string RemoteVersion { get; set; }
        public bool isExisting { get; set; }
        public bool? IsNeededtoUpdate { get; set; }

        /// <summary>
        /// The folder's parent is the one Launcher.BrowserFileDialog remembered in
        /// &lt;temp&gt;\&lt;exe&gt;_loc.txt, else Program Files (x86)\JalnoRel.
        /// </summary>
        public void BuildSofwareInfomation(string softwarename, string exename, string subdirectoryofexe)
        {
            SoftwareName = softwarename;
            ExeName = exename;
            SubDirectoryOfExe = subdirectoryofexe;

            string location = Path.GetTempPath() + ExeName + "_loc.txt";
            if (File.Exists(location))
            {
                RootDirectoryofSoftware = File.ReadAllText(location) + SubDirectoryOfExe;
            }
            else
            {
                RootDirectoryofSoftware = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\JalnoRel\" + SubDirectoryOfExe;
            }

            isExisting = isInstalled();
            if (isExisting)
            {
                SetLocalVersion();
            }
        }

        /// <summary>
        /// True when the product's folder exists, even if the exe inside it is missing.
        /// </summary>
        public bool isInstalled()
        {
            return Directory.Exists(RootDirectoryofSoftware);
        }

        /// <summary>
        /// The exe's product version, or null when the exe is missing.
        /// </summary>
        public void SetLocalVersion()
        {
            string exe = RootDirectoryofSoftware + "\\" + ExeName;
            LocalVersion = File.Exists(exe) ? FileVersionInfo.GetVersionInfo(exe).ProductVersion : null;
        }
    }
}
