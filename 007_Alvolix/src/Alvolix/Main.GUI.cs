/*
 * Handles events for the main window: it keeps export task files in step with watchlist deletes
 * and renames, and manages the database grid (select, pause, delete, re-download). It also writes
 * settings to the registry through NduRegFuncs, moves work from other threads onto the UI thread,
 * and switches between tabs. The database actions all read the shared dataDB table, using its
 * "selected", "isvaliddb", "isactive", "dbstate", "originalname" and "database" columns, together
 * with the global G.Cfg configuration. After they change databases, the handlers call
 * UpdateDatabaseGrid, then DoDetermineNextUpdateTime (when it is set), then UpdateStatusLabels, so
 * the grid, the next-update time and the status labels agree. Export tasks are read from "*.ntf"
 * files under DataPth\Configuration\Export Tasks. For each task there, a load failure just skips
 * that file.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;
using EllaRel.DataAccess;
using CalriNex;
using Alvolix;
using Alvolix.Exporter;
using Alvolix.Forms;
using Alvolix.Utils;
using Alvolix.Utils.MessageBoxExLib;
using EllaRel.WatchListLibrary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;
using Alvolix.distribute.Forms;
using EllaRel.DataAccess;
using EllaRel.WatchListLibrary;
using System.ServiceProcess;
using System.Management;



using Alvolix.Exporter;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Logging;

using System.Runtime.Remoting.Contexts;
using System.Security.Cryptography;
using static EllaRel.WatchListLibrary.WatchlistLibraryUserControl;

namespace Alvolix
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Handles a delete request raised by the watchlist control. When the export-task path
        /// runs, the handler itself must finish the request by calling either
        /// DeleteSelectedWatchlists or AbortDeleteSelectedWatchlists on the control.
        /// </summary>
        private void Uc_OnClickWatchlistDelete(object sender, List<string> selectedWatchlistsToDelete)
        {
            if (sender is WatchlistLibraryUserControl)
            {
                // The standard confirmation dialog inside the control is used when a watchlist is
                // a Alvolix list or part of a combined list. The export-task check below runs
                // only when neither applies.
                bool showStandardStateDbMessage = (sender as WatchlistLibraryUserControl).CheckIfWLBeingDeletedIsAAlvolixWL(selectedWatchlistsToDelete);
                if (!showStandardStateDbMessage)
                    showStandardStateDbMessage = (sender as WatchlistLibraryUserControl).CheckIfWLBeingDeletedAreInACombined(selectedWatchlistsToDelete);

                // Check to see if watchlist being deleted is part of a task.
                if (!showStandardStateDbMessage)
                {
                    // Each match found below adds a line to this message, so the warning lists
                    // every watchlist/task pair it found.
                    string message = "Warning! You have elected to delete at least one Watchlist that is part of an Export Task:";
                    string msgCaption = "Confirm Delete Watchlist(s)";
                    // Only the top folder is searched. Task files in subfolders are not checked.
                    string[] existingTasks = Directory.GetFiles(Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks"), "*.ntf", SearchOption.TopDirectoryOnly);
                    AlvolixTaskExporter exportEngine = new AlvolixTaskExporter(G.Cfg.DataPth);

                    List<AlvolixTaskClass> listTasks = new List<AlvolixTaskClass>();
                    try
                    {
                        foreach (string filename in existingTasks)
                        {
                            AlvolixTaskClass temp;
                            if (exportEngine.LoadTaskFromFile(filename, out temp) == ExportOperationResult.Success)
                                listTasks.Add(temp);
                        }
                    }
                    catch (Exception exe)
                    {
                        G.Cfg.AddLogLine("Could not collect a list of Export tasks when user is trying to delete watchlists");
                        G.Cfg.AddLogLine(exe.ToString());
                        // If reading the tasks throws, the error is logged and the handler leaves
                        // without asking the user anything.
                        return;
                    }

                    // Counts watchlist/task pairs, not distinct watchlists. For example, one
                    // watchlist used by two tasks gives 2.
                    int numBad = 0;
                    foreach (string watchlist in selectedWatchlistsToDelete)
                    {
                        foreach (AlvolixTaskClass task in listTasks)
                        {
                            if (task.WatchlistNameList != null)
                            {
                                if (task.WatchlistNameList.Count > 0)
                                {
                                    foreach (string taskwatchlist in task.WatchlistNameList)
                                    {
                                        // Names are compared without case, so "Tech" matches
                                        // "TECH". The break stops after the first match inside one
                                        // task, so a task lists a watchlist at most once.
                                        if (taskwatchlist.ToLower() == watchlist.ToLower())
                                        {
                                            message += "\nWatchlist with name \"" + watchlist + "\" is in Export Task \"" + task.Name + "\"";
                                            numBad++;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Any match shows the warning with its list of tasks. With no matches, a plain
                    // confirmation is shown instead. Both paths end in either delete or abort.
                    if (numBad > 0)
                    {
                        message += "\n\nAre you sure that you wish to proceed with the Delete?";
                        DialogResult dia = MessageBox.Show(message, msgCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dia == DialogResult.Yes)
                            (sender as WatchlistLibraryUserControl).DeleteSelectedWatchlists();
                        else
                            (sender as WatchlistLibraryUserControl).AbortDeleteSelectedWatchlists();
                    }
                    else if (numBad == 0)
                    {
                        message = "Are you sure you wish to delete the selected Watchlist(s)?";
                        msgCaption = "Confirm Delete Watchlist(s)";
                        DialogResult dia = MessageBox.Show(message, msgCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (dia == DialogResult.Yes)
                            (sender as WatchlistLibraryUserControl).DeleteSelectedWatchlists();
                        else
                            (sender as WatchlistLibraryUserControl).AbortDeleteSelectedWatchlists();
                    }
                }
            }
        }

        /// <summary>
        /// Renames a watchlist inside every export task file that refers to it, so tasks keep
        /// pointing at the renamed list.
        /// </summary>
        private void Uc_OnClickWatchlistRename(string oldName, string newName)
        {
            string[] existingTasks = Directory.GetFiles(Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks"), "*.ntf", SearchOption.TopDirectoryOnly);
            AlvolixTaskExporter exportEngine = new AlvolixTaskExporter(G.Cfg.DataPth);

            try
            {
                foreach (string filename in existingTasks)
                {
                    AlvolixTaskClass temp;
                    if (exportEngine.LoadTaskFromFile(filename, out temp) == ExportOperationResult.Success)
                    {
                        if (temp.WatchlistNameList != null)
                        {
                            if (temp.WatchlistNameList.Count > 0)
                            {
                                for (int loopCounter = 0; loopCounter < temp.WatchlistNameList.Count; loopCounter++)
                                {
                                    // The match ignores case. Only the first matching entry in
                                    // each task is replaced. The task is saved right away, and the
                                    // break moves on to the next file.
                                    if (temp.WatchlistNameList[loopCounter].ToLower() == oldName.ToLower())
                                    {
                                        temp.WatchlistNameList[loopCounter] = newName;
                                        // The exporter saves whatever task is held in its Task
                                        // property, so each changed task is assigned there before
                                        // SaveCurrentTaskToFile is called.
                                        exportEngine.Task = temp;
                                        exportEngine.SaveCurrentTaskToFile();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exe)
            {
                G.Cfg.AddLogLine("Error updating watchlist name when user is trying to renaming watchlists");
                G.Cfg.AddLogLine(exe.ToString());
                return;
            }
        }

        /// <summary>
        /// Returns true and sets freespace from the first out value of GetDiskFreeSpaceEx. The
        /// other two totals are thrown away. On failure it returns false and freespace stays 0.
        /// </summary>
        public static bool DriveFreeBytes(string folderName, out ulong freespace)
        {
            freespace = 0;
            // A null or empty folder throws before any disk call is made.
            if (string.IsNullOrEmpty(folderName))
            {
                throw new ArgumentNullException("folderName");
            }
            // A trailing backslash is added when missing, so "C:\Data" becomes "C:\Data\".
            if (!folderName.EndsWith("\\"))
            {
                folderName += '\\';
            }
            ulong freeBytesAvailable = 0;
            ulong totalNumberOfBytes = 0;
            ulong totalNumberOfFreeBytes = 0;
            if (GetDiskFreeSpaceEx(folderName, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes))
            {
                freespace = freeBytesAvailable;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the database folder. The user picks a path, confirms, and the files are moved. The
        /// new path is then saved and the program closes so it restarts on the new location.
        /// </summary>
        private void btnBrowseForDB_Click(object sender, EventArgs e)
        {
            string NDUDBPath = G.Cfg.DataPth;
            FormBrowseForDB FRdata = new FormBrowseForDB(false);
            FRdata.Text = G.Cfg.Agent.nduProductName;
            // A minimized or maximized window is restored and brought forward before the modal
            // dialog, so the dialog opens over a visible owner.
            if (this.WindowState != FormWindowState.Normal)
            {
                this.WindowState = FormWindowState.Normal;
                this.BringToFront();
            }

            if (FRdata.ShowDialog(this) != DialogResult.Cancel)
            {
                // Choosing the current path again does nothing.
                if (G.Cfg.DataPth != FRdata.ResultPath)
                {
                    string caption = "Moving database";
                    // The product name comes from the agent. If reading it throws, the caption
                    // stays plain "Moving database".
                    try
                    {
                        caption += " (" + G.Cfg.Agent.nduProductName + ")";
                    }
                    catch
                    {
                    }

                    if (NorMsgBoxEx.Show("Are you sure you wish to move your database from : \n\n" + G.Cfg.DataPth + "\nto\n" + FRdata.ResultPath, caption, MessageBoxButtons.YesNo, MessageBoxExIcon.Question) == DialogResult.Yes)
                    {
                        FormSimpleNogateFileMove SNFM = new FormSimpleNogateFileMove(FRdata.ResultPath);
                        // Settings change only after the move dialog returns OK. A cancelled or
                        // failed move leaves the old path in use.
                        if (SNFM.ShowDialog(this) == DialogResult.OK)
                        {
                            NduGlobals.RequireRestart += 1;
                            // The in-memory path is updated first and then written to the
                            // registry, along with the program path and the command line to use on
                            // the next start.
                            G.Cfg.DataPth = FRdata.ResultPath;
                            NduRegFuncs.WriteNduTradApps("DataPath", G.Cfg.DataPth);
                            NduRegFuncs.WriteNduTradApps("Path", Application.ExecutablePath);
                            NduRegFuncs.WriteNduTradApps("CommandLine", "ONUPGRADE=MAXIMISED");

                            string caption2 = "Restarting";
                            try
                            {
                                caption2 = G.Cfg.Agent.nduProductName + " - " + caption2;
                            }
                            catch
                            {
                            }
                            // The notice closes by itself after 5000 ms and counts as OK, so the
                            // program closes even if nobody is at the screen.
                            NorMsgBoxEx.Show("The program needs to restart to access the new database folders", caption2, MessageBoxButtons.OK, MessageBoxExIcon.Exclamation, 5000, TimeoutResult.OK, true);
                            ForceProgramClose();
                        }
                    }

                }
            }
        }

        private void picCustomFolders_Click(object sender, EventArgs e)
        {
            FormCustomFolders FCF = new FormCustomFolders();
            if (this.WindowState != FormWindowState.Normal)
            {
                this.WindowState = FormWindowState.Normal;
                this.BringToFront();
            }
            FCF.ShowDialog(this);

        }

        private void pageTools_Enter(object sender, EventArgs e)
        {
            SetupToolsTabIconVisibilityState();
        }

        private void pageHolidays_Leave(object sender, EventArgs e)
        {
            // The grid layout is saved under a per-flavor registry key each time the page is left.
            gridViewHolidays.SaveLayoutToRegistry(@"HKEY_CURRENT_USER\Software\NDU\" + GlobalProcs.NduFlavorName + @"\HolidayLayout\");
        }

        private void pageEditions_Leave(object sender, EventArgs e)
        {
            // Same as the holiday layout: each flavor has its own registry key for the editions
            // grid layout.
            gridViewEditionInfo.SaveLayoutToRegistry(@"HKEY_CURRENT_USER\Software\NDU\" + GlobalProcs.NduFlavorName + @"\EditionsLayout\");
        }

        private void rdoShowWindowType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped during startup, so loading the saved value into the control does not write
            // it back.
            if (inStartup) return;
            // Stores 1 when chkShowProgramAfterLoading is checked and 0 otherwise. The value is
            // taken from that checkbox, not from the radio group that raised the event.
            int ws = 0;
            if (!this.chkShowProgramAfterLoading.Checked)
                ws = 0;
            else
                ws = 1;
            NduRegFuncs.WriteNduTradApps("ShowWindowTypeOnStartup", ws);
        }

        private void btnResetMiniTrayWindow_Click(object sender, EventArgs e)
        {
            // Both saved coordinates are set to "none" rather than a number, which marks the mini
            // tray position as unset.
            NduRegFuncs.WriteNduTradApps("MiniTrayTop", "none");
            NduRegFuncs.WriteNduTradApps("MiniTrayLeft", "none");
        }

        private void mnuItemDisableDB_Click(object sender, EventArgs e)
        {
            pauseSelectedDatabase();
        }

        private void mnuDatabase_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Assumes these columns hold non-null booleans. An empty grid or no focused row makes
            // dataRow null here, which disables the row-specific items.
            DataRow dataRow = this.gridViewDBInfo.GetDataRow(this.gridViewDBInfo.FocusedRowHandle);
            // A focused row that is not a valid database disables the pause and re-download items.
            // The item text is changed only for valid rows.
            bool isvaliddb = dataRow != null && (bool)dataRow["isvaliddb"];
            bool isactive = dataRow != null && (bool)dataRow["isactive"];

            if (isvaliddb)
            {
                mnuItemDisableDB.Enabled = true;
                mnuItemRedownload.Enabled = true;

                if (isactive)
                    mnuItemDisableDB.Text = "Disable updates for this database";
                else
                    mnuItemDisableDB.Text = "Enable updates for this database";
            }
            else
            {
                mnuItemDisableDB.Enabled = false;
                mnuItemRedownload.Enabled = false;
            }

            // Both items start disabled. Any selected row enables "Unselect all", and any
            // unselected row enables "Select all". An empty table leaves both disabled.
            mnuSelectAll.Enabled = false;
            mnuUnselectAll.Enabled = false;

            foreach (DataRow row in dataDB.Rows)
            {
                if ((bool)row["selected"])
                    mnuUnselectAll.Enabled = true;
                else
                    mnuSelectAll.Enabled = true;
            }

        }

        /// <summary>
        /// Deletes the focused database's files and downloads them again, after a confirmation. An
        /// invalid database does nothing.
        /// </summary>
        private void mnuItemRedownload_Click(object sender, EventArgs e)
        {
            DataRow dataRow = this.gridViewDBInfo.GetDataRow(this.gridViewDBInfo.FocusedRowHandle);
            bool isvaliddb = (bool)dataRow["isvaliddb"];
            bool confirmRedownload = true;
            if (isvaliddb)
            {

                string dbname = (string)dataRow["database"];

                string caption = "Re-download " + dbname + "?";
                try
                {
                    caption = G.Cfg.Agent.nduProductName + " - " + caption;
                }
                catch { }

                if (NorMsgBoxEx.Show(this, "Are you sure you wish to delete and re-download " + dbname + " database?.\n\n(Please make sure all charting applications using the database are closed.)", caption, MessageBoxButtons.YesNo, MessageBoxExIcon.Stop) == DialogResult.No)
                    confirmRedownload = false;
            }
            else if (!isvaliddb)
                confirmRedownload = false;

            if (confirmRedownload)
            {
                //Call function that deleted the DB's file


                string dbName = dataRow["originalname"].ToString().Replace("price_", "").Replace("core_", "");

                // If the delete fails, the user is warned and no download starts.
                if (!CobraExtraTools.DeleteCompleteCobraDatabase(dbName))
                {
                    failedDeleteMessages("Database files appear to be locked or disk is corrupted.", dbName);
                    return;
                }

                DownloadMissingDatabases();
            }
        }

        // Pass in the following text:
        // database couldn't be deleted due to a reason.
        // Then ask if to continue.
        private bool failedDeleteMessages(string errmsg, string dbName)
        {
            string s2 = string.Format("DB Upgrade Failure: Could not delete {0} due to {1}", dbName, errmsg);
            bool bContinue = true;
            G.Cfg.AddLogLine(s2);
            string text = "For download of a selected database to proceed, the existing database files need to be deleted first.\nHowever, at least one database file was found to be locked.\n\nBefore trying the download again, close any applications that may be accessing the database (including NDU's Data Viewer).\nIf download continues to fail, re-boot your computer before trying again.";
            string caption2 = "Database(s) could not be replaced";
            try
            {
                caption2 = G.Cfg.Agent.nduProductName + " - " + caption2;
            }
            catch { }

            // Returns false only when the box returns something other than OK.
            if (NorMsgBoxEx.Show(text, caption2, MessageBoxButtons.OK, MessageBoxExIcon.Warning) != DialogResult.OK)
            {
                bContinue = false;
            }

            return bContinue;
        }

        /// <summary>
        /// Selects the main tab, then the integration tab, then the other-databases page, in that
        /// order, so the page ends up showing in its parent tab.
        /// </summary>
        private void tabRelatedDatabase_Click(object sender, EventArgs e)
        {
            SelectMainTab();
            SelectTab(tabIntegration);
            this.tabControlMain.SelectedTab = this.pageOtherDatabases;
        }

        internal void ToggleThirdPartySyncOn()
        {
            // Calls from a worker thread are run again on the UI thread through Invoke. Invoke
            // waits, so the changes are done before the call returns.
            if (this.InvokeRequired || btnSynchronize.InvokeRequired)
            {
                GenericEmptyHandler handler = new GenericEmptyHandler(ToggleThirdPartySyncOn);
                this.Invoke(handler);
                return;
            }

            btnSynchronize.ToolTip = "Synchronization is currently in progress";
            pbCurrent.ToolTip = "Synchronization is currently in progress";
            pbTotal.ToolTip = "Synchronization is currently in progress";
            btnUpdate.Enabled = false;
            groupUpdateProgress.Show();
            // The progress group is moved to the synchronize group's position, so it takes that
            // group's place on screen.
            groupUpdateProgress.Left = grpSynchronize.Left;
            groupUpdateProgress.Top = grpSynchronize.Top;
            lblUpdateNextUpdate.Hide();
            lblUpdateNextUpdateList.Hide();
            lblUpdateLastUpdateList.Hide();
            // Other controls are disabled first. The synchronize button is then renamed to "Cancel
            // Sync" and enabled, so it stays clickable whatever that bulk call set.
            setControlsEnableState(false);
            btnSynchronize.Text = "Cancel Sync";
            btnSynchronize.Enabled = true;
            ToggleThirdPartyItems(false);
        }

        internal void ToggleThirdPartyItems(bool visible)
        {
            // Checks all three labels for a cross-thread call and runs itself again on the UI
            // thread if needed.
            if (lblThirdDB.InvokeRequired || lblThirdDBList.InvokeRequired || lblThirdNewDataList.InvokeRequired)
            {
                GenericBoolHandler handler = new GenericBoolHandler(ToggleThirdPartyItems);
                this.Invoke(handler, new object[] { visible });
                return;
            }

            lblThirdDB.Visible = visible;
            lblThirdDBList.Visible = visible;
            lblThirdNewDataList.Visible = visible;
        }

        public void RefreshIconPanel1()
        {
            if (this.InvokeRequired || panelFIX_INTEGRATION.InvokeRequired)
            {
                GenericEmptyHandler handler = new GenericEmptyHandler(RefreshIconPanel1);
                this.Invoke(handler);
                return;
            }

            // The panel is laid out again only while its page is selected. Calls made while
            // another page is showing are ignored.
            if (this.tabControlMain.SelectedTab == this.pageOtherDatabases)
                position_SettingsControls3Rows4Cols(panelFIX_INTEGRATION);
        }

        public void RefreshIconPanel2()
        {
            if (this.InvokeRequired || panelFIX_SETT.InvokeRequired)
            {
                GenericEmptyHandler handler = new GenericEmptyHandler(RefreshIconPanel2);
                this.Invoke(handler);
                return;
            }

            // Only re-lays out the settings panel while the settings page is selected, passing 4
            // to the layout routine.
            if (this.tabControlMain.SelectedTab == this.pageSettingMain)
                position_SettingsControls(panelFIX_SETT, 4);
        }

        public void RefreshIconPanel3()
        {
            if (this.InvokeRequired || panelFIX_INFO.InvokeRequired)
            {
                GenericEmptyHandler handler = new GenericEmptyHandler(RefreshIconPanel3);
                this.Invoke(handler);
                return;
            }

            // Only re-lays out the information panel while that page is selected, passing 3 to the
            // layout routine.
            if (this.tabControlMain.SelectedTab == this.pageInformation)
                position_SettingsControls(panelFIX_INFO, 3);
        }

        private void btnDBPause_Click(object sender, EventArgs e)
        {
            pauseSelectedDatabase();
        }

        /// <summary>
        /// Toggles updates on or off for the selected databases. Active ones are paused and paused
        /// ones are turned back on. The user is asked first only when at least one active database
        /// would be paused.
        /// </summary>
        private void pauseSelectedDatabase()
        {
            bool proceed = true;
            // First pass: the prompt is shown for the first selected row that is valid, active,
            // and in none of the states "Out of Date", "Unknown", "Expired", "Not Subscribed" or
            // "Corrupt". The break means the question is asked at most once. Turning paused
            // databases back on alone asks nothing.
            foreach (DataRow row in dataDB.Rows)
            {
                bool selected = (bool)row["selected"];
                bool isvaliddb = (bool)row["isvaliddb"];
                bool isactive = (bool)row["isactive"];
                bool isOutOfDate = (string)row["dbstate"] == "Out of Date";
                bool isUnknown = (string)row["dbstate"] == "Unknown";
                bool isNotSubscribed = (string)row["dbstate"] == "Expired" || (string)row["dbstate"] == "Not Subscribed";
                bool isCorrupt = (string)row["dbstate"] == "Corrupt";

                if (selected && isvaliddb && isactive && !isOutOfDate && !isUnknown && !isNotSubscribed && !isCorrupt)
                {
                    string caption = "Pause updating?";
                    try
                    {
                        caption = G.Cfg.Agent.nduProductName + " - " + caption;
                    }
                    catch { }

                    // Answering No stops the whole action. Nothing is toggled and all selections
                    // remain.
                    if (NorMsgBoxEx.Show(this, "You have selected one or more databases to pause.\nIf an installed database is paused, it will no longer update.\n\nAre you sure you wish to do this?", caption, MessageBoxButtons.YesNo, MessageBoxExIcon.Stop) == DialogResult.No)
                        proceed = false;
                    break;
                }
            }

            if (proceed)
            {
                // Second pass: every row's selection is cleared. Each selected valid row in an
                // allowed state has its activity flipped. For example, an active one becomes
                // inactive (SetHistoryDBActivity(name, false)), and an inactive one becomes active
                // again.
                foreach (DataRow row in dataDB.Rows)
                {
                    bool selected = (bool)row["selected"];
                    bool isvaliddb = (bool)row["isvaliddb"];
                    bool isactive = (bool)row["isactive"];
                    bool isOutOfDate = (string)row["dbstate"] == "Out of Date";
                    bool isUnknown = (string)row["dbstate"] == "Unknown";
                    bool isNotSubscribed = (string)row["dbstate"] == "Expired" || (string)row["dbstate"] == "Not Subscribed";
                    bool isCorrupt = (string)row["dbstate"] == "Corrupt";

                    row["selected"] = false;

                    if (selected && isvaliddb && !isOutOfDate && !isUnknown && !isNotSubscribed && !isCorrupt)
                    {
                        string originalName = (string)row["originalname"];
                        G.Cfg.SetHistoryDBActivity(originalName, !isactive);
                    }
                }

                // After the toggles, the "FirstRun" flag is written and settings are saved before
                // the grid, the next-update time and the status labels are refreshed.
                NduRegFuncs.WriteNduTradApps("FirstRun", true);
                G.Cfg.SavePersistentSettings();
                UpdateDatabaseGrid();
                if (DoDetermineNextUpdateTime != null)
                    DoDetermineNextUpdateTime();
                UpdateStatusLabels();
            }
        }

        private void gridViewDBInfo_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridView view = sender as GridView;

            // Only the "dbstate" column is coloured, based on the text it displays.
            if (e.Column.FieldName == "dbstate")
            {
                string val = view.GetRowCellDisplayText(e.RowHandle, view.Columns["dbstate"]);

                // Missing, out-of-date and unknown states are red. Subscription states return
                // early and keep the default colour.
                if (val == "Missing" || val == "Out of Date" || val == "Unknown")
                    e.Appearance.ForeColor = System.Drawing.Color.Red;
                else if (val == "No Subscription" || val == "Expired" || val == "Not Subscribed")
                    return;
                else
                {
                    // For other states, an active database is green unless it is "Corrupt" or
                    // "Core file inaccessible", which are red. An inactive (paused) database is
                    // orange.
                    bool isactive = (bool)view.GetRowCellValue(e.RowHandle, view.Columns["isactive"]);
                    if (isactive)
                    {
                        if (val == "Corrupt" || val == "Core file inaccessible")
                            e.Appearance.ForeColor = System.Drawing.Color.Red;
                        else
                            e.Appearance.ForeColor = System.Drawing.Color.Green;
                    }
                    else
                    {
                        e.Appearance.ForeColor = System.Drawing.Color.Orange;
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Deletes every selected database after one confirmation. A failure on one database does
        /// not stop the others.
        /// </summary>
        private void btnDBDelete_Click(object sender, EventArgs e)
        {
            string caption = "Delete Databases?";
            try
            {
                caption = G.Cfg.Agent.nduProductName + " - " + caption;
            }
            catch { }

            if (NorMsgBoxEx.Show(this, "You have selected one or more databases to delete.\nIf a database is deleted, it will no longer update nor will the data be available for other means.\n\nAre you sure you wish to do this?", caption, MessageBoxButtons.YesNo, MessageBoxExIcon.Stop) == DialogResult.Yes)
            {
                bool deleteFailed = false;
                foreach (DataRow row in dataDB.Rows)
                {
                    bool selected = (bool)row["selected"];
                    if (selected)
                    {
                        // Only the "price_" prefix is removed here, so "price_ABC" becomes "ABC".
                        string dbName = ((string)row["originalname"]).Replace("price_", "");
                        try
                        {
                            // A false result and an exception both count as a failure. The loop
                            // carries on, and one error box is shown at the end.
                            if (!CobraExtraTools.DeleteCompleteCobraDatabase(dbName))
                                deleteFailed = true;
                        }
                        catch
                        {
                            deleteFailed = true;
                        }
                    }
                }

                // The grid and status are refreshed whether or not some deletes failed, so it
                // shows what was actually removed.
                UpdateDatabaseGrid();
                if (DoDetermineNextUpdateTime != null)
                    DoDetermineNextUpdateTime();
                UpdateStatusLabels();

                if (deleteFailed)
                {
                    string caption2 = "Error deleting databases";
                    try
                    {
                        caption2 += " (" + G.Cfg.Agent.nduProductName + ")";
                    }
                    catch { }

                    NorMsgBoxEx.Show(this, "There we errors trying to delete some of the databases.\nPlease make sure all charting applications are closed (including NDU's Data Viewer) and try again.", caption2, MessageBoxButtons.OK, MessageBoxExIcon.Error);
                }
            }
        }

        /// <summary>
        /// Replaces the selected databases. Unselected valid databases are taken off the pending
        /// download list. The selected ones are checked for locks, deleted, and queued to download
        /// again.
        /// </summary>
        private void btnDBDownload_Click(object sender, EventArgs e)
        {
            // The data cache is cleared before the question, so it happens even if the user
            // answers No.
            EllaRel.DataAccess.Api.ClearDBCache();

            string caption = "Replace database?";
            try
            {
                caption = G.Cfg.Agent.nduProductName + " - " + caption;
            }
            catch { }

            if (NorMsgBoxEx.Show(this, "Are you sure that you wish to delete and then re-download the selected database(s)?\n\nIf so, first make certain that any charting / analysis applications that can access the data are closed.", caption, MessageBoxButtons.YesNo, MessageBoxExIcon.Question) == DialogResult.Yes)
            {
                Distribution.DownloadNewDBProcs.GetListOfMissingDBs(true);

                // Every valid history database is marked for history download. The force list is
                // then cleared so only this run's choices fill it.
                foreach (ValidDBClass validDb in G.Cfg.PS.ValidHistoryDBs)
                    validDb.DownloadHistory = true;

                G.Cfg.ForceDatabaseDownloads.Clear();
                List<string> dbsToReplace = new List<string>();

                foreach (DataRow row in dataDB.Rows)
                {
                    bool selected = (bool)row["selected"];
                    bool isvaliddb = (bool)row["isvaliddb"];

                    if (isvaliddb)
                    {
                        if (!selected)
                        {
                            string originalName = (string)row["originalname"];
                            Distribution.DownloadNewDBProcs.DisableDBDownload(originalName.ToLower().Replace("price_", "").Replace("core_", ""));
                            // Unselected databases are removed from the missing-files list. The
                            // loop runs backwards so RemoveAt does not shift entries that have not
                            // been checked yet.
                            for (int i = G.Cfg.MissingFiles.Count - 1; i >= 0; i--)
                            {
                                if (originalName == G.Cfg.MissingFiles[i].CleanDBName())
                                    G.Cfg.MissingFiles.RemoveAt(i);
                            }
                        }
                        else
                        {
                            string dbName = row["originalname"].ToString().Replace("price_", "").Replace("core_", "");
                            dbsToReplace.Add(dbName);
                        }
                    }
                }

                // All selected databases are checked for locks before any is deleted. If one is
                // locked, the user is warned and none is touched.
                if (dbsToReplace.Count > 0)
                {
                    bool noneLocked = true;
                    foreach (string dbName in dbsToReplace)
                    {
                        if (CobraExtraTools.CheckIfDBIsLocked(dbName))
                        {
                            failedDeleteMessages("Database files appear to be locked or disk is corrupted.", dbName);
                            noneLocked = false;
                            break;
                        }
                    }

                    if (noneLocked)
                    {
                        foreach (string dbName in dbsToReplace)
                        {
                            // Each name goes on the force list before its delete. If a delete
                            // fails, the user is warned and the method returns at once, so the
                            // grid refresh below does not run.
                            G.Cfg.ForceDatabaseDownloads.Add(dbName);
                            if (!CobraExtraTools.DeleteCompleteCobraDatabase(dbName))
                            {
                                failedDeleteMessages("Database files appear to be locked or disk is corrupted.", dbName);
                                return;
                            }
                            // The prefix is put back when queuing, so "ABC" is listed as
                            // "price_ABC" in the missing files.
                            Distribution.DownloadNewDBProcs.AddFileToListOfMissingFiles(ref G.Cfg.MissingFiles, "price_" + dbName, true);
                        }
                        // The download starts only after every selected database has been deleted
                        // and queued.
                        DownloadMissingDatabases(false);
                    }
                }
            }

            // This refresh runs after a completed replace, when the user answers No, and when a
            // database is locked.
            UpdateDatabaseGrid();
            if (DoDetermineNextUpdateTime != null)
                DoDetermineNextUpdateTime();
            UpdateStatusLabels();
        }

        private void MainForm_SizeChanged_1(object sender, EventArgs e)
        {
            // When the integration tab is not selected, the third-party sync info is hidden and
            // nothing else is done.
            if (!isIntergrationTabSelected)
            {
                ShowThirdPartySycnInfo(false);
                return;
            }

            // A minimized window does not update the sync layout.
            if (this.WindowState == FormWindowState.Normal || this.WindowState == FormWindowState.Maximized)
                UpdateThirdPartySyncSGUI();
        }

        /// <summary>
        /// Shows the login dialog and returns its result. When called from another thread, it runs
        /// again on the UI thread and returns the result stored in passwordWindowResult, since
        /// Invoke cannot pass it back directly.
        /// </summary>
        internal DialogResult ShowPasswordBox()
        {
            if (this.InvokeRequired)
            {
                PasswordFormHandler handler = new PasswordFormHandler(ShowPasswordBox);
                this.Invoke(handler);
                return passwordWindowResult;
            }

            if (this.WindowState != FormWindowState.Normal)
            {
                this.WindowState = FormWindowState.Normal;
                this.BringToFront();
            }

            // The third argument is true only for agent IDs 33 and 41.
            FormUsernamePass passForm = new FormUsernamePass(G.Cfg.UserName.Trim(), G.Cfg.PS.TesterCat, G.Cfg.AgentID == 33 || G.Cfg.AgentID == 41);
            passwordWindowResult = passForm.ShowDialog(this);
            if (passwordWindowResult == DialogResult.OK)
            {
                // The values are saved only on OK. The username is trimmed and the password is
                // passed through NgUtils.EnDeCode before it is stored and settings are saved.
                // Cancel leaves the stored login as it was.
                G.Cfg.UserName = passForm.UserName.Trim();
                G.Cfg.Password = NgUtils.EnDeCode(passForm.Password);
                G.Cfg.SavePersistentSettings();
            }
            return passwordWindowResult;
        }

        private void mnuSelectAll_Click(object sender, EventArgs e)
        {
            // Marks every row as selected and enables the delete, pause and download buttons,
            // since at least one row is now selected unless the table is empty.
            foreach (DataRow row in dataDB.Rows)
                row["selected"] = true;

            this.btnDBDelete.Enabled = true;
            this.btnDBPause.Enabled = true;
            this.btnDBDownload.Enabled = true;
        }

        private void mnuUnselectAll_Click(object sender, EventArgs e)
        {
            // Clears every selection and disables the three actions that need a selected database.
            foreach (DataRow row in dataDB.Rows)
                row["selected"] = false;

            this.btnDBDelete.Enabled = false;
            this.btnDBPause.Enabled = false;
            this.btnDBDownload.Enabled = false;
        }

        private void cboSegmentedDownloadType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo box order differs from the order stored in the registry, so the index is
            // mapped before it is written.
            NduRegFuncs.WriteNduTradApps("SegmentedType", convertNEWSegIDDBIndexToOldIndex(this.cboSegmentedDownloadType.SelectedIndex));
        }

        /// <summary>
        /// Maps the combo box's current index: 0 stays 0, 1 becomes 2, 2 becomes 1, and anything
        /// else, such as -1 with nothing selected, becomes 0.
        /// </summary>
        private object convertNEWSegIDDBIndexToOldIndex(int selectedIndex)
        {
            // from GUI, which has the indexes
            // 0 - None (Segementation IDs)
            // 1 - SinglePackage (Segmentation IDs). (new as of Cobra 2.7.3.2)
            // 2 - Multiple Packages (Segmentation IDs)

            if (this.cboSegmentedDownloadType.SelectedIndex == 0)
            {
                return 0;
            }
            else if (cboSegmentedDownloadType.SelectedIndex == 1) // New
            {
                return 2;
            }
            else if (this.cboSegmentedDownloadType.SelectedIndex == 2)
            {
                return 1;
            }

            return 0;
        }


        private void rdoServerDefault_CheckedChanged(object sender, EventArgs e)
        {
            // The flag blocks re-entry, so CheckedChanged events raised while the settings are
            // being saved return at once instead of saving again.
            if (doCheckedChanged) return;
            doCheckedChanged = true;
            SaveNewServerSelectionSettings();
            doCheckedChanged = false;
        }

        private void btnSubToolsReturn_Click(object sender, EventArgs e)
        {
            // Goes back to the other-databases page through the same tab sequence as the
            // related-database tab.
            SelectMainTab();
            SelectTab(tabIntegration);
            this.tabControlMain.SelectedTab = this.pageOtherDatabases;
        }

        private void pageSubRelatedDB1_Enter(object sender, EventArgs e)
        {
            // The third-party page is refreshed only when allowThirdPartyAssemblies allows it.
            if (allowThirdPartyAssemblies())
                __UPDATETHIRDPARTYGUI(1);
        }

        internal void __UPDATETHIRDPARTYGUI(int id)
        {
            // Page 2 runs the intermittent third-party code before its display is updated. The
            // other ids only update the display.
            if (id == 2)
            {
                NDUThirdPartyControl.RunThirdPartyProgramIntermittentCode(2);
            }
            NDUThirdPartyControl.UpdateGUIThirdPartyAvaliableByType(id);
        }

        public void CheckForBalloonMessages()
        {
            // A toast appears only when both registry flags are true and no update is running.
            // While an update is running, the flags stay set, so a later call can still show it.
            if (Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("MSCVNeedsUpgrade", false)))
            {
                if (Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("MSCVNeedsUpgradeAlert", false)))
                {
                    if (!IsUpdating)
                    {
                        // The alert flag is cleared before the toast, so each time it is set the
                        // notification appears once.
                        NduRegFuncs.WriteNduTradApps("MSCVNeedsUpgradeAlert", false);
                        string message = "Alvolix Data Updater";
                        try
                        {
                            // The product name from the agent is used as the title. If reading it
                            // throws, the default title stays.
                            message = G.Cfg.Agent.nduProductName;
                        }
                        catch { }
                        ShowToastNotification("Please check the System Information window for an error report.", message,true);
                    }
                }
            }
        }

        private void pageSubRelatedDB2_Enter(object sender, EventArgs e)
        {
            // Same rule as page 1, for page 2.
            if (allowThirdPartyAssemblies())
                __UPDATETHIRDPARTYGUI(2);          
        }

        private void pageSubRelatedDB3_Enter(object sender, EventArgs e)
        {
            // Same rule as page 1, for page 3.
            if (allowThirdPartyAssemblies())
                __UPDATETHIRDPARTYGUI(3);
        }

        private void btnBrowseToDBFolder_Click_1(object sender, EventArgs e)
        {
            // Starting a folder path opens it in the shell's file browser.
            Process.Start(G.Cfg.DataPth);
        }

        private void btnBrowseToLogFolder_Click(object sender, EventArgs e)
        {
            Process.Start(G.Cfg.LogPth);
        }

        private void picDiagnostics_Click(object sender, EventArgs e)
        {
            // The diagnostics sub-tab is chosen first, then the information tab, then the
            // diagnostics page inside it.
            ShowSubTab(SubTab.SettingDiagnostics, CalriNex.ThirdPartySources.EllaRel);
            SelectTab(tabInformation);
            this.tabControlMain.SelectedTab = this.tabDiagnostics;
        }
    }
}
