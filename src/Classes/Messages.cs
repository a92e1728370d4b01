/*
 * Holds the user-facing validation texts as static fields and builds the two version-status
 * sentences shown after an update check. Each builder returns an empty string when the version
 * text it checks is missing.
 */
namespace Launcherv1.Classes
{
    /// <summary>
    /// The fields are plain static fields, not const or readonly, so any caller can replace a
    /// message at runtime.
    /// </summary>
    public static class Messages
    {

        //Preset messages//

         public static string msg_wrong_email = "Please provide a valid e-mail address.";
         public static string msg_wrong_phone = "Please provide a valid phone number";
         public static string msg_wrong_zip = "Please provide a valid zip code";
         public static string msg_wrong_website = "Please provide a valid website.";
         public static string msg_blank = "Please provide all the needed information.";
         public static string msg_mismatch = "Email address mismatch.";
         public static string prompt_serverunreachable = "There is a problem contacting the server.\n ";

public static string setMessage_NeedstoUpdate(string softwarename, string versionlocal, string versionserver)
         {

             // An empty or null local or server version gives "". One exact name is replaced by a
             // spaced form; any other name is used as given. Example: ("Tool", "1.0", "1.1") gives
             // "Your version of Tool is 1.0, most current version is 1.1."
             if (versionlocal != "" && versionserver != "")
                    {
                        if (versionlocal != null && versionserver != null)
                               {
                                   if (softwarename == "Directlink")
                                   {
                                       softwarename = "Direct Link";
                                   }
                                   return "Your version of " + softwarename + " is " + versionlocal + ", most current version is " + versionserver + ".";
                               }
                               else
                               { return ""; }
                    }
                    else
                    {
                        return "";
                    }
         }

public static string setMessage_Updated(string softwarename, string versionlocal, string versionserver)
         {

             // Only the local version is checked. A null server version adds nothing, so the
             // sentence ends "most current version is ."
             if (versionlocal != "" && versionlocal != null)
                    {
                        return softwarename + " is up to date: Your version of " + softwarename + " is " + versionlocal + ", most current version is " + versionserver + ".";
                    }
                    else
                    {
                        return "";
                    }
         }

    }
}
