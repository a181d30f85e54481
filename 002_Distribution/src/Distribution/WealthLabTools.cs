/*
 * Keeps a record, per install folder, of the third-party application named in thirdpartyname,
 * stored in the applicationpaths table of the integrations database under G.Cfg.DataPth, and reads
 * that record back. FindWealthLabInstallations probes fixed folders below Program Files and writes
 * each executable it finds through StoreExePath. It then rebuilds the cached Status list with
 * UpdateWealthLabStatus. Each Store method opens the database, inserts a row for the name and
 * trimmed path unless the insert is ignored, and then updates that row, so they can be called in
 * any order. WealthLabInstalled and WealthLabPluginInstalled query the database on every read
 * instead of using the cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

using Alvolix;
using Alvolix.Utils;
using Nis.Tools;

namespace Distribution
{
    public static class WealthLabTools
    {
        /// <summary>
        /// Value written to and matched against applicationname in every query here, so all rows
        /// this class reads or writes share it.
        /// </summary>
        static string thirdpartyname = "Wealth-Lab";
        private static List<PluginStatus> status = null;
        /// <summary>
        /// Null until the first read, which loads it through UpdateWealthLabStatus. Later reads
        /// return the same list until UpdateWealthLabStatus runs again. A missing database yields
        /// an empty list rather than null, so it is not reloaded on every read.
        /// </summary>
        public static List<PluginStatus> Status
        {
            get
            {
                if (status == null)
                {
                    UpdateWealthLabStatus();
                }
                return status;
            }
        }
        public class PluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public DateTime LastFound;
            public string WLVersion;
            public string PluginVersion;
            public bool UserDefinedInstall;

            /// <summary>
            /// Arguments arrive in a different order from the fields: the third, reversion, fills
            /// WLVersion and the sixth fills PluginVersion, matching how UpdateWealthLabStatus
            /// passes the version and plugin columns.
            /// </summary>
            public PluginStatus(bool inst, string fold, string reversion,
                string msg, DateTime lastfound, string pluginversion, bool userdefinstall)
            {
                Installed = inst;
                Folder = fold;
                Message = msg;
                LastFound = lastfound;
                WLVersion = reversion;
                PluginVersion = pluginversion;
                UserDefinedInstall = userdefinstall;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a SQL string literal, e.g. it's
        /// becomes it''s. Null comes back as null, and string concatenation then turns it into an
        /// empty literal ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Loads cached information about the Status of the install
        /// 
        /// </summary>
        public static void UpdateWealthLabStatus()
        {
            // The list is replaced before the file check, so a missing database or a failed read
            // leaves an empty or partly filled list, never the previous one.
            status = new List<PluginStatus>();
            NGDB db = null;
            // Same database file used by every method here; all of them work on its
            // applicationpaths table.
            string file = G.Cfg.DataPth + "ndu_integrations.ngdb";
            if (!File.Exists(file))
            {
                return;
            }
            try
            {
                db = new NGDB(file);
                if (db != null)
                {
                    // Columns are read by position below: 0 installed, 1 path, 2 version, 3 plugin
                    // version, 4 status message, 5 last-found time, 6 user-defined flag.
                    NGTable table = new NGTable(db.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall FROM applicationpaths WHERE applicationname='" + thirdpartyname + "' ");
                    while (!table.EOF)
                    {
                        // A null installed value counts as 0, and Convert.ToBoolean treats any
                        // non-zero integer as true, so both 1 and 2 mean installed.
                        int tmp = table.FieldNAsInteger(0) ?? 0;
                        bool instfound = Convert.ToBoolean(tmp);
                        string folder = table.FieldNAsString(1);
                        if (folder == null)
                        {
                            folder = "";
                        }
                        string statusmsg = table.FieldNAsString(4);
                        if (statusmsg == null)
                        {
                            statusmsg = "Error";
                        }
                        // lastfound holds an OLE Automation date, a day count whose fraction is
                        // the time of day (x.5 is noon). A null falls back to the OA value of
                        // DateTime.MinValue.
                        double lastfound = table.FieldNAsDouble(5) ?? DateTime.MinValue.ToOADate();
                        DateTime lastfnd = DateTime.FromOADate(lastfound);
                        string vers = table.FieldNAsString(2);
                        if (vers == null)
                        {
                            vers = "Unknown";
                        }
                        string tp = table.FieldNAsString(3);
                        if (tp == null)
                        {
                            tp = "Unknown";
                        }
                        int? datatmp = table.FieldNAsInteger(6);
                        bool userDefinedInstall = false;
                        // A null column counts as not user-defined.
                        if (datatmp != null)
                        {
                            userDefinedInstall = Convert.ToBoolean(datatmp.Value);
                        }
                        status.Add(new PluginStatus(instfound, folder, vers, statusmsg, lastfnd, tp, userDefinedInstall));
                        table.Next();
                    }
                    table.Close();
                    db.Close();
                }
                return;
            }
            catch
            {
                // Any exception ends the load silently, and rows added before it stay in status.
                return;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
                db = null;
            }
        }


        public static void DumpDetailedConfigToLogs()
        {
            // One log file per calendar day: the yyyyMMdd stamp makes every call on the same day
            // target the same file name, and the three fixed folder paths are each passed with it.
            string logFilePath = G.Cfg.LogPth + "Wealth-Lab.Config." + DateTime.Now.ToString("yyyyMMdd") + ".txt";

            //Wealth Lab 6
            G.ListSubfoldersInFolderToLog(@"C:\Program Files\MS123\Wealth-Lab Developer 6", logFilePath);

            //Wealth Lab 7
            G.ListSubfoldersInFolderToLog(@"C:\Program Files\Quantacula, LLC\Wealth-Lab 7", logFilePath);

            //Wealth Lab 8
            G.ListSubfoldersInFolderToLog(@"C:\Program Files\Quantacula, LLC\WealthLab 8", logFilePath);
        }

        public static void DoPluginSetup(string destpath)
        {
        }

        public static bool FindInstallations()
        {
            return FindWealthLabInstallations();
        }

        public static bool FindWealthLabInstallations()
        {
            bool foundInstall = false;
            try
            {
                foundInstall = false;
                // Each probe is ORed into foundInstall, so the result is true if any of the three
                // folders holds a known executable. SpecialFolder.ProgramFiles resolves to the
                // 32-bit Program Files folder when a 32-bit process runs on 64-bit Windows.
                foundInstall = CheckInstallFolderWL6(NgUtils.IncludeTrailingPathDelimiter(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)) + "MS123\\Wealth-Lab Developer 6") ? true : foundInstall;
                foundInstall |= CheckInstallFolder(NgUtils.IncludeTrailingPathDelimiter(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)) + "Quantacula, LLC\\Wealth-Lab 7") ? true : foundInstall;
                foundInstall |= CheckInstallFolder(NgUtils.IncludeTrailingPathDelimiter(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)) + "Quantacula, LLC\\WealthLab 8") ? true : foundInstall;
                // Rebuilds the Status cache after the probes have written their rows, so Status
                // reflects this scan.
                UpdateWealthLabStatus();
            }
            catch
            {
            }
            // An exception in any probe skips the remaining probes and the refresh, and the value
            // gathered so far is returned.
            return foundInstall;
        }

        public static void StoreExePath(string path, string reversion)
        {
            // Entries written through this overload are marked as not user-defined.
            StoreExePath(path, reversion, false);
        }
        public static void StoreExePath(string path, string version, bool userinstalled)
        {
            NGDB db = null;
            try
            {
                string file = G.Cfg.DataPth + "ndu_integrations.ngdb";
                // Without the database file, nothing is stored and no error is logged.
                if (!File.Exists(file))
                {
                    return;
                }
                db = new NGDB(file);
                if (db != null)
                {
                    // Trailing slashes are trimmed, so Folder\ and Folder map to the same row.
                    // INSERT OR IGNORE skips only when the new row would break a table constraint.
                    // New rows start with installed 0 and an empty message.
                    string sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, applicationversion, installed, statusmsg, userdefinedinstall) VALUES('" + thirdpartyname + "', '" + SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlQuote(version) + "', 0, '', " + Convert.ToInt32(userinstalled).ToString() + ") ";
                    db.ExecSQL(sql);

                    // Runs whether or not the insert was ignored. It refreshes lastfound, the
                    // version and the user-defined flag but leaves installed untouched. The OA
                    // date uses the invariant culture so the decimal separator is always a dot,
                    // e.g. 1234.5 rather than 1234,5, which would break the SQL.
                    sql = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture) + ", applicationversion = '" + SqlQuote(version) + "', userdefinedinstall=" + Convert.ToInt32(userinstalled).ToString() + " WHERE applicationname='" + thirdpartyname + "' AND applicationpath = '" + SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "';";

                    db.ExecSQL(sql);

                    db.Close();
                }
                return;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers cannot tell from the call whether
                // anything was stored.
                G.Cfg.AddLogLine("Problem storing " + thirdpartyname + " exe path");
                G.Cfg.AddLogLine(ex.ToString());
                return;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
                db = null;
            }
        }
        public static void StoreREMessage(string path, string message)
        {
            NGDB db = null;
            try
            {
                string file = G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (!File.Exists(file))
                {
                    return;
                }
                db = new NGDB(file);
                if (db != null)
                {
                    // Uses the same insert-then-update pattern as StoreExePath, but only the
                    // status message and lastfound change. A row created here has no version yet.
                    string sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, statusmsg) VALUES('" + thirdpartyname + "', '" + SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlQuote(message) + "') ";
                    db.ExecSQL(sql);

                    sql = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture) + ", statusmsg='" + SqlQuote(message) + "' WHERE applicationname='" + thirdpartyname + "' AND applicationpath = '" + SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "';";

                    db.ExecSQL(sql);

                    db.Close();
                }
                return;
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Problem storing " + thirdpartyname + " Message");
                G.Cfg.AddLogLine(ex.ToString());
                return;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
                db = null;
            }
        }
        public static void StoreWealthLabInstallState(string path, bool installed, string pluginversion)
        {
            NGDB db = null;
            try
            {
                string file = G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (!File.Exists(file))
                {
                    return;
                }
                db = new NGDB(file);
                if (db != null)
                {
                    string sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, pluginversion, statusmsg) VALUES('" + thirdpartyname + "', '" + SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlQuote(pluginversion) + "', " + Convert.ToInt32(installed).ToString() + ", '') ";
                    db.ExecSQL(sql);

                    // Sets installed to 0 or 1, plus the plugin version, on the row for this
                    // trimmed path. Existing rows get their installed flag changed only here.
                    sql = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture) + ", installed=" + Convert.ToInt32(installed).ToString() + ", pluginversion='" + SqlQuote(pluginversion) + "'  WHERE applicationname='" + thirdpartyname + "' AND applicationpath = '" + SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "';";

                    db.ExecSQL(sql);

                    db.Close();
                }
                return;
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Problem storing " + thirdpartyname + " Installed State");
                G.Cfg.AddLogLine(ex.ToString());
                return;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
                db = null;
            }
        }


        /// <summary>
        /// Numeric values match the machine field codes of the PE/COFF file header for each named
        /// architecture.
        /// </summary>
        public enum MachineType
        {
            Native = 0,
            I386 = 0x014c,
            Itanium = 0x0200,
            x64 = 0x8664
        }
        public static MachineType GetMachineType(string fileName)
        {
            // Only the first 4096 bytes are read, so the PE header must start within them; an
            // offset near or past the end makes BitConverter throw. Nothing here catches, so a
            // file that cannot be opened also throws to the caller.
            byte[] data = new byte[4096];
            using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                s.Read(data, 0, 4096);
            }
            // dos header is 64 bytes, last element, long (4 bytes) is the address of the PE header
            int PE_HEADER_ADDR = BitConverter.ToInt32(data, 0x3c);
            // The PE header begins with a 4-byte signature, so the 2-byte machine field sits 4
            // bytes after the address read from offset 0x3c.
            int machineUint = BitConverter.ToUInt16(data, PE_HEADER_ADDR + 4);
            // Codes missing from the enum are still returned, as unnamed MachineType values.
            return (MachineType)machineUint;
        }

        /// <summary>
        /// Either executable name counts as a find and records the folder with the fixed version
        /// text 6 rather than a version read from the file. If both exist, StoreExePath runs twice
        /// for the same row with the same values.
        /// </summary>
        private static bool CheckInstallFolderWL6(string targetFolder)
        {
            string folder = NgUtils.IncludeTrailingPathDelimiter(targetFolder);
            string path = folder + "WealthLabDev.exe";
            bool found = false;
            string ver = "Unknown";
            if (File.Exists(path))
            {
                ver = "6";
                StoreExePath(folder, ver);
                found = true;
            }

            if (File.Exists(folder + "WealthLabPro.exe"))
            {
                ver = "6";
                StoreExePath(folder, ver);
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Tests both executable names in the given folder and records each hit with a version
        /// built from the file's product version parts, e.g. parts 8, 0, 15 and 2 give 8.0.15.2. If
        /// both exist, both calls update the same trimmed-path row, so the second version
        /// overwrites the first.
        /// </summary>
        private static bool CheckInstallFolder(string targetFolder)
        {
            string folder = NgUtils.IncludeTrailingPathDelimiter(targetFolder);
            string path = folder + "WealthLab7.exe";
            bool found = false;
            string ver = "Unknown";
            if (File.Exists(path))
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(path);
                ver = fvi.ProductMajorPart.ToString() + "." + fvi.ProductMinorPart.ToString() + "." + fvi.ProductBuildPart.ToString() + "." + fvi.ProductPrivatePart.ToString();
                StoreExePath(folder, ver);
                found = true;
            }

            path = folder + "WealthLab8.exe";
            if (File.Exists(path))
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(path);
                ver = fvi.ProductMajorPart.ToString() + "." + fvi.ProductMinorPart.ToString() + "." + fvi.ProductBuildPart.ToString() + "." + fvi.ProductPrivatePart.ToString();
                StoreExePath(folder, ver);
                found = true;
            }

            return found;
        }
        /// <summary>
        /// True when any row for thirdpartyname exists, whatever its installed flag. False when the
        /// database file is missing or the query throws. It opens the database on every read rather
        /// than using Status.
        /// </summary>
        public static bool WealthLabInstalled
        {
            get
            {
                bool found = false;
                NGDB db = null;
                string file = G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (!File.Exists(file))
                {
                    return false;
                }
                try
                {
                    db = new NGDB(file);
                    if (db == null)
                    {
                        return found;
                    }
                    NGTable tb = new NGTable(db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='" + thirdpartyname + "'");
                    if (!tb.EOF)
                    {
                        found = true;
                    }
                    tb.Close();
                    db.Close();
                    return found;
                }
                catch
                {
                    return found;
                }
                finally
                {
                    if (db != null)
                    {
                        db.Close();
                    }
                    db = null;
                }
            }
        }
        /// <summary>
        /// Unlike WealthLabInstalled, only rows whose installed column equals exactly 1 count.
        /// </summary>
        public static bool WealthLabPluginInstalled
        {
            get
            {
                bool found = false;
                NGDB db = null;
                string file = G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (!File.Exists(file))
                {
                    return false;
                }
                try
                {
                    db = new NGDB(file);
                    if (db == null)
                    {
                        return found;
                    }
                    NGTable tb = new NGTable(db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='" + thirdpartyname + "' AND installed=1");
                    if (!tb.EOF)
                    {
                        found = true;
                    }
                    tb.Close();
                    db.Close();
                    return found;
                }
                catch
                {
                    return found;
                }
                finally
                {
                    if (db != null)
                    {
                        db.Close();
                    }
                    db = null;
                }
            }
        }

        /// <summary>
        /// Removes the previously downloaded data provider library from the data folder.
        /// </summary>
        public static void EnsureAllInstallsAreUpgraded()
        {
            // Deletion errors, such as a locked file, are ignored, so the file may remain until a
            // later call.
            try
            {
                // remove the old download file if it exists
                string fileData = G.Cfg.DataPth + "WealthLab.DataProviders.EllaRel.dll";
                if (File.Exists(fileData))
                {
                    File.Delete(fileData);
                }
            }
            catch
            {
            }
        }
    }
}
