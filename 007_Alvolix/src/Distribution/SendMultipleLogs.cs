namespace Distribution
{
    /// <summary>
    /// Sends today's logs of every kind to the feed server for support, in the constructor (see
    /// SendLog). Throws when one could not be sent.
    /// </summary>
    public class SendMultipleLogs
    {
        private static readonly string[] logNames = { "NduLog", "NduExe", "NduSysStatus", "NduUserLog", "NduExporter", "AlvolixUnhandledException" };

        public SendMultipleLogs(string subject)
        {
            foreach (string logName in logNames)
                new SendLog(subject, Alvolix.G.Cfg.LastErrorReason, false, logName);
        }
    }
}
