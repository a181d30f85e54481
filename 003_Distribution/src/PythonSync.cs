/*
 * Records the start and end of Python file generation as two lines in the shared configuration
 * log.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Nis.Tools;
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
