/*
 * Manages three Software records for the launcher and their tab images, and gives the UI helpers
 * for checking connectivity and update state, finding and launching executables, and storing flag
 * and login data in the temp folder and the current user's registry. A tab index picks a record
 * (0, 1, and anything else maps to the third) and a slot in the static per-tab checker array, so
 * the Build methods must run before ProcessingSoftware, SetLaunchButtonLink or runner read those
 * records. A launch goes from SetLaunchButtonLink to CheckRunningProcesses to runner. Along that
 * path a reinstall dialog may open, and an installer from the temp folder may then run.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Policy;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace Launcherv1.Classes
{
    /// <summary>
    /// One instance is read by RunningProcess through MainWindow.TR_Launcher, so its Software
    /// properties must be built before that lookup runs.
    /// </summary>
    public class Launcher
    {
        private Uri _webad;
        private Boolean _isNeededtoUpdate;
        /// <summary>
        /// Used only by isConnectedTotheInternet; the flags written to the out parameter are
        /// discarded and only the boolean result is used.
        /// </summary>
        [DllImport( "wininet.dll" )]
        private extern static bool InternetGetConnectedState( out int description, int reservedValue );
        private string _targetName;
        private Software _targetSoftware;
        private Software _centurion;
        private Software _directlink;
        private Software _tunebuilder;
        /// <summary>
        /// Tabs are created when the object is created, so the Tab getters never return null, but
        /// each tab's image Uris stay null until its Build...TabInfo method runs.
        /// </summary>
        private Tab _centuriontab = new Tab();
        private Tab _directlinktab = new Tab();
        private Tab _tunebuildertab = new Tab();
      

        public Uri WebAd
        {
            get { return _webad; }
            set { _webad = value; }
        }
        public bool IsNeededtoUpdate
        {
            get { return _isNeededtoUpdate; }
            set { _isNeededtoUpdate = value; }
        }

        public string TargetName
        {
            get { return _targetName; }
            set { _targetName = value; }
        }

        public Software TargetSoftware
        {
            get { return _targetSoftware; }
            set { _targetSoftware = value; }
        }
        public Software Centurion
        {
            get { return _centurion; }
            set { _centurion = value; }
        }
        public Software DirectLink
        {
            get { return _directlink; }
            set { _directlink = value; }
        }
        public Software TuneBuilder
        {
            get { return _tunebuilder; }
            set { _tunebuilder = value; }
        }

        public Tab TabCenturion
        {
            get { return _centuriontab; }
        }
        public Tab TabDirectLink
        {
            get { return _directlinktab; }
        }
        public Tab TabTuneBuilder
        {
            get { return _tunebuildertab; }
        }

     
        /// <summary>
        /// Shared by every Launcher instance and indexed by tab index. The four slots cover the
        /// indexes 0, 1 and 3 that the tabs use, and no tab built here uses index 2.
        /// </summary>
        private static Boolean[ ] _isGoingToLoadUpdateChecker = {
            true,
            true,
            true,
            true
        };
        /// <summary>
        /// The setter replaces the whole array, so a shorter array makes later lookups with index 3
        /// throw IndexOutOfRangeException.
        /// </summary>
        public static Boolean[] isGoingToLoadUpdateChecker
        {
            get { return _isGoingToLoadUpdateChecker; }
           set{_isGoingToLoadUpdateChecker = value;}
        }
        ////////////////////////////////////////
        //////constructor///////////
        public Launcher()
        {
            
            
        }

        public void BuildWebAd()
        {
            
            // Only stores the address; nothing is downloaded here.
            _webad = new Uri("https://jalnorel.info/launcher/launcher-images-all-UNRELEASED.php");
            
        }
        //centurion
        public void BuildSoftwareInfomartionCenturion( )
        {
            // Each BuildSoftwareInfomartion method replaces the record with a new one, so any
            // state on the old object, such as IsNeededtoUpdate, is lost.
            _centurion = new Software( );
            _centurion.BuildSofwareInfomation( "Centurion", "centurion.exe","Centurion");

        }

        //directlink
        public void BuildSoftwareInfomartionDirectLink( )
        {
            _directlink = new Software( );
            _directlink.BuildSofwareInfomation( "Directlink", "DirectLink.exe" ,"Directlink");

        }
        //tunebuilder
        public void BuildSoftwareInfomartionTuneBuilder( )
        {
            _tunebuilder = new Software( );
            _tunebuilder.BuildSofwareInfomation( "Tunebuilder", "TuneBuilder.exe","TuneBuilder" );
        }
       
        //PROPER TAB BUILDING

        public void BuildCenturionTabInfo()
        {
            // Pack URIs point at images compiled into the application's resources; Index must
            // equal the value the UI passes to getTabBackgroundImage.
            _centuriontab.UrlFront = new Uri("pack://application:,,,/Resources/Centurion_Front_final.png");
            _centuriontab.UrlBack = new Uri("pack://application:,,,/Resources/Centurion_Back_final.png");
            _centuriontab.Index = 0;
        }
        public void BuildDirectLinkTabInfo()
        {
            _directlinktab.UrlFront = new Uri("pack://application:,,,/Resources/DirectLink_Front_final.png");
            _directlinktab.UrlBack = new Uri("pack://application:,,,/Resources/DirectLink_Back_final.png");
            _directlinktab.Index = 1;
        }
        public void BuildTuneBuilderTabInfo()
        {
            _tunebuildertab.UrlFront = new Uri("pack://application:,,,/Resources/TuneBuilder_Front_final.png");
            _tunebuildertab.UrlBack = new Uri("pack://application:,,,/Resources/TuneBuilder_Back_final.png");
            // The index here is 3, not 2, so callers must pass 3 for this tab; the else branch of
            // ProcessingSoftware and the fallback of determineIndexBySoftwarename also give 3 for
            // this record.
            _tunebuildertab.Index = 3;
        }

        //When App is minimized into tray
        public static void SetProgramIsInsideTheTray( string value )
        {

            // The value is kept as a cookie keyed by a file URI in the temp folder; the getter
            // builds the same URI, which is what lets it read the value back.
            Application.SetCookie( new System.Uri( Path.GetTempPath() + "counter" ), value);

        }
        //get the value of it
        public static string getIfProgramIsInsideTheTray( )
        {
            return Application.GetCookie( new System.Uri( Path.GetTempPath() + "counter" ) );
        }

        //determination of the along the way
        public Software ProcessingSoftware(int tabindex)
        {

            // Example: 0 gives the first record, 1 the second, and 2, 3 or -1 all give the third.
            // The result is null if the matching Build method has not run.
            if (tabindex == 0)
            {
                return _centurion;
            }
            else if (tabindex == 1)
            {
                return _directlink;
            }
            else
            {
                return _tunebuilder;
            }
        }

        //Determine target by string value
        public Software DetermineTargetSofware(Software SoftwareToCheck)
        {
            Software targetSoftware = new Software();

            if (((this.TargetName == SoftwareToCheck.SoftwareName) || (SoftwareToCheck.SoftwareName == "a")))
            {
                
            }
            else if(this.TargetName == SoftwareToCheck.SoftwareName)
            {
          
            }

            return targetSoftware;

        }

        //Check first if you are saved! If its saved load only the correct software.

        public Boolean getIsGoingToLoadChecker ( int tabIndex)
        {
          
            // With the default four-slot array, any tabIndex outside 0 to 3 throws
            // IndexOutOfRangeException.
            return isGoingToLoadUpdateChecker[ tabIndex ];
        }

        //Change visibility of button upon loading

        public void ChangeVisibilityWarning ( Grid g , Visibility v )
        {
            g.Visibility = v;
        }

        ///Check Internet Connection ////
        public bool isConnectedTotheInternet(){
         
            int desc;
            return InternetGetConnectedState( out desc, 0 );
        }

        //CHECK IF THERE's UPDATE
        public void UpdateProcessingSoftware(int tabindex)
        {
            // Finds the record for the tab, then follows the same steps as the Software overload
            // below.
            Software softwareToCheck = ProcessingSoftware(tabindex);
            
            if ( isConnectedTotheInternet() ){
                
                if (softwareToCheck.isInstalled())
                {
                    //CHECK UPDATE   
                    SoftwareUpdate.CheckUpdateViaAppcast(softwareToCheck);
                }
                else
                {

                    // Null means the update state is unknown. SetUpdateLabelMessage treats it as
                    // neither "available" nor "up to date" and falls through to its file and
                    // install checks.
                    softwareToCheck.IsNeededtoUpdate = null;
                }
                        
            }
            else
            {
                softwareToCheck.IsNeededtoUpdate = null;
            }
           
        }

        public void UpdateProcessingSoftware( Software software )
        {

            // Connectivity is checked first, so an offline run never calls isInstalled. A null
            // software only throws when the machine is online.
            if ( isConnectedTotheInternet( ) )
            {

                if ( software.isInstalled( ) )
                {
                    //CHECK UPDATE   
                    SoftwareUpdate.CheckUpdateViaAppcast( software );

                }
                else
                {

                    software.IsNeededtoUpdate = null;
                }

            }
            else
            {
                software.IsNeededtoUpdate = null;
            }

        }



        /// <summary>
        /// Returns an n-by-2 array in which column 0 holds the size in bytes as a decimal string
        /// and column 1 holds the path. Files at the top level give only their file name. Files in
        /// subfolders give the full path with DirectoryOfFile removed and backslashes turned into
        /// slashes. Example: with root "C:\App\", the file "C:\App\data\a.bin" becomes
        /// "data/a.bin". With root "C:\App", it becomes "/data/a.bin".
        /// </summary>
        string[,] GetListOfFileAndItsFilesize(string DirectoryOfFile){
       
        DirectoryInfo dInfo = new DirectoryInfo(DirectoryOfFile);

        StringBuilder sb = new StringBuilder();

        //In prder to get the correct file formation you must first create a list for the filepath and another for the filesize.

        List<String> listpath = new List<String>( );

        List<string> listsize = new List<string>( );

        //then you must cast the list into an array or creating a string container.
        
       
        string [,] sizesAndPaths =  null;

        //Loop over the immediate files in the directory:
            try
            {
                // Any error while listing the top-level files is swallowed by the outer catch, and
                // the method goes on to the subfolders. The loop that lists the subfolders is not
                // inside a try, so a failure there reaches the caller.
                foreach ( FileInfo file in dInfo.EnumerateFiles() ){
                    try
                    {
                        sb.Clear( );
                        sb.Append( Path.GetFileName( file.FullName.ToString( ) ) );
                        listpath.Add( sb.ToString() );
                        listsize.Add( file.Length.ToString());
                    }
                    catch( UnauthorizedAccessException UnAuthFile )
                    {

                        Console.WriteLine( "{0}", UnAuthFile.Message );
                    }
                }
            }
            catch
            {
            }


            //Loop over the subdirectories

            foreach ( DirectoryInfo subDir in dInfo.EnumerateDirectories( "*" ) )
            {
                try
                {

                    // AllDirectories recurses through each subfolder. A failure partway stops only
                    // that subfolder, and entries already added stay in the lists.
                    foreach ( FileInfo file in subDir.EnumerateFiles("*", SearchOption.AllDirectories) )
                    {
                        try
                        {

                            sb.Clear( );
                            sb.Append( file.FullName.ToString( ) ).Replace( DirectoryOfFile, "" ).Replace("\\","/");
                            listpath.Add( sb.ToString( ) );
                            listsize.Add( file.Length.ToString( ) );
                            Console.WriteLine( "{0}\t\t{1}", file.FullName, file.Length.ToString( "N0" ) );

                        }
                        catch ( UnauthorizedAccessException UnAuthFile )
                        {

                            Console.WriteLine( "UnAuthFile: {0}", UnAuthFile.Message );
                        }
                    }
                }
                catch ( System.Exception excpt )
                {

                    Console.Write( excpt.Message );
                }

            }

            //BUILD THE STRING

             sizesAndPaths = new string[ listsize.Count , 2];

             for ( int h = 0; h <= listpath.Count - 1; h++ )
              {

                  sizesAndPaths[ h,1 ] = listpath[ h ];
              }

            for ( int i = 0; i <= listsize.Count - 1; i++ )
            {
                if ( listsize[ i ] != null )
                {
                    sizesAndPaths[ i,0 ] = listsize[ i ];
                }
            }

       return sizesAndPaths;

   }



       public void CreateLoginFlag( string email)
        {

            // Creates an empty registerflag.txt in the temp folder through CreateFlagFile; a file
            // that already exists is left as it is.
            string rootdirectory = @Path.GetTempPath() + "registerflag.txt"; 

            CreateFlagFile( rootdirectory );

        }

        string getComputerInfo( )
        {
            string pcname;

            pcname = Environment.MachineName;

            return pcname;
         }



       public bool isLoggedIn()
       {
           //check first if file exist. If it does check for the contents of the folder

           if (isLoginFlagExist())
           {
               StreamReader file = new System.IO.StreamReader( @Path.GetTempPath()  + "registerflag.txt");

              
               
               int n = 0;
               String line = "";
              

               while ((line = file.ReadLine()) != null)
               {
                   if (line != "" && n == 0 )
                   {
                       break;
                   }

               }
               file.Close();
           }
          


           return false;
       }



        /// <summary>
        /// Only the file's presence counts; its content is not read.
        /// </summary>
        public bool isLoginFlagExist()
        {
            //CHECK FILE EXISTENCE
            if (isFileExisting(@Path.GetTempPath() + "registerflag.txt"))
            {
               return true;
            }

            return false;
          
        }

        bool isLoginFlagCorrect()
        {

          return false;
        }



       public void ChangeName( Label t)
       {
          //set the default image

           if (isLoggedInReg())
           {
               t.Content = getEmail( );
           }
           else
           {
               t.Content = "Login/Register"; ;
           }

       }

       public void setVisibility( Label t,Visibility v)
       {
           t.Visibility = v;
       }

        public void setVisibility( Button t, Visibility v )
        {
            t.Visibility = v;
        }

       

        //Must not be async ,  async goes to a new thread.s
        public void CreateFlagFile( string dir)
        {
            // CreateText creates an empty file. Dispose releases the handle at once, so later
            // writes or reads are not blocked by an open stream.
            if ( !File.Exists( dir ) )
            {
                File.CreateText( dir ).Dispose();           
             }

        }

        public void CheckFlagFile( string rootdirectory)
        {
           
            // The path is plain concatenation, so rootdirectory must end with a separator:
            // "C:\Temp\" gives "C:\Temp\flag.txt", but "C:\Temp" gives "C:\Tempflag.txt". Both
            // branches leave an empty file.
            string toFind = @rootdirectory + "flag.txt";

            
            //Check if there's currently a file existing
         
            if (!File.Exists(toFind))
            {
                File.CreateText ( toFind ).Dispose();
                
            }
            else
            {
                File.WriteAllText(toFind, "");
                
            } 
            
       }
        //check existence of file
        public Boolean isFileExisting(string link)
        {
            Boolean flag = false;

            // File.Exists returns false for a null, empty or inaccessible path rather than
            // throwing.
            if (File.Exists(@link))
            {
                flag = true;
            }
            else
            {
                flag = false;
            }

            return flag;

        }

        //WRITE TEXT TO FILE - FLAG
        void WriteFilesToUpdateToFlagFile(string filesToUpdate, string name)
        {
            try
            {
                // Writes to temp "flag-" + name + ".txt", the same name that ReadFlagFile builds
                // from SoftwareName. The file is overwritten, and any error is swallowed.
                using (StreamWriter sw = new System.IO.StreamWriter(@Path.GetTempPath() + "flag-" + name + ".txt"))
                {
                    //write a line of text
                    sw.WriteLine(filesToUpdate);

                    //close the file
                    sw.Close();
                }
            }
            catch
            {
               
            }
        }


        public void WriteTextToFile( string file , string info)
        {
            try
            {

                // The StreamWriter overwrites the file. Any exception, such as a bad path or
                // denied access, is ignored, so the caller cannot tell that the write failed.
                using (StreamWriter sw = new System.IO.StreamWriter ( @file ))
                {
                    //write a line of text
                    sw.WriteLine( info );

                    //close the file
                    sw.Close( );
                }
            }
            catch
            {

            }
        }

       private Boolean isFileUsed ( string path )
        {
            try
            {
                // Opening with FileMode.Open tests whether another handle blocks access. The mask
                // keeps the low 16 bits of the HRESULT, and only codes 32 and 33 count as in use.
                // Other IOExceptions, a missing file among them, return false.
                // UnauthorizedAccessException is not an IOException, so it propagates.
                using ( File.Open( path, FileMode.Open ) )
                { }
            }
            catch ( IOException e )
            {
                var errorCode = Marshal.GetHRForException( e ) & (( 1 << 16 ) - 1);
                return errorCode == 32 || errorCode == 33;
            }

            return false;
        }



       //read flag file which must be the arguments    
       public string[] ReadFlagFile( Software software )
        {
            List<String> files = new List<string>( );

            StringBuilder sb = new StringBuilder();

            //pass the flag file
            StreamReader file = new System.IO.StreamReader( @Path.GetTempPath( ) + "flag-" + software.SoftwareName + ".txt" );

            String line = "";
                      
            //file reading and assigning

            while ((line = file.ReadLine()) != null)
            {
                if (line != "")
                {
                    //file size based  assigning
                    files.Add( line );
                }
            }
            file.Close();

            

            return files.ToArray();
        }



       //read a textfile

       public string ReadFileContent(string fileloc)
       {
           //pass the flag file
           StreamReader file = new System.IO.StreamReader(fileloc);
           
           string link = "";
           String line = "";

           //file reading and assigning

           while ((line = file.ReadLine()) != null)
           {
               if (line != "")
               {
                   //file size based  assigning
                   link = line;
               }
           }
           file.Close();

           return link;
       }



       //TEAMVIEWER APPENDAGES

       public bool isTVFileInLocalDir ( Software s)
       {

           // True only when the path held by the record exists as a file.
           if (isFileExisting(s.TeamviewerFullPathwithName))
           {
              return true;
           }

          return false;
       }


       public void RunTVFileOfSoftware( Software s)
       {

           Process process = new Process();

           // UseShellExecute must be true for the "runas" verb to ask for elevation. A declined
           // prompt or a missing file shows up as an exception, which is written to the console.
           process.StartInfo.UseShellExecute = true;

           process.StartInfo.Verb = "runas";

           process.StartInfo.FileName = @s.TeamviewerFullPathwithName;

           process.StartInfo.CreateNoWindow = true;

           try
           {
               process.Start();
           }
           catch ( Exception e)
           {
               Console.WriteLine( e.Message );
             
           }

       }

       public static void setIsGoingToLoadChecker( Boolean value)
        {

            // Sets every slot. The instance overload below sets one slot and throws for an index
            // outside the array.
            for (int i = 0; i <= isGoingToLoadUpdateChecker.Length - 1; i++)
            {
                isGoingToLoadUpdateChecker[i] = value;
            }
        }

       public void setIsGoingToLoadChecker(Boolean value, int tabIndex )
        {
            isGoingToLoadUpdateChecker[tabIndex] = value;
        }

       
       public void setSoftwareRemoteTVFile(Software s, string url)
       {
           s.TeamviewerFullPathwithName = @url;
       }

      

       public void RunEXE(string file)
       {
           Process process = new Process();

           process.StartInfo.UseShellExecute = true;

           process.StartInfo.Verb = "runas";

           process.StartInfo.FileName = file;

           process.StartInfo.CreateNoWindow = true;

           try
           {
               process.Start();
           }
           catch ( Exception e)
           {
               Console.WriteLine( e.Message );
             
           }

       }

       public void TerminateTVEXE()
       {
           //process for removing teamviewer if its running

           Process process = new Process();

           process.StartInfo.UseShellExecute = true;

           process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

           process.StartInfo.WorkingDirectory = "C:\\Windows\\System32";

           process.StartInfo.FileName = "cmd.exe";

           // Runs in a hidden cmd: /f forces the end and /t includes child processes.
           // Process.Start does not wait for it. If nothing matches, taskkill fails inside cmd and
           // no exception reaches this method.
           process.StartInfo.Arguments = "/C taskkill /im teamviewer.exe /f /t";
       
       try
           {
               process.Start();
           }
           catch ( Exception e)
           {
               Console.WriteLine( e.Message );
           }
            

       }


       string GetFileSizeFromString( string RawFileSize)
       {
       
        StringBuilder sb = new StringBuilder();
        
        string FileSize = "";

        sb.Append( RawFileSize );

        Console.WriteLine(sb.ToString());

        // An empty separator array makes Split break on whitespace. The loop counts only non-empty
        // tokens and keeps the fifth. Example: "a b  c d 1234 e" gives "1234", and input with
        // fewer than five tokens gives "".
        string[ ] split = sb.ToString( ).Split( new char[ 0 ] );

        Int32 i = 0;

        foreach ( String name in split )
        {
            if ( name != "" )
            {
                if ( i == 4 )
                {
               
                    
                    FileSize = name;
               
                }
                 i++;
          }
        }

        Console.WriteLine( sb.ToString( ) );

        return FileSize;          
       } 


        public void BrowserFileDialog(Software software)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();

            folderBrowserDialog1.ShowNewFolderButton = false;
            folderBrowserDialog1.Description = "Please select the '" + software.SubDirectoryOfExe + "' directory.";
            System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
            StringBuilder sb = new StringBuilder();
            string final = "";

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Builds selected folder + "\" + ExeName and reduces it to the selected folder's
                // own name. Example: "C:\Prog\Sub" with "x.exe" gives "C:\Prog\Sub\x.exe".
                // Removing "C:\Prog", then "x.exe", then every backslash leaves "Sub", which must
                // equal SubDirectoryOfExe.
                final = ExtractedSelectedFolder(sb.Append(folderBrowserDialog1.SelectedPath).Append("\\").Append(software.ExeName).ToString(), software.ExeName);

                if (isBrowsedFolderCorrect(final, software.SubDirectoryOfExe))
                {
                    // Continuing the example: the record's root becomes "C:\Prog\Sub", and the
                    // temp file "x.exe_loc.txt" receives the parent folder "C:\Prog\".
                    string actuallocation = @Path.GetDirectoryName(Path.GetDirectoryName(sb.ToString())) + @"\";

                    HardcodeAssignSofwareExistence(software, Path.GetDirectoryName(sb.ToString()));

                    createFileToTempLoc(software.ExeName + "_loc", @actuallocation, software);

                }
                else
                {
                    MessageBox.Show("Please select the '" + software.SubDirectoryOfExe + "' directory.");
                }

            }
        }

        private Boolean isBrowsedFolderCorrect(string folderbrowsed, string foldertocompare)
        {
            if (folderbrowsed == foldertocompare)
            { 
                return true; 
            }

            return false;
        }
        private string ExtractedSelectedFolder(string rawpath, string exe)
        {
            return rawpath.Replace(Path.GetDirectoryName(Path.GetDirectoryName(rawpath.ToString())), "").Replace(exe, "").Replace("\\", "");
        }
        public StringBuilder browseForFile( string filename, string ext)
        {

            String extension = "";
            
            StringBuilder sb = new StringBuilder();

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            
            dlg.FileName = filename;
            dlg.DefaultExt = "*." + ext;

            // A filter is set only for "exe"; any other extension leaves the filter empty.
            if (ext == "exe")
            {
                extension = "Executable Files (*.exe)|*.exe";
            }

            dlg.Filter = extension;


            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                    sb.Append(dlg.FileName);
            }
            else
            {
                // Cancelling returns null, so callers must check for null before using the
                // builder.
                sb = null;
               
            }

            return sb;
        }
       

        //true
        //false
        public Boolean isTheRightFile(string filename, string toVerifyFilename)
        {
            Boolean flag = false;

            if(toVerifyFilename == filename)
            {
                flag = true;
            }
            else
            {
                flag = false;
            }

            return flag;
        }

        public void createFileToTempLoc(string filename, string toWrite, Software software)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Path.GetTempPath()).Append(filename).Append(".txt");
            // Overwrites temp + filename + ".txt" with toWrite.
            File.WriteAllText(sb.ToString(), toWrite);
        }


        public void HardcodeAssignSofwareExistence(Software software, string rootdirectory)
        {
           
                // Marks the record as installed and up to date without checking any file.
                software.RootDirectoryofSoftware = @rootdirectory;
                software.isExisting = true;
                software.IsNeededtoUpdate = false;
        }

        //if there is another file running.
        public Boolean isOtherSoftwareRunning()
        {

            return RunningProcess.isOtherRunningProcesses();
        }
        //True - means its an email
        public Boolean isEmail(string email)
        {
            Regex rg = new Regex(@"([\w-+]+(?:\.[\w-+]+)*@(?:[\w-]+\.)+[a-zA-Z]{2,7})", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return rg.IsMatch(email);
        }

        public Boolean isNumbersOnly(string num)
        {

            // Anchored to the whole string and needs one or more digits, so "" and "12a" are
            // false. In .NET, $ also matches before a final newline, so "12\n" is true.
            Regex rg = new Regex(@"^(\d+)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return rg.IsMatch(num);
        }

        public Boolean isWebsite(string str)
        {

            // Not anchored: needs a label starting with a letter, a dot, and another label
            // starting with a letter, not followed by a word character or a dot. For example,
            // "ab.cd" matches.
            Regex rg = new Regex(@"((?:[a-z][a-z\.\d\-]+)\.(?:[a-z][a-z\-]+))(?![\w\.])", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return rg.IsMatch(str);
        }

        public Boolean isPhoneNumber(string phone)
        {
            StringBuilder sb = new StringBuilder();
            // True if the string contains any digit anywhere, so "abc1" passes.
            sb.Append(@"(\d+)");
            Regex rg = new Regex(sb.ToString(), RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return rg.IsMatch(phone);
        }

        public Boolean isEmpty(string s)
        {

            // Null, "" and whitespace-only strings count as empty.
            if (string.IsNullOrWhiteSpace(s))
            {
                return true;
            }

            return false;

        }



        public Boolean isMatch(string s1, string s2)
        {
            if (s1 == s2)
            {
                return true;
            }

            return false;

        }


        int determineIndexBySoftwarename(string sofwarename)
        {


            // Mirrors the tab indexes: the first two names give 0 and 1, and any other name gives
            // 3. A record that has not been built throws NullReferenceException.
            if (sofwarename == Centurion.SoftwareName)
            {
                return 0;
            }
            else if (sofwarename == DirectLink.SoftwareName)
            {
                return 1;
            }
                return 3;
        }

        //IS IT REQUIRED TO LOGIN

        public bool isRequiredToLogin(Software s)
        {

            // Login is demanded only for an installed record whose SoftwareName equals the literal
            // below, and only when the registry holds no LoginInfo value. Uninstalled software
            // never requires login.
            if (s.isInstalled())
            {
                if (s.SoftwareName == "Centurion")
                {
                    if (!isLoggedInReg())
                    {

                        return true;
                    }

                }


                return false;
            }
            else
            {
                return false;
            }
        }



        //SET THE BUTTON LINK
        public void SetLaunchButtonLink(object sender, Software targeSoftware)
        {


            // Three cases. If the record is installed and its exe is present, launching goes
            // through CheckRunningProcesses. If the exe is missing, the record is flagged for
            // update and a reinstall is offered. If the record is not installed, the downloads
            // page opens when online; otherwise a message is shown. sender must be a Button, or
            // the cast throws InvalidCastException.
            if (targeSoftware.isInstalled())
            {

                if ( isFileExisting( targeSoftware.RootDirectoryofSoftware + "\\" + targeSoftware.ExeName) )
                {
                    Button localbutton = (Button)sender;


                    //Run Application


                    CheckRunningProcesses(targeSoftware);

                   


                }
                else
                {
                    targeSoftware.IsNeededtoUpdate = true;

                    if (System.Windows.Forms.MessageBox.Show( targeSoftware.ExeName + " is missing. Do you want to reinstall?", targeSoftware.SoftwareName +" - Missing Files" , System.Windows.Forms.MessageBoxButtons.YesNo ) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // ShowDialog blocks until the download window closes. Only then is the
                        // temp file SoftwareName + ".exe" started through runner.
                        new DownloadUpdates(targeSoftware, true).ShowDialog();

                       
                        Button localbutton = (Button)sender;

                       
                        runner( Path.GetTempPath( ) + targeSoftware.SoftwareName + ".exe" );



                    }
                }

            }
            else
            {   
                //if internet connection exist 
                
                if (isConnectedTotheInternet())
                {
                    // Process.Start with a web address opens it in the default browser through the
                    // shell.
                    Process.Start("http://jalnorel.com/index.php/support/downloads");
                    
                    targeSoftware.isExisting = false;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(targeSoftware.SoftwareName + " is not installed.");
                }

               
               
            }



        }

       

        private void CheckRunningProcesses(Software targeSoftware)
        {
            // isOtherRunningProcesses records the first watched process it finds. If none is
            // running, the exe is started. If the running one is this same exe, its window is
            // focused instead of starting a second copy. Otherwise the user is told to close it,
            // and that window is focused.
            if (!isOtherSoftwareRunning())
            {

               
                runner(this.BuildEXEUrlOfSoftware(targeSoftware.RootDirectoryofSoftware, targeSoftware.ExeName));
            }
            else
            {

                if (RunningProcess.runningprocessname == targeSoftware.ExeName.Replace(".exe", ""))
                {
                    //just tell the running application to focus
                    this.FocusRunningProcess();
                }
                else
                {

                    StringBuilder mssg = new StringBuilder();

                    mssg.Append("Please close '").Append(RunningProcess.runningprocessname).Append("' that is currently running before opening '").Append(targeSoftware.SoftwareName).Append("'.");

                    System.Windows.Forms.MessageBox.Show(mssg.ToString(), "JalnoRel");

                    this.FocusRunningProcess();
                }


            }
        }


        private string BuildEXEUrlOfSoftware( string rootdirofsoftware, string exename)
        {
            StringBuilder urlOfExe = new StringBuilder();
            urlOfExe.Append(rootdirofsoftware);
            urlOfExe.Append(@"\");
            // Changes the process-wide current directory to the software's folder, so the started
            // program inherits it. runner sets it back to the launcher's base directory after a
            // successful start.
            System.IO.Directory.SetCurrentDirectory(urlOfExe.ToString());
            urlOfExe.Append(exename);
            return urlOfExe.ToString();

        }

        //FOCUS TO THE CURRENT RUNNING PROCESS
        private void FocusRunningProcess()
        {
            AutomationElement app = null;

            try
            {
                // If the window handle is zero or the process has exited, the exception is
                // swallowed and nothing is focused.
                app = AutomationElement.FromHandle(RunningProcess.actualprocess.MainWindowHandle);

                if (app != null)
                {
                    app.SetFocus();
                }
            }catch{}

        }

        public Boolean isDirectLinkMUSTUpdate(string dlv)
        {
          //version 5.4454 is the buggy build of directlink the previous build before that have been tested and have worked properly
         
         string toCompare = "5.4454";

         if (dlv != null)
         {
             // System.Version compares each part as a number, and any version at or below the
             // threshold returns true. "5.4453" and "5.4454" are true, and so is "5.5", because
             // minor 5 < 4454. A malformed string makes the constructor throw, and null returns
             // false.
             System.Version version1 = new System.Version(dlv);

             System.Version version2 = new System.Version(toCompare);

            if (version1.CompareTo(version2) <= 0  )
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
             return false;
         }

        }


        //true if need to update
        //false if not
        public Boolean isNeededToUpdate(string appcast_v, string current_v)
        {
            if (appcast_v != null && current_v != null)
            {
                System.Version version1 = new System.Version(current_v);
                System.Version version2 = new System.Version(appcast_v);


                // True only when the current version is strictly lower. Example: current "2.0.9"
                // and appcast "2.0.10" give true because 9 < 10. "1.2" against "1.2.0" is also
                // true, because a missing part counts as -1. Equal versions and any null give
                // false.
                if (version1.CompareTo(version2) < 0)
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
                return false;
            }

        }



        public void SetTextToButtons(object sender, Software targeSoftware)
        {

            // sender must be a TextBlock, or the cast throws InvalidCastException.
            TextBlock localElement = (TextBlock)sender;

            if (!targeSoftware.isExisting)
            {

                localElement.Text = "Install " + targeSoftware.SoftwareName;

            }
            else
            {
                localElement.Text = targeSoftware.SoftwareName;

            }

        }




        public void SetTextToUpdateButtons(object sender, Software targeSoftware)
        {

            TextBlock localElement = (TextBlock)sender;

            // Clears the text only for software that is not installed; otherwise the existing text
            // stays.
            if (!targeSoftware.isExisting)
            {

                localElement.Text = "";
            }
        }


        //RUNNING THE APPLICATION
        public void runner(string LinkToFlile)
        {
            String FileName = System.IO.Path.GetFileName(LinkToFlile);
            
            // The checked names are case-sensitive. For these two names, a failed start offers a
            // reinstall and then calls runner again on the temp installer. With the SoftwareName
            // values set in this file, that temp name differs in case from both checked names, so
            // the recursive call takes the plain branch and does not loop again.
            if (FileName == "centurion.exe" || FileName == "DirectLink.exe")
            {
                Software softwareCorruptedOrNot;
                if ( FileName == "centurion.exe" )
                {
                    softwareCorruptedOrNot = Centurion;
                }
                else
                {
                    softwareCorruptedOrNot = DirectLink;
                }
                try
                {
                    Process.Start(LinkToFlile);
                    // Restores the working directory that BuildEXEUrlOfSoftware changed.
                    Directory.SetCurrentDirectory( AppDomain.CurrentDomain.BaseDirectory );
                }
                catch
                {


                    if ( System.Windows.Forms.MessageBox.Show( "Can't run " + FileName + ". Do you want to reinstall?", FileName + " - Corrupted File" , System.Windows.Forms.MessageBoxButtons.YesNo ) == System.Windows.Forms.DialogResult.Yes )
                    {

                        new DownloadUpdates( softwareCorruptedOrNot, true ).ShowDialog( );

                        this.runner( Path.GetTempPath( ) + softwareCorruptedOrNot.SoftwareName + ".exe" );


                    }
                }

            }
            else
            {


                try
                {
                    Process.Start( LinkToFlile );
                    Directory.SetCurrentDirectory( AppDomain.CurrentDomain.BaseDirectory );
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show( "Can't open exe file." );
                }
            }


        }


        


        //SET LABEL
        public void SetUpdateLabelMessage(object sender, Software targeSoftware)
        {
            Label localElement = (Label)sender;


            // Convert.ToBoolean turns a null IsNeededtoUpdate into false in both of the first two
            // tests. Example: installed, state null after an offline check, and the exe present
            // gives the internet message. An explicit false gives "up-to-date" even for software
            // that is not installed.
            if (targeSoftware.isExisting && Convert.ToBoolean(targeSoftware.IsNeededtoUpdate))
            {
                localElement.Content = "An update is now available!";
            }
            else if (Convert.ToBoolean(!targeSoftware.IsNeededtoUpdate))
            {
                localElement.Content = "Your version is up-to-date!";
            }
            else if (!isFileExisting(targeSoftware.RootDirectoryofSoftware + "\\" + targeSoftware.ExeName))
            {
                localElement.Content = "Failed to update software. Please make sure that " + targeSoftware.SoftwareName + " is properly installed.";
            }
            else if (!targeSoftware.isExisting)
            {
                localElement.Content = "Please install the software before updating.";
            }
            else
            {
                localElement.Content = "Failed to update software. Please make sure \n that you are connected to the internet.";
            }


        }




        //for tab conrtoller 
        public System.Windows.Media.Imaging.BitmapImage getTabBackgroundImage(int index,string part)
        {
            // Picks the tab whose Index equals index, falling back to the third tab. If even that
            // tab does not match, such as index 2, the first tab's back image is returned. Only
            // "front" in lowercase selects the front image. A tab whose Uris were never built
            // makes BitmapImage throw ArgumentNullException.
            Tab tab = TabCenturion.Index == index ? TabCenturion : TabDirectLink.Index == index ? TabDirectLink : TabTuneBuilder;
            if (tab.Index == index)
            {
                if ( part == "front" )
                {
                    return new System.Windows.Media.Imaging.BitmapImage( tab.UrlFront );
                }
                else
                {
                    return new System.Windows.Media.Imaging.BitmapImage( tab.UrlBack );
                }
      
            }

            return new System.Windows.Media.Imaging.BitmapImage( TabCenturion.UrlBack );
        }






        //for login inforomation
        public void setLoginInfo( string info, string name )
        {
            string keyName = @"SOFTWARE\JalnoRel\Launcher";
            // CreateSubKey opens the key under the current user, or creates it, for writing; both
            // values are overwritten on each call.
            RegistryKey MyReg = Registry.CurrentUser.CreateSubKey(keyName);
            MyReg.SetValue("LoginInfo", info, RegistryValueKind.String);
            MyReg.SetValue( "name", name, RegistryValueKind.String );
            MyReg.Close();
        }


        public bool isLoggedInReg()
        {
            //CHECK FIRST THE REGISTRY IF THE RIGHT FOLDER EXIST
            string keyName = @"SOFTWARE\JalnoRel\Launcher";//the name of key you have created before

            using (RegistryKey MyReg = Registry.CurrentUser.OpenSubKey(keyName,true))
            {
                // Only the presence of LoginInfo counts; its content is not checked.
                if( MyReg != null && MyReg.GetValue("LoginInfo")!= null ){
                    return true;
                }
            }

            return false;
        }
        private String getEmail()
        {
           //CHECK FIRST THE REGISTRY IF THE RIGHT FOLDER EXIST
            string keyName = @"SOFTWARE\JalnoRel\Launcher";//the name of key you have created before

            using (RegistryKey MyReg = Registry.CurrentUser.OpenSubKey(keyName,true))
            {
                if (MyReg != null && MyReg.GetValue("LoginInfo") != null)
                {
                    // Returns the stored LoginInfo text, or "" when the key or the value is
                    // missing.
                    return MyReg.GetValue("LoginInfo").ToString();
                }
            }

            return "";
        }

    }
}
