using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        internal async Task<(OperationResult,List<RecOHLC>)> GetCobraPriceData(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd, long limit, PaddingType paddingsetting, AdjustmentType stockPriceVolumeAdjustmentSetting)
        {
            List<RecOHLC> returnList = new List<RecOHLC>();

            // Ensure fdf and ldf are valid.
            if (fjd.DateTime < minStartDate)
                fjd = new CobraDateTimeRecordstatus(minStartDate);

            // Lock base to ensure the asset index is not erased during read.
            if (!getASharedLock()) // this will add the last connection code into the database log
            {
                AppendToDBLog("GetCobraPriceData: Unable to obtain read lock on database " + DbName);
                return (OperationResult.DatabaseNotAvailable, returnList);
            }

            try
            {
            RecAssetIndex assetid_asset_index = assetIdx.FindAssetObject(new RecAssetIndex(assetid));
            if (assetid_asset_index == null)
            {
                AppendToDBLog("GetCobraPriceData: Unable to find assetindex for assetid " + assetid.ToString() + " on database " + DbName + " this is probably a new listing - returning empty list");
                // An unknown asset is not an error. The caller gets an empty list with a Warning
                // status.
                releaseLock(); // purge the last connection code from the database log since we can complete the command
                return (OperationResult.Warning, returnList);
            }

            // The blocks must be sorted by start date. Both reading loops stop at the first block
            // that starts after ljd.
            assetid_asset_index.Blox.SortOnFjd();

            ListPrice prices = new ListPrice(assetid_asset_index.AssetID, assetid_asset_index.RexPopulated);

            double unadjustedClose = 0;
            bool adjustforlastdiv = false;

            FileStream myFileStream;
            // The file is opened for reading with FileShare.Read, so other readers can open it at
            // the same time.
            using (myFileStream = new FileStream(cobraPriceDBPath, System.IO.FileMode.Open,
                System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                if (assetid_asset_index.Blox.Count > 0)
                {

                    // if the first date is  > the first requested date, read all prices from the db until
                    // we find the last price containing data prior to the filter date

                    if (assetid_asset_index.Blox[0].Fjd >= fjd)  // include all prices from the first block
                    {
                        foreach (var block in assetid_asset_index.Blox)
                        {
                            // This break relies on the blocks being sorted by start date.
                            if (block.Fjd > ljd)
                                break;      // stop reading any futher blocks if the block starts after the ldf
                            if (block.Ljd < fjd)
                                continue;   // block is not within the filter range - skip
                            readPriceBlockUnsafe(block, ref prices, ref myFileStream, paddingsetting);
                        }
                    }
                    else  // find the block index which contains, or is prior to, the fromdatefilter, looking from end to start of list
                    {
                        // fromBlockIndex becomes the first block whose last date reaches fjd. If
                        // no block reaches it, fromBlockIndex becomes the last block.
                        int fromBlockIndex = -1;

                        // just in case we get an out of range block which doesn't contain a valid date.
                        for (int blockidx = 0; blockidx < assetid_asset_index.Blox.Count; blockidx++)
                        {
                            fromBlockIndex++;
                            if (assetid_asset_index.Blox[blockidx].Ljd >= fjd)
                                break;
                        }

                        // fromBlockIndex is at least 0 whenever there is at least one block, and
                        // this branch is only reached in that case.
                        if (fromBlockIndex >= 0)
                        {
                            int startBlockIndex = fromBlockIndex;
                            bool found = false;
                            // The search walks backwards through the blocks until one holds a
                            // valid price before fjd. If none does, startBlockIndex ends at -1,
                            // and the check below resets it to 0.
                            while (!found)
                            {
                                found = findFirstValidPriceRecord(out unadjustedClose, fjd, startBlockIndex, assetid_asset_index.Blox, out adjustforlastdiv, ref prices, ref myFileStream, paddingsetting);
                                if (!found)
                                    startBlockIndex--;
                                if (startBlockIndex < 0)
                                    break;
                            }

                            fromBlockIndex = startBlockIndex;

                        }
                        // The prices read during the search are discarded. The range is then
                        // re-read from the chosen block so that the list is contiguous.
                        prices.Clear();

                        if (fromBlockIndex == -1) // this occurs if the final block is corrupted or no price on file.
                            fromBlockIndex = 0;

                        //Update pricel with prices from the the start position and later
                        for (int blockidx = fromBlockIndex; blockidx < assetid_asset_index.Blox.Count; blockidx++)
                        {
                            var block = assetid_asset_index.Blox[blockidx];
                            if (block.Fjd > ljd)
                                break;      // stop reading any futher blocks if the block starts after the ldf
                            if (block.Ljd < fjd)
                                continue;   // block is not within the filter range - skip  
                            readPriceBlockUnsafe(block, ref prices, ref myFileStream, paddingsetting);

                        }
                    }
                } // Add records less than the FilterFromDate if required
                #region Add Dates Less than filter from date


                // add the price one day below the Fjd to ensure we have the dividends and capital change data for the fjd date record

                // add the dividend and capitalchange factors here.

                bool trimbefore = false;

                if (prices.Count > 0)
                {
                    SortedList<DateTime, RecDilDividendFactor> DilDivFactors = null;
                    bool haveFactors = false;
                    // The factors are keyed and sorted by date. Both indexes below only move
                    // forward, so each factor is passed over at most once.
                    DilDivFactors = getCobraDilutionDividendList(assetid_asset_index.AssetID, stockPriceVolumeAdjustmentSetting);
                    haveFactors = DilDivFactors.Count > 0;

                    int fromCobraPriceindex = 0;
                    int toCobraPriceIndex = prices.Count - 1;

                    // ensure we don't skip prices as we are adding dilution / dividend adj
                    int DDIndex = 0;
                    int rDDIndex = 0;

                    // fromCobraPriceindex ends on the first price on or after fjd, or at Count if
                    // there is none. The bounds check below then skips the main loop.
                    for (int i = 0; i < prices.Count; i++)
                    {
                        if (prices[i].Jd >= fjd)
                            break;
                        fromCobraPriceindex++;
                    }

                    // toCobraPriceIndex ends on the last price on or before ljd, or at -1 if every
                    // price is later.
                    for (int i = prices.Count - 1; i >= 0; i--)
                    {
                        if (prices[i].Jd <= ljd)
                            break;
                        toCobraPriceIndex--;
                    }

                    // if the padding setting is AllCalendarDays and the requested range is the entire dataset
                    // then ljd is set to maxvalue (preventing the assumption that the data is updated); we will assume as we are padding
                    // the entire dataset that the dataset should be padded to the last date in the database
                    if (paddingsetting == PaddingType.AllCalendarDays || paddingsetting == PaddingType.AllWeekDays)
                        if (ljd.DateTime == DateTime.MaxValue)
                            ljd = prices[prices.Count - 1].Jd;

                    if (fromCobraPriceindex >= 0 && fromCobraPriceindex < prices.Count)
                    {
                        // If padding is allcaltulate days, and the fjd does not exist, then start with prior price.
                        if (SetPaddingType == PaddingType.AllCalendarDays || SetPaddingType == PaddingType.AllWeekDays) // We need from so we can populate all days.
                        {
                            // When padding is on and there is no price exactly on fjd, the read
                            // starts one record earlier. This gives the first padded days a close
                            // to copy. trimbefore then removes anything dated before fjd
                            // afterwards.
                            if (prices[fromCobraPriceindex].Jd > fjd)
                            {
                                fromCobraPriceindex--;
                                if (fromCobraPriceindex < 0)
                                    fromCobraPriceindex = 0;
                                trimbefore = true;
                            }
                        }

                        // for each charted day in the Cobra chart we set the Dil/Div factors as at that date
                        CobraDateTimeRecordstatus chartDateRollisDate = prices[fromCobraPriceindex].Jd;

                        // Each price between the first and last kept index is visited once, in
                        // ascending date order. The padding and adjustment steps below rely on
                        // that order, because they read the last record already in returnList.
                        for (int iCP = fromCobraPriceindex; iCP <= toCobraPriceIndex; iCP++)
                        {
                            // Stored dates must strictly increase. A repeated or backwards date
                            // aborts the whole read and returns an empty list with
                            // DatabaseCorruption. The check only applies when both neighbouring
                            // records have a status above zero.
                            if (iCP >= 1 && prices[iCP - 1].Jd.RecordStatus > 0 && prices[iCP].Jd.RecordStatus > 0 && prices[iCP].Jd <= prices[iCP - 1].Jd)
                            {
                                Console.WriteLine("assetid " + assetid + " is corrupted - It has out-of-date or duplicated dates - see dbLog");
                                AppendToDBLog("assetid " + assetid + " is corrupted - It has out-of-date or duplicated dates.");
                                AppendToDBLog("Previous date: " + prices[iCP - 1].Jd.DateTime.ToString());
                                AppendToDBLog("Current date: " + prices[iCP].Jd.DateTime.ToString());

                                Console.WriteLine("Current date: " + prices[iCP].Jd.DateTime.ToString());
                                returnList.Clear();
                                releaseLock();
                                return (OperationResult.DatabaseCorruption, returnList);

                            }

                            RecPrice price = prices[iCP];

                            // only add record if the record must be shown in the chart
                            // padding records are skipped until a real record has been added
                            if (price.Jd.RecordStatus < 15 || returnList.Count != 0)
                            {

                                // Perform necssary filter by padding setting
                                // Bug fix for display all trading sessions
                                // we only add dummy records here, and modify open high low close for those ML status records.
                                switch (paddingsetting)
                                {
                                    case PaddingType.None:
                                        if (price.Jd.RecordStatus < 1)
                                            continue;
                                        if (price.Jd.RecordStatus > 14)
                                            continue;
                                        break;
                                    case PaddingType.AllMarketDays:
                                        if (price.Jd.RecordStatus >= 90)
                                            continue;
                                        if (price.Jd.RecordStatus >= 15)
                                        {
                                            // Here a padding record takes the previous returned
                                            // close for all four prices, and its Aux2. This
                                            // indexing is valid because the check above guarantees
                                            // that returnList is not empty at this point.
                                            price.Op = returnList[returnList.Count - 1].Close.Value;
                                            price.Hi = returnList[returnList.Count - 1].Close.Value;
                                            price.Lo = returnList[returnList.Count - 1].Close.Value;
                                            price.Cl = returnList[returnList.Count - 1].Close.Value;
                                            price.A2 = returnList[returnList.Count - 1].Aux2.Value;
                                            if (DB == Database.contfuture)
                                                price.A1 = returnList[returnList.Count - 1].Aux1.Value;
                                        }
                                        break;
                                    case PaddingType.AllWeekDays:
                                        {
                                            if (returnList.Count > 0)
                                            {
                                                DateTime padd_jd = returnList[returnList.Count - 1].Date;
                                                // This inserts one status-95 filler per missing
                                                // weekday between the last returned date and the day
                                                // before this price. Every filler carries the last
                                                // close. For example, a Friday followed by a
                                                // Wednesday gets fillers for Monday and Tuesday.
                                                while (padd_jd < prices[iCP].Jd.DateTime.AddDays(-1))
                                                {
                                                    padd_jd = padd_jd.AddDays(1);
                                                    if (padd_jd.DayOfWeek == DayOfWeek.Saturday || padd_jd.DayOfWeek == DayOfWeek.Sunday)
                                                        continue;
                                                    RecOHLC dummy = null;
                                                    if (DB == Database.contfuture)
                                                        dummy = new RecOHLC(padd_jd, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, 0, returnList[returnList.Count - 1].Aux1, returnList[returnList.Count - 1].Aux2, 0, 95);
                                                    else if (DB == Database.aueto)
                                                        dummy = new RecOHLC(padd_jd, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, 0, 0, returnList[returnList.Count - 1].Aux2, 0, 95);
                                                    else if (DB == Database.future)
                                                        dummy = new RecOHLC(padd_jd, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, 0, 0, returnList[returnList.Count - 1].Aux2, 0, 95);
                                                    else
                                                        dummy = new RecOHLC(padd_jd, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, 0, 0, returnList[returnList.Count - 1].Aux2, 0, 95);
                                                    returnList.Add(dummy);
                                                }
                                            }
                                        }
                                        break;
                                    case PaddingType.AllCalendarDays:
                                        {
                                            if (returnList.Count > 0)
                                            {
                                                DateTime padd_jd = returnList[returnList.Count - 1].Date;
                                                // This is the same gap filling as above, but
                                                // Saturdays and Sundays are filled as well.
                                                while (padd_jd < prices[iCP].Jd.DateTime.AddDays(-1))
                                                {
                                                    padd_jd = padd_jd.AddDays(1);
                                                    RecOHLC dummy = null;
                                                    if (DB == Database.contfuture)
                                                        dummy = new RecOHLC(padd_jd, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, 0, returnList[returnList.Count - 1].Aux1, returnList[returnList.Count - 1].Aux2, 0, 95);
                                                    else if (DB == Database.aueto)
                                                        dummy = new RecOHLC(padd_jd, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, 0, 0, returnList[returnList.Count - 1].Aux2, 0, 95);
                                                    else if (DB == Database.future)
                                                        dummy = new RecOHLC(padd_jd, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, 0, 0, returnList[returnList.Count - 1].Aux2, 0, 95);
                                                    else
                                                        dummy = new RecOHLC(padd_jd, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, returnList[returnList.Count - 1].Close, 0, 0, returnList[returnList.Count - 1].Aux2, 0, 95);
                                                    returnList.Add(dummy);
                                                }
                                            }
                                        }
                                        break;
                                }

                                //assetid,jd (YYYY-MM-DD HH:MM), open, high, low, close, volume, unadj, aux1, aux2
                                RecOHLC pd = new RecOHLC(price.Jd.DateTime, price.Op, price.Hi, price.Lo, price.Cl, price.Vo, price.A1, price.A2, 0, price.Jd.RecordStatus);

                                if (haveFactors)
                                {
                                    // DDIndex moves to the first factor whose ex date is after
                                    // this price. That factor's cumulative values are then
                                    // applied. Prices on or after the last ex date get no split
                                    // adjustment.
                                    while (DDIndex < DilDivFactors.Count && prices[iCP].Jd.DateTime >= DilDivFactors.Values[DDIndex].exDate)
                                    {
                                        DDIndex++;
                                    }
                                    // SkipValueRight
                                    while (rDDIndex < DilDivFactors.Count && DilDivFactors.Values[rDDIndex].entitleDate < chartDateRollisDate.DateTime)
                                    {
                                        rDDIndex++;
                                    }

                                    // APPLY PRICE FIX FACTORS
                                    if (DDIndex < DilDivFactors.Count)
                                    {
                                        pd.Open = pd.Open * (float)(DilDivFactors.Values[DDIndex].cumdilFactorPrice);
                                        pd.High = pd.High * (float)(DilDivFactors.Values[DDIndex].cumdilFactorPrice);
                                        pd.Low = pd.Low * (float)(DilDivFactors.Values[DDIndex].cumdilFactorPrice);

                                        // Diluion is stock split related, then only split related information for the stock
                                        // which will not alter the stock holding value. For 

                                        pd.Close = pd.Close * (float)DilDivFactors.Values[DDIndex].cumdilFactorPrice;
                                        // A volume factor of 0 or 1 leaves volume unchanged.
                                        // Skipping 0 also avoids a division by zero.
                                        if (DilDivFactors.Values[DDIndex].cumdilFactorVolume != 1 && DilDivFactors.Values[DDIndex].cumdilFactorVolume != 0)
                                            pd.Volume = pd.Volume / (float)(DilDivFactors.Values[DDIndex].cumdilFactorVolume);
                                    }

                                    //ADJUST DIVIDEND PRICE
                                    double adjustDividendAmount = 0;

                                    // Each distribution not yet applied whose entitle date falls
                                    // on or before this price is added to this record only, so no
                                    // distribution is counted twice. On the first kept record
                                    // every entitle date up to this record is taken.
                                    while (rDDIndex < DilDivFactors.Count
                                        && prices[iCP].Jd.DateTime >= DilDivFactors.Values[rDDIndex].entitleDate)
                                    {
                                        switch (stockPriceVolumeAdjustmentSetting)
                                        {
                                            case AdjustmentType.None:
                                            case AdjustmentType.Capital:
                                                adjustDividendAmount += DilDivFactors.Values[rDDIndex].TotalDistribution;
                                                break;
                                            case AdjustmentType.CapitalSpecial:
                                                adjustDividendAmount += DilDivFactors.Values[rDDIndex].OrdinaryDistribution;
                                                break;
                                            case AdjustmentType.TotalReturn:
                                                // For TotalReturn the amount is reset to zero, so
                                                // Aux3 is left unset for this record.
                                                adjustDividendAmount = 0;
                                                break;
                                        }
                                        rDDIndex++;
                                    }

                                    if (adjustDividendAmount > 0)
                                    {
                                        // The amount is stored to 5 significant figures. For
                                        // example, 0.123456 becomes 0.12346.
                                        pd.Aux3 = (float)roundToSignificantFigures(adjustDividendAmount, 5);
                                    }

                                }

                                // if we are transforming a "line 15" date to an answerable spot date based on the possible user selected padding convention, then ensure we don't show
                                // data which does not actually exist in the existing data record


                                // Transform the 'line 15' closing price window to that of the very last spot date line.
                                if (pd.Status >= 15 && iCP > fromCobraPriceindex && returnList.Count > 0)
                                {
                                    pd.Close = returnList[returnList.Count - 1].Close;
                                    pd.Open = pd.Close;
                                    pd.High = pd.Close;
                                    pd.Low = pd.Close;
                                }
                                // Records dated before minStartDate are still processed above but
                                // are never returned.
                                if (pd.Date < minStartDate)
                                    continue;

                                returnList.Add(pd); // add the offical data to be returned to the caller
                            }
                        }

                    }

                    // if the lastFilteredDate is greater than the last priceData.date then we need to ensure we can adjust the chart price data to the required ljd. This allows built in dividend/capitalchange 
                    // factors to be added.

                    // CodeLock 650
                    // The 'blackline display' was due to price pad to last price, because we allow user to display the latest
                    // given the dividend adjustment.
                    if (paddingsetting == PaddingType.AllCalendarDays || paddingsetting == PaddingType.AllWeekDays)
                    {
                        if (returnList.Count > 0)
                        {

                            // The trailing days up to ljd are filled with copies of the last
                            // record, including its Aux3. Only dates inside fjd..ljd are added.
                            if (returnList[returnList.Count - 1].Date < ljd.DateTime)
                            {
                                RecOHLC lastOHLC = returnList[returnList.Count - 1];
                                DateTime lastDate = lastOHLC.Date;
                                while (lastDate < ljd.DateTime)
                                {
                                    lastDate = lastDate.AddDays(1);
                                    if (paddingsetting != PaddingType.AllWeekDays || (lastDate.DayOfWeek != DayOfWeek.Saturday && lastDate.DayOfWeek != DayOfWeek.Sunday))
                                    {
                                        if (lastDate >= fjd.DateTime && lastDate <= ljd.DateTime)
                                        {
                                            RecOHLC dummies = new RecOHLC(lastDate, lastOHLC.Open, lastOHLC.High, lastOHLC.Low, lastOHLC.Close, 0f, lastOHLC.Aux1, lastOHLC.Aux2, lastOHLC.Aux3, 95);
                                            returnList.Add(dummies);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (trimbefore)
                    {
                        // This drops the earlier record that was pulled in only to seed padding,
                        // together with any padding dated before fjd.
                        while (returnList.Count > 0 && returnList[0].Date < fjd.DateTime)
                        {
                            returnList.RemoveAt(0);
                        }
                    }

                    // ticket 632
                    // trim prices back to the specified number if required
                    if (limit > 0 && returnList.Count > limit)
                    {
                        List<RecOHLC> limitedList = new List<RecOHLC>();
                        // Only the newest limit records are kept. For example, with Count = 10 and
                        // limit = 3, indexes 7 to 9 are kept. A limit of 0 or less means no limit.
                        for (int idx = (int)(returnList.Count - limit); idx < returnList.Count; idx++)
                        {
                            limitedList.Add(returnList[idx]);
                        }

                        returnList = limitedList;
                    }

                }
                #endregion
                // Add records less than the FilterFromDate if required
            }// using fs
            }
            catch
            {
                releaseLock();
                throw;
            }
            releaseLock();
            return (OperationResult.Success, returnList);
        }

        /// <summary>
        /// Rounds num to n significant figures. For example, num = 1234.567 and n = 5 give
        /// ceil(log10) = 4, so power = 1, magnitude = 10, Math.Round(12345.67) = 12346, and the
        /// result is 1234.6. Zero returns early because Log10(0) is negative infinity.
        /// </summary>
        private double roundToSignificantFigures(double num, int n)
        {
            if (num == 0)
                return 0;

            // The absolute value is taken so negative inputs get the same digit count as positive
            // ones.
            double d = (double)Math.Ceiling(Math.Log10(num < 0 ? -num : num));
            int power = n - (int)d;

            double magnitude = (double)Math.Pow(10, power);
            double shifted = Math.Round(num * magnitude);
            return shifted / magnitude;
        }
    }
}
