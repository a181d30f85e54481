/*
 * Writes a start line and a finish line to the log for CandleScanner file generation; the suffixes
 * passed in are not read.
 */
using System.Collections.Generic;

using Alvolix;
using Nis.Tools;

namespace Distribution
{
    public class CandleScannerSync
    {
        public void ProcessCandleScannerCobraFiles(Dictionary<string, string> suffixes)
        {
            G.Cfg.AddLogLine("Started generation of CandleScanner files");
            G.Cfg.AddLogLine("Done" );
        }
    }
}
