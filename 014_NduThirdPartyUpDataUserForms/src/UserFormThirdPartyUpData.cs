/*
 * Shows a panel that reports the UpData installations that were found and lets the user refresh
 * the search, register a folder by hand, or run plugin setup. Each of these paths ends in
 * UpdateGUI. UpdateGUI builds an HTML report from Distribution.UpDataTools.Status through
 * getUpDataStatusInfo, raises the optional callback event and loads the report into the HTML
 * editor through SetHtmlPanel. It then enables or disables the three buttons according to whether
 * the two .ngdb data files exist and whether the integration reports UpData as installed.
 * UpdateGUI and SetHtmlPanel re-invoke themselves on the UI thread, so callers on other threads
 * may use them.
 */
using System;
using NduThirdPartyWealthLab.UserForms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Alvolix.Utils.MessageBoxExLib;
using Pelsalia = Nis;

namespace NduThirdPartyUpData.UserForms
{
    public partial class UserFormThirdPartyUpData : UserControl
    {
        /// <summary>
        /// Runs one installation search right after the designer builds the controls, so a search
        /// has already happened before the VisibleChanged handler first calls UpdateGUI.
        /// </summary>
        public UserFormThirdPartyUpData()
        {
            InitializeComponent();

            // Find UpData installations
            // -------------------------
            Distribution.UpDataTools.FindInstallations();
        }

        #region "UserForm Load/Unload/Visible events"

        #region "Set HTML panel function"

        /// <summary>
        /// Called off the UI thread, it re-invokes itself with the same three arguments and waits.
        /// On the UI thread it reruns the installation search, stores the number in the panel's Tag
        /// and loads the HTML string. The HTML passed in was built before this search, so the panel
        /// shows the Status as it was read beforehand.
        /// </summary>
        private void SetHtmlPanel(onlyconnect.HtmlEditor panel, string data, int tag)
        {
            if(panel.InvokeRequired) {
                // The callback delegate type must accept (HtmlEditor, string, int) to wrap this
                // method; Invoke blocks until the UI thread has run it.
                WebPageLoadClass.SetHtmlPanelCallback a = new WebPageLoadClass.SetHtmlPanelCallback(SetHtmlPanel);
                this.Invoke(a, new object[] { panel, data, tag });
            }
            else {
                Distribution.UpDataTools.FindInstallations();
                panel.Tag = tag;
                panel.LoadDocument(data);
            }
        }

        #endregion

        #region "Event defs"

        /// <summary>
        /// UpdateGUI uses this parameterless delegate to re-invoke itself on the UI thread.
        /// </summary>
        public delegate void GenericEmptyHandler();
        public delegate void CallbackToMainAssembly_UpdateGUIEvent();
        /// <summary>
        /// Raised on each UI-thread pass of UpdateGUI, before the report is loaded into the editor;
        /// the null check skips it when nothing has subscribed.
        /// </summary>
        public event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI;

        #endregion
        
        // Update GUI
        public void UpdateGUI()
        {
            // Marshals the whole refresh onto the UI thread, because it touches the editor and the
            // buttons.
            if (this.InvokeRequired)
            {
                GenericEmptyHandler d = new GenericEmptyHandler(UpdateGUI);
                this.Invoke(d);
            }
            else
            {
                string htmlSource;
                // Global Tools Status
                if (Distribution.UpDataTools.Status != null)
                {
                    // The only caller of getUpDataStatusInfo, and it passes true, so the report is
                    // always produced as HTML here.
                    htmlSource = getUpDataStatusInfo(true);
                }
                else
                {
                    // Plain-text fallback used when Status is null; getUpDataStatusInfo is skipped
                    // in this case because it reads Status.Count.
                    htmlSource = "No UpData Installation could be found";
                }

                if (DoCallbackToMainAssembly_UpdateGUI != null)
                {
                    DoCallbackToMainAssembly_UpdateGUI();
                }

                SetHtmlPanel(this.htmlEditorUpData, htmlSource, 0);

                // All three buttons are re-enabled on every pass so that a disable from an earlier
                // pass does not persist once the files or the installation appear.
                btnAddAmiBrokerInstallation.Enabled = true;
                bntReinstallAmiBroker.Enabled = true;
                btnInstall.Enabled = true;

                // Both data files are required; if either is missing, all buttons stay disabled
                // and the integration check below is skipped. Install and Add are created hidden
                // in the designer, so this Enabled state only shows once they are made visible.
                if ((!File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb")) || (!File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb")))
                {
                    btnAddAmiBrokerInstallation.Enabled = false;
                    bntReinstallAmiBroker.Enabled = false;
                    btnInstall.Enabled = false;
                    return;
                }

                // Install alone stays disabled when the integration check says UpData is not
                // installed; Add and Refresh remain usable so the user can still locate it.
                if (!OBVEREN.Integration.AppInstalled("UpData"))
                {
                    btnInstall.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Builds the report as one string. With inHtml true it uses HTML line breaks, coloured
        /// spans and a style header; with false, newLine is "\n" and the colour markers are empty,
        /// but tags such as center, b and table are still added. Any exception inside the try is
        /// swallowed and whatever text was built so far is returned.
        /// </summary>
        private string getUpDataStatusInfo(bool inHtml)
        {
            string tableLocal2 = "";
            string newLine = "\n";
            string fontStartRed = "";
            string fontStartGreen = "";
            string fontEnd = "";
            if (inHtml)
            {
                newLine = "</br>";
                fontStartRed = @"<span style=""color:red"">";
                fontStartGreen = @"<span style=""color:green"">";
                fontEnd = @"</span>";
                tableLocal2 += @"<head><style>body, th, td, p, span, a, div, li, ul, ol{font-family:geneva,helvetica,arial,""lucida sans"",sans-serif;font-size:10pt;height:100%}';</style></head>";
            }

            try
            {
                if ((!File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb")) || (!File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb")))
                {
                    // Early exit when either data file is missing: the message replaces the whole
                    // report, so no table or API section appears.
                    tableLocal2 += @"<br>" + 
                        @"<br>" +
                        @"UpData is not supported since there are essential files missing.  This can happen if you have just installed NDU but have not yet run an update.  Please click the <b>Update</b> tab and then click the <b>Check for Updates</b> button.</body>";

                    return tableLocal2;
                }

                tableLocal2 += @"<center><b>UpData Programs</b></center>";
                tableLocal2 += newLine;
                
                // First pass only decides whether any entry is both installed and has a version
                // string starting with "UpData"; the table is built only if one exists.
                bool foundUpDataInstallation = false;
                if (Distribution.UpDataTools.Status.Count > 0)
                {
                    foreach (Distribution.UpDataTools.UpDataPluginStatus ds in Distribution.UpDataTools.Status)
                    {
                        if (ds.Installed && ds.UpDataVersion.StartsWith("UpData"))
                        {
                            foundUpDataInstallation = true;
                            break;
                        }
                    }
                }


                if ((foundUpDataInstallation) && (Distribution.UpDataTools.Status.Count > 0))
                {
                    tableLocal2 += "<center><table border=1 cellspacing=1 cellpadding=2 style=\"border-collapse: collapse\" align=\"center\"><tr bgcolor=#CCCCCC><td>Program Type</td><td>Version</td><td>Compatibility</td><td>Note</td></tr>";
                    foreach (Distribution.UpDataTools.UpDataPluginStatus ds in Distribution.UpDataTools.Status)
                    {
                        if (ds.Installed && ds.UpDataVersion.StartsWith("UpData"))
                        {
                            // Expects "type version", e.g. "UpData2 5.1" splits into ["UpData2",
                            // "5.1"]. A value like "UpData2 5.1 beta" gives three parts and falls
                            // to the Error row.
                            string[] versionDetails = ds.UpDataVersion.Split(' ');

                            // Folder is shown as the bitness text: Folder "64" gives " (64 bit)",
                            // while Folder "Unknown" gives " ( bit)".
                            string installationType = " (" + ds.Folder.Replace("Unknown", "") + " bit)";

                            if (versionDetails.Length == 2)
                            {
                                tableLocal2 += "<tr>";
                                tableLocal2 = tableLocal2 + "<td> " + versionDetails[0] + installationType + " </td>";
                                tableLocal2 = tableLocal2 + "<td> " + versionDetails[1] + " </td>";
                                // Only the exact type "UpData" is marked Not Supported, e.g.
                                // "UpData 4.0"; any other type that passed the StartsWith test,
                                // such as "UpData2", is reported as Supported with the entry's
                                // message.
                                if (versionDetails[0] == "UpData")
                                {
                                    tableLocal2 = tableLocal2 + "<td>" + fontStartRed + " Not Supported " + fontEnd + "</td>";
                                    tableLocal2 = tableLocal2 + "<td> Program type UpData2 required </td>";
                                }
                                else
                                {
                                    if (ds.Installed)
                                    {
                                        tableLocal2 = tableLocal2 + "<td>" + fontStartGreen + " Supported" + fontEnd + "</td>";
                                        tableLocal2 = tableLocal2 + "<td> " + ds.Message + " </td>";
                                    }
                                    else
                                    {
                                        tableLocal2 = tableLocal2 + "<td>" + fontStartRed + " Not Installed " + fontEnd + "</td>";
                                        tableLocal2 = tableLocal2 + "<td> " + ds.Message + " </td>";
                                    }
                                }
                                tableLocal2 += "</tr>";

                            }
                            else
                            {
                                // Error
                                tableLocal2 += "<tr>";
                                // Error row: the second column shows the Folder value instead of a
                                // version, because no version could be split out.
                                tableLocal2 = tableLocal2 + "<td> Unknown" + installationType + " </td>";
                                tableLocal2 = tableLocal2 + "<td> " + ds.Folder + " </td>";
                                tableLocal2 = tableLocal2 + "<td>" + fontStartRed + " Error " + fontEnd + "</td>";
                                tableLocal2 = tableLocal2 + "<td> Error retrieving version information </td>";
                                tableLocal2 += "</tr>";
                            }
                        }
                    }

                    tableLocal2 += "</table></center>";
                }
                else
                {
                    // Reached when no entry qualified, which includes an empty Status list.
                    tableLocal2 = tableLocal2 + newLine +
                                    @"UpData does not appear to be installed on this computer.";
                }

                tableLocal2 += newLine;

                tableLocal2 += newLine;
                tableLocal2 += @"<center><b>Alvolix Application Interface</b><br>";
                // Reports the API DLL from BinPth by its product version parts joined as
                // major.minor.build.private, e.g. 1.2.0.34.
                if (File.Exists(Alvolix.G.Cfg.BinPth + "EllaRel.DataAccess.API.dll"))
                {
                    var myFileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(
                        Alvolix.G.Cfg.BinPth + "EllaRel.DataAccess.API.dll");

                    string myVersion = myFileVersion.ProductMajorPart.ToString() + "."
                        + myFileVersion.ProductMinorPart.ToString() + "."
                        + myFileVersion.ProductBuildPart.ToString() + "."
                        + myFileVersion.ProductPrivatePart.ToString();

                    tableLocal2 = tableLocal2 + newLine + "Version: " + myVersion + "<br>";
                }
                else
                {
                    tableLocal2 = tableLocal2 + newLine + "API MISSING<br>";
                }

                tableLocal2 += "</center>";
            }
            catch
            {
            }
            return (tableLocal2);
        }

        /// <summary>
        /// Win32 FindWindow returns a zero handle when no top-level window has the given class; a
        /// null window name matches any title.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Refresh: runs a fresh search for UpData installations, shows a completion box (the last
        /// argument, 10000, is passed to NorMsgBoxEx) and then redraws through UpdateGUI.
        /// </summary>
        private void bntReinstallAmiBroker_Click(object sender, EventArgs e)
        {
            string gsProductVer = "Alvolix Data UpData plugin - Searching...";

            Distribution.UpDataTools.FindUpDataInstallations();
            
            NorMsgBoxEx.Show("Searching for additional UpData installations completed",
                gsProductVer, MessageBoxButtons.OK, MessageBoxExIcon.Information, 10000);
            UpdateGUI();
        }

        private void btnAddUpDataInstallation_Click(object sender, EventArgs e)
        {
            // The dialog opens at Program Files under a My Computer root, and the designer turns
            // off its New Folder button.
            folderBrowserDialogGeneral.RootFolder = System.Environment.SpecialFolder.MyComputer;
            folderBrowserDialogGeneral.SelectedPath = System.Environment.GetEnvironmentVariable("ProgramFiles");
            folderBrowserDialogGeneral.Description = "Browse to the root folder of the UpData installation you wish to add.";

            if (folderBrowserDialogGeneral.ShowDialog() == DialogResult.OK)
            {
                string folder = folderBrowserDialogGeneral.SelectedPath;
                // A folder is accepted only if UpData.exe sits directly inside it; subfolders are
                // not searched.
                if(File.Exists(folder + @"\UpData.exe"))
                {
                    FileVersionInfo myFileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(folder + @"\UpData.exe");

                    // The version string is built from the exe's product version parts in the same
                    // major.minor.build.private form used for the API DLL.
                    string version = myFileVersion.ProductMajorPart + "." + myFileVersion.ProductMinorPart + "." + myFileVersion.ProductBuildPart + "." + myFileVersion.ProductPrivatePart;

                    // Stores the folder and version with the third argument true, then UpdateGUI
                    // redraws the report.
                    Distribution.UpDataTools.StoreUpDataExePath(folder, version, true); 
                    UpdateGUI();
                }
                else
                {
                    string gsProductVer = "Alvolix Data UpData plugin - UpData not found";
                    try
                    {
                        // MainModule can throw, e.g. when access is denied, and the plain title is
                        // kept then. For "Updater.exe" the title becomes "Updater - Alvolix Data
                        // ...".
                        gsProductVer = Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + " - " + gsProductVer;
                    }
                    catch
                    {
                    }

                    NorMsgBoxEx.Show("The UpData program could not be found in " + folder,
                                     gsProductVer, MessageBoxButtons.OK, MessageBoxExIcon.Error);
                }
             }
        }

        /// <summary>
        /// Click the Install button
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            // Logs the request, then looks for a running UpData window by the class name that
            // NgEnumWindows reports for "UpData".
            Alvolix.G.Cfg.AddLogLine("UpData plugin install requested");
            IntPtr wfoundhandle = FindWindow(Alvolix.Utils.NgEnumWindows.GetClassName("UpData"), null);

            string gsProductVer = "Alvolix Data UpData plugin - installation cannot proceed";
            try
            {
                // Same process-name prefix for the title as in the Add handler, kept as the plain
                // title if MainModule throws.
                gsProductVer = Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + " - " + gsProductVer;
            }
            catch
            {
            }

            // Either button stops the install when an UpData window was found. The box only
            // appears when a window exists.
            if (wfoundhandle != IntPtr.Zero)
            {
                NorMsgBoxEx.Show("The installation cannot proceed because an instance of UpData was found to be running. Click \"OK\" and then shut down UpData before trying again.\n\nIf no instance of UpData appears to be open, then reboot your machine before trying again.",
                                     gsProductVer, MessageBoxButtons.OKCancel, MessageBoxExIcon.Warning);
                Alvolix.G.Cfg.AddLogLine("UpData plugin install cancelled");
                return;
            }
            
            List<string> folders = new List<string>();
            Pelsalia.Tools.NGDB db = null;

            string dbFile = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
            // Without the integrations database there are no paths to set up, so the method
            // returns silently after the log line.
            if (!File.Exists(dbFile))
            {
                return;
            }
            try
            {
                db = new Pelsalia.Tools.NGDB(dbFile);

                if (db != null)
                {
                    // Reads every applicationpaths row for UpData. Each row's applicationpath is
                    // appended to folders in row order, and that order sets the order of the setup
                    // calls below.
                    Pelsalia.Tools.NGTable tablePaths = new Pelsalia.Tools.NGTable(db.dbCon, @"SELECT installed, applicationpath, statusmsg, lastfound FROM applicationpaths WHERE applicationname='UpData' ");
                    while (!tablePaths.EOF)
                    {
                        int installed = tablePaths.FieldAsInteger(0);
                        string applicationPath = tablePaths.FieldAsString(1);
                        string statusMsg = tablePaths.FieldAsString(2);
                        double lastFound = tablePaths.FieldAsDouble(3);
                        bool installedBool = Convert.ToBoolean(installed);
                        DateTime lastFoundDate = DateTime.FromOADate(lastFound);
                        folders.Add(applicationPath);

                        tablePaths.Next();
                    }
                    tablePaths.Close();

                    db.Close();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Closes the database whether reading succeeded or threw. After an error, folders
                // keeps the rows read before it, and setup still runs for those.
                if (db != null)
                {
                    db.Close();
                }
                db = null;
            }

            // Runs plugin setup for each stored path, then refreshes the plugin status so that
            // UpdateGUI shows the result of the install.
            foreach (string path in folders)
            {
                Distribution.UpDataTools.DoPluginSetup(path);
            }
            Distribution.UpDataTools.UpdateUpDataStatus();

            UpdateGUI();
        }
        
        /// <summary>
        /// Wired in the designer to the HTML editor's VisibleChanged, so the report is rebuilt when
        /// the editor is shown and also when it is hidden.
        /// </summary>
        private void UserFormThirdPartyUpData_VisibleChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container only when called from Dispose(); during finalization just the
            // base class runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
