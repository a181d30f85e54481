/*
 * Shows a status page of the Stator installations found and their data plugin inside an embedded
 * HTML editor, and lets the user rescan, add a folder by hand or install the plugin. Installations
 * live in the shared static StatorTools state: the constructor and each page load call
 * FindInstallations, and the button handlers change that state before calling UpdateGUI. UpdateGUI
 * moves to the UI thread and builds the HTML from StatorTools.Status through getStatorStatusInfo.
 * It then raises DoCallbackToMainAssembly_UpdateGUI, loads the page and sets which buttons are
 * enabled. The page is rebuilt whenever the editor's visibility changes.
 */
using Distribution;
using EllaRel;
using Nis.Tools;
using System;
using NduThirdPartyWealthLab.UserForms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace NduThirdPartyStator.UserForms
{
    public partial class UserFormThirdPartyStator : UserControl
    {
        /// <summary>
        /// Imported from user32 so btnInstall_Click can look for a running top-level window by
        /// class name; it returns IntPtr.Zero when none matches.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        #region Public events

        public delegate void CallbackToMainAssembly_UpdateGUIEvent();
        /// <summary>
        /// Raised by UpdateGUI on the UI thread with no arguments, after the HTML is built and
        /// before it is loaded; having no handler is fine because the call is null-checked.
        /// </summary>
        public event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI;

        #endregion
        #region Constructor and destructor

        public UserFormThirdPartyStator()
        {
            InitializeComponent();
            // Fills the shared StatorTools state when the control is built, so UpdateGUI normally
            // has a Status list to read; UpdateGUI still copes with it being null.
            Distribution.StatorTools.FindInstallations();
        }

        #endregion

        #region Update GUI

        private void SetHtmlPanel(onlyconnect.HtmlEditor panel, string data, int tag)
        {
            // thread safe
            if (panel.InvokeRequired)
            {
                // Called from a worker thread, the call is re-run with the same three arguments on
                // the thread that owns the control; Invoke blocks until that run ends, and the
                // return keeps the off-thread pass away from the editor.
                WebPageLoadClass.SetHtmlPanelCallback d = new WebPageLoadClass.SetHtmlPanelCallback(this.SetHtmlPanel);
                Invoke(d, new object[] { panel, data, tag });
                return;
            }

            // Rescans installations on every page load, in addition to the constructor and the
            // button handlers; the HTML in data was built before this scan, so it reflects the
            // state before it.
            StatorTools.FindInstallations();

            // thread safe
            panel.Tag = tag;
            panel.LoadDocument(data);
        }

        public delegate void GenericEmptyHandler();
        public void UpdateGUI()
        {
            // thread safe
            if (InvokeRequired)
            {
                // Same marshalling as SetHtmlPanel: the whole method runs again on the control's
                // thread and this pass returns.
                GenericEmptyHandler d = new GenericEmptyHandler(UpdateGUI);
                Invoke(d);
                return;
            }

            string s;
            // A null Status means there is no scan result at all; the fallback message is plain
            // text, without the head and styles that getStatorStatusInfo adds.
            if (StatorTools.Status != null)
            {
                s = getStatorStatusInfo(true);
            }
            else
            {
                s = "No Stator Installation could be found";
            }

            // Raised before the page is loaded and before the buttons are set; handlers run
            // synchronously on the UI thread.
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();

            SetHtmlPanel(htmlEditorStator, s, 0);

            // All three buttons are enabled first and then switched off case by case, so each
            // refresh undoes an earlier disable. The designer also hides btnInstall and
            // btnAddAmiBrokerInstallation, so their Enabled state only shows once they are
            // visible.
            btnAddAmiBrokerInstallation.Enabled = true;
            bntReinstallAmiBroker.Enabled = true;
            btnInstall.Enabled = true;

            // disable local buttons if needed (like when NDUs essential files can't be found)
            if (!File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb") || !File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb"))
            {

                // Either data file missing disables every button, which matches the early return
                // in getStatorStatusInfo that shows the update hint instead of tables.
                btnAddAmiBrokerInstallation.Enabled = false;
                bntReinstallAmiBroker.Enabled = false;
                btnInstall.Enabled = false;
            }
            else
            {
                // With both files present, only the install button depends on
                // OBVEREN.Integration.AppInstalled("Stator"); rescan and add-location stay
                // enabled.
                if(OBVEREN.Integration.AppInstalled("Stator") == false)
                {
                    btnInstall.Enabled = false;
                }
            }
        }

        
        /// <summary>
        /// Builds the page as one string: a style head, a table of installed locations, then a
        /// plugin version table if at least one installed location holds the plugin DLL. inHtml
        /// only chooses the line break and the green span; the tables are HTML either way, and
        /// UpdateGUI always passes true.
        /// </summary>
        private string getStatorStatusInfo(bool inHtml)
        {
            string s = "";
            string br = "\n";
            string FONT_GREEN = "";
            string FONT_END = "";
            if (inHtml)
            {
                br = "</br>";
                FONT_GREEN = "<span style=\"color:green\">";
                FONT_END = "</span>";
                s = s + "<head><style>body, th, td, p, span, a, div, li, ul, ol{font-family:geneva,helvetica,arial,\"lucida sans\",sans-serif;font-size:10pt;height:100%}';</style></head>";
            }

            // Any exception, such as a null Status list, ends the build silently and returns the
            // text built so far.
            try
            {
                if (!File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb") || !File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb"))
                {
                    s = s + "<br><br>Stator is not supported since there are essential files missing.  This can happen if you have just installed NDU but have not yet run an update.  Please click the <b>Update</b> tab and then click the <b>Check for Updates</b> button.</body>";
                    return s;
                }

                // Stator
                s = s + "<center><b>Stator</b></center>";
                s = s + br;

                // check if stator installation was found
                int numberOfPluginsInstalled = 0;
                bool statorFound = false;
                // statorFound becomes true at the first entry with Installed set; an empty list,
                // or one with no installed entry, leads to the not-installed message.
                if (StatorTools.Status.Count > 0)
                {
                    foreach (Distribution.StatorTools.StatorPluginStatus sps in Distribution.StatorTools.Status)
                    {
                        if (sps.Installed)
                        {
                            statorFound = true;
                            break;
                        }
                    }
                }


                if (statorFound && StatorTools.Status.Count > 0)
                {
                    s = s + "<center><table border=1 cellspacing=1 cellpadding=2 style=\"border-collapse: collapse\" align=\"center\"><tr bgcolor=#CCCCCC><td>Location</td><td>Version</td><td>Note</td></tr>";
                    foreach (Distribution.StatorTools.StatorPluginStatus sps in StatorTools.Status)
                    {
                        if (sps.Installed)
                        {

                            s = s + "<tr>";

                            s = s + "<td>" + sps.Folder + "</td>";
                            s = s + "<td>" + sps.StatorVersion + "</td>";
                            // The plugin is expected at <Folder>\data plugins\pgnEllaRel.dll.
                            // Only Installed entries that have it are counted.
                            if (!File.Exists(sps.Folder + "\\data plugins\\pgnEllaRel.dll"))
                            {
                                s = s + "<td>Stator Alvolix Data Plugin not found</td>";

                            }
                            else
                            {
                                // Example: three entries, two of them Installed and one of those
                                // with the DLL, give two table rows and a count of 1, which is
                                // enough for the plugin table below to appear.
                                numberOfPluginsInstalled++;
                                s = s + "<td></td>";
                            }
                            s = s + "</tr>";
                        }
                    }
                    s = s + "</table></center>";
                }

                else
                {
                    s = s + br;
                    s = s + "<center>Stator does not appear to be installed on this computer.</center>";
                }

                if (numberOfPluginsInstalled > 0)
                {
                    // display plugins information
                    s = s + "<br><center><b>Alvolix Data plugin</b></center>";

                    s = s + "<center><table border=1 cellspacing=1 cellpadding=2 style=\"border-collapse: collapse\" align=\"center\"><tr bgcolor=#CCCCCC><td>Location</td><td>Version</td><td>Status</td></tr>";

                    // This loop walks every entry, Installed or not, and lists each one whose
                    // folder still exists, so it can show more rows than the count that enabled
                    // it.
                    foreach (Distribution.StatorTools.StatorPluginStatus sps in StatorTools.Status)
                    {

                        if (Directory.Exists(sps.Folder))
                        {
                            s = s + "<td>" + sps.Folder + " </td>";
                            // Entries without the DLL keep the text Not Installed but still get
                            // the green OK status cell.
                            string version = "Not Installed";
                            string dllFilename = sps.Folder + "\\data plugins\\pgnEllaRel.dll";
                            if (System.IO.File.Exists(dllFilename))
                            {
                                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(dllFilename);
                                // The product version is joined from its four parts, e.g. 2.1.0.7.
                                version = myFileVersionInfo.ProductMajorPart.ToString() + "." + myFileVersionInfo.ProductMinorPart.ToString() + "." + myFileVersionInfo.ProductBuildPart.ToString() + "." + myFileVersionInfo.ProductPrivatePart.ToString();
                            }
                            s = s + "<td>" + version + "</td>";
                            s = s + "<td>" + FONT_GREEN + " OK" + FONT_END + "</td>";
                            s = s + "</tr>";
                        }
                    }
                    s = s + "</table></center>";
                }

                s = s + br;
                s = s + br;
            }
            catch { }

            return s;
        }

        #endregion
        #region Button events

        private void bntReinstallAmiBroker_Click(object sender, EventArgs e)
        {
            string title = "Alvolix Data Stator plugin - Searching...";

            // FindStatorInstallations is a different call from the FindInstallations used by the
            // constructor and SetHtmlPanel; the message box appears only after it returns.
            StatorTools.FindStatorInstallations();


            Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show("Searching for additional Stator installations completed",
                title,
                MessageBoxButtons.OK,
                Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Info, 10000);

            // Redraws from the updated Status; SetHtmlPanel scans again with FindInstallations
            // while it loads the page.
            UpdateGUI();
        }

        private void btnAddStatorInstallation_Click(object sender, EventArgs e)
        {

            // The dialog opens at the folder named by the ProgramFiles environment variable, with
            // My Computer as its root and no New Folder button.
            folderBrowserDialogGeneral.RootFolder = Environment.SpecialFolder.MyComputer;
            folderBrowserDialogGeneral.SelectedPath = Environment.GetEnvironmentVariable("ProgramFiles");
            folderBrowserDialogGeneral.Description = "Browse to the root folder of the Stator installation you wish to add.";
            if (folderBrowserDialogGeneral.ShowDialog() == DialogResult.OK)
            {
                string rootFolder = folderBrowserDialogGeneral.SelectedPath;
                // A folder counts as an installation only if it holds Stator.exe directly;
                // choosing a parent folder or a subfolder of it shows the warning instead.
                if (File.Exists(rootFolder + "\\Stator.exe"))
                {
                    FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(rootFolder + "\\Stator.exe");
                    string exeVersion = myFileVersionInfo.ProductMajorPart + "." + myFileVersionInfo.ProductMinorPart + "." + myFileVersionInfo.ProductBuildPart + "." + myFileVersionInfo.ProductPrivatePart;
                    StatorTools.StoreStatorExePath(rootFolder, exeVersion, true);
                    UpdateGUI();
                }
                else
                {
                    string title = "Alvolix Data Stator plugin - Stator not found";
                    try
                    {
                        // Prefixes the title with the running program's file name, so MyApp.exe
                        // gives "MyApp - ..."; if the main module can't be read, the plain title
                        // stays.
                        title = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName) + " - " + title;
                    }
                    catch
                    {
                    }
                    Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show("The Stator program could not be found in " + rootFolder,
                        title,
                        MessageBoxButtons.OK,
                        Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Warning);
                }
            }

        }
        private void btnInstall_Click(object sender, EventArgs e)
        {
            Alvolix.G.Cfg.AddLogLine("Stator plugin install requested");

            // check if any stator windows is open
            System.IntPtr statorWindow = System.IntPtr.Zero;
            {
                // Looks for any top-level window of the class name that NgEnumWindows returns for
                // Stator; the null window name matches any title.
                statorWindow = FindWindow(Alvolix.Utils.NgEnumWindows.GetClassName("Stator"), null);
            }


            string title = "Alvolix Data Stator plugin - installation cannot proceed";
            try
            {
                title = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName) + " - " + title;
            }
            catch
            {
            }

            // When Stator is running, the install ends here and is logged whichever button is
            // pressed. Otherwise it carries on to the plugin setup below.
            if (statorWindow != System.IntPtr.Zero)
            {
                Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show("The installation cannot proceed because an instance of Stator was found to be running. Click \"OK\" and then shut down Stator before trying again.\n\nIf no instance of Stator appears to be open, then reboot your machine before trying again.",
                        title, MessageBoxButtons.OKCancel, Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Stop);
                Alvolix.G.Cfg.AddLogLine("Stator plugin install cancelled");
                return;
            }

            List<string> afl = new List<string>();
            NGDB db = null;
            string dbFilePath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
            // Without the integration database the handler returns silently, with no message and
            // no cancel log line.
            if (!File.Exists(dbFilePath))
                return;
            try
            {
                db = new NGDB(dbFilePath);
                if (db != null)
                {
                    NGTable tbl = new NGTable(db.dbCon, "SELECT installed, applicationpath, statusmsg, lastfound FROM applicationpaths WHERE applicationname='Stator' "); // dont check installed anymore since multip stator might be avialble
                    while (!tbl.EOF)
                    {
                        int installed = tbl.FieldAsInteger(0);
                        string stomIntegrationPath = tbl.FieldAsString(1);
                        string statusmsg = tbl.FieldAsString(2);
                        double lastfound = tbl.FieldAsDouble(3);
                        bool isInstalled = Convert.ToBoolean(installed);
                        DateTime lastFound = DateTime.FromOADate(lastfound);
                        // Only the path column is kept, and every matching row adds its path, so a
                        // path stored twice is set up twice below.
                        afl.Add(stomIntegrationPath);
                        tbl.Next();
                    }
                    tbl.Close();
                    db.Close();
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on success and on failure; paths read before an exception stay in afl and
                // are still set up below.
                if (db != null)
                {
                    db.Close();
                    db = null;
                }
            }
            foreach (string path in afl)
            {
                // Plugin setup for each path is left to StatorTools.DoPluginSetup; an empty afl
                // goes straight to the status update.
                StatorTools.DoPluginSetup(path);
            }

            // Status is refreshed before UpdateGUI so that the page shows the result of the setup.
            StatorTools.UpdateStatorStatus();
            UpdateGUI();

        }

        #endregion
        #region Control events

        /// <summary>
        /// Wired in the designer to the HTML editor's VisibleChanged rather than the control's own,
        /// so showing or hiding the editor rebuilds the page and the button states.
        /// </summary>
        private void UserFormThirdPartyStator_VisibleChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }

        #endregion
    }
}
