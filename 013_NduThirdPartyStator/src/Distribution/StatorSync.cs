/*
 * Writes a "Started generation of Stator files" line and then a "Done" line to the configured log,
 * with no other steps between them.
 */
using System.Collections.Generic;
using Alvolix;
using System.Data.OleDb;
using Nis.Tools;

namespace Distribution
{
    public class StatorSync
    {
        public void ProcessStatorCobraFiles(Dictionary<string, string> suffixes)
        {
            G.Cfg.AddLogLine("Started generation of Stator files");

            G.Cfg.AddLogLine("Done");
        }
    }
}
