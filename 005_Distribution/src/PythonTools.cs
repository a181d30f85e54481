/*
 * Tracks Python installations and the EllaRel-Python plugin in the applicationpaths table of the
 * obveren_integrations.ngdb database under DataPth, one row per application path. The three Store
 * methods each open the database, run an INSERT OR IGNORE followed by an UPDATE keyed on name and
 * trimmed path, and close it. Because of that, they can be called in any order for a new or
 * existing path. UpdateREStatus reads those rows into the shared status list that Status hands
 * out, while PythonInstalled and PythonPluginInstalled query the table directly. DoPluginSetup
 * runs the bundled installer and EnsureAllInstallsAreUpgraded copies the bundled plugin, and both
 * record their results through the Store methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alvolix.G;
using Pelsalia.Tools;
using Alvolix.Utils;

namespace Distribution
{

    /// <summary>
    /// Helps with Python integration
    /// </summary>
    public static class PythonTools
    {
        /// <summary>
        /// Read queries build their WHERE clause from this name, while the Store methods write the
        /// literal 'Python', so the two must stay equal for reads to find the written rows.
        /// </summary>
        static string thirdpartyname = "Python";
        /// <summary>
        /// Loads the list on the first read only; later reads return the same cached list until
        /// UpdateREStatus replaces it, and after any load it is non-null, possibly empty.
        /// </summary>
        public static List<REPluginStatus> Status
        {
            //External pulls this property, if not already retrieved from the DB, do so now
            get { if (status == null) UpdateREStatus(); return status; }
        }

        /// <summary>
        /// Blank method - does no install finding
        /// </summary>
        public static bool FindInstallations()
        {
            return false;
        }
        /// <summary>
        /// Clear the status cached list and re-load from the DB
        /// </summary>
        public static void UpdateREStatus()
        {
            //Can't update without the db
            status = new List<REPluginStatus>();
            NGDB loc_db = null;

            string dbpath = Alvolix.G.Cfg.DataPth + "obveren_integrations.ngdb";
            // The list was already reset above, so a missing database leaves Status empty rather
            // than null or holding older rows.
            if (!File.Exists(dbpath)) return;

            // Any exception ends the load silently and keeps whatever rows were added before it,
            // so Status can hold a partial list.
            try
            {
                //DB query to retrieve current versions - assumes unique paths
                loc_db = new NGDB(dbpath);
                if (loc_db != null)
                {
                    // The Field calls below read by column ordinal, so indexes 0 to 6 follow the
                    // order of this SELECT list and must change with it.
                    NGTable rst = new NGTable(loc_db.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall FROM applicationpaths WHERE applicationname='Python' ");
                    while (!rst.EOF)
                    {
                        // A NULL installed column reads as 0 and so as false; any nonzero integer
                        // gives true.
                        bool installed = Convert.ToBoolean(rst.FieldNAsInteger(0) ?? 0);
                        string folder = rst.FieldNAsString(1);
                        if (folder == null) folder = "";
                        string msg = rst.FieldNAsString(4);
                        if (msg == null) msg = "Error";
                        // A NULL lastfound falls back to the OLE Automation value of
                        // DateTime.MinValue, which the next line converts back to a DateTime.
                        double last = rst.FieldNAsDouble(5) ?? DateTime.MinValue.ToOADate();

                        DateTime lastfound = DateTime.FromOADate(last);
                        string reversion = rst.FieldNAsString(2);
                        if (reversion == null) reversion = "Unknown";

                        string pluginversion = rst.FieldNAsString(3);
                        if (pluginversion == null) pluginversion = "Unknown";
                        int? userdefined = rst.FieldNAsInteger(6);
                        bool userdef = false;
                        // userdefinedinstall is false when NULL, otherwise true for any nonzero
                        // value.
                        if (userdefined.HasValue) userdef = Convert.ToBoolean(userdefined.Value);
                        // Arguments follow the constructor's order, which puts the application
                        // version before the message, not the field order of REPluginStatus.
                        status.Add(new REPluginStatus(installed, folder, reversion, msg, lastfound, pluginversion, userdef));
                        rst.Next();
                    }
                    rst.Close();
                    loc_db.Close();
                }
            }
            catch
            {
            }
            finally
            {
                if (loc_db != null) loc_db.Close();
                loc_db = null;
            }
        }
        public static void DumpDetailedConfigToLogs()
        {
            string fileName = Alvolix.G.Cfg.LogPth + "Python.Config." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
        }


        /// <summary>
        /// Configures the Python installation to work with Alvolix Data
        /// </summary>
        /// <param name="destpath"></param>
        public static void DoPluginSetup(string destpath)
        {
            // Builds the installer arguments from source and target paths; for a destpath of C:\Py
            // the target is C:\Py\Plugins\EllaRel-Python.dll, and destpath is used untrimmed here
            // while the Store calls trim it.
            string args = string.Format("path1=\"{0}\" path2=\"{1}\"", Alvolix.G.Cfg.BinPth + "EllaRel-Python.dll", destpath + @"\Plugins\EllaRel-Python.dll");
            // The installer is looked up in BinPth, beside the bundled plugin.
            string targetpath = System.IO.Path.Combine(Alvolix.G.Cfg.BinPth, "PluginSetup.exe");
            // Without the installer only a status message is recorded; the installed flag is not
            // touched.
            if (!System.IO.File.Exists(targetpath))
            {
                StoreREMessage(destpath, "Failed to find plugin installer");
                return;
            }
            System.Diagnostics.ProcessStartInfo ps = new System.Diagnostics.ProcessStartInfo(targetpath, args);
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo = ps;
            p.Start();
            // Blocks until the installer exits, so the exit code is read only once it is final.
            p.WaitForExit();
            int ec = p.ExitCode;
            bool success = true;
            // Only a negative exit code triggers the elevated retry; zero and positive codes count
            // as success.
            if (ec < 0)
            {
                //try as admin
                p.StartInfo.UseShellExecute = true;
                // The runas verb needs UseShellExecute set, and asks Windows to start the same
                // installer with the same arguments under administrator rights.
                p.StartInfo.Verb = "runas";
                try
                {
                    p.Start();
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    // Start throws Win32Exception when the elevated start fails, for example if
                    // the elevation prompt is declined; the native code goes into the stored
                    // message and nothing else is written.
                    StoreREMessage(destpath, "Failed to install plugin (" + ex.NativeErrorCode + ")");
                    return;
                }
                p.WaitForExit();
                int ec2 = p.ExitCode;
                // A negative code from the elevated run records the failure and skips the
                // install-state update below.
                if (ec2 < 0)
                {
                    StoreREMessage(destpath, "Failed to install plugin (" + ec2 + ")");
                    success = false;
                }
            }
            if (success)
            {
                //Retrieve actual version of the plugin
                System.Diagnostics.FileVersionInfo pv = System.Diagnostics.FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel-Python.dll");
                // The version is read from the bundled DLL in BinPth rather than from the copy
                // under destpath, as four dotted parts such as 1.4.0.0.
                String ver = pv.ProductMajorPart + "." + pv.ProductMinorPart + "." + pv.ProductBuildPart + "." + pv.ProductPrivatePart;
                //record successful install path in db
                StoreREInstallState(destpath, success, ver);
                // Clearing the message after a success removes any earlier failure text stored for
                // this path.
                StoreREMessage(destpath, "");
            }

        }

        public static bool FindPythonInstallations()
        {
            bool ret = false;
            try
            {
                // ret is never set to true, so this returns false; its effect is reloading the
                // cached status list from the database.
                ret = false;

                UpdateREStatus();
            }
            catch
            {
            }
            return ret;

        }

        public static void StoreREExePath(string path, string reversion)
        {
            // Records the path as not user-defined.
            StoreREExePath(path, reversion, false);
        }
        /// <summary>
        /// Records a found Python executable path and version; a row created here starts with
        /// installed 0 and an empty message.
        /// </summary>
        public static void StoreREExePath(string path, string reversion, bool userinstalled)
        {
            NGDB loc_db = null;

            try
            {
                string loc_dbpath = Alvolix.G.Cfg.DataPth + "obveren_integrations.ngdb";
                // When the database file is missing this returns with nothing written or logged.
                if (!System.IO.File.Exists(loc_dbpath)) return;
                loc_db = new NGDB(loc_dbpath);
                if (loc_db != null)
                {
                    // Runs INSERT OR IGNORE and then UPDATE, so a row that already exists for this
                    // path keeps its installed flag and plugin version, and only its timestamp, version and
                    // user flag are refreshed. The path is stored with trailing slashes trimmed,
                    // and every other writer trims the same way to match the row.
                    string loc_sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, applicationversion, installed, statusmsg, userdefinedinstall) VALUES('Python', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(reversion) + "', 0, '', " + System.Convert.ToInt32(userinstalled) + ") ";
                    loc_db.ExecSQL(loc_sql);

                    // The UPDATE matches on name and path only, so lastfound is refreshed and
                    // applicationversion is rewritten when the version has changed.
                    loc_sql = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) +
                              ", applicationversion = '" + SqlText(reversion) + "', userdefinedinstall=" + System.Convert.ToInt32(userinstalled) + " WHERE applicationname='Python' AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    loc_db.ExecSQL(loc_sql);
                    loc_db.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the full exception and not rethrown, so callers cannot
                // tell whether the write happened.
                Alvolix.G.Cfg.AddLogLine("Problem storing Python exe path");
                Alvolix.G.Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (loc_db != null) loc_db.Close();
                loc_db = null;
            }
        }

        /// <summary>
        /// Sets the status message for a path, creating its row if needed; an empty message clears
        /// it, and lastfound is refreshed on every call that reaches the database.
        /// </summary>
        public static void StoreREMessage(string path, string message)
        {
            NGDB loc_db = null;

            try
            {
                string loc_dbpath = Alvolix.G.Cfg.DataPth + "obveren_integrations.ngdb";
                if (!System.IO.File.Exists(loc_dbpath)) return;
                loc_db = new NGDB(loc_dbpath);
                if (loc_db != null)
                {
                    // A new row gets only name, path and message here, so its other columns take
                    // whatever defaults the table defines.
                    string loc_sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, statusmsg) VALUES('Python', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(message) + "') ";
                    loc_db.ExecSQL(loc_sql);

                    // The UPDATE runs for new and existing rows alike, so the message is written
                    // even when the INSERT was ignored.
                    loc_sql = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) +
                        ", statusmsg='" + SqlText(message) + "' WHERE applicationname='Python' AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    loc_db.ExecSQL(loc_sql);
                    loc_db.Close();
                }
            }
            catch (Exception ex)
            {
                Alvolix.G.Cfg.AddLogLine("Problem storing Python Message");
                Alvolix.G.Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (loc_db != null) loc_db.Close();
                loc_db = null;
            }
        }

        /// <summary>
        /// Sets the installed flag and plugin version for a path, creating the row if needed, and
        /// refreshes lastfound; the status message of an existing row is left as it was.
        /// </summary>
        public static void StoreREInstallState(string path, bool installed, string pluginversion)
        {
            NGDB loc_db = null;

            try
            {
                string loc_dbpath = Alvolix.G.Cfg.DataPth + "obveren_integrations.ngdb";
                if (!System.IO.File.Exists(loc_dbpath)) return;
                loc_db = new NGDB(loc_dbpath);
                if (loc_db != null)
                {
                    string loc_sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, pluginversion, statusmsg) VALUES('Python', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', " + System.Convert.ToInt32(installed) + ", '" + SqlText(pluginversion) + "', '') ";
                    loc_db.ExecSQL(loc_sql);

                    // lastfound is formatted with the invariant culture so the OA-date number uses
                    // a dot as decimal separator in the SQL whatever the user's locale.
                    loc_sql = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) +
                              ", installed=" + System.Convert.ToInt32(installed) + ", pluginversion='" + SqlText(pluginversion) + "'  WHERE applicationname='Python' AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    loc_db.ExecSQL(loc_sql);
                    loc_db.Close();
                }
            }
            catch (Exception ex)
            {
                Alvolix.G.Cfg.AddLogLine("Problem storing Python Installed State");
                Alvolix.G.Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (loc_db != null) loc_db.Close();
                loc_db = null;
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL string literal
        /// </summary>
        static string SqlText(string value)
        {
            // Single quotes are doubled, so O'Brien becomes O''Brien; a null input returns null,
            // which string concatenation turns into an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Values of the machine field in a PE file header, as returned by GetMachineType; any
        /// other value read is returned cast as an unnamed member.
        /// </summary>
        public enum MachineType : int
        {
            Native = 0x0000,
            I386 = 0x014c,
            Itanium = 0x0200,
            x64 = 0x8664
        }

        /// <summary>
        /// One applicationpaths row as loaded by UpdateREStatus, with NULL columns already replaced
        /// by defaults.
        /// </summary>
        public class REPluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public DateTime LastFound;
            public string REVersion;
            public string PluginVersion;
            public bool UserDefinedInstall;
            public REPluginStatus(bool inst, string fold, string reversion, string msg, DateTime lastfound, string pluginversion, bool userdefinstall)
            {
                Installed = inst;
                Folder = fold;
                Message = msg;
                LastFound = lastfound;
                REVersion = reversion;
                PluginVersion = pluginversion;
                UserDefinedInstall = userdefinstall;
            }
        }

        /// <summary>
        /// Reads the first 4096 bytes of a file and returns the machine field of its PE header; the
        /// file must exist and the header must lie within those bytes.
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

            // Offset 60 holds the file offset of the PE signature, read here as a 32-bit integer.
            int PE_HEADER_ADDR = BitConverter.ToInt32(data, PE_POINTER_OFFSET);
            // The machine field is a 16-bit value 4 bytes past the signature; for a signature at
            // offset 128 it is read from bytes 132 and 133.
            return (MachineType)BitConverter.ToUInt16(data, PE_HEADER_ADDR + MACHINE_OFFSET);
        }

        /// <summary>
        /// Shared cache behind Status; null means never loaded, and UpdateREStatus replaces it with
        /// a new list on each call.
        /// </summary>
        static List<REPluginStatus> status = null;

        /// <summary>
        /// Check for Python installation in the given folder
        /// </summary>
        /// <param name="targetFolder">Folder to check</param>
        /// <returns></returns>
        static bool CheckInstallFolder(string targetFolder)
        {
            bool ret = false;
            // StoreREExePath trims trailing slashes, so the stored path matches rows written for
            // this folder with or without a final delimiter.
            string trg = NgUtils.IncludeTrailingPathDelimiter(targetFolder);
            string loc_pyhon = trg + "Python.exe";
            // Only an existing Python.exe counts; otherwise nothing is written and false is
            // returned.
            if (File.Exists(loc_pyhon))
            {
                string exepath = trg + "Python.exe";
                System.Diagnostics.FileVersionInfo ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(exepath);
                // The product version of Python.exe, in four dotted parts, is stored as the
                // application version.
                string reversion = ver.ProductMajorPart + "." + ver.ProductMinorPart + "." + ver.ProductBuildPart + "." + ver.ProductPrivatePart;

                //store the result to DB
                StoreREExePath(trg, reversion);

                ret = true;
            }
            return ret;

        }



        /// <summary>
        /// See if some version of python is installed and can be integrated with
        /// </summary>
        public static bool PythonInstalled
        {
            get
            {
                bool ret = false;
                NGDB loc_db = null;
                string loc_dbpath = Alvolix.G.Cfg.DataPth + "obveren_integrations.ngdb";
                // Any applicationpaths row for Python counts, whatever its installed flag, and the
                // Store methods create such rows even when only a failure message is recorded.
                if (!File.Exists(loc_dbpath)) return false;
                try
                {
                    loc_db = new NGDB(loc_dbpath);
                    if (loc_db == null) return ret;
                    // thirdpartyname must match the case of the 'Python' rows written elsewhere,
                    // since SQLite's default '=' on text compares case-sensitively.
                    Pelsalia.Tools.NGTable loc_tbl = new NGTable(loc_db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='" + thirdpartyname + "'");
                    // One returned row is enough; EOF right after the query means there are none.
                    if (!loc_tbl.EOF)
                    {
                        ret = true;
                    }
                    loc_tbl.Close();
                    loc_db.Close();
                }
                catch { }
                finally
                {
                    if (loc_db != null) loc_db.Close();
                    loc_db = null;
                }
                return ret;
            }
        }

        /// <summary>
        /// See if the python plugin has been installed 
        /// </summary>
        public static bool PythonPluginInstalled
        {
            get
            {
                bool ret = false;
                NGDB loc_db = null;
                string loc_dbpath = Alvolix.G.Cfg.DataPth + "obveren_integrations.ngdb";
                if (!File.Exists(loc_dbpath)) return false;
                try
                {
                    loc_db = new NGDB(loc_dbpath);
                    if (loc_db == null) return ret;
                    // Only rows with installed=1 count, which StoreREInstallState sets after a
                    // successful setup or upgrade.
                    Pelsalia.Tools.NGTable loc_tbl = new NGTable(loc_db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='" + thirdpartyname + "' AND installed=1");
                    if (!loc_tbl.EOF)
                    {
                        ret = true;
                    }
                    loc_tbl.Close();
                    loc_db.Close();
                }
                catch { }
                finally
                {
                    if (loc_db != null) loc_db.Close();
                    loc_db = null;
                }
                return ret;
            }
        }

        /// <summary>
        /// Internal call on launch of data updater to check existing installations and upgrade them if appropriate
        /// </summary>
        public static void EnsureAllInstallsAreUpgraded()
        {
            NGDB loc_db= null;

            string loc_dbpath = Alvolix.G.Cfg.DataPth + "obveren_integrations.ngdb";
            // Returns without work if the database is missing; any later exception stops checking
            // the remaining rows without logging.
            if (!File.Exists(loc_dbpath)) return;

            try
            {
                loc_db = new NGDB(loc_dbpath);
                if (loc_db == null) return;
                Pelsalia.Tools.NGTable loc_tbl = new NGTable(loc_db.dbCon, "SELECT applicationpath, pluginversion FROM applicationpaths WHERE applicationname='" + thirdpartyname + "' AND installed=1");
                // The log line is written once, only when at least one installed row exists.
                if (!loc_tbl.EOF)
                    Alvolix.G.Cfg.AddLogLine("Checking " + thirdpartyname + " for upgrades");
                while (!loc_tbl.EOF)
                {
                    string folder = loc_tbl.FieldNAsString(0);
                    string curversion = loc_tbl.FieldNAsString(1);
                    // Unknown never parses as a Version, so rows without a stored plugin version
                    // are left alone.
                    if (curversion == null) curversion = "Unknown";

                    Version prevve, ve;
                    Version.TryParse(curversion, out prevve);
                    // The plugin is copied only when the bundled plugin version is greater than the
                    // stored plugin version. If either string fails to parse its Version is null,
                    // and no copy happens.
                    System.Diagnostics.FileVersionInfo bv = System.Diagnostics.FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel-Python.dll");
                    Version.TryParse(bv.ProductMajorPart + "." + bv.ProductMinorPart + "." + bv.ProductBuildPart + "." + bv.ProductPrivatePart, out ve);
                    if (prevve != null && ve != null && ve > prevve)
                    {
                        //Upgrade the dll

                        bool success = true;
                        try
                        {
                            // The copy overwrites the existing plugin; a failure is caught and
                            // leaves the row and its message unchanged.
                            File.Copy(Alvolix.G.Cfg.BinPth + "EllaRel-Python.dll", folder + @"\Plugins\EllaRel-Python.dll", true);
                        }
                        catch { success = false; }
                        if (success)
                        {
                            //Retrieve actual version of the plugin
                            System.Diagnostics.FileVersionInfo pv = System.Diagnostics.FileVersionInfo.GetVersionInfo(folder + @"\Plugins\EllaRel-Python.dll");
                            // Here the version comes from the copied file in the Python folder,
                            // not from BinPth.
                            String ver = pv.ProductMajorPart + "." + pv.ProductMinorPart + "." + pv.ProductBuildPart + "." + pv.ProductPrivatePart;
                            //record successful install path in db
                            StoreREInstallState(folder, success, ver);
                            // As in DoPluginSetup, a successful upgrade clears any earlier failure
                            // message for the folder.
                            StoreREMessage(folder, "");
                        }
                    }

                    loc_tbl.Next();
                }
                loc_tbl.Close();
                loc_db.Close();

            }
            catch { }
            finally
            {
                if (loc_db != null) loc_db.Close();
                loc_db = null;
            }
        }
    }
}
