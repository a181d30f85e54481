/*
 * Records and reads where a third-party application named "Stator" is installed, keeping rows in
 * the applicationpaths table of ndu_integrations.ngdb under the configured data folder.
 * UpdateStatorStatus first checks the 32-bit registry view for an install location and stores it
 * through StoreStatorExePath, then reloads every row for the name into the cached list behind
 * Status, which is filled lazily on first read. Each Store method runs an insert-or-ignore
 * followed by an update that matches on application name and trimmed path, so a second call for
 * the same path refreshes the existing row. StatorInstalled and StatorPluginInstalled query the
 * table directly instead of the cached list, and every database method returns quietly when the
 * database file is absent. Helpers also dump registry keys and folder listings to a dated log file
 * and read the machine type from an executable's PE header.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using NDU_ThirdParty_Stator;
using Nis.Tools;
using Alvolix;
using System.Data.OleDb;
using EllaRel.Integration.Stator.Properties;
using Microsoft.Win32;

namespace Distribution
{
    public static class StatorTools
    {
        /// <summary>
        /// Key written to and matched on the applicationname column in every query; rows stored
        /// under another name are invisible to this class.
        /// </summary>
        private static string thirdpartyname = "Stator";

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// it's becomes it''s; null becomes an empty string rather than throwing.
        /// </summary>
        private static string SqlEscape(string value)
        {
            if (value == null)
                return "";
            return value.Replace("'", "''");
        }

        public static bool FindInstallations()
        {
            return false;
        }

        /// <summary>
        /// In-memory copy of one applicationpaths row, built by UpdateStatorStatus with the column
        /// defaults it substitutes for nulls.
        /// </summary>
        public class StatorPluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public DateTime LastFound;
            public string StatorVersion;
            public string PluginVersion;
            public bool UserDefinedInstall;

            public StatorPluginStatus(bool inst, string fold, string appversion, string msg, DateTime lastfound, string pluginversion, bool userdefinstall)
            {
                Installed = inst;
                Folder = fold;
                Message = msg;
                LastFound = lastfound;
                StatorVersion = appversion;
                PluginVersion = pluginversion;
                UserDefinedInstall = userdefinstall;
            }
        }

        /// <summary>
        /// Stays null until the first Status read or an explicit UpdateStatorStatus call, which
        /// replaces the whole list.
        /// </summary>
        private static List<StatorPluginStatus> status = null;
        public static List<StatorPluginStatus> Status
        {
            get
            {
                if (status == null)
                    UpdateStatorStatus();

                return status;
            }
        }

        /// <summary>
        /// The list is replaced before anything else, so a missing database leaves Status empty
        /// rather than null and later reads do not retry. The registry check runs first so a
        /// freshly found install path is already in the table when the rows are read. Any exception
        /// while reading is swallowed, keeping the rows added so far.
        /// </summary>
        public static void UpdateStatorStatus()
        {
            status = new List<StatorPluginStatus>();

            CheckRegistryForStator();

            NGDB db = null;
            string dbpath = G.Cfg.DataPth + "ndu_integrations.ngdb";

            if (!File.Exists(dbpath))
                return;

            try
            {
                db = new NGDB(dbpath);
                if (db != null)
                {
                    // Fields below are read by position, so this column order fixes the indexes: 0
                    // installed, 1 path, 2 app version, 3 plugin version, 4 message, 5 lastfound,
                    // 6 userdefinedinstall.
                    NGTable tbl = new NGTable(db.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall FROM applicationpaths WHERE applicationname='" + thirdpartyname + "' ");
                    while (!tbl.EOF)
                    {
                        // A null installed column counts as 0, i.e. false; any nonzero value is
                        // true.
                        int iinst = tbl.FieldNAsInteger(0) ?? 0;
                        bool installed = Convert.ToBoolean(iinst);
                        string path = tbl.FieldNAsString(1) ?? "";
                        string message = tbl.FieldNAsString(4) ?? "Error";

                        // lastfound is stored as an OLE Automation date double;
                        // DateTime.MinValue.ToOADate() is 0, so a null column comes back as the
                        // OLE Automation base date, not as DateTime.MinValue.
                        double dbld = tbl.FieldNAsDouble(5) ?? DateTime.MinValue.ToOADate();
                        DateTime lastfound = DateTime.FromOADate(dbld);

                        string appversion = tbl.FieldNAsString(2) ?? "Unknown";
                        string pluginversion = tbl.FieldNAsString(3) ?? "Unknown";

                        // A null userdefinedinstall column leaves the flag false.
                        int? userdefinstall = tbl.FieldNAsInteger(6);
                        bool userdefinstalled = false;
                        if (userdefinstall.HasValue)
                            userdefinstalled = Convert.ToBoolean(userdefinstall.Value);

                        status.Add(new StatorPluginStatus(installed, path, appversion, message, lastfound, pluginversion, userdefinstalled));

                        tbl.Next();
                    }
                    tbl.Close();

                    db.Close();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Also runs on the normal path and after an exception thrown before the close
                // inside the try.
                if (db != null)
                    db.Close();
                db = null;

            }


        }

        /// <summary>
        /// Log file name carries the current day, so dumps made on the same day share one file. The
        /// loop runs DumpRegistryTree on the vendor key under HKLM and HKCU once for 32 and once
        /// for 64, then lists both the 64-bit and x86 Program Files folders for Stator AFM.
        /// </summary>
        public static void DumpDetailedConfigToLogs()
        {
            string LogFile = G.Cfg.LogPth + "Stator.Config." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            int[] bitness = { 32, 64 };
            G.Cfg.AddLogLine("Dumping Stator detailed configuration", LogFile);

            foreach (int i in bitness)
            {
                G.Cfg.AddLogLine(NduRegFuncs.DumpRegistryTree("HKLM", @"Software\Anfield Capital Pty Ltd", i, true), LogFile);
                G.Cfg.AddLogLine(NduRegFuncs.DumpRegistryTree("HKCU", @"Software\Anfield Capital Pty Ltd", i, true), LogFile);
            }

            G.ListFilesInFolderToLog(@"C:\Program Files\Stator AFM", LogFile);
            G.ListFilesInFolderToLog(@"C:\Program Files (x86)\Stator AFM", LogFile);
        }

        public static void DoPluginSetup(string destpath)
        {
        }

        /// <summary>
        /// Refreshes the registry check and the cached status as a side effect; the returned value
        /// is false on every path.
        /// </summary>
        public static bool FindStatorInstallations()
        {
            bool candorun = false;

            try
            {
                candorun = false;
                UpdateStatorStatus();
            }
            catch (Exception)
            {
            }
            return candorun;
        }

        /// <summary>
        /// Records the path as not user-defined.
        /// </summary>
        public static void StoreStatorExePath(string path, string reversion)
        {
            StoreStatorExePath(path, reversion, false);
        }
        /// <summary>
        /// The insert only creates a row when none exists, marking it installed with an empty
        /// message; the update then sets lastfound, version and the user-defined flag, so an
        /// existing row keeps its installed flag and message. Trailing slashes and backslashes are
        /// trimmed in both statements so C:\X\ and C:\X match the same row. lastfound uses
        /// invariant culture so the SQL always gets a decimal point, e.g. 45000.5 and not 45000,5.
        /// Failures, including a null path throwing in TrimEnd, are logged and not rethrown.
        /// </summary>
        public static void StoreStatorExePath(string path, string reversion, bool userinstalled)
        {
            NGDB db = null;
            try
            {
                string dbpath = G.Cfg.DataPth + "ndu_integrations.ngdb";

                if (!File.Exists(dbpath))
                    return;

                db = new NGDB(dbpath);
                if (db != null)
                {
                    string SQL = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, applicationversion, installed, statusmsg, userdefinedinstall) VALUES('" + thirdpartyname + "', '" + SqlEscape(path.TrimEnd('\\', '/')) + "', '" + SqlEscape(reversion) + "', 1, '', " + Convert.ToInt32(userinstalled).ToString() + ") ";
                    db.ExecSQL(SQL);
                    SQL = " UPDATE applicationpaths SET lastfound=" + (DateTime.Now.ToOADate()).ToString(System.Globalization.CultureInfo.InvariantCulture) + ", applicationversion = '" + SqlEscape(reversion) + "', userdefinedinstall=" + Convert.ToInt32(userinstalled).ToString() + " WHERE applicationname='" + thirdpartyname + "' AND applicationpath = '" + SqlEscape(path.TrimEnd('\\', '/')) + "';";
                    db.ExecSQL(SQL);

                    db.Close();
                }
            }
            catch (Exception ee)
            {
                G.Cfg.AddLogLine("Problem storing " + thirdpartyname + " exe path");
                G.Cfg.AddLogLine(ee.ToString());
            }
            finally
            {
                if (db != null)
                    db.Close();
                db = null;

            }
        }

        /// <summary>
        /// Same insert-then-update pattern as StoreStatorExePath, but a new row gets only name,
        /// path and message, and the update touches only lastfound and statusmsg, leaving version
        /// and install flags as they were.
        /// </summary>
        public static void StoreStatorMessage(string path, string message)
        {
            NGDB db = null;
            try
            {
                string dbpath = G.Cfg.DataPth + "ndu_integrations.ngdb";

                if (!File.Exists(dbpath))
                    return;

                db = new NGDB(dbpath);
                if (db != null)
                {
                    string SQL = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, statusmsg) VALUES('" + thirdpartyname + "', '" + SqlEscape(path.TrimEnd('\\', '/')) + "', '" + SqlEscape(message) + "') ";
                    db.ExecSQL(SQL);
                    SQL = " UPDATE applicationpaths SET lastfound=" + (DateTime.Now.ToOADate()).ToString(System.Globalization.CultureInfo.InvariantCulture) + ", statusmsg='" + SqlEscape(message) + "' WHERE applicationname='" + thirdpartyname + "' AND applicationpath = '" + SqlEscape(path.TrimEnd('\\', '/')) + "';";
                    db.ExecSQL(SQL);

                    db.Close();
                }
            }
            catch (Exception ee)
            {
                G.Cfg.AddLogLine("Problem storing " + thirdpartyname + " Message");
                G.Cfg.AddLogLine(ee.ToString());
            }
            finally
            {
                if (db != null)
                    db.Close();
                db = null;
            }
        }

        /// <summary>
        /// Both statements write an empty statusmsg, so recording an install state clears any
        /// message stored earlier for that path; lastfound, installed and plugin version are
        /// refreshed on an existing row.
        /// </summary>
        public static void StoreStatorInstallState(string path, bool installed, string pluginversion)
        {
            NGDB db = null;
            try
            {
                string dbpath = G.Cfg.DataPth + "ndu_integrations.ngdb";

                if (!File.Exists(dbpath))
                    return;

                db = new NGDB(dbpath);
                if (db != null)
                {
                    string SQL = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, pluginversion, statusmsg) VALUES('" + thirdpartyname + "', '" + SqlEscape(path.TrimEnd('\\', '/')) + "', " + Convert.ToInt32(installed).ToString() + ", '" + SqlEscape(pluginversion) + "', '') ";
                    db.ExecSQL(SQL);
                    SQL = " UPDATE applicationpaths SET lastfound=" + (DateTime.Now.ToOADate()).ToString(System.Globalization.CultureInfo.InvariantCulture) + ", installed=" + Convert.ToInt32(installed).ToString() + ", pluginversion='" + SqlEscape(pluginversion) + "', statusmsg=''  WHERE applicationname='" + thirdpartyname + "' AND applicationpath = '" + SqlEscape(path.TrimEnd('\\', '/')) + "';";
                    db.ExecSQL(SQL);

                    db.Close();
                }

            }
            catch (Exception ee)
            {
                G.Cfg.AddLogLine("Problem storing " + thirdpartyname + " Installed State");
                G.Cfg.AddLogLine(ee.ToString());
            }
            finally
            {
                if (db != null)
                    db.Close();
                db = null;
            }
        }
        /// <summary>
        /// Values are the machine field codes from the PE/COFF file header; any other code read
        /// from a file is still cast to this type without a matching name.
        /// </summary>
        public enum MachineType
        {
            Native = 0,
            I386 = 0x014c,
            Itanium = 0x0200,
            x64 = 0x8664
        }

        /// <summary>
        /// Reads up to the first 4096 bytes, takes the 32-bit PE header offset stored at byte 60 of
        /// the DOS header, and reads the 16-bit machine field 4 bytes past it, just after the PE
        /// signature. A header offset beyond the buffer throws; file-open errors also reach the
        /// caller.
        /// </summary>
        public static MachineType GetMachineType(string fileName)
        {
            const int PE_POINTER_OFFSET = 60;
            const int MACHINE_OFFSET = 4;
            byte[] data = new byte[4096];
            using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                s.Read(data, 0, 4096);
            }
            // dos header is 64 bytes, last element, long (4 bytes) is the address of the PE header
            int PE_HEADER_ADDR = BitConverter.ToInt32(data, PE_POINTER_OFFSET);
            // E.g. with a header offset of 0x80 the field is read at 0x84; a value of 0x8664 maps
            // to x64 and 0x014c to I386.
            int machineUint = BitConverter.ToUInt16(data, PE_HEADER_ADDR + MACHINE_OFFSET);
            return (MachineType)machineUint;
        }

        /// <summary>
        /// Looks only in the 32-bit registry view. install_location is concatenated directly with
        /// Stator.exe, so the stored location must already end in a separator. Returns true only
        /// when that executable exists; any exception is swallowed and yields false.
        /// </summary>
        private static bool CheckRegistryForStator()
        {
            bool foundstator = false;

            try
            {

                RegistryKey rk = RegistryKey.OpenBaseKey( RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"Software\Anfield Capital Pty Ltd\Stator AFM");

                if (rk == null)
                    return foundstator;

                string pos = (string)rk.GetValue("install_location", "", RegistryValueOptions.None);

                string exepath = pos + "Stator.exe";

                string productVersion = "Unknown/missing";
                if (File.Exists(exepath))
                {
                    // obtain reported product version
                    try
                    {
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(exepath);
                        productVersion = fvi.ProductMajorPart.ToString() + "." + fvi.ProductMinorPart.ToString() + "." + fvi.ProductBuildPart.ToString() + "." + fvi.ProductPrivatePart.ToString();
                    }
                    catch
                    {
                        productVersion = "Error obtaining version";
                    }

                    foundstator = true;
                }

                // The location is stored even when the executable is missing, in which case the
                // version reads Unknown/missing.
                if (pos != null && pos != "")
                    StoreStatorExePath(pos, productVersion);

            }
            catch
            {
            }

            return foundstator;
        }

        private static bool CheckInstallFolder(string targetFolder)
        {
            return false;
        }

        /// <summary>
        /// True when at least one row exists for the name, whatever its installed flag; false when
        /// the database is absent or any error occurs.
        /// </summary>
        public static bool StatorInstalled
        {
            get
            {
                bool installed = false;

                NGDB db = null;
                string dbpath = G.Cfg.DataPth + "ndu_integrations.ngdb";

                if (!File.Exists(dbpath))
                    return false;

                try
                {
                    db = new NGDB(dbpath);
                    if (db == null)
                        return installed;

                    NGTable tbl = new NGTable(db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='" + thirdpartyname + "'");
                    if (!tbl.EOF)
                        installed = true;
                    tbl.Close();

                    db.Close();
                }
                catch
                {
                }
                finally
                {
                    if (db != null)
                        db.Close();
                    db = null;
                }

                return installed;
            }
        }
        /// <summary>
        /// Unlike StatorInstalled, needs a row with installed=1, which StoreStatorExePath and
        /// StoreStatorInstallState can set.
        /// </summary>
        public static bool StatorPluginInstalled
        {
            get
            {
                bool installed = false;

                NGDB db = null;
                string dbpath = G.Cfg.DataPth + "ndu_integrations.ngdb";

                if (!File.Exists(dbpath))
                    return false;

                try
                {
                    db = new NGDB(dbpath);
                    if (db == null)
                        return installed;

                    NGTable tbl = new NGTable(db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='" + thirdpartyname + "' AND installed=1");
                    if (!tbl.EOF)
                        installed = true;
                    tbl.Close();

                    db.Close();
                }
                catch
                {
                }
                finally
                {
                    if (db != null)
                        db.Close();
                    db = null;
                }

                return installed;
            }
        }

        public static void EnsureAllInstallsAreUpgraded()
        {

        }
    }
}
