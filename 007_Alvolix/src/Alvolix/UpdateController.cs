using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Distribution;

namespace Alvolix
{
    /// <summary>
    /// Runs the updater behind its main window: it takes the core library's callbacks (G), owns
    /// the tray icon and the schedule, and answers the window's events (ToggleUpdate,
    /// ExitProgram, PostNotifyMessage, DoDetermineNextUpdateTime, GetLastUpdatedEdition(Ex)).
    /// </summary>
    public class UpdateController
    {
        private MainForm form;
        private NotifyIcon trayIcon;
        private readonly LogoffClass logoff = new LogoffClass();
        private volatile UpdateRun run;
        private readonly System.Windows.Forms.Timer scheduleTimer = new System.Windows.Forms.Timer { Interval = 1000 };

        /// <summary>When the next update is due (DateTime.MaxValue in manual mode).</summary>
        public DateTime NextUpdateTime { get; private set; } = DateTime.MaxValue;

        /// <summary>How often the window has asked to start or cancel an update.</summary>
        public int UpdateToggles { get; private set; }

        /// <summary>The core library's callback (G.Cfg.NgCallbackProc).</summary>
        public void Callback(CallbackFlag flag, int param1, int param2, string msg, bool log)
        {
            if (log && G.Cfg != null)
                G.Cfg.AddLogLine(flag + ": " + msg);
            form?.ShowExportResult(flag, msg);
        }

        /// <summary>Takes the window's events, puts the tray icon up and works out the next update.</summary>
        public void Attach(MainForm mainForm)
        {
            form = mainForm;
            form.ToggleUpdate += OnToggleUpdate;
            form.ExitProgram += OnExitProgram;
            form.PostNotifyMessage += OnPostNotifyMessage;
            form.DoDetermineNextUpdateTime += DetermineNextUpdateTime;
            form.GetLastUpdatedEdition += OnGetLastUpdatedEdition;
            form.GetLastUpdatedEditionEx += OnGetLastUpdatedEditionEx;

            trayIcon = new NotifyIcon
            {
                Icon = form.Icon,
                Text = G.Cfg.Agent.nduProductName,
                ContextMenuStrip = form.cmPopup,
                Visible = true
            };
            trayIcon.DoubleClick += (s, e) =>
            {
                form.Show();
                form.WindowState = FormWindowState.Normal;
                form.Activate();
            };
            form.FormClosed += (s, e) => trayIcon.Visible = false;

            DetermineNextUpdateTime();
            form.UpdateStatusLabels();
            scheduleTimer.Tick += (s, e) => OnScheduleTick();
            form.FormClosed += (s, e) => scheduleTimer.Stop();
            scheduleTimer.Start();
        }

        /// <summary>When the next update is due and no run is going, starts it and works out the one after.</summary>
        private void OnScheduleTick()
        {
            if (run != null || G.Cfg.Tzi.AdjustedLocalTimeNow < NextUpdateTime)
                return;
            G.Cfg.AddLogLine("Scheduled update");
            StartRun("RunExportTasksAfterScheduledUpdate");
            DetermineNextUpdateTime();
        }

        private void OnToggleUpdate()
        {
            UpdateToggles++;
            G.Cfg.AddLogLine(form.IsUpdating ? "Update cancel requested" : "Update requested");
            if (run != null)
            {
                run.Cancel();
                return;
            }
            StartRun("RunExportTasksAfterManualUpdate");
        }

        /// <summary>
        /// Starts a run, recorded as the last update attempt (LastUpdate); the Active export tasks
        /// go with it when the registry switch exportSetting is set.
        /// </summary>
        private void StartRun(string exportSetting)
        {
            run = new UpdateRun(form.SetLabelStatusTop);
            if (Convert.ToBoolean(NduRegFuncs.ReadNduTradApps(exportSetting, false)))
                run.ExportTasks = form.GetActiveExportTasks();
            NduRegFuncs.WriteNduTradApps("LastUpdate", G.Cfg.Tzi.AdjustedLocalTimeNow);
            form.IsUpdating = true;
            new Thread(() =>
            {
                run.Run();
                run = null;
                form.IsUpdating = false;
                if (!form.IsDisposed)
                    form.UpdateStatusLabels();
            }) { IsBackground = true, Name = "UpdateRun" }.Start();
        }

        private void OnExitProgram()
        {
            G.Cfg.AddLogLine("Exit requested");
            trayIcon.Visible = false;
            form.Close();
            Application.Exit();
        }

        private void OnPostNotifyMessage(int message)
        {
            G.Cfg.AddLogLine("Notify message " + message);
        }

        /// <summary>
        /// The next update from the update mode (registry SyncSetting): manual (0) none,
        /// scheduled (1) the next UserDefinedSyncTime of day, automatic (2) the next edition
        /// that any database publishes.
        /// </summary>
        public void DetermineNextUpdateTime()
        {
            DateTime now = G.Cfg.Tzi.AdjustedLocalTimeNow;
            int syncSetting = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("SyncSetting", 2));
            if (syncSetting == 0)
            {
                NextUpdateTime = DateTime.MaxValue;
            }
            else if (syncSetting == 1)
            {
                DateTime at = NduRegFuncs.ReadNduTradApps("UserDefinedSyncTime", now.Date.AddHours(20));
                DateTime next = now.Date.Add(at.TimeOfDay);
                NextUpdateTime = next > now ? next : next.AddDays(1);
            }
            else
            {
                NextUpdateTime = G.Cfg.PS.Editions.Count > 0 ? G.Cfg.PS.Editions.Min(e => e.CalcNextDateBasedOnExchangeDate()) : DateTime.MaxValue;
            }
            G.Cfg.AddLogLine("Next update: " + (NextUpdateTime == DateTime.MaxValue ? "none" : NextUpdateTime.ToString("yyyy-MM-dd HH:mm")));
        }

        private string OnGetLastUpdatedEdition(string dbname, DBType typeofdb, bool active, out DateTime lastDate, out string lastEditionName)
        {
            return logoff.getLastUpdatedEdition(dbname, active, out lastDate, out lastEditionName);
        }

        private string OnGetLastUpdatedEditionEx(string dbname, DBType typeofdb, bool active, out DateTime lastDate, out string lastEditionName, out int dbOrder)
        {
            string s = OnGetLastUpdatedEdition(dbname, typeofdb, active, out lastDate, out lastEditionName);
            var info = File.Exists(G.Cfg.SqlDbPth + CleanName(dbname) + ".databaseinfo.cobra") ? CobraExtraTools.GetCobraDatabaseInfo(CleanName(dbname)) : null;
            dbOrder = info != null ? info.DbOrder : 0;
            return s;
        }

        private static string CleanName(string dbname)
        {
            return dbname.Replace("price_", "").Replace("core_", "");
        }
    }
}
