using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace Alvolix.Utils
{
    public static class GlobalProcs
    {
        public static string NduFlavorName
        {
            get
            {
                string rval = "";
                // For example, "abcdataupdater.vshost" becomes "abc". Every '.' is also removed.
                string procname = Process.GetCurrentProcess().ProcessName.Replace(".vshost", "").Replace("dataupdater", "").Replace(".", "");
                rval = procname;
                // Some process names map to an empty flavour, and others map to the fixed
                // "alvolix" flavour. The comparisons ignore case only after the replacements
                // above, which themselves are case-sensitive.
                if (procname.ToLower().Equals("pk2trayapp")) rval = "";
                if (procname.ToLower().Equals("pdupubchkr")) rval = "";
                if (procname.ToLower().Equals("cctester")) rval = "alvolix";
                if (procname.ToLower().Equals("rightedge")) rval = "alvolix";
                if (procname.ToLower().StartsWith("watchlist")) rval = "alvolix";
                return rval;
            }
        }

        public static string ProcessName
        {
            get { return Process.GetCurrentProcess().ProcessName.Replace(".vshost", ""); }
        }

        public static string AssemblyName
        {
            // Returns the assembly that called this getter. When inlined, that may not be the
            // direct caller.
            get { return Assembly.GetCallingAssembly().FullName; }
        }

        public static void LogEXEMessage(string msg)
        {
            // With an empty flavour the path becomes ...\NDU\\. A doubled backslash is accepted by
            // Windows paths.
            string folderName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\NDU\" + NduFlavorName + @"\";
            Directory.CreateDirectory(folderName);
            // The file name uses the UTC date, but each line is stamped with local time. Near
            // midnight a line can land in the file of the neighbouring day.
            StreamWriter sw = File.AppendText(folderName + @"NduEXE." + DateTime.UtcNow.ToString("yyyyMMdd") + ".txt");
            try
            {
                // The "G" format uses the current culture, so timestamps are formatted differently
                // on other locales.
                string logLine = String.Format("{0:G}: {1}.", DateTime.Now, msg);
                sw.WriteLine(logLine);
            }
            finally
            {
                sw.Close();
            }

        }

    }
}
