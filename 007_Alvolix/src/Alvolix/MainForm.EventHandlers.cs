/*
 * Handles the main form's UI events: toast notifications, moving between settings and information
 * pages, sending diagnostic logs, cleaning up inaccessible databases, changing the database
 * folder, launching the data viewer, and laying out icon grids on settings panels. Most navigation
 * handlers call ShowSubTab, then SelectTab, then set tabControlMain.SelectedTab. A new database
 * folder comes from the browse button or the text box. It is checked by checkIfGoodFolderPath,
 * with help from TryGetFullPath, IsUnderSpecialFolder, GetPathDriveType and
 * pathContainsCloudDriveName, and is saved only when the location page is left and the user
 * confirms. Many message-box captions get the product name as a prefix and fall back to a plain
 * caption when that lookup throws.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Data.SqlClient;
using System.Web;
using Alvolix.Utils;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Diagnostics;
using Distribution;
using onlyconnect;
using Alvolix.Utils.MessageBoxExLib;
using CalriNex;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Alvolix.Properties;
using DevExpress.Utils;
using System.Linq;

namespace Alvolix
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Opens a fixed remote-support download address through Process.Start, which hands it to
        /// the shell's default handler.
        /// </summary>
        private void btnRemoteAccess_Click(object sender, EventArgs e)
        {
            Process.Start("https://get.anydesk.com/YOUR_ANYDESK_CLIENT_ID/AnyDesk_EllaRel_RemoteSupport.exe");
        }

        /// <summary>
        /// Clicking the version label only raises a sample non-error toast, which is a quick way to
        /// see the alert popup work.
        /// </summary>
        private void lblProgramVersion_Click(object sender, EventArgs e)
        {
            ShowToastNotification("this is a test messag", "test", false);
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread it re-invokes itself through the
        /// SetItemCallbackShowToastNotification delegate and blocks until the UI thread has shown
        /// the alert. The error flag only picks the icon: the warning image when true, the info
        /// image otherwise.
        /// </summary>
        public void ShowToastNotification(string msg, string header, bool error)
        {
            if (this.InvokeRequired)
            {
                // Invoke, not BeginInvoke, so the caller waits until the toast has been handled on
                // the UI thread.
                SetItemCallbackShowToastNotification d = new SetItemCallbackShowToastNotification(ShowToastNotification);
                this.Invoke(d, new object[] { msg, header, error });
            }
            else
            {
                // Any failure while building or showing the alert is swallowed, so a toast can
                // never break the caller.
                try
                {
                    DXMessage dxMessage = new DXMessage();

                    if (error)
                    {
                        dxMessage.Image = Alvolix.Properties.Resources.warning_32;
                    }
                    else
                    {
                        dxMessage.Image = Alvolix.Properties.Resources.info3;
                    }

                    dxMessage.Caption = header;
                    dxMessage.Text = msg;

                    // The message text is passed both as the normal text and as the hot-tracked
                    // text, and the DXMessage itself rides along as the final argument.
                    alertControl1.Show(this, dxMessage.Caption, dxMessage.Text, dxMessage.Text, dxMessage.Image, dxMessage);
                }
                catch
                {
                    // ignore this as it makes no difference
                }
            }
        }


        private void PopupNotifier1_Click(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// A minimized window is restored first, because BringToFront alone would leave it on the
        /// taskbar and the settings page would stay hidden.
        /// </summary>
        private void toolStripMenuItemSettings_Clicked(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;

            this.BringToFront();
            SelectBalloonSettingsTab();
        }

        /// <summary>
        /// The order is sub-tab, then main tab, then page; the balloon-tips page is selected last
        /// so it is the one left showing.
        /// </summary>
        public void SelectBalloonSettingsTab()
        {
            this.BringToFront();
            ShowSubTab(SubTab.SettingBalloon, ThirdPartySources.None);
            SelectTab(tabSettings);
            this.tabControlMain.SelectedTab = pageSettingsBaloonTips;
        }


        /// <summary>
        /// While inStartup is set, the box may be changing because saved values are being loaded,
        /// so nothing is written back; after startup each user toggle is saved at once.
        /// </summary>
        private void chkShowAsMiniWindow_CheckedChanged(object sender, EventArgs e)
        {
            if (inStartup)
                return;

            NduRegFuncs.WriteNduTradApps("ShowAsMiniWindow", this.chkShowAsMiniWindow.Checked);
        }

        /// <summary>
        /// Two agent IDs, 33 and 41, change the support name used in log lines and the prefix of
        /// the email subject; every other ID keeps the defaults.
        /// </summary>
        private void btnSendLogsToSupport_Click(System.Object sender, System.EventArgs e)
        {
            var supportName = "Alvolix";
            var emailPrefix = "NDU";
            if (G.Cfg.AgentID == 33 || G.Cfg.AgentID == 41)
            {
                supportName = "Bridemex Systems";
                emailPrefix = "GPS";
            }


            G.Cfg.AddLogLine("Starting send of diagnostic logs to " + supportName);

            // lastSend starts at DateTime.MinValue, and the send branch runs when lastSend is more
            // than one minute in the past; otherwise the user is told that logs went out recently.
            DateTime lastSend = DateTime.MinValue;  
            
            string c = "";
            try
            {
                // The caption prefix is the product name; if reading it throws, the caption stays
                // as it was.
                c = G.Cfg.Agent.nduProductName + " - " + c;
            }
            catch
            { }

                if ((lastSend < DateTime.Now.AddMinutes(-1)))
            {
                // The support address is stored in the configuration before the send so that the
                // log sender picks it up.
                G.Cfg.LogEmail = "support@ellarel.example";
                
                bool success = true;
                try
                {
                    // Only the constructor is called and the instance is not kept; an exception
                    // from it is the sole sign of failure and turns off the success path.
                    new Distribution.SendMultipleLogs(emailPrefix + ": " + G.Cfg.UserName + " clicked send diagnostic logs button");
                }
                catch (Exception ex)
                {
                    success = false;
                    G.Cfg.AddLogLine("Coould not send logs to support due to " + ex.Message);
                    NorMsgBoxEx.Show(this, "There was an error sending the log email to support. Please try again later.", c + "Diagnostic logs - send failed", MessageBoxButtons.OK, MessageBoxExIcon.Critical);
                }

                if (success)
                {
                    G.Cfg.AddLogLine("Diagnostic logs sent successfully.");
                    // A successful manual send stores the current time under LastManualLog; a
                    // failed send stores nothing.
                    NduRegFuncs.WriteNduTradApps("LastManualLog", DateTime.Now);
                    Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(this, "Diagnostic logs sent successfully.", c + "Diagnostic logs - send successful", MessageBoxButtons.OK, MessageBoxExIcon.Information);
                }


            }
            else
            {
                G.Cfg.AddLogLine("Starting send of log to Alvolix aborted - one was just sent recently");

                NorMsgBoxEx.Show(this, "Diagnostic logs were sent just recently. Please await communication from support before sending logs again.", c + "Diagnostics logs - repeated send", MessageBoxButtons.OK, MessageBoxExIcon.Warning);
            }
        }


        private void htmlSubscriberInformation_ReadyStateChanged(object sender, onlyconnect.ReadyStateChangedEventArgs e)
        {
            // The stylesheet can only be added once the document has finished loading, so every
            // other ready state is ignored. Body and table cells both get Tahoma 8.25pt to match
            // the form's font.
            if (sender is HtmlEditor && (e.ReadyState == "complete"))
            {
                //set the font and font size
                (sender as HtmlEditor).HtmlDocument2.CreateStyleSheet("", 0).SetCssText("body {font-family: Tahoma; font-size: 8.25pt} td {font-family: Tahoma; font-size: 8.25pt} ");
            }

        }

        /// <summary>
        /// Each tick flips visibility, so the label blinks with a full on/off cycle of two timer
        /// intervals.
        /// </summary>
        private void timerPersonalMessageFlasher_Tick(System.Object sender, System.EventArgs e)
        {
            personalMessageFlasherVisible = !personalMessageFlasherVisible;

            lblNewPersonalMessageFlasher.Visible = personalMessageFlasherVisible;
        }

        /// <summary>
        /// Stops the blinking for good: it disables the timer, hides the label and saves the
        /// flashing flag as false so it stays off.
        /// </summary>
        private void lblNewPersonalMessageFlasher_Click(System.Object sender, System.EventArgs e)
        {
            this.timerPersonalMessageFlasher.Enabled = false;
            lblNewPersonalMessageFlasher.Visible = false;
            NduRegFuncs.WriteNduTradApps("personalmessageflashing", false);
        }

        /// <summary>
        /// Navigation inside the embedded HTML view is cancelled, and the link target is opened in
        /// the system's default handler instead.
        /// </summary>
        private void htmlSubscriberInformation_BeforeNavigate(object s, onlyconnect.BeforeNavigateEventArgs e)
        {
            e.Cancel = true;
            Process.Start(e.Target);
        }

        /// <summary>
        /// Same as the subscriber panel: links open outside the embedded view rather than replacing
        /// its content.
        /// </summary>
        private void htmlScheduleInformation2_BeforeNavigate(object s, onlyconnect.BeforeNavigateEventArgs e)
        {
            e.Cancel = true;
            Process.Start(e.Target);
        }

        /// <summary>
        /// The event fires for each cell, but the test reads the row's "editime" display text, so
        /// the whole row takes the colour. For example, a row showing "Delayed!" turns red in every
        /// column, "Disabled" greys it out, and any other text keeps the default appearance.
        /// </summary>
        private void gridViewEditionInfo_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            GridView view = sender as GridView;
            string editiondelayed = view.GetRowCellDisplayText(e.RowHandle, view.Columns["editime"]);

            if (editiondelayed == "Delayed!")
            {
                e.Appearance.ForeColor = System.Drawing.Color.Red;
            }
            else if (editiondelayed == "Disabled")
            {
                e.Appearance.ForeColor = System.Drawing.Color.LightGray;
            }
        }

        /// <summary>
        /// Asks for confirmation, then scans the data folder for database info files. It removes
        /// the files of any database that has an out-of-date edition or is not valid in the history
        /// list, and afterwards disables the button and refreshes the grid.
        /// </summary>
        private void btnCleanupDatabase_Click(object sender, EventArgs e)
        {
            string c = "Database Cleanup";
            try
            {
                c = G.Cfg.Agent.nduProductName + " - " + c;
            }
            catch { }

            if (NorMsgBoxEx.Show(this, "This action will delete any databases that can no longer be accessed. A database may become inaccessible if a subscription lapses or a free trial period ends.\n\nClick OK to proceed with the cleanup.", c, MessageBoxButtons.OKCancel, MessageBoxExIcon.Stop) == DialogResult.OK)
            {
                DirectoryInfo di = new DirectoryInfo(G.Cfg.DataPth);
                //step 1 - check for the presence of a databaseinfo file and get extract the database info. It should have a name like srca.price_fake_updating.databaseinfo.cobra
                foreach (FileInfo fi in di.GetFiles("*.databaseinfo.cobra"))
                {
                    // The name is lowercased before the suffix is stripped, so
                    // "Abc.DatabaseInfo.Cobra" yields "abc", which then forms the history key
                    // "price_abc".
                    var a = fi.Name.ToLower();
                    var ii = a.Replace(".databaseinfo.cobra", "");

                    //step 2 - check if the database is not valid
                    string validdbname = "price_" + ii;
                    bool validinhistoryfile = G.Cfg.ValidDBInHistoryDBs(validdbname);
                    // A database is deleted if either test fails: its edition is out of date, or
                    // it is not valid in the history list.
                    if (DownloadNewDBProcs.OutOfDateEdition(ii) || !validinhistoryfile)
                    {
                        //step 3 - delete the database
                        string ss = validdbname.Replace("price_", "");
                        // File.Delete does not throw for a file that does not exist, so absent
                        // parts are passed over. A file that is locked throws, however, and the
                        // empty catch then skips the rest of that database's files and moves on to
                        // the next one.
                        try
                        {
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".price.index.cobra"));
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".databaseinfo.cobra"));
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".price.data.cobra"));
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".price.bloxindex.cobra"));

                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".dilutions.index.cobra"));
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".dilutions.data.cobra"));
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".dilutions.bloxindex.cobra"));

                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".dilution.data.cobra.journal"));
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".dilutions.data.cobra.journal"));

                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".ich.index.cobra"));
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".ich.data.cobra"));
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".ich.bloxindex.cobra"));

                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".ngdb"));
                            // The core file is named from ii, with a "core_" prefix, rather than
                            // from ss.
                            File.Delete(Path.Combine(G.Cfg.DataPth, "core_" + ii + ".ngdb"));


                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".lock"));
                            File.Delete(Path.Combine(G.Cfg.DataPth, ss + ".jcontrol"));
                        }
                        catch { }
                    }
                }
                // The button is disabled even if nothing was removed, and the grid is rebuilt to
                // show what remains on disk.
                btnCleanupDatabase.Enabled = false;
                UpdateDatabaseGrid();
            }
        }

        /// <summary>
        /// The two test buttons are hidden on every visit. The network diagnostics button appears
        /// only when its helper executable is present in the binary folder, and BinPth must already
        /// end with a separator for that check to work.
        /// </summary>
        private void tabDiagnostics_Enter(object sender, EventArgs e)
        {
            btnFakeUnhandledException.Visible = false;
            btnFakeErrorMessage.Visible = false;
            if (File.Exists(G.Cfg.BinPth + "NDUAutomatedDiagnostics.exe"))
            {
                btnAutomaticNetworkDiagnostics.Visible = true;
            }
            else
            {
                btnAutomaticNetworkDiagnostics.Visible = false;
            }
        }

        private void btnFakeErrorMessage_Click(object sender, EventArgs e)
        {
            // Records a critical error with code 10000 in the Other area, then runs the normal
            // logoff path, which sends the error logs.
            G.Cfg.IncCriticalError(10000, "This is a fake error", ConfigNDU.NDUErrorArea.Other);
            Distribution.LogoffClass lc = new LogoffClass();
            lc.LogoffAndSendErrorLogs();
            MessageBox.Show("Logged of and logs sent");
        }

        private void timerTrayIconFlasher_Tick(object sender, EventArgs e)
        {
        }

        private void panelWatchListContainer_Leave(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Goes to the database-location page in the same order as the other navigation handlers:
        /// sub-tab, then main tab, then page.
        /// </summary>
        private void picDatabaseLocation_Click(object sender, EventArgs e)
        {
            ShowSubTab(SubTab.SettingDatabaseLocation, ThirdPartySources.None);
            SelectTab(tabSettings);
            tabControlMain.SelectedTab = tabDbLoc;
        }

        /// <summary>
        /// Each visit resets the text box to the current data path, so text that was rejected on an
        /// earlier leave does not stay.
        /// </summary>
        private void tabDbLoc_Enter(object sender, EventArgs e)
        {
            isDatabaseLocationTabShown = true;
            txtDatabaseLocation.Text = G.Cfg.DataPth;
        }

        /// <summary>
        /// The entered folder gets a trailing separator before it is compared, so "D:\Data" and
        /// "D:\Data\" count as the same. A different path is saved only if it passes
        /// checkIfGoodFolderPath and the user answers Yes. DataPth and SqlDbPth are then set
        /// together and DataPath is saved. The shown-flag is cleared in every case.
        /// </summary>
        private void tabDbLoc_Leave(object sender, EventArgs e)
        {
            string newdbpath = NgUtils.IncludeTrailingPathDelimiter(txtDatabaseLocation.Text);
            if (G.Cfg.DataPth != newdbpath)
            {
                if (checkIfGoodFolderPath(newdbpath, G.Cfg.DataPth))
                {
                    string c = "Change Database path?";
                    try
                    {
                        c = G.Cfg.Agent.nduProductName + " - " + c;
                    }
                    catch { }

                    if (NorMsgBoxEx.Show(ParentForm, "The Database folder path has been changed. Do you wish to save this change?", c, MessageBoxButtons.YesNo, MessageBoxExIcon.Question, true) == DialogResult.Yes)
                    {
                        G.Cfg.DataPth = newdbpath;
                        G.Cfg.SqlDbPth = newdbpath;
                        NduRegFuncs.WriteNduTradApps("DataPath", G.Cfg.DataPth);
                    }
                }
            }
            isDatabaseLocationTabShown = false;
        }

        // added based on recommendations from https://learn.microsoft.com/en-us/dotnet/standard/io/file-path-formats?redirectedfrom=MSDN#dos-paths
        // path securty warning: https://learn.microsoft.com/en-us/dotnet/standard/security/vulnerabilities-path
        private bool checkIfGoodFolderPath(string chosenpath, string origpath)
        {
            string c = "Change to Settings was not saved";
            try
            {
                c = G.Cfg.Agent.nduProductName + " - " + c;
            }
            catch { }

            string resultpath = "";
            //check 1 - validity
            if (!TryGetFullPath(chosenpath, out resultpath) || resultpath != chosenpath || !Path.IsPathRooted(chosenpath))
            {
                NorMsgBoxEx.Show(ParentForm, "A change to the Database Location was not saved because the entered path was invalid!", c, MessageBoxButtons.OK, MessageBoxExIcon.Exclamation, true);
                return false;
            }
            else if (!Directory.Exists(chosenpath))
            {
                NorMsgBoxEx.Show(ParentForm, "A change to the Database Location was not saved because the specified folder does not exist!", c, MessageBoxButtons.OK, MessageBoxExIcon.Exclamation, true);
                return false;
            }
            else if (IsUnderSpecialFolder(chosenpath, Environment.SpecialFolder.ProgramFiles) ||
                IsUnderSpecialFolder(chosenpath, Environment.SpecialFolder.ProgramFilesX86) ||
                IsUnderSpecialFolder(chosenpath, Environment.SpecialFolder.Programs))
            {
                NorMsgBoxEx.Show(ParentForm, "A change to the Database Location was not saved because the specified location was under \"Program Files\"!", c, MessageBoxButtons.OK, MessageBoxExIcon.Exclamation, true);
                return false;
            }
            else if (Path.GetPathRoot(chosenpath) == chosenpath)
            { 
                NorMsgBoxEx.Show(ParentForm, "A change to the Database Location was not saved because the specified location was a Root drive folder!", c, MessageBoxButtons.OK, MessageBoxExIcon.Exclamation, true);
                return false;
            }

            else if (pathContainsCloudDriveName(chosenpath))
            {
                if (NorMsgBoxEx.Show(ParentForm, "Warning!\n\nThe selected database installation path appears to be for a cloud storage drive. Such an installation is allowed but (strongly) advised against.\n\nClick O.K. to proceed only if you accept that the installation may be problematic. Otherwise, click Cancel to select a local machine path.", c, MessageBoxButtons.OKCancel, MessageBoxExIcon.Exclamation, true) == DialogResult.Cancel)
                {
                    return false;
                }
            }
            else if (GetPathDriveType(chosenpath) == DriveType.Network)
            {
                if (NorMsgBoxEx.Show(ParentForm, "Warning!\n\nThe selected database installation path appears to be for a network drive. Such an installation is allowed but (strongly) advised against.\n\nClick O.K. to proceed only if you accept that the installation may be problematic. Otherwise, click Cancel to select a local machine path.", c, MessageBoxButtons.OKCancel, MessageBoxExIcon.Exclamation, true) == DialogResult.Cancel)
                {
                    return false;
                }
            }
            else if (chosenpath.StartsWith(@"\")) //must be after network check because does this test mean a UNC or a physical access mapped drive
            {
                //network storage e.g. \\machinename\folder is not a good install folder - but sending a log to support shows many levels of user, 1. the alvolix download process, 2. the NDU application, so block this and default back to the original folder
                NorMsgBoxEx.Show(ParentForm, "Network storage/UNC Paths are not supported as a Database Location.  Retaining original path of " + G.Cfg.DataPth, c, MessageBoxButtons.OK, MessageBoxExIcon.Exclamation, true);
                return false;
            }

            return true;
        }

        /// <summary>A folder this system doesn't have (Mono gives "" for Program Files) holds no path.</summary>
        private static bool IsUnderSpecialFolder(string path, Environment.SpecialFolder folder)
        {
            // The comparison is a plain lowercase prefix test. For example, with the folder
            // "C:\Program Files", the path "c:\program files (x86)\x\" also counts as inside it.
            string folderPath = Environment.GetFolderPath(folder);
            return folderPath != "" && path.ToLower().StartsWith(folderPath.ToLower());
        }

        /// <summary>
        /// A path starting with "\\" is treated as Network without querying any drive. Otherwise
        /// the first drive from GetDrives whose name, such as "C:\", is a case-insensitive prefix
        /// decides the type, and a path that matches no drive gives Unknown.
        /// </summary>
        private static DriveType GetPathDriveType(string path)
        {
            if (path.StartsWith(@"\\"))
            {
                return DriveType.Network;
            }

            DriveInfo drive = null;
            foreach (var d in DriveInfo.GetDrives())
            {
                if (path.StartsWith(d.Name, StringComparison.OrdinalIgnoreCase))
                {
                    drive = d;
                    break;
                }
            }

            if (drive == null)
            {
                return DriveType.Unknown;
            }

            return drive.DriveType;
        }

        /// <summary>
        /// A case-insensitive substring test for four fixed folder names. A match anywhere counts,
        /// including a deeper folder or a longer name that contains one of them, so
        /// "D:\Users\x\&lt;cloud name&gt; backup\" returns true.
        /// </summary>
        private bool pathContainsCloudDriveName(string chosenpath)
        {
            if (chosenpath.ToLower().Contains("google drive") ||
                chosenpath.ToLower().Contains("onedrive") ||
                chosenpath.ToLower().Contains("dropbox") ||
                chosenpath.ToLower().Contains("googledrive"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only reports whether the path can be expanded; the expanded form is thrown away.
        /// </summary>
        public static bool IsValidPath(string path)
        {
            string result;
            return TryGetFullPath(path, out result);
        }

        /// <summary>
        /// Null, empty or whitespace input returns false at once. Only the four listed exception
        /// types are turned into false; any other exception from GetFullPath reaches the caller. On
        /// failure the result stays an empty string.
        /// </summary>
        public static bool TryGetFullPath(string path, out string result)
        {
            result = string.Empty;
            if (string.IsNullOrWhiteSpace(path))
                return false;

            bool status = false;

            try
            {
                result = System.IO.Path.GetFullPath(path);
                status = true;
            }
            catch (ArgumentException) { }
            catch (System.Security.SecurityException) { }
            catch (NotSupportedException) { }
            catch (PathTooLongException) { }

            return status;
        }

        /// <summary>
        /// The dialog starts at the current data path. A chosen folder gets a trailing separator
        /// and is checked, but it only fills the text box. The real save happens later in
        /// tabDbLoc_Leave, which checks it again and asks for confirmation.
        /// </summary>
        private void btnBrowseToNewDBFolder_Click(object sender, EventArgs e)
        {
            folderBrowserDialogGeneral.RootFolder = Environment.SpecialFolder.MyComputer;
            folderBrowserDialogGeneral.SelectedPath = G.Cfg.DataPth;
            folderBrowserDialogGeneral.Description = "Browse to the root folder of the new database path";
            if (folderBrowserDialogGeneral.ShowDialog() == DialogResult.OK)
            {
                string path = folderBrowserDialogGeneral.SelectedPath;
                // Adding the separator first keeps the GetFullPath comparison in
                // checkIfGoodFolderPath matching, because a full path that ends in a separator
                // keeps it.
                path = NgUtils.IncludeTrailingPathDelimiter(path);

                if (checkIfGoodFolderPath(path, G.Cfg.DataPth))
                {
                    this.txtDatabaseLocation.Text = path;
                }
            }
        }

        /// <summary>
        /// Lays out a grid of pictures tagged by row and column, with two rows and up to four
        /// columns, below the title and message labels, and centres each picture's caption label
        /// under it. Every Tag on these labels and pictures is cast to string, so a non-string Tag
        /// would throw.
        /// </summary>
        private void position_SettingsControls(Panel onControl, int numCols)
        {
            //find the top of the setings controls
            this.SuspendLayout();
            onControl.Invalidate();

            int iNON_FIXED_Height_TITLE = 0;
            int iNON_FIXED_Height_MESSAGE = 0;

            // Finds the heights of the labels tagged TITLE and MESSAGE and stops once both are
            // non-zero. A missing label counts as zero height.
            for (int i = 0; i < onControl.Controls.Count; i++)
            {

                if (onControl.Controls[i] is LabelControl)
                {
                    LabelControl gl = (LabelControl)onControl.Controls[i];

                    if (gl.Tag != null && (string)gl.Tag == "TITLE")
                        iNON_FIXED_Height_TITLE = gl.Height;

                    else if (gl.Tag != null && (string)gl.Tag == "MESSAGE")
                        iNON_FIXED_Height_MESSAGE = gl.Height;

                    if (iNON_FIXED_Height_TITLE != 0 && iNON_FIXED_Height_MESSAGE != 0)
                        break;
                }

            }


            int iNON_FIXED_Height = iNON_FIXED_Height_MESSAGE + iNON_FIXED_Height_TITLE;
            int availHeight = onControl.Size.Height - iNON_FIXED_Height;
            int availWidth = onControl.Size.Width;
            // Worked example: a panel 600 high with labels of 30 and 50 leaves 520, so the row gap
            // is (520-128)/3 = 130. Row 1 then sits at 80+130 = 210 and row 2 at 80+260+64 = 404.
            // For width 800 and 4 columns the gap is (800-256)/5 = 108, giving lefts of 108, 280,
            // 452 and 624.
            int rowHeightSplitter = (availHeight - 128) / 3;
            int colWidthSplitter = (availWidth - (numCols * 64)) / (numCols + 1);

            for (int i = 0; i < onControl.Controls.Count; i++)
            {
                if (onControl.Controls[i] is PictureBox)
                {
                    PictureBox pic = (PictureBox)onControl.Controls[i];
                    if (pic.Tag != null)
                    {
                        string IDtag = (string)pic.Tag;

                        // The first character of the tag picks the row and the last picks the
                        // column. A tag starting with "2" and ending with "3" goes to row 2,
                        // column 3, and a picture whose tag matches neither row keeps its current
                        // top.
                        if (IDtag.StartsWith("1"))
                            pic.Top = iNON_FIXED_Height + rowHeightSplitter;
                        else if (IDtag.StartsWith("2"))
                            pic.Top = iNON_FIXED_Height + rowHeightSplitter * 2 + 64;

                        if (IDtag.EndsWith("1"))
                            pic.Left = colWidthSplitter;
                        if (IDtag.EndsWith("2"))
                            pic.Left = colWidthSplitter * 2 + 64;
                        if (IDtag.EndsWith("3"))
                            pic.Left = colWidthSplitter * 3 + 128;
                        if (IDtag.EndsWith("4"))
                            pic.Left = colWidthSplitter * 4 + 192;

                        // The caption is the label whose Tag matches the picture's Tag. It is
                        // placed 69 below the picture's top and centred on a 64-wide slot; for
                        // example, a picture at left 280 with a 100-wide label puts the label at
                        // 280+32-50 = 262.
                        for (int i2 = 0; i2 < onControl.Controls.Count; i2++)
                        {
                            if (onControl.Controls[i2] is LabelControl)
                            {
                                LabelControl lb = (LabelControl)onControl.Controls[i2];
                                if (lb.Tag != null && lb.Tag == pic.Tag)
                                {
                                    lb.Top = pic.Top + 64 + 5;
                                    lb.Left = pic.Left + 32 - lb.Width / 2;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// The same layout as position_SettingsControls, but with a third row and the row gap
        /// spread over six parts instead of three.
        /// </summary>
        private void position_SettingsControls3Rows4Cols(Panel onControl)
        {
            int Cols = 4;
            int Rows = 3;

            //find the top of the setings controls
            this.SuspendLayout();
            onControl.Invalidate();

            int iNON_FIXED_Height_TITLE = 0;
            int iNON_FIXED_Height_MESSAGE = 0;

            for (int i = 0; i < onControl.Controls.Count; i++)
            {

                if (onControl.Controls[i] is LabelControl)
                {
                    LabelControl gl = (LabelControl)onControl.Controls[i];

                    if (gl.Tag != null && (string)gl.Tag == "TITLE")
                        iNON_FIXED_Height_TITLE = gl.Height;

                    else if (gl.Tag != null && (string)gl.Tag == "MESSAGE")
                        iNON_FIXED_Height_MESSAGE = gl.Height;

                    if (iNON_FIXED_Height_TITLE != 0 && iNON_FIXED_Height_MESSAGE != 0)
                        break;
                }

            }


            int iNON_FIXED_Height = iNON_FIXED_Height_MESSAGE + iNON_FIXED_Height_TITLE;
            int availHeight = onControl.Size.Height - iNON_FIXED_Height;
            int availWidth = onControl.Size.Width;
            // Worked example: with 520 available the gap is (520-128)/6 = 65. With 80 of labels
            // above, rows sit at 145, 274 and 403.
            int rowHeightSplitter = (availHeight - (Rows - 1) * 64) / (Rows + 3);
            int colWidthSplitter = (availWidth - (Cols * 64)) / (Cols + 1);

            for (int i = 0; i < onControl.Controls.Count; i++)
            {
                if (onControl.Controls[i] is PictureBox)
                {
                    PictureBox pic = (PictureBox)onControl.Controls[i];
                    if (pic.Tag != null)
                    {
                        string IDtag = (string)pic.Tag;

                        if (IDtag.StartsWith("1"))
                            pic.Top = iNON_FIXED_Height + rowHeightSplitter;
                        else if (IDtag.StartsWith("2"))
                            pic.Top = iNON_FIXED_Height + rowHeightSplitter * 2 + 64;
                        else if (IDtag.StartsWith("3"))
                            pic.Top = iNON_FIXED_Height + rowHeightSplitter * 3 + 128;

                        if (IDtag.EndsWith("1"))
                            pic.Left = colWidthSplitter;
                        if (IDtag.EndsWith("2"))
                            pic.Left = colWidthSplitter * 2 + 64;
                        if (IDtag.EndsWith("3"))
                            pic.Left = colWidthSplitter * 3 + 128;
                        if (IDtag.EndsWith("4"))
                            pic.Left = colWidthSplitter * 4 + 192;

                        for (int i2 = 0; i2 < onControl.Controls.Count; i2++)
                        {
                            if (onControl.Controls[i2] is LabelControl)
                            {
                                LabelControl lb = (LabelControl)onControl.Controls[i2];
                                if (lb.Tag != null && lb.Tag == pic.Tag)
                                {
                                    lb.Top = pic.Top + 64 + 5;
                                    lb.Left = pic.Left + 32 - lb.Width / 2;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// Each resize lays the panel out again: main settings use four columns, the information
        /// panel three, the tools panel two, and the integration panel the three-row grid.
        /// </summary>
        private void pageSettingMain_SizeChanged(object sender, EventArgs e)
        {
            position_SettingsControls(panelFIX_SETT, 4);
        }

        private void pageOtherDatabases_SizeChanged(object sender, EventArgs e)
        {
            position_SettingsControls3Rows4Cols(panelFIX_INTEGRATION);
        }

        private void pageInformation_SizeChanged(object sender, EventArgs e)
        {
            position_SettingsControls(panelFIX_INFO, 3);
        }

        /// <summary>
        /// The first related-database page refreshes on resize, and pages four to eight refresh on
        /// entry. Each passes its page number, and none does anything unless
        /// allowThirdPartyAssemblies returns true.
        /// </summary>
        private void pageSubRelatedDB1_Resize(object sender, EventArgs e)
        {
            if (allowThirdPartyAssemblies())
                __UPDATETHIRDPARTYGUI(1);
        }

        private void pageSubRelatedDB4_Enter(object sender, EventArgs e)
        {
            if (allowThirdPartyAssemblies())
                __UPDATETHIRDPARTYGUI(4);
        }

        private void pageSubRelatedDB5_Enter(object sender, EventArgs e)
        {
            if (allowThirdPartyAssemblies())
                __UPDATETHIRDPARTYGUI(5);

        }

        private void pageSubRelatedDB6_Enter(object sender, EventArgs e)
        {
            if (allowThirdPartyAssemblies())
                __UPDATETHIRDPARTYGUI(6);

        }

        private void pageSubRelatedDB7_Enter(object sender, EventArgs e)
        {
            if (allowThirdPartyAssemblies())
                __UPDATETHIRDPARTYGUI(7);

        }

        private void pageSubRelatedDB8_Enter(object sender, EventArgs e)
        {
            if (allowThirdPartyAssemblies())
                __UPDATETHIRDPARTYGUI(8);
        }

        /// <summary>
        /// The subscription grid is rebuilt on every entry, so it reflects the current state each
        /// time the page is shown.
        /// </summary>
        private void pageSubs_Enter(object sender, EventArgs e)
        {
            this.UpdateSubscriptionGrid();
        }

        private void labelControl8_Click(object sender, EventArgs e)
        {

            // For agent IDs 33 and 41 this link does nothing, so those agents never reach the
            // subscription page from here.
            if (G.Cfg.AgentID == 33 || G.Cfg.AgentID == 41)
                return;

            ShowSubTab(SubTab.InformationSubscription, ThirdPartySources.None);
            SelectTab(tabInformation);
            this.tabControlMain.SelectedTab = pageSubs;
        }

        private void labelControl10_Click(object sender, EventArgs e)
        {
            // If no handler can open the order page, the user gets the address in a message box to
            // open by hand.
            try
            {
                Process.Start("https://ellarel.example/orderform.php");
            }
            catch
            {
                string c = "Web browser not found";
                try
                {
                    c = G.Cfg.Agent.nduProductName + " - " + c;
                }
                catch
                { }

                NorMsgBoxEx.Show(this, "Could not find your web browser! Please open it and browse manually to https://ellarel.example/orderform.php for subscription options", c, MessageBoxButtons.OK, MessageBoxExIcon.Critical);
            }
        }

        private void labelControl14_Click(object sender, EventArgs e)
        {
            ShowSubTab(SubTab.InformationEditions, ThirdPartySources.None);
            SelectTab(tabInformation);
            this.tabControlMain.SelectedTab = pageEditions;

        }

        /// <summary>
        /// Same styling step as for the subscriber panel, applied once the system-info document is
        /// complete.
        /// </summary>
        private void htmlSystemInfo_ReadyStateChanged(object sender, ReadyStateChangedEventArgs e)
        {

            if (sender is HtmlEditor && (e.ReadyState == "complete"))
            {
                //set the font and font size
                (sender as HtmlEditor).HtmlDocument2.CreateStyleSheet("", 0).SetCssText("body {font-family: Tahoma; font-size: 8.25pt} td {font-family: Tahoma; font-size: 8.25pt} ");
            }

        }

        /// <summary>
        /// Starts the viewer only if its executable is in the application folder. It passes the
        /// database that is both selected and valid and sits highest in the grid's current sort
        /// order. With no such row the viewer starts with no arguments.
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            string c = System.AppDomain.CurrentDomain.BaseDirectory + "NDViewer.exe";     // NDU always runs in the programe directory
            if (File.Exists(c))
            {

                string databasetoview = "";
                // Starting at RowCount means the first qualifying row visible in the view wins,
                // and a later row replaces it only if it sorts higher. A row missing from the view
                // gets RowCount back and is never chosen.
                int selectedviewrow = gridControlDatabases.DefaultView.RowCount;
                foreach (DataRow dr in dataDB.Rows)
                {
                    // These casts expect real booleans; a DBNull in any of these columns would
                    // throw.
                    bool isselected = (bool)dr["selected"];
                    bool isvaliddb = (bool)dr["isvaliddb"];
                    bool isactive = (bool)dr["isactive"];

                    if (isselected && isvaliddb)
                    {
                        var idx = findSortedRowIndexForDatabaseGrid(dr);
                        if (idx < selectedviewrow)
                        {
                            selectedviewrow = idx;
                            string databasenamea = (string)dr["originalname"];
                            string databasenameb = (string)dr["database"];
                            // The "price_" prefix is removed from the stored name. When the
                            // display name ends in "Delisted", "au" becomes "asxdelisted" and any
                            // other name just gets "delisted" added. For example, "price_nz" shown
                            // as "NZ Delisted" becomes "nzdelisted".
                            databasetoview = databasenamea.Replace("price_", "");
                            if (databasenameb.EndsWith("Delisted"))
                            {
                                if (databasetoview == "au")
                                    databasetoview = "asxdelisted";
                                else
                                    databasetoview = databasetoview + "delisted";
                            }
                        }
                    }
                }

                string args = "";
                if (databasetoview != "")
                    args = "database " + "\"" + databasetoview + "\"";
                Process.Start(c, args);
            }
        }

        /// <summary>
        /// Scans the view's rows in display order and returns the position of the first one whose
        /// originalname matches. If none matches it returns RowCount, which callers treat as "not
        /// shown".
        /// </summary>
        private int findSortedRowIndexForDatabaseGrid(DataRow row)
        {
            for (int i = 0; i < gridControlDatabases.DefaultView.RowCount; i++)
            {
                if (((DataRowView)gridControlDatabases.DefaultView.GetRow(i)).Row["originalname"] == row["originalname"])
                {
                    return i;
                }
            }
            return gridControlDatabases.DefaultView.RowCount;
        }

        /// <summary>
        /// Centres the pause button in the space between the download button's right edge and the
        /// cleanup button. For example, download at 10 with width 100 and cleanup at 310 leave 200;
        /// taking away a pause width of 80 and halving gives 60, so pause sits at 170 with 60 on
        /// each side.
        /// </summary>
        private void panelFIX_DB_Resize(object sender, EventArgs e)
        {
            int gap = btnCleanupDatabase.Left - (btnDBDownload.Left + btnDBDownload.Width);
            gap -= btnDBPause.Width;
            gap /= 2;
            btnDBPause.Left = btnDBDownload.Left + btnDBDownload.Width + gap;
        }

        /// <summary>
        /// SelectMainTab runs first, unlike the settings links, and then the tools tab and page are
        /// selected.
        /// </summary>
        private void lblTools_Click(object sender, EventArgs e)
        {
            SelectMainTab();
            SelectTab(tabTools);
            this.tabControlMain.SelectedTab = pageTools;
        }

        private void panelToolsWindow_SizeChanged(object sender, EventArgs e)
        {
            position_SettingsControls(panelFIX_TOOLS, 2);
        }

        /// <summary>
        /// Unlike btnView_Click, this starts the viewer with an empty argument string, so no
        /// database is chosen for it.
        /// </summary>
        private void pictureBoxViewData_Click(object sender, EventArgs e)
        {
            string ndviewpath = AppDomain.CurrentDomain.BaseDirectory + "NDViewer.exe";     // NDU always runs in the programe directory
            if (File.Exists(ndviewpath))
            {
                System.Diagnostics.Process.Start(ndviewpath, "");
            }
        }

    }
}
