using System;
using System.Collections.Generic;
using OBVEREN;

namespace Distribution
{
    /// <summary>
    /// UpData integration tools. Installations are "UpData" rows in ndu_integrations.ngdb, added with
    /// the panel's Add location (there is no automatic search, as for XLQ and Stator). The panel
    /// lists installed rows whose version reads "<program type> <version>".
    /// </summary>
    public static class UpDataTools
    {
        private const string thirdpartyname = "UpData";

        public class UpDataPluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public string UpDataVersion;

            public UpDataPluginStatus(bool inst, string fold, string version, string msg)
            {
                Installed = inst;
                Folder = fold;
                UpDataVersion = version;
                Message = msg;
            }
        }

        private static List<UpDataPluginStatus> status = null;
        /// <summary>
        /// Read from the database on first use; UpdateUpDataStatus reads it again.
        /// </summary>
        public static List<UpDataPluginStatus> Status
        {
            get
            {
                if (status == null)
                    UpdateUpDataStatus();
                return status;
            }
        }

        public static void UpdateUpDataStatus()
        {
            var list = new List<UpDataPluginStatus>();
            foreach (Integration.PluginStatus ps in Integration.GetPluginStatus(thirdpartyname))
            {
                list.Add(new UpDataPluginStatus(ps.Installed, ps.Folder, ps.Version, ps.Message));
            }
            status = list;
        }

        public static bool FindInstallations()
        {
            return false;
        }

        public static bool FindUpDataInstallations()
        {
            UpdateUpDataStatus();
            return false;
        }

        /// <summary>
        /// Stores the folder with its version and marks it installed.
        /// </summary>
        public static void StoreUpDataExePath(string path, string version, bool userinstalled)
        {
            Integration.StoreExePath(thirdpartyname, path, version, userinstalled);
            Integration.StoreInstallState(thirdpartyname, path, true, version);
        }

        /// <summary>
        /// There is no UpData plug-in file to copy (as for XLQ and Stator).
        /// </summary>
        public static void DoPluginSetup(string destpath)
        {
        }

        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }
}
