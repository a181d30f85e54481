/*
 * Keeps a per-path record of XLQ detection in the applicationpaths table of the integrations
 * database under G.Cfg.DataPth, and serves it back as a cached list of XLQPluginStatus.
 * UpdateXLQStatus resets that cache and runs CheckRegistryForXLQ. That method reads the 32- and
 * 64-bit version values under HKCU and writes a row for each bitness through StoreXLQExePath or
 * StoreXLQInstallState. UpdateXLQStatus then reads every XLQ row into the list. Each Store method
 * opens the database itself, runs INSERT OR IGNORE and then an UPDATE keyed on application name
 * and trimmed path, and closes the database in finally. Database errors are logged or swallowed,
 * so callers get an empty or partial list rather than an exception.
 */
using System.Collections.Generic;
using Alvolix;

namespace Distribution
{
    public static class XLQTools
    {
        /// <summary>
        /// This name is written to and matched against the applicationname column by the queries
        /// built here; the two properties near the end spell it as a literal instead.
        /// </summary>
        private static string thirdpartyname = "XLQ";
        #region public properties
        /// <summary>
        /// The list is built lazily on first access, and the same list is returned until
        /// UpdateXLQStatus is called again. If the database file is missing, the list is empty.
        /// </summary>
        public static List<XLQPluginStatus> Status
        {
            get
            {
                if (status == null) UpdateXLQStatus();
                return status;
            }
        }
        #endregion public properties

        #region  public methods
        public static bool FindInstallations()
        {
            return false;
        }

        /// <summary>
        /// The cache is replaced with a new empty list before anything else. A later failure
        /// therefore leaves an empty or partly filled list, never null. The registry check runs
        /// before the read so that the rows reflect the current registry values.
        /// </summary>
        public static void UpdateXLQStatus()
        {
            status = new List<XLQPluginStatus>();
            CheckRegistryForXLQ();

            // The file name is appended directly, so DataPth needs to end with a directory
            // separator.
            string dbPath = G.Cfg.DataPth + @"obveren_integrations.ngdb";
            if (!System.IO.File.Exists(dbPath)) return;

            Pelsalia.Tools.NGDB oGraphDB = null;

            try
            {
                oGraphDB = new Pelsalia.Tools.NGDB(dbPath);

                if (oGraphDB is null) return;

                // The fields below are read by position, so this column order matters: 0
                // installed, 1 path, 2 application version, 3 plugin version, 4 statusmsg, 5
                // lastfound, 6 userdefinedinstall.
                Pelsalia.Tools.NGTable tb = new Pelsalia.Tools.NGTable(oGraphDB.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall FROM applicationpaths WHERE applicationname='" + thirdpartyname + "' ");

                while (!tb.EOF)
                {
                    // A null installed value becomes 0 and so false; any nonzero integer gives
                    // true.
                    var b = tb.FieldNAsInteger(0) ?? 0;
                    bool installed = System.Convert.ToBoolean(b);
                    string folder = tb.FieldNAsString(1); if (folder == null) folder = "";
                    // A null message is shown as "Error", whereas the store methods write an empty
                    // string for a clean state.
                    string message = tb.FieldNAsString(4); if (message == null) message = "Error";
                    // lastfound is stored as an OLE Automation date double. ToOADate of
                    // DateTime.MinValue is 0, so a missing value comes back as OA date 0 rather
                    // than as DateTime.MinValue.
                    var d = tb.FieldNAsDouble(5) ?? System.DateTime.MinValue.ToOADate();
                    var lastfound = System.DateTime.FromOADate(d);
                    var xlqVersion = tb.FieldNAsString(2); if (xlqVersion == null) xlqVersion = "Unknown";
                    var xlqpluginVersion = tb.FieldNAsString(3); if (xlqpluginVersion == null) xlqpluginVersion = "Unknown";

                    var b2 = tb.FieldNAsInteger(6);
                    // A null flag stays false; a non-null value is true when nonzero.
                    bool userdefinedintall = false; if (b2 is not null) userdefinedintall = System.Convert.ToBoolean(b2);

                    // The constructor takes the application version before the message, which is
                    // not the order of the SELECT columns.
                    status.Add(new XLQPluginStatus(installed, folder, xlqVersion, message, lastfound, xlqpluginVersion, userdefinedintall));
                    // Advancing the cursor is what ends the loop at EOF.
                    tb.Next();
                }

                tb.Close();
                oGraphDB.Close();
            }

            catch { return; }
            finally
            {
                // This runs on every exit, including the bare catch, so the handle is closed even
                // when reading a row throws.
                if (oGraphDB is not null) oGraphDB.Close(); oGraphDB = null;
            }

            return;
        }


        public static void DumpDetailedConfigToLogs()
        {
            // The current date in yyyyMMdd form is part of the file name, so dumps made on the
            // same day target the same file.
            string logPath = G.Cfg.LogPth + @"XLQ.Config." + System.DateTime.Now.ToString("yyyyMMdd") + ".txt";
            G.Cfg.AddLogLine("Dumping XLQ detailed configuration", logPath);

            // The registry tree is dumped once per bitness value, passed as the third argument to
            // DumpRegistryTree.
            int[] bits = { 32, 64 };
            foreach (int b in bits)
            {
                G.Cfg.AddLogLine(Alvolix.ObverenRegFuncs.DumpRegistryTree(@"HKCU", @"Software\QMatix XLQ", b, false), logPath);
            }

            // Both Program Files roots are listed at fixed paths, whatever the actual install
            // location.
            G.ListFilesInFolderToLog(@"C:\Program Files\QMatix", logPath);
            G.ListFilesInFolderToLog(@"C:\Program Files (x86)\QMatix", logPath);


        }


        public static void DoPluginSetup(string destpath)
        {

        }

        /// <summary>
        /// This refreshes the status cache as a side effect; any exception from UpdateXLQStatus is
        /// caught here.
        /// </summary>
        public static bool FindXLQInstallations()
        {
            bool found = false;
            try
            {
                found = false;
                UpdateXLQStatus();
            }
            catch { return found; }
            return found;
        }

        #endregion  public methods

        #region private methods
        /// <summary>
        /// This overload records the entry as not user-defined.
        /// </summary>
        public static void StoreXLQExePath(string path, string version)
        {
            StoreXLQExePath(path, version, false);
        }

        /// <summary>
        /// A nonempty version upserts the row for this path as installed, with lastfound set to
        /// now. An empty version deletes that row. In both cases rows whose path starts with
        /// "Unknown" are removed afterwards. Trailing slashes and backslashes are trimmed, so
        /// "C:\XLQ\" and "C:\XLQ" address the same row. A null version is not equal to "", so it
        /// takes the upsert branch and is stored as an empty string.
        /// </summary>
        public static void StoreXLQExePath(string path, string version, bool userinstalled)
        {
            Pelsalia.Tools.NGDB oGraphDB = null;
            try
            {
                string dbPath = G.Cfg.DataPth + @"obveren_integrations.ngdb";
                if (!System.IO.File.Exists(dbPath)) return;

                oGraphDB = new Pelsalia.Tools.NGDB(dbPath);

                if (oGraphDB is not null)
                {
                    string sql;
                    if (version != "")
                    {
                        // INSERT OR IGNORE keeps an existing row intact. The UPDATE below sets
                        // version, state and lastfound.
                        sql = "INSERT OR IGNORE INTO applicationpaths " +
                                                            "(applicationname, applicationpath, " +
                                                            "applicationversion, installed, statusmsg, userdefinedinstall)" +
                                                            " VALUES('" + thirdpartyname + "', '" +
                                                            SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(version) +
                                                            "', 1, '', " + System.Convert.ToInt32(userinstalled) + ") ";
                        oGraphDB.ExecSQL(sql);

                        // The UPDATE matches the same name and trimmed path as the insert, so the
                        // row is refreshed whether it was just inserted or already existed.
                        // lastfound is formatted with the invariant culture, so the decimal point
                        // is always '.' inside the SQL text.
                        sql = " UPDATE applicationpaths SET lastfound=" + System.DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                                                ", applicationversion = '" + SqlText(version) + "', installed=1, statusmsg='', userdefinedinstall=" + System.Convert.ToInt32(userinstalled) +
                                                                " WHERE applicationname='" + thirdpartyname + "' AND applicationpath = '" +
                                                                SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                        oGraphDB.ExecSQL(sql);
                    }
                    else
                    {
                        sql = "DELETE FROM applicationpaths WHERE applicationname='" + thirdpartyname + "' AND applicationpath='" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "'";
                        oGraphDB.ExecSQL(sql);
                    }

                    // This cleanup runs after both branches.
                    sql = "DELETE FROM applicationpaths WHERE applicationname='" + thirdpartyname + "' AND applicationpath LIKE 'Unknown%'";
                    oGraphDB.ExecSQL(sql);

                    oGraphDB.Close();
                }

                return;
            }
            catch (System.Exception ex)
            {

                // Errors are logged to the default log and not rethrown, so CheckRegistryForXLQ
                // continues with the next bitness.
                G.Cfg.AddLogLine("Problem storing XLQ exe path");
                G.Cfg.AddLogLine(ex.ToString());
                return;
            }
            finally
            {
                if (oGraphDB is not null) oGraphDB.Close(); oGraphDB = null;
            }
        }

        /// <summary>
        /// Only statusmsg and lastfound are set. A row first created here gets no installed flag or
        /// versions from this statement, and UpdateXLQStatus then shows those as false and
        /// "Unknown" unless column defaults say otherwise.
        /// </summary>
        public static void StoreXLQMessage(string path, string message)
        {
            Pelsalia.Tools.NGDB oGraphDB = null;
            try
            {
                string dbPath = G.Cfg.DataPth + @"obveren_integrations.ngdb";
                if (!System.IO.File.Exists(dbPath)) return;

                oGraphDB = new Pelsalia.Tools.NGDB(dbPath);

                if (oGraphDB is not null)
                {
                    string sql = "INSERT OR IGNORE INTO applicationpaths " +
                                                       "(applicationname, applicationpath, statusmsg) VALUES('" + thirdpartyname + "', '" +
                                                       SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(message) + "') ";
                    oGraphDB.ExecSQL(sql);

                    sql = " UPDATE applicationpaths SET lastfound=" + System.DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                                            ", statusmsg='" + SqlText(message) + "' WHERE applicationname='" + thirdpartyname + "' AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    oGraphDB.ExecSQL(sql);


                    oGraphDB.Close();
                }

                return;
            }
            catch (System.Exception ex)
            {

                G.Cfg.AddLogLine("Problem storing XLQ Message");
                G.Cfg.AddLogLine(ex.ToString());
                return;
            }
            finally
            {
                if (oGraphDB is not null) oGraphDB.Close(); oGraphDB = null;
            }
        }

        /// <summary>
        /// This sets the installed flag and plugin version and clears statusmsg. A message stored
        /// earlier by StoreXLQMessage for the same path is erased, so a message meant to survive
        /// has to be stored after this call.
        /// </summary>
        public static void StoreXLQInstallState(string path, bool installed, string pluginversion)
        {
            Pelsalia.Tools.NGDB oGraphDB = null;
            try
            {

                string dbPath = G.Cfg.DataPth + @"obveren_integrations.ngdb";
                if (!System.IO.File.Exists(dbPath)) return;

                oGraphDB = new Pelsalia.Tools.NGDB(dbPath);

                if (oGraphDB is not null)
                {
                    string sql = "INSERT OR IGNORE INTO applicationpaths " +
                                                       "(applicationname, applicationpath," +
                                                       " installed, pluginversion, statusmsg) VALUES('" + thirdpartyname + "', '" +
                                                       SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', " +
                                                       System.Convert.ToInt32(installed) + ", '" + SqlText(pluginversion) + "', '') ";
                    oGraphDB.ExecSQL(sql);

                    sql = " UPDATE applicationpaths SET lastfound=" + System.DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                                            ", installed=" + System.Convert.ToInt32(installed) + ", pluginversion='" + SqlText(pluginversion) +
                                                            "', statusmsg=''  WHERE applicationname='" + thirdpartyname + "' AND applicationpath = '" +
                                                            SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    oGraphDB.ExecSQL(sql);

                    oGraphDB.Close();
                }

                return;
            }
            catch (System.Exception ex)
            {

                G.Cfg.AddLogLine("Problem storing XLQ Installed State");
                G.Cfg.AddLogLine(ex.ToString());
                return;
            }
            finally
            {
                if (oGraphDB is not null) oGraphDB.Close(); oGraphDB = null;
            }
        }

        /// <summary>
        /// Doubling single quotes lets the value sit inside a '...' SQL literal; for example it's
        /// becomes it''s. A null value becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        // determines whether an exe file is 32-bit or 64 bit.
        public enum MachineType
        {
            // The content of the file can be executed on any type of the processors.
            Native = 0,
            // The file can be executed by an IA32-based processor or by any processor that can emulate an IA32-based processor.
            I386 = 0x014c,
            // The file can be executed by an IA64-based processor or by any processor that can emulate an IA64-based processor.
            Itanium = 0x0200,
            // The file can be executed by an AMD64-based processor or by any processor that can emulate an AMD64-based processor.
            x64 = 0x8664
        }
        /// <summary>
        /// The first 4096 bytes are read, and bytes past the end of a shorter file stay zero. The
        /// 32-bit little-endian value at offset 60 gives the PE header offset, and the 16-bit
        /// Machine field sits 4 bytes after it. For example, a header offset of 0x80 reads the
        /// ushort at 0x84, and 0x8664 there maps to x64. A header offset that puts that read past
        /// the buffer makes BitConverter throw. Values not listed in MachineType are returned as
        /// plain numeric enum values.
        /// </summary>
        public static MachineType GetMachineType(string fileName)
        {
            const int PE_POINTER_OFFSET = 60;
            const int MACHINE_OFFSET = 4;
            byte[] data = new byte[4096];

            using (System.IO.Stream s = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                s.Read(data, 0, 4096);
            }

            int PE_HEADER_ADDR = System.BitConverter.ToInt32(data, PE_POINTER_OFFSET);
            return (MachineType)System.BitConverter.ToUInt16(data, PE_HEADER_ADDR + MACHINE_OFFSET);
        }

        /// <summary>
        /// The strings "32" and "64" are used as the applicationpath values, so rows from this
        /// method carry the bitness in Folder rather than a directory. Registry.GetValue returns
        /// null when the key is missing and "" when the value is missing. Both cases, and any
        /// exception such as a non-string value failing the cast, record installed=0 with plugin
        /// version "N/A".
        /// </summary>
        private static bool CheckRegistryForXLQ()
        {
            bool found = true;

            try
            {
                string versionPath32 = (string)Microsoft.Win32.Registry.GetValue(
                    @"HKEY_CURRENT_USER\Software\QMatix XLQ", @"XLQVERSION32", "");
                if (versionPath32 != null && versionPath32 != "")
                {
                    StoreXLQExePath("32", versionPath32, true);
                }
                else
                { StoreXLQInstallState("32", false, "N/A"); }
            }

            catch { StoreXLQInstallState("32", false, "N/A"); }

            try
            {
                string versionPath64 = (string)Microsoft.Win32.Registry.GetValue(
                        @"HKEY_CURRENT_USER\Software\QMatix XLQ", @"XLQVERSION64", "");
                if (versionPath64 != null && versionPath64 != "")
                {
                    StoreXLQExePath("64", versionPath64, true);
                }
                else
                { StoreXLQInstallState("64", false, "N/A"); }
            }

            catch { StoreXLQInstallState("64", false, "N/A"); }

            return found;
        }

        /// <summary>
        /// Each instance is a snapshot of one applicationpaths row. The constructor parameter order
        /// differs from the field order, so callers must follow the parameter list.
        /// </summary>
        public class XLQPluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public System.DateTime LastFound;
            public string XLQVersion;
            public string PluginVersion;
            public bool UserDefinedInstall;

            public XLQPluginStatus(bool inst, string fold, string reversion, string msg, System.DateTime lastfound, string pluginversion, bool userdefinstall)
            {
                Installed = inst;
                Folder = fold;
                Message = msg;
                LastFound = lastfound;
                XLQVersion = reversion;
                PluginVersion = pluginversion;
                UserDefinedInstall = userdefinstall;
            }
        }
        /// <summary>
        /// A null value here means the list has not been loaded yet, which is what makes the Status
        /// getter call UpdateXLQStatus.
        /// </summary>
        private static List<XLQPluginStatus> status = null;

        private static bool CheckInstallFolder(string targetFolder)
        {
            return false;
        }
        #endregion private methods
        #region  not used
        /// <summary>
        /// Returns true when any XLQ row exists, whatever its installed flag. CheckRegistryForXLQ
        /// also writes rows with installed=0, so XLQPluginInstalled is the property that singles
        /// out installed entries. A missing database or any error gives false.
        /// </summary>
        public static bool XLQInstalled
        {
            get
            {
                bool installed = false;

                Pelsalia.Tools.NGDB oGraphDB = null;
                string dbPath = G.Cfg.DataPth + @"obveren_integrations.ngdb";
                if (!System.IO.File.Exists(dbPath)) return false;

                try
                {
                    oGraphDB = new Pelsalia.Tools.NGDB(dbPath);

                    if (oGraphDB is null) return installed;
                    Pelsalia.Tools.NGTable tb = new Pelsalia.Tools.NGTable(oGraphDB.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='XLQ'");

                    if (!tb.EOF)
                        installed = true;
                    tb.Close();
                    oGraphDB.Close();
                }

                catch { return installed; }
                finally
                {
                    if (oGraphDB is not null) oGraphDB.Close(); oGraphDB = null;
                }

                return installed;
            }
        }

        /// <summary>
        /// Only rows with installed=1 count here. A missing database or any error gives false.
        /// </summary>
        public static bool XLQPluginInstalled
        {
            get
            {
                bool installed = false;

                Pelsalia.Tools.NGDB oGraphDB = null;
                string dbPath = G.Cfg.DataPth + @"obveren_integrations.ngdb";
                if (!System.IO.File.Exists(dbPath)) return false;

                try
                {
                    oGraphDB = new Pelsalia.Tools.NGDB(dbPath);

                    if (oGraphDB is null) return installed;
                    Pelsalia.Tools.NGTable tb = new Pelsalia.Tools.NGTable(oGraphDB.dbCon,
                          "SELECT * FROM applicationpaths WHERE applicationname='XLQ' AND installed=1");

                    if (!tb.EOF)
                        installed = true;
                    tb.Close();
                    oGraphDB.Close();
                }

                catch { return installed; }
                finally
                {
                    if (oGraphDB is not null) oGraphDB.Close(); oGraphDB = null;
                }

                return installed;
            }
        }

        public static void EnsureAllInstallsAreUpgraded()
        {

        }


        #endregion not used
    }
}
