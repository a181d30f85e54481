/*
 * Reads an asset's price history from the Cobra price file and turns it into OHLC bars or
 * single-value indicator series. GetCobraPriceData does the main work. Under a shared lock it
 * reads the asset's date-sorted blocks that overlap the requested range, using one open stream. It
 * then filters or pads rows by record status and padding mode, scales prices by dilution factors
 * and puts dividend amounts in Aux3. The series getters call it, or a shorter overload, and copy
 * one field per row into RecIndicator lists. The capital-event and ICH routines mark dates with 1
 * or 0, and the private helpers at the end prepare a cache folder and forward commits by table
 * name.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using System.Linq;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        // Cobra methods
        internal OperationResult GetCobraPriceData(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd, Int64 limit, PaddingType paddingsetting, AdjustmentType stockPriceVolumeAdjustmentSetting, out List<RecOHLC> result)
        {
            // result is created before any check, so every normal return hands back a list: empty
            // on the lock, missing-asset, no-block and no-record paths, and cleared on the
            // corruption path.
            result = new List<RecOHLC>();

            // A start earlier than minStartDate is raised to it; source rows dated before that
            // floor are also kept out of result further down.
            if (fjd.DateTime < minStartDate)
                fjd = new CobraDateTimeRecordstatus(minStartDate);

            // The shared lock is held for the whole read; each return below releases it, and the
            // catch releases it before rethrowing.
            if (getASharedLock() == false)
            {
                this.AppendToDBLog("GetCobraPriceData: Unable to obtain read lock on database " + this.DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            ListPrice tmp;
            // The asset's block index is found with a probe RecAssetIndex built from the id.
            RecAssetIndex ai = assetIdx.FindAssetObject(new RecAssetIndex(assetid));
            // A missing index entry is reported as Warning rather than as a failure, with result
            // left empty and the lock released first.
            if (ai == null)
            {
                this.AppendToDBLog("GetCobraPriceData: Unable to find assetindex for assetid " + assetid.ToString() + " on database " + this.DbName + " this is probably a new listing - returning empty list");
                this.releaseLock();
                return OperationResult.Warning;
            }

            // we need the blocklist to be sorted by firstDate - we save it sorted
            ai.Blox.SortOnFjd(); // Sort blocks on firstDate ascending
            // tmp collects the raw rows from the blocks that are read; the filtering and padding
            // loop below turns this staging list into result.
            tmp = new ListPrice(ai.AssetID, ai.RexPopulated);

            // closeBeforeGreaterThan and trimFront are out arguments of findFirstValidPriceRecord;
            // trimFront is reset to false after the block reads and set again only by the
            // start-stepping loop.
            double closeBeforeGreaterThan = 0;
            bool trimFront = false;

            // open raw price file - stays open till finished
            FileStream fsRead;
            // The try covers all file use and processing, so an exception from any step releases
            // the lock before it propagates.
            try
            {
            // The price file is opened once with FileShare.Read, and the same stream is passed by
            // ref to every block read; the using disposes it on every exit, including the
            // corruption return.
            using (fsRead = new FileStream(cobraPriceDBPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // An asset with no blocks skips all reading and ends as Success with an empty
                // result.
                if (ai.Blox.Count > 0)
                {
                    // When the first block starts on or after the requested start, no earlier data
                    // can seed padding, so blocks are read straight in Fjd order.
                    if (ai.Blox[0].Fjd >= fjd)
                    {
                        // normal option
                        for (int i = 0, maxi = ai.Blox.Count; i < maxi; i++)
                        {
                            RecBlockIndex bix = ai.Blox[i];
                            // Blocks are sorted by Fjd, so the first block starting after ljd ends
                            // the scan.
                            if (bix.Fjd > ljd)
                                break;
                            // Blocks ending before the start are skipped. Example: blocks Jan–Mar,
                            // Apr–Jun and Jul–Sep with a May–June range read only the second.
                            if (bix.Ljd < fjd)
                                continue;
                            readPriceBlockUnsafe(bix, ref tmp, ref fsRead, paddingsetting);
                        }
                    }
                    else
                    {
                        // Here the requested start is later than the first block's start. The
                        // counter starts at -1 and is incremented before the test, so at the break
                        // it equals the index of the first block whose Ljd reaches fjd. If no
                        // block reaches fjd, it ends on the last block. Example: Ljds Mar 31, Jun
                        // 30 and Sep 30 with fjd May 10 stop at 1.
                        int startBlockIndex = -1;
                        for (int i = 0, maxi = ai.Blox.Count; i < maxi; i++)
                        {
                            startBlockIndex++;
                            if (ai.Blox[i].Ljd >= fjd)
                                break;
                        }

                        // Blox is non-empty here, so the counter is at least 0. From that block
                        // findFirstValidPriceRecord is tried on ever earlier blocks until it
                        // reports a find or the index drops below 0.
                        if (startBlockIndex >= 0)
                        {
                            // now find first acceptable date
                            int tmpBlockIndex = startBlockIndex;
                            bool found = false;
                            while (found == false)
                            {
                                found = findFirstValidPriceRecord(out closeBeforeGreaterThan, fjd, tmpBlockIndex, ai.Blox, out trimFront, ref tmp, ref fsRead, paddingsetting);
                                if (found == false)
                                    --tmpBlockIndex;
                                // reached bottom of list
                                if (tmpBlockIndex < 0)
                                    break;
                            }
                            // startBlockIndex becomes the block where the search stopped, or -1
                            // when every block down to the first was tried without a find.
                            startBlockIndex = tmpBlockIndex;
                        }

                        // Rows pulled into tmp by the search are discarded, so the loop below
                        // reads each selected block exactly once from startBlockIndex onward.
                        tmp.Clear(); // get rid of any unwanted records before startblock index



                        // A search that found nothing starts the read from the first block.
                        if (startBlockIndex == -1)
                            startBlockIndex = 0;

                        // now read remainder
                        {
                            // The same overlap test as the direct path applies: stop at the first
                            // block starting after ljd, and skip blocks that end before fjd.
                            for (int i = startBlockIndex, maxi = ai.Blox.Count; i < maxi; i++)
                            {
                                RecBlockIndex bix = ai.Blox[i];
                                if (bix.Fjd > ljd)
                                    break;
                                if (bix.Ljd < fjd)
                                    continue;
                                readPriceBlockUnsafe(bix, ref tmp, ref fsRead, paddingsetting);
                            }
                        }
                    }

                    // If its the first record without a jd.DateTime <=fjd then
                    // trimFront will be flagged to remove it later
                    trimFront = false;

                    // Everything below runs only when at least one raw row was read; otherwise
                    // Success is returned with result empty.
                    if (tmp.Count > 0)
                    {
                        SortedList<DateTime, RecDilDividendFactor> divDividendList = null;

                        bool alreadyDividended = false;

                        // These are the dilution and dividend events for this asset under the
                        // chosen adjustment mode. With none, the scaling and dividend steps are
                        // skipped for every row.
                        divDividendList = this.getCobraDilutionDividendList(ai.AssetID, stockPriceVolumeAdjustmentSetting);
                        alreadyDividended = divDividendList.Count > 0;

                        // headStart counts the leading rows dated before fjd, and tailEnd is the
                        // last row at or before ljd. Example: rows for days 1 to 10 with fjd day 3
                        // and ljd day 8 give headStart 2 and tailEnd 7.
                        int headStart = 0;
                        int tailEnd = tmp.Count - 1;

                        // These cursors into divDividendList only move forward as rows advance in
                        // date. Ahead selects the price factor for the current row; Behind marks
                        // the next dividend not yet credited.
                        int divSkipDownAhead = 0;
                        int divSkipDownBehind = 0;

                        // dbr is reused as a scratch copy of the current, previous or next raw
                        // row.
                        DBBase.RecPrice dbr;

                        for (int i = 0; i < tmp.Count; i++)
                        {
                            if (tmp[i].Jd >= fjd)
                                break;
                            headStart++;
                        }
                        for (int i = tmp.Count - 1; i >= 0; i--)
                        {
                            if (tmp[i].Jd <= ljd)
                                break;
                            tailEnd--;
                        }

                        if (paddingsetting == PaddingType.AllCalendarDays || paddingsetting == PaddingType.AllWeekDays)
                        {
                            // In the day-padding modes an open end (DateTime.MaxValue) is replaced
                            // by the last raw row's date, so the trailing fill after the loop is
                            // measured against the data's real end.
                            if (ljd.DateTime == DateTime.MaxValue)
                            {
                                ljd = tmp[tmp.Count - 1].Jd;
                            }
                        }

                        // step back to the last real record at or before the start date so padding can start from it
                        CobraDateTimeRecordstatus firstJd = fjd;
                        // If every row is before fjd, headStart equals tmp.Count and firstJd stays
                        // fjd. Otherwise, in any padding mode the start moves back while its row
                        // is after fjd or is a padded row (status 15 or more), stopping at index
                        // 0. Example: rows Jan 2 and Jan 5 with fjd Jan 4 step back to Jan 2.
                        // Calendar padding then fills Jan 3 and Jan 4 from Jan 2's close, and the
                        // trim at the end removes Jan 2 and Jan 3.
                        if (headStart < tmp.Count)
                        {
                            while (headStart > 0 && paddingsetting != PaddingType.None && (tmp[headStart].Jd > fjd || tmp[headStart].Jd.RecordStatus >= 15))
                            {
                                headStart--;
                                trimFront = true;
                            }
                            // firstJd is the date of the first row processed; dividends entitled
                            // before it are never credited.
                            firstJd = tmp[headStart].Jd;
                        }

                        // Each row from headStart to tailEnd is checked, filtered or padded
                        // according to paddingsetting, adjusted, and then appended to result.
                        for (int i = headStart; i <= tailEnd; i++)
                        {
                            if (i >= 1)
                            {
                                // Only two consecutive real rows (status above 0) are compared. A
                                // date not later than the previous one aborts the whole read as
                                // DatabaseCorruption, with result cleared and the lock released.
                                dbr = tmp[i - 1];

                                if (dbr.Jd.RecordStatus > 0)
                                {

                                    dbr = tmp[i];

                                    if (dbr.Jd.RecordStatus > 0)
                                    {

                                        if (tmp[i].Jd <= tmp[i - 1].Jd)
                                        {
                                            Console.WriteLine("assetid " + assetid + " is corrupted - It has out-of-date or duplicated dates - see dbLog");
                                            AppendToDBLog("assetid " + assetid + " is corrupted - It has out-of-date or duplicated dates.");
                                            AppendToDBLog("Previous date: " + tmp[i - 1].Jd.DateTime.ToString());
                                            AppendToDBLog("Current date: " + tmp[i].Jd.DateTime.ToString());
                                            Console.WriteLine("Current date: " + tmp[i].Jd.DateTime.ToString());
                                            result.Clear();
                                            this.releaseLock();
                                            return OperationResult.DatabaseCorruption;

                                        }
                                    }
                                }
                            }
                            dbr = tmp[i];

                            // A padded row (status 15 or more) cannot come before any real row,
                            // because filling it needs a previous close from result.
                            if (dbr.Jd.RecordStatus >= 15 && result.Count == 0)
                            {
                                continue;
                            }
                            // Status bands as the code uses them: None keeps only statuses 1 to
                            // 14, and AllMarketDays drops 63 and above. The two day modes insert
                            // generated rows for the missing days before the current row.
                            switch (paddingsetting)
                            {
                                // None but default
                                case PaddingType.None:
                                    if (dbr.Jd.RecordStatus < 1)
                                        continue; // pad record
                                    if (dbr.Jd.RecordStatus > 14)
                                        continue; // pad record
                                    break;
                                // AllMarketDays:
                                case PaddingType.AllMarketDays:
                                    // Rows from 15 up to 62 become flat bars at the last emitted
                                    // close, with Aux2 copied and Aux1 copied only for contfuture.
                                    // result is non-empty here because of the skip above.
                                    if (dbr.Jd.RecordStatus >= 63)
                                        continue; // pad record

                                    if (dbr.Jd.RecordStatus >= 15)
                                    {
                                        dbr.Op = (float)result[result.Count - 1].Close;
                                        dbr.Hi = (float)result[result.Count - 1].Close;
                                        dbr.Lo = (float)result[result.Count - 1].Close;
                                        dbr.Cl = (float)result[result.Count - 1].Close;
                                        dbr.A2 = (float)result[result.Count - 1].Aux2;

                                        if (this.DB== Database.contfuture)
                                            dbr.A1 = (float)result[result.Count - 1].Aux1;
                                    }
                                    break;
                                //AllWeekDays
                                case PaddingType.AllWeekDays:
                                    // A flat bar is added for each missing weekday after the last
                                    // emitted row, up to the day before this one. Each uses the
                                    // previous close for all four prices, with volume 0 and status
                                    // 95. Example: last row Friday and this row Tuesday adds only
                                    // Monday, since Saturday and Sunday are passed over.
                                    if (result.Count > 0)
                                    {
                                        System.DateTime lastDate = result[result.Count - 1].Date;
                                        while (lastDate < dbr.Jd.DateTime.AddDays(-1))
                                        {
                                            lastDate = lastDate.AddDays(1);
                                            if (lastDate.DayOfWeek != System.DayOfWeek.Sunday && lastDate.DayOfWeek != System.DayOfWeek.Saturday)
                                            {
                                                RecOHLC tmpResult = null;

                                                // Only contfuture carries Aux1 into the generated
                                                // row; the aueto, future and stock branches build
                                                // identical rows with Aux1 set to 0.
                                                if (this.DB== Database.contfuture)
                                                    tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, result[result.Count - 1].Aux1, result[result.Count - 1].Aux2, 0, 95);
                                                else if (this.DB == Database.aueto)
                                                    tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                                else if (this.DB == Database.future)
                                                    tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                                else
                                                    // stocks
                                                    tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);

                                                result.Add(tmpResult);
                                            }
                                        }
                                    }
                                    break;
                                //AllCalendarDays
                                case PaddingType.AllCalendarDays:
                                    // This works like the weekday fill but for every calendar day,
                                    // so a Friday followed by a Tuesday gains Saturday, Sunday and
                                    // Monday.
                                    if (result.Count > 0)
                                    {
                                        System.DateTime lastDate = result[result.Count - 1].Date;
                                        while (lastDate < dbr.Jd.DateTime.AddDays(-1))
                                        {
                                            lastDate = lastDate.AddDays(1);
                                            RecOHLC tmpResult = null;

                                            // Each database type gets the same construction as in
                                            // the weekday fill, with Aux1 kept only for
                                            // contfuture.
                                            if (this.DB== Database.contfuture)
                                                tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, result[result.Count - 1].Aux1, result[result.Count - 1].Aux2, 0, 95);
                                            else if (this.DB == Database.aueto)
                                                tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                            else if (this.DB == Database.future)
                                                tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                            else
                                                // stocks
                                                tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);

                                            result.Add(tmpResult);
                                        }
                                    }
                                    break;
                            }

                            // new record

                            RecOHLC tmp1 = new RecOHLC(dbr.Jd.DateTime, dbr.Op, dbr.Hi, dbr.Lo, dbr.Cl, dbr.Vo, dbr.A1, dbr.A2, 0, dbr.Jd.RecordStatus);

                            // record modifiers - dilution and dividends
                            if (alreadyDividended)
                            {
                                // skip past dilutions whose ex date is on or before this record
                                while (divSkipDownAhead < divDividendList.Count)
                                {
                                    // Ahead moves past events whose ex date is on or before this
                                    // row, and stops at the first event still ahead of it.
                                    if (divDividendList.Values[divSkipDownAhead].exDate > dbr.Jd.DateTime)
                                        break;
                                    divSkipDownAhead++;
                                }
                                while (divSkipDownBehind < divDividendList.Count)
                                {
                                    // Behind moves past events entitled before firstJd. Since
                                    // firstJd never changes, this loop only moves on the first row
                                    // processed.
                                    if (divDividendList.Values[divSkipDownBehind].entitleDate >= firstJd.DateTime)
                                        break;
                                    divSkipDownBehind++;
                                }

                                // apply the cumulative dilution factor
                                if (divSkipDownAhead < divDividendList.Count)
                                {

                                    // Each price is scaled by the cumulative factor of the first
                                    // event after the row, and rows past the last ex date are left
                                    // unscaled. Example: factors 0.5 on a March event and 0.8 on a
                                    // June event scale a February row by 0.5 and an April row by
                                    // 0.8, and leave a July row unchanged.
                                    tmp1.Open *= (float)divDividendList.Values[divSkipDownAhead].cumdilFactorPrice;
                                    tmp1.High *= (float)divDividendList.Values[divSkipDownAhead].cumdilFactorPrice;
                                    tmp1.Low *= (float)divDividendList.Values[divSkipDownAhead].cumdilFactorPrice;
                                    tmp1.Close *= (float)divDividendList.Values[divSkipDownAhead].cumdilFactorPrice;

                                    // Volume is divided by the volume factor unless the factor is
                                    // 1, which leaves it unchanged, or 0, which would divide by
                                    // zero.
                                    if (divDividendList.Values[divSkipDownAhead].cumdilFactorVolume != 1 && divDividendList.Values[divSkipDownAhead].cumdilFactorVolume != 0)
                                        tmp1.Volume /= (float)divDividendList.Values[divSkipDownAhead].cumdilFactorVolume;

                                }

                                // for ordinary dividend is cash dividend, for special add on, if total
                                // return then do nothing special

                                double dayshare = 0;

                                // make dividend available from entitle date
                                while (divSkipDownBehind < divDividendList.Count)
                                {
                                    // A dividend is credited when the previous row is before the
                                    // entitle date and this row is on or after it. Failing that,
                                    // it is credited when the next row is after the entitle date,
                                    // so a date in a gap lands on the row before it. Example: rows
                                    // Jan 5 and Jan 7 with entitlement Jan 6 credit Jan 5; if a
                                    // Jan 6 row also exists, Jan 6 is credited instead.
                                    bool takeDividend = false;
                                    bool previousBefore = true;

                                    // previous record lies before the entitle date and this one on or after it
                                    if (i != headStart)
                                    {
                                        // The first row processed has no previous row and counts
                                        // as lying before the entitle date.
                                        dbr = tmp[i - 1];
                                        previousBefore = dbr.Jd.DateTime < divDividendList.Values[divSkipDownBehind].entitleDate;
                                    }
                                    if (previousBefore)
                                    {
                                        dbr = tmp[i];
                                        if (dbr.Jd.DateTime >= divDividendList.Values[divSkipDownBehind].entitleDate)
                                            takeDividend = true;
                                    }

                                    // next record lies after the entitle date
                                    if (takeDividend == false && i < tmp.Count - 1)
                                    {
                                        // The last raw row has no next row, so it can take a
                                        // dividend only through the first test.
                                        dbr = tmp[i + 1];
                                        if (dbr.Jd.DateTime > divDividendList.Values[divSkipDownBehind].entitleDate)
                                            takeDividend = true;
                                    }

                                    // The first event that does not belong to this row ends the
                                    // loop; later events wait for later rows.
                                    if (takeDividend == false)
                                        break;

                                    // The amount depends on the adjustment mode: None and Capital
                                    // add the total distribution, CapitalSpecial adds only the
                                    // ordinary part, and TotalReturn credits nothing. Several
                                    // events on one row add up, so 0.25 and 0.10 give 0.35.
                                    switch (stockPriceVolumeAdjustmentSetting)
                                    {
                                        case AdjustmentType.None:
                                        case AdjustmentType.Capital:
                                            dayshare += divDividendList.Values[divSkipDownBehind].TotalDistribution;
                                            break;
                                        case AdjustmentType.CapitalSpecial:
                                            dayshare += divDividendList.Values[divSkipDownBehind].OrdinaryDistribution;
                                            break;
                                        case AdjustmentType.TotalReturn:
                                            dayshare = 0;
                                            break;
                                    }
                                    // The cursor advances for every event matched to this row,
                                    // including under TotalReturn.
                                    divSkipDownBehind++;
                                }
                                if (dayshare > 0)
                                {
                                    // Only a positive sum is stored, rounded to five significant
                                    // figures, so 0.123456 becomes 0.12346.
                                    tmp1.Aux3 = (float)roundToSignificantFigures(dayshare, 5);
                                }

                            }

                            // A padded row after the first is reset to the previous emitted close.
                            // Under AllMarketDays its copied prices were just multiplied by the
                            // dilution factor, and this puts the flat bar back at the prior,
                            // already adjusted close.
                            if (tmp1.Status >= 15)
                            {
                                if (i > headStart && result.Count > 0)
                                {
                                    tmp1.Close = result[result.Count - 1].Close;
                                    tmp1.Open = tmp1.Close;
                                    tmp1.High = tmp1.Close;
                                    tmp1.Low = tmp1.Close;
                                }
                            }

                            // Source rows dated before minStartDate are not added; the generated
                            // padding rows above are not tested here.
                            if (tmp1.Date >= minStartDate)
                                result.Add(tmp1);

                        }

                        if (paddingsetting == PaddingType.AllCalendarDays || paddingsetting == PaddingType.AllWeekDays)
                        {
                            if (result.Count > 0)
                                if (result[result.Count - 1].Date < ljd.DateTime)
                                {
                                    DateTime lastDate = result[result.Count - 1].Date;
                                    while (lastDate < ljd.DateTime)
                                    {
                                        // The trailing fill continues only while the last date is
                                        // a Friday or Saturday, so it extends the series through a
                                        // weekend and no further. Example in calendar mode: last
                                        // row Friday with ljd the following Wednesday adds
                                        // Saturday and Sunday, then stops on Sunday. Under
                                        // AllWeekDays the weekend days reached are skipped.
                                        if (!(lastDate.DayOfWeek == DayOfWeek.Friday ||
                                                lastDate.DayOfWeek == DayOfWeek.Saturday))
                                            break;
                                        lastDate = lastDate.AddDays(1);
                                        if (paddingsetting == PaddingType.AllWeekDays)
                                        {
                                            if (lastDate.DayOfWeek == DayOfWeek.Sunday || lastDate.DayOfWeek == DayOfWeek.Saturday)
                                                continue;
                                        }
                                        // Generated days outside the requested range are not
                                        // added.
                                        if (lastDate >= fjd.DateTime && lastDate <= ljd.DateTime)
                                        {
                                            RecOHLC tmpResult = null;

                                            if (this.DB== Database.contfuture)
                                                tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, result[result.Count - 1].Aux1, result[result.Count - 1].Aux2, 0, 95);
                                            else if (this.DB == Database.aueto)
                                                tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                            else if (this.DB == Database.future)
                                                tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                            else
                                                // stocks
                                                tmpResult = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);

                                            result.Add(tmpResult);
                                        }
                                    }
                                }
                        }
                        // trimFront is set only when the start stepped back to an earlier row; the
                        // seed rows and padding dated before fjd are removed from the front here.
                        if (trimFront == true)
                        {
                            while (true)
                            {
                                if (result.Count > 0 && result[0].Date < fjd.DateTime)
                                    result.RemoveAt(0);
                                else
                                    break;
                            }
                        }
                        // A positive limit keeps only the most recent rows, so 250 rows with limit
                        // 100 keep indices 150 to 249; zero or a negative limit keeps every row.
                        if (limit > 0)
                            if (result.Count > limit)
                            {
                                List<RecOHLC> tmpResult = new List<RecOHLC>();

                                for (int i = (int)(result.Count - limit); i < result.Count; i++)
                                    tmpResult.Add(result[i]);

                                result = tmpResult;
                            }


                    }
                }
            }
            }
            catch
            {
                // Any exception from the read or the processing releases the lock and is rethrown
                // unchanged.
                this.releaseLock();
                throw;
            }

            this.releaseLock();
            return OperationResult.Success;
        }

        /// <summary>
        /// Get capital adjustment event time series
        /// </summary>
        /// <param name="assetid"></param>
        /// <param name="capitalEventTimeSeries">assumes a sorted list of time-ordered dates</param>

        internal OperationResult GetCapitalEventTimeSeries(int assetid, ref List<RecIndicator> capitalEventTimeSeries)
        {
            // Each supplied date is marked 1 when the Capital-mode list holds an entry keyed on
            // exactly that DateTime whose price dilution factor is not 1, and 0 otherwise. Dates
            // that differ only in time of day do not match. The method returns Success whenever it
            // completes.
            SortedList<DateTime, RecDilDividendFactor> divDilList = null;

            // get the division factor for full dilution adjustment losing any special
            divDilList = getCobraDilutionDividendList(assetid, AdjustmentType.Capital);

            for (int i = 0; i < capitalEventTimeSeries.Count; i++)
            {
                DateTime thisDate = capitalEventTimeSeries[i].Date;

                // Example: an entry with dilFactorPrice 0.5 on that date gives 1, while an entry
                // with factor 1 gives 0.
                if (divDilList.ContainsKey(thisDate) && divDilList[thisDate].dilFactorPrice != 1)
                    capitalEventTimeSeries[i].value = (double)1.0f;
                else
                    capitalEventTimeSeries[i].value = 0.0f;
            }


            return OperationResult.Success;
        }

        /// <summary>
        /// Get dividend adjustment time series
        /// </summary>
        /// <param name="assetid"></param>
        /// <param name="dividendTimeSeries"></param>
        /// <param name="fjd"></param>
        /// <param name="ljd"></param>

        internal OperationResult GetDividendTimeSeries(int assetid, out List<RecIndicator> dividendTimeSeries, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {
            if (fjd.DateTime < minStartDate)
                fjd = new CobraDateTimeRecordstatus(minStartDate);

            List<RecOHLC> tmp = null;
            // This calls the shorter GetCobraPriceData overload with limit -1 and passes no
            // padding or adjustment arguments.
            OperationResult or = GetCobraPriceData(assetid, fjd, ljd, -1, out tmp); // padded data


            // The output list is created before the status check, so a failed read still returns
            // an empty list together with the failing result.
            dividendTimeSeries = new List<RecIndicator>(tmp.Count);
            if (or.IsSuccess() == false)
                return or;

            foreach (RecOHLC row in tmp)
            {
                RecIndicator ri = new RecIndicator();
                ri.Date = row.Date;
                // Aux3 is copied per row, and a null stays null rather than becoming 0.
                ri.value = (row.Aux3 == null) ? null : (double?)row.Aux3;
                dividendTimeSeries.Add(ri);
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Gets aux2 (unadjusted close) - aux 3 reserved for dividends or splits
        /// </summary>
        /// <param name="assetid"></param>
        /// <param name="fjd"></param>
        /// <param name="ljd"></param>
        /// <returns></returns>

        internal List<RecIndicator> GetUnadjustedCloseTimeSeries(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {
            if (fjd.DateTime < minStartDate)
                fjd = new CobraDateTimeRecordstatus(minStartDate);

            // When the loaded database is not Cobra nothing is read and an empty list is returned,
            // while a failed read returns null; callers have to tell the two apart.
            List<RecOHLC> tmp = new List<RecOHLC>();
            List<RecIndicator> aux2 = new List<RecIndicator>();
            if (this.DBLoaded == TypeOfPriceDatabase.Cobra)
            {
                OperationResult or = GetCobraPriceData(assetid, fjd, ljd, -1, out tmp); // padded data
                if (or.IsSuccess() == false)
                    return null;
            }
            foreach (RecOHLC row in tmp)
            {
                RecIndicator ri = new RecIndicator();
                ri.Date = row.Date;
                // Aux2 is the only field this series reports; every other column of the rows is
                // ignored.
                ri.value = (row.Aux2 == null) ? null : (double?)row.Aux2;
                aux2.Add(ri);
            }
            return aux2;
        }

        /// <summary>
        /// Gets aux2 (unadjusted close) - aux 3 reserved for dividends or splits
        /// </summary>
        /// <param name="assetid"></param>
        /// <param name="unadjustedCloseTimeSeries"></param>
        /// <param name="fjd"></param>
        /// <param name="ljd"></param>
        /// <returns></returns>

        internal OperationResult GetUnadjustedCloseTimeSeries(int assetid, out List<RecIndicator> unadjustedCloseTimeSeries, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {
            if (fjd.DateTime < minStartDate)
                fjd = new CobraDateTimeRecordstatus(minStartDate);

            List<RecOHLC> tmp = null;
            // The out list is assigned first, so a failed read still hands back an empty list with
            // the failing code.
            unadjustedCloseTimeSeries = new List<RecIndicator>();
            // This uses the current Api.PaddingSetting and AdjustmentType.None. The reader's
            // dilution step scales only OHLC and volume, so Aux2 arrives as read or as copied into
            // padding rows. A limit of -1 disables truncation.
            OperationResult or = GetCobraPriceData(assetid, fjd, ljd, -1, Api.PaddingSetting, AdjustmentType.None, out tmp); // padded data
            if (or.IsSuccess() == false)
                return or;
            foreach (RecOHLC row in tmp)
            {
                RecIndicator ri = new RecIndicator();
                ri.Date = row.Date;
                ri.value = (row.Aux2 == null) ? null : (double?)row.Aux2;
                unadjustedCloseTimeSeries.Add(ri);
            }
            return OperationResult.Success;
        }

        /// <summary>
        /// This has the same shape as the list form of GetUnadjustedCloseTimeSeries but reports
        /// Aux1. It returns an empty list when the database is not Cobra and null when the read
        /// fails.
        /// </summary>
        internal List<RecIndicator> GetAux1TimeSeries(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {
            if (fjd.DateTime < minStartDate)
                fjd = new CobraDateTimeRecordstatus(minStartDate);

            List<RecOHLC> tmp = new List<RecOHLC>();
            List<RecIndicator> aux1 = new List<RecIndicator>();

            if (this.DBLoaded == TypeOfPriceDatabase.Cobra)
            {
                OperationResult or = GetCobraPriceData(assetid, fjd, ljd, -1, out tmp); // padded data
                if (or.IsSuccess() == false)
                    return null;
            }
            foreach (RecOHLC row in tmp)
            {
                RecIndicator ri = new RecIndicator();
                ri.Date = row.Date;
                ri.value = (row.Aux1 == null) ? null : (double?)row.Aux1;
                aux1.Add(ri);
            }
            return aux1;
        }

        /// <summary>
        /// In this result-code form a non-Cobra database returns Success with an empty list, and a
        /// failed read returns its code with an empty list.
        /// </summary>
        internal OperationResult GetAux1TimeSeries(int assetid, out List<RecIndicator> aux1TimeSeries, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
        {
            aux1TimeSeries = new List<RecIndicator>();

            if (fjd.DateTime < minStartDate)
                fjd = new CobraDateTimeRecordstatus(minStartDate);

            List<RecOHLC> tmp = new List<RecOHLC>();
            List<RecIndicator> aux1 = new List<RecIndicator>();

            if (this.DBLoaded == TypeOfPriceDatabase.Cobra)
            {
                OperationResult or = GetCobraPriceData(assetid, fjd, ljd, -1, out tmp); // padded data
                if (or.IsSuccess() == false)
                    return or;
            }
            foreach (RecOHLC row in tmp)
            {
                RecIndicator ri = new RecIndicator();
                ri.Date = row.Date;
                ri.value = (row.Aux1 == null) ? null : (double?)row.Aux1;
                aux1.Add(ri);
            }
            // Rows are built in a local list and published through the out parameter only after
            // the loop.
            aux1TimeSeries = aux1;
            return OperationResult.Success;
        }

        internal SortedList<DateTime, RecDilDividendFactor> getRawCobraDilutions(int assetid, AdjustmentType AdjType)
        {
            // This passes the same asset id and adjustment type straight to
            // getCobraDilutionDividendList.
            return getCobraDilutionDividendList(assetid, AdjType);
        }
        /// <summary>
        /// Set the result list to the ICH binary flag
        /// </summary>
        /// <param name="assetid"></param>
        /// <param name="indexassetid"></param>
        /// <param name="results"></param>

        internal void processCobraICHTable(int assetid, int indexassetid, ref List<RecIndicator> results)
        {
            // Without an ICH index every value is set to 0, so callers always get a filled flag
            // series.
            if (this.ICHIdx == null)
            {
                for (int i = 0; i < results.Count; i++)
                    results[i].value = 0.0;
                return;
            }

            // An asset absent from the ICH index gets all zeros as well.
            if (this.ICHIdx.FindICHObject(new RecICHIndex(assetid)) == null)
            {
                for (int i = 0; i < results.Count; i++)
                    results[i].value = 0.0;
                return;
            }

            if (results.Count > 0)
            {
                SortedList<DateTime, RecICH> ich = null;
                ich = getCobraICHList(assetid, indexassetid);

                // An asset with no ICH periods also gets all zeros; an empty results list is never
                // touched.
                if (ich.Count == 0)
                {
                    for (int i = 0; i < results.Count; i++)
                        results[i].value = 0.0;
                    return;
                }

                // Periods and results are walked together in one forward pass, and currIndx never
                // moves back, so this depends on results being in date order.
                int currIndx = 0;
                DateTime stD = ich.ElementAt(currIndx).Value.StartDate.DateTime;
                // An end stored as UInt64.MaxValue marks an open period, which is treated as
                // ending tomorrow in UTC so that dates up to now fall inside it.
                DateTime endD = (ich.ElementAt(currIndx).Value.EndDate.raw == UInt64.MaxValue) ? DateTime.UtcNow.AddDays(1) : ich.ElementAt(currIndx).Value.EndDate.DateTime;

                int max = ich.Count - 1;
                for (int i = 0; i < results.Count; i++)
                {
                    while (true)
                    {
                        // The walk moves to the next period while the date is past the current
                        // period's end, and stops at the last period.
                        if (currIndx >= max || results[i].Date <= endD)
                            break;
                        currIndx++;
                        stD = ich.ElementAt(currIndx).Value.StartDate.DateTime;
                        endD = (ich.ElementAt(currIndx).Value.EndDate.raw == UInt64.MaxValue) ? DateTime.UtcNow.AddDays(1) : ich.ElementAt(currIndx).Value.EndDate.DateTime;
                    }
                    // Example: periods Jan 1–Mar 31 and an open one from Jul 1 give Feb 10 a 1.
                    // May 5 moves to the second period but is before its start, so it gives 0, and
                    // Aug 3 gives 1.
                    if (results[i].Date >= stD && results[i].Date <= endD)
                        results[i].value = (double)1;
                    else
                        results[i].value = (double)0;
                }
            }
        }
        /// <summary>
        /// Make sure the transaction working cache directory exists.
        /// </summary>
        /// <param name="workingblock"></param>
        /// <param name="ai"></param>

        private bool startTransactionWorkingPriceDataBlock(RecBlockIndex workingblock, RecAssetIndex ai)
        {
            // Forwards with the table name "price"; the dilution variant below differs only in the
            // name.
            return startTransactionWorkingDataBlock(workingblock, ai, "price");
        }
        private bool startTransactionWorkingDilutionDataBlock(RecBlockIndex workingblock, RecAssetIndex ai)
        {
            return startTransactionWorkingDataBlock(workingblock, ai, "dilution");
        }
        private bool startTransactionWorkingDataBlock(RecBlockIndex workingblock, RecAssetIndex ai, string tablename)
        {
            // The cache folder is NgdbPath with "_cache\\" appended, so a database path ending in
            // "prices" gives a folder "prices_cache" beside it.
            string transWorkingDir = String.Format("{0}_cache\\", this.NgdbPath);
            if (Directory.Exists(transWorkingDir) == false)
            {
                // An existing folder returns true at once; any failure to create it is turned into
                // false instead of an exception.
                try
                {
                    Directory.CreateDirectory(transWorkingDir);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Commit the working block to the asset file.
        /// </summary>
        /// <param name="ai"></param>

        private bool commitWorkingPriceDataBlock(RecAssetIndex ai)
        {
            // Forwards to commitWorkingDataBlock with "price"; the dilution variant below differs
            // only in the table name.
            return commitWorkingDataBlock(ai, "price");
        }
        private bool commitWorkingDilutionDataBlock(RecAssetIndex ai)
        {
            return commitWorkingDataBlock(ai, "dilution");
        }

    }
}
