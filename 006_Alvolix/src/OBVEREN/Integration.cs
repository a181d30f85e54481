/*
 * Keeps a record of third-party applications and their plugin install state in a local database
 * file, ndu_integrations.ngdb, whose applicationpaths table holds one row per application name and
 * folder. Most public methods first require core.ngdb in the data folder, then create the
 * integration database on demand through CreateIntegrationDatabase, which also purges stale rows.
 * Writers add a row with INSERT OR IGNORE and then UPDATE the same key, so one call both creates
 * and refreshes a row. Readers turn rows into PluginStatus objects, path lists, booleans or a text
 * report. The plugin installer runs an external PluginSetup.exe, possibly elevated, and then
 * writes the outcome back through StoreInstallState and StorePluginMessage. Helpers also check the
 * Visual C++ runtime through the registry, copy text files into logs or strings, and read a PE
 * file's machine type.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data.SqlClient;
using Nis.Tools;
using Nis.Data;
using Microsoft.Win32;
using Alvolix.Utils;

namespace OBVEREN
{
    public class Integration
    {
        /// <summary>
        /// Compares the registry-recorded Visual C++ runtime version against minversion and records
        /// the outcome in the MSCVNeedsUpgrade flag. The variable d is never changed, so the method
        /// returns true; parentform and showpopup are not read here.
        /// </summary>
        public static bool InstallMSCPPRuntimeLibraries(IWin32Window parentform, string minversion, bool showpopup)
        {
            bool d = true;

            Alvolix.G.Cfg.AddLogLine("Checking MSC++ Libs for " + minversion);

            // On a 64-bit OS the amd64 runtime key is checked too, but that branch only writes a
            // log line and sets no flag.
            if (Environment.Is64BitOperatingSystem)
            {
                string version64 = (string)Alvolix.Utils.NgRegUtils.readRegValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Classes\Installer\Dependencies\Microsoft.VS.VC_RuntimeMinimumVSU_amd64,v14", "Version", "");
                // An empty string means the value was absent. Otherwise both strings go through
                // Version, which compares numerically part by part, so 14.9 is lower than 14.10. A
                // string that Version cannot parse throws, and nothing here catches it.
                if ((version64 == "") || (new Version(version64).CompareTo(new Version(minversion)) < 0))
                {
                    Alvolix.G.Cfg.AddLogLine("Microsoft C++ Runtime 2015 x64 out-of-date or not found (found " + version64 + ")... flagging for install");
                }
            }

            string version32 = (string)Alvolix.Utils.NgRegUtils.readRegValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Classes\Installer\Dependencies\Microsoft.VS.VC_RuntimeMinimumVSU_x86,v14", "Version", "");
            // The x86 check alone decides the flag: true when the value is missing or older than
            // minversion, false otherwise.
            if ((version32 == "") || (new Version(version32).CompareTo(new Version(minversion)) < 0))
            {
                Alvolix.G.Cfg.AddLogLine("Microsoft C++ Runtime 2015 x86 out-of-date or not found (found " + version32 + ")... flagging for popup warning");
                Alvolix.NduRegFuncs.WriteNduTradApps("MSCVNeedsUpgrade", true);
            }
            else
            {
                Alvolix.NduRegFuncs.WriteNduTradApps("MSCVNeedsUpgrade", false);
            }

            Alvolix.G.Cfg.AddLogLine("Min version found... skipping install");

            return d;
        }

        /// <summary>
        /// Gate used by most methods below. DataPth is joined to the file name with no separator,
        /// so it has to end with one already.
        /// </summary>
        private static bool DataFolderContainsCore()
        {
            return (System.IO.File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb"));
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. Null passes through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        // Store the message against this app.
        public static void StorePluginMessage(string appname, string path, string message)
        {
            // With no core.ngdb the call does nothing, and neither the database nor a row is
            // created.
            if (!DataFolderContainsCore()) { return; }

            NGDB db = null;
            try
            {
                // Each method here opens its own connection to this file and closes it in its
                // finally block. No connection is shared between calls.
                string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (!System.IO.File.Exists(dbfn))
                {
                    // If the database cannot be prepared, the message is dropped without logging.
                    if (CreateIntegrationDatabase() == false) { return; }
                }
                db = new NGDB(dbfn);
                if (db != null)
                {
                    // The insert adds a row only when the (applicationname, applicationpath) key
                    // is new; an existing row is left alone here and refreshed by the UPDATE
                    // below. Both key columns use NOCASE collation, so keys that differ only in
                    // letter case collide.
                    NisDBCommand nc = new NisDBCommand("INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, statusmsg) VALUES(@applicationname, @applicationpath, @statusmsg)", db.dbCon);
                    nc.Parameters.Add(new NisDBParameter("@applicationname", appname));
                    // Trailing backslashes and slashes are trimmed so that a path given with and
                    // without a final separator maps to one row. Every writer trims the same way,
                    // so all of them address the same key.
                    nc.Parameters.Add(new NisDBParameter("@applicationpath", path.TrimEnd(new char[] { '\\', '/' })));
                    nc.Parameters.Add(new NisDBParameter("@statusmsg", message));
                    nc.ExecuteNonQuery();
                    nc.Dispose();


                    // The UPDATE always runs, stamping lastfound and overwriting statusmsg on
                    // either a new or an old row.
                    nc = new NisDBCommand(" UPDATE applicationpaths SET lastfound=@lastfound,statusmsg=@statusmsg WHERE applicationname=@applicationname AND applicationpath=@applicationpath", db.dbCon);
                    // lastfound is stored as an OLE Automation double. CreateIntegrationDatabase
                    // compares against this number when it purges rows older than 30 days.
                    nc.Parameters.Add(new NisDBParameter("@lastfound", System.DateTime.Now.ToOADate()));
                    nc.Parameters.Add(new NisDBParameter("@applicationname", appname));
                    nc.Parameters.Add(new NisDBParameter("@applicationpath", path.TrimEnd(new char[] { '\\', '/' })));
                    nc.Parameters.Add(new NisDBParameter("@statusmsg", message));

                    nc.ExecuteNonQuery();
                    nc.Dispose();

                    // Changes take effect only after Commit. Close then runs a second time in
                    // finally, as in every method here.
                    db.Commit();
                    db.Close();
                }
            }
            catch (Exception e)
            {
                Alvolix.G.Cfg.AddLogLine("Problem storing " + appname + " PluginMessage");
                Alvolix.G.Cfg.AddLogLine(e.ToString());
            }
            finally
            {
                if (db != null) { db.Close(); }
                db = null;
            }
        }

        /// <summary>
        /// In-memory copy of one applicationpaths row as read by GetPluginStatus.
        /// </summary>
        public class PluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public System.DateTime LastFound;
            public string Version;
            public string PluginVersion;
            public bool UserDefinedInstall;
            /// <summary>
            /// The argument order differs from the field order: reversion comes third and fills
            /// Version (the application's version), and msg comes fourth.
            /// </summary>
            public PluginStatus(bool inst, string fold, string reversion, string msg, System.DateTime lastfound, string pluginversion, bool userdefinstall)
            {
                Installed = inst;
                Folder = fold;
                Message = msg;
                LastFound = lastfound;
                Version = reversion;
                PluginVersion = pluginversion;
                UserDefinedInstall = userdefinstall;
            }
        }
        /// <summary>
        /// Returns one PluginStatus per stored folder of appname. Null columns get defaults, and
        /// any error silently ends the read, returning the rows gathered so far.
        /// </summary>
        public static List<PluginStatus> GetPluginStatus(string appname)
        {
            List<PluginStatus> l = new List<PluginStatus>();

            // Without core.ngdb the result is an empty list, not null.
            if (!DataFolderContainsCore()) { return l; }


            NGDB db = null;
            string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
            if (!System.IO.File.Exists(dbfn))
            {
                if (CreateIntegrationDatabase() == false) { return l; }
            }
            try
            {
                db = new NGDB(dbfn);
                if (db != null)
                {
                    // appname is placed in the SQL text as a quoted literal through EscapeSql
                    // rather than bound as a parameter.
                    NGTable t = new NGTable(db.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall FROM applicationpaths WHERE applicationname='" + EscapeSql(appname) + "' ");
                    while (!t.EOF)
                    {
                        // installed and userdefinedinstall become booleans through
                        // Convert.ToBoolean, so NULL or 0 gives false and any other integer gives
                        // true.
                        int inst = t.FieldNAsInteger(0) ?? 0;
                        bool b = Convert.ToBoolean(inst);
                        string path = t.FieldNAsString(1); if (path == null) { path = ""; }
                        // A null status message is shown as the text Error, while an empty stored
                        // string stays empty.
                        string msg = t.FieldNAsString(4); if (msg == null) { msg = "Error"; }
                        // A missing lastfound becomes DateTime.MinValue, so callers can detect a
                        // row that has never been stamped.
                        double dt = t.FieldNAsDouble(5) ?? DateTime.MinValue.ToOADate();
                        DateTime dat = DateTime.FromOADate(dt);
                        string programversion = t.FieldNAsString(2); if (programversion == null) { programversion = "Unknown"; }
                        string pluginversion = t.FieldNAsString(3); if (pluginversion == null) { pluginversion = "Unknown"; }
                        int userdef = t.FieldNAsInteger(6) ?? 0;
                        bool userdefinedinstall = Convert.ToBoolean(userdef);
                        l.Add(new PluginStatus(b, path, programversion, msg, dat, pluginversion, userdefinedinstall));
                        t.Next();
                    }
                    t.Close();
                    db.Close();
                }
            }
            catch
            {

            }
            finally
            {
                if (db != null) { db.Close(); }
                db = null;
            }
            return l;
        }

        //Stores that the exe is installed at that location
        public static void StoreExePath(string appname, string path, string version)
        {
            // Two-argument-plus-version form that records the path as not user-defined.
            StoreExePath(appname, path, version, false);
        }

        /// <summary>
        /// Records that appname's executable was found in path with the given version and refreshes
        /// lastfound. An existing row keeps its installed and userdefinedinstall values, because
        /// only the insert sets them.
        /// </summary>
        public static void StoreExePath(string appname, string path, string version, bool userinstalled)
        {
            if (!DataFolderContainsCore()) { return; }

            // Holds the statement currently being run, so the catch can log which SQL failed.
            string lastsql = "";
            NGDB db = null;
            try
            {
                string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (!System.IO.File.Exists(dbfn))
                {
                    if (CreateIntegrationDatabase() == false) { return; }
                }
                db = new NGDB(dbfn);
                if (db != null)
                {
                    // On a new row statusmsg starts as an empty string.
                    lastsql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, applicationversion, installed, statusmsg, userdefinedinstall) VALUES(@applicationname, @applicationpath, @applicationversion, @installed, @statusmsg, @userdefinedinstall)";
                    NisDBCommand nc = new NisDBCommand(lastsql, db.dbCon);
                    nc.Parameters.Add(new NisDBParameter("@applicationname", appname));
                    nc.Parameters.Add(new NisDBParameter("@applicationpath", path.TrimEnd(new char[] { '\\', '/' })));
                    nc.Parameters.Add(new NisDBParameter("@applicationversion", version));
                    nc.Parameters.Add(new NisDBParameter("@installed", System.Data.DbType.AnsiString));
                    nc.Parameters.Add(new NisDBParameter("@statusmsg", ""));
                    // Only a user-defined install binds the integer 1. Rows whose
                    // userdefinedinstall is 1 are exempt from the 30-day purge in
                    // CreateIntegrationDatabase.
                    if (userinstalled)
                    {
                        nc.Parameters.Add(new NisDBParameter("@userdefinedinstall", 1));
                    }
                    else { nc.Parameters.Add(new NisDBParameter("@userdefinedinstall", System.Data.DbType.AnsiString)); }
                    nc.ExecuteNonQuery();
                    nc.Dispose();


                    // The UPDATE refreshes only lastfound and applicationversion, so a later scan
                    // that finds the same folder never clears a user-defined flag.
                    lastsql = " UPDATE applicationpaths SET lastfound=@lastfound,applicationversion=@applicationversion WHERE applicationname=@applicationname AND applicationpath=@applicationpath";
                    nc = new NisDBCommand(lastsql, db.dbCon);
                    nc.Parameters.Add(new NisDBParameter("@lastfound", System.DateTime.Now.ToOADate()));
                    nc.Parameters.Add(new NisDBParameter("@applicationname", appname));
                    nc.Parameters.Add(new NisDBParameter("@applicationpath", path.TrimEnd(new char[] { '\\', '/' })));
                    nc.Parameters.Add(new NisDBParameter("@applicationversion", version));
                    nc.ExecuteNonQuery();
                    nc.Dispose();

                    db.Commit();
                    db.Close();
                }
            }
            catch (Exception e)
            {
                // Errors are logged, not thrown, so callers cannot tell a failed store from a
                // successful one.
                Alvolix.G.Cfg.AddLogLine("Problem storing " + appname + " exe path (possibly with " + lastsql + ")");
                Alvolix.G.Cfg.AddLogLine(e.ToString());
            }
            finally
            {
                if (db != null) { db.Close(); }
                db = null;
            }
        }

        /// <summary>
        /// True when any stored folder for appname still exists on disk, whatever its installed
        /// flag. Errors yield false.
        /// </summary>
        public static bool AppInstalled(string appname)
        {
            if (!DataFolderContainsCore()) { return false; }

            bool result = false;
            NGDB db = null;
            string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
            if (!System.IO.File.Exists(dbfn))
            {
                if (CreateIntegrationDatabase() == false) { return false; }
            }
            try
            {
                db = new NGDB(dbfn);
                if (db == null) { return result; }
                // The loop reads every row instead of stopping at the first folder that exists;
                // the result is the same either way.
                NGTable t = new NGTable(db.dbCon, "SELECT applicationpath FROM applicationpaths WHERE applicationname='" + EscapeSql(appname) + "'");
                while (!t.EOF)
                {
                    if (Directory.Exists(t.FieldAsString(0)))
                    {
                        result = true;
                    }
                    t.Next();
                }
                t.Close();
                db.Close();
            }
            catch
            {
            }
            finally
            {
                if (db != null) { db.Close(); }
                db = null;
            }
            return result;
        }

        /// <summary>
        /// Same as AppInstalled, but counts only rows marked installed = 1 whose folder still
        /// exists.
        /// </summary>
        public static bool IntegrationPluginInstalled(string appname)
        {
            if (!DataFolderContainsCore()) { return false; }

            bool result = false;
            NGDB db = null;
            string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
            if (!System.IO.File.Exists(dbfn))
            {
                if (CreateIntegrationDatabase() == false) { return false; }
            }
            try
            {
                db = new NGDB(dbfn);
                if (db == null) { return result; }
                // Rows whose installed column was bound with anything other than the integer 1
                // fail this filter.
                NGTable t = new NGTable(db.dbCon, "SELECT applicationpath FROM applicationpaths WHERE applicationname='" + EscapeSql(appname) + "' AND installed=1");
                while (!t.EOF)
                {
                    if (Directory.Exists(t.FieldAsString(0)))
                    {
                        result = true;
                    }
                    t.Next();
                }
                t.Close();
                db.Close();
            }
            catch
            {
            }
            finally
            {
                if (db != null) { db.Close(); }
                db = null;
            }
            return result;
        }

        /// <summary>
        /// Prepares ndu_integrations.ngdb and prunes it. It needs core.ngdb, and it runs only from
        /// the callers below when the file is missing or from outside code.
        /// </summary>
        public static bool CreateIntegrationDatabase()
        {
            // Returns false when the core database is absent, and every caller treats that as a
            // reason to stop.
            if (!System.IO.File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb")) { return false; }

            NGDB db = null;

            try
            {
                string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";                

                // Errors while opening the database or running the SQL are swallowed here, so once
                // core.ngdb exists the method returns true even if the table could not be made.
                try
                {
                        db = new NGDB(dbfn);
                        if (db != null)
                        {
                            // The composite primary key is what lets the writers' INSERT OR IGNORE
                            // skip duplicate application and path pairs.
                            db.ExecSQL("CREATE TABLE IF NOT EXISTS applicationpaths (applicationname TEXT COLLATE NOCASE,applicationpath TEXT COLLATE NOCASE,applicationversion TEXT,installed INTEGER,userdefinedinstall INTEGER,pluginversion TEXT,lastfound REAL,statusmsg TEXT,PRIMARY KEY(applicationname,applicationpath))");
                            // Deletes rows last seen more than 30 days ago unless they are
                            // user-defined. The cutoff is an OLE Automation number written with
                            // two decimals and en-us formatting, so the decimal separator is a dot
                            // on any locale. For example, a cutoff of 45000.125 is written as
                            // 45000.13 inside quotes.
                            db.ExecSQL("DELETE FROM applicationpaths WHERE lastfound<'" + System.DateTime.Now.AddDays(-30.0).ToOADate().ToString("F", System.Globalization.CultureInfo.CreateSpecificCulture("en-us")) + "' AND userdefinedinstall != 1");
                            // Rows whose path ends in RightEdge.exe are removed on every run, so
                            // they do not survive a rebuild.
                            db.ExecSQL("DELETE FROM applicationpaths WHERE applicationpath LIKE '%RightEdge.exe'");
                            db.Commit();
                            db.Close();
                        }
                }
                catch
                {
                    
                }
                finally
                {
                    if (db != null) { db.Close(); }
                    db = null;
                }

                // Reached after the inner try completes or swallows its error.
                return true;
            }
            catch (Exception e)
            {
                // This catch handles failures outside the inner try, counting an error under the
                // third-party area and logging the exception.
                db = null;
                Alvolix.G.Cfg.IncErrorCount(500, "CreateIntegrationDatabase - problem in ndu_integrations.ngdb",Alvolix.ConfigNDU.NDUErrorType.Normal, Alvolix.ConfigNDU.NDUErrorArea.ThirdPartyCore);
                Alvolix.G.Cfg.AddLogLine(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Report of every row with no application filter.
        /// </summary>
        public static string ReportIntegrations()
        {
            return ReportIntegrations("");
        }

        /// <summary>
        /// Returns the stored folders for appname that are not empty and still exist. Order follows
        /// the query result, and on error the list holds whatever was collected before the failure.
        /// </summary>
        public static List<string> LocateAppPaths(string appname)
        {
            List<string> result = new List<string>();

            if (!DataFolderContainsCore()) { return result; }
            NGDB db = null;
            try
            {
                string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (!System.IO.File.Exists(dbfn))
                {
                    if (CreateIntegrationDatabase() == false) { return result; }
                }
                db = new NGDB(dbfn);
                if (db == null) { return result; }
                // COALESCE turns a NULL path into an empty string, which the empty-string check
                // below then skips.
                string sql = "SELECT COALESCE(applicationpath,'') FROM applicationpaths ";
                sql = sql + " WHERE applicationname='" + EscapeSql(appname) + "'";
                NGTable t = new NGTable(db.dbCon, sql);
                while (!t.EOF)
                {
                    // Directory.Exists is checked at read time, so a folder deleted since the last
                    // scan is left out even though its row remains.
                    if (t.FieldAsString(0) != "" && System.IO.Directory.Exists(t.FieldAsString(0)) == true)
                    {
                        result.Add(t.FieldAsString(0));
                    }
                    t.Next();
                }
                t.Close();
                db.Close();
            }
            catch (Exception e)
            {
                Alvolix.G.Cfg.AddLogLine("Problem Locating app paths");
                Alvolix.G.Cfg.AddLogLine(e.ToString());
            }
            finally
            {
                if (db != null) { db.Close(); }
                db = null;
            }
            return result;
        }

        /// <summary>
        /// Builds a plain-text table with one line per row and fields separated by " | ". It
        /// returns an empty string when there is no core database, no rows or an early failure.
        /// </summary>
        public static string ReportIntegrations(string appname)
        {
            string result = "";

            if (!DataFolderContainsCore()) { return result; }

            NGDB db = null;
            try
            {
                string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (!System.IO.File.Exists(dbfn))
                {
                    if (CreateIntegrationDatabase() == false) { return result; }
                }
                db = new NGDB(dbfn);
                if (db == null) { return result; }
                string sql = "SELECT applicationname,COALESCE(applicationpath,''), COALESCE(applicationversion,''),COALESCE(installed,0),COALESCE(userdefinedinstall,0),COALESCE(pluginversion,''),COALESCE(lastfound,0),COALESCE(statusmsg,'') FROM applicationpaths";
                // A null or empty appname lists all rows with no filter. A named application lists
                // only its rows marked installed = 1.
                if (appname != null && appname != "") { sql = sql + " WHERE applicationname='" + EscapeSql(appname) + "' AND installed=1"; }
                NGTable t = new NGTable(db.dbCon, sql);
                while (!t.EOF)
                {
                    // Each line starts with twelve spaces of indent. The field order is name,
                    // path, version, installed, userdefinedinstall, plugin version, date and
                    // message.
                    result = result + "            " + t.FieldAsString(0) + " | ";
                    result = result + t.FieldAsString(1) + " | ";
                    result = result + t.FieldAsString(2) + " | ";
                    result = result + t.FieldAsInteger(3) + " | ";
                    result = result + t.FieldAsInteger(4) + " | ";
                    result = result + t.FieldAsString(5) + " | ";
                    // A NULL lastfound was coalesced to 0, which FromOADate turns into the OLE
                    // Automation base date instead of failing.
                    result = result + DateTime.FromOADate(t.FieldAsDouble(6)).ToString("yyyy-MM-dd") + " | ";
                    result = result + t.FieldAsString(7);

                    // Paths that start with Unknown skip the disk check, so they never get the
                    // missing-directory marker.
                    if (! t.FieldAsString(1).StartsWith("Unknown"))
                    {
                        if (System.IO.Directory.Exists(t.FieldAsString(1)) == false)
                        {
                            result = result + " ***** directory no longer exists";
                        }
                    }

                    result = result + "\r\n";
                    t.Next();
                }
                t.Close();
                db.Close();
            }
            catch (Exception e)
            {
                Alvolix.G.Cfg.AddLogLine("Problem retrieving app paths");
                Alvolix.G.Cfg.AddLogLine(e.ToString());
                Alvolix.G.Cfg.AddLogLine("Result got to: " + result);
            }
            finally
            {
                if (db != null) { db.Close(); }
                db = null;
            }
            return result;
        }

        /// <summary>
        /// Creates or refreshes the row for appname at path with its installed flag and lastfound.
        /// It also sets pluginversion unless the caller passes the literal string ignore.
        /// </summary>
        public static void StoreInstallState(string appname, string path, bool installed, string pluginversion)
        {

            if (!DataFolderContainsCore()) { return; }


            NGDB db = null;
            string lastsql = "";
            try
            {
                string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (!System.IO.File.Exists(dbfn))
                {
                    if (CreateIntegrationDatabase() == false) { return; }
                }
                db = new NGDB(dbfn);
                if (db != null)
                {
                    lastsql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, statusmsg) VALUES(@applicationname, @applicationpath, @installed, @statusmsg)";
                    NisDBCommand nc = new NisDBCommand(lastsql, db.dbCon);
                    nc.Parameters.Add(new NisDBParameter("@applicationname", appname));
                    nc.Parameters.Add(new NisDBParameter("@applicationpath", path.TrimEnd(new char[] { '\\', '/' })));
                    // installed = 1 is written only for a true flag. IntegrationPluginInstalled
                    // and the filtered reports test for exactly 1.
                    if (installed)
                    {
                        nc.Parameters.Add(new NisDBParameter("@installed", 1));
                    }
                    else { nc.Parameters.Add(new NisDBParameter("@installed", System.Data.DbType.AnsiString)); }
                    nc.Parameters.Add(new NisDBParameter("@statusmsg", ""));
                    nc.ExecuteNonQuery();
                    nc.Dispose();


                    // The UPDATE rewrites installed on an existing row too, so passing false
                    // demotes a row that was earlier marked installed.
                    lastsql = " UPDATE applicationpaths SET lastfound=@lastfound, installed=@installed WHERE applicationname=@applicationname AND applicationpath=@applicationpath";
                    nc = new NisDBCommand(lastsql, db.dbCon);
                    nc.Parameters.Add(new NisDBParameter("@lastfound", System.DateTime.Now.ToOADate()));
                    if (installed)
                    {
                        nc.Parameters.Add(new NisDBParameter("@installed", 1));
                    }
                    else { nc.Parameters.Add(new NisDBParameter("@installed", System.Data.DbType.AnsiString)); }
                    nc.Parameters.Add(new NisDBParameter("@applicationname", appname));
                    nc.Parameters.Add(new NisDBParameter("@applicationpath", path.TrimEnd(new char[] { '\\', '/' })));
                    nc.ExecuteNonQuery();
                    nc.Dispose();
                    // The word ignore leaves an existing pluginversion untouched, which lets a
                    // caller change only the installed state. Any other value, including an empty
                    // string, is stored.
                    if (pluginversion != "ignore")
                    {
                        lastsql = " UPDATE applicationpaths SET pluginversion=@pluginversion WHERE applicationname=@applicationname AND applicationpath=@applicationpath";
                        nc = new NisDBCommand(lastsql, db.dbCon);
                        nc.Parameters.Add(new NisDBParameter("@pluginversion", (object)pluginversion));
                        nc.Parameters.Add(new NisDBParameter("@applicationname", appname));
                        nc.Parameters.Add(new NisDBParameter("@applicationpath", path.TrimEnd(new char[] { '\\', '/' })));
                        nc.ExecuteNonQuery();
                        nc.Dispose();
                    }
                    db.Commit();
                    db.Close();
                }

            }
            catch (Exception e)
            {
                Alvolix.G.Cfg.AddLogLine("Problem storing " + appname + " Installed State with " + lastsql);
                Alvolix.G.Cfg.AddLogLine(e.ToString());
            }
            finally
            {
                if (db != null) { db.Close(); }
                db = null;
            }
        }

        /// <summary>
        /// Returns every stored path for appname, optionally only those marked installed. Unlike
        /// LocateAppPaths it does not check that the folders exist, and it does not test core.ngdb
        /// unless the integration file is missing.
        /// </summary>
        public static List<string> GetApplicationPaths(string appname, bool onlyShowPreviouslyInstalled)
        {
            List<string> result = new List<string>();

            NGDB db = null;
            string dbfn = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
            if (!System.IO.File.Exists(dbfn))
            {
                if (CreateIntegrationDatabase() == false) { return result; }
            }
            try
            {

                db = new NGDB(dbfn);
                if (db == null) { return result; }
                string sql = "SELECT applicationpath, pluginversion FROM applicationpaths WHERE applicationname='" + EscapeSql(appname) + "'";
                // With onlyShowPreviouslyInstalled set, only rows holding installed = 1 are
                // returned.
                if (onlyShowPreviouslyInstalled) { sql += " AND installed=1"; }
                NGTable t = new NGTable(db.dbCon, sql);
                while (!t.EOF)
                {

                    string path = t.FieldAsString(0);
                    // The pluginversion column is selected, but only the path is kept.
                    result.Add(path);
                    t.Next();
                }
                t.Close();
                db.Close();
            }
            catch
            {

            }
            finally
            {
                if (db != null) { db.Close(); }
                db = null;
            }
            return result;
        }

        /// <summary>
        /// Overload that never tries a symbolic link.
        /// </summary>
        public static bool InstallOrUpgradePluginWithPluginSetup(string programpath, string destpath, string sourcedllname, string destdllname, string thirdpartyname, bool storeinstallstate, bool tryrunasadministrator)
        {
            return InstallOrUpgradePluginWithPluginSetup(programpath, destpath, sourcedllname, destdllname, thirdpartyname, storeinstallstate, tryrunasadministrator, false);
        }

        /// <summary>
        /// Appends every file in thisdir that matches the GetFiles pattern in filename to contents,
        /// then recurses into subfolders depth first when traverse is set. Files in a folder come
        /// before that folder's subfolders.
        /// </summary>
        public static void FindFileandDumpFileIntoString(DirectoryInfo thisdir, string filename, bool traverse, ref string contents)
        {
            FileInfo[] fi = null;
            try
            {
                // A folder that cannot be listed just contributes no files, so one denied folder
                // does not stop the walk.
                fi = thisdir.GetFiles(filename);
            }
            catch { }
            if (fi != null)
            {
                foreach (FileInfo f in fi)
                {
                    DumpTextFileIntoString(f.FullName, ref contents);
                }
            }
            // The recursion has no depth limit and follows every subfolder GetDirectories returns.
            if (traverse)
            {
                try
                {
                    DirectoryInfo[] dirents = thisdir.GetDirectories();
                    foreach (DirectoryInfo d in dirents)
                    {
                        FindFileandDumpFileIntoString(d, filename, traverse, ref contents);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Same walk as FindFileandDumpFileIntoString, but each matching file is written to the
        /// named log file rather than a string.
        /// </summary>
        public static void FindFileandDumpFileIntoLogFile(DirectoryInfo thisdir, string filename, bool traverse, string logfilename)
        {
            FileInfo[] fi = null;
            try
            {
                fi = thisdir.GetFiles(filename);
            }
            catch { }
            if (fi != null)
            {
                foreach (FileInfo f in fi)
                {
                    DumpTextFileIntoLogFile(f.FullName, logfilename);
                }
            }
            if (traverse)
            {
                try
                {
                    DirectoryInfo[] dirents = thisdir.GetDirectories();
                    foreach (DirectoryInfo d in dirents)
                    {
                        FindFileandDumpFileIntoLogFile(d, filename, traverse, logfilename);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes a header, the file's full text and a closing rule to the given log. A missing
        /// file writes nothing at all, and an unreadable one writes a placeholder line between the
        /// rules.
        /// </summary>
        public static void DumpTextFileIntoLogFile(string filename, string logfilename)
        {
            if (System.IO.File.Exists(filename))
            {
                Alvolix.G.Cfg.AddLogLine("Dumping contents of " + filename, logfilename);
                Alvolix.G.Cfg.AddLogLine("-----------------------------------------------------------------", logfilename);
                string ic = "";
                try
                {
                    // FileShare.ReadWrite lets a file be read while another process still has it
                    // open for writing, such as a live log.
                    using (StreamReader sr = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        ic = sr.ReadToEnd();
                    }
                    Alvolix.G.Cfg.AddLogLine(ic, logfilename);
                }
                catch
                {
                    Alvolix.G.Cfg.AddLogLine("(file was unable to be opened - not dumped)", logfilename);
                }
                Alvolix.G.Cfg.AddLogLine("-----------------------------------------------------------------", logfilename);
            }
        }

        /// <summary>
        /// String counterpart of DumpTextFileIntoLogFile: header, text and rule lines are appended
        /// to contents, each line ending in a plain newline.
        /// </summary>
        public static void DumpTextFileIntoString(string filename, ref string contents)
        {
            if (System.IO.File.Exists(filename))
            {
                contents = contents + "Dumping contents of " + filename + "\n";
                contents = contents + "-----------------------------------------------------------------\n";
                try
                {
                    using (StreamReader sr = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        contents = contents + sr.ReadToEnd();
                    }
                }
                catch
                {
                    contents = contents + "(file was unable to be opened - not dumped)\n";
                }
                contents = contents + "-----------------------------------------------------------------\n";
            }
        }

        //tryrunasadministrator = should the Pluginsetup try run as adminstrator
        public static bool InstallOrUpgradePluginWithPluginSetup(string programpath, string destpath, string sourcedllname, string destdllname, string thirdpartyname, bool storeinstallstate, bool tryrunasadministrator, bool trysymlink)
        {
            // inst is only the verb used in log and status text. install says whether PluginSetup
            // must run, and wasinstalled says whether the install state should be stored at the
            // end.
            string inst = "install"; bool install = true; bool wasinstalled = false;
            // wherefrom is the plugin DLL already in the third-party folder, and towhere is the
            // DLL bundled in BinPth.
            string wherefrom = destpath + "\\" + destdllname;
            string towhere = Alvolix.G.Cfg.BinPth + sourcedllname;
            // A DLL already present in the destination turns the job into an upgrade check.
            // Without one the plugin is installed fresh.
            if (System.IO.File.Exists(wherefrom))
            {
                inst = "upgrade";
                //load these 2 dlls and see if they are newer
                FileVersionInfo fvi1 = FileVersionInfo.GetVersionInfo(towhere);
                string nomajor = fvi1.ProductMajorPart.ToString() + "." + fvi1.ProductMinorPart.ToString() + "." + fvi1.ProductBuildPart.ToString() + "." + fvi1.ProductPrivatePart.ToString();
                FileVersionInfo fvi2 = FileVersionInfo.GetVersionInfo(wherefrom);
                string oldmajor = fvi2.ProductMajorPart.ToString() + "." + fvi2.ProductMinorPart.ToString() + "." + fvi2.ProductBuildPart.ToString() + "." + fvi2.ProductPrivatePart.ToString();
                // The versions are compared numerically, part by part. When the
                // bundled DLL is not newer, nothing runs but the plugin still counts as installed,
                // so its state is stored below.
                if (new Version(nomajor).CompareTo(new Version(oldmajor)) <= 0)
                {
                    // An equal or older bundled DLL skips PluginSetup, yet the state is still
                    // stored because wasinstalled is set.
                    install = false;
                    wasinstalled = true;
                }
                else
                {
                    install = true;
                    Alvolix.G.Cfg.AddLogLine("Starting upgrading of " + destdllname + " from " + oldmajor + " to " + nomajor);
                }
            }
            if (install)
            {
                // path1 is the bundled DLL and path2 the destination. Both are quoted so paths
                // with spaces reach PluginSetup as single arguments.
                string arguments = String.Format("path1=\"{0}\" path2=\"{1}\"", towhere, wherefrom);

                // The symlink and fallbackcopy words are passed to PluginSetup only on the symlink
                // route.
                if (trysymlink)
                {
                    arguments = arguments + " symlink fallbackcopy";
                }

                // PluginSetup receives the application's log file name through the logfile
                // argument.
                arguments = arguments + " logfile=\"" + Alvolix.G.Cfg.LogFn + "\"";
                //Run for the plugin setup with these arguements
                // try to get it from the program folder
                string pluginsetuploc = System.IO.Path.Combine(Alvolix.G.Cfg.BinPth, "PluginSetup.exe");
                // A missing PluginSetup.exe stores a failure message even when storeinstallstate
                // is false, and returns false.
                if (!File.Exists(pluginsetuploc)){
                    //failed to find it in the program folder. Cannot install
                    StorePluginMessage(thirdpartyname, programpath, "Failed to find plugin installer");
                    Alvolix.G.Cfg.AddLogLine("Failed to find plugin installer PluginSetup.exe");
                    return false;
                }

                ProcessStartInfo psi = new ProcessStartInfo(pluginsetuploc, arguments);
                System.Diagnostics.Process proc = new System.Diagnostics.Process { StartInfo = psi };
                int err = 0;
                // Without the symlink option, PluginSetup first runs as the current user and its
                // exit code is read.
                if (!trysymlink)
                {
                    proc.Start();
                    proc.WaitForExit();
                    err = proc.ExitCode;
                }
                // An elevated run happens in two cases: always for symlinks, or after a normal run
                // that returned a negative code when elevation is allowed.
                if (trysymlink || ((err < 0) && (tryrunasadministrator)))
                {
                    // The runas verb needs UseShellExecute set to true. Starting the process
                    // throws if the user refuses elevation, and the catch below handles that.
                    proc.StartInfo.UseShellExecute = true;
                    proc.StartInfo.Verb = "runas";
                    try
                    {
                        proc.Start();
                        proc.WaitForExit();
                    }
                    catch (Exception)
                    {
                        //happens when user selects "no" for UAC
                        if (storeinstallstate) { StorePluginMessage(thirdpartyname, programpath, "Failed to " + inst + " plugin"); }
                        Alvolix.G.Cfg.AddLogLine("User cancellced UAC for installation of " + thirdpartyname + " plugin");
                        return false;
                    }
                    err = proc.ExitCode;
                }
                // A negative exit code from whichever run came last counts as failure.
                if (err < 0)
                {
                    if (storeinstallstate) { StorePluginMessage(thirdpartyname, programpath, "Failed to " + inst + " plugin"); }
                    Alvolix.G.Cfg.AddLogLine("Failed to " + inst + " " + destdllname + " into " + destpath + "(" + err.ToString() + ")");
                    Alvolix.G.Cfg.AddLogLine("Cmd line: " + arguments);
                    wasinstalled = false;
                    return false;
                }
                // Only exit code 0 counts as success. A positive code returns true without logging
                // success or storing state.
                if (err == 0)
                {
                    Alvolix.G.Cfg.AddLogLine("Successful " + inst + " " + destdllname + " plugin to " + destpath);
                    wasinstalled = true;
                }
            }
            // The version stored is read from the destination DLL after setup, so it reflects what
            // is actually in place rather than the bundled file.
            if (wasinstalled && storeinstallstate)
            {
                // wherefrom must exist at this point, since FileVersionInfo.GetVersionInfo throws
                // for a missing file.
                FileVersionInfo fvi2 = FileVersionInfo.GetVersionInfo(wherefrom);
                string oldmajor = fvi2.ProductMajorPart.ToString() + "." + fvi2.ProductMinorPart.ToString() + "." + fvi2.ProductBuildPart.ToString() + "." + fvi2.ProductPrivatePart.ToString();
                StoreInstallState(thirdpartyname, programpath, wasinstalled, oldmajor);
                StorePluginMessage(thirdpartyname, programpath, "");
            }
            return true;
        }

        /// <summary>
        /// Machine field values from a PE file header. Native stands for a zero field, and any
        /// value outside this list is still returned as a bare number.
        /// </summary>
        public enum MachineType
        {
            Native = 0,
            I386 = 0x014c,
            Itanium = 0x0200,
            x64 = 0x8664
        }

        /// <summary>
        /// Reads a PE executable's machine type from its header. It reads only the first 4096
        /// bytes, so a header that starts beyond that range makes the BitConverter calls throw.
        /// </summary>
        public static MachineType GetMachineType(string fileName)
        {
            const int PE_POINTER_OFFSET = 60;
            const int MACHINE_OFFSET = 4;
            // The buffer starts zeroed, so a file shorter than 4096 bytes leaves zeros after its
            // end.
            byte[] data = new byte[4096];
            using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                s.Read(data, 0, 4096);
            }
            // dos header is 64 bytes, last element, long (4 bytes) is the address of the PE header
            int PE_HEADER_ADDR = BitConverter.ToInt32(data, PE_POINTER_OFFSET);
            // The PE header begins with a 4-byte signature, so the 16-bit machine field sits 4
            // bytes past the address read from offset 60.
            int machineUint = BitConverter.ToUInt16(data, PE_HEADER_ADDR + MACHINE_OFFSET);

            return (MachineType)machineUint;
        }
    }
}
