using System;
using System.Diagnostics;
using System.IO;
using Alvolix;
using Alvolix.Utils;
using OBVEREN;

namespace Distribution
{
    /// <summary>
    /// RightEdge integration tools. RightEdge installations are kept as "rightedge" rows in
    /// ndu_integrations.ngdb; the Alvolix Data plugin is EllaRel.DataAccess.API.dll and
    /// EllaRel-RightEdge.dll from BinPth, copied into &lt;RightEdge&gt;\Plugins by PluginSetup.exe.
    /// </summary>
    public static class RightEdgeTools
    {
        private const string thirdpartyname = "rightedge";
        // The plugin goes last, so the stored plugin version is EllaRel-RightEdge.dll's.
        private static readonly string[] pluginFiles = { "EllaRel.DataAccess.API.dll", "EllaRel-RightEdge.dll" };

        /// <summary>
        /// Looks for rightedge.exe in each folder of "Yye Software" under Program Files (both
        /// views) and stores every one found. True when at least one was found.
        /// </summary>
        public static bool FindInstallations()
        {
            bool found = false;
            foreach (string programFiles in new[] { Environment.GetEnvironmentVariable("ProgramFiles"), Environment.GetEnvironmentVariable("ProgramFiles(x86)") })
            {
                if (string.IsNullOrEmpty(programFiles)) continue;
                string vendorFolder = NgUtils.IncludeTrailingPathDelimiter(programFiles) + "Yye Software";
                if (!Directory.Exists(vendorFolder)) continue;
                foreach (string folder in Directory.GetDirectories(vendorFolder))
                {
                    if (File.Exists(folder + "\\rightedge.exe"))
                    {
                        FileVersionInfo v = FileVersionInfo.GetVersionInfo(folder + "\\rightedge.exe");
                        Integration.StoreExePath(thirdpartyname, folder, v.ProductMajorPart + "." + v.ProductMinorPart + "." + v.ProductBuildPart + "." + v.ProductPrivatePart);
                        found = true;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Installs or upgrades the plugin files in folder\Plugins. Returns a negative value when
        /// a file is missing from BinPth or could not be installed, otherwise 1.
        /// </summary>
        public static int InstallPlugin(string folder)
        {
            foreach (string dll in pluginFiles)
            {
                if (!File.Exists(G.Cfg.BinPth + dll))
                {
                    Integration.StorePluginMessage(thirdpartyname, folder, dll + " missing");
                    G.Cfg.AddLogLine("RightEdge plugin install: " + G.Cfg.BinPth + dll + " not found");
                    return -1;
                }
                if (!Integration.InstallOrUpgradePluginWithPluginSetup(folder, folder + "\\Plugins", dll, dll, thirdpartyname, true, true))
                {
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// Upgrades the plugin in every folder where it was installed before; InstallPlugin only
        /// copies files that are newer in BinPth.
        /// </summary>
        public static void EnsureAllInstallsAreUpgraded()
        {
            foreach (string folder in Integration.GetApplicationPaths(thirdpartyname, true))
            {
                InstallPlugin(folder);
            }
        }

        /// <summary>
        /// Writes the RightEdge rows and each install's Plugins folder to RightEdge.Config.yyyyMMdd.txt.
        /// </summary>
        public static void DumpDetailedConfigToLogs()
        {
            string logFile = G.Cfg.LogPth + "RightEdge.Config." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            G.Cfg.AddLogLine("Dumping RightEdge detailed configuration", logFile);
            G.Cfg.AddLogLine(Integration.ReportIntegrations(thirdpartyname), logFile);
            foreach (string folder in Integration.GetApplicationPaths(thirdpartyname, false))
            {
                G.ListFilesInFolderToLog(folder + "\\Plugins", logFile);
            }
        }
    }
}
