using System;
using System.Collections.Generic;
using OBVEREN;

namespace Distribution
{
    /// <summary>
    /// QuantaculaStudio integration tools. Installations are "QuantaculaStudio" rows in ndu_integrations.ngdb, added with
    /// the panel's Add location (there is no automatic search, as for XLQ and Stator). The panel
    /// lists installed rows whose version reads "<program type> <version>".
    /// </summary>
    public static class QuantaculaStudioTools
    {
        private const string thirdpartyname = "QuantaculaStudio";

        public class QuantaculaStudioPluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public string QuantaculaStudioVersion;

            public QuantaculaStudioPluginStatus(bool inst, string fold, string version, string msg)
            {
                Installed = inst;
                Folder = fold;
                QuantaculaStudioVersion = version;
                Message = msg;
            }
        }

        private static List<QuantaculaStudioPluginStatus> status = null;
        /// <summary>
        /// Read from the database on first use; UpdateQuantaculaStudioStatus reads it again.
        /// </summary>
        public static List<QuantaculaStudioPluginStatus> Status
        {
            get
            {
                if (status == null)
                    UpdateQuantaculaStudioStatus();
                return status;
            }
        }

        public static void UpdateQuantaculaStudioStatus()
        {
            var list = new List<QuantaculaStudioPluginStatus>();
            foreach (Integration.PluginStatus ps in Integration.GetPluginStatus(thirdpartyname))
            {
                list.Add(new QuantaculaStudioPluginStatus(ps.Installed, ps.Folder, ps.Version, ps.Message));
            }
            status = list;
        }

        public static bool FindInstallations()
        {
            return false;
        }

        public static bool FindQuantaculaStudioInstallations()
        {
            UpdateQuantaculaStudioStatus();
            return false;
        }

        /// <summary>
        /// Stores the folder with its version and marks it installed.
        /// </summary>
        public static void StoreQuantaculaStudioExePath(string path, string version, bool userinstalled)
        {
            Integration.StoreExePath(thirdpartyname, path, version, userinstalled);
            Integration.StoreInstallState(thirdpartyname, path, true, version);
        }

        /// <summary>
        /// There is no QuantaculaStudio plug-in file to copy (as for XLQ and Stator).
        /// </summary>
        public static void DoPluginSetup(string destpath)
        {
        }

    }
}
