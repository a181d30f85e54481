/*
 * Turns a chronological list of daily OHLC records into monthly or weekly bars, and reads asset
 * details and per-date indicator series through the core database connection. The bar builders
 * walk the daily list once and close a bar when the calendar month or trading week changes. They
 * then use the MonthlyChart or WeeklyChart setting to decide whether the trailing partial bar is
 * kept, and finally trim to the newest limit bars. The single-asset lookups build a parameterised
 * command on dbCoreCon, read the first row through NGTable, and fall back to defaults or null when
 * nothing matches or an exception occurs. The dividend-yield and padding-status series write
 * values only into caller-supplied result entries whose date matches a fetched record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Nis.Data;
using Nis.Tools;



namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        #region Construct OHLC Dataset Functions

        /// <summary>
        /// Merges daily records into one bar per calendar month. Each bar's Date is the last daily
        /// date seen in that month and Open comes from its first day. High and Low are the
        /// extremes. Close, Aux2 and, for contfuture, Aux1 come from the last day. Volume and Aux3
        /// are summed, as is Aux1 for every other database. A limit of -1 keeps every bar.
        /// </summary>
        private List<RecOHLC> processTableMonthly(List<RecOHLC> interimDaily, int limit)
        {
            List<RecOHLC> _monthlyList = new List<RecOHLC>();
            RecOHLC _currentRecord = null;

            int _currentMonth = 0;
            int _currentYear = 0;
            DateTime dateLastRecord = DateTime.MinValue;

            foreach (RecOHLC _dailyRecord in interimDaily)
            {
                // The first record seeds the bar with Volume and Aux3 at zero, and Aux1 at zero
                // outside contfuture, because the accumulation below adds this same record once;
                // seeding with its Volume would count it twice.
                if (_currentRecord == null)
                {
                    _currentRecord = new RecOHLC(_dailyRecord.Date,
                                _dailyRecord.Open,
                                _dailyRecord.High,
                                _dailyRecord.Low,
                                _dailyRecord.Close,
                                0,
                                DB == Database.contfuture ? _dailyRecord.Aux1 : 0,
                                0,
                                0,
                                _dailyRecord.Status);
                    _currentMonth = _dailyRecord.Date.Month;
                    _currentYear = _dailyRecord.Date.Year;
                }

                // A month or year change closes the finished bar and seeds a new one from this
                // record. Comparing the year as well stops the same month in consecutive years
                // from merging into one bar.
                if ((_dailyRecord.Date.Month != _currentMonth) ||
                    (_dailyRecord.Date.Year != _currentYear))
                {
                    _currentMonth = _dailyRecord.Date.Month;
                    _currentYear = _dailyRecord.Date.Year;
                    _monthlyList.Add(_currentRecord);
                    _currentRecord = new RecOHLC(_dailyRecord.Date,
                                _dailyRecord.Open,
                                _dailyRecord.High,
                                _dailyRecord.Low,
                                _dailyRecord.Close,
                                0,
                                DB == Database.contfuture ? _dailyRecord.Aux1 : 0,
                                0,
                                0,
                                _dailyRecord.Status);
                }

                // Accumulation runs for every record, including the one that just seeded a bar,
                // which is why seeded bars start from zeroed sums.
                if (_dailyRecord.High > _currentRecord.High) _currentRecord.High = _dailyRecord.High;
                if (_dailyRecord.Low < _currentRecord.Low) _currentRecord.Low = _dailyRecord.Low;
                _currentRecord.Close = _dailyRecord.Close;
                _currentRecord.Date = _dailyRecord.Date;

                _currentRecord.Volume += _dailyRecord.Volume;
                _currentRecord.Aux3 += _dailyRecord.Aux3;

                // For contfuture, Aux1 takes the latest day's value instead of a running total.
                if (DB == Database.contfuture)
                {
                    _currentRecord.Aux1 = _dailyRecord.Aux1;
                }
                else
                {
                    _currentRecord.Aux1 += _dailyRecord.Aux1;
                }
                _currentRecord.Aux2 = _dailyRecord.Aux2;
                dateLastRecord = _dailyRecord.Date;
            }

            // The last bar may cover only part of a month. It is kept when the chart type is
            // Standard or its last date reaches the month's final weekday. With EstimatedHolidays
            // it is also kept once the clock has moved into a later month. Any other setting drops
            // it.
            if (_currentRecord != null)
            {
                if (MonthlyChart == MonthlyChartType.Standard || IsEndOfMonth(_currentRecord.Date))
                {
                    _monthlyList.Add(_currentRecord);
                }
                else if (MonthlyChart == MonthlyChartType.EstimatedHolidays)
                {
                    // Example: with the last data in month 3 of one year and the clock in month 1
                    // of the next, 3 < 1 fails but the year test passes, so the bar is added. Data
                    // from the current month and year is dropped.
                    if (dateLastRecord.Month < DateTime.Now.Month ||
                        dateLastRecord.Year < DateTime.Now.Year)
                        _monthlyList.Add(_currentRecord);
                }
            }

            // Trims from the front so the newest bars survive. For example, 30 bars with a limit
            // of 24 removes the first 6, and a limit of 0 empties the list.
            if (limit > -1 && _monthlyList.Count > limit)
            {
                int _toRemove = _monthlyList.Count - limit;
                _monthlyList.RemoveRange(0, _toRemove);
            }

            return _monthlyList;
        }

        /// <summary>
        /// Reports whether a date falls on or after the last Monday-to-Friday day of its month;
        /// public holidays are not considered.
        /// </summary>
        private bool IsEndOfMonth(DateTime lastDayOfData)
        {
            // Starting at 01:00 on the first, adding a month and subtracting two hours lands at
            // 23:00 on the last day of the month, whatever its length and including leap years.
            DateTime _endOfMonth = new DateTime(lastDayOfData.Year, lastDayOfData.Month, 1, 1, 0, 0);
            _endOfMonth = _endOfMonth.AddMonths(1).AddHours(-2);
            // Weekend days are stepped back one at a time, so a month ending on a Sunday resolves
            // to the Friday two days earlier.
            while (_endOfMonth.DayOfWeek == DayOfWeek.Saturday ||
                   _endOfMonth.DayOfWeek == DayOfWeek.Sunday)
                _endOfMonth = _endOfMonth.AddDays(-1);

            // Only date parts are compared, so any time on or after that final weekday counts as
            // month end.
            if (lastDayOfData.Date < _endOfMonth.Date)
                return false;

            return true;
        }

        private List<RecOHLC> processTableWeekly(List<RecOHLC> interimDaily)
        {
            // A limit of -1 disables trimming, so every weekly bar is returned.
            return processTableWeekly(interimDaily, -1);
        }

        /// <summary>
        /// Merges daily records into weekly bars with the same field rules as the monthly builder.
        /// Open comes from the first day, High and Low are extremes, and Close, Date and Aux2 come
        /// from the last day. Volume and Aux3 are summed. Aux1 is summed too, except for
        /// contfuture, which keeps the latest value.
        /// </summary>
        private List<RecOHLC> processTableWeekly(List<RecOHLC> interimDaily, int limit)
        {
            List<RecOHLC> _weeklyList = new List<RecOHLC>();
            RecOHLC _currentRecord = null;

            int _currentDay = -1;
            double _lastDate = 0;
            foreach (RecOHLC _dailyRecord in interimDaily)
            {
                // The seed copies every field of the first record, then clears the sums the loop
                // will add this record into. Setting _currentDay to -1 ensures the first record
                // cannot trigger a week break.
                if (_currentRecord == null)
                {
                    _currentRecord = new RecOHLC(_dailyRecord.Date,
                                _dailyRecord.Open,
                                _dailyRecord.High,
                                _dailyRecord.Low,
                                _dailyRecord.Close,
                                _dailyRecord.Volume,
                                _dailyRecord.Aux1,
                                _dailyRecord.Aux2,
                                _dailyRecord.Aux3,
                                _dailyRecord.Status);

                    _currentRecord.Volume = 0;
                    if (DB != Database.contfuture)
                    {
                        _currentRecord.Aux1 = 0;
                    }

                    _currentRecord.Aux3 = 0;
                    _currentDay = -1;
                    _lastDate = _dailyRecord.Date.Date.ToOADate();
                }

                // A new week starts when the weekday number (Sunday 0 to Saturday 6) does not
                // rise, or when more than 6 days have passed since the previous record's date.
                // Example: Thursday (4) then Monday (1) splits because 1 <= 4. Monday then a
                // Tuesday eight days later splits on the gap, even though 2 > 1.
                if ((int)_dailyRecord.Date.DayOfWeek <= _currentDay || 
                    (_dailyRecord.Date.ToOADate() - _lastDate > 6.0))
                {
                    _weeklyList.Add(_currentRecord);
                    _currentRecord = new RecOHLC(_dailyRecord.Date,
                                _dailyRecord.Open,
                                _dailyRecord.High,
                                _dailyRecord.Low,
                                _dailyRecord.Close,
                                _dailyRecord.Volume,
                                _dailyRecord.Aux1,
                                _dailyRecord.Aux2,
                                _dailyRecord.Aux3,
                                _dailyRecord.Status);

                    _currentRecord.Volume = 0;
                    if (DB != Database.contfuture)
                    {
                        _currentRecord.Aux1 = 0;
                    }
                    _currentRecord.Aux3 = 0;
                }


                // These steps also apply to the record that just seeded a week, which is why the
                // seed's sums were cleared.
                if (_dailyRecord.High > _currentRecord.High) _currentRecord.High = _dailyRecord.High;
                if (_dailyRecord.Low < _currentRecord.Low) _currentRecord.Low = _dailyRecord.Low;
                _currentRecord.Close = _dailyRecord.Close;
                _currentRecord.Date = _dailyRecord.Date;

                _currentRecord.Volume += _dailyRecord.Volume;
                if (DB == Database.contfuture)
                {
                    _currentRecord.Aux1 = _dailyRecord.Aux1;
                }
                else
                {
                    _currentRecord.Aux1 += _dailyRecord.Aux1;
                }

                _currentRecord.Aux2 = _dailyRecord.Aux2;
                _currentRecord.Aux3 += _dailyRecord.Aux3;

                // Stores this record's weekday and midnight date for the break test on the next
                // record.
                _currentDay = (int)_dailyRecord.Date.DayOfWeek;
                _lastDate = _dailyRecord.Date.Date.ToOADate();
            }

            // The trailing week is kept when the chart type is Standard or its last record fell on
            // Friday or Saturday. Otherwise only EstimatedHolidays can keep it, and any other
            // setting drops it.
            if (_currentRecord != null)
            {
                if (WeeklyChart == WeeklyChartType.Standard || _currentDay >= 5) // Friday or greater
                {
                    _weeklyList.Add(_currentRecord);
                }
                else if (WeeklyChart == WeeklyChartType.EstimatedHolidays)
                {
                    // Using UTC to compensate for timezone
                    // Added 10h offset to ensure we have the correct sunday
                    DateTime today = System.DateTime.UtcNow.AddHours(10);

                    // With the shifted clock, a weekday earlier than the last record's means a new
                    // week has begun, and a gap of more than 7 whole days also means the week is
                    // over. Example: a last record on Wednesday (3) and today Monday (1) gives 1 <
                    // 3, so the bar is kept.
                    if ((today.DayOfWeek < _currentRecord.Date.DayOfWeek) ||
                        (today - _currentRecord.Date).Days > 7)
                        _weeklyList.Add(_currentRecord);
                    else
                    {
                        // Otherwise the decision rests on today's weekday. Sunday keeps the bar.
                        // Friday and Saturday keep it only when nextEdition is more than 24 hours
                        // away. Monday to Thursday drop it.
                        switch (today.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                _weeklyList.Add(_currentRecord);
                                break;
                            case DayOfWeek.Friday:
                            case DayOfWeek.Saturday:
                                if ((nextEdition - DateTime.Now).TotalHours > 24)
                                    _weeklyList.Add(_currentRecord);
                                break;

                        }
                    }
                }
            }

            // Same front trim as the monthly builder, keeping the newest limit bars.
            if (limit > -1 && _weeklyList.Count > limit)
            {
                int _toRemove = _weeklyList.Count - limit;
                _weeklyList.RemoveRange(0, _toRemove);
            }


            return _weeklyList;
        }

        /// <summary>
        /// Returns asset information for given 'symbol'. If more than one symbol exists
        /// with the same ticker/code , then only first one will be returned.
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        internal AssetInfo GetAssetInfo(string symbol)
        {
            NisDBCommand dbcAssetStrings = null;
            // The symbol goes through LIKE, so any SQL wildcard characters in it act as patterns,
            // and LIMIT 1 keeps only the first matching row. The inner joins mean an asset without
            // a matching issuer or exchange row is not found. statuscodeid must be positive, and
            // pcode must share a bit with Api.LastUpdate.
            dbcAssetStrings = new NisDBCommand(

                    @" SELECT A1.assetid, A1.code, I1.issuername, A1.description, I1.gics, A1.firstquoted, I1.icb, A1.assettypeid, A1.statuscodeid, E1.institutionname  " +
                      " FROM asset A1 " +
                    " JOIN issuer I1 ON A1.issuerid=I1.issuerid " +
                    " JOIN exchange E1 ON E1.exchid=A1.exchid " +

                    " WHERE A1.statuscodeid>0 " +
                    " AND A1.code LIKE ? " +
                    string.Format(" AND (A1.pcode &{0}> 0)", Api.LastUpdate) +
                    " LIMIT 1", dbCoreCon);
            dbcAssetStrings.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID

            AssetInfo ai = null;
            try
            {
                dbcAssetStrings.Parameters[0].Value = symbol;
                // When the table is at EOF straight away, no asset matched and ai stays null.
                NGTable Table = new NGTable(dbcAssetStrings);

                if (!Table.EOF)
                {
                    DateTime dFirstListed = DateTime.MinValue;
                    // firstquoted is read here as an integer OLE Automation date and converted,
                    // and a null leaves DateTime.MinValue. The assetid overload reads the same
                    // column as a DateTime instead.
                    int? initialListingDate = Table.FieldNAsInteger(5);
                    if (initialListingDate != null)
                        dFirstListed = DateTime.FromOADate((double)initialListingDate);

                    int assetID = Table.FieldAsInteger(0);
                    string ticker = Table.FieldNAsString(1);
                    string issuerName = Table.FieldNAsString(2);
                    string description = Table.FieldNAsString(3);
                    int? gics = Table.FieldNAsInteger(4);

                    // Widens gics to long? while keeping a null as null.
                    long? lGics = gics == null ? null : (long?)gics;

                    // Columns 6 to 8 are icb, assettypeid and statuscodeid, following the SELECT
                    // order.
                    ai = new AssetInfo(
                        assetID, ticker, issuerName, description,
                        lGics, dFirstListed, DB, Table.FieldNAsString(6), Table.FieldAsInteger(7), Table.FieldAsInteger(8));
                    ai.ExchangeName = Table.FieldNAsString(9);

                }

                Table.Close();
            }
            catch (Exception oEx)
            {
                // Any exception is logged to the console and returns null, the same value as when
                // no row matches.
                Console.WriteLine("GetAssetInfo for DB " + DB.ToString() + " Exception {" + oEx.Message + "}");
                return null;
            }

            dbcAssetStrings.Dispose();
            dbcAssetStrings = null;

            return ai;
        }

        /// <summary>
        /// Fetches the asset's whole dataset (limit -1) with the given padding and adjustment, then
        /// takes the dates of its first and last elements and its size.
        /// </summary>
        internal void GetFirstdateLastdateReccount(int assetID, out DateTime firstDate, out DateTime lastDate, out int recordCount, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting)
        {
            firstDate = DateTime.MinValue;
            lastDate = DateTime.MinValue;
            recordCount = -1; // return -1 to indicate that the no dataset was returned
            List<RecOHLC> dataset;
            OperationResult res = GetData(assetID, out dataset, paddingSetting, stockPriceVolumeAdjustmentSetting, -1);
            // A failed fetch and an empty dataset both leave recordCount at -1 and both dates at
            // DateTime.MinValue.
            if (res.IsSuccess())
            {
                if (dataset.Count > 0)
                {
                    firstDate = dataset[0].Date;
                    lastDate = dataset[dataset.Count - 1].Date;
                    recordCount = dataset.Count;
                }
            }
        }
        /// <summary>
        /// Returns a collection whose fields stay zero or null when no row matches, and returns
        /// null only when the query throws. Unlike the asset-info queries, it does not filter on
        /// statuscodeid.
        /// </summary>
        internal AssetTypeCollection GetAssetTypeCollection(int assetid)
        {
            NisDBCommand dbcAssetTypeCollection = null;

            AssetTypeCollection tc = new AssetTypeCollection();
            tc.BaseType = 0;
            tc.Subtype1 = null;
            tc.Subtype2 = null;
            tc.Subtype3 = null;
            tc.ListingType = 0;
            tc.PriceType = 0;
            tc.StatusCode = 0;

            dbcAssetTypeCollection = new NisDBCommand(
                " SELECT assetbasetypeid,assetsubtype1id,assetsubtype2id,assetsubtype3id,listingtypeid,pricetypeid,statuscodeid" +
                " FROM asset A1 " +
                " WHERE " +
                " A1.assetid=? " +
                string.Format(" AND (A1.pcode &{0}> 0)", Api.LastUpdate) + // We HAVE to have s/b data in order to 
                " LIMIT 1", dbCoreCon);                                   // return the type. 

            dbcAssetTypeCollection.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID

            try
            {
                dbcAssetTypeCollection.Parameters[0].Value = assetid;
                NGTable Table = new NGTable(dbcAssetTypeCollection);

                if (!Table.EOF)
                {
                    tc.BaseType = Table.FieldAsInteger(0);
                    tc.Subtype1 = Table.FieldNAsInteger(1);
                    tc.Subtype2 = Table.FieldNAsInteger(2);
                    tc.Subtype3 = Table.FieldNAsInteger(3);
                    tc.ListingType = Table.FieldAsInteger(4);
                    tc.PriceType = Table.FieldAsInteger(5);
                    tc.StatusCode = Table.FieldAsInteger(6);
                }

                Table.Close();
            }
            catch (Exception oEx)
            {
                Console.WriteLine("GetAsssetTypeCollection for DB " + DB.ToString() + " Exception {" + oEx.Message + "}");
                return null;
            }

            dbcAssetTypeCollection.Dispose();
            dbcAssetTypeCollection = null;

            return tc;
        }
        /// <summary>
        /// Looks up one asset by exact assetid, using the same joins and filters as the symbol
        /// overload. firstquoted is read as a nullable DateTime, and a null becomes
        /// DateTime.MinValue. Returns null when no row matches or when any exception occurs.
        /// </summary>
        internal AssetInfo GetAssetInfo(int assetid)
        {
            NisDBCommand dbcAssetStrings = null;
            dbcAssetStrings = new NisDBCommand(

                    " SELECT A1.assetid, A1.code, I1.issuername, A1.description, I1.gics, A1.firstquoted, I1.icb, A1.assettypeid, A1.statuscodeid, E1.institutionname    " +
                      " FROM asset A1 " +
                    " JOIN issuer I1 ON A1.issuerid=I1.issuerid " +
                    " JOIN exchange E1 ON E1.exchid=A1.exchid " +

                    " WHERE A1.statuscodeid>0 " +
                    " AND A1.assetid=? " +
                    string.Format(" AND (A1.pcode &{0}> 0)", Api.LastUpdate) +
                    " LIMIT 1", dbCoreCon);
            dbcAssetStrings.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID

            AssetInfo ai = null;
            try
            {
                dbcAssetStrings.Parameters[0].Value = assetid;
                NGTable Table = new NGTable(dbcAssetStrings);

                if (!Table.EOF)
                {
                    DateTime? dFirstListed = Table.FieldNAsDateTime(5);
                    if (dFirstListed == null)
                        dFirstListed = DateTime.MinValue;

                    int iAssetID = Table.FieldAsInteger(0);
                    string sCode = Table.FieldNAsString(1);
                    string sIssuer = Table.FieldNAsString(2);
                    string sDescription = Table.FieldNAsString(3);
                    int? iGics = Table.FieldNAsInteger(4);

                    long? lGics = iGics == null ? null : (long?)iGics;

                    ai = new AssetInfo(
                        iAssetID, sCode, sIssuer, sDescription,
                        lGics, (DateTime)dFirstListed, DB, Table.FieldNAsString(6), Table.FieldAsInteger(7), Table.FieldAsInteger(8));
                    ai.ExchangeName = Table.FieldNAsString(9);
                }

                Table.Close();
            }
            catch (Exception oEx)
            {
                Console.WriteLine("GetAssetInfo for DB " + DB.ToString() + " Exception {" + oEx.Message + "}");
                return null;
            }

            dbcAssetStrings.Dispose();
            dbcAssetStrings = null;

            return ai;
        }

        /// <summary>
        /// Reads every row of the prebuilt dbcGetAssetList command into AssetInfo objects, with
        /// columns in the same order as the single-asset queries.
        /// </summary>
        [Obsolete("This function will remain active for the forseable future but it is recommended that Watchlists be used for retrieval of Asset information")]
        public List<AssetInfo> GetAssetList()
        {
            List<AssetInfo> aiList = new List<AssetInfo>();
            NGTable Table = new NGTable(dbcGetAssetList);

            try
            {
                while (!Table.EOF)
                {
                    // Here a missing firstquoted becomes DateTime.MaxValue, unlike the
                    // single-asset lookups, which use MinValue.
                    DateTime? dFirstListed = Table.FieldNAsDateTime(5);
                    if (dFirstListed == null)
                        dFirstListed = DateTime.MaxValue;

                    int iAssetID = Table.FieldAsInteger(0);
                    string sCode = Table.FieldNAsString(1);
                    string sIssuer = Table.FieldNAsString(2);
                    string sDescription = Table.FieldNAsString(3);
                    int? iGics = Table.FieldNAsInteger(4);

                    long? lGics = iGics == null ? null : (long?)iGics;

                    AssetInfo ai = null;
                    ai = new AssetInfo(
                        iAssetID, sCode, sIssuer, sDescription,
                        lGics, (DateTime)dFirstListed, DB, Table.FieldNAsString(6), Table.FieldAsInteger(7), Table.FieldAsInteger(8));
                    if (ai != null)
                    {
                        ai.ExchangeName = Table.FieldNAsString(9);
                        aiList.Add(ai);
                    }
                    // Next must run for every row, or the loop would never reach EOF.
                    Table.Next();
                }
            }
            catch (Exception oEx)
            {
                // On any exception the partial list is discarded and null is returned, so callers
                // get either all assets or none.
                Console.WriteLine("getAssetList with Exception {" + oEx.Message + "}");
                aiList = null;
            }
            finally
            {
                if (this != null)
                {
                    // Closing in finally releases the table on both the success and the exception
                    // path.
                    Table.Close();
                }
            }

            return aiList;
        }

        /// <summary>
        /// Retrieves the Dividend Yield indicator values that were idenified within the data and 
        /// added to the result.
        /// </summary>
        /// <param name="assetID"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        internal OperationResult GetDividendYieldTimeSeries(int assetID, ref List<RecIndicator> result, PaddingType paddingSetting)
        {
            // An empty result list has no dates to fill, so the dividend and price queries are
            // skipped.
            if (result.Count == 0)
                return OperationResult.Success;

            // The factors come back in a SortedList keyed by date, so dividendList keeps that
            // ascending key order. Entries with a negative OrdinaryDistribution are left out.
            SortedList<DateTime, RecDilDividendFactor> dilDivFactors = getCobraDilutionDividendList(assetID, AdjustmentType.CapitalSpecial);

            List<RecDilDividendFactor> dividendList = new List<RecDilDividendFactor>();
            foreach (KeyValuePair<DateTime, RecDilDividendFactor> item in dilDivFactors)
            {
                if (item.Value.OrdinaryDistribution >= 0)
                {
                    dividendList.Add(item.Value);
                }
            }
            // With no qualifying dividends, every result value is left untouched.
            if (dividendList.Count == 0)
                return OperationResult.Success;

            List<RecOHLC> priceVolume = new List<RecOHLC>();

            // Prices are fetched with the same CapitalSpecial adjustment as the dividend factors,
            // and with no limit.
            GetData(assetID, out priceVolume, paddingSetting, AdjustmentType.CapitalSpecial, -1);

            // Three forward-only pointers walk the price bars, dividends and results together and
            // are never reset, so all three sequences must be in ascending date order.
            int resultsPosition = 0;
            int posDividendstart = 0;
            int posDividendFinish = 0;
            double dblSum = 0.0;
            for (int ctr = 0; ctr < priceVolume.Count; ctr++)
            {
                // Locate the list element indicating dates that are within the entitlement boundary
                var beginRange = priceVolume[ctr].Date.AddDays(-392);
                // Skips dividends whose entitleDate is earlier than 392 days before the bar's
                // date.
                while (posDividendstart < dividendList.Count)
                {
                    if (dividendList[posDividendstart].entitleDate >= beginRange)
                        break;
                    posDividendstart++;
                }

                // Moves the end pointer past every dividend entitled on or before the bar's date.
                // Each time it moves, the start pointer is also pushed past dividends entitled
                // earlier than 337 days before the bar date, which narrows the window.
                while (posDividendFinish < dividendList.Count &&
                       dividendList[posDividendFinish].entitleDate <= priceVolume[ctr].Date)
                {
                    posDividendFinish++;
                    var endRange = priceVolume[ctr].Date.AddDays(-337);
                    while (posDividendstart < dividendList.Count &&
                           dividendList[posDividendstart].entitleDate < endRange)
                        posDividendstart++;
                }

                // Tally the Cumulative OrdinaryDistribution Total for this trade day
                dblSum = 0.0;
                // Sums the inclusive range from start to end, skipping an index beyond the list
                // end and any dividend entitled after the bar date.
                for (int i = posDividendstart; i <= posDividendFinish; i++)
                {
                    if (i < dividendList.Count &&
                        dividendList[i].entitleDate <= priceVolume[ctr].Date)
                        dblSum = dblSum + dividendList[i].OrdinaryDistribution;
                }

                // Locate the Indicator Trade Day
                while (resultsPosition < result.Count - 1 && result[resultsPosition].Date < priceVolume[ctr].Date)
                    resultsPosition++;

                // Record the Indicator Results for this trade day
                if (result[resultsPosition].Date == priceVolume[ctr].Date &&
                    priceVolume[ctr].Close > 0f)
                {
                    // Yield is the windowed distribution total as a percentage of the close; a
                    // total of 1.20 against a close of 40 gives 100 * 1.20 / 40 = 3.0. Bars
                    // without an exactly matching result date, or with a non-positive close, write
                    // nothing. A bar later than every result is compared with the last result.
                    result[resultsPosition].value = 100f * dblSum / priceVolume[ctr].Close;
                }
            }
            return OperationResult.Success;
        }
        /// <summary>
        /// Maps an index ticker or name to a category id, applies the database and privilege
        /// checks, and then lets processCobraICHTable fill the per-date values in results.
        /// </summary>
        internal OperationResult GetIndexConstituentTimeSeries(int assetID, string index, ref List<RecIndicator> results)
        {
            int catid = 0;
            // String switch matching is exact and case-sensitive, so each accepted spelling is
            // listed separately. An unlisted string, or a null index, leaves catid at 0.
            switch(index)
            {
                // CAT_INDCON_SPX 
                case "$SPX":
                case "$SPXEW":
                case "$SPXEWTR":
                case "$SPXTR":
                case "S&P 500":
                    catid = 392;
                    break;

                // CAT_INDCON_IXBT
                case "$IXBT":
                case "$IXBTTR":
                case "$NBI":
                case "$NBITR":
                case "NASDAQ Biotechnology":
                case "NASDAQ Biotech":
                case "Nasdaq Biotechnology":
                case "Nasdaq Biotech":
                    catid = 322;
                    break;

                // CAT_INDCON_NDX
                case "$NDX":
                case "$NDXTR":
                case "$NDXE":
                case "$NETR":
                case "NASDAQ 100":
                case "NASDAQ-100":
                case "Nasdaq 100":
                case "Nasdaq-100":
                    catid = 320;
                    break;

                // CAT_INDCON_NDXNG
                case "$NGX":
                case "$NGXTR":
                case "$NGXE":
                case "$NGXETR":
                case "NASDAQ Next Generation 100":
                case "Nasdaq Next Generation 100":
                    catid = 2723192;
                    break;

                // CAT_INDCON_NDXQ50
                case "$NXTQ":
                case "$NXTQTR":
                case "$NXTQE":
                case "$NXTQETR":
                case "NASDAQ Q-50":
                case "NASDAQ Q50":
                case "Nasdaq Q-50":
                case "Nasdaq Q50":
                    catid = 876489;
                    break;

                // CAT_INDCON_DJIA
                case "$DJI":
                case "$DJIEW":
                case "$DJIEWTR":
                case "$DJITR":
                case "$DJIT":
                case "DJI":
                case "DJIA":
                case "Dow Jones Industrial Average":
                    catid = 286;
                    break;

                // CAT_INDCON_RUS3000
                case "$RUA":
                case "$RUATR":
                case "Russell 3000":
                    catid = 363;
                    break;

                // CAT_INDCON_RUS2000
                case "$RUT":
                case "$RUTTR":
                case "Russell 2000":
                    catid = 360;
                    break;

                // CAT_INDCON_RUS1000
                case "$RUI":
                case "$RUITR":
                case "Russell 1000":
                    catid = 357;
                    break;

                // CAT_INDCON_MAJOREXCHANGE
                case "MajorExchange":
                    catid = 32;
                    break;

                // CAT_INDCON_RUSMIDCAP
                case "$RMC":
                case "$RMCTR":
                case "Russell MidCap":
                case "Russell Midcap":
                case "Russell Mid Cap":
                    catid = 306;
                    break;

                // CAT_INDCON_RUSMICROCAP
                case "$RUMIC":
                case "$RUMICTR":
                case "Russell MicroCap":
                case "Russell Microcap":
                case "Russell Micro Cap":
                    catid = 399792;
                    break;

                // CAT_INDCON_SP400
                case "$MID":
                case "$MIDEWI":
                case "$MIDTR":
                case "S&P MidCap 400":
                case "S&P 400 MidCap":
                case "S&P 400 Midcap":
                case "S&P 400":
                    catid = 631;
                    break;

                // CAT_INDCON_SP600
                case "$SML":
                case "$SMLEWI":
                case "$SMLTR":
                case "S&P SmallCap 600":
                case "S&P 600 SmallCap":
                case "S&P 600 Smallcap":
                case "S&P 600":
                    catid = 633;
                    break;

                // CAT_INDCON_SP1500
                case "$SP1500":
                case "$SP1500TR":
                case "S&P Composite 1500":
                case "S&P SuperComposite 1500":
                case "S&P 1500":
                    catid = 202563;
                    break;

                // CAT_INDCON_SP100
                case "$OEX":
                case "$OEXEW":
                case "$OEXEWTR":
                case "$OEXTR":
                case "S&P 100":
                    catid = 388;
                    break;

                // CAT_INDCON_SPDAUD
                case "$SPDAUDP":
                case "$SPDAUDT":
                case "$SPDAUDTR":
                case "S&P 500 Dividend Aristocrats":
                    catid = 749800;
                    break;

                // CAT_INDCON_ASXALLORD
                case "$XAO":
                case "$XAOA":
                case "$XAO.au":
                case "$XAOA.au":
                case "All Ordinaries":
                    catid = 14681;
                    break;

                case "$XJO":
                case "$XJOA":
                case "$XJO.au":
                case "$XJOA.au":
                case "S&P/ASX 200":
                    catid = 14702;
                    break;

                // CAT_INDCON_XKO
                case "$XKO":
                case "$XKOA":
                case "$XKO.au":
                case "$XKOA.au":
                case "S&P/ASX 300":
                case "S&P ASX 300":
                    catid = 14706;
                    break;
                
                // CAT_INDCON_XTO
                case "$XTO":
                case "$XTOA":
                case "$XTO.au":
                case "$XTOA.au":
                case "S&P/ASX 100":
                case "S&P ASX 100":
                    catid = 14725;
                    break;

                // CAT_INDCON_XFL
                case "$XFL":
                case "$XFLA":
                case "$XFL.au":
                case "$XFLA.au":
                case "S&P/ASX 50":
                case "S&P ASX 50":
                    catid = 14695;
                    break;

                // CAT_INDCON_XTL
                case "$XTL":
                case "$XTLA":
                case "$XTL.au":
                case "$XTLA.au":
                case "S&P/ASX 20":
                case "S&P ASX 20":
                    catid = 14724;
                    break;

                // CAT_INDCON_ASXALLTECH
                case "$XTX":
                case "$XTXA":
                case "$XTX.au":
                case "$XTXA.au":
                case "S&P/ASX All Technology":
                case "S&P ASX All Technology":
                    catid = 2630114;
                    break;
            }

            // MajorExchange outside the us database marks every date with 1 and succeeds, without
            // a privilege check or a table lookup.
            if(catid == 32 && DB != Database.us)
            {

                for(int ctr = 0; ctr < results.Count; ctr++)
                    results[ctr].value = 1F;
                
                return OperationResult.Success;
            }

            // Every other category, including an unrecognised index, needs CheckHICPrivs. Because
            // this test runs before the catid == 0 test, an unknown index without the privilege
            // reports AccessDenied rather than IndexNotFound.
            if(catid != 32 && !CheckHICPrivs())
            {
                for (int ctr = 0; ctr < results.Count; ctr++)
                    results[ctr].value = 0F;

                return OperationResult.AccessDenied;
            }

            // Check the requested catgen exists and if it does look up
            // the category id and process
            if (catid == 0)
            {
                // Both failure paths set every value to 0 before returning.
                for (int ctr = 0; ctr < results.Count; ctr++)
                    results[ctr].value = 0F;

                return OperationResult.IndexNotFound;
            }

            // Reached for a known category with the privilege, or for MajorExchange on the us
            // database, which skips the privilege test; Success is returned whatever this call
            // does.
            processCobraICHTable(assetID, catid, ref results);

            return OperationResult.Success;
        }

        /// <summary>
        /// Sets a result entry to 1 when the asset's unadjusted record on that exact date has a
        /// Status of at least 15; every other entry keeps its incoming value.
        /// </summary>
        internal OperationResult GetPaddingStatusTimeSeries(int assetID, ref List<RecIndicator> result, PaddingType paddingSetting)
        {
            if (result.Count == 0)
                return OperationResult.Success;

            // We need to retrieve all results in order to ensure that we locate a status change
            List<RecOHLC> ps = new List<RecOHLC>();
            // The fetch spans from the first to the last result date, so result must already be in
            // ascending date order. A failed fetch returns its OperationResult unchanged.
            OperationResult res = GetData(assetID, out ps, result[0].Date, result[result.Count - 1].Date, paddingSetting, AdjustmentType.None, -1);
            if (!res.IsSuccess())
                return res;

            int resultsPosition = 0;

            // The result pointer only moves forward and stops at the last entry, so records must
            // also be in date order. A record dated after every result is compared with the last
            // one.
            foreach (RecOHLC oRec in ps)
            {
                // Process the result array seeking to the date of the Padding Status record
                while (resultsPosition < result.Count - 1 && oRec.Date > result[resultsPosition].Date)
                    resultsPosition++;

                // If we have a matching date calculate, and assign the value
                if (oRec.Date == result[resultsPosition].Date &&
                    oRec.Status >= 15)
                {
                    result[resultsPosition].value = 1F;
                }
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Returns the exchange abbreviation, not the institutionname that GetAssetInfo stores as
        /// ExchangeName. Like the lookups below, it returns Success when no row matches, leaving
        /// the default in the out value. Any exception returns ErrorAccessingItem with the default
        /// still set, and only the first row is read.
        /// </summary>
        internal OperationResult GetExchangeName(int assetid, out string exchangename)
        {
            exchangename = "Unknown";
            try
            {
                NisDBCommand dbcExchangeName = new NisDBCommand(
                    "SELECT e1.abbreviation " +
                    "FROM asset a1,exchange e1 " +
                    "WHERE a1.assetid=?" +
                    " AND a1.exchid=e1.exchid " +
                    " AND a1.recordstatus=1"
                    , dbCoreCon);
                dbcExchangeName.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID
                dbcExchangeName.Parameters[0].Value = assetid;
                NGTable Table = new NGTable(dbcExchangeName);
                if (!Table.EOF)
                    exchangename = Table.FieldAsString(0);
                Table.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }
        /// <summary>
        /// Returns "Unknown" unless both the asset row and its base type row have recordstatus 1.
        /// </summary>
        internal OperationResult GetBaseType(int assetid, out string basetype)
        {
            basetype = "Unknown";
            try
            {
                NisDBCommand dbcBaseType = new NisDBCommand(
                    "SELECT a2.description " +
                    "FROM asset a1,assetbasetype a2 " +
                    "WHERE a1.assetid=?" +
                    " AND a1.assetbasetypeid=a2.assetbasetypeid " +
                    " AND a1.recordstatus=1" +
                    " AND a2.recordstatus=1"
                    , dbCoreCon);
                dbcBaseType.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID
                dbcBaseType.Parameters[0].Value = assetid;
                NGTable Table = new NGTable(dbcBaseType);
                if (!Table.EOF)
                    basetype = Table.FieldAsString(0);
                Table.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }
        /// <summary>
        /// Same pattern as GetBaseType against assetsubtype1, also defaulting to "Unknown".
        /// </summary>
        internal OperationResult GetSubType1(int assetid, out string subtype1)
        {
            subtype1 = "Unknown";
            try
            {
                NisDBCommand dbcSubType1 = new NisDBCommand(
                    "SELECT a2.description " +
                    "FROM asset a1,assetsubtype1 a2 " +
                    "WHERE a1.assetid=?" +
                    " AND a1.assetsubtype1id=a2.assetsubtype1id " +
                    " AND a1.recordstatus=1" +
                    " AND a2.recordstatus=1"
                    , dbCoreCon);
                dbcSubType1.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID
                dbcSubType1.Parameters[0].Value = assetid;
                NGTable Table = new NGTable(dbcSubType1);
                if (!Table.EOF)
                    subtype1 = Table.FieldAsString(0);
                Table.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }
        /// <summary>
        /// Unlike the base type and the first subtype, a missing second subtype yields an empty
        /// string rather than "Unknown".
        /// </summary>
        internal OperationResult GetSubType2(int assetid, out string subtype2)
        {
            subtype2 = "";
            try
            {
                NisDBCommand dbcSubType2 = new NisDBCommand(
                    "SELECT a2.description " +
                    "FROM asset a1,assetsubtype2 a2 " +
                    "WHERE a1.assetid=?" +
                    " AND a1.assetsubtype2id=a2.assetsubtype2id " +
                    " AND a1.recordstatus=1" +
                    " AND a2.recordstatus=1"
                    , dbCoreCon);
                dbcSubType2.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID
                dbcSubType2.Parameters[0].Value = assetid;
                NGTable Table = new NGTable(dbcSubType2);
                if (!Table.EOF)
                    subtype2 = Table.FieldAsString(0);
                Table.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }
        /// <summary>
        /// Same pattern as GetSubType2 against assetsubtype3, defaulting to an empty string.
        /// </summary>
        internal OperationResult GetSubType3(int assetid, out string subtype3)
        {
            subtype3 = "";
            try
            {
                NisDBCommand dbcSubType3 = new NisDBCommand(
                    "SELECT a2.description " +
                    "FROM asset a1,assetsubtype3 a2 " +
                    "WHERE a1.assetid=?" +
                    " AND a1.assetsubtype3id=a2.assetsubtype3id " +
                    " AND a1.recordstatus=1" +
                    " AND a2.recordstatus=1"
                    , dbCoreCon);
                dbcSubType3.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID
                dbcSubType3.Parameters[0].Value = assetid;
                NGTable Table = new NGTable(dbcSubType3);
                if (!Table.EOF)
                    subtype3 = Table.FieldAsString(0);
                Table.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }
        /// <summary>
        /// A missing listing type, or one whose row lacks recordstatus 1, yields an empty string.
        /// </summary>
        internal OperationResult GetListingType(int assetid, out string listingtype)
        {
            listingtype = "";
            try
            {
                NisDBCommand dbcListingType = new NisDBCommand(
                    "SELECT a2.description " +
                    "FROM asset a1,listingtype a2 " +
                    "WHERE a1.assetid=?" +
                    " AND a1.listingtypeid=a2.listingtypeid " +
                    " AND a1.recordstatus=1" +
                    " AND a2.recordstatus=1"
                    , dbCoreCon);
                dbcListingType.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID
                dbcListingType.Parameters[0].Value = assetid;
                NGTable Table = new NGTable(dbcListingType);
                if (!Table.EOF)
                    listingtype = Table.FieldAsString(0);
                Table.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }
        /// <summary>
        /// Currency is read straight from the asset row with no join, so an unknown or inactive
        /// asset leaves an empty string.
        /// </summary>
        internal OperationResult GetCurrency(int assetid, out string currency)
        {
            currency = "";
            try
            {
                NisDBCommand dbcCurrency = new NisDBCommand(
                    "SELECT currency " +
                    "FROM asset a1 " +
                    " WHERE a1.assetid=?" +
                    " AND a1.recordstatus=1"
                    , dbCoreCon);
                dbcCurrency.Parameters.Add(new NisDBParameter(DbType.String));	// 0 Asset ID
                dbcCurrency.Parameters[0].Value = assetid;
                NGTable Table = new NGTable(dbcCurrency);
                if (!Table.EOF)
                    currency = Table.FieldAsString(0);
                Table.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }
        #endregion
    }
}
