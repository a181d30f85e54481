using System;
using System.IO;
using System.Linq;
using Alvolix.Utils;

namespace Distribution
{
    /// <summary>
    /// Sends one of the program's logs to the feed server for support (datafeed/sendlog.php), in
    /// the constructor. The log is named by its file-name start (NduLog, NduExe, NduSysStatus,
    /// NduExporter, ...) and looked for in the log folders; a log that is not there is not sent.
    /// Throws when no server takes the log.
    /// </summary>
    public class SendLog
    {
        /// <param name="subject">what the log is sent for</param>
        /// <param name="reason">the last error, if any</param>
        /// <param name="allDays">every file of the log instead of today's</param>
        /// <param name="logName">the log's file-name start</param>
        public SendLog(string subject, string reason, bool allDays, string logName)
        {
            string exporterLogs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OBVEREN", GlobalProcs.NduFlavorName);
            foreach (string file in new[] { Alvolix.G.Cfg.LogPth, exporterLogs }.Where(Directory.Exists).SelectMany(Directory.GetFiles)
                                      .Where(f => IsLogFile(Path.GetFileName(f), logName, allDays)))
            {
                Send(subject, reason, logName, file);
            }
        }

        private static bool IsLogFile(string fileName, string logName, bool allDays)
        {
            if (!fileName.StartsWith(logName + ".", StringComparison.OrdinalIgnoreCase))
                return false;
            return allDays || fileName.Contains(DateTime.Now.ToString("yyyyMMdd")) || fileName.Contains(DateTime.UtcNow.ToString("yyyyMMdd"));
        }

        private static void Send(string subject, string reason, string logName, string file)
        {
            Crypto crypt = new Crypto("CRYPTO_KEY_PLACEHOLDER");
            string details = "username=" + Alvolix.G.Cfg.UserName + "&agentid=" + Alvolix.G.Cfg.AgentID + "&email=" + Alvolix.G.Cfg.LogEmail
                + "&subject=" + subject.Replace('&', '_') + "&reason=" + reason.Replace('&', '_') + "&logname=" + logName + "&filename=" + Path.GetFileName(file);
            string text;
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                text = reader.ReadToEnd();
            string postData = "userdetails=" + NgUtils.UrlEncode(crypt.Encrypt(details)) + "&log=" + NgUtils.UrlEncode(text);

            NgHttp http = Alvolix.G.Http;
            http.UserAgent = string.Format("NDU ({0}  {1} {2} sendlog)", Alvolix.G.Cfg.verStrLong, Alvolix.G.Cfg.UserName, Alvolix.G.Cfg.AgentID);
            if (!http.PostDataUsingCascading("datafeed/sendlog.php", http.ServerUrls, ref postData))
                throw new IOException("No server took the log " + Path.GetFileName(file));
            Alvolix.G.Cfg.AddLogLine("Sent the log " + Path.GetFileName(file));
        }
    }
}
