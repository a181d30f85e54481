using System.IO;
using Alvolix;
using OBVEREN;

namespace Distribution
{
    /// <summary>
    /// NinjaTrader integration tools. Installations are "NinjaTrader" rows in
    /// ndu_integrations.ngdb, added with the panel's Add location; the Alvolix Data plugin is
    /// EllaRel.DataAccess.API.dll and EllaRel-NinjaTrader.dll from BinPth, copied into
    /// &lt;NinjaTrader&gt;\Plugins by PluginSetup.exe.
    /// </summary>
    public static class NinjaTraderTools
    {
        private const string thirdpartyname = "NinjaTrader";
        private static readonly string[] pluginFiles = { "EllaRel.DataAccess.API.dll", "EllaRel-NinjaTrader.dll" };

        /// <summary>
        /// There is no automatic search (as for XLQ and Stator); folders come from Add location.
        /// </summary>
        public static bool FindInstallations()
        {
            return false;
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
                    return -1;
                }
                if (!Integration.InstallOrUpgradePluginWithPluginSetup(folder, folder + "\\Plugins", dll, dll, thirdpartyname, true, true))
                {
                    return -1;
                }
            }
            return 1;
        }
    }
}
