/*
 * A Windows Forms control that reports the state of XLQ installations and lets the user search for
 * them, add one by folder, and run plugin setup on the recorded ones. UpdateGUI is the central
 * refresh. It builds an HTML report from XLQTools.Status through getXLQStatusInfo, raises
 * DoCallbackToMainAssembly_UpdateGUI, loads the report into htmlEditorXLQ, and then enables or
 * disables the three buttons based on two data files and the recorded XLQ install state. The
 * button handlers change XLQTools state and refresh through UpdateGUI when they complete. Calls
 * from other threads are moved to the UI thread by re-invoking the same method through Invoke.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Distribution;
using Nis.Tools;
using Alvolix;
using Alvolix.Utils;
using Alvolix.Utils.MessageBoxExLib;
using System;
using NduThirdPartyWealthLab.UserForms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DrateTia.UserForms
{
    public partial class UserFormThirdPartyXLQ : UserControl
    {
        /// <summary>
        /// Signature used by UpdateGUI to re-invoke itself on the UI thread.
        /// </summary>
        public delegate void GenericEmptyHandler();
        public delegate void CallbackToMainAssembly_UpdateGUIEvent();

        /// <summary>
        /// Raised once per UpdateGUI on the UI thread, before the HTML panel is loaded; the null
        /// check lets the control run with no subscriber.
        /// </summary>
        public event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI;

        /// <summary>
        /// Win32 lookup used by btnInstall_Click to detect a running XLQ by window class; it
        /// returns IntPtr.Zero when no window matches.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public UserFormThirdPartyXLQ()
        {
            this.InitializeComponent();

            // Installation discovery runs once at construction, before any refresh reads
            // XLQTools.Status.
            XLQTools.FindInstallations();
        }

        private void SetHtmlPanel(onlyconnect.HtmlEditor panel, string data, int tag)
        {
            // Off the UI thread the method re-enters itself through Invoke with the same
            // arguments, so the else branch runs on the UI thread.
            if (panel.InvokeRequired)
            {
                WebPageLoadClass.SetHtmlPanelCallback d = new WebPageLoadClass.SetHtmlPanelCallback(SetHtmlPanel);
                this.Invoke(d, new object[] { panel, data, tag });
            }
            else
            {
                // Discovery runs again on every panel load, but the text being loaded was built
                // before this call, so any change it finds shows only on the next refresh.
                XLQTools.FindInstallations();

                panel.Tag = tag;
                panel.LoadDocument(data);
            }
        }

        public void UpdateGUI()
        {
            if (this.InvokeRequired)
            {
                GenericEmptyHandler d = new GenericEmptyHandler(UpdateGUI);
                this.Invoke(d);
            }
            else
            {
                string webBrowserText;
                
                // A null Status takes the fixed message; a non-null but empty list still goes
                // through getXLQStatusInfo and gets the "not installed" text.
                if (XLQTools.Status != null)
                {
                    webBrowserText = getXLQStatusInfo(true);
                }
                else
                {
                    webBrowserText = "No XLQ Installation could be found";
                }

                if (DoCallbackToMainAssembly_UpdateGUI != null)
                {
                    DoCallbackToMainAssembly_UpdateGUI();
                }

                SetHtmlPanel(htmlEditorXLQ, webBrowserText, 0);


                // All three buttons start enabled on each refresh and are then narrowed, so a
                // button disabled by an earlier refresh is not left disabled.
                btnAddAmiBrokerInstallation.Enabled = true;
                bntReinstallAmiBroker.Enabled = true;
                btnInstall.Enabled = true;

                // Both data files must exist under G.Cfg.DataPth, joined by plain concatenation,
                // so DataPth needs its trailing separator; if either is missing, every button is
                // disabled.
                if ((System.IO.File.Exists(G.Cfg.DataPth + "ndu_integrations.ngdb") == false) ||
                    (System.IO.File.Exists(G.Cfg.DataPth + "core.ngdb") == false))
                {
                    btnAddAmiBrokerInstallation.Enabled = false;
                    bntReinstallAmiBroker.Enabled = false;
                    btnInstall.Enabled = false;

                    
                    return;
                }

                // Only the install button depends on the recorded install state; search and add
                // stay usable so an installation can still be registered.
                if (!OBVEREN.Integration.AppInstalled("XLQ"))
                {
                    btnInstall.Enabled = false;

                    
                }
            }
        }
        /// <summary>
        /// Builds the status report as one string; inHtml switches line breaks and colour spans
        /// between HTML and plain text, while the header, table and center markup are HTML either
        /// way.
        /// </summary>
        private string getXLQStatusInfo(bool inHtml)
        {
            string infoText = "";
            
            string LineBreak = "\n";
            string redColor = "";
            string greenColor = "";
            string ColorEnd = "";
            

            if (inHtml)
            {
                LineBreak = "</br>";
                redColor = "<span style=\"color:red\">";
                greenColor = "<span style=\"color:green\">";
                ColorEnd = "</span>";

                infoText = infoText + "<head><style>body, th, td, p, span, a, div, li, ul, ol{font-family:geneva,helvetica,arial,\"lucida sans\",sans-serif;font-size:10pt;height:100%}';</style></head>";
            }

            // Any exception is swallowed and the text built so far is returned, so a failure can
            // show a partial report.
            try
            {
                // Same data file check as UpdateGUI; when it fails, the report holds only the
                // update guidance.
                if ((System.IO.File.Exists(G.Cfg.DataPth + "core.ngdb") == false) ||
                           (System.IO.File.Exists(G.Cfg.DataPth + "ndu_integrations.ngdb") == false))
                {
                    infoText = infoText + "<br><br>" + "XLQ is not supported since there are essential files missing.  This can happen if you have just installed NDU but have not yet run an update.  Please click the <b>Update</b> tab and then click the <b>Check for Updates</b> button.</body>";

                    
                    return infoText;
                }

                infoText = infoText + "<center><b>XLQ Programs</b></center>";
                infoText = infoText + LineBreak;

                // The first pass only decides whether to draw the table; an entry counts when it
                // is installed and its version text starts with "XLQ".
                bool hasAmiBrokerInstallations = false;
                if (XLQTools.Status.Count>0)
                {
                    foreach (XLQTools.XLQPluginStatus pluginStatus in XLQTools.Status)
                    {
                        if ((pluginStatus.Installed == true)&&(pluginStatus.XLQVersion.StartsWith("XLQ")))
                        {
                            hasAmiBrokerInstallations = true;
                            break;
                        }
                    }
                }

                if ((hasAmiBrokerInstallations == true)&&(XLQTools.Status.Count>0))
                {
                    

                    infoText = infoText + "<center><table border=1 cellspacing=1 cellpadding=2 style=\"border-collapse: collapse\" align=\"center\"><tr bgcolor=#CCCCCC><td>Program Type</td><td>Version</td><td>Compatibility</td><td>Note</td></tr>";

                    foreach (XLQTools.XLQPluginStatus pluginStatus in XLQTools.Status)
                    {

                        // Uses the same filter as the first pass, so the table gets at least one
                        // row.
                        if ((pluginStatus.Installed == true) && (pluginStatus.XLQVersion.StartsWith("XLQ")))
                        {
                            // Example: "XLQ2 5.1" splits into type XLQ2 and version 5.1 and is
                            // shown as Supported; "XLQ 4.0" is flagged as needing XLQ2; text with
                            // more or fewer than one space gives the Error row.
                            string[] v = pluginStatus.XLQVersion.Split(' ');
                            // The Folder value supplies the bitness label with "Unknown" removed,
                            // so "64" gives " (64 bit)" and "Unknown" gives " ( bit)".
                            string bitness = " (" + pluginStatus.Folder.Replace("Unknown", "") + " bit)";

                            if (v.Length == 2)
                            {
                                infoText = infoText + "<tr>";
                                infoText = infoText + "<td> " + v[0] + bitness + " </td>";
                                infoText = infoText + "<td> " + v[1] + " </td>";

                                if (v[0] == "XLQ")
                                {
                                    infoText = infoText + "<td>" + redColor + " Not Supported " + ColorEnd + "</td>";
                                    infoText = infoText + "<td> Program type XLQ2 required </td>";
                                }
                                else if (pluginStatus.Installed == true)
                                {
                                    infoText = infoText + "<td>" + greenColor + " Supported" + ColorEnd + "</td>";
                                    infoText = infoText + "<td> " + pluginStatus.Message + " </td>";
                                }
                                else
                                {
                                    infoText = infoText + "<td>" + redColor + " Not Installed " + ColorEnd + "</td>";
                                    infoText = infoText + "<td> " + pluginStatus.Message + " </td>";
                                }


                                infoText = infoText + "</tr>";
                            }
                            else
                            {
                                infoText = infoText + "<tr>";
                                infoText = infoText + "<td> Unknown" + bitness + " </td>";
                                infoText = infoText + "<td> " + pluginStatus.Folder + " </td>";
                                infoText = infoText + "<td>" + redColor + " Error " + ColorEnd + "</td>";
                                infoText = infoText + "<td> Error retrieving version information </td>";
                                infoText = infoText + "</tr>";
                            }
                        }
                    }

                    infoText = infoText + "</table></center>";
                }
                else
                {
                    infoText = infoText + LineBreak;
                    infoText = infoText + "XLQ does not appear to be installed on this computer.";
                }

                infoText = infoText + LineBreak;
                infoText = infoText + LineBreak;
                infoText = infoText + "<center><b>Alvolix Application Interface</b><br>";

                // Reports the version of the API library under G.Cfg.BinPth from its four product
                // version parts, for example 1.2.3.4.
                if (System.IO.File.Exists(G.Cfg.BinPth + "EllaRel.DataAccess.API.dll"))
                {
                    FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(G.Cfg.BinPth + "EllaRel.DataAccess.API.dll");
                    string ver = myFileVersionInfo.ProductMajorPart + "." + myFileVersionInfo.ProductMinorPart + "." + myFileVersionInfo.ProductBuildPart + "." + myFileVersionInfo.ProductPrivatePart;
                    infoText = infoText + LineBreak;
                    infoText = infoText + "Version: " + ver + "<br>";
                }
                else
                {
                    infoText = infoText + LineBreak;
                    infoText = infoText + "API MISSING<br>";
                }
                infoText = infoText + "</center>";
                

            }
            catch
            {

            }

            return infoText;
        }

        /// <summary>
        /// Runs a fresh installation search, reports that it finished, then refreshes the view with
        /// the new status.
        /// </summary>
        private void bntReinstallAmiBroker_Click(object sender, EventArgs e)
        {
            string amiMessage = "Alvolix Data XLQ plugin - Searching...";
            XLQTools.FindXLQInstallations();
            NorMsgBoxEx.Show("Searching for additional XLQ installations completed", amiMessage, MessageBoxButtons.OK,
                MessageBoxExIcon.Information, 10000, TimeoutResult.Default, true);
            UpdateGUI();
        }




        private void btnAddXLQInstallation_Click(object sender, EventArgs e)
        {
            folderBrowserDialogGeneral.RootFolder = Environment.SpecialFolder.MyComputer;
            folderBrowserDialogGeneral.SelectedPath = Environment.GetEnvironmentVariable("ProgramFiles");
            folderBrowserDialogGeneral.Description = "Browse to the root folder of the XLQ installation you wish to add.";
            if (folderBrowserDialogGeneral.ShowDialog() == DialogResult.OK)
            {
                string newPath = folderBrowserDialogGeneral.SelectedPath;

                // XLQ.exe must sit directly in the chosen folder; choosing a parent or subfolder
                // gives the not-found message.
                if (File.Exists(newPath + @"\XLQ.exe"))
                {
                    FileVersionInfo myFileVersionInfo1 = FileVersionInfo.GetVersionInfo(newPath + @"\XLQ.exe");
                    // The version is built from the executable's product version parts and stored
                    // with the folder before the view is refreshed.
                    string ver = myFileVersionInfo1.ProductMajorPart + "." + myFileVersionInfo1.ProductMinorPart + "." + myFileVersionInfo1.ProductBuildPart + "." + myFileVersionInfo1.ProductPrivatePart;

                    XLQTools.StoreXLQExePath(newPath, ver, true);

                    this.UpdateGUI();
                }
                else
                {
                    string amiMessage = "Alvolix Data XLQ plugin - XLQ not found";
                    try
                    {
                        // The caption is prefixed with the host executable name when it can be
                        // read; otherwise the plain caption is kept.
                        amiMessage = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName) + " - " + amiMessage;
                    }
                    catch { }

                    NorMsgBoxEx.Show("The XLQ program could not be found in " + newPath, amiMessage, MessageBoxButtons.OK,
                        MessageBoxExIcon.Asterisk, true);
                }


            }
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            G.Cfg.AddLogLine("XLQ plugin install requested");

            // The class name from NgEnumWindows is passed to FindWindow with a null title, which
            // matches a window of that class with any title.
            string AmiBrokerHWND = NgEnumWindows.GetClassName("XLQ");
            IntPtr hWnd = FindWindow(AmiBrokerHWND, null);


            string amiMessage = "Alvolix Data XLQ plugin - installation cannot proceed";
            try
            {
                amiMessage = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName) + " - " + amiMessage;
            }
            catch { }

            // A running instance stops the install. Cancel also logs the cancellation.
            if (hWnd != IntPtr.Zero)
            {
                if (NorMsgBoxEx.Show("The installation cannot proceed because an instance of XLQ was found to be running. Click \"OK\" and then shut down XLQ before trying again.\n\nIf no instance of XLQ appears to be open, then reboot your machine before trying again.", amiMessage, MessageBoxButtons.OKCancel, MessageBoxExIcon.Exclamation, true) == DialogResult.Cancel)
                {
                    G.Cfg.AddLogLine("XLQ plugin install cancelled");
                }
                return;
            }

            // Collects the applicationpath of every XLQ row in applicationpaths; duplicate rows
            // are kept, so setup runs once per row.
            List<string> hosts = new List<string>();

            NGDB db = null;
            string aDbPath = G.Cfg.DataPth + "ndu_integrations.ngdb";
            // A missing integrations database ends the install silently, with no message and no
            // refresh.
            if (File.Exists(aDbPath) == false)
                return;

            // The finally block closes the database whether or not reading failed. If a read fails
            // partway, hosts keeps the rows read so far, and setup still runs for them.
            try
            {
                db = new NGDB(aDbPath);
                if (db != null)
                {
                    NGTable tbl = new NGTable(db.dbCon, "SELECT installed, applicationpath, statusmsg, lastfound FROM applicationpaths WHERE applicationname='XLQ' ");
                    while (!tbl.EOF)
                    {
                        int installed = tbl.FieldAsInteger(0);
                        string host = tbl.FieldAsString(1);
                        string statusmessage = tbl.FieldAsString(2);
                        double lastfound = tbl.FieldAsDouble(3);
                        bool installed2 = Convert.ToBoolean(installed);
                        DateTime lastFoundDate = DateTime.FromOADate(lastfound);

                        hosts.Add(host);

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
                if (db != null)
                    db.Close();
                db = null;
            }



            // Setup runs for each recorded path, then status is re-read so the refreshed report
            // reflects the setup results.
            foreach (string host in hosts)
            {
                XLQTools.DoPluginSetup(host);
            }

            XLQTools.UpdateXLQStatus();

            UpdateGUI();
        }

        /// <summary>
        /// VisibleChanged fires both when the control is shown and when it is hidden, so a refresh
        /// runs in both cases.
        /// </summary>
        private void UserFormThirdPartyXLQ_VisibleChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }
    }
}
