/*
 * Writes a start line and a completion line for XLQ file generation to the shared configuration
 * log.
 */
using System.Collections.Generic;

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
