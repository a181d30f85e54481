

/*
 * Serves one GET endpoint that returns price bars and summary metadata for a symbol. The symbol is
 * resolved to an asset ID first, and an unresolved symbol gets a 404 before any data lookup. Bars
 * are then fetched at the requested interval and copied into the response. Next, 1, 3, 6 and 12
 * month returns are worked out from a return series, which is either the same bars or a separately
 * fetched 24-month daily series. The local ohlc list holds that return series from then on, and
 * the P/E and earnings yield figures later read their last close from it.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// REST interface methods for Protrader service.
    /// </summary>
    public class ProTraderController : ControllerBase
    {
        /// <summary>
        /// Gives the percentage change from prevvalue to currentvalue, rounded to places decimals.
        /// The result is null when either value is missing or prevvalue is zero or negative, which
        /// also prevents a division by zero. Example: current 110, previous 100 and places 1 give
        /// 100 × 10 / 100 = 10.0.
        /// </summary>
        private double? showreturnaspercentage(double? currentvalue, double? prevvalue, int places)
        {
            double? ret = null;
            if (prevvalue.HasValue && prevvalue > 0.00 && currentvalue.HasValue)
            {
                ret = Math.Round(100.0 * (currentvalue.Value - prevvalue.Value) / prevvalue.Value, places);
            }
            return ret;
        }

        /// <summary>
        /// "Protrader" - returns data recods.
        /// </summary>
        /// <param name = "symbol">The symbol to use.</param>
        [HttpGet("api/v1/protrader/{symbol}")]        // limit and datetimeformat are optional, so don't appear in path
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult protrader([FromRoute] string symbol, string start_date = "1801-01-01", string end_date = "today", String stock_price_adjustment_setting = "TotalReturn", String padding_setting = "None", int limit = -1, string datetimeformat = "", string interval = "D")
        {
            string validationerrors = "";
            bool validinput = true;

            var adjustment = AdjustmentType.TotalReturn;

            // The metadata object is created up front so the return and fundamentals steps can set
            // fields on it directly. Any field whose figure is not found stays null in the
            // response.
            ProTraderResult tempout = new ProTraderResult();
            tempout.metadata = new ProTraderMetadata();

            // The name is matched case-insensitively, so "totalreturn" is accepted as well as
            // "TotalReturn".
            if (!Enum.TryParse(stock_price_adjustment_setting, true, out adjustment))
            {
                validinput = false;
                validationerrors += "stock_price_adjustment_setting is invalid - using default.";
            }

            PaddingType pad = PaddingType.None;
            if (!Enum.TryParse(padding_setting, true, out pad))
            {
                validinput = false;
                validationerrors += "padding_setting is invalid - using default.";
            }

            (DateTime start_date_final, DateTime end_date_final) = Helpers.parse_start_end(start_date, end_date);

            (int assetid, symbol) =  Helpers.DetermineAssetidSymbol(symbol);

            // An asset ID of 0 means the symbol did not resolve, so the request ends with a 404
            // and the reason goes in the X-EllaRel-Error header.
            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");

                return NotFound();
            }
            // The symbol stored here is the one returned by the lookup, not necessarily the raw
            // route value.
            tempout.symbol = symbol;
            tempout.assetID = assetid;

            OperationResult result = OperationResult.ErrorAccessingItem;

            List<RecOHLC> ohlc;
            // Each case passes its interval code through to the data fetch. Any value other than
            // Y, Q, M or W fetches daily bars, while timeFrame records the requested string as
            // given.
            switch (interval)
            {
                case "Y":
                    (result, ohlc) = Api.GetData(assetid, start_date_final, end_date_final, pad, adjustment, limit, "Y", getmetadata: true);
                    tempout.timeFrame = interval;
                    break;
                case "Q":
                    (result, ohlc) = Api.GetData(assetid, start_date_final, end_date_final, pad, adjustment, limit, "Q", getmetadata: true);
                    tempout.timeFrame = interval;
                    break;
                case "M":
                    (result, ohlc) = Api.GetData(assetid, start_date_final, end_date_final, pad, adjustment, limit, "M", getmetadata: true);
                    tempout.timeFrame = interval;
                    break;
                case "W":
                    (result, ohlc) = Api.GetData(assetid, start_date_final, end_date_final, pad, adjustment, limit, "W", getmetadata: true);
                    tempout.timeFrame = interval;
                    break;
                case "D":
                default:
                    (result, ohlc) = Api.GetData(assetid, start_date_final, end_date_final, pad, adjustment, limit, "D", getmetadata: true);
                    tempout.timeFrame = interval;
                    break;
            }
            if(result.IsSuccess())
            {
                // Bars are copied one-to-one in the order returned, with Aux1 exposed as value.
                tempout.data = new List<ProTraderPriceRecord>(ohlc.Count);

                // These comparison dates start at DateTime.MaxValue and are replaced only when the
                // return series has bars. With an empty series, the search loop below does not
                // run.
                DateTime _1mcomp = DateTime.MaxValue;
                DateTime _3mcomp = DateTime.MaxValue;
                DateTime _6mcomp = DateTime.MaxValue;
                DateTime _12mcomp = DateTime.MaxValue;

                for (int i = 0; i < ohlc.Count; ++i)
                {
                    ProTraderPriceRecord pr = new ProTraderPriceRecord();
                    pr.date = ohlc[i].Date;
                    pr.open = ohlc[i].Open;
                    pr.high = ohlc[i].High;
                    pr.low = ohlc[i].Low;
                    pr.close = ohlc[i].Close;
                    pr.volume = ohlc[i].Volume;
                    pr.value = ohlc[i].Aux1;
                    tempout.data.Add(pr);
                }

                // The requested bars are reused for returns only when they are daily, total-return
                // adjusted, start at least 24 months back and are not cut below 260 bars by limit.
                // Otherwise ohlc is replaced by a fresh 24-month daily total-return series padded
                // to all market days, so the returns do not depend on the caller's range or
                // adjustment. The response data already built is unaffected.
                if (interval == "D" && (start_date_final <= DateTime.Now.AddMonths(-24) && adjustment == AdjustmentType.TotalReturn && (limit <= 0 || limit >= 260)))
                {

                }
                else
                {
                    (result, ohlc) = Api.GetData(assetid, DateTime.Now.AddMonths(-24), DateTime.UtcNow, PaddingType.AllMarketDays, AdjustmentType.TotalReturn, -1, "D", getmetadata: true);
                }
                if (ohlc.Count > 0)
                {
                    // Comparison dates are taken from the last bar of the series used for returns,
                    // going back the given months plus one more day. Example: a last bar on 31 March
                    // gives 28 February (or 29 in a leap year) for 1m, and then 27 or 28 February
                    // after subtracting the extra day.
                    _1mcomp = ohlc[ohlc.Count - 1].Date.AddMonths(-1).AddDays(-1);
                    _3mcomp = ohlc[ohlc.Count - 1].Date.AddMonths(-3).AddDays(-1);
                    _6mcomp = ohlc[ohlc.Count - 1].Date.AddMonths(-6).AddDays(-1);
                    _12mcomp = ohlc[ohlc.Count - 1].Date.AddMonths(-12).AddDays(-1);
                }
                for (int i = 0; i < ohlc.Count; ++i)
                {
                    // Each horizon uses the last bar dated on or before its comparison date, found
                    // as the bar whose successor falls after that date, and each is set only once.
                    // Example: bars on 27 Feb and 2 Mar with a 28 Feb comparison date pick the 27
                    // Feb close. If the comparison date is before the first bar, nothing matches
                    // and the return stays null.
                    if(!tempout.metadata.return1m.HasValue && i < (ohlc.Count-1) && ohlc[i].Date <= _1mcomp && ohlc[i+1].Date > _1mcomp)
                    {
                        tempout.metadata.return1m = showreturnaspercentage(ohlc[ohlc.Count - 1].Close, ohlc[i].Close, 1);
                    }
                    if (!tempout.metadata.return3m.HasValue && i < (ohlc.Count - 1) && ohlc[i].Date <= _3mcomp && ohlc[i + 1].Date > _3mcomp)
                    {
                        tempout.metadata.return3m = showreturnaspercentage(ohlc[ohlc.Count - 1].Close, ohlc[i].Close, 1);
                    }
                    if (!tempout.metadata.return6m.HasValue && i < (ohlc.Count - 1) && ohlc[i].Date <= _6mcomp && ohlc[i + 1].Date > _6mcomp)
                    {
                        tempout.metadata.return6m = showreturnaspercentage(ohlc[ohlc.Count - 1].Close, ohlc[i].Close, 1);
                    }
                    if (!tempout.metadata.return12m.HasValue && i < (ohlc.Count - 1) && ohlc[i].Date <= _12mcomp && ohlc[i + 1].Date > _12mcomp)
                    {
                        tempout.metadata.return12m = showreturnaspercentage(ohlc[ohlc.Count - 1].Close, ohlc[i].Close, 1);
                    }
                }

                (result, tempout.metadata.exchange) = Api.GetExchangeName(symbol);
                (result, tempout.metadata.category) = Api.GetSubType1(assetid);
                (result, tempout.metadata.sector) = Api.GetClassificationAtLevel(assetid);

                // retd and asof are reused across all the fundamentals lookups, and result is
                // overwritten each time without being checked. A missing figure only leaves its
                // metadata field null.
                double? retd;
                DateTime? asof;

                (result, retd, asof) = Api.GetFundamentals(assetid, "mktcap");
                if (retd != null)
                {
                    tempout.metadata.marketCap = retd;
                }
                (result, retd, asof) = Api.GetFundamentals(assetid, "ttmepsxclx");
                if (retd != null)
                {
                    tempout.metadata.eps = Math.Round(retd.Value, 3);
                    // P/E and earnings yield use the close of the last bar in whichever series was
                    // used for returns. When that series is empty or its last bar has no close,
                    // both stay unset.
                    if (ohlc.Count > 0 && ohlc[ohlc.Count - 1].Close.HasValue)
                    {
                        // A zero EPS leaves peRatio unset to avoid dividing by zero, while
                        // earningYield is still set. Example: EPS 2.0 and a last close of 40 give
                        // a P/E of 20.0 and an earnings yield of 5.0.
                        if (retd != 0.0)
                        {
                            tempout.metadata.peRatio = Math.Round(ohlc[ohlc.Count - 1].Close.Value / retd.Value, 1);
                        }
                        tempout.metadata.earningYield = Math.Round(100.0 * retd.Value / ohlc[ohlc.Count - 1].Close.Value, 1);
                    }
                }
                (result, retd, asof) = Api.GetFundamentals(assetid, "ttmdivshr");
                if (retd != null)
                {
                    tempout.metadata.dividendRate = Math.Round(retd.Value, 3);
                }
                (result, retd, asof) = Api.GetFundamentals(assetid, "divyield_curttm");
                if (retd != null)
                {
                    tempout.metadata.dividendYield = Math.Round(retd.Value, 1);
                }
                (result, retd, asof) = Api.GetFundamentals(assetid, "frankedpct");
                if (retd != null)
                {
                    tempout.metadata.frankedPct = Math.Round(retd.Value, 1);
                }

                (result, retd, asof) = Api.GetFundamentals(assetid, "sharesoutstanding");
                if (retd != null)
                {
                    tempout.metadata.issue = retd;
                }

                return Ok(tempout);
            }
            // Reached only when the main bar fetch fails. The fetch's error message goes in the
            // header with a 404.
            Response.Headers.Add("X-EllaRel-Error", result.ErrorMessage);
            return NotFound();
        }

    }
}
