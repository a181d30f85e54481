/*
 * Keeps CandleScanner install records as rows of the applicationpaths table in the integrations
 * database under G.Cfg.DataPth, plus a few registry and executable helpers.
 * UpdateCandleScannerStatus first probes the 32-bit registry view, which may write a row, then
 * loads every CandleScanner row into the static list that Status fills lazily. Each Store method
 * runs an insert-or-ignore and then an update of the row matching the name and the trimmed path.
 * Each method that opens the database returns quietly when the file is missing, and opens and
 * closes its own connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

using Alvolix;

using Nis.Tools;

namespace Distribution
{
    public static class CandleScannerTools
    {
        static string thirdpartyname = "CandleScanner";

        /// <summary>
        /// Status of CandleScanner installs.
        /// </summary>
        static List<CandleScannerPluginStatus> status = null;
        /// <summary>
        /// Builds the list on first use only; UpdateCandleScannerStatus assigns an empty list
        /// before any lookup, so a missing database or a failed query still leaves it non-null and
        /// later reads do not retry.
        /// </summary>
        public static List<CandleScannerPluginStatus> Status
        {
            get
            {
                if (status == null)
                    UpdateCandleScannerStatus();

                return status;
            }
        }

        /// <summary>
        /// Always reports that no installations were found.
        /// </summary>
        public static bool FindInstallations()
        {
            return false;
        }

        /// <summary>
        /// Updates the list of CandleScanner status.
        /// </summary>
        public static void UpdateCandleScannerStatus()
        {
            status = new List<CandleScannerPluginStatus>();

            // The registry probe runs before the read so a row it stores through
            // StoreCandleScannerExePath shows up in this same load; its result is ignored.
            CheckRegistryForCandleScanner();

            NGDB	db = null;
            string	path = G.Cfg.DataPth + "ndu_integrations.ngdb";
            if (File.Exists(path) == false)
                return;

            try
            {
                db	= new NGDB(path);
                if (db != null)
                {
                    // Look at database to see if any status entry found.
                    NGTable t = new NGTable(db.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall FROM applicationpaths WHERE applicationname='CandleScanner' ");
                    // Field indexes follow the SELECT order: 0 installed, 1 path, 2 application
                    // version, 3 plugin version, 4 message, 5 lastfound, 6 user-defined flag. A
                    // row holding only name and path loads as not installed, with message "Error"
                    // and versions "Unknown".
                    while (!t.EOF)
                    {
                        bool   zinstalled		= Convert.ToBoolean(t.FieldNAsInteger(0) ?? 0);
                        string zappfolder		= (t.FieldNAsString(1) ?? "");
                        string zstatus			= (t.FieldNAsString(4) ?? "Error");
                        // lastfound is kept as an OLE Automation date number; a null falls back to
                        // DateTime.MinValue converted the same way, so FromOADate always gets a
                        // number.
                        double zlastfound		= (t.FieldNAsDouble(5) ?? DateTime.MinValue.ToOADate());
                        DateTime lastfound		= DateTime.FromOADate(zlastfound);
                        string zappversion		= (t.FieldNAsString(2) ?? "Unknown");
                        string zpluginversion	= (t.FieldNAsString(3) ?? "Unknown");
                        bool zuserdefinedinstall = Convert.ToBoolean(t.FieldNAsInteger(6) ?? 0);
                        
                        // The constructor takes the application version before the message, unlike
                        // the column order.
                        status.Add(new CandleScannerPluginStatus(zinstalled, zappfolder, zappversion, zstatus, lastfound, zpluginversion, zuserdefinedinstall));

                        t.Next();
                    }
                    t.Close();
                    db.Close();
                }

                return;
            }
            catch
            {
                // A failure while opening or reading ends the load silently; rows added before it
                // stay in status.
                return;
            }
            finally
            {
                // Runs on every exit path, including the early return, so Close is reached even
                // when NGTable throws.
                if (db != null)
                    db.Close();
                db = null;
            }
        }

        public static void DumpDetailedConfigToLogs()
        {
            // The name carries the current date as yyyyMMdd, so every dump made on one day goes to
            // the same file.
            string logfile = Alvolix.G.Cfg.LogPth + "CandleScanner.Config." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            int[] versions = { 32, 64 };

            Alvolix.G.Cfg.AddLogLine("Dumping CandleScanner detailed configuration", logfile);

            // The same registry path is dumped twice, with 32 and then 64 passed to
            // DumpRegistryTree, both into that day's file.
            foreach (int version in versions)
            {
                Alvolix.G.Cfg.AddLogLine(NduRegFuncs.DumpRegistryTree("HKLM", @"Software\CandleScanner", version, true), logfile);
			}

			return;
        }

        public static void DoPluginSetup(string destpath)
        {
        }

        /// <summary>
        /// Searches for CandleScanner installations.
        /// </summary>
        public static bool FindCandleScannerInstallations()
        {
            bool ret = false;
            try
            {
                ret = false;
                // Refreshes the cached Status list; any exception from the refresh is swallowed
                // here.
                UpdateCandleScannerStatus();
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Stores the path to the CandleScanner exe in the integrations database so others can find it quickly.
        /// </summary>
		public static void StoreCandleScannerExePath(string path, string reversion)
        {
            StoreCandleScannerExePath(path, reversion, false);
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL string literal.
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote, e.g. it's becomes it''s, so the quote is read as part of
            // the literal. A null stays null, and concatenating null yields an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Stores the path to the CandleScanner exe in the integrations database so others can find it quickly.
        /// </summary>
        /// <param name="userinstalled">True if CandleScanner has been installed by the user rather then auto-discovered.</param>
        public static void StoreCandleScannerExePath(string path, string reversion, bool userinstalled)
        {
            // Marks the row for this path installed, with an empty message and lastfound set to
            // now. Nothing is created when the database file is absent, and a null path throws at
            // TrimEnd, which the catch logs.
            NGDB db = null;
            try
            {
                string databasepath = G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(databasepath) == false)
                    return;

                db = new NGDB(databasepath);
                if (db != null)
                {
                    // Generic insert of path...will ignore if one already exists
                    string sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, applicationversion, installed, statusmsg, userdefinedinstall) VALUES('CandleScanner', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(reversion) +"', 1, '', " + Convert.ToInt32(userinstalled).ToString() +") ";
                    // Trailing backslashes and slashes are trimmed the same way in both
                    // statements, so C:\App\ and C:\App name one row and the update finds what the
                    // insert added.
                    db.ExecSQL(sql);

                    // Update the lastfound date, the version and the state.
                    sql = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture) +
                            ", applicationversion = '" + SqlText(reversion) + "', installed=1, statusmsg='', userdefinedinstall=" + Convert.ToInt32(userinstalled).ToString() +
                            " WHERE applicationname='CandleScanner'" +
                            " AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    // lastfound is written with the invariant culture so a value like 1234.5 keeps
                    // its dot on comma-decimal locales, where a comma would split the number in
                    // the SQL; Convert.ToInt32 turns the flag into 1 or 0.
                    db.ExecSQL(sql);

                    db.Close();
                }

                return;
            }
            catch (Exception ex)
            {
                // The error is logged with the full exception and not rethrown, so callers cannot
                // tell whether the path was stored.
                G.Cfg.AddLogLine("Problem storing CandleScanner exe path");
                G.Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (db != null)
                    db.Close();
                db = null;
            }
        }

        /// <summary>
        /// Stores the message from the CandleScanner plugin configuration dll
        /// </summary>
        public static void StoreCandleScannerMessage(string path, string message)
        {
            // The insert sets only name, path and message, leaving installed, versions and the
            // user-defined flag to the table's defaults.
            NGDB db = null;
            try
            {
                string databasepath = G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(databasepath) == false)
                    return;

                db = new NGDB(databasepath);
                if (db != null)
                {
                    // Generic insert of path if nothing existing...will ignore if one already exists
                    string sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, statusmsg) VALUES('CandleScanner', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(message) + "') ";
                    db.ExecSQL(sql);

                    // Update the lastfound date.
                    sql =	" UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture) +
                            ", statusmsg='" + SqlText(message) +
                            "' WHERE applicationname='CandleScanner' AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    db.ExecSQL(sql);

                    db.Close();
                }

                return;
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Problem storing CandleScanner Message");
                G.Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (db != null)
                    db.Close();
                db = null;
            }
        }

        /// <summary>
        /// Stores the plugin install state for a CandleScanner path in the integrations database.
        /// </summary>
        public static void StoreCandleScannerInstallState(string path, bool installed, string pluginversion)
        {
            // Sets the installed flag and plugin version for a path and clears any stored message,
            // so a new install state hides an earlier message from StoreCandleScannerMessage.
            NGDB db = null;
            try
            {
                string databasepath = G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(databasepath) == false)
                    return;

                db = new NGDB(databasepath);
                if (db != null)
                {
                    // Generic insert of path...will ignore if one already exists
                    string sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, pluginversion, statusmsg) VALUES('CandleScanner', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', " + Convert.ToInt32(installed).ToString() + ", '" + SqlText(pluginversion) + "', '') ";
                    db.ExecSQL(sql);

                    // Update the lastfound date.
                    sql = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture) + ", installed=" + Convert.ToInt32(installed).ToString() +
                            ", pluginversion='" + SqlText(pluginversion) +
                            "', statusmsg=''  WHERE applicationname='CandleScanner' AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    db.ExecSQL(sql);

                    db.Close();
                }

                return;
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Problem storing CandleScanner Installed State");
                G.Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (db != null)
                    db.Close();
                db = null;
            }
        }

		/// <summary>
		/// Values are machine codes from the PE file header; GetMachineType casts the raw field, so
		/// an unlisted code comes back as an unnamed MachineType value.
		/// </summary>
		public enum MachineType : int
		{
			Native		= 0,
			I386		= 0x014c,
			Itanium		= 0x0200,
			x64			= 0x8664
		}

		/// <summary>
		/// Reads the first 4096 bytes, takes the 32-bit PE header offset stored at byte 60, then
		/// reads the 16-bit machine field 4 bytes past it, just after the PE signature. An offset
		/// of 128 gives the code from bytes 132 and 133. The header must lie inside the buffer; a
		/// larger offset makes BitConverter throw, and nothing here catches it.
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

			int PE_HEADER_ADDR = BitConverter.ToInt32(data, PE_POINTER_OFFSET);

			return (MachineType)BitConverter.ToUInt16(data, PE_HEADER_ADDR + MACHINE_OFFSET);
		}

        /// <summary>
        /// Looks only in the 32-bit registry view of HKLM\Software\CandleScanner and goes on only
        /// when the EllaRelSupport value is the string "1"; a missing value reads as an empty
        /// string and stops here.
        /// </summary>
        private static bool CheckRegistryForCandleScanner()
        {
            bool found = false;
			try
			{
				Microsoft.Win32.RegistryKey zRegKeyDir = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
				zRegKeyDir = zRegKeyDir.OpenSubKey(@"Software\CandleScanner");
				if (zRegKeyDir == null)
				{
					return found;
				}

				string supportsNorgQDataResult = (string)zRegKeyDir.GetValue("EllaRelSupport", string.Empty, Microsoft.Win32.RegistryValueOptions.None);
				if (supportsNorgQDataResult != "1")
				{
					return found;
				}

				// On success a row with path "installed" and version "4.4+" is stored as
				// auto-discovered, and the Status load then reads it back.
				string cVersion = "4.4+";
				string cspace = "installed";

				if (!String.IsNullOrEmpty(cspace))
				{
					StoreCandleScannerExePath(cspace, cVersion);
				}						

			}
			catch
			{
			}

            // Registry and database errors are swallowed, including the cast failing when
            // EllaRelSupport is not a string.
            return found;

        }

        private static bool CheckInstallFolder(string targetFolder)
        {
            return false;
        }

        /// <summary>
        /// True when any CandleScanner row exists, whatever its installed flag, so a row created
        /// only by StoreCandleScannerMessage counts. It queries the database on each read instead
        /// of using Status, and returns false when the file is missing or any error occurs.
        /// </summary>
        public static bool CandleScannerInstalled
        {
            get
            {
                bool ret = false;

                NGDB db = null;
                string path = G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(path) == false)
                    return false;

                try
                {
                    db = new NGDB(path);
                    if (db == null)
                        return ret;

                    NGTable t = new NGTable(db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='CandleScanner'");
                    if (!t.EOF)
                        ret = true;
                    t.Close();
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

                return ret;
            }
        }

        /// <summary>
        /// Like CandleScannerInstalled but counts only rows with installed=1, as written by
        /// StoreCandleScannerExePath or by StoreCandleScannerInstallState with true.
        /// </summary>
        public static bool CandleScannerPluginInstalled
        {
            get
            {
                bool ret = false;

                NGDB db = null;
                string path = G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(path) == false)
                    return false;

                try
                {
                    db = new NGDB(path);
                    if (db == null)
                        return ret;

                    NGTable t = new NGTable(db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='CandleScanner' AND installed=1");
                    if (!t.EOF)
                        ret = true;
                    t.Close();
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

                return ret;
            }
        }

        /// <summary>
        /// Holds one applicationpaths row as loaded by UpdateCandleScannerStatus, with every field
        /// filled by the constructor.
        /// </summary>
        public class CandleScannerPluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public DateTime LastFound;
            public string CandleScannerVersion;
            public string PluginVersion;
            public bool UserDefinedInstall;

            public CandleScannerPluginStatus(bool inst, string fold, string appversion, string msg, DateTime lastfound, string pluginversion, bool userdefinstall)
            {
                Installed = inst;
                Folder = fold;
                Message = msg;
                LastFound = lastfound;
                CandleScannerVersion = appversion;
                PluginVersion = pluginversion;
                UserDefinedInstall = userdefinstall;
            }
        }

        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }

}
