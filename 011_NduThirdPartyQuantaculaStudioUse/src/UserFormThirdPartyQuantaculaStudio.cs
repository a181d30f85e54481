/*
 * Shows the state of the program's installations, as found by QuantaculaStudioTools, in an HTML
 * panel, and offers refresh, add-location and plugin-install actions. The constructor runs
 * discovery once. UpdateGUI does its work on the UI thread: it builds the report with
 * getQuantaculaStudioStatusInfo, raises DoCallbackToMainAssembly_UpdateGUI, loads the report into
 * the editor and then enables or disables the buttons. Each button handler changes the shared
 * QuantaculaStudioTools state and then calls UpdateGUI to redraw. The install path reads the
 * folder paths stored in the ndu_integrations.ngdb applicationpaths table and runs plugin setup on
 * each one.
 */
using System;
using NduThirdPartyWealthLab.UserForms;
using System.IO;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using Distribution;
using DevExpress.XtraEditors;

namespace NduThirdPartyQuantaculaStudio.UserForms
{
    public partial class UserFormThirdPartyQuantaculaStudio : UserControl
    {
        /// <summary>
        /// Win32 window lookup. It returns IntPtr.Zero when no top-level window matches, which is
        /// how btnInstall_Click tells whether an instance is running.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError=true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public delegate void CallbackToMainAssembly_UpdateGUIEvent();
        /// <summary>
        /// Raised on each UpdateGUI pass after the report is built and before it is loaded. The
        /// null check lets the control work with no subscriber.
        /// </summary>
        public event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI;  //Event to do Callback to main Assembly on UpdateGUI

        /// <summary>
        /// Parameterless delegate that UpdateGUI uses to send itself back onto the UI thread.
        /// </summary>
        public delegate void GenericEmptyHandler();

        public UserFormThirdPartyQuantaculaStudio()
        {
            InitializeComponent();
            // Fills QuantaculaStudioTools.Status before the first UpdateGUI, which runs once the
            // editor's visibility changes.
            QuantaculaStudioTools.FindInstallations();
        }

        /// <summary>
        /// Stores tag in the editor's Tag and loads the HTML. Each load first reruns
        /// FindInstallations, so the text shown was built from Status as it stood before this call.
        /// </summary>
        private void SetHtmlPanel(onlyconnect.HtmlEditor panel, string data, int tag)
        {
            if (panel.InvokeRequired)
            {
                WebPageLoadClass.SetHtmlPanelCallback d = new WebPageLoadClass.SetHtmlPanelCallback(SetHtmlPanel);
                // Invoke blocks until the UI thread has run this same method with the same
                // arguments.
                Invoke(d, new object[] { panel, data,tag });
            }
            else
            {
                Distribution.QuantaculaStudioTools.FindInstallations();
                panel.Tag = tag;
                panel.LoadDocument(data);
            }
        }

        /// <summary>
        /// The order matters: the buttons are all enabled first and then selectively disabled.
        /// Because of this, a redraw undoes any disabling left from an earlier pass.
        /// </summary>
        public void UpdateGUI() //Thread Safe
        {
            if (InvokeRequired)
            {
                GenericEmptyHandler d = new GenericEmptyHandler(UpdateGUI);
                Invoke(d);
            }
            else
            {
                string data;

                // A null Status means discovery produced no list, so a one-line message replaces
                // the table.
                if (Distribution.QuantaculaStudioTools.Status != null)
                    data = getQuantaculaStudioStatusInfo(true);
                else
                    data = "No QuantaculaStudio Installation could be found";

                if (DoCallbackToMainAssembly_UpdateGUI != null)
                    DoCallbackToMainAssembly_UpdateGUI();

                SetHtmlPanel(htmlEditorQuantaculaStudio, data, 0);
                btnAddAmiBrokerInstallation.Enabled = true;
                bntReinstallAmiBroker.Enabled = true;
                btnInstall.Enabled = true;
                // Both data files must exist. If either is missing, all three buttons are disabled
                // and the method returns early, which skips the AppInstalled check. For example,
                // core.ngdb present but ndu_integrations.ngdb absent leaves every button disabled.
                if (!(File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb") && File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb")))
                {
                    btnAddAmiBrokerInstallation.Enabled = false;
                    bntReinstallAmiBroker.Enabled = false;
                    btnInstall.Enabled = false;
                    return;
                }
                // Only install depends on the integration reporting the application as installed;
                // refresh and add-location stay enabled.
                if (!OBVEREN.Integration.AppInstalled("QuantaculaStudio"))
                    btnInstall.Enabled = false;

            }
        }

        /// <summary>
        /// Builds the report text. With inHtml true it uses a break tag, coloured spans and a style
        /// header; with false it uses newlines and empty colour markers, though the table rows and
        /// the missing-files message still carry HTML tags. Any exception is swallowed and whatever
        /// text was built so far is returned.
        /// </summary>
        private String getQuantaculaStudioStatusInfo(bool inHtml)
        {
            string htmlBlankLine = "\n";
            string htmlRedStart = "";
            string htmlGreenStart = "";
            string htmlEnd = "";
            String status = "";

            if (inHtml)
            {
                htmlBlankLine = "</br>";
                htmlRedStart = "<span style=\"color:red\">";
                htmlGreenStart = "<span style=\"color:green\">";
                htmlEnd = "</span>";

                status = "<head><style>body, th, td, p, span, a, div, li, ul, ol{font-family:geneva,helvetica,arial,\"lucida sans\",sans-serif;font-size:10pt;height:100%}';</style></head>";
            }

            try
            {
                // Same two-file rule as UpdateGUI. If either file is missing, only the explanatory
                // message is returned and no table or API section follows.
                if (!File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb")  || !File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb"))
                {
                    status += "<br><br>QuantaculaStudio is not supported since there are essential files missing.  This can happen if you have just installed NDU but have not yet run an update.  Please click the <b>Update</b> tab and then click the <b>Check for Updates</b> button.</body>";
                    return status;
                }
                else 
                    status += "<center><b>QuantaculaStudio Programs</b></center>";

                status += htmlBlankLine;
                
                // The first pass only decides whether any entry is both installed and has version
                // text starting with the program name. If none is, a single not-installed line
                // replaces the table.
                bool qsExeFound = false;
                if (QuantaculaStudioTools.Status.Count > 0)
                {
                    foreach (QuantaculaStudioTools.QuantaculaStudioPluginStatus status1 in QuantaculaStudioTools.Status)
                    {
                        if (!status1.Installed) continue;
                        if (!status1.QuantaculaStudioVersion.StartsWith("QuantaculaStudio")) continue;
                        qsExeFound = true;
                        break;
                    }
                }
                if (qsExeFound && QuantaculaStudioTools.Status.Count > 0)
                {
                        
                        status += "<center><table border=1 cellspacing=1 cellpadding=2 style=\"border-collapse: collapse\" align=\"center\"><tr bgcolor=#CCCCCC><td>Program Type</td><td>Version</td><td>Compatibility</td><td>Note</td></tr>";
                        foreach (QuantaculaStudioTools.QuantaculaStudioPluginStatus status1 in QuantaculaStudioTools.Status)
                        {
                            // The same two filters as the first pass, so the table lists only the
                            // entries that pass both of them.
                            if (!status1.Installed) continue;
                            if (!status1.QuantaculaStudioVersion.StartsWith("QuantaculaStudio")) continue;
                            // The version text is split on spaces, and exactly two parts gives a
                            // type and a version: "QuantaculaStudio2 1.5" yields type
                            // "QuantaculaStudio2" and version "1.5". Any other count produces an
                            // Error row that shows Folder in the version column.
                            String[] version = status1.QuantaculaStudioVersion.Split(' ');
                            // Folder with "Unknown" removed forms the bit label: Folder "64" gives
                            // " (64 bit)", and Folder "Unknown" gives " ( bit)".
                            string bitNum = " (" + status1.Folder.Replace("Unknown", "") + " bit)";
                            if (version.Length == 2)
                            {
                                status += "<tr>";
                                status += ("<td> " + version[0] + bitNum + " </td>");
                                status += ("<td> " + version[1] + " </td>");

                                // Only a type exactly equal to the bare name is marked
                                // unsupported; a suffixed type such as QuantaculaStudio2 falls to
                                // the next branch.
                                if (version[0] == "QuantaculaStudio") //QuantaculaStudio1 no longer supported
                                {
                                    status += ("<td>" + htmlRedStart + " Not Supported " + htmlEnd + "</td>");
                                    status += ("<td> Program type QuantaculaStudio2 required </td>");
                                }
                                else if (status1.Installed)
                                {
                                    status += ("<td>" + htmlGreenStart + " Supported" + htmlEnd + "</td>");
                                    status += ("<td> " + status1.Message + " </td>");
                                }
                                else
                                {
                                    status += ("<td>" + htmlRedStart + " Not Installed " + htmlEnd + "</td>");
                                    status += ("<td> " + status1.Message + " </td>");
                                }
                                status += "</tr>";
                            }
                            else
                            {
                                status += "<tr>";
                                status += ("<td> Unknown" + bitNum + " </td>");
                                status += ("<td> " + status1.Folder + " </td>");
                                status += ("<td>" + htmlRedStart + " Error " + htmlEnd + "</td>");
                                status += ("<td> Error retrieving version information </td>");
                                status += "</tr>";
                                }
                        }
                        status += "</table></center>";
                    }
                else
                {
                    status += htmlBlankLine + "QuantaculaStudio does not appear to be installed on this computer.";
                }

                status += htmlBlankLine;

                status += htmlBlankLine;

                status += "<center><b>Brightvale Application Interface</b><br>";
                if (File.Exists(Alvolix.G.Cfg.BinPth + "EllaRel.DataAccess.API.dll"))
                {
                    System.Diagnostics.FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel.DataAccess.API.dll");

                    string myFileVersion = (myFileVersionInfo.ProductMajorPart + "." + myFileVersionInfo.ProductMinorPart + "."
                        + myFileVersionInfo.ProductBuildPart + "." + myFileVersionInfo.ProductPrivatePart);
                    status += (htmlBlankLine + "Version: " + myFileVersion + "<br>");

                }
                else
                    status += (htmlBlankLine + "API MISSING<br>");
                status += "</center>";
            }
            catch {}

            return status;
        }

        /// <summary>
        /// Runs the wider FindQuantaculaStudioInstallations search rather than FindInstallations,
        /// reports completion in a message box, then redraws.
        /// </summary>
        private void bntReinstallAmiBroker_Click(object sender, EventArgs e)
        {
            string sCaption = "Brightvale Feeds QuantaculaStudio plugin - Searching...";

            QuantaculaStudioTools.FindQuantaculaStudioInstallations();

            Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show("Searching for additional QuantaculaStudio installations completed", sCaption, MessageBoxButtons.OK, Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Information, 10000, 0, true);

            UpdateGUI();
        }

        private void btnAddQuantaculaStudioInstallation_Click(object sender, EventArgs e)
        {
            // The dialog opens at the ProgramFiles folder; ShowNewFolderButton is off, so only
            // existing folders can be chosen.
            folderBrowserDialogGeneral.RootFolder = Environment.SpecialFolder.MyComputer;
            folderBrowserDialogGeneral.SelectedPath = Environment.GetEnvironmentVariable("ProgramFiles");
            folderBrowserDialogGeneral.Description = "Browse to the root folder of the QuantaculaStudio installation you wish to add.";

            if (folderBrowserDialogGeneral.ShowDialog() == DialogResult.OK)
            {
                string folder = folderBrowserDialogGeneral.SelectedPath;
                // The executable must sit directly in the chosen folder; subfolders are not
                // searched.
                if (File.Exists(folder + "\\QuantaculaStudio.exe"))
                {
                    System.Diagnostics.FileVersionInfo file_version = System.Diagnostics.FileVersionInfo.GetVersionInfo(folder + "\\QuantaculaStudio.exe");
                    // The stored version is built from the executable's product version parts, for
                    // example 2.0.1.0.
                    String CurrentVersion = file_version.ProductMajorPart + "." + file_version.ProductMinorPart + "." + file_version.ProductBuildPart + "." + file_version.ProductPrivatePart;
                    QuantaculaStudioTools.StoreQuantaculaStudioExePath(folder, CurrentVersion, true);

                    UpdateGUI();
                }
                else
                {
                    string sCaption = "Brightvale Feeds QuantaculaStudio plugin - QuantaculaStudio not found";
                    try
                    {
                        // Prefixes the caption with the running executable's name; if reading the
                        // process module throws, the plain caption is kept.
                        sCaption = System.IO.Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName)
                            + " - " + sCaption;
                    }
                    catch { /* If it fails, ignore */ }

                    Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show("The QuantaculaStudio program could not be found in " + folder, sCaption, MessageBoxButtons.OK, Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Asterisk, true);
                    }
            }
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            Alvolix.G.Cfg.AddLogLine("QuantaculaStudio plugin install requested");
            // Finds a window by the class name resolved for the program; a non-zero handle means
            // an instance is open.
            string ClassName = Alvolix.Utils.NgEnumWindows.GetClassName("QuantaculaStudio");
            IntPtr hWnd = FindWindow(ClassName, null);

            string sCaption = "Brightvale Feeds QuantaculaStudio plugin - installation cannot proceed";
            try
            {
                sCaption = System.IO.Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName)
                    + " - " + sCaption;
            }
            catch { /* If it fails, ignore */ }

            // A running instance stops the install whichever button is clicked.
            if (hWnd != IntPtr.Zero)
            {
                Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show("The installation cannot proceed because an instance of QuantaculaStudio was found to be running. Click \"OK\" and then shut down QuantaculaStudio before trying again.\n\nIf no instance of QuantaculaStudio appears to be open, then reboot your machine before trying again.", sCaption, MessageBoxButtons.OKCancel, Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Exclamation, true);
                Alvolix.G.Cfg.AddLogLine("QuantaculaStudio plugin install cancelled");
                return;
            }

            // Paths collected here are processed only after the database is closed.
            var installation_folders = new System.Collections.Generic.List<string>();
            Nis.Tools.NGDB db = null;

            string cacheDb = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";

            if (File.Exists(cacheDb))
            {
                try
                {
                    db = new Nis.Tools.NGDB(cacheDb);

                    if (db != null)
                    {
                        // Every row for the application name is read, but only the path in column
                        // 1 is kept; rows are added whatever their installed flag is.
                        Nis.Tools.NGTable dbRecord = new Nis.Tools.NGTable(db.dbCon,
                            "SELECT installed, applicationpath, statusmsg, lastfound FROM applicationpaths "
                            + "WHERE applicationname='QuantaculaStudio' ");

                        while (!dbRecord.EOF)
                        {
                            int installed = dbRecord.FieldAsInteger(0);
                            string path = dbRecord.FieldAsString(1);
                            dbRecord.FieldAsString(2);
                            double lastFound =dbRecord.FieldAsDouble(3);

                            bool isInstalled = Convert.ToBoolean(installed);
                            DateTime lastFoundDate = DateTime.FromOADate(lastFound);
                            installation_folders.Add(path);

                            dbRecord.Next();
                        }
                        dbRecord.Close();

                        db.Close();
                    }
                }
                catch { /* If it fails, ignore */ }
                finally
                {
                    // Makes sure the handle is closed and cleared even when the query throws
                    // partway through.
                    if (db != null)
                    {
                        db.Close();
                        db = null;
                    }
                }

                // Setup runs for each path read before any failure. Status is then recomputed and
                // the panel redrawn. All of this happens only when the cache file exists;
                // otherwise the click just leaves a log line.
                foreach (string install_folder in installation_folders)
                    Distribution.QuantaculaStudioTools.DoPluginSetup(install_folder);
                QuantaculaStudioTools.UpdateQuantaculaStudioStatus();
                UpdateGUI();
            }
        }

        /// <summary>
        /// Wired to the editor's VisibleChanged event, so the panel redraws both when it is shown
        /// and when it is hidden.
        /// </summary>
        private void UserFormThirdPartyQuantaculaStudio_VisibleChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }
    }
}
