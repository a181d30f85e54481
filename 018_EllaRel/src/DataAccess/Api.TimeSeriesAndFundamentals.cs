/*
 * Routes per-asset market data queries to the database layer: dividends, unadjusted closes, Aux1
 * values, index and major-exchange membership, padding status, dividend yield, capital events,
 * quote dates, fundamentals, web site and domicile. Each call resolves a symbol or asset id
 * through the shared static maps (symbolToAssetidDatabase, assetidToSymbolDatabase or the
 * GetAssetIdAndDatabase/GetSymbolAndDatabase helpers), obtains the owning DBBase with GetDBBaseFor
 * and delegates to it. The membership, padding, yield and capital-event series are built in two
 * steps: GetValidDates first turns the asset's OHLC bars into a date skeleton with zero values,
 * and the DBBase then fills that list passed by ref. The OperationResult overloads return data
 * through out parameters and report an unknown asset or a null DBBase as AccessDenied, while the
 * obsolete overloads return lists or sentinel values directly.
 */
using System;
using System.Collections.Generic;

namespace EllaRel.DataAccess
{
    public static partial class Api
    {
        #region Dividend and Unadjusted Close time series

        /// <summary>
        /// Resolves the symbol to its asset id and database, picks the DBBase that serves that
        /// database and lets it fill the dividend series for the date range; the DBBase's
        /// OperationResult is returned unchanged.
        /// </summary>
        public static OperationResult GetDividendTimeSeries(string symbol, out List<RecIndicator> dividendTimeSeries, DateTime startDate, DateTime endDate)
        {
            // The out list is assigned before any check, so a caller that gets AccessDenied still
            // receives an empty list rather than null.
            dividendTimeSeries = new List<RecIndicator>();
            // An unknown symbol is reported as AccessDenied, not as a separate not-found code;
            // every OperationResult method in this class follows that convention.
            if (!symbolToAssetidDatabase.ContainsKey(symbol)) return OperationResult.AccessDenied;

            var ai = GetAssetIdAndDatabase(symbol);
            // GetDBBaseFor can yield null here, and the next check turns that case into
            // AccessDenied instead of a null dereference.
            DBBase db = GetDBBaseFor(ai.Db);
            if (db == null)
                return OperationResult.AccessDenied;
            // The DBBase call assigns the out list itself, replacing the empty list created at the
            // top.
            return db.GetDividendTimeSeries(ai.AssetID, out dividendTimeSeries, startDate, endDate);
        }

        /// <summary>
        /// Takes an AssetInfo that already carries asset id and database, so no map lookup is made
        /// before choosing the DBBase and asking it for dividend info.
        /// </summary>
        [Obsolete("Use OperationResult and assetid/symbol variant of this method - this method will be removed 2020-03-31")]
        public static List<DividendInfo> GetUnadjustedDividendList(AssetInfo ai, DateTime startDate, DateTime endDate)
        {
            return GetDBBaseFor(ai.DB).GetDividendInfo(ai.AssetID, startDate, endDate);
        }
        [Obsolete("Use OperationResult variant of this method - this method will be removed 2020-03-31")]
        public static List<DividendInfo> GetUnadjustedDividendList(string symbol, DateTime startDate, DateTime endDate)
        {
            // An unknown symbol returns an empty list, which the caller cannot tell apart from an
            // asset that paid no dividends in the range.
            if (!symbolToAssetidDatabase.ContainsKey(symbol)) return new List<DividendInfo>();
            var ai = GetAssetIdAndDatabase(symbol);
            return GetDBBaseFor(ai.Db).GetDividendInfo(ai.AssetID, startDate, endDate);
        }

        [Obsolete("Use OperationResult variant of this method - this method will be removed 2020-03-31")]
        public static List<DividendInfo> GetUnadjustedDividendList(int assetid, DateTime startDate, DateTime endDate)
        {
            // Asset-id form of the lookup above: membership is checked in assetidToSymbolDatabase,
            // and the SymbolDatabase entry is used only for its Db.
            if (!assetidToSymbolDatabase.ContainsKey(assetid)) return new List<DividendInfo>();

            var ai = GetSymbolAndDatabase(assetid);
            var database = ai.Db;
            return GetDBBaseFor(database).GetDividendInfo(assetid, startDate, endDate);
        }

        /// <summary>
        /// Unlike the obsolete list overloads, which call DBBase.GetDividendInfo, this variant
        /// calls DBBase.GetUnadjustedDividendList and hands back its result code.
        /// </summary>
        public static OperationResult GetUnadjustedDividendList(string symbol, out List<DividendInfo> unadjustedDividendList, DateTime startDate, DateTime endDate)
        {
            unadjustedDividendList = new List<DividendInfo>();
            if (!symbolToAssetidDatabase.ContainsKey(symbol)) return OperationResult.AccessDenied;
            var ai = GetAssetIdAndDatabase(symbol);
            DBBase db = GetDBBaseFor(ai.Db);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetUnadjustedDividendList(ai.AssetID, out unadjustedDividendList, startDate, endDate);
        }

        /// <summary>
        /// The caller's asset id is passed straight to the DBBase after the map confirms it is
        /// known; only the database is taken from the map entry.
        /// </summary>
        public static OperationResult GetUnadjustedDividendList(int assetid, out List<DividendInfo> unadjustedDividendList, DateTime startDate, DateTime endDate)
        {
            unadjustedDividendList = new List<DividendInfo>();
            if (!assetidToSymbolDatabase.ContainsKey(assetid)) return OperationResult.AccessDenied;

            // GetSymbolAndDatabase is read for its Db alone; the symbol it also holds is not
            // needed for this query.
            var database = GetSymbolAndDatabase(assetid).Db;
            DBBase db = GetDBBaseFor(database);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetUnadjustedDividendList(assetid, out unadjustedDividendList, startDate, endDate);
        }

        /// <summary>
        /// Returns an empty list for an unknown symbol; otherwise the DBBase's list is returned as
        /// is.
        /// </summary>
        [Obsolete("Use OperationResult variant of this method - this method will be removed 2020-03-31")]
        public static List<RecIndicator> GetUnadjustedCloseTimeSeries(string symbol, DateTime startDate, DateTime endDate)
        {
            if (!symbolToAssetidDatabase.ContainsKey(symbol)) return new List<RecIndicator>();
            var ai = GetAssetIdAndDatabase(symbol);
            return GetDBBaseFor(ai.Db).GetUnadjustedCloseTimeSeries(ai.AssetID, startDate, endDate);
        }

        /// <summary>
        /// Same resolve, select, delegate sequence as the dividend methods, with the DBBase filling
        /// the unadjusted close series through the out parameter.
        /// </summary>
        public static OperationResult GetUnadjustedCloseTimeSeries(string symbol, out List<RecIndicator> unadjustedCloseTimeSeries, DateTime startDate, DateTime endDate)
        {
            unadjustedCloseTimeSeries = new List<RecIndicator>();
            if (!symbolToAssetidDatabase.ContainsKey(symbol)) return OperationResult.AccessDenied;
            var ai = GetAssetIdAndDatabase(symbol);
            DBBase db = GetDBBaseFor(ai.Db);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetUnadjustedCloseTimeSeries(ai.AssetID, out unadjustedCloseTimeSeries, startDate, endDate);
        }

        /// <summary>
        /// Asset-id variant: membership is checked in assetidToSymbolDatabase and the DBBase
        /// receives the caller's asset id unchanged.
        /// </summary>
        public static OperationResult GetUnadjustedCloseTimeSeries(int assetid, out List<RecIndicator> unadjustedCloseTimeSeries, DateTime startDate, DateTime endDate)
        {
            unadjustedCloseTimeSeries = new List<RecIndicator>();
            if (!assetidToSymbolDatabase.ContainsKey(assetid)) return OperationResult.AccessDenied;

            var database = GetSymbolAndDatabase(assetid).Db;
            DBBase db = GetDBBaseFor(database);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetUnadjustedCloseTimeSeries(assetid, out unadjustedCloseTimeSeries, startDate, endDate);
        }

        /// <summary>
        /// An unknown symbol yields an empty list; a known one delegates straight to the DBBase for
        /// the Aux1 series.
        /// </summary>
        [Obsolete("Use OperationResult variant of this method - this method will be removed 2020-03-31")]
        public static List<RecIndicator> GetAux1TimeSeries(string symbol, DateTime startDate, DateTime endDate)
        {
            if (!symbolToAssetidDatabase.ContainsKey(symbol)) return new List<RecIndicator>();
            var ai = GetAssetIdAndDatabase(symbol);
            return GetDBBaseFor(ai.Db).GetAux1TimeSeries(ai.AssetID, startDate, endDate);
        }

        /// <summary>
        /// Unlike the other symbol variants, this one looks the symbol up in the symbolAssetid map,
        /// takes the int asset id it holds and delegates to the asset-id overload, so the database
        /// and DBBase checks happen there.
        /// </summary>
        public static OperationResult GetAux1TimeSeries(string symbol, out List<RecIndicator> aux1TimeSeries, DateTime startDate, DateTime endDate)
        {
            aux1TimeSeries = new List<RecIndicator>();
            if (!symbolAssetid.ContainsKey(symbol)) return OperationResult.AccessDenied;
            // The callee reassigns the out list, so the empty list created above is only what
            // callers see when the symbol lookup fails.
            return GetAux1TimeSeries(symbolAssetid[symbol], out aux1TimeSeries, startDate, endDate);
        }

        /// <summary>
        /// The database is resolved from the asset id, a null DBBase becomes AccessDenied, and
        /// otherwise the DBBase's result and list are passed through.
        /// </summary>
        public static OperationResult GetAux1TimeSeries(int assetid, out List<RecIndicator> aux1TimeSeries, DateTime startDate, DateTime endDate)
        {
            aux1TimeSeries = new List<RecIndicator>();
            if (!assetidToSymbolDatabase.ContainsKey(assetid)) return OperationResult.AccessDenied;
            var database = GetSymbolAndDatabase(assetid).Db;
            DBBase db = GetDBBaseFor(database);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetAux1TimeSeries(assetid, out aux1TimeSeries, startDate, endDate);
        }

        #endregion

        /// <summary>
        /// The pdb argument is not read; dates come from GetData called without padding or
        /// adjustment arguments.
        /// </summary>
        [Obsolete("Use the paddingSettings variant instead.  Advance noitice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetValidDates(int assetid, DateTime startdate, DateTime enddate, Database pdb)
        {
            List<RecOHLC> results = null;
            List<RecIndicator> result2 = new List<RecIndicator>();

            // The && short-circuits, so results.Count is read only after GetData reports success;
            // on failure or with no bars an empty list is returned.
            if (GetData(assetid, out results, startdate, enddate).IsSuccess() && results.Count > 0)
            {
                foreach (RecOHLC ohlc in results)
                {
                    // Each OHLC bar becomes one entry carrying only its date. For example, bars on
                    // three trading days in the range give three entries with those dates and
                    // value 0.0.
                    RecIndicator padding = new RecIndicator();
                    padding.Date = ohlc.Date;
                    padding.value = 0.0;
                    result2.Add(padding);
                }
            }
            return result2;
        }

        /// <summary>
        /// Same skeleton as above, but GetData receives the padding setting and
        /// AdjustmentType.None, so which dates appear depends on the requested padding.
        /// </summary>
        [Obsolete("Use the OperationResult variant instead.  Advance noitice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetValidDates(int assetid, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            List<RecOHLC> results = null;
            List<RecIndicator> result2 = new List<RecIndicator>();

            if (GetData(assetid, out results, startdate, enddate, paddingSetting, AdjustmentType.None).IsSuccess() && results.Count > 0)
            {
                foreach (RecOHLC ohlc in results)
                {
                    RecIndicator padding = new RecIndicator();
                    padding.Date = ohlc.Date;
                    padding.value = 0.0;
                    result2.Add(padding);
                }
            }
            return result2;
        }

        /// <summary>
        /// Builds the date skeleton that every series method below fills in. A GetData failure is
        /// returned unchanged with validDates left empty, and success with no bars gives Success
        /// and an empty list.
        /// </summary>
        public static OperationResult GetValidDates(int assetid, out List<RecIndicator> validDates, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            validDates = new List<RecIndicator>();
            List<RecOHLC> results = null;
            // AdjustmentType.None is fixed: only the dates of the bars are used, so the price
            // adjustment has no bearing on the skeleton.
            var result = GetData(assetid, out results, startdate, enddate, paddingSetting, AdjustmentType.None);
            if (!result.IsSuccess())
            {
                return result;
            }

            if (results.Count > 0)
            {
                foreach (RecOHLC ohlc in results)
                {
                    // Every entry starts at 0.0; the DBBase methods that receive this list by ref
                    // are the ones that set meaningful values.
                    RecIndicator padding = new RecIndicator();
                    padding.Date = ohlc.Date;
                    padding.value = 0.0;
                    validDates.Add(padding);
                }
            }
            return OperationResult.Success;
        }

        /// <summary>
        /// An unknown symbol returns an empty list; otherwise the asset id from the map entry is
        /// used in the asset-id overload below.
        /// </summary>
        [Obsolete("Use method with paddingSeries parameter instead.  Advance notice:  This method will be removed 2020-03-31")]
        public static List<RecIndicator> GetMajorExchangeListedTimeSeries(string symbol, DateTime startdate, DateTime enddate)
        {
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return new List<RecIndicator>();
            return GetMajorExchangeListedTimeSeries(symbolToAssetidDatabase[symbol].AssetID, startdate, enddate);
        }

        [Obsolete("Use method with paddingSeries parameter instead.  This method will be removed 2020-03-31")]
        public static List<RecIndicator> GetMajorExchangeListedTimeSeries(int assetid, DateTime startdate, DateTime enddate)
        {
            // Builds the skeleton with the first GetValidDates overload, then has the private
            // helper mark MajorExchange membership on it.
            List<RecIndicator> MAJEXList = new List<RecIndicator>();

            Database database = assetidToSymbolDatabase[assetid].Db;
            MAJEXList = GetValidDates(assetid, startdate, enddate, database);
            // The private helper leaves an empty skeleton untouched and does not query the DBBase
            // in that case.
            GetIndexConstituentTimeSeries(assetid, "MajorExchange", ref MAJEXList, database);

            return MAJEXList;
        }

        [Obsolete("Use the OperationResult variant instead.  Advanced notice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetMajorExchangeListedTimeSeries(string symbol, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return new List<RecIndicator>();

            return GetMajorExchangeListedTimeSeries(symbolToAssetidDatabase[symbol].AssetID, startdate, enddate, paddingSetting);
        }

        [Obsolete("Use the OperationResult variant instead.  Advanced notice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetMajorExchangeListedTimeSeries(int assetid, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            List<RecIndicator> MAJEXList = new List<RecIndicator>();

            Database database = assetidToSymbolDatabase[assetid].Db;
            MAJEXList = GetValidDates(assetid, startdate, enddate, paddingSetting);
            var db = GetDBBaseFor(database);
            // This call has no empty-list guard; the DBBase receives the list by ref even when no
            // dates were found, and its result code is discarded.
            db.GetIndexConstituentTimeSeries(assetid, "MajorExchange", ref MAJEXList);
            
            return MAJEXList;
        }

        /// <summary>
        /// An unknown symbol gives AccessDenied with an empty list; otherwise the asset id from the
        /// map entry is used in the asset-id overload.
        /// </summary>
        public static OperationResult GetMajorExchangeListedTimeSeries(string symbol, out List<RecIndicator> majorExchangeListedTimeSeries, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            majorExchangeListedTimeSeries = new List<RecIndicator>();
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return OperationResult.AccessDenied;

            return GetMajorExchangeListedTimeSeries(symbolToAssetidDatabase[symbol].AssetID, out majorExchangeListedTimeSeries, startdate, enddate, paddingSetting);
        }

        /// <summary>
        /// Two-step build: the date skeleton from GetValidDates, then the DBBase fills
        /// MajorExchange membership into that same list through the ref parameter.
        /// </summary>
        public static OperationResult GetMajorExchangeListedTimeSeries(int assetid, out List<RecIndicator> majorExchangeListedTimeSeries, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            majorExchangeListedTimeSeries = new List<RecIndicator>();
            if (!assetidToSymbolDatabase.ContainsKey(assetid))
                return OperationResult.AccessDenied;

            // The owning database is read from the map entry confirmed above, before any data is
            // fetched.
            Database database = assetidToSymbolDatabase[assetid].Db;
            // GetValidDates assigns the out list; if it fails, its result is returned and the
            // caller keeps whatever list it left.
            var validDatesResult = GetValidDates(assetid, out majorExchangeListedTimeSeries, startdate, enddate, paddingSetting);
            if (!validDatesResult.IsSuccess())
            {
                return validDatesResult;
            }
            var db = GetDBBaseFor(database);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            // Because the list goes by ref, the DBBase may update the entries in place or replace
            // the list, and the caller sees either; its OperationResult becomes this method's
            // result.
            return db.GetIndexConstituentTimeSeries(assetid, "MajorExchange", ref majorExchangeListedTimeSeries);
        }

        [Obsolete("Use paddingSetting variant instead.  Advance noitice:  This method will be removed on or after 20200331")]
        public static List<RecIndicator> GetPaddingStatusTimeSeries(int assetid, DateTime startdate, DateTime enddate)
        {
            List<RecIndicator> PADDINGList = new List<RecIndicator>();

            if (!assetidToSymbolDatabase.ContainsKey(assetid)) 
                return PADDINGList;

            // The OperationResult is discarded; the list is returned in whatever state the call
            // left it.
            GetPaddingStatusTimeSeries(assetid, out PADDINGList, startdate, enddate, globalPaddingType);

            return PADDINGList;
        }

        [Obsolete("Use paddingSetting variant instead.  Advance noitice:  This methid will be removed on or after 20200331")]
        public static List<RecIndicator> GetPaddingStatusTimeSeries(string symbol, DateTime startdate, DateTime enddate)
        {
            // Resolves the symbol and forwards to the padding-aware list overload with
            // globalPaddingType.
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return new List<RecIndicator>();
            
            return GetPaddingStatusTimeSeries(symbolToAssetidDatabase[symbol].AssetID, startdate, enddate, globalPaddingType);
        }

        [Obsolete("Use the OperationResult variant instead.  Advanced notice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetPaddingStatusTimeSeries(string symbol, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return new List<RecIndicator>();

            return GetPaddingStatusTimeSeries(symbolToAssetidDatabase[symbol].AssetID, startdate, enddate, paddingSetting);
        }

        [Obsolete("Use the OperationResult variant instead.  Advanced notice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetPaddingStatusTimeSeries(int assetid, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            // The list is replaced by the out argument of the call below, so the initial
            // allocation is only a default; the result code is ignored.
            List<RecIndicator> PADDINGList = new List<RecIndicator>();

            GetPaddingStatusTimeSeries(assetid, out PADDINGList, startdate, enddate, paddingSetting);

            return PADDINGList;
        }

        /// <summary>
        /// Unknown symbol gives AccessDenied; otherwise the asset id from the map entry is used in
        /// the asset-id overload.
        /// </summary>
        public static OperationResult GetPaddingStatusTimeSeries(string symbol, out List<RecIndicator> paddingStatusTimeSeries, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            paddingStatusTimeSeries = new List<RecIndicator>();
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return OperationResult.AccessDenied;

            return GetPaddingStatusTimeSeries(symbolToAssetidDatabase[symbol].AssetID, out paddingStatusTimeSeries, startdate, enddate, paddingSetting);
        }

        /// <summary>
        /// Same two-step build as the other series, with one difference: when the skeleton is empty
        /// the method returns Success without consulting the DBBase.
        /// </summary>
        public static OperationResult GetPaddingStatusTimeSeries(int assetid, out List<RecIndicator> paddingStatusTimeSeries, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            paddingStatusTimeSeries = new List<RecIndicator>();

            // The known-asset check goes through AssetidToSymbolDatabase, while the database is
            // read through assetidToSymbolDatabase on the next step.
            if (!AssetidToSymbolDatabase.ContainsKey(assetid)) 
                return OperationResult.AccessDenied;

            Database database = assetidToSymbolDatabase[assetid].Db;
            var result = GetValidDates(assetid, out paddingStatusTimeSeries, startdate, enddate, paddingSetting);
            if (!result.IsSuccess())
            {
                return result;
            }
            // For example, a range with no bars gives Success and an empty list; no DBBase is
            // looked up, so a missing DBBase is not reported in that case.
            if (paddingStatusTimeSeries.Count == 0)
            {
                return OperationResult.Success;
            }
            var db = GetDBBaseFor(database);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            // The padding setting goes to the DBBase too, so the status values can reflect which
            // dates were padded in the skeleton.
            return db.GetPaddingStatusTimeSeries(assetid, ref paddingStatusTimeSeries, paddingSetting);
        }

        [Obsolete("Use paddingSetting variant of this method instead.   !!! NOTE !!!!  This method will be removed after 2020-03-31")]
        public static List<RecIndicator> GetIndexConstituentTimeSeries(string symbol, string indexname, DateTime startdate, DateTime enddate)
        {
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return new List<RecIndicator>();
            
            return GetIndexConstituentTimeSeries(symbolToAssetidDatabase[symbol].AssetID, indexname, startdate, enddate);
        }

        /// <summary>
        /// Builds the skeleton with globalPaddingType and fills membership for the named index
        /// through the private helper.
        /// </summary>
        [Obsolete("Use paddingSetting variant of this method instead.   !!! NOTE !!!!  This method will be removed after 2020-03-31")]
        public static List<RecIndicator> GetIndexConstituentTimeSeries(int assetid, string indexname, DateTime startdate, DateTime enddate)
        {
            List<RecIndicator> MAJEXList = new List<RecIndicator>();

            // Read with the indexer and no prior key check, unlike the OperationResult overloads,
            // which check the asset id first.
            Database database = assetidToSymbolDatabase[assetid].Db;
            MAJEXList = GetValidDates(assetid, startdate, enddate, globalPaddingType);
            GetIndexConstituentTimeSeries(assetid, indexname, ref MAJEXList, database);

            return MAJEXList;
        }

        [Obsolete("Use the OperationResult variant instead.  Advanced notice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetIndexConstituentTimeSeries(string symbol, string indexname, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return new List<RecIndicator>();

            return GetIndexConstituentTimeSeries(symbolToAssetidDatabase[symbol].AssetID, indexname, startdate, enddate, paddingSetting);
        }

        [Obsolete("Use the OperationResult variant instead.  Advanced notice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetIndexConstituentTimeSeries(int assetid, string indexname, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            // The padding-aware GetValidDates result code is not checked; the helper below still
            // skips the DBBase when the list came back empty.
            List<RecIndicator> MAJEXList = new List<RecIndicator>();

            Database database = assetidToSymbolDatabase[assetid].Db;
            GetValidDates(assetid, out MAJEXList, startdate, enddate, paddingSetting);
            GetIndexConstituentTimeSeries(assetid, indexname, ref MAJEXList, database);

            return MAJEXList;
        }

        [Obsolete("Use the OperationResult variant instead.  Advanced notice:  This method will be removed on or after 2020-03-31")]
        static private void GetIndexConstituentTimeSeries(int assetID, string indexname, ref List<RecIndicator> result, Database pdb)
        {
            if (result.Count == 0)
                return;
            // The DBBase updates the list through the ref parameter, so the caller's variable
            // reflects the filled values.
            GetDBBaseFor(pdb).GetIndexConstituentTimeSeries(assetID, indexname, ref result);
        }

        /// <summary>
        /// Unknown symbol gives AccessDenied; otherwise the asset id from the map entry is passed
        /// on together with the index name.
        /// </summary>
        public static OperationResult GetIndexConstituentTimeSeries(string symbol, out List<RecIndicator> indexConstituentTimeSeries, string indexname, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            indexConstituentTimeSeries = new List<RecIndicator>();
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return OperationResult.AccessDenied;

            return GetIndexConstituentTimeSeries(symbolToAssetidDatabase[symbol].AssetID, out indexConstituentTimeSeries, indexname, startdate, enddate, paddingSetting);
        }

        /// <summary>
        /// Generic form of the major-exchange method: the skeleton from GetValidDates is filled by
        /// the DBBase for the given index name, and the DBBase's result is returned.
        /// </summary>
        public static OperationResult GetIndexConstituentTimeSeries(int assetid, out List<RecIndicator> indexConstituentTimeSeries, string indexname, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            indexConstituentTimeSeries = new List<RecIndicator>();
            if (!assetidToSymbolDatabase.ContainsKey(assetid))
                return OperationResult.AccessDenied;

            Database database = assetidToSymbolDatabase[assetid].Db;
            OperationResult result = GetValidDates(assetid, out indexConstituentTimeSeries, startdate, enddate, paddingSetting);
            if (!result.IsSuccess())
            {
                return result;
            }
            var db = GetDBBaseFor(database);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetIndexConstituentTimeSeries(assetid, indexname, ref indexConstituentTimeSeries);
        }

        [Obsolete("Use the OperationResult variant instead.  Advanced notice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetDividendYieldTimeSeries(string symbol, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return new List<RecIndicator>();

            return GetDividendYieldTimeSeries(symbolToAssetidDatabase[symbol].AssetID, startdate, enddate, paddingSetting);
        }

        [Obsolete("Use the OperationResult variant instead.  Advanced notice:  This method will be removed on or after 2020-03-31")]
        public static List<RecIndicator> GetDividendYieldTimeSeries(int assetid, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            // Builds the skeleton with the padding setting, then lets the private helper fill
            // dividend yield values into it.
            List<RecIndicator> DYIELDList = new List<RecIndicator>();

            Database database = assetidToSymbolDatabase[assetid].Db;
            DYIELDList = GetValidDates(assetid, startdate, enddate, paddingSetting);
            GetDividendYieldTimeSeries(assetid, ref DYIELDList, database, paddingSetting);

            return DYIELDList;
        }

        /// <summary>
        /// Returns silently when the skeleton is empty or no DBBase is available, leaving the list
        /// as received: empty, or with the 0.0 values from GetValidDates.
        /// </summary>
        static private void GetDividendYieldTimeSeries(int assetID, ref List<RecIndicator> result, Database pdb, PaddingType paddingSetting)
        {
            if (result.Count == 0)
                return;
            var db = GetDBBaseFor(pdb);
            if (db == null)
            {
                return;
            }
            // The padding setting is passed on so the DBBase can take it into account when filling
            // yields for padded dates.
            db.GetDividendYieldTimeSeries(assetID, ref result, paddingSetting);
        }
        
        public static OperationResult GetDividendYieldTimeSeries(string symbol, out List<RecIndicator> dividendYieldTimeSeries, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            dividendYieldTimeSeries = new List<RecIndicator>();
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return OperationResult.AccessDenied;

            return GetDividendYieldTimeSeries(symbolToAssetidDatabase[symbol].AssetID, out dividendYieldTimeSeries, startdate, enddate, paddingSetting);
        }

        /// <summary>
        /// Same validate, skeleton, DBBase fill sequence as the membership series, with the padding
        /// setting passed to the DBBase as well.
        /// </summary>
        public static OperationResult GetDividendYieldTimeSeries(int assetid, out List<RecIndicator> dividendYieldTimeSeries, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            dividendYieldTimeSeries = new List<RecIndicator>();
            if (!assetidToSymbolDatabase.ContainsKey(assetid))
                return OperationResult.AccessDenied;

            Database database = assetidToSymbolDatabase[assetid].Db;
            // A GetValidDates failure stops the method here, and the caller receives that failure
            // result with the list GetValidDates produced.
            var result = GetValidDates(assetid, out dividendYieldTimeSeries, startdate, enddate, paddingSetting);
            if (!result.IsSuccess())
                return result;
            var db = GetDBBaseFor(database);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetDividendYieldTimeSeries(assetid, ref dividendYieldTimeSeries, paddingSetting);
        }

        public static OperationResult GetCapitalEventTimeSeries(string symbol, out List<RecIndicator> capitalEventTimeSeries, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            capitalEventTimeSeries = new List<RecIndicator>();
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
                return OperationResult.AccessDenied;

            return GetCapitalEventTimeSeries(symbolToAssetidDatabase[symbol].AssetID, out capitalEventTimeSeries, startdate, enddate, paddingSetting);
        }

        /// <summary>
        /// The padding setting shapes only the date skeleton; the DBBase call that fills capital
        /// events does not take it.
        /// </summary>
        public static OperationResult GetCapitalEventTimeSeries(int assetid, out List<RecIndicator> capitalEventTimeSeries, DateTime startdate, DateTime enddate, PaddingType paddingSetting)
        {
            capitalEventTimeSeries = new List<RecIndicator>();
            if (!assetidToSymbolDatabase.ContainsKey(assetid))
                return OperationResult.AccessDenied;

            Database database = assetidToSymbolDatabase[assetid].Db;
            var result = GetValidDates(assetid, out capitalEventTimeSeries, startdate, enddate, paddingSetting);
            if (!result.IsSuccess())
            {
                return result;
            }
            var db = GetDBBaseFor(database);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            // The DBBase receives the skeleton by ref and its OperationResult is returned as this
            // method's result.
            return db.GetCapitalEventTimeSeries(assetid, ref capitalEventTimeSeries);
        }

        /// <summary>
        /// Returns DateTime.MaxValue when GetSymbolAndDatabase finds no entry; here the null return
        /// is the unknown-asset check instead of a ContainsKey test.
        /// </summary>
        [Obsolete("Use OperationResult variant on this call instead.  This call will be retired 2020-03-31")]
        public static DateTime GetSecondLastQuotedDate(int assetID)
        {
            SymbolDatabase symbolDatabase = GetSymbolAndDatabase(assetID);
            if (symbolDatabase == null)
                return DateTime.MaxValue;
            return GetDBBaseFor(symbolDatabase.Db).GetSecondLastQuotedDate(assetID);
        }

        [Obsolete("Use OperationResult variant on this call instead.  This call will be retired 2020-03-31")]
        public static DateTime GetSecondLastQuotedDate(string symbol)
        {
            // A null AssetidDatabase marks an unknown symbol and gives the DateTime.MaxValue
            // sentinel.
            AssetidDatabase ai = GetAssetIdAndDatabase(symbol);
            if (ai == null)
                return DateTime.MaxValue;
            return GetDBBaseFor(ai.Db).GetSecondLastQuotedDate(ai.AssetID);
        }

        /// <summary>
        /// The out date defaults to DateTime.MaxValue, so a caller sees that sentinel together with
        /// AccessDenied for an unknown asset or missing DBBase.
        /// </summary>
        public static OperationResult GetSecondLastQuotedDate(int assetID, out DateTime secondlastquoteddate)
        {
            secondlastquoteddate = DateTime.MaxValue;
            SymbolDatabase symbolDatabase = GetSymbolAndDatabase(assetID);
            if (symbolDatabase == null)
                return OperationResult.AccessDenied;
            var db =  GetDBBaseFor(symbolDatabase.Db);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetSecondLastQuotedDate(assetID, out secondlastquoteddate);
        }

        /// <summary>
        /// Symbol form: GetAssetIdAndDatabase gives both the asset id and the database, and the
        /// DBBase supplies both the date and the result code.
        /// </summary>
        public static OperationResult GetSecondLastQuotedDate(string symbol, out DateTime secondlastquoteddate)
        {
            secondlastquoteddate = DateTime.MaxValue;
            AssetidDatabase ai = GetAssetIdAndDatabase(symbol);
            if (ai == null)
                return OperationResult.AccessDenied;
            var db = GetDBBaseFor(ai.Db);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetSecondLastQuotedDate(ai.AssetID, out secondlastquoteddate);
        }

        /// <summary>
        /// The out parameter is named secondlastquoteddate but receives the value from
        /// DBBase.GetLastQuotedDate, with DateTime.MaxValue as the default on failure.
        /// </summary>
        public static OperationResult GetLastQuotedDate(int assetID, out DateTime secondlastquoteddate)
        {
            secondlastquoteddate = DateTime.MaxValue;
            var symbolDatabase = GetSymbolAndDatabase(assetID);
            if (symbolDatabase == null)
                return OperationResult.AccessDenied;
            var db = GetDBBaseFor(symbolDatabase.Db);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetLastQuotedDate(assetID, out secondlastquoteddate);
        }
        

        /// <summary>
        /// Symbol form of the last quoted date lookup; an unknown symbol or a missing DBBase leaves
        /// the out date at DateTime.MaxValue with AccessDenied.
        /// </summary>
        public static OperationResult GetLastQuotedDate(string symbol, out DateTime secondlastquoteddate)
        {
            secondlastquoteddate = DateTime.MaxValue;
            AssetidDatabase ai = GetAssetIdAndDatabase(symbol);
            if (ai == null)
                return OperationResult.AccessDenied;
            var db = GetDBBaseFor(ai.Db);
            if (db == null)
            {
                return OperationResult.AccessDenied;
            }
            return db.GetLastQuotedDate(ai.AssetID, out secondlastquoteddate);
        }

        /// <summary>
        /// Without an OperationResult, DateTime.MaxValue stands for both an unknown asset and a
        /// missing DBBase, so callers must compare against that sentinel.
        /// </summary>
        public static DateTime GetPriorDayFND(int assetID)
        {
            SymbolDatabase symbolDatabase = GetSymbolAndDatabase(assetID);
            if (symbolDatabase == null)
                return DateTime.MaxValue;
            var db = GetDBBaseFor(symbolDatabase.Db);
            if (db == null)
            {
                return DateTime.MaxValue;
            }
            return db.GetPriorDayFND(assetID);
        }

        /// <summary>
        /// Symbol form: the same DateTime.MaxValue sentinel covers both an unknown symbol and a
        /// missing DBBase.
        /// </summary>
        public static DateTime GetPriorDayFND(string symbol)
        {
            AssetidDatabase assetidDatabase = GetAssetIdAndDatabase(symbol);
            if (assetidDatabase == null)
                return DateTime.MaxValue;
            var db = GetDBBaseFor(assetidDatabase.Db);
            if (db == null)
            {
                return DateTime.MaxValue;
            }
            return db.GetPriorDayFND(assetidDatabase.AssetID);
        }

        /// <summary>
        /// The field name is passed unchanged to DBBase.GetFundamentalsData; an unknown symbol and
        /// a missing DBBase both give null, so null alone does not say which step failed.
        /// </summary>
        public static double? GetFundamentals(string symbol, string field)
        {
            AssetidDatabase assetidDatabase = GetAssetIdAndDatabase(symbol);
            if (assetidDatabase == null)
                return null;
            var db = GetDBBaseFor(assetidDatabase.Db);
            if (db == null)
            {
                return null;
            }
            return db.GetFundamentalsData(assetidDatabase.AssetID, field);
        }

        /// <summary>
        /// Returns the date attached to a fundamentals field, with the same null result for an
        /// unknown symbol or a missing DBBase as GetFundamentals.
        /// </summary>
        public static DateTime? GetFundamentalsDate(string symbol, string field)
        {
            AssetidDatabase assetidDatabase = GetAssetIdAndDatabase(symbol);
            if (assetidDatabase == null)
                return null;
            var db = GetDBBaseFor(assetidDatabase.Db);
            if (db == null)
            {
                return null;
            }
            return db.GetFundamentalsDate(assetidDatabase.AssetID, field);
        }

        #region utility functions

        /// <summary>
        /// Returns an empty string for an unknown symbol or a missing DBBase; otherwise the
        /// DBBase's value is returned.
        /// </summary>
        public static string GetWebSite(string symbol)
        {
            AssetidDatabase assetidDatabase = GetAssetIdAndDatabase(symbol);
            if (assetidDatabase == null)
                return "";
            var db = GetDBBaseFor(assetidDatabase.Db);
            if (db == null)
            {
                return "";
            }
            return db.GetWebSite(assetidDatabase.AssetID);
        }

        /// <summary>
        /// Same lookup as GetWebSite, with an empty string for an unknown symbol or a missing
        /// DBBase.
        /// </summary>
        public static string GetDomicile(string symbol)
        {
            AssetidDatabase assetidDatabase = GetAssetIdAndDatabase(symbol);
            if (assetidDatabase == null)
                return "";
            var db = GetDBBaseFor(assetidDatabase.Db);
            if (db == null)
            {
                return "";
            }
            return db.GetDomicile(assetidDatabase.AssetID);
        }

        #endregion

    }
}
