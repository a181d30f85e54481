using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Nis.Data;
using Nis.Tools;
using Alvolix;
using Alvolix.Utils;
using EllaRel.WatchListLibrary;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Contains methods to provide efficient data access interfaces to Alvolix NGDB databases.
    /// </summary>
    public static partial class Api
    {
        /// <summary>
        /// List of all watch list names
        /// </summary>
        /// <param name="watchlistNames">output of watch list names.  Null if failed, empty if no lists</param>
        public static OperationResult GetAllWatchlistNames(out List<string> watchlistNames)
        {
            watchlistNames = new List<string>();
            
            if (DatabasesOpenedOK == false)
            {
                return OperationResult.DatabaseNotAvailable;
            }

            // A missing watch list folder is reported as DatabaseCorruption while the list comes
            // back empty; the directory is not created.
            if (Directory.Exists(WatchlistPath) == false)
            {
                return OperationResult.DatabaseCorruption;
            }

            DirectoryInfo di = new DirectoryInfo(WatchlistPath);
            if (di.Exists == false)
                di.Create();
            // The pattern matches any .wl plus one more character. wlh files share that pattern,
            // so they are skipped by name below.
            FileInfo[] files = di.GetFiles("*.wl?");
            bool someExceptions = false;
            foreach (FileInfo fi in files)
            {
                try
                {
                    //by convention we have a npx and wlh files as well
                    if (fi.FullName.EndsWith("wlh") == false)
                    {
                        EllaRel.DataAccess.Watchlist wl = new EllaRel.DataAccess.Watchlist(fi.FullName);
                        // Files that open but are not found are skipped without marking an error.
                        if (wl.Found)
                            watchlistNames.Add(wl.Name);
                    }
                }
                catch (Exception ex)
                {
                    WriteToEventLog("Exception loading watchlists");
                    WriteToEventLog(ex.ToString());
                    someExceptions = true;
                }
            }

            // Names that loaded are still returned in the list when some files failed; only the
            // result code reports the failures.
            if (someExceptions)
            {
                //we go on and return what we've found to  avoid breaking users.. but record the problems just in case
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }


        static object _dbbaseopener = new object();

        static DateTime start1990 = new DateTime(1990, 1, 1);
        static DateTime start1992 = new DateTime(1992, 1, 1);
        /// <summary>
        /// These relative dates are fixed when the type is first used. For example, in 2024,
        /// start10yearago is 1 Jan 2014, and it stays that until the process restarts.
        /// </summary>
        static DateTime start20yearago = new DateTime(DateTime.Now.Year - 20, 1, 1);
        static DateTime start10yearago = new DateTime(DateTime.Now.Year - 10, 1, 1);
        static DateTime start5yearago = new DateTime(DateTime.Now.Year - 5, 1, 1);
        static DateTime endmax = DateTime.MaxValue;
        static DateTime minstartdate = DateTime.MinValue;
        static int intflavour = 0;

        static int codemaploadedEditionID = 0;
        static DateTime codemaplastmodified = DateTime.MinValue;
        static DateTime codemaplastcheck = DateTime.MinValue;
        static bool codemapIsDirty = false;

        static bool codemapalreadyHasALock = false;

        static string logpath = "";

        static ConcurrentDictionary<string, long> statsCalls = new ConcurrentDictionary<string, long>();
        static ConcurrentDictionary<string, double> statsTimes = new ConcurrentDictionary<string, double>();

        /// <summary>
        /// The static constructor sets the default chart, padding and adjustment choices and the
        /// registry hive before init, because init and the registry reads depend on that hive.
        /// </summary>
        static Api()
        {
            weeklyChartData = WeeklyChartType.AllData;
            monthlyChartData = MonthlyChartType.AllData;
            globalPaddingType = PaddingType.None;
            globalAdjustmentType = AdjustmentType.CapitalSpecial;
            NduApiGlobals.NduRegistryHive = @"Software\Ndu\alvolix\";
            init(globalNgdbPath = DatabasePath);
            LU();
            _apiFinalizer = new ApiFinazlier();
        }

        /// <summary>
        /// This method writes out to the log file stats generated from this instance of the API.  After destruction of the API, this method is no longer useful.  You can log the values directly if you would like by windows eventlog, or your own instrumentation.
        /// </summary>
        public static void PrintStatsToLogFiles()
        {
            AppendToAPILog("Alvolix API Stats: ", true);
            foreach (string k in statsCalls.Keys)
            {
                // Speed is calls divided by seconds. For example, 500 calls over 2000 ms total
                // gives 500 / 2 = 250 calls/second. A key present in statsCalls but not in
                // statsTimes throws here.
                AppendToAPILog("  " + k + ": " + statsCalls[k].ToString() + " calls, speed: " + ((double)statsCalls[k] / (statsTimes[k] / 1000)).ToString() + " calls/second", true);
            }
            AppendToAPILog("-------------- API Closed ----------------", true);
        }

        static object codeMapLock = new object();

        static uint UpdaterMessageID = 0;
        static string NDUMessagename = "NDU_CommsMessage_04BEFFF5-4D1C-475d-9950-8A72CABD38F9";

        /// <summary>
        /// Initialises the API from the given NGDB path
        /// </summary>
        /// <param name="ngdbPath">path to ngdbs</param>
        private static void init(string ngdbPath)
        {
            logpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"NDU\alvolix");
            AppendToAPILog("-----------------------------------------------------------", false);
            AppendToAPILog("Alvolix API Init.  Version: " + Version + " Assembly version: " + AssemblyVersion, true);
            AppendToAPILog("Assembly location: " + Assembly.GetExecutingAssembly().Location, false);
            AppendToAPILog("App exe: " + Process.GetCurrentProcess().MainModule.FileName, false);
            AppendToAPILog("NGDB Path: " + ngdbPath, false);
            LU();

            globalNgdbPath = ngdbPath;

            WatchlistPath = ngdbPath + @"Configuration\Watchlists\";
            // When Configuration\Watchlists is missing but an older Watchlists folder exists under
            // the path, that older folder is used instead.
            if (Directory.Exists(WatchlistPath) == false && Directory.Exists(ngdbPath + @"Watchlists"))
                WatchlistPath = ngdbPath + @"Watchlists\";    //handle the case when they upgrade from 1.12.2 to 2.5.8 - this still works then (needed a patch to release code)

            RefreshPlastupdate();

            // The id comes from RegisterWindowMessage, so every process registering this same name
            // gets the same message id.
            // Mono has no user32 RegisterWindowMessage: the id then stays 0.
            try { UpdaterMessageID = RegisterWindowMessage(NDUMessagename); }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException) { }

            Editions = new EditionCollection();

            //Now for the core database.
            string dbname = Path.Combine(ngdbPath, "core.ngdb");
            string bin = "";

            // If core.ngdb is not directly under the path, a bin subfolder is tried, and
            // globalNgdbPath then points at bin. If neither exists, OnError is raised and no
            // connection or commands are created.
            if (File.Exists(dbname) == false)
            {
                bin = @"bin\";
                dbname = Path.Combine(ngdbPath + bin, "core.ngdb");

                if (File.Exists(dbname) == false)
                {
                    if (OnError != null)
                        OnError("Core Database could not be found!");
                    return;
                }

                globalNgdbPath = ngdbPath + bin;
            }

            // The core connection stays open for the life of the API. GetPreDefinedWatchlists
            // queries it directly.
            dbCoreCon = new NisDBConnection("Data Source=" + dbname + ";version=3");
            dbCoreCon.Open();
            dbcGetDividendTypes = new NisDBCommand("SELECT divtypeid,divtypedesc FROM dividendtype WHERE recordstatus=1 AND divtypeid < 99 ORDER BY divtypeid", dbCoreCon);
            dbcGetAssetTypes = new NisDBCommand("SELECT assettypeid,assettypename,assetgroup FROM assettype WHERE recordstatus=1 ORDER BY assettypeid", dbCoreCon);
            dbcGetDilutionTypes = new NisDBCommand("SELECT diltypeid,diltypedesc FROM dilutiontype WHERE recordstatus=1 AND diltypeid < 55 ORDER BY diltypeid", dbCoreCon);
            dbcGetRecordStatusTypes = new NisDBCommand("SELECT pricerecordstatus,description FROM pricerecordstatus WHERE recordstatus=1 ORDER BY pricerecordstatus", dbCoreCon);



            RefreshDatabaseList();

            //...and finally
            if (OnConnected != null)    //send the good news!
                OnConnected(true, "successfully Connected");
        }


        internal static void RefreshPlastupdate()
        {
            // The registry value defaults to 0 when absent and is stored as a uint.
            LastUpdate = Convert.ToUInt32(NgRegUtils.readRegValue(Registry.CurrentUser, NduApiGlobals.NduRegistryHive, "plastupdate", 0));
        }


        static Dictionary<Database, DBBase> dbList = new Dictionary<Database, DBBase>();

        /// <summary>
        /// Re-initializes the list of databases in the NGDB folder.  You normally wouldn't have to call this although there are some corner cases.  Call it in response to database availablility messages
        /// </summary>
        public static void RefreshDatabaseList()
        {
            // The asset mapping is loaded first because it fills vdb, which the loop below uses to
            // decide which databases to look for.
            LoadAssetMapping(globalNgdbPath);

            // Any open databases are closed before the list is cleared, so old handles are not
            // lost while still open.
            CloseDatabases();
            dbList.Clear();

            //scan through all our databases and intialise dbbase if we have it.
            foreach (Database db in Enum.GetValues(typeof(Database)))
            {
                DBBase dbb = null;
                //this section should check to see if we have these databases. identify the names first
                if (vdb.Contains(db.ToString()))
                {
                    // A database counts as present in either of two forms: all seven .cobra files,
                    // or a price_ file. In both cases its core_ file must also exist.
                    bool cobraFormatFound = cobraDatabaseExists(globalNgdbPath, db);
                    string priceDatabaseName = Path.Combine(globalNgdbPath, "core_" + db.ToString() + ".ngdb");

                    if (cobraFormatFound == false)
                    {
                        cobraFormatFound = File.Exists(Path.Combine(globalNgdbPath, "price_" + db.ToString() + ".ngdb"));
                        priceDatabaseName = Path.Combine(globalNgdbPath, "core_" + db.ToString() + ".ngdb");
                    }

                    if (File.Exists(priceDatabaseName) && cobraFormatFound)
                    {

                        // The entry is added with a null value; DBAvailable and CloseDatabases
                        // both treat null as not loaded.
                        dbList.Add(db, dbb);                        
                    }

                }
            }
        }
        /// <summary>
        /// Stores the user's Adjustment Setting the registry so that it can be retrieved later or by other applications.
        /// </summary>
        /// <param name="appname">The external application to which this setting applies.</param>
        /// <param name="padID">The padding setting for the external application.</param>
        public static void StorePaddingSetting(string appname, PaddingType padID)
        {
            NduRegFuncs.WriteNduTradApps(appname + "PadID", (int)padID);
            // Both Store methods stamp the same LastSettingsChange value. That is what
            // RefreshPadAndAdjSettings in this or another process compares to pick up the change.
            NduRegFuncs.WriteNduTradApps(appname + "LastSettingsChange", DateTime.Now.ToOADate());
            globalPaddingType = padID;
            PaddingSetting = globalPaddingType;
        }

        /// <summary>
        /// Stores the price adjustment setting the registry so that it can be retrieved later or by other applications.
        /// </summary>
        /// <param name="appname">The external application to which this setting applies.</param>
        /// <param name="adjID">The adjust setting for the external applicaion</param>
        public static void StorePriceAdjustmentSetting(string appname, AdjustmentType adjID)
        {
           
            NduRegFuncs.WriteNduTradApps(appname + "AdjID", (int)adjID);
            NduRegFuncs.WriteNduTradApps(appname + "LastSettingsChange", DateTime.Now.ToOADate());
            globalAdjustmentType = adjID;
            StockPriceVolumeAdjustmentSetting = globalAdjustmentType;
        }

        /// <summary>
        /// Checks (and updates if modified) the most recent padding and And Adjustment Settings from EllaRel's User Settings for Traders Plus
        /// </summary>
        /// <param name="appname">The external application to check settings from.</param>
        public static void RefreshPadAndAdjSettings(string appname)
        {
            // Registry reads are throttled: after a check, the next one is at least 2 s later.
            if (DateTime.Now > NextCheckOfPaddingAndAdjustmentSettings)
            {
                RefreshPlastupdate();

                string tString = "";
                // LastSettingsChange is written by the Store methods as an OLE Automation date. It
                // is read back as a string and parsed; if missing or unparsable it stays 0, which
                // is never newer than the last change.
                tString = (string)NduRegFuncs.ReadNduTradApps(appname + "LastSettingsChange", tString);

                double adjTime = 0;    //equivalent to system minvalue
                if(tString.Length > 0)
                {
                    double.TryParse(tString, out adjTime);
                }

                // Settings are reapplied only when the registry time is later than the last
                // applied change, so repeated calls with no new write do nothing.
                if(adjTime > LastChangeOfPaddingAndAdjustmentSettings.ToOADate())
                {

                    // Defaults: padding falls back to value 0 and adjustment to CapitalSpecial,
                    // the same adjustment the static constructor starts with.
                    PaddingType padID = (PaddingType)NduRegFuncs.ReadNduTradApps(appname + "PadID", 0);
                    AdjustmentType adjID = (AdjustmentType)NduRegFuncs.ReadNduTradApps(appname + "AdjID", (int)AdjustmentType.CapitalSpecial);

                    if (globalPaddingType != padID)
                    {
                        globalPaddingType = padID;
                        PaddingSetting = globalPaddingType;
                        LastChangeOfPaddingAndAdjustmentSettings = DateTime.FromOADate(adjTime);
                    }
                    if (globalAdjustmentType != adjID)
                    {
                        globalAdjustmentType = adjID;
                        StockPriceVolumeAdjustmentSetting = globalAdjustmentType;
                        LastChangeOfPaddingAndAdjustmentSettings = DateTime.FromOADate(adjTime);
                    }

                    //i silently added a measure to stop possibilty that custom appname wasn't on those routines
                    if (LastChangeOfPaddingAndAdjustmentSettings == DateTime.MinValue)
                    {
                        LastChangeOfPaddingAndAdjustmentSettings = DateTime.FromOADate(adjTime);
                    }
                }

                NextCheckOfPaddingAndAdjustmentSettings = DateTime.Now.AddSeconds(2);
            }

        }


        /// <summary>
        /// Gets the date time of the last edition in a given database
        /// </summary>
        /// <param name="db">database</param>
        /// <returns>datetime if the db is valid, minvalue otherwise</returns>
        private static DateTime GetLastEdition(string db)
        {

            // MinValue is returned when no edition belongs to the named database.
            DateTime start = DateTime.MinValue;
            foreach (Edition e in Editions)
            {
                if (e.DB.ToString() == db)
                    if (start < e.ExchangeUpdateTime)
                    {
                        start = e.ExchangeUpdateTime;
                    }
            }

            return start;
        }

        /// <summary>
        /// Checks whether a particular datasource type (core, equities, cash, futures, etc) database is available for use by a user.  
        /// </summary>
        /// <param name="db">The database to check</param>
        /// <returns>Returns True if the database is present (user has purchased, or it has been made available to all users universally) and False otherwise</returns>
        public static bool DBAvailable(Database db)
        {
            // Only databases found at the last RefreshDatabaseList can be reported available, even
            // if their files have appeared since.
            if (dbList.ContainsKey(db) == false)
                return false;   //this db wasn't availabled when we did the refresh

            bool cobraFormatFound = cobraDatabaseExists(globalNgdbPath, db);
            string priceDatabaseName = Path.Combine(globalNgdbPath, "core_" + db.ToString() + ".ngdb");

            if (cobraFormatFound == false)
            {
                // The fallback here looks under bin, unlike RefreshDatabaseList, which looks
                // directly under the path.
                cobraFormatFound = File.Exists(Path.Combine(globalNgdbPath, "bin\\price_" + db.ToString() + ".ngdb"));
                priceDatabaseName = Path.Combine(globalNgdbPath, "bin\\core_" + db.ToString() + ".ngdb");
            }

            if (File.Exists(priceDatabaseName) && cobraFormatFound)
                return true;

            if (dbList[db] != null)
                return true;
            return false;
        }

        /// <summary>
        /// The paths to NGDB databases for the current user.
        /// </summary>
        public static string DatabasePath
        {
            get 
            {
                //NB this is actually the NDU path
                return "" + NgRegUtils.readRegValue(Registry.CurrentUser, NduApiGlobals.NduRegistryHive, "datapath", ""); 
                }
        }

        /// <summary>
        /// Deprecated.  Use DatabasePath instead.  This function was meant to return the sql database path for Traders Plus, but is now simply the path to the NGDB Databases
        /// </summary>
        [Obsolete("Use DatabasePath instead")]
        public static string NduSqlPath
        {
            get 
            {
                // Unlike DatabasePath, this calls ToString directly on the registry value.
                return NgRegUtils.readRegValue(Registry.CurrentUser, NduApiGlobals.NduRegistryHive, "datapath", "").ToString(); 
            }
        }




        /// <summary>
        /// Checks to see if cobra databases exists by checking all cobra databases exist
        /// </summary>
        /// <param name="ngdbPath">path to ngdbs</param>
        /// <param name="db">the database that needs to be checked</param>
        /// <returns>true or false</returns>
        static bool cobraDatabaseExists(string ngdbPath, Database db)
        {
            // All seven index, data and info files for price, dilutions and database info must
            // exist. Any one missing means the cobra form is absent.
            string dbName = db.ToString();

            if (!File.Exists(Path.Combine(ngdbPath, dbName + ".price.index.cobra"))) return false;
            if (!File.Exists(Path.Combine(ngdbPath, dbName + ".price.data.cobra"))) return false;
            if (!File.Exists(Path.Combine(ngdbPath, dbName + ".price.bloxindex.cobra"))) return false;
            if (!File.Exists(Path.Combine(ngdbPath, dbName + ".dilutions.index.cobra"))) return false;
            if (!File.Exists(Path.Combine(ngdbPath, dbName + ".dilutions.data.cobra"))) return false;
            if (!File.Exists(Path.Combine(ngdbPath, dbName + ".dilutions.bloxindex.cobra"))) return false;
            if (!File.Exists(Path.Combine(ngdbPath, dbName + ".databaseinfo.cobra"))) return false;
            return true;
        }


        /// <summary>
        /// Returns the string decoded in ASCII up to the first null.  
        /// </summary>
        /// <param name="buffer">new bytes</param>
        static string DecodeAscii(byte[] buffer)
        {
            //not directly from MSDN magazine, but referencing it
            //http://msdn.microsoft.com/msdnmag/issues/05/10/CLRInsideOut/#S2

            //find the first 0 byte, or the end of the buffer

            int nullIndex = Array.IndexOf<byte>(buffer, 0, 0);

            // If nullIndex < 0, then null was not found (use whole buffer)

            if (nullIndex < 0) nullIndex = buffer.Length;

            // Decode bytes up to the null into a string

            return Encoding.ASCII.GetString(buffer, 0, nullIndex);
        }



        private static void releaseCodemapSharedLock()
        {
            // The in-process flag is cleared first, so it reads false even if the file update
            // below throws; such exceptions are swallowed.
            codemapalreadyHasALock = false;
            FileStream fs = null;
            try
            {
                string dbName = "codemap";
                // The read-modify-write of byte 0 goes through a stream opened with
                // FileShare.ReadWrite, so other processes can have the same file open meanwhile.
                fs = File.Open(globalNgdbPath + @dbName + @".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

                //decrements the shared byte count at the beginning
                int sharedbytecount = Math.Max(fs.ReadByte(), 0);
                // A count already at 0 stays at 0 rather than going negative; an empty file
                // (ReadByte returns -1) counts as 0.
                if (sharedbytecount > 0)
                    sharedbytecount--;

                fs.Position = 0;
                fs.WriteByte((byte)sharedbytecount);
                fs.Flush();

            }
            catch
            {
                
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }


        /// <summary>
        /// obtains a read only shared lock, we do this because the updater needs to replace the codemap file whenever it see's fit :)
        /// </summary>
        private static bool getASharedLockOnCodemap()
        {
            int nretries = 0;
            string dbName = "codemap";
            FileStream fs = null;
            bool returnvalue = false;
            try
            {
                //opening the codemap requires engough time to do an update.
                fs = File.Open(globalNgdbPath + @dbName + @".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

                // Lock file layout: byte 0 is the count of readers holding a shared lock, bytes 1
                // and 2 are request flags, and byte 3 is the edition id of the codemap on disk. A
                // file shorter than 3 bytes is rewritten as four zero bytes; one of exactly 3
                // bytes gets byte 3 appended as zero. Either way the remembered edition is reset
                // and the map is not marked dirty.
                if (fs.Length < 3)
                {
                    fs.WriteByte((byte)0);

                    //All I do here is clear the shared and request locks
                    fs.WriteByte((byte)0);
                    fs.WriteByte((byte)0);
                    fs.WriteByte((byte)0);

                    fs.Flush();
                    codemaploadedEditionID = 0;
                    codemapIsDirty = false;
                }
                else if (fs.Length < 4)
                {
                    fs.Position = 3;
                    fs.WriteByte((byte)0);
                    fs.Flush();
                    codemaploadedEditionID = 0;
                    codemapIsDirty = false;
                }

                // The loop ends either on success, when it breaks out, or after 3000 failed tries.
                // At 5 ms per wait that is about 15 s before the lock is given up and false is
                // returned.
                while (nretries < 3000)    //doing wait 5ms each time, 3000 times would be roughly 15s.. thats how long we wait if we're unable to open a read shared lock
                {

                    //BE SURE TO DO THIS INSIDE THE LOCK EVERY TIME!
                    fs.Position = 1;
                    // Bytes 1 and 2 are the updater's request flags, and both must be zero or
                    // absent before a reader joins. Backing off while either is set lets an
                    // updater that is retrying for its lock actually get it, rather than being
                    // starved by readers that keep checking.
                    if (fs.ReadByte() <= 0 && fs.ReadByte() <= 0)    //it IS useful for the updater to retry requesting the updater lock if it fails.  So there is need to tell readers to BACK OFF from checking that often,  Thus double check the request lock isn't greater than 0
                    {

                        fs.Position = 0;
                        int sharedbytecount = fs.ReadByte();
                        // Byte 0 can only hold 0 to 255, so the (byte) cast written back wraps 255
                        // readers to 0.
                        sharedbytecount++;

                        // Byte 3 holds the edition on disk. If it differs from the edition loaded
                        // last time, the in-memory map is marked dirty. Either way the disk value
                        // becomes the remembered edition.
                        fs.Position = 3;
                        int edidonDisk = fs.ReadByte();
                        if (edidonDisk != codemaploadedEditionID)
                        {
                            codemapIsDirty = true;
                        }

                        codemaploadedEditionID = edidonDisk;

                        // The incremented reader count is written back only after both request
                        // flags were seen clear, in the same pass, so the updater sees this reader
                        // before it replaces the codemap.
                        fs.Position = 0;
                        fs.WriteByte((byte)sharedbytecount);
                        fs.Flush();

                        returnvalue = true;

                        break;  //only this one that will get out of the loop..
                    }
                    else
                        nretries++;

                    waitMilliseconds(5);


                }


            }
            catch
            {
                AppendToAPILog("Could not obtain lock on codemap", true);
                returnvalue = false;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            // This flag is set even when the lock was not obtained or an exception was caught.
            codemapalreadyHasALock = true;
            return returnvalue;
        }

        private static void CheckAndRefreshAssetMapping(string ngdbPath)
        {
            // The file's write time is checked at most once per 10 s. In between, callers use the
            // cached maps even if codemap.cobra has changed on disk.
            if (codemaplastcheck < DateTime.Now.AddSeconds(-10))
            {
                string codeCobraFile = ngdbPath + "codemap.cobra";
                // A reload happens only when the file exists and is newer than the last successful
                // load. A deleted file does not clear the maps here.
                if (File.Exists(codeCobraFile) && File.GetLastWriteTime(codeCobraFile) > codemaplastmodified)
                {
                    AppendToAPILog("AssetMapping changes detected.  Reloading AssetMapping", true);
                    // This reloads from globalNgdbPath, not from the ngdbPath argument; every
                    // caller shown passes globalNgdbPath.
                    LoadAssetMapping(globalNgdbPath);
                }
                codemaplastcheck = DateTime.Now;
            }
        }
        /// <summary>
        /// All the asset mapping goes on here
        /// </summary>
        /// <param name="ngdbPath">path to ngdb</param>
        private static void LoadAssetMapping(string ngdbPath)
        
        {

            // A single lock guards every map. Readers take the same lock, so nobody sees the maps
            // half cleared or half filled in this process.
            lock (codeMapLock)
            {

                // Create the Stopwatch to measure execution time.
                System.Diagnostics.Stopwatch swMethod = new System.Diagnostics.Stopwatch();
                System.Diagnostics.Stopwatch swIOMethod = new System.Diagnostics.Stopwatch();
                System.Diagnostics.Stopwatch swDictPopulateMethod = new System.Diagnostics.Stopwatch();

                swMethod.Start();
                symbolToAssetidDatabase.Clear();
                assetidToSymbolDatabase.Clear();
                symbolAssetid.Clear();
                assetidSymbol.Clear();
                assetidToSecurityName.Clear();
                assetidToSecurityNameShort.Clear();
                vdb.Clear();

                string cobraCodemapFile = ngdbPath + "codemap.cobra";
                DateTime filesystemDate = DateTime.MinValue;

                // The caches were already cleared above. If the shared lock fails, the method
                // returns with every map empty until a later reload succeeds, and the lock is not
                // released because it was never counted.
                if (!getASharedLockOnCodemap())
                {
                    if (OnError != null)
                    {
                        string mess = "Could not obtain a read lock on codemap during database init";
                        AppendToAPILog(mess, true);                        
                        OnError(mess);
                    }
                    return;
                }

                // If codemap.cobra is missing, the maps stay empty and codemaplastmodified keeps
                // its old value. The shared lock is still released at the end.
                try
                {
                if (File.Exists(cobraCodemapFile))
                {
                    filesystemDate = File.GetLastWriteTime(cobraCodemapFile);

                    using (FileStream fs = new FileStream(cobraCodemapFile, FileMode.Open, FileAccess.Read, FileShare.Read, 65536, FileOptions.SequentialScan))
                    {
                        using (BinaryReader fr = new BinaryReader(fs, Encoding.ASCII))
                        {
                            long length = fr.BaseStream.Length;
                            // File format: a uint32 asset count, then one record per asset until
                            // end of stream. Each record has a uint16-length symbol, an int32
                            // asset id, an int64 last-updated value, and three uint16-length
                            // strings for client db, security name and short name. The count only
                            // pre-sizes the dictionaries; reading stops at end of stream, not at
                            // the count.
                            uint numassets = fr.ReadUInt32();
                            // Symbol lookups in this map ignore case, so "abc" and "ABC" find the
                            // same entry.
                            symbolToAssetidDatabase = new Dictionary<string, AssetidDatabase>((int)numassets, StringComparer.InvariantCultureIgnoreCase);
                            assetidToSymbolDatabase = new Dictionary<int, SymbolDatabase>((int)numassets);
                            assetidSymbol = new Dictionary<int, string>((int)numassets);
                            assetidToSecurityName = new Dictionary<int, string>((int)numassets);
                            assetidToSecurityNameShort = new Dictionary<int, string>((int)numassets);

                            // Seek to the properties
                            while (fr.BaseStream.Position < length)
                            {
                                swIOMethod.Start();
                                ushort count = fr.ReadUInt16();
                                // ReadChars takes a character count, so the ASCII reader makes
                                // each char one byte. For example, a count of 3 reads 3 bytes into
                                // a 3-character symbol.
                                string symbol = new string(fr.ReadChars(count));
                                int assetid = fr.ReadInt32();
                                long lastupdated = fr.ReadInt64();
                                count = fr.ReadUInt16();
                                string clientdb = new string(fr.ReadChars(count));
                                count = fr.ReadUInt16();
                                string securityname = new string(fr.ReadChars(count));
                                count = fr.ReadUInt16();
                                string securitynameshort = new string(fr.ReadChars(count));
                                int stage = 1;
                                swIOMethod.Stop();
                                swDictPopulateMethod.Start();
                                //stops shift_jis invalid issues with low level asset mapping
                                Database dbn = Database.zero;

                                try
                                {
                                    // A client db name that is not a Database enum member is
                                    // logged, and the record is then skipped by the zero check
                                    // below.
                                    dbn = (Database)Enum.Parse(typeof(Database), clientdb);

                                }
                                catch
                                {
                                    string exmess = "Weird - clientdb " + clientdb + " not found in enum";
                                    AppendToAPILog(exmess, true);
                                    Console.WriteLine(exmess);
                                    dbn = Database.zero;
                                }

                                if (dbn != Database.zero)
                                {
                                    try
                                    {
                                        AssetidDatabase data = new AssetidDatabase();
                                        data.AssetID = assetid;
                                        data.Db = dbn;
                                        // Indexer assignment means a duplicate symbol or asset id
                                        // silently replaces the earlier record (last one wins)
                                        // instead of throwing.
                                        symbolToAssetidDatabase[symbol] = data;
                                        // The stage number is included in the log and message box,
                                        // so a failure shows which dictionary insert threw.
                                        stage = 2;
                                        SymbolDatabase sddata = new SymbolDatabase();
                                        sddata.Symbol = symbol;
                                        sddata.Db = dbn;
                                        assetidToSymbolDatabase[assetid] = sddata;
                                        stage = 3;
                                        assetidSymbol[assetid] = symbol;
                                        stage = 4;
                                        symbolAssetid[symbol] = assetid;
                                        stage = 5;

                                        assetidToSecurityName[assetid] = securityname;
                                        stage = 6;
                                        assetidToSecurityNameShort[assetid] = securitynameshort;

                                        // vdb ends up listing every database that has at least one
                                        // mapped asset. RefreshDatabaseList only considers
                                        // databases in this list.
                                        if (!vdb.Contains(dbn.ToString()))
                                            vdb.Add(dbn.ToString());
                                    }
                                    catch
                                    {
                                        string  epamess = "Exception on: symbol:" + symbol + " clientdb:" + clientdb + 
                                                        " securityname:" + securityname + " securitynameshort:" + securitynameshort + 
                                                        " lastupdated: " + lastupdated.ToString() + " stage:" + 
                                                        stage.ToString();
                                        AppendToAPILog(epamess, true);
                                        MessageBox.Show(epamess);
                                    }
                                }

                                swDictPopulateMethod.Stop();
                            } // while
                        }

                    }
                    
                    
                    // The write time is recorded only after a full read.
                    // CheckAndRefreshAssetMapping compares against it to decide whether a reload
                    // is needed.
                    codemaplastmodified = filesystemDate;
                }
                }
                finally
                {
                    // Every path that got the shared lock ends here, so the reader count in the
                    // lock file is decremented once per successful acquire.
                    releaseCodemapSharedLock();
                }

                codemaplastcheck = DateTime.Now;
                swMethod.Stop();
                AppendToAPILog("Finished codemap in " + swMethod.ElapsedMilliseconds.ToString() + " ms", true);
                AppendToAPILog("IO time: " + swIOMethod.ElapsedMilliseconds.ToString() + " ms", true);
                AppendToAPILog("Dictionary populated time: " + swDictPopulateMethod.ElapsedMilliseconds.ToString() + " ms", true);
            } //lock
        }

        /// <summary>
        /// Gets a mapping of all Asset IDs to Symbols in a Dictionary
        /// </summary>
        public static Dictionary<int, string> GetAssetidSymbolList()
        {

            CheckAndRefreshAssetMapping(globalNgdbPath);
            lock (codeMapLock)
            {
                // The live dictionary is returned, not a copy. The lock covers only the read of
                // the reference, and a later reload clears and replaces these maps.
                return assetidSymbol;
            }
        }

        /// <summary>
        /// Gets a mapping of all Asset IDs to Symbols in a Dictionary
        /// Method is obsolete, use GetAssetidSymbolList instead
        /// </summary>
        [System.Obsolete("Use GetAssetidSymbolList instead")]
        public static Dictionary<int, string> GetAssetidCodeList()
        {
          return GetAssetidSymbolList();
        }

        /// <summary>
        /// This method is obsolete.  Please use GetSymbol instead.
        /// </summary>
        /// <param name="assetid">unique id of asset</param>
        /// <returns>Null if unsucessful - otherwise a string</returns>
        [Obsolete("Use GetSymbol instead")]
        public static string GetSecurityTicker(int assetid)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);

            lock (codeMapLock)
            {
                return GetSymbol(assetid);
            }
        }


        /// <summary>
        /// Method to return both the symbol and name of a given asset id
        /// </summary>
        /// <param name="assetid">nuget unique id of asset</param>
        /// <param name="symbol">out secuirty symbol of the asset</param>
        /// <param name="name">out name of the sceurity</param>
        /// <returns>true if sucessful</returns>
        public static bool GetSymbolAndName(int assetid, out string symbol, out string name)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);
            lock (codeMapLock)
            {
                name = GetSecurityName(assetid);
                symbol = GetSymbol(assetid);
                return (name != null && symbol != null);
            }

        }

        /// <summary>
        /// Obsolete Method to return both the code and name of a given asset id.  Deprecated method, please use GetSymbolAndName instead.
        /// </summary>
        /// <param name="assetid">nuget unique id of asset</param>
        /// <param name="code">out secuirty symbol of the asset</param>
        /// <param name="name">out name of the sceurity</param>
        /// <returns>true if sucessful</returns>
        [Obsolete("Use GetSymbolAndName instead - this method will be removed 2020-03-31")]
        public static bool GetCodeAndName(int assetid, out string code, out string name)
        {
            return GetSymbolAndName(assetid, out code, out name);
        }


        /// <summary>
        /// Returns the asset id for a specific symbol
        /// </summary>
        /// <param name="symbol">the symbol of a stock.  A symbol is a number of characters used to uniquely identify a stock, however symbols may not be unique over time.  AssetIDs are what the API uses to perform data access, so clients should use AssetIDs for any comparison.</param>
        /// <returns>Returns 0 if the symbol is unknown (see DBAvailable), or an integer (asset id) representing the unique ID of the stock.</returns>
        [Obsolete("Use the OperationResult variant of this call - this method will be removed 2020-03-31")]
        public static int GetAssetid(string symbol)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);
            lock (codeMapLock)
            {
                // Unknown symbols return 0, so 0 cannot be told apart from a real id of 0.
                if (symbolAssetid.ContainsKey(symbol))
                    return symbolAssetid[symbol];
                else
                    return 0;

            }


        }
        /// <summary>
        /// Returns asset ID of the security
        /// </summary>
        /// <param name="symbol">The symbol of the security</param>
        /// <param name="assetid">The asset id of the security - only valid if the function returns success.  If the method returns OperationResult.AccessDenied, your access is probably not licenesd for that Database.</param>
        /// <returns>Returns asset ID of the security</returns>
        public static OperationResult GetAssetid(string symbol, out int assetid)
        {
            assetid = 0;

            CheckAndRefreshAssetMapping(globalNgdbPath);
            lock (codeMapLock)
            {
                if (symbolAssetid.ContainsKey(symbol))
                    assetid =  symbolAssetid[symbol];

            
            }
            // A symbol missing from the map, or one mapped to an id of 0 or less, comes back as
            // AccessDenied with assetid 0.
            if (assetid > 0)
                return OperationResult.Success;
            return OperationResult.AccessDenied;
        }

        /// <summary>
        /// Gets a dictionary of all codes that can be mapped to valid sets of asset id's again the active databases
        /// </summary>
        /// <returns>mapping of codes to asset ids</returns>
        public static Dictionary<string, int> GetCodeAssetidDictionary()
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);

            lock (codeMapLock)
            {
                // This is the same live dictionary the reload clears, so callers that hold it can
                // see it emptied or replaced.
                return symbolAssetid;
            }
        }


        /// <summary>
        /// Internal method to return asset id to symbol dictionary
        /// </summary>
        static Dictionary<int,SymbolDatabase> AssetidToSymbolDatabase
        {
            get 
            {
                CheckAndRefreshAssetMapping(globalNgdbPath);

                lock (codeMapLock)
                    return assetidToSymbolDatabase;
            }
        }

        /// <summary>
        /// INTERNAL ONLY.
        /// </summary>
        [Obsolete("Please use AssetidToSymbolDatabase instead")]
        static Dictionary<int, SymbolDatabase> AssetidToCodeDatabase
        {
            get {return AssetidToSymbolDatabase;}
            }

        /// <summary>
        /// Returns an asset id and database combination for a given query
        /// </summary>
        /// <param name="symbol">The symbol in question</param>
        /// <returns>an assetid/database object (internal to the API)</returns>
        internal static AssetidDatabase GetAssetIdAndDatabase(string symbol)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);

            lock (codeMapLock)
            {
                if (symbolToAssetidDatabase.ContainsKey(symbol))
                    return symbolToAssetidDatabase[symbol];
                return null;
            }
        }

        /// <summary>
        /// Returns a Symbol/Database combinatino for a given query
        /// </summary>
        /// <param name="assetID">Asset ID of the security</param>
        /// <returns>a symbol and database object (internal to the API)</returns>
        private static SymbolDatabase GetSymbolAndDatabase(int assetID)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);

            lock (codeMapLock)
            {
                if (assetidToSymbolDatabase.ContainsKey(assetID))
                    return assetidToSymbolDatabase[assetID];
                return null;
            }
        }

        /// <summary>
        /// Returns a code/database combination for a given query (internal use to the API only)
        /// </summary>
        /// <param name="assetID">Asset ID of security</param>
        [Obsolete("Please use GetSymbolAndDatabase instead")]
        internal static SymbolDatabase GetCodeAndDatabase(int assetID)
        {
            return GetSymbolAndDatabase(assetID);
        }

        /// <summary>
        /// Get the symbol for a security that has a given asset id
        /// </summary>
        /// <param name="assetID">asset id</param>
        /// <returns>symbol of the security, or null if unknown</returns>
        public static string GetSymbol(int assetID)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);

            lock (codeMapLock)
            {
                if (assetidSymbol.ContainsKey(assetID))
                    return assetidSymbol[assetID];
                return null;
            }
        }

        /// <summary>
        /// internel method to return asset code of security
        /// </summary>
        /// <param name="assetID">asset ID of the security</param>
        /// <returns>symbol of the security</returns>
        [Obsolete("Please use GetSymbol instead")]
        public static string GetCode(int assetID)
        {
            return GetSymbol(assetID);
        }

        /// <summary>
        /// Checks to see if an asset id is a valid ticker for any of the active databases.
        /// </summary>
        /// <param name="assetID">asset id to check</param>
        /// <returns>true or false</returns>
        public static bool IsValidTicker(int assetID)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);

            lock (codeMapLock)
            {
                return assetidSymbol.ContainsKey(assetID);
            }
        }




        /// <summary>
        /// Gets the Security's Name from its Asset id
        /// </summary>
        /// <param name="assetID">The asset ID of the security.</param>
        /// <returns>Name of the Security as a string</returns>
        public static string GetSecurityName(int assetID)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);

            lock (codeMapLock)
            {
                if (assetidToSecurityName.ContainsKey(assetID))
                    return assetidToSecurityName[assetID];
                return null;
            }
        }

        /// <summary>
        /// Gets the Security's Name from its symbol
        /// </summary>
        /// <param name="symbol">The symbol or ticker of the security</param>
        /// <returns>Name of the Security as a string</returns>
        public static string GetSecurityName(string symbol)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);
            lock (codeMapLock)
            {
                // This calls GetSecurityName while still holding codeMapLock. That works because
                // Monitor locks are re-entrant on the same thread.
                if (symbolToAssetidDatabase.ContainsKey(symbol))
                    return GetSecurityName(symbolToAssetidDatabase[symbol].AssetID);
            }
            return null;
        }

        /// <summary>
        /// Gets the Security's Name from its symbol
        /// </summary>
        /// <param name="symbol">The symbol or ticker of the security</param>
        /// <returns>Shortenned name of the Security as a string</returns>
        public static string GetSecurityNameShort(string symbol)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);

            lock (codeMapLock)
            {
                if (symbolToAssetidDatabase.ContainsKey(symbol))
                    return GetSecurityNameShort(symbolToAssetidDatabase[symbol].AssetID);
            }
            return null;
        }
        /// <summary>
        /// Gets the Security's short-version of its name from its Asset id
        /// </summary>
        /// <param name="assetID">The asset ID of the security.</param>
        /// <returns>shortened name of the Security as a string</returns>
        public static string GetSecurityNameShort(int assetID)
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);
            lock (codeMapLock)
            {
                if (assetidToSecurityNameShort.ContainsKey(assetID))
                    return assetidToSecurityNameShort[assetID];
                return null;
            }
        }


        /// <summary>
        /// Initializes a database for a given database (used by all constructors)
        /// </summary>
        /// <param name="ngdbPath">Path to ngdbdatabases</param>
        /// <param name="dbname">Name of the database to use</param>
        /// <param name="db">database to load</param>
        private static void LoadDB(string ngdbPath, Database dbname, ref DBBase db)
        {
            string price_dbname = Path.Combine(ngdbPath, "core_" + dbname.ToString() + ".ngdb");
            string bin = "";

            try
            {
                // When the cobra files are missing, the bin subfolder is used for both the price_
                // check and the core_ path, and DBBase is then opened on that bin path.
                bool cobraFormatFound = cobraDatabaseExists(ngdbPath, dbname);
                if (cobraFormatFound == false)
                {
                    cobraFormatFound = File.Exists(Path.Combine(ngdbPath, "bin\\price_" + dbname.ToString() + ".ngdb"));
                    price_dbname = Path.Combine(ngdbPath, "bin\\core_" + dbname.ToString() + ".ngdb");
                    bin = @"bin\";
                }

                if (File.Exists(price_dbname) && cobraFormatFound)
                {
                    //this is the point where we trigger cobra
                    db = new DBBase(ngdbPath + bin, dbname);

                    // The next edition is the newest exchange update time found for this database
                    // in Editions, or MinValue if there is none.
                    db.NextEdition = GetLastEdition(dbname.ToString());   //recall editions are sequential


                }
                else
                {
                    if (OnError != null)
                    {
                        string mess = "Optional " + dbname.ToString().ToUpper() + " Database could not be found! (Continuing)";
                        AppendToAPILog(mess, true);
                        OnError(mess);
                    }
                }
            }
            catch(Exception exc)
            {
                AppendToAPILog(String.Format("Exception processing {0} path ='{1}' \r\n {2}", dbname, ngdbPath,exc.Message), true);
            }


        }



        private static void CloseDatabases()
        {
            foreach (Database db in Enum.GetValues(typeof(Database)))
            {
                if (dbList.ContainsKey(db))
                {
                    // Entries are set to null rather than removed, so ContainsKey stays true until
                    // the list is cleared.
                    if (dbList[db] != null)
                    {
                        dbList[db].Close();
                        dbList[db] = null;
                    }
                }

            }
        }

        /// <summary>
        /// Returns a list of preconfigured watchlist objects
        /// </summary>
        internal static List<RecWatchlist> GetPreDefinedWatchlists()
        {
            CheckAndRefreshAssetMapping(globalNgdbPath);

            // plastupdate is used as a bit mask. Only predefined lists whose pcode shares at least
            // one set bit with it are returned; for example, mask 6 matches pcode 2 but not pcode
            // 1.
            int plastupdate = (int)NgRegUtils.readRegValue(Registry.CurrentUser, NduApiGlobals.NduRegistryHive, "plastupdate", 0);
            string query = string.Format("SELECT description,navid,clientdbs FROM predefinedwatchlists WHERE recordstatus=1 AND pcode & {0} > 0 ORDER BY description;", plastupdate);

            List<RecWatchlist> watchlists = new List<RecWatchlist>();
            NGTable ta = new NGTable(dbCoreCon, query);
            while (ta.EOF == false)
            {
                // The clientdbs text is parsed case-insensitively into the Database enum. A value
                // that matches no member throws out of this method.
                watchlists.Add(new RecWatchlist(ta.FieldAsString(0), ta.FieldAsInteger(1), (Database)Enum.Parse(typeof(Database), ta.FieldAsString(2), true)));
                ta.Next();
            }
            ta.Close();

            return watchlists;
        }

        /// <summary>
        /// Collection of most recent information about a given asset
        /// This method is deprecated.  Please use GetAssetInfoEx instead which includes country code, exchange, industry information.
        /// The GetAssetTypeCollection function should be used for detailed security type information
        /// </summary>
        /// <param name="symbol">The symbol for the security</param>
        /// <returns>AssetInfo class with general current (as of last closing date) asset about asset.  Includes financial information such as dividend, dividend, shares on issue, as well as techical indicators like price highest low over past 1 year.  Or NULL if unsuccessful</returns>
        public static AssetInfo GetAssetInfo(string symbol)
        {
            // Symbol overloads resolve the database through the asset map and return null for
            // unknown symbols, before any database is touched.
            AssetidDatabase adb = GetAssetIdAndDatabase(symbol);
            if (adb == null)
                return null;
            return GetDBBaseFor(adb.Db)?.GetAssetInfo(adb.AssetID);
        }

        /// <summary>
        /// Collection of most recent information about a given asset
        /// This method is deprecated.  Please use GetAssetInfoEx instead which includes country code, exchange, industry information.
        /// The GetAssetTypeCollection function should be used for detailed security type information
        /// </summary>
        /// <param name="assetid">The asset id number</param>
        /// <returns>AssetInfo class with general current (as of last closing date) asset about asset.  Includes financial information such as dividend, dividend, shares on issue, as well as techical indicators like price highest low over past 1 year.  Or NULL if unsuccessful</returns>
        public static AssetInfo GetAssetInfo(int assetid)
        {
            SymbolDatabase sdb = GetSymbolAndDatabase(assetid);
            if (sdb == null)
                return null;
            return GetDBBaseFor(sdb.Db)?.GetAssetInfo(assetid);
        }

        /// <summary>
        /// Collection of most recent information about a given asset, including world financial industry and country information
        /// </summary>
        /// <param name="symbol">The symbol for the security</param>
        /// <returns>AssetInfo class with general current (as of last closing date) asset about asset.  Includes financial information such as dividend, dividend, shares on issue, as well as techical indicators like price highest low over past 1 year.  Or NULL if unsuccessful</returns>
        public static AssetInfoEx GetAssetInfoEx(string symbol)
        {
            AssetidDatabase adb = GetAssetIdAndDatabase(symbol);
            if (adb == null)
                return null;
            return GetAssetInfoEx(adb.AssetID, adb.Db);
        }

        /// <summary>
        /// Collection of most recent information about a given asset, including world financial industry and country information
        /// </summary>
        /// <param name="assetid">The asset id number</param>
        /// <returns>AssetInfo class with general current (as of last closing date) asset about asset.  Includes financial information such as dividend, dividend, shares on issue, as well as techical indicators like price highest low over past 1 year.  Or NULL if unsuccessful</returns>
        public static AssetInfoEx GetAssetInfoEx(int assetid)
        {
            SymbolDatabase sdb = GetSymbolAndDatabase(assetid);
            if (sdb == null)
                return null;
            return GetAssetInfoEx(assetid, sdb.Db);
        }

        /// <summary>
        /// Returns informtion about a securities asset type (can be equity, cash, preference shares or equity option)
        /// </summary>
        /// <param name="assetID">Asset ID of the security</param>
        /// <returns>An AssetTypeCollection class object that contains indication whether the item is equity, preference share, cash or equity option, as well as an indication in the power of 10 of the unit the price is in.</returns>
        public static AssetTypeCollection GetAssetTypeCollection(int assetID)
        {
            SymbolDatabase sdb = GetSymbolAndDatabase(assetID);
            if (sdb == null)
                return null;
            return GetDBBaseFor(sdb.Db)?.GetAssetTypeCollection(assetID);
        }

        /// <summary>
        /// Returns informtion about a securities asset type (can be equity, cash, preference shares or equity option)
        /// </summary>
        /// <param name="symbol">Symbol for the security</param>
        /// <returns>An AssetTypeCollection class object that contains indication whether the item is equity, preference share, cash or equity option, as well as an indication in the power of 10 of the unit the price is in.</returns>
        public static AssetTypeCollection GetAssetTypeCollection(string symbol)
        {
            // This reads symbolToAssetidDatabase without CheckAndRefreshAssetMapping or
            // codeMapLock. An unknown symbol maps to asset id -1, which then yields null unless -1
            // is mapped.
            if (symbolToAssetidDatabase.ContainsKey(symbol) == false)
                return GetAssetTypeCollection(-1);
            return GetAssetTypeCollection(symbolToAssetidDatabase[symbol].AssetID);
        }
    }
}
