/*
 * Reads lists of RecOHLC bars for one asset, given as a numeric ID, an AssetInfo or a symbol
 * string, and forwards the read to a database object's GetData, GetDataW or GetDataM using the
 * class-wide globalPaddingType and globalAdjustmentType. Each method first resolves the asset:
 * GetSymbolAndDatabase is used for IDs and AssetInfo, and GetAssetIdAndDatabase for symbols. It
 * then asks GetDBBaseFor for the database object and returns a status with no data if either
 * lookup yields null. The GetDataW and GetDataM variants that start from an ID or AssetInfo also
 * reload the database's NextEdition through GetLastEdition when the day of year has changed. Every
 * call that passes both lookups adds one call and its elapsed milliseconds to the shared
 * statsCalls and statsTimes totals, all under the single key "GetData".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections.Concurrent;

namespace EllaRel.DataAccess
{
    public static partial class Api
    {
        #region GetAsset

        /// <summary>
        /// Reads bars for a numeric asset ID between fromDate and toDate. An unknown ID returns
        /// Warning, and an ID whose database object cannot be obtained returns AccessDenied. On
        /// both early returns the caller gets the empty list created below, and nothing is added to
        /// the statistics, because the early returns come before the counting steps.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(int assetID, out List<RecOHLC> result, DateTime fromDate, DateTime toDate, int limit = -1)
        {
            // The stopwatch starts before the lookups, so the time recorded for this call covers
            // resolving the asset and its database as well as the read itself.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Gives the out parameter an empty list before any early return, so callers never
            // receive null from the failure paths of this method.
            result = new List<RecOHLC>();
            OperationResult retVal;
            var symbolInfo = GetSymbolAndDatabase(assetID);
            if (symbolInfo == null)
                return OperationResult.Warning;
            var databaseBase = GetDBBaseFor(symbolInfo.Db);
            if (databaseBase == null)
                return OperationResult.AccessDenied;
            // A limit of zero or more is forwarded unchanged, and any negative limit becomes -1.
            // For example, limit 100 forwards 100, limit 0 forwards 0, and limit -7 forwards -1.
            // The database object therefore never sees a negative limit other than -1.
            if (limit > -1)
                retVal = databaseBase.GetData(assetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType ,limit);
            else
                retVal = databaseBase.GetData(assetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            // Adds 1 under "GetData", or inserts 1 if the key is new, so the count reflects calls
            // that got past both lookups.
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            // Sums whole elapsed milliseconds per key. For example, three calls taking 12, 8 and
            // 30 ms leave 3 in statsCalls and 50 in statsTimes, an average of about 16.7 ms. Calls
            // shorter than one millisecond add 0 to the time but still add 1 to the count.
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Reads bars for an AssetInfo with no date range and no limit. A call that passes only
        /// assetinfo and result binds to this overload rather than the one with the optional limit,
        /// because C# prefers the candidate that needs no default-filled optional arguments. A null
        /// assetinfo throws a NullReferenceException when AssetID is read, before any status can be
        /// returned.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(AssetInfo assetinfo, out List<RecOHLC> result)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // Only AssetID is taken from assetinfo. The database is resolved again from the ID, so
            // any other fields the AssetInfo carries are not used for the lookup.
            var symbolInfo = GetSymbolAndDatabase(assetinfo.AssetID);
            if (symbolInfo == null)
                return OperationResult.Warning;
            var databaseBase = GetDBBaseFor(symbolInfo.Db);
            if (databaseBase == null)
                return OperationResult.AccessDenied;
            // Forwards -1 as the limit, the same value the limit overload forwards when given a
            // negative limit.
            var retVal = databaseBase.GetData(assetinfo.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The limit form for AssetInfo, reached when the caller passes limit explicitly. It uses
        /// the same rule as the other overloads: limits of zero or above pass through, and
        /// negatives become -1.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(AssetInfo assetinfo, out List<RecOHLC> result, int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            OperationResult retVal;
            var symbolInfo = GetSymbolAndDatabase(assetinfo.AssetID);
            if (symbolInfo == null)
                return OperationResult.Warning;
            var databaseBase = GetDBBaseFor(symbolInfo.Db);
            if (databaseBase == null)
                return OperationResult.AccessDenied;
            // For example, limit 250 reads with 250, while the default -1 takes the second branch
            // and forwards -1.
            if (limit > -1)
                retVal = databaseBase.GetData(assetinfo.AssetID, out result, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = databaseBase.GetData(assetinfo.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Reads bars for an AssetInfo between fromDate and toDate with no limit. A call with dates
        /// but no limit binds here rather than to the overload that adds an optional limit.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(AssetInfo assetinfo, out List<RecOHLC> result, DateTime fromDate, DateTime toDate)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var symbolInfo = GetSymbolAndDatabase(assetinfo.AssetID);
            // For an unknown asset the caller gets an empty list and Warning.
            if (symbolInfo == null)
            {
                result = new List<RecOHLC>();
                return OperationResult.Warning;
            }
            var databaseBase = GetDBBaseFor(symbolInfo.Db);
            if (databaseBase == null)
                return OperationResult.AccessDenied;
            // The date range is passed straight through, so any ordering rule between fromDate and
            // toDate is left to the database object's GetData.
            var retVal = databaseBase.GetData(assetinfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The date-range form with a limit for AssetInfo, reached only when limit is supplied
        /// explicitly. The two lookups and the status they return on failure match the other
        /// GetData overloads.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(AssetInfo assetinfo, out List<RecOHLC> result, DateTime fromDate, DateTime toDate,
            int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            OperationResult retVal;
            var symbolInfo = GetSymbolAndDatabase(assetinfo.AssetID);
            if (symbolInfo == null)
                return OperationResult.Warning;
            var databaseBase = GetDBBaseFor(symbolInfo.Db);
            if (databaseBase == null)
                return OperationResult.AccessDenied;
            if (limit > -1)
                retVal = databaseBase.GetData(assetinfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = databaseBase.GetData(assetinfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Reads bars for a symbol string. GetAssetIdAndDatabase turns the symbol into an AssetID
        /// and a database, and the read is then made by that numeric ID rather than by the symbol.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(string symbol, out List<RecOHLC> result)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            // A symbol that cannot be resolved returns Warning with an empty result, which is the
            // same status the ID and AssetInfo forms give for an unknown asset.
            var retInfo = GetAssetIdAndDatabase(symbol);
            if (retInfo == null)
                return OperationResult.Warning;
            var databaseBase = GetDBBaseFor(retInfo.Db);
            if (databaseBase == null)
                return OperationResult.AccessDenied;
            // Uses the AssetID from the symbol lookup, since the database object's GetData takes a
            // numeric ID.
            var retVal = databaseBase.GetData(retInfo.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The symbol form with an optional limit, reached when limit is passed. Negative limits
        /// are forwarded as -1, and zero or more is passed through unchanged.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(string symbol, out List<RecOHLC> result, int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            OperationResult retVal;
            var retInfo = GetAssetIdAndDatabase(symbol);
            if (retInfo == null)
                return OperationResult.Warning;
            var databaseBase = GetDBBaseFor(retInfo.Db);
            if (databaseBase == null)
                return OperationResult.AccessDenied;

            if (limit > -1)
                retVal = databaseBase.GetData(retInfo.AssetID, out result, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = databaseBase.GetData(retInfo.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The symbol form with a date range and no limit. The read always forwards -1 as the
        /// limit.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(string symbol, out List<RecOHLC> result, DateTime fromDate, DateTime toDate)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            var retInfo = GetAssetIdAndDatabase(symbol);
            if (retInfo == null)
                return OperationResult.Warning;
            var databaseBase = GetDBBaseFor(retInfo.Db);
            if (databaseBase == null)
                return OperationResult.AccessDenied;
            var retVal = databaseBase.GetData(retInfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The symbol form with a date range and an explicit limit. The status on each failed
        /// lookup matches the other symbol overloads.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(string symbol, out List<RecOHLC> result, DateTime fromDate, DateTime toDate, int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            OperationResult retVal;
            var retInfo = GetAssetIdAndDatabase(symbol);
            if (retInfo == null)
                return OperationResult.Warning;
            var databaseBase = GetDBBaseFor(retInfo.Db);
            if (databaseBase == null)
                return OperationResult.AccessDenied;
            if (limit > -1)
                retVal = databaseBase.GetData(retInfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = databaseBase.GetData(retInfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        #endregion GetAsset

        #region GetAssetNow

        /// <summary>
        /// Reads bars through GetDataW for a numeric ID with no range or limit. Unlike the GetData
        /// group, an unknown ID returns AccessDenied rather than Warning, so in this group a
        /// missing asset and a missing database give the same status.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(int assetID, out List<RecOHLC> result)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var symbolInfo = GetSymbolAndDatabase(assetID);
            if (symbolInfo == null)
                return OperationResult.AccessDenied;

            var dbBase = GetDBBaseFor(symbolInfo.Db);
            if (dbBase == null)
                return OperationResult.AccessDenied;
            // Shifts the current UTC time forward ten hours. Only its day of year is compared with
            // the day of year of NextTimeEditionInfoWasLoaded. For example, a stored day of 45 and
            // a shifted day of 46 trigger GetLastEdition. Because the year is not compared, a
            // stored timestamp on day 46 of an earlier year counts as the same day.
            var dbNow = DateTime.UtcNow.AddHours(10);
            if (dbNow.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // Only NextEdition is assigned here, and it is stored on the database object
                // before the read below runs.
                dbBase.NextEdition = GetLastEdition(dbBase.DbName);
            }

            // The read goes through GetDBBaseFor again instead of the dbBase checked above. The
            // returned status is passed back to the caller unchanged.
            var retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            // GetDataW calls are counted under "GetData" too, so the statistics merge them with
            // plain GetData and GetDataM reads.
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW form for a numeric ID with a limit, reached when limit is passed
        /// explicitly. It runs the same edition check before the read as the other ID overloads.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(int assetID, out List<RecOHLC> result, int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            OperationResult retVal;
            var symbolInfo = GetSymbolAndDatabase(assetID);
            if (symbolInfo == null)
                return OperationResult.AccessDenied;

            var dbBase = GetDBBaseFor(symbolInfo.Db);
            if (dbBase == null)
                return OperationResult.AccessDenied;
            var dbNow = DateTime.UtcNow.AddHours(10);
            if (dbNow.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                dbBase.NextEdition = GetLastEdition(dbBase.DbName);
            }

            // For example, limit 20 forwards 20, and limit -1 or lower forwards -1.
            if (limit > -1)
                retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetID, out result, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW form for a numeric ID with both a date range and a limit. The lookup
        /// statuses and the edition check are the same as in the ID overloads above.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(int assetID, out List<RecOHLC> result, DateTime fromDate, DateTime toDate, int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            OperationResult retVal;
            var symbolInfo = GetSymbolAndDatabase(assetID);
            if (symbolInfo == null)
                return OperationResult.AccessDenied;

            var dbBase = GetDBBaseFor(symbolInfo.Db);
            if (dbBase == null)
                return OperationResult.AccessDenied;
            // The same day-of-year check as the other ID overloads, so at most the first call on a
            // new shifted day is expected to trigger GetLastEdition, depending on how the load
            // timestamp is updated.
            var dbNow = DateTime.UtcNow.AddHours(10);
            if (dbNow.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                dbBase.NextEdition = GetLastEdition(dbBase.DbName);
            }

            if (limit > -1)
                retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW form for a numeric ID with a date range and no limit. The read always
        /// forwards -1 as the limit.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(int assetID, out List<RecOHLC> result, DateTime fromDate, DateTime toDate)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var symbolInfo = GetSymbolAndDatabase(assetID);
            if (symbolInfo == null)
                return OperationResult.AccessDenied;

            var dbBase = GetDBBaseFor(symbolInfo.Db);
            if (dbBase == null)
                return OperationResult.AccessDenied;
            var dbNow = DateTime.UtcNow.AddHours(10);
            if (dbNow.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                dbBase.NextEdition = GetLastEdition(dbBase.DbName);
            }

            var retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW form for a symbol with no range or limit. Unlike the ID and AssetInfo
        /// forms, the symbol forms return Warning for an unknown symbol and do not run the
        /// NextEdition check before reading.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(string symbol, out List<RecOHLC> result)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Result is not assigned before this lookup. It is set either in the branches below or
            // through the out argument of the GetDataW call.
            var retInfo = GetAssetIdAndDatabase(symbol);
            if (retInfo == null)
            {
                result = new List<RecOHLC>();
                return OperationResult.Warning;
            }

            // This checks only that a database object exists; the object used for the read is
            // fetched again by the call below.
            if (GetDBBaseFor(retInfo.Db) == null)
            {
                result = new List<RecOHLC>();
                return OperationResult.AccessDenied;
            }

            var retVal = GetDBBaseFor(retInfo.Db).GetDataW(retInfo.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW symbol form with an optional limit. Here result is assigned only in the two
        /// failure branches or through the out argument of the read, which C# requires on every
        /// return path.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(string symbol, out List<RecOHLC> result, int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            OperationResult retVal;
            var retInfo = GetAssetIdAndDatabase(symbol);
            if (retInfo == null)
            {
                result = new List<RecOHLC>();
                return OperationResult.Warning;
            }
            if (GetDBBaseFor(retInfo.Db) == null)
            {
                result = new List<RecOHLC>();
                return OperationResult.AccessDenied;
            }
            // Negative limits become -1, and zero or more is forwarded as given.
            if (limit > -1)
                retVal = GetDBBaseFor(retInfo.Db).GetDataW(retInfo.AssetID, out result, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = GetDBBaseFor(retInfo.Db).GetDataW(retInfo.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW symbol form with a date range and no limit. It forwards -1 as the limit,
        /// and no edition reload takes place on this path.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(string symbol, out List<RecOHLC> result, DateTime fromDate, DateTime toDate)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            var retInfo = GetAssetIdAndDatabase(symbol);
            if (retInfo == null)
            {
                result = new List<RecOHLC>();
                return OperationResult.Warning;
            }
            if (GetDBBaseFor(retInfo.Db) == null)
            {
                result = new List<RecOHLC>();
                return OperationResult.AccessDenied;
            }
            // The date range reaches GetDataW unchanged together with the AssetID resolved from
            // the symbol.
            var retVal = GetDBBaseFor(retInfo.Db).GetDataW(retInfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW symbol form with a date range and an explicit limit. It returns Warning for
        /// an unknown symbol and AccessDenied when no database object is found.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(string symbol, out List<RecOHLC> result, DateTime fromDate, DateTime toDate, int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            OperationResult retVal;
            var retInfo = GetAssetIdAndDatabase(symbol);
            if (retInfo == null)
            {
                result = new List<RecOHLC>();
                return OperationResult.Warning;
            }
            if (GetDBBaseFor(retInfo.Db) == null)
            {
                result = new List<RecOHLC>();
                return OperationResult.AccessDenied;
            }
            if (limit > -1)
                retVal = GetDBBaseFor(retInfo.Db).GetDataW(retInfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = GetDBBaseFor(retInfo.Db).GetDataW(retInfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW form for an AssetInfo with no range or limit. It follows the ID form:
        /// AccessDenied for an unknown asset and the day-of-year edition check before reading. A
        /// null assetinfo throws when AssetID is read.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(AssetInfo assetinfo, out List<RecOHLC> result)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var symbolInfo = GetSymbolAndDatabase(assetinfo.AssetID);
            if (symbolInfo == null)
                return OperationResult.AccessDenied;

            var dbBase = GetDBBaseFor(symbolInfo.Db);
            if (dbBase == null)
                return OperationResult.AccessDenied;
            // The ten-hour shift means the comparison day changes when UTC passes 14:00, not at
            // UTC midnight.
            var dbNow = DateTime.UtcNow.AddHours(10);
            if (dbNow.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                dbBase.NextEdition = GetLastEdition(dbBase.DbName);
            }

            var retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetinfo.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW form for an AssetInfo with an optional limit. It is reached only when limit
        /// is supplied, because two-argument calls bind to the overload without it.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(AssetInfo assetinfo, out List<RecOHLC> result, int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            OperationResult retVal;
            var symbolInfo = GetSymbolAndDatabase(assetinfo.AssetID);
            if (symbolInfo == null)
                return OperationResult.AccessDenied;

            var dbBase = GetDBBaseFor(symbolInfo.Db);
            if (dbBase == null)
                return OperationResult.AccessDenied;
            var dbNow = DateTime.UtcNow.AddHours(10);
            if (dbNow.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                dbBase.NextEdition = GetLastEdition(dbBase.DbName);
            }

            // For example, limit 5 forwards 5, while the default -1 forwards -1.
            if (limit > -1)
                retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetinfo.AssetID, out result, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetinfo.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW form for an AssetInfo with a date range and no limit. It runs the edition
        /// check, then reads with limit -1.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(AssetInfo assetinfo, out List<RecOHLC> result, DateTime fromDate, DateTime toDate)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            var symbolInfo = GetSymbolAndDatabase(assetinfo.AssetID);
            if (symbolInfo == null)
                return OperationResult.AccessDenied;

            var dbBase = GetDBBaseFor(symbolInfo.Db);
            if (dbBase == null)
                return OperationResult.AccessDenied;
            // Runs on every call, so a read on a new shifted day calls GetLastEdition before any
            // bars are fetched.
            var dbNow = DateTime.UtcNow.AddHours(10);
            if (dbNow.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                dbBase.NextEdition = GetLastEdition(dbBase.DbName);
            }

            var retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetinfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// The GetDataW form for an AssetInfo with a date range and an explicit limit. Both lookup
        /// failures return AccessDenied.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataW(AssetInfo assetinfo, out List<RecOHLC> result, DateTime fromDate, DateTime toDate, int limit = -1)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();
            OperationResult retVal;
            var symbolInfo = GetSymbolAndDatabase(assetinfo.AssetID);
            if (symbolInfo == null)
                return OperationResult.AccessDenied;

            var dbBase = GetDBBaseFor(symbolInfo.Db);
            if (dbBase == null)
                return OperationResult.AccessDenied;
            var dbNow = DateTime.UtcNow.AddHours(10);
            if (dbNow.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                dbBase.NextEdition = GetLastEdition(dbBase.DbName);
            }

            // A limit of zero or above is passed through, and anything below becomes -1.
            if (limit > -1)
                retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetinfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, limit);
            else
                retVal = GetDBBaseFor(symbolInfo.Db).GetDataW(assetinfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        #endregion

        #region GetAssetPitTim

        /// <summary>
        /// Reads bars through GetDataM for a numeric ID, forwarding -1 as the limit. It follows the
        /// same steps as the GetDataW ID forms: AccessDenied for an unknown ID or a missing
        /// database, then the day-of-year NextEdition check, then the read.
        /// </summary>
        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataM(int assetID, out List<RecOHLC> result)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var symbolInfo = GetSymbolAndDatabase(assetID);
            if (symbolInfo == null)
                return OperationResult.AccessDenied;

            var dbBase = GetDBBaseFor(symbolInfo.Db);
            if (dbBase == null)
                return OperationResult.AccessDenied;
            // The same ten-hour-shifted day-of-year comparison as in GetDataW, so a GetDataM call
            // can also be the one that reloads NextEdition for this database.
            var dbNow = DateTime.UtcNow.AddHours(10);
            if (dbNow.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                dbBase.NextEdition = GetLastEdition(dbBase.DbName);
            }

            // The read is made through GetDataM, but the timing and the count below are still
            // recorded under "GetData".
            var retVal = GetDBBaseFor(symbolInfo.Db).GetDataM(assetID, out result, globalPaddingType, globalAdjustmentType, -1);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return retVal;
        }

        #endregion
    }
}
