using System;
using System.Collections.Generic;
using System.Linq;
using EllaRel.WatchListLibrary;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// The Api calls of the local web API (024): the library's calls in the (result, value) form
    /// its controllers read, the futures-market and asset details over DBBase, bars of interval
    /// D/W/M/Q/Y, and the indicator series with a limit.
    /// </summary>
    public static partial class Api
    {
        /// <summary>
        /// True while some present database is held by a licensed package that has not expired
        /// (the encrypted Barray subscription value, read by DBBase.GetSubStatus).
        /// </summary>
        public static bool HasValidSubscription()
        {
            foreach (Database db in dbList.Keys.ToList())
            {
                DBBase dbBase = GetDBBaseFor(db);
                if (dbBase != null && dbBase.SubscriptionEnd() > DateTime.Now)
                    return true;
            }
            return false;
        }

        public static OperationResult GetAllDatabaseNames(out List<string> names)
        {
            names = dbList.Keys.Select(db => db.ToString()).OrderBy(n => n).ToList();
            return DatabasesOpenedOK ? OperationResult.Success : OperationResult.DatabaseNotAvailable;
        }

        /// <summary>The symbols of one present database, in order.</summary>
        public static OperationResult GetDatabaseSymbols(string databaseName, out List<string> symbols)
        {
            symbols = new List<string>();
            Database db = GetDatabaseFromName(databaseName);
            if (!dbList.ContainsKey(db))
                return OperationResult.DatabaseNotAvailable;
            CheckAndRefreshAssetMapping(globalNgdbPath);
            lock (codeMapLock)
            {
                symbols = assetidToSymbolDatabase.Values.Where(sd => sd.Db == db).Select(sd => sd.Symbol).OrderBy(s => s).ToList();
            }
            return OperationResult.Success;
        }

        public static (OperationResult, int) GetAssetId(string symbol)
        {
            OperationResult result = GetAssetid(symbol, out int assetid);
            return (result, assetid);
        }

        public static (OperationResult, List<string>) GetAllWatchlistNames()
        {
            OperationResult result = GetAllWatchlistNames(out List<string> names);
            return (result, names);
        }

        public static (OperationResult, Watchlist) GetWatchlist(string name)
        {
            OperationResult result = GetWatchlist(name, out Watchlist watchlist);
            if (result.IsSuccess() && watchlist == null)
                result = OperationResult.WatchlistDoesNotExist;
            return (result, watchlist);
        }

        #region asset details

        /// <summary>The open database of an asset, or null.</summary>
        static DBBase DBBaseOfAsset(int assetid)
        {
            SymbolDatabase sd = GetSymbolAndDatabase(assetid);
            return sd == null ? null : GetDBBaseFor(sd.Db);
        }

        delegate OperationResult OutCall<T>(DBBase db, out T value);

        static (OperationResult, T) OfAsset<T>(int assetid, OutCall<T> call)
        {
            DBBase db = DBBaseOfAsset(assetid);
            if (db == null)
                return (OperationResult.AccessDenied, default(T));
            OperationResult result = call(db, out T value);
            return (result, value);
        }

        /// <summary>A text that DBBase gives as "" when not found.</summary>
        static (OperationResult, string) TextOfAsset(int assetid, Func<DBBase, string> call)
        {
            DBBase db = DBBaseOfAsset(assetid);
            if (db == null)
                return (OperationResult.AccessDenied, "");
            string text = call(db);
            return (string.IsNullOrEmpty(text) ? OperationResult.ErrorAccessingItem : OperationResult.Success, text);
        }

        public static (OperationResult, string) GetExchangeName(int assetid) { OperationResult r = GetExchangeName(assetid, out string v); return (r, v); }
        public static (OperationResult, string) GetExchangeName(string symbol) { OperationResult r = GetExchangeName(symbol, out string v); return (r, v); }
        public static (OperationResult, string) GetBaseType(int assetid) { OperationResult r = GetBaseType(assetid, out string v); return (r, v); }
        public static (OperationResult, string) GetSubType1(int assetid) { OperationResult r = GetSubType1(assetid, out string v); return (r, v); }
        public static (OperationResult, string) GetSubType2(int assetid) { OperationResult r = GetSubType2(assetid, out string v); return (r, v); }
        public static (OperationResult, string) GetSubType3(int assetid) { OperationResult r = GetSubType3(assetid, out string v); return (r, v); }
        public static (OperationResult, string) GetCurrency(int assetid) { OperationResult r = GetCurrency(assetid, out string v); return (r, v); }
        public static (OperationResult, double) GetTickSize(int assetid) { OperationResult r = GetTickSize(assetid, out double v); return (r, v); }
        public static (OperationResult, double) GetLowestEverTickSize(int assetid) { OperationResult r = GetLowestEverTickSize(assetid, out double v); return (r, v); }
        public static (OperationResult, double) GetPointValue(int assetid) { OperationResult r = GetPointValue(assetid, out double v); return (r, v); }
        public static (OperationResult, double) GetMargin(int assetid) { OperationResult r = GetFuturesMargin(assetid, out double v); return (r, v); }
        public static (OperationResult, DateTime) GetLastQuotedDate(int assetid) { OperationResult r = GetLastQuotedDate(assetid, out DateTime v); return (r, v); }

        public static (OperationResult, DateTime) GetFirstQuotedDate(int assetid) { return OfAsset(assetid, (DBBase db, out DateTime v) => db.GetFirstQuotedDate(assetid, out v)); }
        public static (OperationResult, string) GetListingType(int assetid) { return OfAsset(assetid, (DBBase db, out string v) => db.GetListingType(assetid, out v)); }
        public static (OperationResult, string) GetExchangeNameFull(int assetid) { return OfAsset(assetid, (DBBase db, out string v) => db.GetExchangeNameFull(assetid, out v)); }
        public static (OperationResult, string) GetDomicile(int assetid) { return TextOfAsset(assetid, db => db.GetDomicile(assetid)); }
        public static (OperationResult, string) GetFuturesMarketSymbol(int assetid) { return TextOfAsset(assetid, db => db.GetFuturesMarketSymbol(assetid)); }
        public static (OperationResult, string) GetFuturesMarketSessionSymbol(int assetid) { return TextOfAsset(assetid, db => db.GetFuturesMarketSessionSymbol(assetid)); }
        public static (OperationResult, string) GetFuturesMarketName(int assetid) { return TextOfAsset(assetid, db => db.GetFuturesMarketName(assetid)); }
        public static (OperationResult, string) GetFuturesMarketSessionName(int assetid) { return TextOfAsset(assetid, db => db.GetFuturesMarketSessionName(assetid)); }

        /// <summary>The GICS sector (level 1) name.</summary>
        public static (OperationResult, string) GetClassificationAtLevel(int assetid)
        {
            return TextOfAsset(assetid, db => db.GetClassificationAtLevel(assetid, ClassificationScheme.GICS, ClassificationResult.Name, 1));
        }

        /// <summary>The name of the asset's type (asset.assettypeid in core's assettype table).</summary>
        public static (OperationResult, string) GetEquityType(int assetid)
        {
            AssetInfo ai = GetAssetInfo(assetid);
            AssetType type = ai == null ? null : GetAssetTypeList()?.FirstOrDefault(t => t.ID == ai.AssetTypeID);
            return type == null ? (OperationResult.ErrorAccessingItem, "") : (OperationResult.Success, type.Name);
        }

        /// <summary>The currency the asset is quoted and reported in (the asset row's currency).</summary>
        public static (OperationResult, string) GetReportingCurrency(int assetid)
        {
            var (result, currency) = GetCurrency(assetid);
            return (result.IsSuccess() && string.IsNullOrEmpty(currency) ? OperationResult.ErrorAccessingItem : result, currency);
        }

        /// <summary>The first notice date, or null when the contract has none.</summary>
        public static (OperationResult, DateTime?) GetFirstNoticeDate(int assetid)
        {
            DBBase db = DBBaseOfAsset(assetid);
            if (db == null)
                return (OperationResult.AccessDenied, null);
            DateTime date = db.GetFirstNoticeDate(assetid);
            return (OperationResult.Success, date == DateTime.MinValue ? (DateTime?)null : date);
        }

        public static (OperationResult, double?, DateTime?) GetFundamentals(int assetid, string field)
        {
            DBBase db = DBBaseOfAsset(assetid);
            if (db == null)
                return (OperationResult.AccessDenied, null, null);
            double? value = db.GetFundamentalsData(assetid, field);
            if (value == null)
                return (OperationResult.ErrorAccessingItem, null, null);
            return (OperationResult.Success, value, db.GetFundamentalsDate(assetid, field));
        }

        #endregion

        #region futures markets

        /// <summary>The futures database that describes the markets: future, else contfuture.</summary>
        static DBBase FuturesDBBase()
        {
            return (dbList.ContainsKey(Database.future) ? GetDBBaseFor(Database.future) : null)
                ?? (dbList.ContainsKey(Database.contfuture) ? GetDBBaseFor(Database.contfuture) : null);
        }

        static (OperationResult, List<string>) Listed((OperationResult, List<string>) r)
        {
            return (r.Item1, r.Item2 ?? new List<string>());
        }

        static (OperationResult, T) OfFutures<T>(OutCall<T> call)
        {
            DBBase db = FuturesDBBase();
            if (db == null)
                return (OperationResult.DatabaseNotAvailable, default(T));
            OperationResult result = call(db, out T value);
            return (result, value);
        }

        static (OperationResult, string) TextOfFutures(Func<DBBase, string> call)
        {
            DBBase db = FuturesDBBase();
            if (db == null)
                return (OperationResult.DatabaseNotAvailable, "");
            string text = call(db);
            return (string.IsNullOrEmpty(text) ? OperationResult.ErrorAccessingItem : OperationResult.Success, text);
        }

        public static (OperationResult, double) GetFuturesMarketLowestEverTickSize(string market) { return OfFutures((DBBase db, out double v) => db.GetFuturesMarketLowestEverTickSize(market, out v)); }
        public static (OperationResult, double) GetFuturesMarketMargin(string market) { return OfFutures((DBBase db, out double v) => db.GetFuturesMarketMargin(market, out v)); }
        public static (OperationResult, double) GetFuturesMarketPointValue(string market) { return OfFutures((DBBase db, out double v) => db.GetFuturesMarketPointValue(market, out v)); }
        public static (OperationResult, double) GetFuturesMarketTickSize(string market) { return OfFutures((DBBase db, out double v) => db.GetFuturesMarketTickSize(market, out v)); }
        public static (OperationResult, string) GetFuturesMarketSessionType(string session) { return OfFutures((DBBase db, out string v) => db.GetFuturesMarketSessionType(session, out v)); }
        public static (OperationResult, List<string>) GetFuturesMarketSymbols() { return Listed(OfFutures((DBBase db, out List<string> v) => db.GetFuturesMarketSymbols(out v))); }
        public static (OperationResult, List<string>) GetFuturesMarketSessionSymbols() { return Listed(OfFutures((DBBase db, out List<string> v) => db.GetFuturesMarketSessionSymbols(out v))); }
        public static (OperationResult, List<string>) GetFuturesMarketSessionContracts(string session) { return Listed(OfFutures((DBBase db, out List<string> v) => db.GetFuturesMarketSessionContracts(session, out v))); }
        public static (OperationResult, string) GetFuturesMarketName(string market) { return TextOfFutures(db => db.GetFuturesMarketName(market)); }
        public static (OperationResult, string) GetFuturesMarketSessionName(string session) { return TextOfFutures(db => db.GetFuturesMarketSessionName(session)); }

        #endregion

        #region bars and series

        /// <summary>
        /// Bars of interval D, W, M, Q or Y from start to end, the last limit of them (all when
        /// limit &lt; 0). Without showIncompleteBar the last bar goes when its period runs on past
        /// yesterday; forceZeroVolumeOnSuspendedBars gives padded bars (status 15 and up) volume 0.
        /// The bars carry their record status whether or not getmetadata is asked for.
        /// </summary>
        public static (OperationResult, List<RecOHLC>) GetData(int assetID, DateTime start, DateTime end, PaddingType paddingSetting, AdjustmentType adjustmentSetting, int limit, string interval, bool showIncompleteBar = true, bool forceZeroVolumeOnSuspendedBars = false, bool getmetadata = false)
        {
            DBBase db = DBBaseOfAsset(assetID);
            if (db == null)
                return (OperationResult.AccessDenied, new List<RecOHLC>());
            OperationResult result = db.GetData(assetID, out List<RecOHLC> daily, start, end, paddingSetting, adjustmentSetting, -1);
            if (!result.IsSuccess())
                return (result, new List<RecOHLC>());
            List<RecOHLC> bars = db.ToInterval(daily, interval);
            if (!showIncompleteBar && bars.Count > 0 && PeriodEnd(bars[bars.Count - 1].Date, interval) >= DateTime.Today)
                bars.RemoveAt(bars.Count - 1);
            if (forceZeroVolumeOnSuspendedBars)
                foreach (RecOHLC bar in bars.Where(b => b.Status >= 15))
                    bar.Volume = 0;
            return (result, Last(bars, limit));
        }

        /// <summary>The last day of the period of interval that holds date.</summary>
        static DateTime PeriodEnd(DateTime date, string interval)
        {
            date = date.Date;
            switch (interval)
            {
                case "W": return date.AddDays(6 - (int)date.DayOfWeek);
                case "M": return new DateTime(date.Year, date.Month, 1).AddMonths(1).AddDays(-1);
                case "Q": return new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1).AddMonths(3).AddDays(-1);
                case "Y": return new DateTime(date.Year, 12, 31);
                default: return date;
            }
        }

        static List<T> Last<T>(List<T> list, int limit)
        {
            if (limit >= 0 && list.Count > limit)
                list.RemoveRange(0, list.Count - limit);
            return list;
        }

        /// <summary>The close of the unadjusted bars, one value a bar.</summary>
        public static (OperationResult, List<RecIndicator>) GetUnadjustedCloseTimeSeries(int assetid, DateTime start, DateTime end, PaddingType paddingSetting, int limit, string interval, bool showIncompleteBar)
        {
            var (result, bars) = GetData(assetid, start, end, paddingSetting, AdjustmentType.None, limit, interval, showIncompleteBar);
            return (result, bars.Select(b => new RecIndicator(b.Date, b.Close)).ToList());
        }

        public static (OperationResult, List<RecIndicator>) GetPaddingStatusTimeSeries(int assetid, DateTime start, DateTime end, PaddingType paddingSetting, int limit, bool showIncompleteBar)
        {
            OperationResult result = GetPaddingStatusTimeSeries(assetid, out List<RecIndicator> series, start, end, paddingSetting);
            if (!showIncompleteBar && series.Count > 0 && series[series.Count - 1].Date.Date >= DateTime.Today)
                series.RemoveAt(series.Count - 1);
            return (result, Last(series, limit));
        }

        /// <summary>1 on the days the asset was a blank-check company (SPAC), else 0.</summary>
        public static (OperationResult, List<RecIndicator>) GetBlankCheckCompanyTimeSeries(int assetid, DateTime start, DateTime end, PaddingType paddingSetting, int limit)
        {
            DBBase db = DBBaseOfAsset(assetid);
            if (db == null)
                return (OperationResult.AccessDenied, new List<RecIndicator>());
            OperationResult result = GetValidDates(assetid, out List<RecIndicator> series, start, end, paddingSetting);
            if (result.IsSuccess())
                result = db.GetBlankCheckCompanyTimeSeries(assetid, ref series);
            return (result, Last(series, limit));
        }

        public static (OperationResult, List<RecIndicator>) GetIndexConstituentTimeSeries(int assetid, string indexname, DateTime start, DateTime end, PaddingType paddingSetting, int limit)
        {
            OperationResult result = GetIndexConstituentTimeSeries(assetid, out List<RecIndicator> series, indexname, start, end, paddingSetting);
            return (result, Last(series, limit));
        }

        public static (OperationResult, List<RecIndicator>) GetMajorExchangeListedTimeSeries(int assetid, DateTime start, DateTime end, PaddingType paddingSetting, int limit)
        {
            OperationResult result = GetMajorExchangeListedTimeSeries(assetid, out List<RecIndicator> series, start, end, paddingSetting);
            return (result, Last(series, limit));
        }

        public static (OperationResult, List<RecIndicator>) GetCapitalEventTimeSeries(int assetid, DateTime start, DateTime end, PaddingType paddingSetting, int limit)
        {
            OperationResult result = GetCapitalEventTimeSeries(assetid, out List<RecIndicator> series, start, end, paddingSetting);
            return (result, Last(series, limit));
        }

        public static (OperationResult, List<RecIndicator>) GetDividendYieldTimeSeries(int assetid, DateTime start, DateTime end, PaddingType paddingSetting, int limit)
        {
            OperationResult result = GetDividendYieldTimeSeries(assetid, out List<RecIndicator> series, start, end, paddingSetting);
            return (result, Last(series, limit));
        }

        /// <summary>Every dividend of the asset (RealTest's d2 file).</summary>
        public static (OperationResult, List<DividendInfo>) GetRealTestD2(int assetid)
        {
            DBBase db = DBBaseOfAsset(assetid);
            if (db == null)
                return (OperationResult.AccessDenied, new List<DividendInfo>());
            OperationResult result = db.GetDividendInfo(assetid, out List<DividendInfo> dividends);
            return (result, dividends ?? new List<DividendInfo>());
        }

        #endregion
    }
}
