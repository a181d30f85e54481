/*
 * Serves dividend data for one symbol or asset ID: a dividend yield time series and a list of
 * unadjusted dividend events. Both actions resolve the route value with
 * Helpers.DetermineAssetidSymbol and answer 404 with an X-EllaRel-Error header when the asset ID
 * comes back as 0. They then turn start_date and end_date into a range with
 * Helpers.parse_start_end. Outputters.DetermineDateTimeFormats turns format and datetimeformat
 * into a date style, a date format code and a field count, and a count of 0 rejects the request.
 * The yield series can be sent as JSON, CSV or several binary layouts for NumPy and pandas;
 * dividend events only as CSV or JSON.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EllaRel.DataAccess.WebAPI
{
    public class Dividend : ControllerBase
    {

        /// <summary>
        /// Returns the dividend yield series between the parsed dates. The padding choice and limit
        /// (default -1) are handed unchanged to Api.GetDividendYieldTimeSeries.
        /// </summary>
        [HttpGet("api/v1/dividendyield/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult DividendYield([FromRoute] string symbol, string format = "raw", string start_date = "1801-01-01", string end_date = "today", string padding_setting ="None", int limit=-1, string datetimeformat = "")
        {
            string warnings = "";
            bool showedError = false;
            PaddingType paddingSetting;
            // Parsing ignores case, so "none" also matches. An unknown padding name does not fail
            // the request: a warning is recorded and paddingSetting keeps the enum default that
            // TryParse leaves on failure.
            if (!Enum.TryParse<PaddingType>(padding_setting, true, out paddingSetting))
            {
                showedError = true;
                warnings += "padding_setting is invalid - using default.";
            }

            // find AssetID or Symbol
            var (assetID, symbolx) = Helpers.DetermineAssetidSymbol(symbol);
            // From here on symbol holds the resolved symbol, which names the CSV file and appears
            // in error headers.
            symbol = symbolx;
            if (assetID == 0)
            {
                (Response.Headers).Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            var (startDate, endDate) = Helpers.parse_start_end(start_date, end_date);

            var (result, divYieldList) = Api.GetDividendYieldTimeSeries(assetID, startDate, endDate, paddingSetting, limit);

            if(result.IsSuccess())
            {
                DateTimeStyle dateIndex;
                string fieldDateFormat = "";
                int numfields =0;

                (dateIndex, fieldDateFormat, numfields) = Outputters.DetermineDateTimeFormats(format, datetimeformat); // see Outputters.cs
                // When DetermineDateTimeFormats reports no fields, the format and datetimeformat
                // pair is rejected before any header is written.
                if (numfields == 0)
                {
                    return BadRequest();
                }

                var fieldnames = new List<string>() { "Date", "Dividend Yield" };
                // The format codes join the date format code with f4 for the yield column; if
                // fieldDateFormat were str, the header would read str,f4.
                AddResponseHeaders(fieldnames.Count, string.Join(",", fieldnames), fieldDateFormat + ",f4", divYieldList.Count);

                // Warnings are sent only on this success path, so a bad padding name on a request
                // that fails later is not reported.
                if (showedError)
                    (Response.Headers).Add("X-EllaRel-Warnings", warnings);


                switch (format)
                {
                    case "json":
                        return Ok(divYieldList);
                    case "csv":
                        // The CSV header is built from the same fieldnames list that is sent in
                        // X-EllaRel-Field-Names, so the two cannot drift apart.
                        return File(Outputters.GetIndicatorDataCSV(divYieldList, assetID, string.Join(",", fieldnames), dateIndex), "text/csv", symbol + ".csv");
                    // The three single-array NumPy formats share one writer; numfields tells it
                    // how many fields each record holds.
                    case "numpy-recarray":
                    case "numpy-ndarray":
                    case "numpy-ndarray-single":
                        return File( Outputters.GetDataNumpyFloat(divYieldList, dateIndex, numfields).ToArray(), "application/octet-stream");
                    // The dual-array NumPy and pandas formats share a second writer that gets the
                    // same date style and field count.
                    case "numpy-dual-recarray":
                    case "numpy-dual-ndarray":
                    case "pandas-dataframe":
                    case "pandas-dataframe-single":
                        return File(Outputters.GetDataPandasOrNumpyDualFloat(divYieldList, dateIndex, numfields).ToArray(), "application/octet-stream");
                    // Both raw variants go through GetDataRaw and differ only in what
                    // DetermineDateTimeFormats returned for them.
                    case "raw":
                    case "rawsingle":
                        return File(Outputters.GetDataRaw(divYieldList, dateIndex, numfields).ToArray(), "application/octet-stream");
                    default:
                        return BadRequest();
                }
            }
            (Response.Headers).Add("X-EllaRel-Error", result.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Reachable under two routes, this lists the dividend events in the date range. Unlike
        /// DividendYield, it writes no X-EllaRel layout headers.
        /// </summary>
        [HttpGet("api/v1/symbol/{symbol}/unadjusteddividends")]
        [HttpGet("api/v1/unadjusteddividends/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult UnadjustedDividends([FromRoute] string symbol, string format = "csv", string start_date = "1801-01-01", string end_date = "today", int limit = -1, string datetimeformat = "")
        {
            //unadjusted dividend will return a list of dividend info

            // find AssetID or Symbol
            var (assetID, symbolx) = Helpers.DetermineAssetidSymbol(symbol);
            symbol = symbolx;
            if (assetID == 0)
            {
                (Response.Headers).Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            var (startDate, endDate) = Helpers.parse_start_end(start_date, end_date);

            // Helpers.Found wraps the API call, and its result decides between output and 404.
            var (result, unadjDivList) = Helpers.Found(Api.GetUnadjustedDividendList(assetID, startDate, endDate));

            if (result.IsSuccess())
            {

                DateTimeStyle dateIndex;
                string fieldDateFormat = "";
                int numfields =0;

                (dateIndex, fieldDateFormat, numfields) = Outputters.DetermineDateTimeFormats(format, datetimeformat); // see Outputters.cs
                if (numfields == 0)
                {
                    return BadRequest();
                }

                switch (format)
                {
                    case "csv":
                        {
                            // Column names for the CSV header row; each row is written in this
                            // order.
                            var fieldlist = new List<string>() { "ExDate", "PaidDate", "DivAmount", "FrankedPct", "DividendType" };

                            var sb = new FastASCIIStringBuilder(unadjDivList.Count * 60);
                            var fieldheader = string.Join(",", fieldlist);
                            fieldheader.TrimEnd(new char[] { ',' });
                            fieldheader += "\n";
                            sb.Append(fieldheader);


                            // Dates use the style chosen by DetermineDateTimeFormats. A missing
                            // PaidDate leaves an empty field between two commas.
                            foreach (var item in unadjDivList)
                            {
                                sb.Append((string)Outputters.getDateTime(item.ExDate, dateIndex));
                                sb.Append(",");
                                if (item.PaidDate.HasValue)
                                    sb.Append((string)Outputters.getDateTime(item.PaidDate.Value, dateIndex)); // PaidDate may be empty
                                sb.Append(",");
                                sb.Append(item.DivAmount.ToString());
                                sb.Append(",");
                                sb.Append(item.FrankedPct.ToString());
                                sb.Append(",");
                                // Only a TypeID of 1 is labelled Ordinary; every other value,
                                // including a null TypeID, is labelled Special.
                                if (item.TypeID == 1)
                                    sb.Append("Ordinary");
                                else
                                    sb.Append("Special");

                                // When TypeID has a value, its number follows the label as an
                                // extra field.
                                if (item.TypeID.HasValue)
                                {
                                    sb.Append(",");
                                    sb.Append(item.TypeID.Value.ToString());
                                }

                                sb.Append("\n");
                            }

                            return File(sb.ToByteArray(), "text/csv", symbol + "-dividends.csv");
                        }
                    case "json":
                        return Ok(unadjDivList);
                    default:
                        return BadRequest();
                }
            }
            (Response.Headers).Add("X-EllaRel-Error", result.ErrorMessage);
            return NotFound();
        }
        /// <summary>
        /// Same layout header writer as in the other controllers; here only DividendYield calls it.
        /// </summary>
        internal void AddResponseHeaders(int fieldcount, string fieldnames, string formats, int recordcount)
        {
            (Response.Headers).Add("X-EllaRel-Field-Count", fieldcount.ToString());
            (Response.Headers).Add("X-EllaRel-Field-Names", fieldnames);
            (Response.Headers).Add("X-EllaRel-Field-Formats", formats);
            (Response.Headers).Add("X-EllaRel-Record-Count", recordcount.ToString());
        }
    }
}
