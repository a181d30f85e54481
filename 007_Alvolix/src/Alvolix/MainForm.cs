/*
 * Builds and drives the application's main window: the constructor times and logs each startup
 * stage, creates the DataTables behind the subscription, database, edition, holiday and
 * export-task grids, and fills the settings controls from values read through
 * NduRegFuncs.ReadNduTradApps, each with a default. User actions such as the update button, the
 * status icon and the added system-menu item are turned into the ToggleUpdate and ExitProgram
 * events rather than handled here. Methods that can be reached from worker threads check
 * InvokeRequired and re-run themselves on the UI thread through Invoke. Third-party integration
 * (the Integration tab and the gallery of sources) is shown only when the flavour name allows it
 * and NDUThirdPartyControl reports it allowed. OnLoad subscribes to system time and display
 * changes and OnClosed removes those handlers and the third-party callbacks again.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraSplashScreen;
using Alvolix.LocalDBTracker;
using Alvolix.Properties;
using Alvolix.Utils;
using CalriNex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace Alvolix {
    public partial class MainForm : Form {
        /// <summary>
        /// Popup menu that the constructor gives a single "Settings" entry.
        /// </summary>
        internal ContextMenuStrip cmPopup = new ContextMenuStrip();
        private IntPtr eventMask = IntPtr.Zero;
        private IntPtr eventMask2 = IntPtr.Zero;
        private string editionStatus = "Checking edition status";
        private string editionBulletins = "";
        private string displayExchange = "";
        private DialogResult dbWindowResult = DialogResult.No;
        private DialogResult passwordWindowResult = DialogResult.No;
        private DBTracker localDBs = new DBTracker();
        private ArrayList holsInExchangeState = new ArrayList();
        private List<EditionWarningState> editionWarningStateList = new List<EditionWarningState>();
        private DateTime holsThisMonthLoaded = DateTime.MaxValue;
        private DateTime lastUpdateLastTimeFlashed = DateTime.MinValue;

        public event DetermineNextUpdateEvent DoDetermineNextUpdateTime;

        public event GetLastUpdatedEditionHandler GetLastUpdatedEdition;

        public event GetLastUpdatedEditionExHandler GetLastUpdatedEditionEx;

        public string CurrentStateOverrideMessage { get; internal set; }

        /// <summary>
        /// Read fresh on every access; any exception from the store is swallowed and
        /// DateTime.MinValue is returned, which the third-party sync colouring below relies on.
        /// </summary>
        private DateTime lastUpdate {
            get {
                DateTime lu = DateTime.MinValue;
                try {
                    lu = NduRegFuncs.ReadNduTradApps("LastUpdate", lu);
                } catch { }
                return lu;
            }
        }

        /// <summary>
        /// When called off the UI thread it re-invokes itself through Invoke so that Handle is read
        /// on the owning thread; the result is true only when the OS foreground window is exactly
        /// this form.
        /// </summary>
        public bool IsFormInForeground() {
            if (this.InvokeRequired) {
                EmptyBoolReturnCallback d = new EmptyBoolReturnCallback(IsFormInForeground);
                return (bool)this.Invoke(d);
            }
            return GetForegroundWindow() == this.Handle;
        }

        /// <summary>
        /// The conditions short-circuit left to right, so the foreground check, which may block on
        /// Invoke, runs only for a visible, non-minimised form.
        /// </summary>
        public bool IsMainFormVisibleToUser {
            get {
                if (this.Visible && (this.WindowState != FormWindowState.Minimized) && IsFormInForeground()) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The setting is checked before the thread test, so with taskbar alerts off the call
        /// returns at once on any thread; Error and Warning set their icon and every other value
        /// clears the overlay.
        /// </summary>
        public void SetMinimisedTaskbarErrorState(OverlayIcon overlayType) {
            if (!Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("AllowTaskbarAlerts", true))) {
                return;
            }

            if (labelExportInfo.InvokeRequired) {
                SetTaskbarErrorStateCallback d = new SetTaskbarErrorStateCallback(SetMinimisedTaskbarErrorState);
                this.Invoke(d, new object[] { overlayType });
                return;
            }

            if (overlayType == OverlayIcon.Error) {
                tbNotificationAssistant.OverlayIcon = Properties.Resources.error;
                return;
            }
            if (overlayType == OverlayIcon.Warning) {
                tbNotificationAssistant.OverlayIcon = Properties.Resources.warning;
                return;
            }
            tbNotificationAssistant.OverlayIcon = null;
        }

        /// <summary>
        /// Wraps the native FlashWindowEx for the given form; cbSize must hold the struct's
        /// marshalled size, and uCount is set to UInt32.MaxValue with a zero timeout.
        /// </summary>
        public static bool FlashWindowEx(Form form) {
            IntPtr hWnd = form.Handle;
            FLASHWINFO fInfo = default(FLASHWINFO);

            fInfo.cbSize = Convert.ToUInt32(Marshal.SizeOf(fInfo));
            fInfo.hwnd = hWnd;
            fInfo.dwFlags = 15;
            fInfo.uCount = UInt32.MaxValue;
            fInfo.dwTimeout = 0;

            return FlashWindowEx(ref fInfo);
        }

        /// <summary>
        /// For an MDI child, WM_GETMINMAXINFO is answered with the form's own MinimumSize and, when
        /// either MaximumSize dimension is non-zero, its MaximumSize, because an MDI parent would
        /// otherwise not enforce them; the edited struct must be written back into LParam to take
        /// effect.
        /// </summary>
        protected override void WndProc(ref Message msg) {
            if (!this.DesignMode) {
                if (IsMdiChild) {
                    if (msg.Msg == WM_GETMINMAXINFO) {
                        MINMAXINFO mmi = (MINMAXINFO)msg.GetLParam(typeof(MINMAXINFO));
                        mmi.ptMinTrackSize.x = this.MinimumSize.Width;
                        mmi.ptMinTrackSize.y = this.MinimumSize.Height;
                        if (this.MaximumSize.Width != 0 || this.MaximumSize.Height != 0) {
                            mmi.ptMaxTrackSize.x = this.MaximumSize.Width;
                            mmi.ptMaxTrackSize.y = this.MaximumSize.Height;
                        }
                        Marshal.StructureToPtr(mmi, msg.LParam, true);
                    } else if (msg.Msg == 0x112) {
                        // The system-menu item added in the constructor carries the command id
                        // m_ExitProgram; picking it raises ExitProgram if anyone subscribed.
                        if ((msg.WParam.ToInt32() == m_ExitProgram) && (ExitProgram != null)) {
                            ExitProgram();
                        }
                    }
                }
                // Base processing runs only outside design mode.
                base.WndProc(ref msg);
            }
        }

        public MainForm() {
            // dt is reset after each stage so every log line reports the time of that stage alone.
            DateTime dt = DateTime.Now;
            this.InitializeComponent();
            G.Cfg.AddMemoryStatusLogLine((DateTime.Now - dt).ToString() + " to InitializeComponent");
            dt = DateTime.Now;
            G.Cfg.AddMemoryStatusLogLine(Alvolix.Utils.Volid.RamUsageDetail);

            // The mode goes first: Mono scales as soon as the dimensions are set, by the old
            // mode's (96 dpi) measure, which would blow the window up sixteenfold.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            // Double-buffered user painting reduces flicker when the form repaints.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            cmPopup.Items.Add("Settings", null, this.toolStripMenuItemSettings_Clicked);
            // The update button and the status icon ("Click to ...") start or cancel an update.
            this.btnUpdate.Click += (s, e) => ToggleUpdate?.Invoke();
            this.pictureBoxStatusIcon.Click += (s, e) => ToggleUpdate?.Invoke();

            this.ResetTabRegion();

            string ver;

            // The exit item is appended once; a failure is logged and construction carries on
            // without it.
            if (m_SystemMenu == null) {
                try {
                    this.m_SystemMenu = SystemMenu.FromForm(this);
                    this.m_SystemMenu.AppendSeparator();
                    this.m_SystemMenu.AppendMenu(m_ExitProgram, "Exit Program");
                } catch (Exception ex) {
                    G.Cfg.AddLogLine("Could not add a EXIT menu");
                    G.Cfg.AddLogLine(ex.ToString());
                }
            }

            this.SelectMainTab();

            this.SelectTab(tabUpdate);

            tabControlMain.SelectedTab = pageUpdate;

            tabWatchlistLib.Visible = GetWatchlistLibVisibleState();
            tabTools.Visible = GetToolsVisibleState();
            tabIntegration.Visible = GetIntegrationTabVisibleState();

            SetupToolsTabIconVisibilityState();
            // The stored splitter position is cast to int, with 100 as the default.
            splitContainer1.SplitterDistance = (int)NduRegFuncs.ReadNduTradApps("MainSplitterSize", 100);

            // Empty messages are skipped, so no blank system message or bulletin is shown.
            if (G.Cfg.PS.SystemMessage != "") {
                SetLabelSystemMessage(G.Cfg.PS.SystemMessage);
            }
            if (G.Cfg.PS.WarningMessage != "") {
                AddToServiceInfo(G.Cfg.PS.WarningMessage, ServiceWindowSection.GenericBulletin);
            }

            ver = GetAssemblyVersionString();

            SetLabelProgramVersion(ver);

            ver = GetExportAPIVersionString();
            SetExportVersionLabel(ver);

            SetAgentGUILabels();

            G.Cfg.AddLogLine((DateTime.Now - dt).ToString() + " to General Startup!");
            dt = DateTime.Now;

            // Each table is built inside BeginInit/EndInit and then bound to its grid; the column
            // names are the field names the grids and other code use, so renaming one breaks that
            // binding.
            this.dataSubscriptions = new System.Data.DataTable("ColumnsTable");
            this.dataSubscriptions.BeginInit();

            this.AddColumn(dataSubscriptions, "Subscription", typeof(System.String), true);
            this.AddColumn(dataSubscriptions, "SubToDate", typeof(System.String), true);
            this.AddColumn(dataSubscriptions, "LastUpdated", typeof(System.String), true);

            this.dataSubscriptions.EndInit();
            gridControlSubscriptions.DataSource = dataSubscriptions;

            this.dataDB = new System.Data.DataTable("DBColumnsTable");
            this.dataDB.BeginInit();

            this.AddColumn(dataDB, "selected", typeof(System.Boolean), false);
            this.AddColumn(dataDB, "finalonly", typeof(System.Boolean), false);
            this.AddColumn(dataDB, "dbstate", typeof(System.String), true);
            this.AddColumn(dataDB, "database", typeof(System.String), true);
            this.AddColumn(dataDB, "lastdate", typeof(System.String), true);
            this.AddColumn(dataDB, "lastedition", typeof(System.String), true);
            this.AddColumn(dataDB, "originalname", typeof(System.String), true);
            this.AddColumn(dataDB, "isvaliddb", typeof(System.Boolean), true);
            this.AddColumn(dataDB, "dbextent", typeof(System.String), true);
            this.AddColumn(dataDB, "isactive", typeof(System.Boolean), false);

            this.dataDB.EndInit();

            gridControlDatabases.DataSource = dataDB;

            gridControlDatabases.ToolTipController = defaultToolTipController1.DefaultController;

            this.dataEditions = new System.Data.DataTable("EditionsColumnsTable");
            this.dataEditions.BeginInit();

            // Edition and holiday dates are typed DateTime, not string, so their grids can sort
            // and format them as dates.
            this.AddColumn(dataEditions, "editime", typeof(System.DateTime), false);
            this.AddColumn(dataEditions, "edidatabase", typeof(System.String), false);
            this.AddColumn(dataEditions, "editype", typeof(System.String), true);
            this.AddColumn(dataEditions, "edikeycontents", typeof(System.String), true);


            this.dataEditions.EndInit();

            gridControlEditionSched.DataSource = dataEditions;



            this.dataHolidays = new System.Data.DataTable("HolidaysColumnsTable");
            this.dataHolidays.BeginInit();

            this.AddColumn(dataHolidays, "edidate", typeof(System.DateTime), false);
            this.AddColumn(dataHolidays, "ediholiday", typeof(System.String), false);
            this.AddColumn(dataHolidays, "ediexchange", typeof(System.String), true);

            this.dataHolidays.EndInit();

            this.gridControlHolidays.DataSource = dataHolidays;


            this.dataExportTasks = new System.Data.DataTable("ExportTasksTable");
            this.dataExportTasks.BeginInit();

            this.AddColumn(dataExportTasks, "selected", typeof(System.Boolean), false);
            this.AddColumn(dataExportTasks, "taskname", typeof(System.String), false);
            this.AddColumn(dataExportTasks, "taskstate", typeof(System.String), false);
            this.AddColumn(dataExportTasks, "tasklastrun", typeof(System.String), false);

            this.dataExportTasks.EndInit();

            gridControlExportTasks.DataSource = dataExportTasks;

            G.Cfg.AddMemoryStatusLogLine((DateTime.Now - dt).ToString() + " to Setup grids!");
            dt = DateTime.Now;
            G.Cfg.AddMemoryStatusLogLine(Alvolix.Utils.Volid.RamUsageDetail);


            try {
                // inStartup stays true while the settings controls are filled and is cleared in
                // finally, so it is false again even if loading throws.
                this.inStartup = true;

                this.lblStockMarketSuffix.Visible = false;
                this.picStockMarketSuffex.Visible = false;


                // 0 is manual, 1 scheduled and 2 automatic; any stored value outside 0..2 falls
                // back to automatic, e.g. a stored 5 becomes 2 and ticks radioButtonUpdateAuto.
                int sync_Gui = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("SyncSetting", 2));
                if ((sync_Gui < 0) || (sync_Gui > 2)) {
                    sync_Gui = 2;
                }
                this.radioButtonUpdateAuto.Checked = (sync_Gui == 2);
                this.radioButtonUpdateMan.Checked = (sync_Gui == 0);
                this.radioButtonUpdateSched.Checked = (sync_Gui == 1);

                bool exportTasksAfterManualUpdate = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("RunExportTasksAfterManualUpdate", false));
                this.chkRunExportTasksAfterManualUpdate2.Checked = exportTasksAfterManualUpdate;
                this.chkRunExportTasksAfterManualUpdate2.Enabled = true;
                


                bool exportTasksAfterScheduledUpdate = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("RunExportTasksAfterScheduledUpdate", false));

                this.chkRunExportTasksAfterScheduledUpdate2.Checked = exportTasksAfterScheduledUpdate ;
                this.chkRunExportTasksAfterScheduledUpdate2.Enabled = true;
                


                if (sync_Gui == -1) {
                    sync_Gui = 2;
                }

                // Only manual mode lets the user pick a server; the other modes select the default
                // entry and disable the group, and scheduled mode also enables the update time
                // editor.
                if (sync_Gui == 0) {
                    this.serverSelectRDOGroupEnabledState(true);
                } else {
                    this.serverSelectRDOGroupSetSelect(0);
                    this.serverSelectRDOGroupEnabledState(false);

                    if (sync_Gui == 1) {
                        this.timeEditSingleUpdateTime.Enabled = true;
                    }
                }

                this.txtUsername.Text = G.Cfg.UserName.Trim();
                // The stored password is passed through NgUtils.EnDeCode before it is shown.
                this.txtPassword1.Text = NgUtils.EnDeCode(G.Cfg.Password);

                bool runOnStartup = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("RunOnStartup", true));
                this.chkRunOnWindowsStart.Checked = runOnStartup;

                bool NDU_Lib_startHidden = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("ShowAsMiniWindow", false));
                this.chkShowAsMiniWindow.Checked = NDU_Lib_startHidden;

                // "Show after loading" can be changed only when the program runs at Windows start.
                this.chkShowProgramAfterLoading.Enabled = runOnStartup;
                
                // 0 unticks the box, 1 and 2 both tick it, and any other value leaves it as the
                // designer set it.
                int showType = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("ShowWindowTypeOnStartup", 0));
                if (showType == 0) {
                    this.chkShowProgramAfterLoading.Checked = false;
                } else if (showType == 1) {
                    this.chkShowProgramAfterLoading.Checked = true;
                } else if (showType == 2) {
                    this.chkShowProgramAfterLoading.Checked = true;
                }

                bool showPopUps = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("PopUpBalloonShowOnError", true));
                this.chkPopBalloonOnError.Checked = showPopUps;

                showPopUps = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("PopUpBalloonShowOnDBError", true));
                this.chkPopBalloonOnDBFailedUpdate.Checked = showPopUps;

                showPopUps = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("PopUpBalloonShowOnDBUpdate", false));
                this.chkPopBalloonOnDBUpdate.Checked = showPopUps;

                showPopUps = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("PopUpBalloonShowOnLowDiskSpace", true));
                this.chkPopBalloonOnDiskSpaceLow.Checked = showPopUps;

                Int32 disklimit;

                try {
                    // The low-disk threshold is capped at 30, e.g. a stored 50 shows as 30; if
                    // reading or assigning throws, 5 is shown instead.
                    disklimit = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("PopUpBalloonLowDiskSpaceValue", 5));
                    if (disklimit > 30) {
                        disklimit = 30;
                    }
                    this.numDiskSpaceLowLimit.Value = disklimit;
                } catch {
                    this.numDiskSpaceLowLimit.Value = 5;
                }

                showPopUps = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("AllowPopupAlerts", true));
                this.chkShowAlertViaPopup.Checked = showPopUps;

                showPopUps = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("AllowTaskbarAlerts", true));
                this.chkShowAlertViaTaskbar.Checked = showPopUps;

                // The default scheduled time is 20:00 on the adjusted UTC date; the fallback after
                // a failed read is 20:00 on the local date.
                DateTime dtDefaulTimeValue = G.Cfg.Tzi.AdjustedUtcTimeNow.Date.AddHours(20);

                try {
                    this.timeEditSingleUpdateTime.Time = NduRegFuncs.ReadNduTradApps("UserDefinedSyncTime", dtDefaulTimeValue);
                } catch {
                    this.timeEditSingleUpdateTime.Time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 20, 0, 0, 0);
                }

                this.cboThreadUsage.SelectedIndex = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("ThreadPriority", 2));

                // Older stored indexes are remapped to the current list order before selection.
                this.cboSegmentedDownloadType.SelectedIndex = this.convertOLDSegDBIDIndexToNewIndex(Convert.ToInt32(NduRegFuncs.ReadNduTradApps("SegmentedType", 0)));


                // This overrides the default-server selection made above, so the radio group ends
                // up showing G.Http.CurrentSvrNr whatever the update mode.
                this.serverSelectRDOGroupSetSelect(G.Http.CurrentSvrNr);
                // Timeout is held in milliseconds and shown in whole seconds, e.g. 30000 shows as
                // 30 and 30500 also as 30 through integer division.
                this.edtTimeOut.Value = G.Http.Timeout / 1000;

                // NoProxy and ManualProxy map to their buttons; every other access type is shown
                // as automatic proxy.
                if (G.Http.AccessType == AccessTypes.NoProxy) {
                    this.radioButtonNoProxy.Checked = true;
                } else if (G.Http.AccessType == AccessTypes.ManualProxy) {
                    this.radioButtonManProxy.Checked = true;
                } else {
                    this.radioButtonAutoProxy.Checked = true;
                }

                this.txtManualProxyURI.Text = G.Http.ProxyServerURI.Trim();


                // Manual proxy with no address can't be used, so the form shows automatic proxy
                // instead.
                if ( (this.txtManualProxyURI.Text == "") &&  (this.radioButtonManProxy.Checked) ) {
                    this.radioButtonAutoProxy.Checked = true;
                };

                this.edtManualProxyPort.Value = G.Http.ProxyPort;
                this.txtManualProxyUsername.Text = G.Http.ProxyUsername.Trim();
                this.txtManualProxyPassword.Text = G.Http.ProxyPassword.Trim();
                this.txtManualProxyDomain.Text = G.Http.ProxyDomain.Trim();

                // The manual proxy fields are editable only while manual proxy is chosen.
                this.SetProxyEditEnableStates(this.radioButtonManProxy.Checked);

                Boolean us = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("personalmessageflashing", false));
                if (us) {
                    var nn = (string)NduRegFuncs.ReadNduTradApps("personalmessage", "");
                    EnablePersonaMessageTimer();
                }

                // For agent ids 33 and 41 the login is relabelled as a member id and the bulletin,
                // change-log and remote access items are hidden.
                if ((G.Cfg.AgentID == 33) || (G.Cfg.AgentID == 41)) {
                    this.lblUsername.Text = "Member ID";
                    this.labelControl8.Text = "Member Details";
                    this.labelControl8.Appearance.Font = new Font("Tahoma", 8.25F);
                    this.labelControl8.Appearance.ForeColor = SystemColors.ControlText;
                    this.labelControl8.Cursor = Cursors.Arrow;

                    this.labelHtmlBulletinsArchive.Visible = false;
                    this.labelHtmlVersionChangeLog.Visible = false;
                    this.simpleButton13.Visible = false;
                    this.btnRemoteAccess.Visible = false;
                    this.labelControl37.Visible = false;
                    this.pictureBox15.Visible = false;
                }


                G.Cfg.AddLogLine((DateTime.Now - dt).ToString() + " to Post Amibroker setup !");
                dt = DateTime.Now;

                dt = DateTime.Now;
                // Runs while inStartup is still true, as the last step of loading.
                this.UpdateSettingsGUI();
                G.Cfg.AddMemoryStatusLogLine((DateTime.Now - dt).ToString() + " to UpdateSettingsGUI");
                dt = DateTime.Now;
                G.Cfg.AddMemoryStatusLogLine(Alvolix.Utils.Volid.RamUsageDetail);

            } finally {
                this.inStartup = false;
            }
        }
        private string GetExportAPIVersionString() {
            string s = "";
            string localDir;
            try {
                //Create string of full URI for where updater files are located:
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                string selfPath = Uri.UnescapeDataString(uri.Path);
                localDir = System.IO.Path.GetDirectoryName(selfPath);
                string expoeterPath = System.IO.Path.Combine(localDir, "alvolix.exporter.dll");

                if (System.IO.File.Exists(expoeterPath)) {
                    var product = FileVersionInfo.GetVersionInfo(expoeterPath).FileVersion;
                    s += "Exporter Ver: " + product + ", ";
                }

                string apiPath = System.IO.Path.Combine(localDir, "EllaRel.DataAccess.API.dll");
                if (System.IO.File.Exists(apiPath)) {
                    var product = FileVersionInfo.GetVersionInfo(apiPath).FileVersion;
                    s += "API Ver: " + product;
                }
            } catch (Exception e) {
                G.Cfg.AddLogLine("Error trying to read versions for exporter and API");
                G.Cfg.AddLogLine(e.ToString());
            }

            return s;
        }

        /// <summary>
        /// Marshals to the UI thread if needed; the version text from GetExportAPIVersionString is
        /// appended after the fixed instructions.
        /// </summary>
        private void SetExportVersionLabel(string text) {
            if (labelExportInfo.InvokeRequired) {
                SetItemCallback d = new SetItemCallback(SetExportVersionLabel);
                this.Invoke(d, new object[] { text });
                return;
            }
            this.labelExportInfo.Text = "Click the \"Create\" button to construct an Export Task.  \"Active\" tasks can be set to run after an update via the tick options under Settings > Update Mode.\n\n" + text;
        }

        /// <summary>
        /// Maps a stored index from the old list order to the new one: 0 stays 0, 1 becomes 2, 2
        /// and 3 both become 1, and anything else gives 0.
        /// </summary>
        private Int32 convertOLDSegDBIDIndexToNewIndex(Int32 v) {
            switch (v) {
                case 0:
                    return 0;
                case 1:
                    return 2;
                case 2:
                    return 1;
                case 3:
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// The timer is stopped and the static SystemEvents and NDUThirdPartyControl handlers are
        /// removed, because static events keep a reference to the form and would keep calling it
        /// after close.
        /// </summary>
        protected override void OnClosed(EventArgs e) {
            base.OnClosed(e);
            try {
                if (lastUpdatetimer != null) {
                    if (lastUpdatetimer.Enabled) {
                        lastUpdatetimer.Stop();
                    }
                }
            } catch { }

            Microsoft.Win32.SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;

            NDUThirdPartyControl.DoCallbackToMainAssembly_UpdateGUI -= NDUThirdPartyControl_DoCallbackToMainAssembly_UpdateGUI;
            NDUThirdPartyControl.DoBackButton1 -= NDUThirdPartyControl_DoBackButton;
        }


        #region Events and Event Handlers

        public event ToggleUpdateEvent ToggleUpdate;
        public event UserExitProgram ExitProgram;
        public event GenericIntHandler PostNotifyMessage;
        #endregion

        /// <summary>
        /// Pairs with OnClosed, which removes both handlers again.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            Microsoft.Win32.SystemEvents.TimeChanged += new EventHandler(SystemEvents_TimeChanged);
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
        }

        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e) {
            this.EnsureMainScreenIsVisible();
        }

        void SystemEvents_TimeChanged(object sender, EventArgs e) {
            // clear timezone data, and refresh the edition list.
            TimeZoneInfo.ClearCachedData();
            this.UpdateEditionsGrid();
        }


        /// <summary>
        /// Marshals to the UI thread if needed; if the window's bounds overlap no current screen,
        /// for example after a monitor is removed, it is moved to the virtual-screen origin.
        /// </summary>
        protected void EnsureMainScreenIsVisible() {
            if (this.InvokeRequired) {
                GenericEmptyHandler setIconCb = new GenericEmptyHandler(this.EnsureMainScreenIsVisible);
                this.Invoke(setIconCb);
                return;
            }


            // Look for Screen which would intersect with our form
            foreach (Screen s in Screen.AllScreens) {
                if (s.Bounds.IntersectsWith(this.Bounds))
                    return;         // If the Main Form intersetcs with a Screen all is well
            }

            // Old Location not found, move main window.
            this.Location = new Point(0, 0);
            return;
        }

        /// <summary>
        /// Both the flavour check and NDUThirdPartyControl must allow third-party use for the
        /// Integration tab to be visible.
        /// </summary>
        private Boolean GetIntegrationTabVisibleState() {
            if (allowThirdPartyAssemblies()) {
                return __ISTHIRDPARTYVISIBLE();
            }

            return false;
        }

        private bool __ISTHIRDPARTYVISIBLE() {


            return NDUThirdPartyControl.IsThirdPartyAllowed();
        }

        /// <summary>
        /// Ticks the radio button matching p from 0 (default) to 4, with doCheckedChanged true only
        /// while the buttons change; a p outside 0..4 leaves all five unticked.
        /// </summary>
        private void serverSelectRDOGroupSetSelect(int p) {
            this.doCheckedChanged = true;

            this.rdoServerDefault.Checked = (p == 0);
            this.rdoServer1.Checked = (p == 1);
            this.rdoServer2.Checked = (p == 2);
            this.rdoServer3.Checked = (p == 3);
            this.rdoServer4.Checked = (p == 4);


            this.doCheckedChanged = false;
        }

        private void serverSelectRDOGroupEnabledState(bool p) {
            this.rdoServerDefault.Enabled = p;
            this.rdoServer1.Enabled = p;
            this.rdoServer2.Enabled = p;
            this.rdoServer3.Enabled = p;
            this.rdoServer4.Enabled = p;
        }

        /// <summary>
        /// The overlay splash is closed on every path, including when the third-party update
        /// throws.
        /// </summary>
        private void UpdateThirdPartySyncSGUI() {


            if (allowThirdPartyAssemblies() == true) {
                try {
                    this.__UPDATETHIRDPARTYSYNCGUI();
                } catch (Exception e) {
                    G.Cfg.AddLogLine("Exception updating Third party GUI");
                    G.Cfg.AddLogLine(e.ToString());
                } finally {
                    SplashScreenManager.CloseOverlayForm(splashScreenOverlayHandle);
                }
            } else {
                ShowThirdPartySycnInfo(false);
                SplashScreenManager.CloseOverlayForm(splashScreenOverlayHandle);
            }
        }

        /// <summary>
        /// Third-party assemblies are used only when the flavour name starts with "alvolix". The
        /// check uses the current culture and ignores case.
        /// </summary>
        private bool allowThirdPartyAssemblies() {
            return GlobalProcs.NduFlavorName.StartsWith("alvolix", StringComparison.CurrentCultureIgnoreCase);
        }


        /// <summary>
        /// An empty third-party database list hides the sync info panel; otherwise it is shown and
        /// the list is passed to its label.
        /// </summary>
        private void __UPDATETHIRDPARTYSYNCGUI() {
            string tplist = "";

            if (!CalriNex.NDUThirdPartyControl.IsThirdPartyAllowed()) {
                tplist = "";
            } else {
                tplist = CalriNex.NDUThirdPartyControl.GetThirdPartyDBList();
            }


            if (tplist == "") {
                ShowThirdPartySycnInfo(false);
            } else {
                ShowThirdPartySycnInfo(true);
            }

            Boolean first_entry = false;

            GalleryItemGroup galSource = null;

            // The gallery group, its layout and the click handler are set up only when the gallery
            // has no groups, so later calls leave the items as first built and don't attach the
            // handler twice.
            if (this.galleryThirdParty.Gallery.Groups.Count == 0) {

                galSource = new GalleryItemGroup();
                galSource.Caption = "";
                galSource.CaptionControlSize = new Size(0, 0);
                this.galleryThirdParty.Gallery.ShowItemText = true;
                this.galleryThirdParty.Gallery.Groups.Add(galSource);

                this.galleryThirdParty.Gallery.ImageSize = new Size(64, 64);
                this.galleryThirdParty.Gallery.AutoFitColumns = true;
                galleryThirdParty.Gallery.ItemClick += new GalleryItemClickEventHandler(galleryControl1_Gallery_ItemClick);

                first_entry = true;
            }

            // Sources are visited in alphabetical order of their enum names, and only available
            // ones become 64-pixel gallery items tagged with their enum value.
            foreach (ThirdPartySources rec in Enum.GetValues(typeof(ThirdPartySources)).Cast<ThirdPartySources>().OrderBy(x => x.ToString())) {
                if (NDUThirdPartyControl.IsThirdPartyAvaliableByType(rec)) {
                    // If in gallery control mode then load it
                    if ((first_entry) && (galSource != null)) {
                        GalleryItem galItem;

                        galItem = new GalleryItem(NDUThirdPartyControl.ThirdPartyIconByType(rec, NDUImageSize._32), NDUThirdPartyControl.ThirdPartyNameByType(rec), "");
                        galItem.Tag = rec;

                        galSource.Items.Add(galItem);
                    }
                }
            }

            this.SetLabelThirdDBList(tplist);



            string tptext = "";
            Color badcolor = Color.Red;

            // Colours the last sync time against the last update: within 2 days is green, within 5
            // orange, older red; e.g. with a last update on the 10th at noon, a sync on the 9th is
            // green, on the 6th orange and on the 4th red.
            try {
                DateTime tpdatetime = NduRegFuncs.ReadNduTradApps("LastSync", DateTime.MinValue);
                DateTime lastsyncupdate = lastUpdate;

                // A LastSync that is missing and so left at MinValue is reported as never
                // synchronised, in red.
                if (tpdatetime == DateTime.MinValue) {
                    tptext = "No previous succesful synchronization found!";
                    badcolor = Color.Red;
                } else if (tpdatetime >= lastsyncupdate.AddDays(-2)) {
                    tptext = tpdatetime.ToLongDateString() + " at " + tpdatetime.ToLongTimeString();
                    badcolor = Color.Green;
                } else if (tpdatetime >= lastsyncupdate.AddDays(-5)) {
                    tptext = tpdatetime.ToLongDateString() + " at " + tpdatetime.ToLongTimeString();
                    badcolor = Color.Orange;
                } else {
                    tptext = tpdatetime.ToLongDateString() + " at " + tpdatetime.ToLongTimeString();
                    badcolor = Color.Red;
                }
            } catch {
                tptext = "No previous succesful synchronization found";
                badcolor = Color.Red;
            }

            this.SetLabelThirdDBNewDataList(tptext, badcolor);
        }


    }
}
