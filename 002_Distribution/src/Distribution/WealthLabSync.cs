/*
 * Writes a start line and then a completion line to the configured log when asked to generate the
 * integration files.
 */
using System.Collections.Generic;

using Alvolix.Utils;
using Nis.Tools;
using Alvolix;

namespace Distribution
{
    public class WealthLabSync
    {
        public void ProcessWealthLabCobraFiles(Dictionary<string, string> suffixes)
        {
            G.Cfg.AddLogLine("Started generation of Wealth-Lab files");
            G.Cfg.AddLogLine("Done");
        }
    }
}
