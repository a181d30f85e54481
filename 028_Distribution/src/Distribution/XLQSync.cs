/*
 * Writes a start line and a finish line to the shared log for one pass of XLQ file generation.
 */
using System.Collections.Generic;


using Alvolix;

namespace Distribution
{
    public class XLQSync
    {
        public void ProcessXLQCobraFiles(Dictionary<string, string> suffixes)
        {
            Alvolix.G.Cfg.AddLogLine("Started generation of XLQ files");


            Alvolix.G.Cfg.AddLogLine("Done");
        }
    }


}
