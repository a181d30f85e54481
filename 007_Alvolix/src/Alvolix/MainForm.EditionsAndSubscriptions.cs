/*
 * Drives the main window's third-party integration page, edition status, subscription grid and
 * export-task selection. A gallery click loads a source-specific user control into
 * panelThirdPartyDB1 and records the loaded source in the panel's Tag, so the control is replaced
 * only when the source changes. Two BackgroundWorkers fetch remote data off the UI thread. The
 * edition-status XML becomes HTML text that is routed through AddToServiceInfo, which caches
 * editionStatus and editionBulletins and redraws only on change; the size list becomes
 * G.Cfg.DatabaseSizes and is saved. Grid refreshers rebuild DataTables from G.Cfg.PS, and most UI
 * setters re-invoke themselves on the UI thread when called from another thread.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using Alvolix;
using Alvolix.Utils;
using DevExpress.XtraEditors.Controls;
using Alvolix.Exporter;
using System.Runtime.InteropServices;
using DevExpress.LookAndFeel;
using System.Xml;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using Alvolix.distribute.Forms;
using IWshRuntimeLibrary;
using System.Diagnostics.Eventing;
using CalriNex;
using System.Reflection.Emit;

#endregion

namespace Alvolix
{
    public partial class MainForm : Form
    {


        /// <summary>
        /// Handle a click on the Gallery
        /// </summary>
        private void galleryControl1_Gallery_ItemClick(object sender, DevExpress.XtraBars.Ribbon.GalleryItemClickEventArgs e)
        {
            // The gallery item's Tag text names a ThirdPartySources member; if it does not parse,
            // the click does nothing.
            ThirdPartySources tpData = ThirdPartySources.NotDefined;
            // TryParse is case-sensitive here, so the Tag text must match the enum member name
            // exactly.
            if (Enum.TryParse<ThirdPartySources>(e.Item.Tag.ToString(), out tpData))
            {
                // switch to them
                ShowSubTab(SubTab.ThirdPartyStatus, tpData);
                // select the tab visually
                SelectTab(tabIntegration);

                // Work out if we need to creeate a new control, this allows us to change controls
                var tag = panelThirdPartyDB1.Tag;
                // True when the panel has never been loaded or its Tag holds something other than
                // a source value, which forces a fresh control.
                bool bad = false;
                ThirdPartySources tpSource = ThirdPartySources.NotDefined;
                

                // The panel's Tag is the only record of which source's control is currently docked
                // in it.
                if (tag is ThirdPartySources _tpSource)
                {
                    tpSource = _tpSource;
                }
                else
                {
                    bad = true;
                }

                // A new control is built only if nothing valid is loaded or a different source was
                // clicked. Clicking the same source again keeps the existing control and its
                // state.
                if (bad || tpSource!=tpData)
                {
                    // get the control
                    System.Windows.Forms.UserControl newControl = NDUThirdPartyControl.ThirdPartFormByType(tpData);
                    // Clearing first ensures the panel holds exactly one third-party control
                    // before the new one is added and docked to fill it.
                    panelThirdPartyDB1.Controls.Clear();
                    panelThirdPartyDB1.Controls.Add(newControl);
                    newControl.Dock = System.Windows.Forms.DockStyle.Fill;
                    newControl.Show();
                    //now set AddHandler for events
                    NDUThirdPartyControl.DoCallbackToMainAssembly_UpdateGUI -= NDUThirdPartyControl_DoCallbackToMainAssembly_UpdateGUI;
                    NDUThirdPartyControl.DoCallbackToMainAssembly_UpdateGUI += NDUThirdPartyControl_DoCallbackToMainAssembly_UpdateGUI;

                    NDUThirdPartyControl.DoBackButton1 -= NDUThirdPartyControl_DoBackButton;
                    NDUThirdPartyControl.DoBackButton1 += NDUThirdPartyControl_DoBackButton;

                    // The Tag is written last, after the control and handlers are in place, so the
                    // next click compares against the source that is actually shown.
                    panelThirdPartyDB1.Tag = tpData;
                }

                // Every successful parse ends on the related-database page, whether or not the
                // control was replaced.
                tabControlMain.SelectedTab = pageSubRelatedDB1;
            }
        }

        /// <summary>
        /// The back action from a third-party control returns to the main tab, then the integration
        /// tab, then the other-databases page, in that order.
        /// </summary>
        private void NDUThirdPartyControl_DoBackButton()
        {
            SelectMainTab();
            SelectTab(tabIntegration);
            tabControlMain.SelectedTab = pageOtherDatabases;
        }

        /// <summary>
        /// The third-party control asks the main form to refresh its sync display through this
        /// callback.
        /// </summary>
        private void NDUThirdPartyControl_DoCallbackToMainAssembly_UpdateGUI()
        {
            UpdateThirdPartySyncSGUI();
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread it re-invokes itself through Invoke,
        /// blocks until the dialog closes, and passes back the dialog's result.
        /// </summary>
        public bool ShowDatabaseMissingPopup(CurrentDatabaseState state)
        {
            if (this.InvokeRequired)
            {
                SetItemCallbackPopupDatabaseWindow d = new SetItemCallbackPopupDatabaseWindow(ShowDatabaseMissingPopup);
                return (bool)this.Invoke(d, new object[] { state });
            }
            else
            {
                // The dialog takes the current database state, and its title uses the configured
                // product name.
                FormDatabaseMissingSetup fdms = new FormDatabaseMissingSetup(state);
                fdms.Text = G.Cfg.Agent.nduProductName;
                // A minimised or maximised window is restored first so the modal dialog has a
                // visible owner.
                if (WindowState != FormWindowState.Normal)
                {
                    WindowState = FormWindowState.Normal;
                    BringToFront();
                }
                // Only OK counts as success. The data folder is then created; CreateDirectory does
                // nothing if it already exists.
                if (fdms.ShowDialog(this) == DialogResult.OK)
                {
                    System.IO.Directory.CreateDirectory(G.Cfg.DataPth);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Sets the third-party database label text and right-aligns it 10 pixels inside
        /// grpSynchronize. For example, a group width of 300 and a label width of 80 give Left =
        /// 210.
        /// </summary>
        private void SetLabelThirdDBList(string text)
        {
            if (lblThirdDBList.InvokeRequired == true)
            {
                SetItemCallback d = new SetItemCallback(SetLabelThirdDBList);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                lblThirdDBList.Text = text;
                // The position is computed after the text is set because the label width can
                // change with its text.
                lblThirdDBList.Left = grpSynchronize.Width - 10 - lblThirdDBList.Width;
            }
        }

        /// <summary>
        /// Works like SetLabelThirdDBList but also sets the text colour, marshalling both values to
        /// the UI thread together.
        /// </summary>
        private void SetLabelThirdDBNewDataList(string text, Color col)
        {
            if (lblThirdNewDataList.InvokeRequired)
            {
                SetItemCallbackWithColor d = new SetItemCallbackWithColor(SetLabelThirdDBNewDataList);
                this.Invoke(d, new object[] { text, col });
            }
            else
            {
                lblThirdNewDataList.Text = text;
                lblThirdNewDataList.ForeColor = col;
                lblThirdNewDataList.Left = grpSynchronize.Width - 10 - lblThirdNewDataList.Width;
            }
        }

        /// <summary>
        /// Shows or hides the synchronise controls and resizes the update area to match. Any of the
        /// four controls needing Invoke causes the whole call to be marshalled.
        /// </summary>
        private void ShowThirdPartySycnInfo(bool state)
        {
            if (this.InvokeRequired || btnSynchronize.InvokeRequired || lblViewRelatedDatabases.InvokeRequired || grpSynchronize.InvokeRequired)
            {
                GenericBoolHandler d = new GenericBoolHandler(ShowThirdPartySycnInfo);
                this.Invoke(d, new object[] { state });
            }
            else
            {
                // Visibility is set even when minimised; only the layout arithmetic below is
                // skipped.
                btnSynchronize.Visible = state;
                lblViewRelatedDatabases.Visible = state;
                grpSynchronize.Visible = state;

                // don't crash if minimised
                if (this.ClientSize.Height != 0 && this.ClientSize.Width != 0)
                {
                    // With sync visible, the update group gets room for the update button, a
                    // 10-pixel gap, the sync button and three label heights. For example, 23 + 10
                    // + 23 + 3×13 = 95 pixels.
                    if (state)
                    {
                        // Setting groupStatusInfo.Top here (in the visible case only) aligns it
                        // with the update button.
                        groupStatusInfo.Top = btnUpdate.Top;
                        grpUpdateInformation.Height = btnUpdate.Height + 10 + btnSynchronize.Height + lblUpdateLastUpdateList.Height * 3;
                        // The split container is sized from the group's current Top, before that
                        // Top is moved on the next line, so it fits the space above the previous
                        // position.
                        splitContainer1.Height = grpUpdateInformation.Top - grpServiceStatus.Top - 5;
                        // Anchors the update group 10 pixels above the bottom of panelFIX_UPDATE.
                        grpUpdateInformation.Top = panelFIX_UPDATE.Height - grpUpdateInformation.Height - 10;
                    }
                    else
                    {
                        // Without sync, the height drops the sync button and the gap: button
                        // height plus three label heights.
                        grpUpdateInformation.Height = btnUpdate.Height + lblUpdateLastUpdateList.Height * 3;
                        splitContainer1.Height = grpUpdateInformation.Top - grpServiceStatus.Top - 5;
                        grpUpdateInformation.Top = panelFIX_UPDATE.Height - grpUpdateInformation.Height - 10;
                    }

                    labelHtmlEditionsReport.Left = labelControl68.Left + 0;
                    labelHtmlVersionChangeLog.Left = labelControl78.Left + 0;
                    // Places the bulletins-archive link 40 pixels to the left of the
                    // editions-report link, which must be positioned first.
                    labelHtmlBulletinsArchive.Left = labelHtmlEditionsReport.Left - labelHtmlBulletinsArchive.Width - 40;
                }
            }
        }

        private void SetupToolsTabIconVisibilityState()
        {
        }

        /// <summary>
        /// Returning true lets the form be shown without taking focus away from the active window.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        #region DatabaseLocation

        public bool IsDatabaseLocationTabShown
        {
            get { return isDatabaseLocationTabShown; }
        }
        #endregion

        /// <summary>
        /// Applies the product name to the window title and the escaped variant to the program-name
        /// label, marshalling to the UI thread if needed.
        /// </summary>
        public void SetAgentGUILabels()
        {
            if (labelProgramName.InvokeRequired)
            {
                GenericEmptyHandler d = new GenericEmptyHandler(SetAgentGUILabels);
                this.Invoke(d, new object[] { });
            }
            else
            {
                string name = G.Cfg.Agent.nduProductName;
                this.Text = name;
                labelProgramName.Text = G.Cfg.Agent.NDUEscapedProductName;
            }
        }

        private void AddColumn(DataTable data, string name, System.Type type)
        {
            AddColumn(data, name, type, false);
        }

        /// <summary>
        /// The caption equals the column name. The read-only flag lets callers lock columns that
        /// the grid must not edit.
        /// </summary>
        private void AddColumn(DataTable data, string name, System.Type type, bool ro)
        {
            DataColumn col = new DataColumn(name, type);
            col.Caption = name;
            col.ReadOnly = ro;
            data.Columns.Add(col);
        }

        string GetAssemblyVersionString()
        {
            // Reads the file version resource of the running assembly's file on disk, which can
            // differ from the product version below.
            FileVersionInfo fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return fileInfo.FileVersion.ToString();
        }

        string GetAppVersionString()
        {
            // Rebuilds the product version as four dotted numbers. System.Version reports absent
            // build or revision parts as -1, which would appear in the string.
            System.Version version = new Version(Application.ProductVersion);
            return version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString() + "." + version.Revision.ToString();
        }

        public bool FormHasFocus()
        {
            return isFocused;
        }

        /// <summary>
        /// Refreshes the subscription, database and edition grids in that order. Each refresher
        /// handles its own thread marshalling.
        /// </summary>
        public void BuildUsersUpdateSnapshotList()
        {
            UpdateSubscriptionGrid();
            UpdateDatabaseGrid();
            UpdateEditionsGrid();
        }

        /// <summary>
        /// Rebuilds the edition schedule grid from G.Cfg.PS.Editions. Begin/End load and update
        /// calls bracket the rebuild so the grid redraws once, and the finally block restores them
        /// even if filling fails partway.
        /// </summary>
        private void UpdateEditionsGrid()
        {
            if (this.gridControlEditionSched.InvokeRequired)
            {
                UpdateSubscriptionGridHandler d = new UpdateSubscriptionGridHandler(UpdateEditionsGrid);
                this.Invoke(d, new object[] { });
            }
            else
            {
                dataEditions.BeginLoadData();
                gridViewEditionInfo.BeginDataUpdate();

                try
                {
                    // Takes a snapshot copy of the warning-state list, which the status worker's
                    // completion handler clears and refills.
                    List<EditionWarningState> savedEditions = new List<EditionWarningState>();
                    for (int i = 0; i < editionWarningStateList.Count; i++)
                    {
                        savedEditions.Add(editionWarningStateList[i]);
                    }

                    dataEditions.Clear();
                    // With no editions, a single placeholder row with blank columns and an
                    // explanatory message is shown instead.
                    if (G.Cfg.PS.Editions.Count == 0)
                    {
                        dataEditions.Rows.Add(new object[] { " ", " ", " ", "No edition information found" });
                    }
                    else
                    {
                        // Sorts the shared editions list in place by local update time, oldest
                        // first, so other readers of the list see this order afterwards too.
                        G.Cfg.PS.Editions.Sort(delegate (EditionClass x, EditionClass y)
                        {
                            return x.LocalUpdateDateTime.CompareTo(y.LocalUpdateDateTime);
                        });
                        foreach (EditionClass ec in G.Cfg.PS.Editions)
                        {
                            // Derives a short database name. "price_au" becomes "au"; a name with
                            // neither prefix keeps only the text before its first underscore, so
                            // "abc_def" becomes "abc". A friendly-name entry, if present, then
                            // replaces it.
                            string shortdbname = ec.PrimaryDB;
                            if (shortdbname.StartsWith("price") || shortdbname.StartsWith("core"))
                            {
                                shortdbname = shortdbname.Replace("price_", "").Replace("core_", "");
                            }
                            else
                            {
                                int i = shortdbname.IndexOf("_");
                                // A name without an underscore gives IndexOf -1, and Substring
                                // throws. The catch below then stops the rest of the editions from
                                // being added.
                                shortdbname = shortdbname.Substring(0, i);
                            }
                            if (G.Cfg.DbFriendlyNames.ContainsKey(shortdbname))
                            {
                                G.Cfg.DbFriendlyNames.TryGetValue(shortdbname, out shortdbname);
                            }
                            // Only editions whose local database checks out as OK and whose
                            // download is allowed get a computed next-edition time. The others are
                            // listed with DateTime.MaxValue.
                            if (CobraExtraTools.IsValidCobraDatabase(ec.PrimaryDB.Replace("price_", "").Replace("core_", ""))
                                == CobraExtraTools.CobraDBDiskState.OK
                                && G.Cfg.AllowNgzDownload(ec.PrimaryDB))
                            {
                                DateTime edDateTime = ec.CalcNextDateBasedOnExchangeDate();
                                string edString = edDateTime.ToShortDateString() + " " + edDateTime.ToLongTimeString();
                                // '#' in KeyContents marks a line break, and "&amp;" or "&amp" is
                                // shown as a plain '&'.
                                dataEditions.Rows.Add(new object[] { edString, shortdbname, ec.EditionType, ec.KeyContents.Replace("#", "\n").Replace("&amp;", "&").Replace("&amp", "&") });
                            }
                            else
                            {
                                // Here the first column holds a DateTime object, not a formatted
                                // string as in the branch above.
                                dataEditions.Rows.Add(new object[] { DateTime.MaxValue, shortdbname, ec.EditionType, ec.KeyContents.Replace("#", "\n").Replace("&amp;", "&").Replace("&amp", "&") });
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    dataEditions.EndLoadData();
                    gridViewEditionInfo.EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Starts a fire-and-forget worker to fetch edition status. When started from the UI
        /// thread, the completion handler runs back on that thread and can update the service panel
        /// directly.
        /// </summary>
        public void UpdatePubCheckerStatus()
        {

            // asynchronously
            BackgroundWorker a = new BackgroundWorker();
            a.WorkerSupportsCancellation = false;
            a.WorkerReportsProgress = false;
            a.DoWork += new DoWorkEventHandler(bw_DoWork);
            a.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            a.RunWorkerAsync();
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The user agent names the version, user and agent ID so the server can identify this
            // request.
            G.Http.UserAgent = string.Format("NDU ({0}  {1} {2} NDU Main PubChecker XML)", G.Cfg.verStrLong,
                G.Cfg.UserName, G.Cfg.AgentID);
            string result = "";
            string url = "http://status.example/status/pubchecker.xml";
            // The fetched XML text becomes the worker result; a failed fetch yields null, which
            // the completion handler ignores.
            if (G.Http.rawGetString(url, out result))
            {
                e.Result = result;
            }
            else
            {
                e.Result = null;
            }
        }

        /// <summary>
        /// Minimises the main window from any thread by re-invoking itself on the UI thread.
        /// </summary>
        internal void MinimiseMainForm()
        {
            if (this.InvokeRequired)
            {
                GenericEmptyHandler d = new GenericEmptyHandler(MinimiseMainForm);
                this.Invoke(d, new object[] { });
            }
            else
            {
                this.WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// Turns the status XML into the edition section of the service panel. A first pass over
        /// the nodes records which market databases are fully delayed; a second pass builds
        /// deduplicated messages joined by "&lt;/br&gt;". Any exception drops the whole update and
        /// leaves the previous text in place.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string editionMessage = "";
            string newline = "";
            bool anyEditionFlagged = false;
            // Only a completed, error-free string result is processed; otherwise nothing changes.
            if (!e.Cancelled && e.Error == null && e.Result != null && e.Result is string)
            {
                XmlDocument xmlToSave = new XmlDocument();
                try
                {
                    xmlToSave.LoadXml(e.Result as string);
                    // The configured warning message may embed exclusion tags that name editions
                    // whose delay messages must be hidden.
                    string warningMessage = G.Cfg.EditionWarningMessage;
                    List<string> excludedEditions = new List<string>();
                    // parse for messages to exclude
                    while (true)
                    {
                        //meta editionid="49211;">
                        string parseExludedEdition = "";
                        // For "<meta editionid=49211;>", "meta editionid=" is 15 characters, so
                        // the ID text starts 15 past its position and runs to ";>", giving
                        // "49211".
                        int positEx = warningMessage.IndexOf("meta editionid=");
                        if (positEx < 0) break;
                        string textEx = warningMessage.Substring(positEx + 15);
                        int positEE = textEx.IndexOf(";>");
                        // If ";>" is missing, positEE is -1 and Substring throws, which the outer
                        // catch turns into no update at all.
                        parseExludedEdition = textEx.Substring(0, positEE);
                        Int32 EXident = 0;
                        // A non-numeric ID leaves EXident at 0, so it matches only an edition
                        // whose ID is 0.
                        Int32.TryParse(parseExludedEdition, out EXident);
                        // remove the meta string from the message

                        StringBuilder sb = new StringBuilder(warningMessage);
                        // Removes the tag, starting one character before "meta" (its opening '<'):
                        // 15 + 5 + 3 = 23 characters for the example ID. Each pass removes one
                        // tag, so the loop ends once none remain.
                        sb.Remove(positEx - 1, 15 + parseExludedEdition.Length + 3);
                        warningMessage = sb.ToString();

                        // make the list for edition exclusions                        
                        foreach (var item in G.Cfg.PS.Editions)
                        {
                            if (item.EditionID == EXident)
                            {
                                excludedEditions.Add(item.PrimaryDB);
                                break;
                            }
                        }
                    }
                    // The warning list is rebuilt from this response only; entries from earlier
                    // fetches are discarded.
                    editionWarningStateList.Clear();
                    XmlNodeList nl = NgXml.GetNodeList(xmlToSave, "/body/editions");

                    // Each pair of flags tracks whether a market's edition database and its index
                    // database are both at level 2, so that later they can be reported as one
                    // market-wide message.
                    bool fullAEdSet = false;
                    bool fullAIdxSet = false;
                    bool fullUEdSet = false;
                    bool fullUIdxSet = false;
                    bool fullNzEdSet = false;
                    bool fullNzIdxSet = false;
                    bool fullCaEdSet = false;
                    bool fullCaIdxSet = false;

                    foreach (XmlNode n in nl)
                    {
                        // Each node's EditionID attribute reads as a yyyyMMdd date, a dot, then
                        // the edition number; the node's text is the warning level.
                        string id = n.Attributes["EditionID"].Value;
                        string warningLevel = n.InnerText;
                        string[] sa = id.Split('.');
                        // IDs that do not split into exactly two parts are skipped in both passes.
                        if (sa.Length == 2)
                        {
                            int ed = Convert.ToInt32(sa[1]);
                            string edDate = sa[0];
                            int wl;
                            bool ok = Int32.TryParse(warningLevel, out wl);
                            DateTime dt = DateTime.ParseExact(edDate, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                            foreach (EditionClass ec in G.Cfg.PS.Editions)
                            {
                                // A flag is set only for a level-2 node matching a local edition
                                // whose database is valid on disk and allowed for download; the
                                // same filter applies in the second pass, but at any level above
                                // 0.
                                if (ok && wl == 2 &&
                                    ed == ec.EditionID
                                    && CobraExtraTools.IsValidCobraDatabase(ec.PrimaryDB.Replace("price_", "").Replace("core_", ""))
                                    == CobraExtraTools.CobraDBDiskState.OK
                                    && G.Cfg.AllowNgzDownload(ec.PrimaryDB))
                                {
                                    // Only these eight exact primary database names set flags.
                                    // Other databases still get messages, but never a combined
                                    // market name.
                                    if (ec.PrimaryDB == "price_au")
                                    {
                                        fullAEdSet = true;
                                    }
                                    else if (ec.PrimaryDB == "price_auindex")
                                    {
                                        fullAIdxSet = true;
                                    }
                                    else if (ec.PrimaryDB == "price_us")
                                    {
                                        fullUEdSet = true;
                                    }
                                    else if (ec.PrimaryDB == "price_usindex")
                                    {
                                        fullUIdxSet = true;
                                    }
                                    else if (ec.PrimaryDB == "price_nz")
                                    {
                                        fullNzEdSet = true;
                                    }
                                    else if (ec.PrimaryDB == "price_nzindex")
                                    {
                                        fullNzIdxSet = true;
                                    }
                                    else if (ec.PrimaryDB == "price_ca")
                                    {
                                        fullCaEdSet = true;
                                    }
                                    else if (ec.PrimaryDB == "price_caindex")
                                    {
                                        fullCaIdxSet = true;
                                    }
                                }
                            }
                        }
                    }

                    // parse all again for message binding
                    foreach (XmlNode n in nl)
                    {
                        string id = n.Attributes["EditionID"].Value;
                        string warningLevel = n.InnerText;
                        string[] sa = id.Split('.');
                        if (sa.Length == 2)
                        {
                            int ed = Convert.ToInt32(sa[1]);
                            string edDate = sa[0];
                            int wl;
                            bool ok = Int32.TryParse(warningLevel, out wl);
                            DateTime dt = DateTime.ParseExact(edDate, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                            // Every two-part node is recorded in the warning list, whatever its
                            // level and whether or not a local edition matches.
                            editionWarningStateList.Add(new EditionWarningState(ed, wl, dt));
                            foreach (EditionClass ec in G.Cfg.PS.Editions)
                            {
                                if (ok && wl > 0 &&
                                    ed == ec.EditionID
                                    && CobraExtraTools.IsValidCobraDatabase(ec.PrimaryDB.Replace("price_", "").Replace("core_", ""))
                                    == CobraExtraTools.CobraDBDiskState.OK
                                    && G.Cfg.AllowNgzDownload(ec.PrimaryDB))
                                {
                                    // Set for any matching flagged edition, even one later
                                    // suppressed by an exclusion, so the "running on time" text is
                                    // then not used.
                                    anyEditionFlagged = true;
                                    string shortdbname = ec.PrimaryDB;
                                    if (shortdbname.StartsWith("price") || shortdbname.StartsWith("core"))
                                    {
                                        shortdbname = shortdbname.Replace("price_", "").Replace("core_", "");
                                    }
                                    else
                                    {
                                        int i = shortdbname.IndexOf("_");
                                        shortdbname = shortdbname.Substring(0, i);
                                    }
                                    if (G.Cfg.DbFriendlyNames.ContainsKey(shortdbname))
                                    {
                                        G.Cfg.DbFriendlyNames.TryGetValue(shortdbname, out shortdbname);
                                    }

                                    // only display "Full ..." message if we have the package
                                    string str = "";
                                    string msg;
                                    bool displayMessage = true;

                                    string edName = ec.PrimaryDB;
                                    if (excludedEditions.Count > 0)
                                    {
                                        foreach (string item in excludedEditions)
                                        {
                                            if (item == edName)
                                            {
                                                displayMessage = false;
                                                break;
                                            }
                                        }
                                    }
                                    // When both AU databases are at level 2, only the edition
                                    // database's message appears, renamed below, so the index does
                                    // not repeat it.
                                    if ((wl == 2 & fullAEdSet == true) & fullAIdxSet == true && ec.PrimaryDB == "price_auindex")
                                    {
                                        displayMessage = false;
                                    }
                                    if ((wl == 2 & fullUEdSet == true) & fullUIdxSet == true && ec.PrimaryDB == "price_usindex")
                                    {
                                        displayMessage = false;
                                    }
                                    if ((wl == 2 & fullNzEdSet == true) & fullNzIdxSet == true && ec.PrimaryDB == "price_nzindex")
                                    {
                                        displayMessage = false;
                                    }
                                    if ((wl == 2 & fullCaEdSet == true) & fullCaIdxSet == true && ec.PrimaryDB == "price_caindex")
                                    {
                                        displayMessage = false;
                                    }

                                    // Level 2 produces a "delayed" message; level 1 produces a
                                    // "running late" message. Other levels match but add no text.
                                    if (wl == 2 & displayMessage)
                                    {
                                        // The prefix check runs on the display name after the
                                        // friendly-name lookup. With both AU flags set, "au..."
                                        // becomes "AU Stock Market".
                                        string stockMarketName = shortdbname;
                                        if (stockMarketName.ToLower().StartsWith("au") && fullAIdxSet && fullAEdSet)
                                        {
                                            stockMarketName = "AU Stock Market";
                                        }
                                        if (stockMarketName.ToLower().StartsWith("us") && fullUIdxSet && fullUEdSet)
                                        {
                                            stockMarketName = "US Stock Market";
                                        }
                                        if (stockMarketName.ToLower().StartsWith("nz") && fullNzIdxSet && fullNzEdSet)
                                        {
                                            stockMarketName = "NZ Stock Market";
                                        }
                                        if (stockMarketName.ToLower().StartsWith("ca") && fullCaIdxSet && fullCaEdSet)
                                        {
                                            stockMarketName = "CA Stock Market";
                                        }
                                        if (displayMessage)
                                        {
                                            str = " updates have been delayed.";
                                            msg = stockMarketName + str;
                                            // Contains stops a market-wide message from repeating
                                            // when several of its databases are flagged.
                                            if (!editionMessage.Contains(msg))
                                            {
                                                editionMessage = editionMessage + newline + stockMarketName + str;
                                                newline = @"</br>";
                                            }
                                        }

                                        // dynamic excludes during runtime - avoid duplicates
                                        string edPrimDB = ec.PrimaryDB;
                                        if (edPrimDB == "price_auindex")
                                        {
                                            edPrimDB = "price_au";
                                        }
                                        // Adding the database to the exclusion list hides later
                                        // level-2 nodes for it. AU index entries are stored as
                                        // "price_au", so an AU index message is hidden after an AU
                                        // edition message.
                                        excludedEditions.Add(edPrimDB);
                                    }
                                    else if (wl == 1)
                                    {
                                        str = " edition is running late.";
                                        // The configured message type picks the wording: 0 uses
                                        // the edition text, 1 the description, and any other value
                                        // the edition type.
                                        if (G.Cfg.PS.EditionMsgType == 0)
                                        {
                                            //' Long name used
                                            msg = "The " + shortdbname + " " + ec.EditionText + str;
                                            if (!editionMessage.Contains(msg))
                                            {
                                                editionMessage = editionMessage + newline + msg;
                                            }
                                        }
                                        else if (G.Cfg.PS.EditionMsgType == 1)
                                        {
                                            //'Short name used
                                            msg = "The " + shortdbname + " " + ec.EditionDescription + str;
                                            if (!editionMessage.Contains(msg))
                                            {
                                                editionMessage = editionMessage + newline + msg;
                                            }
                                        }
                                        else
                                        {
                                            //' edition letter used
                                            msg = "The " + shortdbname + " " + ec.EditionType + str;
                                            if (!editionMessage.Contains(msg))
                                            {
                                                editionMessage = editionMessage + newline + msg;
                                            }
                                        }
                                        // Unlike the level-2 branch, the separator is set even
                                        // when the message was a duplicate, which has no effect
                                        // once editionMessage is non-empty.
                                        newline = @"</br>";
                                    }
                                }
                            }
                        }
                    }// next node

                    // When nothing matched, a configured warning message that is not blank leaves
                    // the edition text empty; otherwise the "running on time" text is shown.
                    if (anyEditionFlagged == false)
                    {
                        if (G.Cfg.EditionWarningMessage.Trim().Length > 0)
                        {
                            editionMessage = "";
                        }
                        else { editionMessage = "Editions are currently running on time."; }
                    }

                    // AddToServiceInfo redraws the panel only if this text differs from the cached
                    // edition status.
                    AddToServiceInfo(editionMessage, ServiceWindowSection.EditionStatus);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Opens the export wizard limited to the databases the user's subscription packages
        /// contain. Returns the new task on Yes, or null on any other result.
        /// </summary>
        internal AlvolixTaskClass ShowCreateTaskWizard()
        {
            /// GetDatabaseFromName 
            EllaRel.DataAccess.Database getDatabaseFromName(string v)
            {
                // Maps a name to the Database enum by comparing member names exactly; an unknown
                // name maps to ERR.
                foreach (var item in (EllaRel.DataAccess.Database[])Enum.GetValues(typeof(EllaRel.DataAccess.Database)))
                {
                    if (item.ToString() == v) return item;
                }
                return EllaRel.DataAccess.Database.ERR;
            }


            List<EllaRel.DataAccess.Database> subdbs = new List<EllaRel.DataAccess.Database>();
            foreach (Alvolix.Subscriptions.PackageClass package in G.Cfg.PS.Subscription.Packages)
            {
                foreach (Alvolix.Subscriptions.DbClass db in package.DBList)
                {
                    // Strips the "core_" prefix before lookup, so "core_xyz" is matched as "xyz".
                    // The list is deduplicated, so ERR appears at most once.
                    var dba = getDatabaseFromName(db.Name.Replace("core_", ""));
                    if (!subdbs.Contains(dba)) subdbs.Add(dba);
                }
            }


            Alvolix.Exporter.FormExportWizard w = new Alvolix.Exporter.FormExportWizard(G.Cfg.DataPth, subdbs);
            // The wizard saves tasks into Configuration\Export Tasks under the data path, the same
            // folder GetSelectedExportTasks loads from.
            w.DataFolder = Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks");
            w.StartPosition = FormStartPosition.CenterParent;
            if (w.ShowDialog(this) == DialogResult.Yes)
            {
                return w.NewlyCreatedTask;
            }
            return null;
        }

        /// <summary>
        /// Returns the name of the first selected export task row, or "" when none is selected.
        /// Each row's "selected" value must be a bool for the cast to succeed.
        /// </summary>
        internal string GetExportTasksIfAny()
        {
            string task = "";
            foreach (DataRow dr in dataExportTasks.Rows)
            {
                if ((bool)dr["selected"])
                {
                    task = (string)dr["taskname"];
                    break;
                }
            }
            return task;
        }

        /// <summary>
        /// Returns every selected task name in row order; the list is empty when none is selected.
        /// </summary>
        internal List<string> GetAllExportTasksIfAny()
        {
            List<string> tasks = new List<string>();
            foreach (DataRow dr in dataExportTasks.Rows)
            {
                if ((bool)dr["selected"])
                {
                    string task = (string)dr["taskname"];
                    tasks.Add(task);
                }
            }
            return tasks;
        }

        /// <summary>
        /// Starts a worker that requests history download sizes; the completion handler stores and
        /// saves them.
        /// </summary>
        internal void UpdateDatabaseSizes()
        {
            // asynchronously
            BackgroundWorker a = new BackgroundWorker();
            a.WorkerSupportsCancellation = false;
            a.WorkerReportsProgress = false;
            a.DoWork += new DoWorkEventHandler(bw_DoWork_DatabaseSize);
            a.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted_DatabaseSize);
            a.RunWorkerAsync();
        }

        private void bw_DoWork_DatabaseSize(object sender, DoWorkEventArgs e)
        {
            // this is our request
            string parms = string.Format("username={0}&password={1}", G.Cfg.UserName, NgUtils.EnDeCode(G.Cfg.Password));
            // encrypt it
            Crypto cr = new Crypto("CRYPTO_KEY_PLACEHOLDER");
            // The username and processed password are encrypted, then URL-encoded, and sent as a
            // single userdetails form field.
            parms = "userdetails=" + NgUtils.UrlEncode(cr.Encrypt(parms));
            // set our user agent string, tell us who we are, helpful for the webserver
            G.Http.UserAgent = string.Format("NDU ({0}  {1} {2} bw_DoWork_DatabaseSize)", G.Cfg.verStrLong,
                G.Cfg.UserName, G.Cfg.AgentID);
            // The request is posted through the server list in G.Http.ServerUrls. On success, the
            // ref parameter is overwritten with the server's reply, which becomes the worker
            // result.
            if (G.Http.PostDataUsingCascading("pdu.historydownloads.cobra.01.php", G.Http.ServerUrls, ref parms))
            {
                e.Result = parms;
            }
            else
            {
                e.Result = null;
            }

        }

        /// <summary>
        /// Worker errors are written to the log. A string reply is parsed into G.Cfg.DatabaseSizes
        /// and then saved.
        /// </summary>
        private void bw_RunWorkerCompleted_DatabaseSize(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    // got a problem posting the data
                    // resort to some notification
                    G.Cfg.AddLogLine("Error downloading History Download Size");
                    G.Cfg.AddLogLine(e.Error.Message);
                    G.Cfg.AddLogLine("Return: " + (e.Error.InnerException)?.ToString());
                }
                else if (e.Result != null && e.Result is string)
                {
                    // here we trap the fact the login was ok, but we need to retrieve the payload.

                    try
                    {
                        XmlDocument x = new XmlDocument();
                        x.LoadXml(e.Result as string);
                        XmlNodeList nl =
                            x.SelectNodes("/historydownloads/files/file");
                        // The existing size list is replaced only when the reply contains at least
                        // one file entry. An empty reply keeps the old list, which is still saved
                        // again below.
                        if (nl.Count > 0)
                        {
                            G.Cfg.DatabaseSizes = new DatabaseSizeListClass();
                        }
                        foreach (XmlNode n in nl)
                        {
                            string fileSizeStr = n.SelectSingleNode("filesize").InnerText;
                            string uncompressedStr = n.SelectSingleNode("uncompressedsize").InnerText;
                            string dbname = n.SelectSingleNode("dbname").InnerText;
                            Int64 fileSize = 0;
                            try
                            {
                                // Sizes arrive in bytes and are reduced to whole megabytes by
                                // integer division. For example, 5,242,880 becomes 5, and
                                // 1,048,575 becomes 0.
                                fileSize = Convert.ToInt64(fileSizeStr);
                                // in MB
                                fileSize = fileSize / 1024 / 1024;
                            }
                            catch { }
                            Int64 uncompressedSize = 0;
                            try
                            {
                                uncompressedSize = Convert.ToInt64(uncompressedStr);
                                // in MB
                                uncompressedSize = uncompressedSize / 1024 / 1024;
                            }
                            catch { }
                            G.Cfg.DatabaseSizes.Databases.Add(new DatabaseSizeClass(dbname, fileSize, uncompressedSize));
                        }
                        G.Cfg.SavePersistentSettings();
                    }
                    catch (Exception exc)
                    {
                        // Parse failures are logged only when credentials are present, which keeps
                        // logs quiet for users who have not logged in.
                        if (G.Cfg.UserName.Trim() != "" &&
                            G.Cfg.Password != "")
                        {
                            G.Cfg.AddLogLine("Exception parsing History Download Size");
                            G.Cfg.AddLogLine(exc.Message);
                            G.Cfg.AddLogLine("Return: " + (e.Result as string));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates one cached section and, if anything changed, rebuilds the whole HTML service
        /// text. GenericBulletin always triggers a rebuild with no section of its own, so it only
        /// refreshes the current warning message.
        /// </summary>
        public void AddToServiceInfo(string text, ServiceWindowSection texttype)
        {
            bool isChanged = false;
            if (texttype == ServiceWindowSection.EditionStatus)
            {
                if (editionStatus != text)
                {
                    isChanged = true;
                    editionStatus = text;
                }
            }
            else if (texttype == ServiceWindowSection.EditionBulletin)
            {
                // For agent IDs 33 and 41, edition bulletins are blanked here and the Bulletins
                // section is left out below.
                if (G.Cfg.AgentID == 33 || G.Cfg.AgentID == 41)
                { text = ""; }
                if (editionBulletins != text)
                {
                    isChanged = true;
                    editionBulletins = text;
                }
            }
            else if (texttype == ServiceWindowSection.GenericBulletin)
            {
                isChanged = true;
            }

            if (isChanged)
            {
                string info = "";
                info += " <h4>Editions:</h4>" + editionStatus;
                // Two breaks separate edition status from bulletins, but only when both are
                // non-blank.
                if (editionBulletins.Trim() != "")
                {
                    if (editionStatus.Trim() != "")
                    {
                        info += @"</br></br>";
                    }
                    info += editionBulletins;
                }

                if (G.Cfg.AgentID != 33 && G.Cfg.AgentID != 41)
                {
                    info += "<h4>Bulletins:</h4>" + G.Cfg.PS.WarningMessage;
                }

                SetServiceInformationText(info);
            }
        }
  
        /// <summary>
        /// Rebuilds the subscription grid from the configured packages, one row per package with
        /// name, status text and expiry.
        /// </summary>
        public void UpdateSubscriptionGrid()
        {
            if (this.gridControlSubscriptions.InvokeRequired)
            {
                UpdateSubscriptionGridHandler d = new UpdateSubscriptionGridHandler(UpdateSubscriptionGrid);
                this.Invoke(d, new object[] { });
            }
            else
            {
                // While the update button shows a cancel caption, an update or export is running
                // and the grid is left untouched.
                if (btnUpdate.Text == "Cancel Update" || btnUpdate.Text == "Cancel Export")
                {
                    return;
                }
                dataSubscriptions.BeginLoadData();
                gridViewSubscriptionStatus.BeginDataUpdate();

                try
                {
                    dataSubscriptions.Clear();

                    if (G.Cfg.PS.Subscription.Packages.Count > 0)
                    {

                        foreach (Alvolix.Subscriptions.PackageClass package in G.Cfg.PS.Subscription.Packages)
                        {
                            string expires = "Not Subscribed";
                            string subStatus = "Not Subscribed";
                            // A package with no licences keeps "Not Subscribed" in both columns.
                            if (package.Licences >= 1)
                            {
                                expires = package.Expiry.ToShortDateString();

                                // Expiry is compared by calendar day in UTC. A package expiring
                                // today still counts as active.
                                if (package.Expiry.Date < System.DateTime.UtcNow.Date)
                                {
                                    //' expired
                                    if (package.Trial)
                                    {
                                        subStatus = "Trial expired on " + expires;
                                    }
                                    else
                                    {
                                        subStatus = "Subscription expired on " + expires;
                                    }
                                }
                                else
                                {
                                    // A trial takes priority over tester categories: 1 shows beta,
                                    // 2 shows alpha, and anything else shows a full subscription.
                                    if (package.Trial)
                                    {
                                        subStatus = "Trial to " + expires;
                                    }
                                    else if (G.Cfg.PS.TesterCat == 1)
                                    {
                                        subStatus = "Beta tester until " + expires;
                                    }
                                    else if (G.Cfg.PS.TesterCat == 2)
                                    {
                                        subStatus = "Alpha tester until " + expires;
                                    }
                                    else
                                    {
                                        subStatus = "Full subscription to " + expires;
                                    }
                                }
                            }
                            dataSubscriptions.Rows.Add(new object[] { package.Name,
                                                subStatus, expires });
                        }
                    }
                    else
                    {
                        dataSubscriptions.Rows.Add(new object[] { "n/a", 
                                                "No subscription information found", "No subscription information found"});
                    }
                }
                catch { }
                finally
                {
                    dataSubscriptions.EndLoadData();
                    gridViewSubscriptionStatus.EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Loads each selected task from its "&lt;name&gt;.ntf" file in the export tasks folder.
        /// Tasks that fail to load are left out, so the result can be shorter than the selection or
        /// empty.
        /// </summary>
        internal List<AlvolixTaskClass> GetSelectedExportTasks()
        {

            List<string> tasknames = GetAllExportTasksIfAny();
            if (tasknames == null) return null;
            if (tasknames.Count < 0) return null;

            List<AlvolixTaskClass> mytasks = new List<AlvolixTaskClass>();
            // collect the tasks
            AlvolixTaskExporter localTaskExporter = new AlvolixTaskExporter(G.Cfg.DataPth);
            string folder = Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks");
            foreach (string taskname in tasknames) {
                AlvolixTaskClass task;
                string file = Path.Combine(folder, taskname + ".ntf");
                if (localTaskExporter.LoadTaskFromFile(file, out task) == ExportOperationResult.Success)
                {
                    mytasks.Add(task);
                }
            }
            return mytasks;
        }
    }
}
