using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Alvolix.Flags;
using Alvolix.Utils;
using Distribution;

namespace Alvolix
{
    /// <summary>
    /// One update run, as the update button starts it: sign-in, program upgrade, the missing
    /// databases (through the downloader that the setting SegmentedType chooses: 0 parallel with
    /// 10 threads, 2 parallel with 4, 1 single thread), the ngz and ngdbl files, the export tasks
    /// when set, and log-off. Each state goes to the status callback (MainForm.SetLabelStatusTop).
    /// </summary>
    public class UpdateRun
    {
        private readonly Action<UpdateStateType, string> status;
        private readonly ManualResetEvent finished = new ManualResetEvent(false);
        private volatile bool cancelled;
        private CallbackFlag finishFlag;
        private DownloadNewDBAsync3Bezzad parallel;
        private DownloadNewDBSinglePoorQuality single;
        private ExportDataClassGeneric exporter;

        /// <summary>The export tasks to run after the update; none when null.</summary>
        public List<Alvolix.Exporter.AlvolixTaskClass> ExportTasks;

        public UpdateRun(Action<UpdateStateType, string> status)
        {
            this.status = status;
        }

        public void Cancel()
        {
            cancelled = true;
            parallel?.Cancel();
            single?.Cancel();
            exporter?.Cancel();
        }

        /// <summary>Runs the update and returns the state it ended in (also shown).</summary>
        public UpdateStateType Run()
        {
            status(UpdateStateType.inProgress, null);
            UpdateStateType state = SignIn();
            if (state == UpdateStateType.inProgress_LoggedOn)
            {
                status(state, null);
                state = Update();
                if (!cancelled)
                    new LogoffClass().LogoffAndSendErrorLogs();
            }
            status(cancelled ? UpdateStateType.userAborted : state, null);
            return state;
        }

        /// <summary>
        /// Posts the user's details to pdu.userlogin.php. A reply that carries a negative
        /// loginfailreason is a refusal (its reason goes to G.Cfg.LoginFailReason); no server
        /// that answers as operational is couldNotConnect_Server.
        /// </summary>
        public UpdateStateType SignIn()
        {
            string details = string.Format("username={0}&password={1}&agentid={2}&hwkey={3}&flavor={4}", HttpUtility.UrlEncode(G.Cfg.UserName),
                HttpUtility.UrlEncode(NgUtils.EnDeCode(G.Cfg.Password)), G.Cfg.AgentID, NduGlobals.HwKey, GlobalProcs.NduFlavorName);
            string post = "userdetails=" + NgUtils.UrlEncode(new Crypto("CRYPTO_KEY_PLACEHOLDER").Encrypt(details));
            G.Http.UserAgent = string.Format("NDU4 ({0}  {1} {2} login)", G.Cfg.verStrLong, G.Cfg.UserName, G.Cfg.AgentID);
            if (!G.Http.PostDataUsingCascading("pdu.userlogin.php", G.Http.ServerUrls, ref post))
            {
                G.Cfg.AddLogLine("Sign-in: no server answered");
                return UpdateStateType.couldNotConnect_Server;
            }
            Match reason = Regex.Match(post, "<loginfailreason>(-?\\d+)</loginfailreason>");
            G.Cfg.LoginFailReason = reason.Success ? int.Parse(reason.Groups[1].Value) : 0;
            if (G.Cfg.LoginFailReason < 0)
            {
                G.Cfg.AddLogLine("Sign-in refused, reason " + G.Cfg.LoginFailReason);
                return UpdateStateType.failedCouldNotLogin;
            }
            return UpdateStateType.inProgress_LoggedOn;
        }

        /// <summary>The run behind the sign-in, on the subscribed settings in G.Cfg.PS.</summary>
        public UpdateStateType Update()
        {
            new UpgradeProcs { callback = G.Cfg.NgCallbackProc }.RunupgradeCheck();
            if (cancelled)
                return UpdateStateType.userAborted;

            UpdateStateType state = DownloadMissingDatabases();
            if (cancelled || state != UpdateStateType.success)
                return state;

            status(UpdateStateType.inProgress_DownloadingDataUpdates, null);
            int svr = G.Http.cascadeOrder[0];
            string post = "userdetails=" + NgUtils.UrlEncode(new Crypto("CRYPTO_KEY_PLACEHOLDER").Encrypt(
                string.Format("username={0}&password={1}", HttpUtility.UrlEncode(G.Cfg.UserName), HttpUtility.UrlEncode(NgUtils.EnDeCode(G.Cfg.Password)))));
            if (!G.Http.FetchNgzFiles(svr, "getngzfiles.php", post) | !G.Http.FetchNgdblFiles(svr, post))
                state = UpdateStateType.successButSomeNgzsNotProcessed;

            if (ExportTasks != null && ExportTasks.Count > 0 && !cancelled)
            {
                status(UpdateStateType.inProgress_ExportingData, null);
                exporter = new ExportDataClassGeneric { ExportTaskClassToRun = ExportTasks };
                exporter.StartExportingData();
            }
            return state;
        }

        /// <summary>
        /// Downloads the databases that GetListOfMissingDBs finds, with the downloader that
        /// SegmentedType chooses, and waits for it to finish (or for Cancel).
        /// </summary>
        public UpdateStateType DownloadMissingDatabases()
        {
            DownloadNewDBProcs.GetListOfMissingDBs();
            if (G.Cfg.MissingFiles.Count == 0)
                return UpdateStateType.success;
            status(UpdateStateType.inProgress_startedDownloadingDB, null);
            finished.Reset();
            int segmentedType = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("SegmentedType", 0));
            if (segmentedType == 1)
            {
                single = new DownloadNewDBSinglePoorQuality();
                single.Message += G.Cfg.NgCallbackProc.Invoke;
                single.ProgressChanged += G.Cfg.UpdatePB;
                single.Finished += Finished;
                single.StartDownload();
            }
            else
            {
                parallel = new DownloadNewDBAsync3Bezzad();
                parallel.Message += G.Cfg.NgCallbackProc.Invoke;
                parallel.ProgressChanged += G.Cfg.UpdatePB;
                parallel.Finished += Finished;
                parallel.StartDownload(segmentedType == 2 ? 4 : 10);
            }
            while (!finished.WaitOne(200) && !cancelled)
            {
            }
            if (cancelled)
                return UpdateStateType.userAborted;
            switch (finishFlag)
            {
                case CallbackFlag.DownloadAllFilesFinished:
                case CallbackFlag.DownloadNoMissingDbs:
                case CallbackFlag.papse_DBDownloadFinished:
                    return UpdateStateType.success;
                default:
                    return UpdateStateType.failedUnableToDownloadDB;
            }
        }

        private void Finished(CallbackFlag flag)
        {
            finishFlag = flag;
            finished.Set();
        }
    }
}
