using System;
using Alvolix;
using OBVEREN;

namespace Distribution
{
    /// <summary>
    /// AmiBroker integration tools for the hub's upgrade pass and configuration dump.
    /// </summary>
    public static class AmiBrokerTools
    {
        /// <summary>
        /// AmiBroker reads the data through its own plugin, so there is nothing to upgrade here
        /// (as for XLQ, Stator and CandleScanner).
        /// </summary>
        public static void EnsureAllInstallsAreUpgraded()
        {
        }

        /// <summary>
        /// Writes the AmiBroker rows to AmiBroker.Config.yyyyMMdd.txt.
        /// </summary>
        public static void DumpDetailedConfigToLogs()
        {
            string logFile = G.Cfg.LogPth + "AmiBroker.Config." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            G.Cfg.AddLogLine("Dumping AmiBroker detailed configuration", logFile);
            G.Cfg.AddLogLine(Integration.ReportIntegrations("amibroker"), logFile);
        }
    }
}
