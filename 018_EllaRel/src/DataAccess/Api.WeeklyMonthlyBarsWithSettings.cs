using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// This static class provides the APIentry points for accessing the data via this
    /// library.
    /// </summary>
    public static partial class Api
    {
        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Base 
        /// database calculations.
        /// </summary>
        /// <param name="symbol">The symbol who's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataW(
            string symbol,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            // Timing starts before the lookups, so lookup cost is part of the recorded time. Any
            // early return skips the statistics entirely, so failed lookups are neither counted
            // nor timed.
            var sw = new Stopwatch();
            sw.Start();

            // The out parameter must be assigned before any return. Because of this, every early
            // return hands the caller an empty list rather than null.
            result = new List<RecOHLC>();

            // This resolves the symbol to an asset id and a database key. A symbol that cannot be
            // resolved yields Warning, not AccessDenied.
            var s_d = GetAssetIdAndDatabase(symbol);
            if (s_d == null) return OperationResult.Warning;

            // A missing database for a resolved asset yields AccessDenied. This keeps "unknown
            // symbol" apart from "no database" for the caller.
            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            // The list assigned above is replaced by the one the database produces through its own
            // out parameter, and the database's OperationResult is returned unchanged.
            var r = db.GetDataW(s_d.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            // Every GetDataW, GetDataM and GetData overload records under the single key
            // "GetData", so the counts and times cover all variants together. Keep the same key in
            // both statsCalls and statsTimes so that total time divided by calls gives an average.
            // For example, calls of 5, 7 and 12 ms give a total of 24 over 3 calls, an average of
            // 8 ms.
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            // ElapsedMilliseconds is truncated to whole milliseconds, so a call under 1 ms adds 0
            // to the total but still adds 1 to the call count. The first call for the key inserts
            // the elapsed value itself, and later calls add to it.
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Base 
        /// database calculations.
        /// </summary>
        /// <param name="symbol">The symbol who's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <param name="limit">
        /// How many records to return.  Prefer calculations from the end.  
        /// -1 = no limit. Defaults to -1.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataW(
            string symbol,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting,
            int limit = -1)
        {
            // This overload does the same work as the one above but can forward a record limit.
            var sw = new Stopwatch();
            sw.Start();
            // This is assigned first so that the early returns give an empty list.
            result = new List<RecOHLC>();

            var s_d = GetAssetIdAndDatabase(symbol);
            // An unresolved symbol gives Warning.
            if (s_d == null) return OperationResult.Warning;

            var db = GetDBBaseFor(s_d.Db);
            // A missing database gives AccessDenied.
            if (db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // The check is limit > -1 rather than limit != -1, so every negative value means no
            // limit. For example, -5 behaves like -1, while 0 is forwarded as a limit of zero.
            if (limit > -1)
                r = db.GetDataW(s_d.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting, limit);
            else
                r = db.GetDataW(s_d.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// For internal (tests only).    Avoids the need to search for the asset.
        /// Returns the OHLCV for the AssetId within the date range specified using Base 
        /// database calculations.
        /// </summary>
        /// <param name="assetinfo">The asset who's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataW(
            AssetInfo assetinfo,
            out List<RecOHLC> result,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            // These asset-id overloads use the asset id directly and look up its symbol only to
            // find which database holds it.
            var sw = new Stopwatch();
            sw.Start();

            // This is assigned first so that the early returns give an empty list.
            result = new List<RecOHLC>();

            // When the asset id cannot be mapped to a symbol and database, this overload returns
            // AccessDenied, whereas the symbol overloads return Warning for an unknown symbol.
            var s_d = GetSymbolAndDatabase(assetinfo.AssetID);
            if (s_d == null)
            {
                return OperationResult.AccessDenied;
            }

            // This object is used for the edition check below. The data itself is read from the
            // instance fetched again before the query.
            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            // The edition check shifts UTC forward ten hours, so the calendar day used here rolls
            // over at 14:00 UTC rather than at midnight. For example, 13:59 UTC on day 100 gives
            // day 100 and 14:00 UTC gives day 101. Only DayOfYear is compared, so the year plays
            // no part in the test.
            var lastEditionCheckDate = System.DateTime.UtcNow.AddHours(10);
            // The edition is reloaded whenever the shifted day differs from the day stored on the
            // database object. Within one shifted day the stored NextEdition is reused across
            // calls, and the reload blocks shared by all the asset-id overloads write to the same
            // object.
            if (lastEditionCheckDate.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // We need to load the edition - we only do this once per day
                db.NextEdition = GetLastEdition(db.DbName);
            }

            // The database is fetched again and null-checked before the query. The request goes
            // through this instance.
            var s_db = GetDBBaseFor(s_d.Db);
            if (s_db == null) return OperationResult.AccessDenied;

            // This overload takes no date range, so the range is left to the database call.
            var r = s_db.GetDataW(assetinfo.AssetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;


        }


        /// <summary>
        /// For internal (tests only).    Avoids the need to search for the asset.
        /// Returns the OHLCV for the AssetId within the date range specified using Base 
        /// database calculations.
        /// </summary>
        /// <param name="assetinfo">The asset who's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <param name="limit">
        /// How many records to return.  Prefer calculations from the end.  
        /// -1 = no limit. Defaults to -1.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataW(
            AssetInfo assetinfo,
            out List<RecOHLC> result,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting,
            int limit = -1)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // When the asset id cannot be mapped, the result is AccessDenied.
            var s_d = GetSymbolAndDatabase(assetinfo.AssetID);
            if (s_d == null)
            {
                return OperationResult.AccessDenied;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var lastEditionCheckDate = System.DateTime.UtcNow.AddHours(10);
            if (lastEditionCheckDate.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // We need to load the edition - we only do this once per day
                db.NextEdition = GetLastEdition(db.DbName);
            }

            // The database is fetched again before the query and null-checked, and AccessDenied is
            // returned if it is missing.
            var s_db = GetDBBaseFor(s_d.Db);
            if (s_db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // Only a limit of zero or more is forwarded. Zero is passed through as a real limit,
            // and -1 or any lower value falls back to the unlimited call.
            if (limit > -1)
                r = s_db.GetDataW(assetinfo.AssetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting, limit);
            else
                r = s_db.GetDataW(assetinfo.AssetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;


        }

        /// <summary>
        /// For internal (tests only).    Avoids the need to search for the asset.
        /// Returns the OHLCV for the AssetId within the date range specified using Base 
        /// database calculations.
        /// </summary>
        /// <param name="assetinfo">The asset who's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataW(
            AssetInfo assetinfo,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // When the asset id cannot be mapped, the result is AccessDenied.
            var s_d = GetSymbolAndDatabase(assetinfo.AssetID);
            if (s_d == null)
            {
                return OperationResult.AccessDenied;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var lastEditionCheckDate = System.DateTime.UtcNow.AddHours(10);
            // The edition is reloaded once per shifted day, with the day rolling over at 14:00
            // UTC.
            if (lastEditionCheckDate.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // We need to load the edition - we only do this once per day
                db.NextEdition = GetLastEdition(db.DbName);
            }


            var s_db = GetDBBaseFor(s_d.Db);
            if (s_db == null) return OperationResult.AccessDenied;

            // The dates are forwarded unchanged. Any range checking is left to the database call.
            var r = s_db.GetDataW(assetinfo.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }


        /// <summary>
        /// For internal (tests only).    Avoids the need to search for the asset.
        /// Returns the OHLCV for the AssetId within the date range specified using Base 
        /// database calculations.
        /// </summary>
        /// <param name="assetinfo">The asset who's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <param name="limit">
        /// How many records to return.  Prefer calculations from the end.  
        /// -1 = no limit. Defaults to -1.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataW(
            AssetInfo assetinfo,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting,
            int limit = -1)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // When the asset id cannot be mapped, the result is AccessDenied.
            var s_d = GetSymbolAndDatabase(assetinfo.AssetID);
            if (s_d == null)
            {
                return OperationResult.AccessDenied;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var lastEditionCheckDate = System.DateTime.UtcNow.AddHours(10);
            if (lastEditionCheckDate.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // We need to load the edition - we only do this once per day
                db.NextEdition = GetLastEdition(db.DbName);
            }


            var s_db = GetDBBaseFor(s_d.Db);
            if (s_db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // A limit of zero or more is forwarded, and any negative value means no limit.
            if (limit > -1)
                r = s_db.GetDataW(assetinfo.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting, limit);
            else
                r = s_db.GetDataW(assetinfo.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Media 
        /// database calculations.
        /// </summary>
        /// <param name="assetID">The Asset's ID of whom's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            int assetID,
            out List<RecOHLC> result,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            // These GetDataM overloads mirror GetDataW but call the database's GetDataM.
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // When the asset id cannot be mapped, the result is AccessDenied.
            var s_d = GetSymbolAndDatabase(assetID);
            if (s_d == null)
            {
                return OperationResult.AccessDenied;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var lastEditionCheckDate = System.DateTime.UtcNow.AddHours(10);
            // The edition is reloaded once per shifted day, with the day rolling over at 14:00
            // UTC.
            if (lastEditionCheckDate.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // We need to load the edition - we only do this once per day
                db.NextEdition = GetLastEdition(db.DbName);
            }

            var s_db = GetDBBaseFor(s_d.Db);
            if (s_db == null) return OperationResult.AccessDenied;

            var r = s_db.GetDataM(assetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Major Warning - DO NOT USE THIS UNLESS YOU KNOW WHAT T ISN!!!!
        /// </summary>
        public static OperationResult GetDataM(
            int assetID,
            out List<RecOHLC> result,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting,
            int limit = -1)
        {
            // This is identical to the overload above except for the limit. It is chosen only when
            // limit is passed explicitly.
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var s_d = GetSymbolAndDatabase(assetID);
            if (s_d == null)
            {
                return OperationResult.AccessDenied;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var lastEditionCheckDate = System.DateTime.UtcNow.AddHours(10);
            if (lastEditionCheckDate.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // We need to load the edition - we only do this once per day
                db.NextEdition = GetLastEdition(db.DbName);
            }

            var s_db = GetDBBaseFor(s_d.Db);
            if (s_db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // A limit of zero or more is forwarded, and any negative value means no limit.
            if (limit > -1)
                r = s_db.GetDataM(assetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting, limit);
            else
                r = s_db.GetDataM(assetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }


        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Media 
        /// database calculations.
        /// </summary>
        /// <param name="assetID">The Asset's ID of whom's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            int assetID,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // When the asset id cannot be mapped, the result is AccessDenied.
            var s_d = GetSymbolAndDatabase(assetID);
            if (s_d == null)
            {
                return OperationResult.AccessDenied;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var lastEditionCheckDate = System.DateTime.UtcNow.AddHours(10);
            if (lastEditionCheckDate.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // We need to load the edition = we only do this once per day
                db.NextEdition = GetLastEdition(db.DbName);
            }


            var s_db = GetDBBaseFor(s_d.Db);
            if (s_db == null) return OperationResult.AccessDenied;

            var r = s_db.GetDataM(assetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Media 
        /// database calculations.
        /// </summary>
        /// <param name="assetID">The Asset's ID of whom's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <param name="limit">
        /// How many records to return.  Prefer calculations from the end.  
        /// -1 = no limit. Defaults to -1.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            int assetID,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting,
            int limit = -1)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // When the asset id cannot be mapped, the result is AccessDenied.
            var s_d = GetSymbolAndDatabase(assetID);
            if (s_d == null)
            {
                return OperationResult.AccessDenied;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var lastEditionCheckDate = System.DateTime.UtcNow.AddHours(10);
            if (lastEditionCheckDate.DayOfYear != db.NextTimeEditionInfoWasLoaded.DayOfYear)
            {
                // We need to load the edition = we only do this once per day
                db.NextEdition = GetLastEdition(db.DbName);
            }

            var s_db = GetDBBaseFor(s_d.Db);
            if (s_db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // A limit of zero or more is forwarded, and any negative value means no limit.
            if (limit > -1)
                r = s_db.GetDataM(assetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting, limit);
            else
                r = s_db.GetDataM(assetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Media 
        /// database calculations.
        /// </summary>
        /// <param name="symbol">The symbol who's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            string symbol,
            out List<RecOHLC> result,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // The symbol is resolved first, and an unknown symbol returns Warning.
            var s_d = GetAssetIdAndDatabase(symbol);
            if (s_d == null) return OperationResult.Warning;

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var r = db.GetDataM(s_d.AssetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using 
        /// pre-calculated Media values.
        /// </summary>
        /// <param name="symbol">The symbol who's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <param name="limit">
        /// How many records to return.  Prefer calculations from the end.  
        /// -1 = no limit. Defaults to -1.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            string symbol,
            out List<RecOHLC> result,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting,
            int limit = -1)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // An unknown symbol returns Warning.
            var s_d = GetAssetIdAndDatabase(symbol);
            if (s_d == null) return OperationResult.Warning;

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // A limit of zero or more is forwarded, and any negative value means no limit.
            if (limit > -1)
                r = db.GetDataM(s_d.AssetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting, limit);
            else
                r = db.GetDataM(s_d.AssetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using 
        /// pre-calculated Media values.
        /// </summary>
        /// <param name="symbol">The symbol who's data we will retrieve</param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            string symbol,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // An unknown symbol returns Warning.
            var s_d = GetAssetIdAndDatabase(symbol);
            if (s_d == null) return OperationResult.Warning;

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var r = db.GetDataM(s_d.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// This overload is picked only when the caller passes limit explicitly. C# prefers the
        /// six-argument overload without an optional parameter when both match, so a six-argument
        /// call goes to the method above.
        /// </summary>
        public static OperationResult GetDataM(
            string symbol,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting,
            int limit = -1)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var s_d = GetAssetIdAndDatabase(symbol);

            // An unknown symbol returns Warning.
            if (s_d == null) return OperationResult.Warning;

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // A limit of zero or more is forwarded, and any negative value means no limit.
            if (limit > -1)
                r = db.GetDataM(s_d.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting, limit);
            else
                r = db.GetDataM(s_d.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);


            return r;
        }


        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Media 
        /// database calculations.
        /// </summary>
        /// <param name="assetinfo">
        /// The asset who's data we need to retrieve. 
        /// We specify AssetInfo so that we can force the correct database.
        /// </param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            AssetInfo assetinfo,
            out List<RecOHLC> result,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            // Unlike the AssetInfo overloads of GetDataW, these GetDataM overloads return Warning
            // when the asset id cannot be mapped, and they do no edition check.
            var s_d = GetSymbolAndDatabase(assetinfo.AssetID);




            if (s_d == null) return OperationResult.Warning;

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            // The asset id from assetinfo is used as is, and the lookup above serves only to
            // choose the database.
            var r = db.GetDataM(assetinfo.AssetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using 
        /// pre-calculated Media values.
        /// </summary>
        /// <param name="assetinfo">
        /// The asset who's data we need to retrieve. 
        /// We specify AssetInfo so that we can force the correct database.
        /// </param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <param name="limit">
        /// How many records to return.  Prefer calculations from the end.  
        /// -1 = no limit. Defaults to -1.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            AssetInfo assetinfo,
            out List<RecOHLC> result,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting,
            int limit = -1)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var s_d = GetSymbolAndDatabase(assetinfo.AssetID);




            // An unmapped asset id returns Warning here.
            if (s_d == null) return OperationResult.Warning;

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // A limit of zero or more is forwarded, and any negative value means no limit. Both
            // branches reach the same database key.
            if (limit > -1)
                r = db.GetDataM(assetinfo.AssetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting, limit);
            else
                r = GetDBBaseFor(s_d.Db).GetDataM(assetinfo.AssetID, out result, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using 
        /// pre-calculated Media values.
        /// </summary>
        /// <param name="assetinfo">
        /// The asset who's data we need to retrieve. 
        /// We specify AssetInfo so that we can force the correct database.
        /// </param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            AssetInfo assetinfo,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var s_d = GetSymbolAndDatabase(assetinfo.AssetID);

            // An unmapped asset id returns Warning here.
            if (s_d == null) return OperationResult.Warning;

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            var r = db.GetDataM(assetinfo.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }


        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using 
        /// pre-calculated Media values.
        /// </summary>
        /// <param name="assetinfo">
        /// The asset who's data we need to retrieve. 
        /// We specify AssetInfo so that we can force the correct database.
        /// </param>
        /// <param name="result">A buffer that will be used to add RecOHLCV to as we collect the values.</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <param name="stockPricevolumeAdjustmentSetting">
        /// Specifies whether we should apply the stock price volume adjustment factor to prices.
        /// </param>
        /// <param name="limit">
        /// How many records to return.  Prefer calculations from the end.  
        /// -1 = no limit. Defaults to -1.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        public static OperationResult GetDataM(
            AssetInfo assetinfo,
            out List<RecOHLC> result,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting,
            AdjustmentType stockPricevolumeAdjustmentSetting,
            int limit = -1)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var s_d = GetSymbolAndDatabase(assetinfo.AssetID);


            // An unmapped asset id returns Warning here.
            if (s_d == null) return OperationResult.Warning;

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // A limit of zero or more is forwarded, and any negative value means no limit.
            if (limit > -1)
                r = db.GetDataM(assetinfo.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting, limit);
            else
                r = db.GetDataM(assetinfo.AssetID, out result, fromDate, toDate, paddingSetting, stockPricevolumeAdjustmentSetting);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }


        /// <summary>
        /// Returns the number of records in the calculation for the Asset id within the 
        /// date range specified.
        /// </summary>
        /// <param name="assetID">The Asset's ID of who's data we will retrieve</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <returns>-1 for error, otherwise the number of records.</returns>
        public static int GetRecordCount(
            int assetID,
            PaddingType paddingSetting)
        {
            // Record counts are neither timed nor counted in the call statistics.
            var s_d = GetSymbolAndDatabase(assetID);

            // The count reports -1 for an unmapped asset id, so callers must test for a negative
            // value before using the result as a size.
            if (s_d == null) return -1;

            var db = GetDBBaseFor(s_d.Db);
            // A missing database also gives -1, so the two failures cannot be told apart.
            if (db == null) return -1;

            return db.GetRecordCount(assetID, paddingSetting);
        }

        /// <summary>
        /// Returns the number of records in the calculation for the Asset id within the 
        /// date range specified.
        /// </summary>
        /// <param name="assetID">The Asset's ID of who's data we will retrieve</param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <param name="paddingSetting">
        /// If EquisPadding then the resultset will be padded with records containing the 
        /// MaxPyVersion Unix EPOCH date (see PythonMaxDate and PythonMaxDateInt). 
        /// </param>
        /// <returns>-1 for error, otherwise the number of records.</returns>
        public static int GetRecordCount(
            int assetID,
            DateTime fromDate,
            DateTime toDate,
            PaddingType paddingSetting)
        {
            // This has the same failure rule as the overload above: -1 when the asset or its
            // database cannot be found.
            var s_d = GetSymbolAndDatabase(assetID);

            if (s_d == null) return -1;

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return -1;

            // The date range and padding are forwarded unchanged, and the database's count is
            // returned as is.
            return db.GetRecordCount(assetID, fromDate, toDate, paddingSetting);
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Base 
        /// database calculations.
        /// </summary>
        /// <param name="assetID">The Asset's ID of who's data we will retrieve</param>
        /// <param name="result">
        /// A buffer that will be used to add RecOHLCV to as we 
        /// collect the values.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        /// <remarks>This method will be removed after 2020-03-31</remarks>
        [System.Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(int assetID, out List<RecOHLC> result)
        {
            // These obsolete variants take padding and adjustment from the global settings, so
            // their results change whenever those settings change.
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var s_d = GetSymbolAndDatabase(assetID);
            if (s_d == null)
            {
                // An unmapped asset id returns Warning here.
                return OperationResult.Warning;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            // The globalPaddingType and globalAdjustmentType values are read at call time.
            var r = db.GetData(assetID, out result, globalPaddingType, globalAdjustmentType);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Base 
        /// database calculations.
        /// </summary>
        /// <param name="assetID">The Asset's ID of who's data we will retrieve</param>
        /// <param name="result">
        /// A buffer that will be used to add RecOHLCV to as we 
        /// collect the values.
        /// </param>
        /// <param name="limit">
        /// How many records to return.  Prefer calculations from the end.  
        /// -1 = no limit. Defaults to -1.
        /// </param>
        /// <returns>An enum that indicates the success or failure.</returns>
        /// <remarks>This method will be removed after 2020-03-31</remarks>
        [System.Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(int assetID, out List<RecOHLC> result, int limit = -1)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var s_d = GetSymbolAndDatabase(assetID);
            if (s_d == null)
            {
                return OperationResult.Warning;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            OperationResult r;

            // A limit of zero or more is forwarded, and any negative value means no limit.
            if (limit > -1)
                r = db.GetData(assetID, out result, globalPaddingType, globalAdjustmentType, limit);
            else
                r = db.GetData(assetID, out result, globalPaddingType, globalAdjustmentType);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }

        /// <summary>
        /// Returns the OHLCV for the AssetId within the date range specified using Base 
        /// database calculations.
        /// </summary>
        /// <param name="assetID">The Asset's ID of who's data we will retrieve</param>
        /// <param name="result">
        /// A buffer that will be used to add RecOHLCV to as we 
        /// collect the values.
        /// </param>
        /// <param name="fromDate">The start date of the range</param>
        /// <param name="toDate">The end date of the range</param>
        /// <returns>An enum that indicates the success or failure.</returns>
        /// <remarks>This method will be removed after 2020-03-31</remarks>
        [System.Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetData(int assetID, out List<RecOHLC> result, DateTime fromDate, DateTime toDate)
        {
            var sw = new Stopwatch();
            sw.Start();

            result = new List<RecOHLC>();

            var s_d = GetSymbolAndDatabase(assetID);
            if (s_d == null)
            {
                return OperationResult.Warning;
            }

            var db = GetDBBaseFor(s_d.Db);
            if (db == null) return OperationResult.AccessDenied;

            // The date range is forwarded together with the global padding and adjustment
            // settings.
            var r = db.GetData(assetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType);

            sw.Stop();
            statsCalls.AddOrUpdate("GetData", 1, (k, v) => v + 1);
            statsTimes.AddOrUpdate("GetData", sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

            return r;
        }
    }
}
