/*
 * Answers per-asset questions by routing each request to the database that holds the asset. A
 * symbol or asset id is resolved to a Database through GetAssetIdAndDatabase or
 * GetSymbolAndDatabase, GetDBBaseFor turns that into the DBBase that serves it, and the call is
 * forwarded with the resolved asset id. When either lookup fails, callers get a neutral value such
 * as an empty string, an empty list, "Unknown" or OperationResult.AccessDenied rather than an
 * exception. Update times come from file write times under globalNgdbPath, and watchlists are
 * loaded from files in WatchlistPath. Chart, padding and adjustment settings are static fields
 * shared by every caller in the process, and two methods record details in the
 * ndu_integrations.ngdb file when it exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EllaRel.WatchListLibrary;
using System.Diagnostics;
using System.IO;
using Alvolix.Utils;
using Nis.Data;
using System.Reflection;
using System.Data.Common;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// API is a static class for accessing the NDU database.  It has three responsibilities:
    /// 
    /// 1) to connect to the database and interpret all of the returned information correctly - without any loss of information.
    /// 
    /// 2) to emit events through the OnConnected() and OnError() events to propogate the connection information back to the GUI.
    /// 
    /// 3) act as a router between the application and the correct underlying database.  All ORM needs are handled by the application,
    /// but this database presents a challenge because we are supporting the independent theoretical databases (equities.cobra1, for example)
    /// in one GUI.  The ORM stuff may in fact be a waste of time in this application but hindsight is from 20/20.
    /// 
    /// </summary>
    public static partial class Api
    {
        /// <summary>
        /// Static events, so a handler stays attached for the life of the process until it is
        /// removed with -=, and every subscriber sees every notice.
        /// </summary>
        public static event ApiConnected OnConnected;
        public static event ApiError OnError;

        /// <summary>
        /// Pure pass-through kept for older callers; it behaves exactly like
        /// GetCorrespondingIndustryIndex, including its null and empty-string results.
        /// </summary>
        [Obsolete("GetCurrentIndustryIndexSymbol has been renamed to GetCorrespondingIndustryIndex")]
        public static string GetCurrentIndustryIndexSymbol(string symbol, string indexfamilycode, int level, string indexpricetypestring)
        {
            
            return GetCorrespondingIndustryIndex(symbol, indexfamilycode, level, indexpricetypestring);
        }

        /// <summary>
        /// Finds the industry index that matches the symbol's industry at the given level within
        /// one index family. It reads the symbol's full classification code, cuts it down to the
        /// requested level, picks the database that holds the family's index data, and asks that
        /// database's DBBase for the matching index symbol.
        /// </summary>
        public static string GetCorrespondingIndustryIndex(string symbol, string indexfamilycode, int level, string indexpricetypestring)
        {
            // An unroutable symbol returns null. This differs from the empty string returned
            // further down when the classification or the index database is missing, so callers
            // should check for both.
            if (GetAssetIdAndDatabase(symbol) == null)
            {
                return null;
            }

            // idx is never assigned after this, so every early return that uses it returns an
            // empty string.
            string idx = "";
            // The scheme is fixed here, so the classification read below and the truncation both
            // follow GICS.
            ClassificationScheme scheme = ClassificationScheme.GICS;
            int assetid = 0;
            string idc = "";
            
            // Reads the full classification id from the symbol's own database. An empty result
            // here also covers a symbol whose database cannot be found.
            idc = GetClassification(symbol, scheme, ClassificationResult.ClassificationId);
            // Both values are treated as no classification, and the method returns an empty string
            // without looking up any index.
            if (idc == "" || idc == "n/a")
            {
                return idx;
            }

            // ifc is the family number passed to CorrespondingIndustryIndex. assetid is used only
            // to find which database holds that family, through GetSymbolAndDatabase. For an
            // unrecognised family code, both stay 0.
            int ifc = 0;
            // Family codes are compared exactly and case-sensitively, so "$spx" or "SPX" match no
            // branch.
            if (indexfamilycode == "$SPX")
            {
                ifc = 1;
                // S&P500
                assetid = 392;
            }
            else if (indexfamilycode == "$SP1500")
            {
                ifc = 2;
                // S&P Composite 1500
                assetid = 202563;
            }
            else if (indexfamilycode == "$XJO" || indexfamilycode == "$XJO.au")
            {
                // The plain code and the ".au" form both select the same family.
                ifc = 3;
                // S&P/ASX 200
                assetid = 14702;


            }
            else if (indexfamilycode == "$XKO" || indexfamilycode == "$XKO.au")
            {
                // The plain code and the ".au" form both select the same family.
                ifc = 4;
                // S&P/ASX All Ordinaries
                assetid = 14706;
            }

            // Any price type string outside the four spellings below leaves pt at 1.
            int pt = 1; // price
            // These are exact, case-sensitive matches. For example, "TOTAL RETURN" or "tr" fall
            // through and are looked up as price indices.
            if (indexpricetypestring == "TR" ||
                indexpricetypestring == "Total Return" ||
                indexpricetypestring == "total return" ||
                indexpricetypestring == "Total return")
            {
                pt = 2; // total return
            }

            // The truncation keeps the first 2 × level digits and zero-fills the rest to eight.
            // Any other level, such as 4, leaves the full code unchanged. The code must be at
            // least eight characters long, or Remove throws ArgumentOutOfRangeException.
            if (scheme == ClassificationScheme.GICS)
            {
                if (level == 3)
                {
                    // Keeps six digits. For example, "45102010" becomes "45102000".
                    idc = idc.Remove(6, 2).Insert(6, "00");
                }
                else if (level == 2)
                {
                    // Keeps four digits. For example, "45102010" becomes "45100000".
                    idc = idc.Remove(4, 4).Insert(4, "0000");
                }
                else if (level == 1)
                {
                    // Keeps two digits. For example, "45102010" becomes "45000000".
                    idc = idc.Remove(2, 6).Insert(2, "000000");
                }
            }
            else if (scheme == ClassificationScheme.TRBC)
            {
                // The same rule for a ten-digit code: it keeps the first 2 × level digits and
                // zero-fills to ten, and level 5 stays unchanged. For example, level 3 turns
                // "5020101010" into "5020100000".
                if (level == 4)
                {
                    idc = idc.Remove(8, 2).Insert(8, "00");
                }
                else if (level == 3)
                {
                    idc = idc.Remove(6, 4).Insert(6, "0000");
                }
                else if (level == 2)
                {
                    idc = idc.Remove(4, 6).Insert(4, "000000");
                }
                else if (level == 1)
                {
                    idc = idc.Remove(2, 8).Insert(2, "00000000");
                }

            }
            // look for the database using the assetid we know
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            // The family's index asset has no database mapping, which includes the assetid of 0
            // left by an unrecognised family code, so the result is an empty string.
            if (sd == null)
            {
                return idx;
            }
            // The lookup is based on the index's database, not the symbol's, because the index
            // data may live in a different database from the stock.
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                // This case returns null rather than the empty string used just above.
                return null;
            }
            // The final lookup combines the family number, the level, the scheme, the truncated
            // code and the price type in the index's database.
            return dbbbase.CorrespondingIndustryIndex(ifc, level, scheme, idc, pt);
        }

        private static void WriteToEventLog(string message, EventLogEntryType etype)
        {
        }

        /// <summary>
        /// Shorthand for callers that only log informational messages; it forwards with
        /// EventLogEntryType.Information.
        /// </summary>
        private static void WriteToEventLog(string message)
        {
            WriteToEventLog(message, EventLogEntryType.Information);
        }


        private static void WriteToVerboseEventLog(string message)
        {
        }

        /// <summary>
        /// Returns the assets that belong to the given database, in the order the DBBase lists
        /// them. On any failure it returns an empty or partial list rather than throwing.
        /// </summary>
        [Obsolete("This function will remain active for the forseeable future but it is recommended that Watchlists be used for retrieval of Asset information")]
        public static List<AssetInfo> GetAssetList(Database db)
        {
            List<AssetInfo> lai = new List<AssetInfo>();
            try
            {

                // A database with no DBBase gives an empty list, not null.
                DBBase dbbase = GetDBBaseFor(db);
                if (dbbase == null)
                {
                    return lai;
                }

                List<AssetInfo> ai_list = dbbase.GetAssetList();

                // a bit complicated.  We read from all databases but only return those for which this database is correct

                foreach (AssetInfo ai in ai_list)
                {
                    // Each asset is routed back through the asset-id map. Only assets that map to
                    // the requested db are kept, and assets with no mapping at all are dropped.
                    SymbolDatabase sd = GetSymbolAndDatabase(ai.AssetID);
                    if (sd != null)
                    { 
                        if (sd.Db == db)
                        {
                            lai.Add(ai);
                        }
                    }
                }
            }catch (Exception x)
            {
                // The exception is logged and swallowed. Assets added before the failure stay in
                // the returned list, so the result can be partial.
                AppendToAPILog("GetAssetList exception: " + x.ToString(), true);
            }
            return lai;
        }

        /// <summary>
        /// Returns the newest last-write time among the asset's database price file, dilutions file
        /// and core ngdb file. DateTime.MinValue is the sentinel for an unknown asset or for no
        /// files at all.
        /// </summary>
        public static DateTime GetLastPriceUpdateTime(int assetid)
        {
            DateTime now = DateTime.MinValue;

            // An unknown asset id skips every file check and returns DateTime.MinValue, so callers
            // should compare the result against MinValue.
            if (AssetidToSymbolDatabase.ContainsKey(assetid))
            {
                Database db = AssetidToSymbolDatabase[assetid].Db;

                // check the price data cobra file        
                string filepath = Path.Combine(globalNgdbPath, db.ToString() + ".price.data.cobra");
                DateTime filetime = DateTime.MinValue;

                // Each file is named from the Database value's ToString text plus a fixed suffix,
                // and a missing file is skipped. File.GetLastWriteTime reports local time.
                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }

                // check the dilution cobra file        
                filepath = Path.Combine(globalNgdbPath, db.ToString() + ".dilutions.data.cobra");

                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }

                // check the ngdb too
                filepath = Path.Combine(globalNgdbPath, "core_" + db.ToString() + ".ngdb");

                // The result is the newest of the three. For example, with the price file written
                // at 10:00, the dilutions file at 11:30 and the core file at 09:00, the method
                // returns 11:30.
                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }
            }
            return now;
        }

        /// <summary>
        /// Applies the same three-file check to every database key in dbList and returns the newest
        /// time across all of them. The file system is read again on each get, and an empty dbList
        /// gives DateTime.MinValue.
        /// </summary>
        public static DateTime LastDatabaseUpdateTime
        {
            get {

                DateTime now = DateTime.MinValue;
                // The newest time is kept across iterations, so a single recently written file in
                // any database sets the result.
                foreach (var item in dbList)
                {
                    // check the price data cobra file        
                    string filepath = Path.Combine(globalNgdbPath, item.Key.ToString() + ".price.data.cobra");
                    DateTime filetime = DateTime.MinValue;

                    if (File.Exists(filepath))
                    {
                        filetime = File.GetLastWriteTime(filepath);
                        if (filetime > now)
                        {
                            now = filetime;
                        }
                    }

                    // check the dilution cobra file        
                    filepath = Path.Combine(globalNgdbPath, item.Key.ToString() + ".dilutions.data.cobra");

                    if (File.Exists(filepath))
                    {
                        filetime = File.GetLastWriteTime(filepath);
                        if (filetime > now)
                        {
                            now = filetime;
                        }
                    }

                    // check the ngdb too
                    filepath = Path.Combine(globalNgdbPath, "core_" + item.Key.ToString() + ".ngdb");

                    if (File.Exists(filepath))
                    {
                        filetime = File.GetLastWriteTime(filepath);
                        if (filetime > now)
                        {
                            now = filetime;
                        }
                    }
                }
                return now;     
            }
        }

        /// <summary>
        /// Uses the caller's database name as given, without checking it against dbList, to build
        /// the three file names, and returns the newest write time. It returns DateTime.MinValue
        /// when none of the files exists.
        /// </summary>
        public static DateTime GetLastDatabaseUpdateTime(string database)
        {
            DateTime now = DateTime.MinValue;
                    // check the price data cobra file        
                    string filepath = Path.Combine(globalNgdbPath, database + ".price.data.cobra");
                    DateTime filetime = DateTime.MinValue;

                    if (File.Exists(filepath))
                    {
                        filetime = File.GetLastWriteTime(filepath);
                        if (filetime > now)
                        {
                            now = filetime;
                        }
                    }

                    // check the dilution cobra file        
                    filepath = Path.Combine(globalNgdbPath, database + ".dilutions.data.cobra");

                    if (File.Exists(filepath))
                    {
                        filetime = File.GetLastWriteTime(filepath);
                        if (filetime > now)
                        {
                            now = filetime;
                        }
                    }

                    // check the ngdb too
                    filepath = Path.Combine(globalNgdbPath, "core_" + database + ".ngdb");

                    if (File.Exists(filepath))
                    {
                        filetime = File.GetLastWriteTime(filepath);
                        if (filetime > now)
                        {
                            now = filetime;
                        }
                    }
            return now;
        }

            //
            // returns the last time the current price cobra file was updated.  Incremental updates update the last write time (so much for better data)
            //
        public static DateTime GetLastPriceUpdateTime(string symbol)
        {
            // The symbol overload reads symbolToAssetidDatabase directly to find the database,
            // then checks the same three files as the asset-id version. An unknown symbol gives
            // DateTime.MinValue.
            DateTime now = DateTime.MinValue;

            if (symbolToAssetidDatabase.ContainsKey(symbol))
            {
                Database db = symbolToAssetidDatabase[symbol].Db;

                // check the price data cobra file        
                string filepath = Path.Combine(globalNgdbPath, db.ToString() + ".price.data.cobra");
                DateTime filetime = DateTime.MinValue;

                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }

                // check the dilution cobra file        
                filepath = Path.Combine(globalNgdbPath, db.ToString() + ".dilutions.data.cobra");

                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }

                // check the ngdb too
                filepath = Path.Combine(globalNgdbPath, "core_" + db.ToString() + ".ngdb");

                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }
            }
            return now;
        }


        //
        // returns the last time the dilution cobra file was updated.  Incremental updates update the last write time (so much for better data)
        //
        [Obsolete("Use GetLastPriceUpdateTime instead.  This function will be removed 2020-03-31 ")]
        public static DateTime GetLastDilutionTime(string symbol)
        {
            // Only the dilutions file and the core ngdb file are consulted here, not the price
            // file. For the same symbol, the result can therefore be earlier than the one from
            // GetLastPriceUpdateTime.
            DateTime now = DateTime.MinValue;

            if (symbolToAssetidDatabase.ContainsKey(symbol))
            {
                Database db = symbolToAssetidDatabase[symbol].Db;

                // check the dilution cobra file        
                string filepath = Path.Combine(globalNgdbPath, db.ToString() + ".dilutions.data.cobra");
                DateTime filetime = DateTime.MinValue;

                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }

                // check the dilution cobra file        
                filepath = Path.Combine(globalNgdbPath, db.ToString() + ".dilutions.data.cobra");

                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }

                // check the ngdb too
                filepath = Path.Combine(globalNgdbPath, "core_" + db.ToString() + ".ngdb");

                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }
            }
            return now;
        }

        [Obsolete("This function will be removed 2020-03-31")]
        public static DateTime GetLastICHTime(string symbol)
        {
            // Takes the newest write time of the ich, price and core ngdb files for the symbol's
            // database. An unknown symbol gives DateTime.MinValue.
            DateTime now = DateTime.MinValue;

            if (symbolToAssetidDatabase.ContainsKey(symbol))
            {
                Database db = symbolToAssetidDatabase[symbol].Db;

                // check the ich cobra file        
                string filepath = Path.Combine(globalNgdbPath, db.ToString() + ".ich.data.cobra");
                DateTime filetime = DateTime.MinValue;

                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }

                // check the price file too
                filepath = Path.Combine(globalNgdbPath, db.ToString() + ".price.data.cobra");
                
                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }

                // check the ngdb too
                filepath = Path.Combine(globalNgdbPath, "core_" + db.ToString() + ".ngdb");

                if (File.Exists(filepath))
                {
                    filetime = File.GetLastWriteTime(filepath);
                    if (filetime > now)
                    {
                        now = filetime;
                    }
                }
            }
            return now;
        }

        /// <summary>
        /// A plain static field with no validation. A value set here is shared by every caller in
        /// the process until it is set again.
        /// </summary>
        public static WeeklyChartType WeeklyChartData
        {
            set
            {
                weeklyChartData = value;
            }
            get
            {
                return weeklyChartData;
            }
        }

        /// <summary>
        /// A plain static field with no validation, shared process-wide like WeeklyChartData.
        /// </summary>
        public static MonthlyChartType MonthlyChartData
        {
            set
            {
                monthlyChartData = value;
            }
            get
            {
                return monthlyChartData;
            }
        }

        /// <summary>
        /// PaddingSetting and the obsolete SetPaddingType read and write the same globalPaddingType
        /// field, so a value set through either one is seen by both.
        /// </summary>
        public static PaddingType PaddingSetting
        {
            set
            {
                globalPaddingType = value;
            }
            get
            {
                return globalPaddingType;
            }
        }

        /// <summary>
        /// This is an alias of PaddingSetting that uses the same backing field.
        /// </summary>
        [Obsolete("Use PaddingSetting property instead")]
        public static PaddingType SetPaddingType
        {
            set
            {
                globalPaddingType = value;
            }
            get
            {
                return globalPaddingType;
            }
        }

        /// <summary>
        /// StockPriceVolumeAdjustmentSetting and the obsolete SetAdjustmentType share
        /// globalAdjustmentType, so the two never disagree.
        /// </summary>
        public static AdjustmentType StockPriceVolumeAdjustmentSetting
        {
            set
            {
                globalAdjustmentType = value;
            }
            get
            {
                return globalAdjustmentType;
            }
        }

        /// <summary>
        /// This is an alias of StockPriceVolumeAdjustmentSetting that uses the same backing field.
        /// </summary>
        [Obsolete("Use StockPriceVolumeAdjustmentSetting property instead")]
        public static AdjustmentType SetAdjustmentType
        {
            set
            {
                globalAdjustmentType = value;
            }
            get
            {
                return globalAdjustmentType;
            }
        }

        /// <summary>
        /// True once dbList holds at least one entry. The watchlist methods check this first and
        /// report DatabaseNotAvailable when it is false.
        /// </summary>
        public static bool DatabasesOpenedOK
        {
            get
            {
                // if there are no databases then there is an error
                return dbList.Count > 0;
            }
        }

        /// <summary>
        /// Loads every watchlist file in WatchlistPath. The out list is created first, so it is
        /// never null, even on an early return.
        /// </summary>
        public static OperationResult GetAllWatchlists(out List<Watchlist> watchlists)
        {
            watchlists = new List<Watchlist>();

            // With no databases open, the method returns at once with an empty list.
            if (!DatabasesOpenedOK)
            {
                return OperationResult.DatabaseNotAvailable;
            }

            // A missing watchlist folder is reported as DatabaseCorruption, and the list stays
            // empty.
            if (!Directory.Exists(WatchlistPath))
            {
                return OperationResult.DatabaseCorruption;
            }
            // create the watchlist directory if it doesn't already exist prior to searching
            DirectoryInfo di = new DirectoryInfo(WatchlistPath);
            if (!di.Exists)
            {
                di.Create();
            }

            // In .NET search patterns, "?" matches zero or one character, so this picks up ".wl"
            // and ".wl" followed by one more character.
            FileInfo[] files = di.GetFiles("*.wl?");

            bool anyErrors = false;
            foreach (FileInfo fi in files)
            {
                try
                {
                    // Files whose full path ends in "wlh" are skipped and never loaded as
                    // watchlists.
                    if (!fi.FullName.EndsWith("wlh"))
                    {
                        Watchlist wl = new Watchlist(fi.FullName);
                        // A file that loads but reports Found as false is dropped silently and
                        // does not count as an error.
                        if (wl.Found)
                        {
                            watchlists.Add(wl);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A file that throws is logged and skipped, and the loop goes on with the
                    // remaining files.
                    WriteToEventLog("Exception loading watchlists");
                    WriteToEventLog(ex.ToString());
                    anyErrors = true;
                }
            }

            // Warning means the list holds every file that did load. Callers that need all the
            // watchlists must treat it as partial.
            if (anyErrors)
            {
                return OperationResult.Warning;
            }

            return OperationResult.Success;            
        }

        /// <summary>
        /// Same flow and return codes as the Watchlist overload, but it builds objects of the older
        /// WatchList class.
        /// </summary>
        [Obsolete("Use class Watchlist instead of WatchList")]
        public static OperationResult GetAllWatchlists(out List<WatchList> watchlists)
        {
            watchlists = new List<WatchList>();

            if (!DatabasesOpenedOK)
            {
                return OperationResult.DatabaseNotAvailable;
            }

            if (!Directory.Exists(WatchlistPath))
            {
                return OperationResult.DatabaseCorruption;
            }
            // create the watchlist directory if it doesn't already exist prior to searching
            DirectoryInfo di = new DirectoryInfo(WatchlistPath);
            if (!di.Exists)
            {
                di.Create();
            }

            FileInfo[] files = di.GetFiles("*.wl?");

            bool anyErrors = false;
            foreach (FileInfo fi in files)
            {
                try
                {
                    if (!fi.FullName.EndsWith("wlh"))
                    { 
                        WatchList wl = new WatchList(fi.FullName);
                        if (wl.Found)
                        {
                            watchlists.Add(wl);
                        }
                    }

                }
                catch (Exception ex)
                {
                    WriteToEventLog("Exception loading watchlists");
                    WriteToEventLog(ex.ToString());
                    anyErrors = true;
                }
            }

            if (anyErrors)
            {
                return OperationResult.Warning;
            }

            return OperationResult.Success;            
        }

        /// <summary>
        /// Loads the watchlist whose file name matches watchlistName and hands it back through the
        /// out parameter, with the result code describing what happened.
        /// </summary>
        public static OperationResult GetWatchlist(string watchlistName, out Watchlist watchlist)
        {
            // The out value starts as null and stays null on every path that finds nothing.
            watchlist = null;

            if (!DatabasesOpenedOK)
            {
                return OperationResult.DatabaseNotAvailable;
            }

            if (!Directory.Exists(WatchlistPath))
            {
                return OperationResult.DatabaseCorruption;
            }
            // create the watchlist directory if it doesn't already exist prior to searching
            DirectoryInfo di = new DirectoryInfo(WatchlistPath);
            if (!di.Exists)
            {
                di.Create();
            }

            // The name is placed directly in the search pattern, so it selects files named
            // watchlistName with a ".wl" extension of at most one more character.
            FileInfo[] files = di.GetFiles(watchlistName + ".wl?");

            bool anyErrors = false;
            // When no file matches, the loop body never runs and the method returns Success with
            // watchlist still null, so callers must check for null as well as the result code.
            foreach (FileInfo fi in files)
            {
                try
                {
                    if (!fi.FullName.EndsWith("wlh"))
                    {
                        Watchlist wl = new Watchlist(fi.FullName);
                        // A matching file whose Found is false ends the search at once with
                        // WatchlistDoesNotExist. When several files match and load, the last one
                        // loaded is the one returned.
                        if (wl.Found)
                        {
                            watchlist = wl;
                        }
                        else
                        {
                            // this seems like a needless condition but this code is re-used
                            // several times in Api and it returns success even if not found
                            // so if you want notfound you have to trap for it.
                            return OperationResult.WatchlistDoesNotExist;
                        }
                    }

                }
                catch (Exception ex)
                {
                    WriteToEventLog("Exception loading watchlists");
                    WriteToEventLog(ex.ToString());
                    anyErrors = true;
                }
            }

            // One failed file turns the whole result into ErrorAccessingItem, even if another file
            // already set watchlist.
            if (anyErrors)
            {
                return OperationResult.ErrorAccessingItem;
            }   

            return OperationResult.Success;            
        }


        /// <summary>
        /// Routes by asset id: it resolves the database, fetches its DBBase and forwards the id. It
        /// returns an empty string when either step fails, so an empty result can mean an
        /// unroutable asset as well as no summary.
        /// </summary>
        public static string GetBusinessSummary(int assetID)
        {
            SymbolDatabase sd = GetSymbolAndDatabase(assetID);
            if (sd == null)
            {
                return "";
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return "";
            }
            return dbbbase.GetBusinessSummary(assetID);
        }

        /// <summary>
        /// Routes by symbol: GetAssetIdAndDatabase supplies both the database and the asset id
        /// passed to the DBBase.
        /// </summary>
        public static string GetBusinessSummary(string symbol)
        {
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return "";
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return "";
            }
            return dbbbase.GetBusinessSummary(ad.AssetID);         
        }

        /// <summary>
        /// Same routing as GetBusinessSummary(int), with an empty string when the asset cannot be
        /// routed.
        /// </summary>
        public static string GetFinancialSummary(int assetID)
        {
            SymbolDatabase sd = GetSymbolAndDatabase(assetID);
            if (sd == null)
            {
                return "";
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return "";
            }
            return dbbbase.GetFinancialSummary(assetID);
        }

        /// <summary>
        /// Same routing as GetBusinessSummary(string), forwarding the resolved asset id.
        /// </summary>
        public static string GetFinancialSummary(string symbol)
        {
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return "";
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return "";
            }
            return dbbbase.GetFinancialSummary(ad.AssetID);
        }

        /// <summary>
        /// Returns the date as a string from the DBBase. An empty string when routing fails must be
        /// handled before any date parsing.
        /// </summary>
        public static string GetBusinessSummaryLastUpdate(int assetID)
        {
            // contains the data in the dd-MMM-yyyy format (an important assumption)
            SymbolDatabase sd = GetSymbolAndDatabase(assetID);
            if (sd == null)
            {
                return "";
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return "";
            }
            return dbbbase.GetBusinessSummaryLastUpdate(assetID);
        }

        /// <summary>
        /// Symbol form of the same lookup, with the same empty-string result when routing fails.
        /// </summary>
        public static string GetBusinessSummaryLastUpdate(string symbol)
        {
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return "";
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return "";
            }
            return dbbbase.GetBusinessSummaryLastUpdate(ad.AssetID);
        }

        /// <summary>
        /// Returns the classification for the requested scheme and result kind.
        /// GetCorrespondingIndustryIndex relies on the empty-string result for an unroutable
        /// symbol.
        /// </summary>
        public static string GetClassification(string symbol, ClassificationScheme cs, ClassificationResult res)
        {
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return "";
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return "";
            }
            return dbbbase.GetClassification(ad.AssetID, cs, res);
        }

        /// <summary>
        /// Like GetClassification, but the level is passed to the DBBase, which works out that
        /// level itself.
        /// </summary>
        public static string GetClassificationAtLevel(string symbol, ClassificationScheme cs, ClassificationResult res, int level)
        {
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return "";
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return "";
            }
            return dbbbase.GetClassificationAtLevel(ad.AssetID, cs, res, level);
        }

        /// <summary>
        /// Builds the parameter through the command's own provider, so it matches whatever
        /// connection type the command uses. Values are bound rather than written into the SQL
        /// text.
        /// </summary>
        private static void AddParameter(DbCommand command, string name, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }
        
        /// <summary>
        /// Keeps a per-executable row in table u2 of ndu_integrations.ngdb, counting runs and
        /// recording the latest day. It does nothing when that file is missing, and it swallows
        /// every error so that it never affects its caller.
        /// </summary>
        private static void LU()
        {
            try
            { 
                string p = Process.GetCurrentProcess().MainModule.FileName;
                // fp is the executable's full path, with any trailing separator trimmed and
                // lower-cased. The same executable therefore maps to one key even if the path's
                // letter case changes.
                string fp = Path.GetFullPath(p).TrimEnd(Path.DirectorySeparatorChar).ToLower();
                string fn = Path.GetFileName(p).ToLower();
                // The path is built by concatenation, so globalNgdbPath must already end with a
                // directory separator for the file to be found.
                string dbpath = globalNgdbPath + "ndu_integrations.ngdb";
                string conn_string = "Data Source=" + dbpath + ";version=3";
                bool exists = File.Exists(dbpath);
                if (!exists)
                {
                    return;
                }
                NisDBConnection dbConn = new NisDBConnection(conn_string);
                dbConn.Open();
                if (dbConn != null)
                {
                    // The day is stored as an OLE Automation date cast to float. It is formatted
                    // with the invariant culture so the decimal separator is always '.', whatever
                    // the machine's locale.
                    float today = (float)DateTime.Now.ToOADate();
                    string todayText = today.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // SQLite-style statement that creates the table on first use. The (e,p)
                    // primary key allows one row per key pair.
                    new NisDBCommand("CREATE TABLE IF NOT EXISTS u2(e TEXT, p TEXT, f TEXT,i INTEGER,d REAL,PRIMARY KEY (e,p) )", dbConn).ExecuteNonQuery();

                    // INSERT OR IGNORE seeds the row with count 0 only the first time a key pair
                    // is seen. On later runs it does nothing, and the update below does the
                    // counting.
                    NisDBCommand insertCommand = new NisDBCommand("INSERT OR IGNORE INTO u2 (e,p,i,d,f) VALUES(@e, @p, 0, @d,'.NET') ", dbConn);
                    AddParameter(insertCommand, "@e", NgUtils.EnDeCode("exename"));
                    AddParameter(insertCommand, "@p", NgUtils.EnDeCode(fp));
                    AddParameter(insertCommand, "@d", todayText);
                    insertCommand.ExecuteNonQuery();

                    // The update must run after the insert so that it always finds a row. A new
                    // key therefore ends with i = 1, and a row at 4 becomes 5 on the next run.
                    NisDBCommand updateCommand = new NisDBCommand("UPDATE u2 SET i=i+1,d=@d,f='.NET' WHERE e=@e and p=@p", dbConn);
                    AddParameter(updateCommand, "@d", todayText);
                    AddParameter(updateCommand, "@e", NgUtils.EnDeCode("exename"));
                    AddParameter(updateCommand, "@p", NgUtils.EnDeCode(fp));
                    updateCommand.ExecuteNonQuery();
                    dbConn.Close();
                }
            }
            catch
            {
                // Every failure, including a locked or unreadable database file, is ignored.
                ;
            }
        }

        /// <summary>
        /// Records the running application's folder and entry-assembly version in the
        /// applicationpaths table under the given name. It does nothing if ndu_integrations.ngdb is
        /// missing, and it ignores any error.
        /// </summary>
        public static void StoreAppFolder(string appname)
        {
            try
            {
                // The folder comes from the main module's file name, not from the current working
                // directory.
                string current_folder = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName).TrimEnd(Path.DirectorySeparatorChar);
                string dbpath = globalNgdbPath + "ndu_integrations.ngdb";
                string conn_string = "Data Source=" + dbpath + ";version=3";
                //
                // if the file doesn't exist then do nothing
                //
                bool exists = System.IO.File.Exists(dbpath);
                // A missing integration database is treated as nothing to do, not as an error.
                if (!exists)
                {
                    return;
                }
                
                NisDBConnection dbConn = new NisDBConnection(conn_string);
                dbConn.Open();
                if (dbConn != null)
                {
                    // GetEntryAssembly can return null, for example when called from an unmanaged
                    // host. In that case nothing is written, but the connection is still closed.
                    Assembly assembly = Assembly.GetEntryAssembly();
                    if (assembly != null)
                    {
                        Version version = assembly.GetName().Version;


                        // The table is not created here, so if it is missing, the command throws
                        // and the catch below swallows it. INSERT OR IGNORE leaves an existing row
                        // for the same name and path untouched.
                        NisDBCommand insertCommand = new NisDBCommand("INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, pluginversion, statusmsg) VALUES(@appname, @apppath, @version, 1, '') ", dbConn);
                        AddParameter(insertCommand, "@appname", appname);
                        // Both separator characters are trimmed, so the insert and the update use
                        // the same path text and the WHERE clause matches the inserted row.
                        AddParameter(insertCommand, "@apppath", current_folder.TrimEnd('\\', '/'));
                        AddParameter(insertCommand, "@version", version.ToString());
                        insertCommand.ExecuteNonQuery();

                        // After both statements, installed is 1 and pluginversion holds the
                        // current version, whatever the insert wrote. lastfound is set to now as
                        // an OLE Automation date.
                        NisDBCommand updateCommand = new NisDBCommand(" UPDATE applicationpaths SET lastfound=@lastfound, installed=1, pluginversion=@version  WHERE applicationname=@appname AND applicationpath = @apppath;", dbConn);
                        AddParameter(updateCommand, "@lastfound", DateTime.Now.ToOADate());
                        AddParameter(updateCommand, "@version", version.ToString());
                        AddParameter(updateCommand, "@appname", appname);
                        AddParameter(updateCommand, "@apppath", current_folder.TrimEnd('\\', '/'));
                        updateCommand.ExecuteNonQuery();
                    }
                    dbConn.Close();
                }
            }
            catch
            {
                // All errors are ignored so that recording the folder never interrupts the caller.
                ;
            }
        }


        /// <summary>
        /// An unroutable symbol returns AccessDenied, and exchangename keeps its preset "Unknown".
        /// Otherwise the DBBase decides both the result code and the name.
        /// </summary>
        public static OperationResult GetExchangeName(string symbol, out string exchangename)
        {
            exchangename = "Unknown";
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetExchangeName(ad.AssetID, out exchangename);
        }

        /// <summary>
        /// Asset-id form of the same lookup: AccessDenied when unroutable, with exchangename left
        /// at "Unknown".
        /// </summary>
        public static OperationResult GetExchangeName(int assetid, out string exchangename)
        {
            exchangename = "Unknown";
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetExchangeName(assetid, out exchangename);
        }

        /// <summary>
        /// Here the preset value is an empty string, not "Unknown", so an unroutable asset leaves
        /// currency empty.
        /// </summary>
        public static OperationResult GetCurrency(int assetid, out string currency)
        {
            currency = "";
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetCurrency(assetid, out currency);
        }

        /// <summary>
        /// Symbol form of the same lookup: AccessDenied when unroutable, with currency left empty.
        /// </summary>
        public static OperationResult GetCurrency(string symbol, out string currency)
        {
            currency = "";
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetCurrency(ad.AssetID, out currency);
        }

        /// <summary>
        /// Same routing pattern: AccessDenied when unroutable, with basetype left at "Unknown".
        /// </summary>
        public static OperationResult GetBaseType(string symbol, out string basetype)
        {
            basetype = "Unknown";
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetBaseType(ad.AssetID, out basetype);
        }

        /// <summary>
        /// Asset-id form of the same lookup, with the same AccessDenied and "Unknown" defaults.
        /// </summary>
        public static OperationResult GetBaseType(int assetid, out string basetype)
        {
            basetype = "Unknown";
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetBaseType(assetid, out basetype);
        }

        /// <summary>
        /// Same routing pattern for the first subtype: AccessDenied when unroutable, with "Unknown"
        /// as the default value.
        /// </summary>
        public static OperationResult GetSubType1(string symbol, out string subtype1)
        {
            subtype1 = "Unknown";
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetSubType1(ad.AssetID, out subtype1);
        }

        /// <summary>
        /// Asset-id form of the same lookup, with the same AccessDenied and "Unknown" defaults.
        /// </summary>
        public static OperationResult GetSubType1(int assetid, out string subtype1)
        {
            subtype1 = "Unknown";
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetSubType1(assetid, out subtype1);
        }

        /// <summary>
        /// Same routing pattern for the second subtype: AccessDenied when unroutable, with
        /// "Unknown" as the default value.
        /// </summary>
        public static OperationResult GetSubType2(string symbol, out string subtype2)
        {
            subtype2 = "Unknown";
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetSubType2(ad.AssetID, out subtype2);
        }

        /// <summary>
        /// Asset-id form of the same lookup, with the same AccessDenied and "Unknown" defaults.
        /// </summary>
        public static OperationResult GetSubType2(int assetid, out string subtype2)
        {
            subtype2 = "Unknown";
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetSubType2(assetid, out subtype2);
        }

        /// <summary>
        /// Same routing pattern for the third subtype: AccessDenied when unroutable, with "Unknown"
        /// as the default value.
        /// </summary>
        public static OperationResult GetSubType3(string symbol, out string subtype3)
        {
            subtype3 = "Unknown";
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetSubType3(ad.AssetID, out subtype3);
        }

        /// <summary>
        /// Asset-id form of the same lookup, with the same AccessDenied and "Unknown" defaults.
        /// </summary>
        public static OperationResult GetSubType3(int assetid, out string subtype3)
        {
            subtype3 = "Unknown";
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetSubType3(assetid, out subtype3);
        }

        /// <summary>
        /// ticksize is preset to 0, so an AccessDenied result leaves 0. Callers should check the
        /// result code before treating 0 as a real tick size.
        /// </summary>
        public static OperationResult GetTickSize(string symbol, out double ticksize)
        {
            ticksize = 0;
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetTickSize(ad.AssetID, out ticksize);
        }

        /// <summary>
        /// Asset-id form of the same lookup; 0 is the default when the asset cannot be routed.
        /// </summary>
        public static OperationResult GetTickSize(int assetid, out double ticksize)
        {
            ticksize = 0;
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetTickSize(assetid, out ticksize);
        }

        /// <summary>
        /// Same routing as GetTickSize, but it asks the DBBase for the lowest tick size it has
        /// recorded for the asset.
        /// </summary>
        public static OperationResult GetLowestEverTickSize(string symbol, out double ticksize)
        {
            ticksize = 0;
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetLowestEverTickSize(ad.AssetID, out ticksize);
        }

        /// <summary>
        /// Asset-id form of the same lookup; 0 is the default when the asset cannot be routed.
        /// </summary>
        public static OperationResult GetLowestEverTickSize(int assetid, out double ticksize)
        {
            ticksize = 0;
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetLowestEverTickSize(assetid, out ticksize);
        }

        /// <summary>
        /// pointvalue is preset to 0 and is returned unchanged with AccessDenied for an unroutable
        /// symbol.
        /// </summary>
        public static OperationResult GetPointValue(string symbol, out double pointvalue)
        {
            pointvalue = 0;
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetPointValue(ad.AssetID, out pointvalue);
        }

        /// <summary>
        /// Asset-id form of the same lookup, with the same 0 default.
        /// </summary>
        public static OperationResult GetPointValue(int assetid, out double pointvalue)
        {
            pointvalue = 0;
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetPointValue(assetid, out pointvalue);
        }

        /// <summary>
        /// The symbol form is named GetMargin but forwards to the DBBase's GetFuturesMargin, the
        /// same call the asset-id overload below makes. margin stays 0 when routing fails.
        /// </summary>
        public static OperationResult GetMargin(string symbol, out double margin)
        {
            margin = 0;
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(ad.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetFuturesMargin(ad.AssetID, out margin);
        }

        /// <summary>
        /// Asset-id counterpart of GetMargin, with 0 as the default when the asset cannot be
        /// routed.
        /// </summary>
        public static OperationResult GetFuturesMargin(int assetid, out double margin)
        {
            margin = 0;
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }
            DBBase dbbbase = GetDBBaseFor(sd.Db);
            if (dbbbase == null)
            {
                return OperationResult.AccessDenied;
            }
            return dbbbase.GetFuturesMargin(assetid, out margin);
        }

        /// <summary>
        /// Returns an empty list, never null, when the symbol cannot be routed.
        /// </summary>
        public static List<string> GetRightEdgeSymbolInfo(string symbol)
        {
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
            {
                return new List<string>();
            }
            DBBase w = GetDBBaseFor(ad.Db);
            if (w == null)
            {
                return new List<string>();
            }
            // Both the resolved asset id and the caller's original symbol text are passed on, so
            // the DBBase can use either one.
            List<string> x = w.GetRightEdgeSymbolInfo(ad.AssetID, symbol);

            return x;
        }


    }
}
