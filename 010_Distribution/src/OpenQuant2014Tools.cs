/*
 * Records where OpenQuant2014 is installed and the state of its plugin, keeping one row per
 * application name and install path. Reading Status for the first time calls
 * UpdateOpenQuant2014Status. That method first checks the 32-bit registry view for a support flag
 * and may write a row through StoreOpenQuant2014ExePath, then loads every OpenQuant2014 row into a
 * fresh list. Each Store method opens the database, runs an INSERT OR IGNORE to make sure the row
 * exists, then an UPDATE keyed by name and trimmed path, and closes the database again.
 * GetMachineType separately reads the machine field from a PE executable's header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Nis.Tools;
using Alvolix;
using static Alvolix.G;
using Microsoft.Win32;

namespace Distribution
{
    /// <summary>
    /// Tracks OpenQuant2014 detection and plugin state as rows of the applicationpaths table in
    /// ndu_integrations.ngdb under the data folder; every database helper returns quietly when
    /// that file does not exist.
    /// </summary>
    public static class OpenQuant2014Tools
    {
        private static string thirdpartyname = "OpenQuant2014";
        /// <summary>
        /// Holds one applicationpaths row as read by UpdateOpenQuant2014Status; the fields are
        /// public and stay mutable after construction.
        /// </summary>
        public class OpenQuant2014PluginStatus
        {
            public bool Installed;
            public string Folder;
            public string Message;
            public DateTime LastFound;
            public string OpenQuant2014Version;
            public string PluginVersion;
            public bool UserDefinedInstall;
            /// <summary>
            /// The parameter order differs from the field order: the application version comes
            /// third and the message fourth, and the call that builds rows follows this order.
            /// </summary>
            public OpenQuant2014PluginStatus(bool inst, string fold, string appversion, string msg, DateTime lastfound,string pluginversion,bool userdefinstall)
            {
                Installed = inst; 
                Folder = fold;
                Message = msg;
                LastFound = lastfound;
                OpenQuant2014Version = appversion;
                PluginVersion = pluginversion;
                UserDefinedInstall = userdefinstall;

            }
        };

        /// <summary>
        /// Stays null until Status is first read; after that it holds the list from the most recent
        /// UpdateOpenQuant2014Status call.
        /// </summary>
        private static List<OpenQuant2014PluginStatus> status = null;
        public static List<OpenQuant2014PluginStatus> Status
        {
            get
            {
                // The list is loaded only once, while the field is null; later reads return the
                // same list until UpdateOpenQuant2014Status is called again.
                if (status == null)
                      UpdateOpenQuant2014Status();
                return status;
            }
        }
        
        public static bool FindInstallations()
        {
            bool retval = false;

            return retval;
        }

        /// <summary>
        /// Doubles each apostrophe so the value can sit inside a single-quoted SQL literal, e.g.
        /// it's becomes it''s; when concatenated, null yields an empty literal ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


        public static void UpdateOpenQuant2014Status()
        {
            // The list is replaced before the file check, so a missing database leaves Status as
            // an empty list rather than null, and Status will not retry the load.
            status = new List<OpenQuant2014PluginStatus>();
            // Runs before the read so that a row written from the registry check shows up in this
            // same load.
            CheckRegistryForOpenQuant2014();
            NGDB localngdb = null;

            string ngdbpath =Cfg.DataPth+"ndu_integrations.ngdb" ;
            if (!File.Exists(ngdbpath))
                return;
            try
            {
                localngdb = new NGDB(ngdbpath);
                if (localngdb != null)
                {
                    NGTable ngt = new NGTable(localngdb.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall FROM applicationpaths WHERE applicationname='OpenQuant2014' ");
                    while (!ngt.EOF)
                    {
                        // A NULL column becomes 0 and so false; Convert.ToBoolean treats any
                        // nonzero value as true, so 2 also reads as installed.
                        var inst = ngt.FieldNAsInteger(0) ?? 0;
                        bool installed = Convert.ToBoolean(inst);
                        string path = ngt.FieldNAsString(1) ?? "";
                        string message = ngt.FieldNAsString(4) ?? "Error";
                        // lastfound holds an OLE Automation date written by the Store methods; a
                        // NULL falls back to MinValue's OA value, which FromOADate returns as the
                        // OA epoch rather than DateTime.MinValue.
                        double telefoundoa = ngt.FieldNAsDouble(5) ?? DateTime.MinValue.ToOADate();
                        DateTime telefound = DateTime.FromOADate(telefoundoa);
                        string appvers = ngt.FieldNAsString(2) ?? "Unknown";
                        string plugvers = ngt.FieldNAsString(3) ?? "Unknown";
                        // Kept nullable so that a NULL is told apart from 0; either one leaves
                        // userinstall false.
                        int? userinst = ngt.FieldNAsInteger(6);
                        bool userinstall = false;
   
                        if (userinst.HasValue)
                            userinstall = Convert.ToBoolean(userinst.Value);

                        status.Add(new OpenQuant2014PluginStatus(installed, path, appvers,message,telefound, plugvers, userinstall));

                        ngt.Next();
                    }
                    ngt.Close();
                    localngdb.Close();
                }
            }
            catch { }
            finally
            {
                // Closes the database even when the query or a field read throws.
                if (localngdb != null)
                    localngdb.Close();
                localngdb = null;
            }
        }

        public static void DumpDetailedConfigToLogs()
        {
            // The name includes the current day, so each calendar day gets its own config log
            // file.
            string logfile = Cfg.LogPth + "OpenQuant2014.Config." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            int[] platforms = { 32, 64 };
            Cfg.AddLogLine("Dumping OpenQuant2014 detailed configuration", logfile);
            // Dumps the same HKLM subtree once for the 32-bit registry view and once for the
            // 64-bit view.
            for (int i = 0; i < platforms.Length; i++)
                Cfg.AddLogLine(NduRegFuncs.DumpRegistryTree("HKLM", "Software\\OpenQuant2014", platforms[i], true), logfile);

        }

        public static void DoPluginSetup(string destpath)
        {
        }


        public static bool FindOpenQuant2014Installations()
        {
            bool retval = false;
            try
            {
                retval = false;
                // The refresh fills Status, but the value returned does not reflect what the
                // refresh found.
                UpdateOpenQuant2014Status();
            }
            catch { }
            return retval;
        }


        public static void StoreOpenQuant2014ExePath(string path, string reversion)
        {
            // Records the path as a detected install, not one the user chose.
            StoreOpenQuant2014ExePath(path, reversion, false);
        }

        /// <summary>
        /// A null path throws in TrimEnd; the catch below logs the exception and nothing is
        /// written.
        /// </summary>
        public static void StoreOpenQuant2014ExePath(string path, string reversion,bool userinstalled)
        {
            NGDB ndb = null;
            try
            {
                string ngdbpath =Cfg.DataPth+"ndu_integrations.ngdb" ;
                if (!File.Exists(ngdbpath))
                    return;

                ndb = new NGDB(ngdbpath);

                if (ndb != null)
                {

                    // INSERT OR IGNORE keeps an existing row, with its plugin version; the UPDATE
                    // that follows sets the version, state and lastfound.
                    string sqlins = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, applicationversion, installed, statusmsg, userdefinedinstall) " +
                                      "VALUES('OpenQuant2014', '" +
                                      SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "', '" +
                                      SqlQuote(reversion) + "', " + "1" + ", " + "'', "+Convert.ToInt32(userinstalled)+") ";

                    ndb.ExecSQL(sqlins);

                    // Formatting the OA date with the invariant culture keeps a period as the
                    // decimal separator, so cultures that use a comma cannot break the SQL number.
                    string sqlupd = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                        ", applicationversion = '" + SqlQuote(reversion) + "', installed=1, statusmsg='', "+"userdefinedinstall="+Convert.ToInt32(userinstalled)+" "+
                                      "WHERE applicationname='OpenQuant2014' AND applicationpath = '" + SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    ndb.ExecSQL(sqlupd);
                    ndb.Close();
                }
            }
            catch (Exception ex)
            {
              Cfg.AddLogLine("Problem storing OpenQuant2014 exe path");
              Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (ndb != null)
                    ndb.Close();
                ndb = null;
            }
        }
        public static void StoreOpenQuant2014Message(string path, string message)
        {
            NGDB ndb = null;
            try
            {
                string ngdbpath =Cfg.DataPth+"ndu_integrations.ngdb" ;
                if (!File.Exists(ngdbpath))
                    return;

                ndb = new NGDB(ngdbpath);

                if (ndb != null)
                {


                    // A new row gets only the name, path and message; on an existing row the
                    // version and installed columns are left alone.
                    string sqlins = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, statusmsg) " +
                                    "VALUES('OpenQuant2014', '" +
                                      SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "', '" +
                                      SqlQuote(message) + "') ";

                    ndb.ExecSQL(sqlins);

                    // Only lastfound and statusmsg change, so a message never alters the installed
                    // flag or the versions.
                    string sqlupd = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                        ", statusmsg='" + SqlQuote(message) + "' " +
                                      "WHERE applicationname='OpenQuant2014' AND applicationpath = '" + SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    ndb.ExecSQL(sqlupd);
                    ndb.Close();
                }
            }
            catch (Exception ex)
            {
                Cfg.AddLogLine("Problem storing OpenQuant2014 Message");
                Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (ndb != null)
                    ndb.Close();
                ndb = null;
            }
        }

        public static void StoreOpenQuant2014InstallState(string path, bool installed, string pluginversion)
        {
            NGDB ndb = null;
            try
            {
                string ngdbpath =Cfg.DataPth+"ndu_integrations.ngdb" ;
                if (!File.Exists(ngdbpath))
                    return;

                ndb = new NGDB(ngdbpath);

                if (ndb != null)
                {


                    string sqlins = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, pluginversion, statusmsg) " +
                                    "VALUES('OpenQuant2014', '" +
                                      SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlQuote(pluginversion) + "', " + Convert.ToInt32(installed) + ", " + "'') ";

                    ndb.ExecSQL(sqlins);

                    // Sets the installed flag and plugin version on the matched row, clears any
                    // status message and stamps lastfound.
                    string sqlupd = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) + ", installed=" +
                                        Convert.ToInt32(installed) + ", pluginversion='" + SqlQuote(pluginversion) + "', statusmsg='' " +
                                      " WHERE applicationname='OpenQuant2014' AND applicationpath = '" + SqlQuote(path.TrimEnd(new char[] { '\\', '/' })) + "';";
                    ndb.ExecSQL(sqlupd);
                    ndb.Close();
                }
            }
            catch (Exception ex)
            {
                Cfg.AddLogLine("Problem storing OpenQuant2014 Installed State");
                Cfg.AddLogLine(ex.ToString());
            }
            finally
            {
                if (ndb != null)
                    ndb.Close();
                ndb = null;
            }
        }

        /// <summary>
        /// The values are the ones GetMachineType reads from the PE machine field; a value not
        /// listed here still casts and comes back unnamed.
        /// </summary>
        public enum MachineType : int
        {
            Native = 0,
            I386 = 0x014c,
            Itanium = 0x0200,
            x64 = 0x8664
        }

        public static MachineType GetMachineType(string fileName)
        {
            // Only the first 4096 bytes are read, so a PE header offset past about 4090 makes
            // BitConverter throw instead of returning a value.
            var data = new byte[4096];
            using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                s.Read(data, 0, 4096);
            }
            // dos header is 64 bytes, last element, long (4 bytes) is the address of the PE header
            int PE_HEADER_ADDR = BitConverter.ToInt32(data, 60);
            // The +4 skips the four-byte PE signature that comes before the machine field; for
            // example, if offset 60 holds 0x80, the machine is read at 0x84.
            return (MachineType)BitConverter.ToUInt16(data, PE_HEADER_ADDR + 4);
        }

        private static bool CheckRegistryForOpenQuant2014()
        {
            bool found = false;
            try
            {
                // Reads the 32-bit registry view even in a 64-bit process.
                var regkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

                // If the subkey is missing, OpenSubKey returns null and the call throws; a value
                // that is not a string fails the cast. In both cases the catch returns false.
                string suppellarel = (string)regkey.OpenSubKey("Software\\OpenQuant2014").GetValue("EllaRelSupport", "", RegistryValueOptions.None);

                // Only the exact string "1" goes on; a missing value defaults to "" and stops
                // here.
                if (suppellarel != "1") 
                    return found;

                string vstring = "4.4+";

                string targetFolder = "installed";

                if (targetFolder != null && targetFolder != "")
                    StoreOpenQuant2014ExePath(targetFolder, vstring);

            }
            catch { }
            // found is never set, so the result is false; the only effect of this method is the
            // stored row.
            return found;

        }




        private static bool CheckInstallFolder(string targetFolder)
        {
            bool found = false;

            return found;

        }

        public static bool OpenQuant2014Installed
        {
            get
            {
                bool retval = false;
                NGDB ndb = null;
                string ngdbpath =Cfg.DataPth+"ndu_integrations.ngdb" ;

                if (!File.Exists(ngdbpath))
                    return false;

                try
                {
                    ndb = new NGDB(ngdbpath);
                    if (ndb == null)
                        return retval;

                    // Any row for the application counts, including one created only by
                    // StoreOpenQuant2014Message or whose installed flag is 0.
                    NGTable ngt = new NGTable(ndb.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='OpenQuant2014'");
                    if (!ngt.EOF)
                        retval = true;
                    ngt.Close();
                    ndb.Close();

                }
                catch { }
                finally
                {
                    if (ndb != null)
                        ndb.Close();
                    ndb = null;
                }


                return retval;
            }
        }

        public static bool OpenQuant2014PluginInstalled
        {
            get
            {
                bool retval = false;
                NGDB ndb = null;
                string ngdbpath =Cfg.DataPth+"ndu_integrations.ngdb" ;

                if (!File.Exists(ngdbpath))
                    return false;

                try
                {
                    ndb = new NGDB(ngdbpath);
                    if (ndb == null)
                        return retval;

                    // Unlike OpenQuant2014Installed, only rows with installed set to 1 count as
                    // the plugin being present.
                    NGTable ngt = new NGTable(ndb.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='OpenQuant2014' AND installed=1");
                    if (!ngt.EOF)
                        retval = true;
                    ngt.Close();
                    ndb.Close();

                }
                catch { }
                finally
                {
                    if (ndb != null)
                        ndb.Close();
                    ndb = null;
                }


                return retval;
            }
        }


        public static void EnsureAllInstallsAreUpgraded()
        {
       
        }

    }



    /// <summary>
    /// Holds no state; the constructor does nothing.
    /// </summary>
    public class OpenQuant2014Sync
    {

        public OpenQuant2014Sync()
        {

        }

        /// <summary>
        /// Writes a start line and a done line to the general log.
        /// </summary>
        public void ProcessOpenQuant2014CobraFiles(Dictionary<string, string> suffixes)
        {
            Cfg.AddLogLine("Started generation of OpenQuant2014 files");

     



            Cfg.AddLogLine("Done");
        }



    }
}
