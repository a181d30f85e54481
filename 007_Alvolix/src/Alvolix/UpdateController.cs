using System;
using System.Collections.Generic;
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
    /// ExitProgram, PostNotifyMessage, DoDetermineNextUpdateTime, GetLastUpdatedEdition(Ex)) and
    /// the trigger's flag file.
    /// </summary>
    public class UpdateController
    {
        private MainForm form;
        private NotifyIcon trayIcon;
        private readonly LogoffClass logoff = new LogoffClass();
        private volatile UpdateRun run;
        private readonly System.Windows.Forms.Timer scheduleTimer = new System.Windows.Forms.Timer { Interval = 1000 };
        /// <summary>No scheduled run starts before this time (the trigger's pausefivemin / pauseupdates).</summary>
        private DateTime pausedUntil = DateTime.MinValue;
        /// <summary>The update mode (SyncSetting) that NextUpdateTime was worked out for.</summary>
        private int syncSetting;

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
            form.FormClosed += (s, e) =>
            {
                trayIcon.Visible = false;
                scheduleTimer.Stop();
            };

            DetermineNextUpdateTime();
            form.UpdateStatusLabels();
            scheduleTimer.Tick += (s, e) => OnScheduleTick();
            scheduleTimer.Start();
            form.Shown += (s, e) =>
            {
                ReadTriggerFile(true);
                form.timerRemoteStartUpdate.Interval = 1000;
                form.timerRemoteStartUpdate.Tick += (s2, e2) => ReadTriggerFile(false);
                form.timerRemoteStartUpdate.Start();
            };
        }

        /// <summary>
        /// The trigger's commands: OBVERENTrigger writes obveren.flg (name=True/False a line) into
        /// the bin folder. It is read once at start and on the window's timer, deleted, and acted on:
        /// update/sync start a run, export runs the Active export tasks and close ends the program
        /// (after that run when one was asked for), donotshow keeps the window in the tray at start,
        /// pausefivemin / pauseupdates / resumeupdates hold back or free the schedule. When the mode
        /// (SyncSetting) changed, as the trigger's mode switches do, the next update is worked out again.
        /// </summary>
        private void ReadTriggerFile(bool atStart)
        {
            string file = G.Cfg.BinPth + "obveren.flg";
            List<string> flags;
            try
            {
                if (!File.Exists(file))
                    return;
                flags = File.ReadAllLines(file).Where(l => l.EndsWith("=True")).Select(l => l.Split('=')[0]).ToList();
                File.Delete(file);
            }
            catch (IOException)
            {
                return;
            }
            G.Cfg.AddLogLine("Trigger: " + string.Join(" ", flags));
            if (Convert.ToInt32(NduRegFuncs.ReadNduTradApps("SyncSetting", 2)) != syncSetting)
            {
                DetermineNextUpdateTime();
                form.UpdateStatusLabels();
            }
            if (flags.Contains("pauseupdates"))
                pausedUntil = DateTime.MaxValue;
            if (flags.Contains("resumeupdates"))
                pausedUntil = DateTime.MinValue;
            if (flags.Contains("pausefivemin"))
                pausedUntil = G.Cfg.Tzi.AdjustedLocalTimeNow.AddMinutes(5);
            if (atStart && flags.Contains("donotshow"))
                form.Hide();
            Action after = () =>
            {
                if (flags.Contains("export"))
                    new ExportDataClassGeneric { ExportTaskClassToRun = form.GetActiveExportTasks() }.StartExportingData();
                if (flags.Contains("close"))
                    form.BeginInvoke(new Action(OnExitProgram));
            };
            if ((flags.Contains("update") || flags.Contains("sync")) && run == null)
                StartRun(flags.Contains("export") ? null : "RunExportTasksAfterManualUpdate", after);
            else
                new Thread(new ThreadStart(after)) { IsBackground = true }.Start();
        }

        /// <summary>When the next update is due and no run is going, starts it and works out the one after.</summary>
        private void OnScheduleTick()
        {
            DateTime now = G.Cfg.Tzi.AdjustedLocalTimeNow;
            if (run != null || now < NextUpdateTime || now < pausedUntil)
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
        /// Starts a run, recorded as the last update attempt (LastUpdate) and, for the trigger, in
        /// IsUpdating; the Active export tasks go with it when the registry switch exportSetting is
        /// set; after, when given, runs once the run has ended.
        /// </summary>
        private void StartRun(string exportSetting, Action after = null)
        {
            run = new UpdateRun(form.SetLabelStatusTop);
            if (exportSetting != null && Convert.ToBoolean(NduRegFuncs.ReadNduTradApps(exportSetting, false)))
                run.ExportTasks = form.GetActiveExportTasks();
            NduRegFuncs.WriteNduTradApps("LastUpdate", G.Cfg.Tzi.AdjustedLocalTimeNow);
            NduRegFuncs.WriteNduTradApps("IsUpdating", "True");
            form.IsUpdating = true;
            new Thread(() =>
            {
                run.Run();
                run = null;
                form.IsUpdating = false;
                NduRegFuncs.WriteNduTradApps("IsUpdating", "False");
                if (!form.IsDisposed)
                    form.UpdateStatusLabels();
                after?.Invoke();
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
            syncSetting = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("SyncSetting", 2));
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
