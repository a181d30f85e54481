/*
 * Writes a start line and a "Done" line to the application log and does no other work between
 * them, whatever suffixes are passed.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Alvolix.G;
using Pelsalia.Tools;
using Alvolix.Utils;

namespace Distribution
{
    public class PythonSync
    {

        public void ProcessPythonCobraFiles(Dictionary<string, string> suffixes)
        {
            Alvolix.G.Cfg.AddLogLine("Started generation of Python files");

            Alvolix.G.Cfg.AddLogLine("Done");
        }


    }
}
