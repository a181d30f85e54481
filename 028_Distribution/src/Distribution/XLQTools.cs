/*
 * Keeps a record of XLQ installations in the applicationpaths table of the ndu_integrations.ngdb
 * database under the configured data path, and reads it back as a cached list of status objects.
 * UpdateXLQStatus first copies the 32- and 64-bit version values from the current user's registry
 * into that table through StoreXLQExePath. It then rebuilds the cached list from every XLQ row, so
 * registry findings appear in the same refresh. The Store methods each open the database, insert a
 * row keyed by application name and trimmed path if none exists, then update it. Every database
 * method returns quietly when the file is missing, and database errors are logged or swallowed,
 * not thrown.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Principal;
using System.Diagnostics.CodeAnalysis;

using Nis.Tools;
using Alvolix;

using Microsoft.Win32;
using System.Collections.Generic;

namespace Distribution
{
    public static class XLQTools
    {
        static string thirdpartyname = "XLQ";

        /// <summary>
        /// One XLQ row of applicationpaths: Folder holds applicationpath and XLQVersion holds
        /// applicationversion.
        /// </summary>
        public class XLQPluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public DateTime LastFound;
            public string XLQVersion;
            public string PluginVersion;
            public bool UserDefinedInstall;

            /// <summary>
            /// The version comes third and the message fourth, which is not the order the fields
            /// are declared in, so callers must pass arguments by this signature.
            /// </summary>
            public XLQPluginStatus(bool inst, string fold, string reversion,  string msg, DateTime lastfound, string pluginversion, bool userdefinstall)
            {
                this.Installed = inst;
                this.Folder = fold;
                this.Message = msg;
                this.LastFound = lastfound;
                this.XLQVersion = reversion;
                this.PluginVersion = pluginversion;
                this.UserDefinedInstall = userdefinstall;
            }
        }
        
        /// <summary>
        /// Null until the first refresh. UpdateXLQStatus replaces it with a new list before it
        /// checks for the database, so a missing file leaves an empty list and Status does not
        /// retry.
        /// </summary>
        static List<XLQPluginStatus> status = null;

        public static List<XLQPluginStatus> Status
        {
            get
            {
                // Refreshes only on first use; later reads return the same list until
                // UpdateXLQStatus is called again.
                if (status == null)
                    UpdateXLQStatus();
                return status;
            }
        }

        public static bool FindInstallations()
        {
            return false;
        }

        public static void UpdateXLQStatus()
        {
            status = new List<XLQPluginStatus>();

            // Runs before the read so that versions found in the registry are already stored as
            // rows when the table is queried.
            CheckRegistryForXLQ();

            NGDB dest = null;
            // DataPth is joined by plain concatenation, so it is expected to end with a path
            // separator.
            string destpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
            if (File.Exists(destpath) == false)
                return;

            try
            {
                dest = new NGDB(destpath);
                if (dest != null)
                {
                    // The column order here fixes the field indices 0 to 6 used below.
                    NGTable querytable = new NGTable(dest.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall FROM applicationpaths WHERE applicationname='XLQ' ");
                    while (querytable.EOF == false)
                    {
                        // A NULL installed value counts as 0, so it reads as false; any nonzero
                        // value reads as true.
                        int? sqlintval = querytable.FieldNAsInteger(0);
                        int installedval = 0;
                        if (sqlintval.HasValue)
                            installedval = sqlintval.Value;
                        bool installedbool = Convert.ToBoolean(installedval);


                        string installfolder = querytable.FieldNAsString(1);
                        if (installfolder == null)
                            installfolder = "";
                        string msgtxt = querytable.FieldNAsString(4);
                        // A row with no status message reports "Error", while missing version
                        // fields report "Unknown".
                        if (msgtxt == null)
                            msgtxt = "Error";
                        double? lastfoundoll = querytable.FieldNAsDouble(5);
                        // A NULL lastfound falls back to the OA form of DateTime.MinValue before
                        // it is turned back into a DateTime.
                        double lastfoundvalue = DateTime.MinValue.ToOADate();
                        if (lastfoundoll.HasValue)
                            lastfoundvalue = lastfoundoll.Value;
                        DateTime lastfound = DateTime.FromOADate(lastfoundvalue);

                        string reversion = querytable.FieldNAsString(2);
                        if (reversion == null)
                            reversion = "Unknown";
                        string pluginversion = querytable.FieldNAsString(3);
                        if (pluginversion == null)
                            pluginversion = "Unknown";

                        int? userint = querytable.FieldNAsInteger(6);
                        bool userdefinstall = false;
                        if (userint.HasValue)
                            userdefinstall = Convert.ToBoolean(userint.Value);

                        status.Add(new XLQPluginStatus(installedbool, installfolder, reversion,  msgtxt, lastfound, pluginversion, userdefinstall));
                        querytable.Next();
                    }
                    querytable.Close();
                    dest.Close();
                }
            }
            catch
            { }
            finally
            {
                if (dest != null)
                    dest.Close();
                dest = null;
            }
        }

        public static void DumpDetailedConfigToLogs()
        {
            // The file name carries the current day, so repeated dumps on one day append to the
            // same file.
            string logfile = Alvolix.G.Cfg.LogPth + "XLQ.Config." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            Alvolix.G.Cfg.AddLogLine("Dumping XLQ detailed configuration", logfile);

            int[] regcheckplatforms = new int[] { 32, 64 };
            // Dumps the same HKCU key once with 32 and once with 64 as the platform argument, so
            // both registry views are logged.
            foreach (int platform in regcheckplatforms)
            {
                Alvolix.G.Cfg.AddLogLine(NduRegFuncs.DumpRegistryTree("HKCU", @"Software\QMatix XLQ", platform, false), logfile);
            }

            // Lists both the 64-bit and the 32-bit program folders, since either may hold an
            // install.
            Alvolix.G.ListFilesInFolderToLog(@"C:\Program Files\QMatix", logfile);
            Alvolix.G.ListFilesInFolderToLog(@"C:\Program Files (x86)\QMatix", logfile);
        }

        public static void DoPluginSetup(string destpath)
        {
        }

        /// <summary>
        /// Refreshes the cached status; any exception from the refresh is swallowed and the
        /// returned flag stays false.
        /// </summary>
        public static bool FindXLQInstallations()
        {
            bool retval = false;

            try
            {
                retval = false;
                UpdateXLQStatus();
            }
            catch
            {
            }
            return retval;
        }

        /// <summary>
        /// Escapes a value for a single-quoted SQL literal by doubling quotes, so O'Neil becomes
        /// O''Neil; null becomes an empty literal.
        /// </summary>
        static string SqlText(string value)
        {
            if (value == null)
                return "";
            return value.Replace("'", "''");
        }

        public static void StoreXLQExePath(string path, string version)
        {
            StoreXLQExePath(path, version, false);
        }

        /// <summary>
        /// A non-empty version records the path as installed with that version; an empty version
        /// removes the row for the path.
        /// </summary>
        public static void StoreXLQExePath(string path, string version, bool userinstalled)
        {
            NGDB dest = null;
            try
            {
                string destpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(destpath) == false)
                    return;

                dest = new NGDB(destpath);
                if (dest != null)
                {
                    string sqlcmd;
                    if (version != "")
                    {
                        // Trailing slashes and backslashes are trimmed so C:\X\ and C:\X match the
                        // same row. The 0/1 flag comes from Convert.ToInt32 of the bool.
                        sqlcmd = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, applicationversion, installed, statusmsg, userdefinedinstall) VALUES('XLQ', '" + SqlText(path.TrimEnd(new Char[] { '\\', '/' })) + "', '" + SqlText(version) + "', 1, '', " + Convert.ToInt32(userinstalled).ToString() + ") ";
                        dest.ExecSQL(sqlcmd);

                        // The insert keeps an existing row; this update sets its version and state
                        // and stamps lastfound. Invariant culture keeps the decimal point a '.',
                        // which the SQL text needs.
                        sqlcmd = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) + ", applicationversion = '" + SqlText(version) + "', installed=1, statusmsg='', userdefinedinstall=" + Convert.ToInt32(userinstalled).ToString() + " WHERE applicationname='XLQ' AND applicationpath = '" + SqlText(path.TrimEnd(new Char[] { '\\', '/' })) + "';";
                        dest.ExecSQL(sqlcmd);
                    }
                    else
                    {
                        // An empty version means the install is no longer present at this path, so
                        // its row is dropped.
                        sqlcmd = "DELETE FROM applicationpaths WHERE applicationname='XLQ' AND applicationpath='" + SqlText(path.TrimEnd(new Char[] { '\\', '/' })) + "'";
                        dest.ExecSQL(sqlcmd);
                    }

                    // Runs on both branches, removing any XLQ rows whose path starts with Unknown.
                    sqlcmd = "DELETE FROM applicationpaths WHERE applicationname='XLQ' AND applicationpath LIKE 'Unknown%'";
                    dest.ExecSQL(sqlcmd);

                    dest.Close();
                }
            }
            catch (Exception ex)
            {
                // A null path makes TrimEnd throw, which ends up here and is logged rather than
                // rethrown.
                Alvolix.G.Cfg.AddLogLine("Problem storing XLQ exe path");
                Alvolix.G.Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (dest != null)
                    dest.Close();
                dest = null;
            }
        }

        /// <summary>
        /// Changes only the message and lastfound of the row for the path, creating the row if
        /// needed; version and installed state are left alone.
        /// </summary>
        public static void StoreXLQMessage(string path, string message)
        {
            NGDB dest = null;
            try
            {
                string destpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(destpath) == false)
                    return;

                dest = new NGDB(destpath);
                if (dest != null)
                {
                    string sqlcmd;
                    sqlcmd = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, statusmsg) VALUES('XLQ', '" + SqlText(path.TrimEnd(new Char[] { '\\', '/' })) + "', '" + SqlText(message) + "') ";
                    dest.ExecSQL(sqlcmd);
                    sqlcmd = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) + ", statusmsg='" + SqlText(message) + "' WHERE applicationname='XLQ' AND applicationpath = '" + SqlText(path.TrimEnd(new Char[] { '\\', '/' })) + "';";
                    dest.ExecSQL(sqlcmd);
                    dest.Close();
                }
            }
            catch (Exception ex)
            {
                Alvolix.G.Cfg.AddLogLine("Problem storing XLQ Message");
                Alvolix.G.Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (dest != null)
                    dest.Close();
                dest = null;
            }
        }

        /// <summary>
        /// Sets the installed flag and plugin version for the path, creating the row if needed, and
        /// clears any status message.
        /// </summary>
        public static void StoreXLQInstallState(string path, bool installed, string pluginversion)
        {
            NGDB dest = null;
            try
            {
                string destpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(destpath) == false)
                    return;

                dest = new NGDB(destpath);
                if (dest != null)
                {
                    string sqlcmd;
                    sqlcmd = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, pluginversion, statusmsg) VALUES('XLQ', '" + SqlText(path.TrimEnd(new Char[] { '\\', '/' })) + "', " + Convert.ToInt32(installed).ToString() + ", '" + SqlText(pluginversion) + "', '') ";
                    dest.ExecSQL(sqlcmd);
                    
                    sqlcmd = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) + ", installed=" + Convert.ToInt32(installed).ToString() + ", pluginversion='" + SqlText(pluginversion) + "', statusmsg=''  WHERE applicationname='XLQ' AND applicationpath = '" + SqlText(path.TrimEnd(new Char[] { '\\', '/' })) + "';";
                    dest.ExecSQL(sqlcmd);
                    dest.Close();
                }
            }
            catch (Exception ex)
            {
                Alvolix.G.Cfg.AddLogLine("Problem storing XLQ Installed State");
                Alvolix.G.Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (dest != null)
                    dest.Close();
                dest = null;
            }
        }

        /// <summary>
        /// The values are the Machine codes of the PE COFF file header; 0 is the code for an
        /// unspecified machine, and codes not listed here cast to unnamed enum values.
        /// </summary>
        public enum MachineType
        {
            Native = 0,
            I386 = 0x014c,
            Itanium = 0x0200,
            x64 = 0x8664
        }

        /// <summary>
        ///  Reutrns the bit type (32 or 64) an executable is.
        /// </summary>
        public static MachineType GetMachineType(string fileName)
        {
            // Offset 60 (0x3C) in the DOS header holds the file offset of the PE signature; the
            // Machine field starts 4 bytes past it, after the "PE\0\0" signature.
            const int PE_POINTER_OFFSET = 60;
            const int MACHINE_OFFSET = 4;
            // Only the first 4096 bytes are read, so the PE header must start within them; a
            // shorter file leaves the rest of the buffer as zeros.
            byte[] data = new byte[4096];
            using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                s.Read(data, 0, 4096);
            }
            // dos header is 64 bytes, last element, long (4 bytes) is the address of the PE header
            int PE_HEADER_ADDR = BitConverter.ToInt32(data, PE_POINTER_OFFSET);
            // Example: if offset 60 holds 0x80, the UInt16 at 0x84 is read, and 0x8664 there gives
            // x64 while 0x014c gives I386.
            return (MachineType)BitConverter.ToUInt16(data, PE_HEADER_ADDR + MACHINE_OFFSET);
        }

        /// <summary>
        /// Copies the XLQVERSION32 and XLQVERSION64 values as versions, stored under the paths "32"
        /// and "64" and marked as user-defined installs.
        /// </summary>
        static bool CheckRegistryForXLQ()
        {
            bool retval = true;
            // Each lookup has its own try, so a failure on the 32-bit value does not stop the
            // 64-bit check.
            try
            {
                // GetValue returns null when the key is missing and the "" default when only the
                // value is missing; a value that is not a string makes the cast throw, and the
                // catch below takes it.
                string installFolder = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\QMatix XLQ", "XLQVERSION32", "");
                if ((installFolder != null) && (installFolder != ""))
                {
                    XLQTools.StoreXLQExePath("32", installFolder, true);
                }
            }
            catch
            {
            }
            try
            {
                string installFolder = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\QMatix XLQ", "XLQVERSION64", "");
                if ((installFolder != null) && (installFolder != ""))
                {
                    XLQTools.StoreXLQExePath("64", installFolder, true);
                }
            }
            catch
            {
            }

            return retval;
        }

        static bool CheckInstallFolder(string targetFolder)
        {
            try
            {
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when any XLQ row exists, whatever its installed flag; false when the database is
        /// missing or cannot be read.
        /// </summary>
        public static bool XLQInstalled
        {
            get
            {
                bool retval = false;
                NGDB dest = null;
                string dbPath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(dbPath) == false)
                    return false;

                try
                {
                    dest = new NGDB(dbPath);
                    if (dest == null)
                        return retval;
                    NGTable table = new NGTable(dest.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='XLQ'");
                    if (table.EOF == false)
                        retval = true;
                    table.Close();
                    dest.Close();
                }
                catch
                { }
                finally
                {
                    if (dest != null)
                        dest.Close();
                    dest = null;
                }
                return retval;
            }
        }

        /// <summary>
        /// Unlike XLQInstalled, this counts only rows whose installed flag is 1.
        /// </summary>
        public static bool XLQPluginInstalled
        {
            get
            {
                bool retval = false;
                NGDB dest = null;
                string dbPath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
                if (File.Exists(dbPath) == false)
                    return false;

                try
                {
                    dest = new NGDB(dbPath);
                    if (dest == null)
                        return retval;
                    NGTable table = new NGTable(dest.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='XLQ' AND installed=1");
                    if (table.EOF == false)
                        retval = true;
                    table.Close();
                    dest.Close();
                }
                catch
                { }
                finally
                {
                    if (dest != null)
                        dest.Close();
                    dest = null;
                }
                return retval;                
            }
        }

        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }
}
