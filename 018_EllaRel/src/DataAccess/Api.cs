/*
 * Routes price-history requests to per-database DBBase objects and records call counts and times
 * for them. Each GetData or GetDataW overload resolves its asset, given as an ID, an AssetInfo or
 * a symbol, to a Database value through GetSymbolAndDatabase or GetAssetIdAndDatabase. It then
 * obtains the DBBase for that value from GetDBBaseFor, forwards the request, and adds one call and
 * its elapsed milliseconds to statsCalls and statsTimes under the key "GetData". GetDBBaseFor
 * opens each database on first use under a lock, caches it in dbList and wires it to the static
 * padding, adjustment and chart settings held here. The same class writes the API log, reads
 * per-database start dates from the registry and exposes version strings.
 */
using Microsoft.Win32;
using Alvolix.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Resources;
using Nis.Data;

namespace EllaRel.DataAccess
{
    public static partial class Api
    {
        private static ApiFinazlier _apiFinalizer;

        #region 

        #region METHODS RELATED TO DIVIDENDS AND THE BROWSE SYSTEM



        /// <summary>
        /// Fetches the full bar history for an asset ID with the given padding and adjustment. An
        /// ID that GetSymbolAndDatabase cannot resolve returns Warning, and a database that
        /// GetDBBaseFor cannot open returns AccessDenied. Both early returns leave result as the
        /// empty list set below and record no stats.
        /// </summary>
        public static OperationResult GetData(int assetID,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            // Timing starts before the lookups, so the recorded time includes the symbol lookup
            // and any first-time database open done inside GetDBBaseFor, not only the read itself.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // result is assigned before any early return, so on failure the caller gets an empty
            // list rather than null; on success it is replaced by the list that db.GetData
            // produces.
            result = new List<RecOHLC>();

            // Resolves the ID to its symbol and owning database; null means the ID is not known to
            // the lookup.
            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetID);

            if (sAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            // The result code and the list come straight from the DBBase; this layer adds no
            // filtering or conversion.
            var retVal = db.GetData(assetID,
                                out result,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);

            sw.Stop();
            // The counters grow only on paths that reach the database read. The first call inserts
            // 1 and its elapsed time, and later calls add to them. For example, three calls taking
            // 5, 7 and 12 ms leave a count of 3 and a total of 24 ms, a mean of 8 ms.
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }

        /// <summary>
        /// Same as the overload above but with an optional row limit, and an unknown ID here
        /// returns AccessDenied rather than Warning. A call that leaves limit out binds to the
        /// four-argument overload, because C# prefers the candidate that needs no default
        /// arguments. So this body runs only when a limit is written at the call site.
        /// </summary>
        public static OperationResult GetData(int assetID,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting,
                                              int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetID);

            if (sAndDb == null)
            {
                return OperationResult.AccessDenied;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            OperationResult retVal;

            // Any value from 0 upward is forwarded as a limit, while -1 or any other negative
            // falls back to the unlimited read. For example, limit 0 goes to the limited overload,
            // but limit -5 does not.
            if (limit > -1)
            {
                retVal = db.GetData(assetID,
                                    out result,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting,
                                    limit);
            }
            else
            {
                retVal = db.GetData(assetID,
                                out result,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);
            }

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
        /// <summary>
        /// Reads bars for an asset ID between fromDate and toDate; the dates are passed to DBBase
        /// unchanged. An unknown ID and an unopened database both return AccessDenied.
        /// </summary>
        public static OperationResult GetData(int assetID,
                                              out List<RecOHLC> result,
                                              DateTime fromDate,
                                              DateTime toDate,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetID);

            if (sAndDb == null)
            {
                return OperationResult.AccessDenied;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            var retVal = db.GetData(assetID,
                                out result,
                                fromDate,
                                toDate,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);
            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
        /// <summary>
        /// Date-range read with a limit; here an unknown ID returns Warning. As with the other
        /// limit overloads, omitting limit at the call site selects the six-argument overload
        /// instead of this one.
        /// </summary>
        public static OperationResult GetData(int assetID,
                                              out List<RecOHLC> result,
                                              DateTime fromDate,
                                              DateTime toDate,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting,
                                              int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetID);

            if (sAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            OperationResult retVal;

            // Negative limits, including the default -1, choose the unlimited date-range read.
            if (limit > -1)
            {
                retVal = db.GetData(assetID,
                                    out result,
                                    fromDate,
                                    toDate,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting,
                                    limit);
            }
            else
            {
                retVal = db.GetData(assetID,
                                    out result,
                                    fromDate,
                                    toDate,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting);
            }

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }

        /// <summary>
        /// Only assetinfo.AssetID is used; the rest of the AssetInfo plays no part in the lookup or
        /// the read. An unknown ID returns Warning and an unopened database AccessDenied.
        /// </summary>
        public static OperationResult GetData(AssetInfo assetinfo,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetinfo.AssetID);

            if (sAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            var retVal = db.GetData(assetinfo.AssetID,
                                out result,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
        /// <summary>
        /// AssetInfo form with a limit. It behaves like the integer-ID limit overload, except that
        /// an unknown ID yields Warning.
        /// </summary>
        public static OperationResult GetData(AssetInfo assetinfo,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting,
                                              int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetinfo.AssetID);

            if (sAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            OperationResult retVal;

            // A limit of -1 or below means the read runs without a limit.
            if (limit > -1)
            {
                retVal = db.GetData(assetinfo.AssetID,
                                    out result,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting,
                                    limit);
            }
            else
            {
                retVal = db.GetData(assetinfo.AssetID,
                                    out result,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting);
            }

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
        /// <summary>
        /// AssetInfo date-range read; forwards AssetID and the two dates unchanged to DBBase.
        /// </summary>
        public static OperationResult GetData(AssetInfo assetinfo,
                                              out List<RecOHLC> result,
                                              DateTime fromDate,
                                              DateTime toDate,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetinfo.AssetID);

            if (sAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            var retVal = db.GetData(assetinfo.AssetID,
                                out result,
                                fromDate,
                                toDate,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);
            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
        /// <summary>
        /// AssetInfo date-range read with a limit. It returns Warning for an unknown ID and
        /// AccessDenied for a database that could not be opened.
        /// </summary>
        public static OperationResult GetData(AssetInfo assetinfo,
                                              out List<RecOHLC> result,
                                              DateTime fromDate,
                                              DateTime toDate,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting,
                                              int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetinfo.AssetID);

            if (sAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            OperationResult retVal;

            if (limit > -1)
            {
                retVal = db.GetData(assetinfo.AssetID,
                                    out result,
                                    fromDate,
                                    toDate,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting,
                                    limit);
            }
            else
            {
                retVal = db.GetData(assetinfo.AssetID,
                                    out result,
                                    fromDate,
                                    toDate,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting);
            }

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }

        /// <summary>
        /// Symbol-keyed read. GetAssetIdAndDatabase maps the symbol to an asset ID and its
        /// database, and the read then uses that ID, so DBBase never sees the symbol. An unresolved
        /// symbol returns Warning.
        /// </summary>
        public static OperationResult GetData(string symbol,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            // Null means the symbol is not known to the lookup.
            AssetidDatabase asAndDb = GetAssetIdAndDatabase(symbol);

            if (asAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(asAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;
            var retVal = db.GetData(asAndDb.AssetID,
                                out result,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);
            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
        /// <summary>
        /// Symbol form with a limit; a limit of -1 or below reads without a limit.
        /// </summary>
        public static OperationResult GetData(string symbol,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting,
                                              int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            AssetidDatabase asAndDb = GetAssetIdAndDatabase(symbol);

            if (asAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(asAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            OperationResult retVal;

            if (limit > -1)
            {
                retVal = db.GetData(asAndDb.AssetID,
                                    out result,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting,
                                    limit);
            }
            else
            {
                retVal = db.GetData(asAndDb.AssetID,
                                    out result,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting);
            }

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
        /// <summary>
        /// Symbol form with a date range; an unresolved symbol gives Warning and an unopened
        /// database AccessDenied.
        /// </summary>
        public static OperationResult GetData(string symbol,
                                              out List<RecOHLC> result,
                                              DateTime fromDate,
                                              DateTime toDate,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            AssetidDatabase asAndDb = GetAssetIdAndDatabase(symbol);

            if (asAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(asAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;
            var retVal = db.GetData(asAndDb.AssetID,
                                out result,
                                fromDate,
                                toDate,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);
            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
        /// <summary>
        /// Symbol form with both a date range and a limit. It combines the symbol lookup with the
        /// same limit rule as the other overloads.
        /// </summary>
        public static OperationResult GetData(string symbol,
                                              out List<RecOHLC> result,
                                              DateTime fromDate,
                                              DateTime toDate,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting,
                                              int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();
            AssetidDatabase asAndDb = GetAssetIdAndDatabase(symbol);

            if (asAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(asAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            OperationResult retVal;

            if (limit > -1)
            {
                retVal = db.GetData(asAndDb.AssetID,
                                    out result,
                                    fromDate,
                                    toDate,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting,
                                    limit);
            }
            else
            {
                retVal = db.GetData(asAndDb.AssetID,
                                    out result,
                                    fromDate,
                                    toDate,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting);
            }

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }

        /// <summary>
        /// Reads through DBBase.GetDataW instead of GetData, and first refreshes the database's
        /// edition information once per day. An unknown ID returns AccessDenied.
        /// </summary>
        public static OperationResult GetDataW(int assetID,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetID);

            if (sAndDb == null)
            {
                return OperationResult.AccessDenied;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            // The day is judged on a fixed UTC+10 clock, not local time. At 15:00 UTC it is
            // already 01:00 of the next day there, so a database whose
            // NextTimeEditionInfoWasLoaded falls on the previous day gets GetLastEdition called
            // for it. Only DayOfYear is compared, so the hour and minute of the stored value do
            // not matter.
            var nowaus = System.DateTime.UtcNow.AddHours(10);
            // db is checked for null first, so the refresh is skipped when GetDBBaseFor could not
            // open the database.
            if (db != null && nowaus.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // The edition is looked up by the database's name and stored on the DBBase before
                // the read, so GetDataW below sees the new value.
                db.NextEdition = GetLastEdition(db.DbName);
            }

            // A second lookup runs whatever the first returned. After a successful first call it
            // returns the cached instance. After a null it is one more open attempt, and null
            // again gives AccessDenied.
            db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            var retVal = db.GetDataW(assetID,
                                out result,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);

            sw.Stop();
            // GetDataW calls are counted and timed under the key GetData as well, so the totals
            // combine both kinds of read.
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }

        /// <summary>
        /// GetDataW by ID with a limit. It uses the same daily edition refresh, the same
        /// AccessDenied for unknown IDs, and the limit rule used throughout: below 0 means
        /// unlimited.
        /// </summary>
        public static OperationResult GetDataW(int assetID,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting,
                                              int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetID);

            if (sAndDb == null)
            {
                return OperationResult.AccessDenied;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            // Same UTC+10 day-of-year test as in the overload above, run before the read.
            var nowaus = System.DateTime.UtcNow.AddHours(10);
            if (db != null && nowaus.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                db.NextEdition = GetLastEdition(db.DbName);
            }

            db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            OperationResult retVal;

            if (limit > -1)
            {
                retVal = db.GetDataW(assetID,
                                    out result,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting,
                                    limit);
            }
            else
            {
                retVal = db.GetDataW(assetID,
                                out result,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);
            }

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }

        /// <summary>
        /// Date-range GetDataW with a limit. This overload and the next differ only by the optional
        /// limit, so a call that omits limit binds to the next one.
        /// </summary>
        public static OperationResult GetDataW(int assetID,
                                              out List<RecOHLC> result,
                                              DateTime fromDate,
                                              DateTime toDate,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting,
                                              int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetID);

            if (sAndDb == null)
            {
                return OperationResult.AccessDenied;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            var nowaus = System.DateTime.UtcNow.AddHours(10);
            if (db != null && nowaus.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                db.NextEdition = GetLastEdition(db.DbName);
            }

            db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            OperationResult retVal;

            if (limit > -1)
            {
                retVal = db.GetDataW(assetID,
                                    out result,
                                    fromDate,
                                    toDate,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting,
                                    limit);
            }
            else
            {
                retVal = db.GetDataW(assetID,
                                    out result,
                                    fromDate,
                                    toDate,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting);
            }

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
         /// <summary>
         /// Date-range GetDataW without a limit. Like the other integer-ID GetDataW overloads, it
         /// refreshes edition info before reading.
         /// </summary>
         public static OperationResult GetDataW(int assetID,
                                              out List<RecOHLC> result,
                                              DateTime fromDate,
                                              DateTime toDate,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            result = new List<RecOHLC>();

            SymbolDatabase sAndDb = GetSymbolAndDatabase(assetID);

            if (sAndDb == null)
            {
                return OperationResult.AccessDenied;
            }

            DBBase db = GetDBBaseFor(sAndDb.Db);
            var nowaus = System.DateTime.UtcNow.AddHours(10);
            if (db != null && nowaus.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                db.NextEdition = GetLastEdition(db.DbName);
            }

            db = GetDBBaseFor(sAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            var retVal = db.GetDataW(assetID,
                                out result,
                                fromDate,
                                toDate,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);
            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }


        /// <summary>
        /// Symbol form of GetDataW. Unlike the integer-ID forms, it does not refresh edition
        /// information before reading, and an unresolved symbol returns Warning rather than
        /// AccessDenied.
        /// </summary>
        public static OperationResult GetDataW(string symbol,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            AssetidDatabase asAndDb = GetAssetIdAndDatabase(symbol);

            if (asAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(asAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;
            var retVal = db.GetDataW(asAndDb.AssetID,
                                out result,
                                paddingSetting,
                                stockPricevolumeAdjustmentSetting);
            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }
         /// <summary>
         /// Symbol form of GetDataW with a limit. It does no edition refresh, and a negative limit
         /// means unlimited.
         /// </summary>
         public static OperationResult GetDataW(string symbol,
                                              out List<RecOHLC> result,
                                              PaddingType paddingSetting,
                                              AdjustmentType stockPricevolumeAdjustmentSetting,
                                              int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            AssetidDatabase asAndDb = GetAssetIdAndDatabase(symbol);

            if (asAndDb == null)
            {
                return OperationResult.Warning;
            }

            DBBase db = GetDBBaseFor(asAndDb.Db);
            if (db == null)
                return OperationResult.AccessDenied;

            OperationResult retVal;

            if (limit > -1)
            {
                retVal = db.GetDataW(asAndDb.AssetID,
                                    out result,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting,
                                    limit);
            }
            else
            {
                retVal = db.GetDataW(asAndDb.AssetID,
                                    out result,
                                    paddingSetting,
                                    stockPricevolumeAdjustmentSetting);
            }

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);
            return retVal;
        }

        internal static EditionCollection Editions;
        /// <summary>
        /// Lookup tables keyed by symbol or by asset ID. These are plain Dictionary instances, not
        /// concurrent collections.
        /// </summary>
        static Dictionary<string, AssetidDatabase> symbolToAssetidDatabase = new Dictionary<string, AssetidDatabase>();
        static Dictionary<int, SymbolDatabase> assetidToSymbolDatabase = new Dictionary<int, SymbolDatabase>();
        /// <summary>
        /// Full and short security names, each keyed by asset ID.
        /// </summary>
        static Dictionary<int, string> assetidToSecurityName = new Dictionary<int, string>();
        static Dictionary<int, string> assetidToSecurityNameShort = new Dictionary<int, string>();
        /// <summary>
        /// Direct ID-to-symbol and symbol-to-ID maps, without the database part.
        /// </summary>
        static Dictionary<int, string> assetidSymbol = new Dictionary<int, string>();
        static Dictionary<string, int> symbolAssetid = new Dictionary<string, int>();
        static List<string> vdb = new List<string>() {DataBaseGlobals.DJIAIndex,
                                                            DataBaseGlobals.FTSE100Index,
                                                            DataBaseGlobals.NASDAQ100Index,
                                                            DataBaseGlobals.NIKKEI225Index,
                                                            DataBaseGlobals.SP500Index,
                                                            DataBaseGlobals.SP600Index,
                                                            DataBaseGlobals.SP500Index };

        /// <summary>
        /// Core connection. DllVersion reads its version string and reports placeholder text while
        /// this is null.
        /// </summary>
        private static NisDBConnection dbCoreCon;
        private static NisDBCommand dbcGetAssetTypes;
        private static NisDBCommand dbcGetDividendTypes;
        private static NisDBCommand dbcGetDilutionTypes;
        private static NisDBCommand dbcGetRecordStatusTypes;

        /// <summary>
        /// Settings handed to every DBBase that GetDBBaseFor opens, through its request events. The
        /// lambdas read these fields when the DBBase raises the event, so changing a field later
        /// also affects databases that are already open.
        /// </summary>
        private static WeeklyChartType weeklyChartData;
        private static MonthlyChartType monthlyChartData;
        private static PaddingType globalPaddingType;
        private static AdjustmentType globalAdjustmentType;
        /// <summary>
        /// Base path passed to LoadDB whenever a database is opened.
        /// </summary>
        private static string globalNgdbPath;

        /// <summary>
        /// Returns the open DBBase for a Database, opening it on first use. dbList must already
        /// hold a key for db: a missing key is logged and gives null, while a key with a null value
        /// means the database is not yet opened. The unlocked read serves the common case, and the
        /// check is repeated inside the lock so two threads racing to open the same database load
        /// it only once.
        /// </summary>
        internal static DBBase GetDBBaseFor(Database db)
        {
            if (!dbList.ContainsKey(db))
            {
                AppendToAPILog("Requested DB that does not exist " + db.ToString(), true);
                return null;
            }

            if (dbList[db] != null)
            {
                return dbList[db];
            }

            lock (_dbbaseopener)
            {
                if (dbList[db] != null)
                {
                    return dbList[db];
                }

                // Runs before every load attempt, under the same lock.
                RefreshPlastupdate();

                DBBase rv = null;
                // LoadDB fills rv through the ref argument.
                LoadDB(globalNgdbPath, db, ref rv);

                // An invalid database returns null without storing anything in dbList, so the next
                // call tries to load it again.
                if (!rv.databaseIsValid)
                {
                    return null;
                }

                // Each handler returns the current value of the static field when the event is
                // raised, not a value captured now.
                rv.OnRequestAdjustmentType += () => globalAdjustmentType;
                rv.OnRequestPaddingType += () => globalPaddingType;
                rv.OnRequestMonthlyChartType += () => monthlyChartData;
                rv.OnRequestWeeklyChartType += () => weeklyChartData;

                // The per-database start dates are read from the registry afresh on every load
                // attempt.
                Dictionary<string, CobraDateTimeRecordstatus> dbfd = new Dictionary<string, CobraDateTimeRecordstatus>();
                DetermineDBFD(ref dbfd);
                // Registry entries are matched against db.ToString(). A database without an entry
                // keeps whatever minStartDate LoadDB gave it.
                if ((dbfd != null) && dbfd.ContainsKey(db.ToString()))
                {
                    // Any exception from reading the DateTime is swallowed, leaving minStartDate
                    // as it was.
                    try
                    {
                        rv.minStartDate = dbfd[db.ToString()].DateTime;
                    }
                    catch { }
                }

                // Only a database whose DBLoaded is not None is cached. Otherwise dbList[db] stays
                // null, the final line returns null, and the next call repeats the whole load.
                if (rv.DBLoaded != TypeOfPriceDatabase.None)
                {
                    AppendToAPILog("Opened " + db.ToString(), true);
                    dbList[db] = rv;
                }
                else
                {
                    AppendToAPILog("Could not open " + db.ToString(), true);
                }
            }

            // Read after the lock is released, so it returns the cached instance, or null when
            // nothing was cached.
            return dbList[db];
        }
         /// <summary>
         /// Fills dbfd with per-database start dates from the registry value dbfd under
         /// NduApiGlobals.NduRegistryHive for the current user. The stored text is passed through
         /// NgUtils.EnDeCode and then read as comma-separated name=value pairs.
         /// </summary>
         private static void DetermineDBFD(ref Dictionary<string, CobraDateTimeRecordstatus> dbfd)
        {
            string fd = (string)NgRegUtils.readRegValue(Registry.CurrentUser, NduApiGlobals.NduRegistryHive, "dbfd", "");
            // An absent or empty value returns before Clear, leaving the caller's dictionary
            // exactly as it was passed in.
            if (fd == "")
                return;

            fd = NgUtils.EnDeCode(fd);

            string[] split = fd.Split(new char[] { ',' });
            dbfd.Clear();
            foreach (string s in split)
            {
                // Pairs that do not split into exactly two parts are skipped: 'X' gives one part
                // and 'X=1=2' gives three. Later pairs with the same name overwrite earlier ones.
                string[] split2 = s.Split(new char[] { '=' });
                if (split2.Length == 2)
                {
                    string dstr = split2[1];

                    // A value of exactly 8 characters goes to the string constructor of
                    // CobraDateTimeRecordstatus. Any other length, as in 'X=123', maps the name to
                    // DateTime.MinValue instead.
                    if (dstr.Length == 8)
                    {
                        dbfd[split2[0]] = new CobraDateTimeRecordstatus(dstr);
                    }
                    else
                    {
                        dbfd[split2[0]] = new CobraDateTimeRecordstatus(DateTime.MinValue);
                    }
                }
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint RegisterWindowMessage(string lpString);


        /// <summary>
        /// Version string reported by the core connection, or the text 'No Database Loaded' while
        /// dbCoreCon has not been set.
        /// </summary>
        public static string DllVersion
        {
            get
            {
                if (dbCoreCon == null)
                {
                    return "No Database Loaded";
                }

                return dbCoreCon.DllVersion;
            }
        }

        /// <summary>
        /// Appends one line to a daily log file in logpath. The file name carries the UTC date, so
        /// the file rolls over at midnight UTC rather than at local midnight.
        /// </summary>
        internal static void AppendToAPILog(string line, bool dothreadinfo = true)
        {
            var fullname = Path.Combine(logpath, string.Format("NduAPI.dotnet.{0}.txt", DateTime.UtcNow.ToString("yyyyMMdd")));
            // Each line starts with a UTC stamp followed by the local time in parentheses, so
            // entries can be read against either clock.
            var priceString = DateTime.UtcNow.ToString("yyyyMMdd hh:mm:ss") + " (" + DateTime.Now.ToString("yyyyMMdd hh:mm:ss") + ") ";

            var threadinfo = "";
            // With dothreadinfo set, the line ends with the managed thread ID, the process ID and
            // name, and the AppDomain ID. This tells apart entries from several threads or
            // processes writing to the same file.
            if (dothreadinfo)
            {
                threadinfo = " ThreadID: " + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString() + " Processid: " + Process.GetCurrentProcess().Id.ToString() + " Process: " + Process.GetCurrentProcess().ProcessName + " AppDomain: " + AppDomain.CurrentDomain.Id.ToString();
            }

            // The whole line is handed to NgUtils.LogToFileWithLocking in one call.
            NgUtils.LogToFileWithLocking(fullname, (priceString + line + threadinfo));
        }

        internal static uint LastUpdate;
        public static string WatchlistPath;

        #endregion

        internal static WriteErrorHandler WriteError;

        /// <summary>
        /// File version taken from the version resource of the executing assembly's file. It can
        /// differ from AssemblyVersion below, which comes from the assembly identity.
        /// </summary>
        public static string Version
        {
            get
            {
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            }
        }
        public static string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Returns the same file version as Version.
        /// </summary>
        [Obsolete("Use Version instead")]
        public static string ReleaseVersion
        {
            get
            {
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            }
        }
        static DateTime NextCheckOfPaddingAndAdjustmentSettings;
        public static DateTime LastChangeOfPaddingAndAdjustmentSettings;
        #endregion
    }
}
