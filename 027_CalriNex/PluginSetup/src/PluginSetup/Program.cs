using System;
using System.IO;

namespace PluginSetup
{
    /// <summary>
    /// PluginSetup.exe path1="source" path2="destination" [symlink] [fallbackcopy] [logfile="file"]
    /// copies the plug-in file path1 to path2, creating path2's folder and replacing an older
    /// file. Its callers (OBVEREN.Integration, PythonTools, RTools) take a negative exit code as
    /// failure and 0 as success. A symbolic link is not made: with symlink the file is copied,
    /// as fallbackcopy allows.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string path1 = null, path2 = null, logfile = null;
            foreach (string arg in args)
            {
                if (arg.StartsWith("path1=", StringComparison.OrdinalIgnoreCase)) path1 = arg.Substring(6).Trim('"');
                else if (arg.StartsWith("path2=", StringComparison.OrdinalIgnoreCase)) path2 = arg.Substring(6).Trim('"');
                else if (arg.StartsWith("logfile=", StringComparison.OrdinalIgnoreCase)) logfile = arg.Substring(8).Trim('"');
            }

            int rc;
            string result;
            if (string.IsNullOrEmpty(path1) || string.IsNullOrEmpty(path2))
            {
                rc = -1;
                result = "PluginSetup: path1 and path2 are required";
            }
            else
            {
                try
                {
                    string folder = Path.GetDirectoryName(path2);
                    if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
                    File.Copy(path1, path2, true);
                    rc = 0;
                    result = "PluginSetup: copied " + path1 + " to " + path2;
                }
                catch (Exception e)
                {
                    rc = -2;
                    result = "PluginSetup: failed to copy " + path1 + " to " + path2 + ": " + e.Message;
                }
            }

            Console.WriteLine(result);
            if (!string.IsNullOrEmpty(logfile))
            {
                try { File.AppendAllText(logfile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + result + Environment.NewLine); }
                catch { }
            }
            return rc;
        }
    }
}
