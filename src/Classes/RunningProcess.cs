/*
 * Checks whether either of two watched programs is running, using process names taken from the
 * shared launcher's first two Software records. It stores the name and Process it finds in static
 * fields, which the launcher reads right after the check to decide whether to focus that window or
 * warn the user.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Launcherv1.Classes
{
   public static class RunningProcess
    {


        /// <summary>
        /// Overwritten by each check. runningprocessname is reset to "" at the start of
        /// isOtherRunningProcesses, but actualprocess keeps its old value when nothing is found.
        /// </summary>
        public static string runningprocessname;
        public static Process actualprocess;

        

        public static Boolean isOtherRunningProcesses()
        {
            String[] names = new String[2];

            // GetProcessesByName takes names without the extension, so ".exe" is removed, and the
            // removal is case-sensitive. Both launcher records must be built first, or this throws
            // NullReferenceException.
            names[0] = MainWindow.TR_Launcher.Centurion.ExeName.Replace(".exe", "");
            names[1] = MainWindow.TR_Launcher.DirectLink.ExeName.Replace(".exe", "");

            runningprocessname = "";

            // Names are checked in order, so if both programs run, the first is reported. The
            // lookup runs twice, and FirstOrDefault gives null if the process exits in between.
            foreach (String p in names)
            {
                //if process is running
                if (Process.GetProcessesByName(p).Length != 0)
                {

                    actualprocess = Process.GetProcessesByName(p).FirstOrDefault();

                    runningprocessname = p;

                    return true;

                }
            }

            return false;
        }

        /// <summary>
        /// exename must be given without ".exe". This sets actualprocess but leaves
        /// runningprocessname unchanged.
        /// </summary>
        public static Boolean isThisProcessRunning(string exename)
        {
            Process[] pname = Process.GetProcessesByName(exename);
            if (pname.Length != 0)
                {
                    actualprocess = Process.GetProcessesByName(exename).FirstOrDefault();
                    return true;
                }
            
            return false;
        }


    }
}
