/*
 * Reads one asset's price records over a date range and turns a single field of each record into a
 * date/value series: Aux3 for dividends, Aux2 for unadjusted close, and Aux1. Every series method
 * first raises the requested start date to minStartDate, fetches the records with
 * GetCobraPriceData, then copies each record's date and the chosen field, keeping nulls as null.
 * processCobraICHTable rewrites an existing series in place as 1/0 flags, marking the dates that
 * fall inside the intervals returned by getCobraICHList. Private helpers pass a "price" or
 * "dilution" table name to shared routines that prepare and commit working data blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using EllaRel.Util;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        #region Internal Functions
        /// <summary>
        /// On a failed fetch the fetch's OperationResult is passed back unchanged; on success the
        /// out list holds one entry per price record, in the order the records were returned.
        /// </summary>
        internal OperationResult GetDividendTimeSeries(int assetid, out List<RecIndicator> dividendTimeSeries, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {
            // Any start date earlier than minStartDate is replaced by minStartDate, so no request
            // ever reaches back beyond that floor; later start dates pass through untouched.
            if (fjd.DateTime < minStartDate)
            {
                fjd = new CobraDateTimeRecordstatus(minStartDate);
            }
            List<RecOHLC> priceOHLC = null;
            OperationResult result = GetCobraPriceData(assetid, fjd, ljd, -1, out priceOHLC);
            dividendTimeSeries = new List<RecIndicator>(priceOHLC.Count);
            if (!result.IsSuccess())
            {
                return result;
            }
            foreach (RecOHLC ohlc in priceOHLC)
            {
                RecIndicator dividend = new RecIndicator();
                dividend.Date = ohlc.Date;
                // A missing Aux3 stays null rather than becoming zero, so callers can tell a day
                // with no dividend value apart from a zero value.
                dividend.value = ohlc.Aux3 == null ? null : (Double?)(ohlc.Aux3);
                dividendTimeSeries.Add(dividend);
            }
            return OperationResult.Success;
        }
        /// <summary>
        /// This overload reports failure by returning null rather than an OperationResult, so a
        /// null return means the fetch failed while an empty list means no records were found.
        /// </summary>
        internal List<RecIndicator> GetUnadjustedCloseTimeSeries(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {
            if (fjd.DateTime < minStartDate)
            {
                fjd = new CobraDateTimeRecordstatus(minStartDate);
            }
            List<RecOHLC> priceOHLC = null;
            List<RecIndicator> unadjustedCloseTimeSeries = new List<RecIndicator>();
            // Price data is only requested when the loaded database type is Cobra.
            if (DBLoaded == DataAccess.TypeOfPriceDatabase.Cobra)
            {
                if (!GetCobraPriceData(assetid, fjd, ljd, -1, out priceOHLC).IsSuccess())
                {
                    return null;
                }
            }
            foreach (RecOHLC ohlc in priceOHLC)
            {
                RecIndicator indicator = new RecIndicator();
                indicator.Date = ohlc.Date;
                indicator.value = ohlc.Aux2 == null ? null : (Double?)(ohlc.Aux2);
                unadjustedCloseTimeSeries.Add(indicator);
            }
            return unadjustedCloseTimeSeries;
        }
        /// <summary>
        /// Unlike the list-returning overload, this one passes Api.PaddingSetting and
        /// AdjustmentType.None explicitly, so Aux2 is read from an unadjusted fetch.
        /// </summary>
        internal OperationResult GetUnadjustedCloseTimeSeries(int assetid, out List<RecIndicator> unadjustedCloseTimeSeries, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {
            if (fjd.DateTime < minStartDate)
            {
                fjd = new CobraDateTimeRecordstatus(minStartDate);
            }
            List<RecOHLC> priceOHLC = null;
            unadjustedCloseTimeSeries = new List<RecIndicator>();
            OperationResult result = GetCobraPriceData(assetid, fjd, ljd, -1, Api.PaddingSetting, AdjustmentType.None, out priceOHLC);
            if (!result.IsSuccess())
            {
                return result;
            }
            foreach (RecOHLC ohlc in priceOHLC)
            {
                RecIndicator indicator = new RecIndicator();
                indicator.Date = ohlc.Date;
                indicator.value = ohlc.Aux2 == null ? null : (Double?)(ohlc.Aux2);
                unadjustedCloseTimeSeries.Add(indicator);
            }
            return OperationResult.Success;
        }

        /// <summary>
        /// Same pattern as the unadjusted-close overload returning a list, but copies Aux1; a null
        /// return means the Cobra fetch failed.
        /// </summary>
        internal List<RecIndicator> GetAux1TimeSeries(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {

            if (fjd.DateTime < minStartDate)
            {
                fjd = new CobraDateTimeRecordstatus(minStartDate);
            }
            List<RecOHLC> priceOHLC = null;
            List<RecIndicator> aux1TimeSeries = new List<RecIndicator>();
            if (DBLoaded == DataAccess.TypeOfPriceDatabase.Cobra)
            {
                if (!GetCobraPriceData(assetid, fjd, ljd, -1, out priceOHLC).IsSuccess())
                {
                    return null;
                }
            }
            foreach (RecOHLC ohlc in priceOHLC)
            {
                RecIndicator indicator = new RecIndicator();
                indicator.Date = ohlc.Date;
                indicator.value = ohlc.Aux1 == null ? null : (Double?)(ohlc.Aux1);
                aux1TimeSeries.Add(indicator);
            }
            return aux1TimeSeries;
        }
        internal OperationResult GetAux1TimeSeries(int assetid, out List<RecIndicator> aux1TimeSeries, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {
            // The out list is assigned before anything else, so a caller always receives a list,
            // empty on failure.
            aux1TimeSeries = new List<RecIndicator>();
            if (fjd.DateTime < minStartDate)
            {
                fjd = new CobraDateTimeRecordstatus(minStartDate);
            }
            List<RecOHLC> priceOHLC = null;
            if (DBLoaded == DataAccess.TypeOfPriceDatabase.Cobra)
            {
                OperationResult result = GetCobraPriceData(assetid, fjd, ljd, -1, out priceOHLC);
                if (!result.IsSuccess())
                {
                    return result;
                }
            }
            foreach (RecOHLC ohlc in priceOHLC)
            {
                RecIndicator indicator = new RecIndicator();
                indicator.Date = ohlc.Date;
                indicator.value = ohlc.Aux1 == null ? null : (Double?)(ohlc.Aux1);
                aux1TimeSeries.Add(indicator);
            }
            return OperationResult.Success;
        }
        
        /// <summary>
        /// Thin wrapper that returns the date-keyed dilution and dividend factors from
        /// getCobraDilutionDividendList for the given adjustment type.
        /// </summary>
        internal SortedList<DateTime, RecDilDividendFactor> getRawCobraDilutions(int assetid, AdjustmentType AdjType)
        {            
            return getCobraDilutionDividendList(assetid, AdjType);
        }
        /// <summary>
        /// Overwrites the value of every entry in results with 1 when its date lies inside one of
        /// the asset's intervals and 0 otherwise. The walk uses one cursor over the intervals, so
        /// results are expected in ascending date order; the intervals come from a SortedList and
        /// are visited in key order.
        /// </summary>
        internal void processCobraICHTable(int assetid, int indexassetid, ref List<RecIndicator> results)
        {
            // With no index loaded, or with the asset absent from it, every entry is set to 0 and
            // nothing is fetched.
            if (ICHIdx == null)
            {
                for (int counter = 0; counter < results.Count; counter++)
                {
                    results[counter].value = (Double?)0;
                }
                return;
            }
            if (ICHIdx.FindICHObject(new RecICHIndex(assetid)) == null)
            {
                for (int counter = 0; counter < results.Count; counter++)
                {
                    results[counter].value = (Double?)0;
                }

                return;
            }

            // An empty results list needs no flags, so the interval lookup is skipped entirely.
            if (results.Count > 0)
            {
                SortedList<DateTime, RecICH> ichresults = null;
                ichresults = getCobraICHList(assetid, indexassetid);
                if (ichresults.Count == 0)
                {
                    for (int counter = 0; counter < results.Count; counter++)
                    {
                        results[counter].value = (Double?)0;
                    }
                    return;
                }
                int resultIter = 0;
                DateTime ichIn = ichresults.ElementAt(resultIter).Value.StartDate.DateTime;
                DateTime ichOut;
                // An end date whose raw value is UInt64.MaxValue marks an interval with no end; it
                // is treated as ending one day after the current UTC time, so every date up to
                // today counts as inside.
                if (ichresults.ElementAt(resultIter).Value.EndDate.raw == UInt64.MaxValue)
                {
                    ichOut = DateTime.UtcNow.AddDays(1);
                }
                else
                {
                    ichOut = ichresults.ElementAt(resultIter).Value.EndDate.DateTime;
                }
                int ichResultCount = ichresults.Count - 1;
                for (int i = 0; i < results.Count; i++)
                {
                    // Both bounds are inclusive: a date equal to the start or end date is flagged
                    // 1.
                    if (results[i].Date >= ichIn && results[i].Date <= ichOut)
                    {
                        results[i].value = (Double?)1;
                    }
                    else
                    {
                        results[i].value = (Double?)0;
                    }
                    // The cursor never moves past the last interval, and it moves at most one
                    // interval per result entry.
                    if (resultIter < ichResultCount)
                    {
                        // The cursor advances once the next entry falls after the current end, or
                        // the current entry is at or past it. Example: intervals Jan 1–Jan 10 and
                        // Feb 1–open, dates Jan 5, Jan 10, Feb 3: Jan 5 and Jan 10 get 1; since
                        // Feb 3 is after Jan 10 the cursor moves to Feb 1, and Feb 3 then gets 1.
                        if ((i < results.Count - 1 && results[i + 1].Date > ichOut) || results[i].Date >= ichOut)
                        {
                            resultIter++;
                            ichIn = ichresults.ElementAt(resultIter).Value.StartDate.DateTime;

                            if (ichresults.ElementAt(resultIter).Value.EndDate.raw == UInt64.MaxValue)
                            {
                                ichOut = DateTime.UtcNow.AddDays(1);
                            }
                            else
                            {
                                ichOut = ichresults.ElementAt(resultIter).Value.EndDate.DateTime;
                            }
                        }
                    }
                }
            }
        }
        

        #endregion
        #region Private Functions
        private bool startTransactionWorkingPriceDataBlock(RecBlockIndex workingblock, RecAssetIndex ai)
        {
            return startTransactionWorkingDataBlock(workingblock, ai, "price");
        }
        private bool startTransactionWorkingDilutionDataBlock(RecBlockIndex workingblock, RecAssetIndex ai)
        {
            return startTransactionWorkingDataBlock(workingblock, ai, "dilution");
        }
        /// <summary>
        /// Ensures a cache folder exists by appending "_cache\" directly to NgdbPath, for example
        /// "C:\db\" becomes "C:\db\_cache\". Returns false only when creating the folder throws,
        /// and true when it already exists or was created.
        /// </summary>
        private bool startTransactionWorkingDataBlock(RecBlockIndex workingblock, RecAssetIndex ai, String tablename)
        {

            String cachelocation = String.Format("{0}_cache\\", NgdbPath);
            if (!Directory.Exists(cachelocation))
            {
                try
                {
                    Directory.CreateDirectory(cachelocation);
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Commits delegate to commitWorkingDataBlock with the same "price" or "dilution" table
        /// names used when the transaction was started.
        /// </summary>
        private bool commitWorkingPriceDataBlock(RecAssetIndex ai)
        {
            return commitWorkingDataBlock(ai, "price");
        }
        private bool commitWorkingDilutionDataBlock(RecAssetIndex ai)
        {
            return commitWorkingDataBlock(ai, "dilution");
        }
        #endregion
    }
}
