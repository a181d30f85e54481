/*
 * Holds process-wide mutable state in static fields: update and restart flags, machine identifiers
 * and small lookups. Restart only records a path and parameters for other code to act on; it
 * launches nothing.
 */
using System;
using System.Linq;
using Nis.Tools;
using Nis.Data;
using System.Data;
using System.Globalization;
using Alvolix;
using Alvolix.Utils;

namespace Alvolix
{
    static class NduGlobals
    {
        public static bool UpdateNow = false;
        public static int UpgradeCount = 0;
        public static int RequireRestart = 0;
        public static string ReStartPath = "";
        public static string ReStartParams = "";
        public static bool RunJailBreak = false;

        public static void Restart(string path, string parameters)
        {
            ReStartPath = path;
            ReStartParams = parameters;
        }

        public static string CpuInfo = "";
        public static string CpuID = "";
        public static string HwKey = "";
        public static string DiskKey = "";
        public static string UUID = "";

        public static string GetLastUpdatedFieldName(string dbname)
        {
            // The "price" prefix is checked before the underscore, so "price_x" gives
            // "pricecurrent", "abc_def" gives "abc", and a name with no underscore also falls back
            // to "pricecurrent".
            if(dbname.StartsWith("price"))
                return "pricecurrent";
            else if (dbname.Contains("_"))
            {
                int p = dbname.IndexOf("_");
                //Now you have the name of the database
                string db = dbname.Substring(0, p);
                if (db == "oraclefunda") return "oracledata"; else return db;
            }
            else
                return "pricecurrent";
        }

        public static bool ShowTeamDebugPanels
        {
            get
            {
                // The setting is read again on every access, with 0 passed as the default.
                return Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("ShowTeamDebugPanels", 0));
            }
        }
    }
}
