using System;
using System.Diagnostics;
using System.IO;

namespace Alvolix.Utils
{
    public static class NgProcessUtils
    {
        /// <summary>True when a process of that executable (e.g. "rightedge.exe", any letter case) runs.</summary>
        public static bool DetectExecutableRunning(string exeName)
        {
            string name = Path.GetFileNameWithoutExtension(exeName);
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    if (string.Equals(p.ProcessName, name, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                catch (InvalidOperationException)
                {
                }
                finally
                {
                    p.Dispose();
                }
            }
            return false;
        }
    }
}
