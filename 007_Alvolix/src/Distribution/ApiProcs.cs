using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Alvolix;

namespace Distribution
{
    /// <summary>
    /// After a program upgrade of type 6: the upgraded programs of the data-access API that are
    /// running are stopped, their new file is copied from the install's bin folder to the folder
    /// they run from (when that is another folder), and they are started again.
    /// </summary>
    public class ApiProcs
    {
        public void CopyApiFiles(List<string> files)
        {
            string bin = Path.Combine((string)NduRegFuncs.ReadNduTradApps("InstallPath", ""), "bin");
            foreach (string file in files)
            {
                foreach (Process p in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(file)))
                {
                    try
                    {
                        string exe = p.MainModule.FileName;
                        p.Kill();
                        p.WaitForExit(10000);
                        string source = Path.Combine(bin, Path.GetFileName(exe));
                        if (File.Exists(source) && !string.Equals(Path.GetFullPath(source), Path.GetFullPath(exe), StringComparison.OrdinalIgnoreCase))
                            File.Copy(source, exe, true);
                        Process.Start(new ProcessStartInfo(exe) { WorkingDirectory = Path.GetDirectoryName(exe), UseShellExecute = false });
                        G.Cfg.AddLogLine("Restarted the upgraded " + exe);
                    }
                    catch (Exception ex)
                    {
                        G.Cfg.AddLogLine("Could not restart the upgraded " + file + ": " + ex.Message);
                    }
                }
            }
        }
    }
}
