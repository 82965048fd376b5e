/*
 * Installs the application from a local Store folder. It reads a CSV list of files and copies into
 * the install folder each file that is missing, or whose length, Adler-32 checksum or UTC write
 * time differs from the list. It then adds desktop and start-menu shortcuts. The Load handler
 * drives the install and writes progress into TextBox1, with a short summary in TextBox2. A
 * separate listing path builds the CSV from another Store folder, recording each file's name, UTC
 * write time, length and checksum, which is the data the copy step later checks. The hidden
 * buttons run each step (list, copy, register a DLL, shortcuts) on its own.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.FileIO;

namespace EndFaceData5
{
    public partial class Form1
    {
        /// <summary>
        /// AppName and MajorVersion feed the list-file name, the install folder, the exe path and
        /// the shortcut names; together they give C:\EndFaceData\EndFaceData5.exe and the shortcut
        /// name EndFaceData5.
        /// </summary>
        string AppName;
        string MajorVersion;
        /// <summary>
        /// The listing step reads its files from AppStore and writes its list there; the path is
        /// relative to the current directory.
        /// </summary>
        string AppStore;
        private string AppFileLstName;
        private string AppFileLst;

        /// <summary>
        /// The copy step reads both the list and the source files from CopySrcDir, relative to the
        /// current directory; this is a different folder from AppStore.
        /// </summary>
        private string CopySrcDir;
        private string CopySrc_AppFileLst;

        /// <summary>
        /// Every name read from the list is appended to AppFileDir to get its install path.
        /// </summary>
        private string AppFileDir;
        private string AppExeFull;

        /// <summary>
        /// This is the Adler-32 modulus; the constructor sets it before any checksum can be taken.
        /// </summary>
        private int MOD_ADLER;

        public Form1()
        {
            // Load is hooked here, so installation runs when the form first loads rather than on a
            // button click.
            Load += new System.EventHandler(Form1_Load);

            AppName = "EndFaceData";
            MajorVersion = "5";
            AppStore = "..\\..\\Store\\";
            AppFileLstName = AppName + "-fls.csv";
            AppFileLst = AppStore + AppFileLstName;

            CopySrcDir = ".\\Store\\";
            CopySrc_AppFileLst = CopySrcDir + AppFileLstName;

            AppFileDir = "C:\\" + AppName + "\\";
            AppExeFull = AppFileDir + AppName + MajorVersion + ".exe";

            MOD_ADLER = 65521;
            InitializeComponent();
        }

        [STAThread]
        public static void Main()
        {
            // Runs the message loop on the My default instance of this form.
            Application.Run(My.MyProject.Forms.Form1);
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // This is fixed to true, so loading always installs and the List Files button stays
            // hidden.
            bool AutoInstall = true;

            if (AutoInstall)
                Install_EFD();
            else
                But_ListFiles.Visible = true;
        }
        /// <summary>
        /// Installs the Application EFD
        /// </summary>
        private void Install_EFD()
        {
            // Files are copied before shortcuts are made, so the executable the shortcuts point at
            // is already in place.
            CopyFiles();
            ShortCuts();

            TextBox1.Text = TextBox1.Text + "\r\n";
            TextBox1.Text = TextBox1.Text + "=======  Installation of " + AppName + " Completed ==========";
            TextBox1.Text = TextBox1.Text + "\r\n";
            TextBox1.Text = TextBox1.Text + "=======     You can close this installer now.   ==========";
            TextBox1.Text = TextBox1.Text + "\r\n";
            TextBox1.Text = TextBox1.Text + "=== Click on the Desk Top or the Start Menu to use " + AppName + "  ===";
            TextBox1.Text = TextBox1.Text + "\r\n";

            // Selects the last 71 characters and scrolls to them, so the completion banner is in
            // view after the long per-file log.
            TextBox1.SelectionStart = TextBox1.TextLength - 71;
            TextBox1.SelectionLength = 71;
            TextBox1.ScrollToCaret();
            TextBox1.Refresh();

            // TextBox2 gets the same banner without the scrolling, as a short summary below the
            // log.
            TextBox2.Text = TextBox2.Text + "=======  Installation of " + AppName + " Completed ==========";
            TextBox2.Text = TextBox2.Text + "\r\n";
            TextBox2.Text = TextBox2.Text + "=======     You can close this installer now.   ==========";
            TextBox2.Text = TextBox2.Text + "\r\n";
            TextBox2.Text = TextBox2.Text + "=== Click on the Desk Top or the Start Menu to use " + AppName + "  ===";

        }

        // Variables.
        System.IO.StreamWriter oWrite;

        /// <summary>
        /// Creates or overwrites the list file at AppFileLst. oWrite stays open until closeFileOut,
        /// so these two must be called as a pair around the writes.
        /// </summary>
        private void createFileOut()
        {
            oWrite = System.IO.File.CreateText(AppFileLst);

        }
        private void closeFileOut()
        {
            oWrite.Close();

        }

        /// <summary>
        /// Keeps only the text after the last backslash and places it under the Store folder of the
        /// current directory. For example, C:\EndFaceData\a.dll becomes
        /// &lt;current&gt;\.\Store\a.dll. With no backslash, LastIndexOf gives -1 and the whole
        /// name is kept. Subfolders are dropped, so source files are looked up flat in Store.
        /// </summary>
        internal string getCopySrc(string name)
        {
            string getCopySrcRet = default;
            // split the OS dependediant directory name
            int loc = name.LastIndexOf("\\");
            getCopySrcRet = name.Substring(loc + 1);
            // build copy src
            getCopySrcRet = My.MyProject.Computer.FileSystem.CurrentDirectory.ToString() + "\\" + CopySrcDir + getCopySrcRet;
            return getCopySrcRet;
        }

        private void But_CopyFiles_Click(object sender, System.EventArgs e)
        {
            CopyFiles();
        }

        // copy files
        private void CopyFiles()
        {
            TextBox1.Text = "======= Begin Copying Files ============";

            // Each list line holds name, UTC write time, length and checksum, separated by commas.
            // Split replaces this initial array.
            string[] fields = new string[6];
            string line;
            System.IO.StreamReader myFile = System.IO.File.OpenText(CopySrc_AppFileLst);

            bool copyit;
            string p_filename;
            string strfLastMod;

            TextBox1.Text = TextBox1.Text + "\r\n";
            try
            {
                // Reads until Peek reports the end of the stream. The finally block closes the
                // reader even if a line fails to convert.
                while (myFile.Peek() != -1)
                {
                    line = myFile.ReadLine();
                    // split the line
                    fields = line.Split(',');

                    // Logs the name padded to 38 columns, followed by the remaining fields joined
                    // without their commas.
                    TextBox1.Text = TextBox1.Text + fields[0].PadRight(38);
                    for (int i = 1, loopTo = Microsoft.VisualBasic.Information.UBound(fields, 1); i <= loopTo; i++)
                        TextBox1.Text = TextBox1.Text + fields[i];


                    // Dertermine if copy is needed
                    p_filename = fields[0];
                    // An empty name, such as from a blank line, means nothing is copied.
                    // p_filename then stays unprefixed and is not used.
                    if (p_filename.Length == 0)
                        copyit = false;
                    else
                    {
                        // Tests run in a fixed order: missing (-X), length (-L), checksum (-C),
                        // write time (-T). The first mismatch marks the file for copying. Length
                        // is checked before the checksum, so a size difference avoids reading the
                        // whole file. The write time is turned into text and parsed back before
                        // being compared with the listed time.
                        p_filename = AppFileDir + p_filename;
                        if (!My.MyProject.Computer.FileSystem.GetFileInfo(p_filename).Exists)
                        {
                            TextBox1.Text = TextBox1.Text + "-X";
                            copyit = true;
                        }
                        else  // file exists
                        {
                            // check file parameters
                            strfLastMod = Conversions.ToString(My.MyProject.Computer.FileSystem.GetFileInfo(p_filename).LastWriteTimeUtc);
                            if (My.MyProject.Computer.FileSystem.GetFileInfo(p_filename).Length != Conversions.ToInteger(fields[2]))
                            {
                                TextBox1.Text = TextBox1.Text + "-L";
                                copyit = true;
                            }
                            else if (adler32(p_filename) != Conversions.ToLong(fields[3])) // checksum
                            {
                                TextBox1.Text = TextBox1.Text + "-C";
                                copyit = true;
                            }
                            else if (0 != System.DateTime.Compare((System.DateTime.Parse(strfLastMod)), (System.DateTime.Parse(fields[1])))) // date
                            {
                                TextBox1.Text = TextBox1.Text + "-T";
                                copyit = true;
                            }
                            else
                            {
                                TextBox1.Text = TextBox1.Text + "-OK";
                                copyit = false;
                            }
                        }
                    }
                    TextBox1.Text = TextBox1.Text + "\r\n";
                    if (copyit) // update
                    {
                        // Maps the install path back to its file in the Store folder.
                        string sourceFile = getCopySrc(p_filename);
                        // This text is written before the source is checked, so a failed copy
                        // shows as "++++ File Copied ++++ -Fail!".
                        TextBox1.Text = TextBox1.Text + "++++ File Copied ++++ ";
                        // The file is copied only if the source exists and its length and checksum
                        // match the list, so a Store file that differs from the list is not
                        // installed.
                        if (My.MyProject.Computer.FileSystem.FileExists(sourceFile) && My.MyProject.Computer.FileSystem.GetFileInfo(sourceFile).Length == Conversions.ToDouble(fields[2]) && adler32(sourceFile) == Conversions.ToDouble(fields[3]))
                        {
                            // copy to in stalled location
                            My.MyProject.Computer.FileSystem.CopyFile(sourceFile, p_filename, true);
                            // Sets the installed copy's write time to the listed time, so the -T
                            // test finds it unchanged on the next run.
                            My.MyProject.Computer.FileSystem.GetFileInfo(p_filename).LastWriteTimeUtc = System.DateTime.Parse(fields[1]);
                        }
                        else
                            TextBox1.Text = TextBox1.Text + " -Fail!";
                        TextBox1.Text = TextBox1.Text + "\r\n";
                    }

                }
            }
            finally
            {
                myFile.Close();
            }
        }

        private void But_ListFiles_Click(object sender, System.EventArgs e)
        {
            // Each stored name is the found path with this full directory path cut from its front,
            // so names are relative to AppStore.
            string directory = My.MyProject.Computer.FileSystem.GetDirectoryInfo(AppStore).FullName;
            string file_name;
            string line;
            // If AppStore does not exist, nothing is listed and no list is written.
            if (My.MyProject.Computer.FileSystem.DirectoryExists(AppStore))
            {
                // List files in directory
                TextBox1.Text = "======= Begin Listing Files from: ";
                TextBox1.Text = TextBox1.Text + directory;
                TextBox1.Text = TextBox1.Text + " ======";
                TextBox1.Text = TextBox1.Text + "\r\n";
                // Erase last  filelist
                if (My.MyProject.Computer.FileSystem.FileExists(AppFileLst))
                    My.MyProject.Computer.FileSystem.DeleteFile(AppFileLst);

                // The old list was deleted just before this call, so the list file is not among
                // the files found and listed.
                var foundFiles = My.MyProject.Computer.FileSystem.GetFiles(AppStore);

                createFileOut();

                try
                {
                    foreach (var file_nameLoopVariable in foundFiles)
                    {
                        file_name = file_nameLoopVariable;
                        line = file_name.Substring(directory.Length) + ", ";
                        // Writes the time as yyyy/MM/dd HH:mm:ss, the form the copy step reads
                        // back with DateTime.Parse.
                        line = line + My.MyProject.Computer.FileSystem.GetFileInfo(file_name).LastWriteTimeUtc.ToString("yyyy/MM/dd HH:mm:ss") + ", ";
                        line = line + My.MyProject.Computer.FileSystem.GetFileInfo(file_name).Length.ToString() + ", ";
                        line = line + adler32(file_name).ToString();
                        oWrite.WriteLine(line);

                        TextBox1.Text = TextBox1.Text + file_name.Substring(directory.Length).PadRight(38);
                        TextBox1.Text = TextBox1.Text + Conversions.ToString(My.MyProject.Computer.FileSystem.GetFileInfo(file_name).LastWriteTimeUtc);
                        TextBox1.Text = TextBox1.Text + "\t";
                        TextBox1.Text = TextBox1.Text + My.MyProject.Computer.FileSystem.GetFileInfo(file_name).Length.ToString();
                        TextBox1.Text = TextBox1.Text + "\t";
                        TextBox1.Text = TextBox1.Text + adler32(file_name).ToString();
                        TextBox1.Text = TextBox1.Text + "\r\n";
                    }
                }
                finally
                {
                    closeFileOut();
                }
            }
        }

        private void FolderBrowserDialog1_HelpRequest(object sender, System.EventArgs e)
        {


        }
        private void But_reg_dll_Click(object sender, System.EventArgs e)
        {
            reg_dll();

        }

        /// <summary>
        /// Uses the command line arguement to register the Dll with windows
        /// </summary>
        /// <remarks>
        /// run C:\Windows\System32\regsvr32.exe C:\EndFaceData\activelock3.6.dll
        /// </remarks>
        private void reg_dll()
        {
            // regsvr32.exe C:\EndFaceData\activelock3.6.dll  works
            string regsvr32 = "C:\\windows\\system32\\regsvr32.exe";
            // If regsvr32 is not at the usual path, this searches all of C:\ and uses the first
            // match.
            if (!My.MyProject.Computer.FileSystem.FileExists(regsvr32))
            {
                var files = My.MyProject.Computer.FileSystem.GetFiles("C:\\", Microsoft.VisualBasic.FileIO.SearchOption.SearchAllSubDirectories, "regsvr32.exe");
                regsvr32 = files[0];
            }

            // Appends the DLL path as the argument, giving the single command line that Shell
            // runs.
            regsvr32 = regsvr32 + "  C:\\EndFaceData\\activelock3.6.dll";

            TextBox1.Text = TextBox1.Text + "\r\n";
            TextBox1.Text = TextBox1.Text + regsvr32;
            // Wait is true, so "Done" is logged only after regsvr32 exits. Its window is minimized
            // with focus.
            Interaction.Shell(regsvr32, Microsoft.VisualBasic.AppWinStyle.MinimizedFocus, true);
            TextBox1.Text = TextBox1.Text + " ... Done.";
            TextBox1.Text = TextBox1.Text + "\r\n";

        }//reg_dll


        /// <summary>
        /// http://www.vbforums.com/showthread.php?658614-Create-a-hidden-reg-entry-in-WINXP
        /// http://www.vbforums.com/showthread.php?663232-VB6-Creating-A-Shortcut-(ioncube-Auto-Installer)
        /// Creates a short cut 
        /// </summary>
        /// <param name="TargetPath"/><param name="ShortCutPath"/><param name="ShortCutname"/>           
        /// <remarks>Create_ShortCut(TargetPath(file to linkto), ShortCutPath, ShortCutname, WorkPath, Window_Style, IconNum)</remarks>
        public object Create_ShortCut(string TargetPath, string ShortCutPath, string ShortCutname, string WorkPath, int Window_Style, int IconNum = 0)
        {
            // use the "WScript.Shell" libary to make a call over the automation object to Windows
            object wshShell = Interaction.CreateObject("WScript.Shell");
            // The shortcut file is ShortCutPath\ShortCutname.lnk; Desktop with EndFaceData5 gives
            // Desktop\EndFaceData5.lnk. Its members are reached by late binding because the COM
            // object is held as object.
            object shortCut = NewLateBinding.LateGet(wshShell, null, "CreateShortcut", new object[] { ShortCutPath + "\\" + ShortCutname + ".lnk" }, null, null, null);
            NewLateBinding.LateSet(shortCut, null, "TargetPath", new object[] { TargetPath }, null, null);
            NewLateBinding.LateSet(shortCut, null, "WorkingDirectory", new object[] { WorkPath }, null, null);
            NewLateBinding.LateSet(shortCut, null, "WindowStyle", new object[] { Window_Style }, null, null);
            // IconLocation takes "path,index". With the default IconNum of 0 it becomes
            // AppExeFull,0, the first icon in the target file.
            NewLateBinding.LateSet(shortCut, null, "IconLocation", new object[] { TargetPath + "," + Conversions.ToString(IconNum) }, null, null);
            // The .lnk file is written only on Save; the calls before it only set properties.
            NewLateBinding.LateCall(shortCut, null, "Save", new object[0], null, null, null, true);
            // Returns true on every path that completes.
            return true;

        }
        private void But_ShortCut_Click(object sender, System.EventArgs e)
        {
            ShortCuts();
        }

        // add shortcuts
        private void ShortCuts()
        {
            string shortCutPathDt;
            // The start-menu shortcut goes in an AppName subfolder of the Programs folder.
            string shortCutPathSM = My.MyProject.Computer.FileSystem.SpecialDirectories.Programs;
            shortCutPathSM = shortCutPathSM + "\\" + AppName + "\\";
            // The start-menu folder is new on a first installation, and a shortcut cannot be saved
            // into a missing folder.
            My.MyProject.Computer.FileSystem.CreateDirectory(shortCutPathSM);

            TextBox1.Text = TextBox1.Text + "\r\n";
            TextBox1.Text = TextBox1.Text + "Shortcuts added to:";
            TextBox1.Text = TextBox1.Text + "\r\n";
            TextBox1.Text = TextBox1.Text + shortCutPathSM;
            TextBox1.Text = TextBox1.Text + "\r\n";

            // add to desk top
            shortCutPathDt = My.MyProject.Computer.FileSystem.SpecialDirectories.Desktop;
            TextBox1.Text = TextBox1.Text + shortCutPathDt;
            TextBox1.Text = TextBox1.Text + "\r\n";

            // Both shortcuts share the same target, working folder and name; only their folder
            // differs.
            Create_ShortCut(AppExeFull, shortCutPathDt, AppName + MajorVersion, AppFileDir, 1);
            Create_ShortCut(AppExeFull, shortCutPathSM, AppName + MajorVersion, AppFileDir, 1);

        }

        /// <summary>
        /// http://www.codeproject.com/KB/cs/fingerprint_comparison.aspx
        /// http://en.wikipedia.org/wiki/Adler-32
        /// </summary>
        /// <param name="data"/><param name="len"/>
        /// <returns></returns>
        /// <remarks>Passed by reference since you can't return two values from a function.</remarks>
        public long adler32_B(ref byte[] data, int len, ref long a, ref long b)
        {
            // The sums come back through a and b by reference. adler32 ignores this return value.
            long adler32Ret = default;
            int cnt = 0;
            // Adds up the first len bytes. Both sums are reduced modulo 65521 after each byte, so
            // they stay below 65521 and cannot overflow a long. Because a and b carry over, a
            // caller could feed a file in chunks by passing the same pair again.
            for (int index = cnt, loopTo = (len - 1); index <= loopTo; index++)
            {
                a = (a + data[index]) % MOD_ADLER;
                b = (b + a) % MOD_ADLER;
            }

            return adler32Ret;
        }

        /// <summary>
        /// Calculates the Adler32 checksum for a file.
        /// </summary>
        /// <returns>A long.</returns>
        /// <param name="filename"/>
        /// <remarks>adler32 http://en.wikipedia.org/wiki/Adler-32</remarks>
        public long adler32(string filename)
        {
            // a starts at 1 and b at 0. For the bytes {1,2}, a goes 2 then 4 and b goes 2 then 6,
            // so the result is 6*65536+4 = 393220.
            long a = 1L;
            long b = 0L;
            // Reads the whole file into memory in one call.
            var filebytes = My.MyProject.Computer.FileSystem.ReadAllBytes(filename);
            adler32_B(ref filebytes, filebytes.GetLength(0), ref a, ref b);
            // Return the checksum as a long value.
            return b * 256L * 256L + a;
        }
    }
}
