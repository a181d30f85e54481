/*
 * Serves ASP.NET Core GET endpoints that turn a symbol into an asset id, fetch its latest price,
 * price bars, unadjusted-close series or padding-status series through Api, and return the result
 * as JSON, CSV or binary arrays built by Outputters. Each action follows the same order: parse
 * optional enum settings into warnings, resolve the date range and asset id, fetch the data, then
 * resolve the output format, write the X-EllaRel field headers and pick a writer. An asset id of 0
 * or a failed data call both end in a 404 whose X-EllaRel-Error header carries the reason. The
 * X-EllaRel field headers give column count, names, per-column format codes and record count
 * alongside the body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// The Controller containing the API methods for obtaining data.
    /// </summary>
    public class Pricing : Controller
    {
        /// <summary>
        /// This method is here as an API method that uses GET as an HTTP method, so can be used directly in a browser.
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="format"></param>
        /// <param name="showIncompleteBar"></param>
        /// <returns></returns>
        [HttpGet("api/v1/price/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Price([FromRoute] string symbol, string format = "json", bool showIncompleteBar = true)
        {
            string warningsstr = "";

            // These are the same open-ended range strings that Prices uses as defaults;
            // parse_start_end turns them into the start and end values passed to GetData.
            string start_date = "1801-01-01";
            string end_date = "today";
            bool forceZeroVolumeOnSuspendedBars = false;
            int limit = 1; // Price endpoint only needs the last value, so set limit to 1.
            string interval = "";

            bool isColumnsInformationAvailable = false;
            AdjustmentType stock_price_adjustment_setting = AdjustmentType.CapitalSpecial;
            PaddingType padding_setting = PaddingType.None;
            bool showingDefaultFields = true;
            List<string> fields = new List<string>();

            (var start, var end) = Helpers.parse_start_end(start_date, end_date);
            (int assetid, symbol) = Helpers.DetermineAssetidSymbol(symbol);

            // An asset id of 0 is the lookup's not-found result. The header text uses the symbol
            // returned by DetermineAssetidSymbol, because the tuple assignment above overwrote the
            // route value.
            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            // The tuple assignment below overwrites this initial value. Only IsSuccess and
            // ErrorMessage of the returned result are read afterwards.
            OperationResult operationResult = OperationResult.ErrorAccessingItem;
            (operationResult, var PriceRecs) = Api.GetData(assetid, start, end, padding_setting, stock_price_adjustment_setting, limit, "D", showIncompleteBar, forceZeroVolumeOnSuspendedBars);

            double? price = null;

            if (operationResult.IsSuccess())
            {
                // Takes Close from the first returned record, which the limit of 1 makes the only
                // one requested, reads it through .Value and rounds it with
                // SignificantDigits.Round using 6.
                price = SignificantDigits.Round(PriceRecs[0].Close.Value, 6);

                if (isColumnsInformationAvailable)
                {
                    Response.Headers.Add("X-EllaRel-Warnings", interval);
                }

                // The format is checked only after the data call. "csv" returns the number as
                // plain text, "json" returns it as a JSON value, and any other string, including
                // the "raw" default of the other actions, gives 400.
                switch (format)
                {
                    case "csv":
                        return Content(price.ToString());
                    case "json":
                        return Ok(price);
                    default:
                        return BadRequest();
                }
            }            

            // Reached when GetData reports failure. The message travels in a header because
            // NotFound() here sends no body.
            Response.Headers.Add("X-EllaRel-Error", operationResult.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// The main method for obtaining Price, Volume and auxiliary fields.
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="format"></param>
        /// <param name="start_date"></param>
        /// <param name="end_date"></param>
        /// <param name="stock_price_adjustment_setting"></param>
        /// <param name="padding_setting"></param>
        /// <param name="limit"></param>
        /// <param name="fields"></param>
        /// <param name="datetimeformat"></param>
        /// <param name="interval"></param>
        /// <param name="showIncompleteBar"></param>
        /// <returns></returns>
        [HttpGet("api/v1/prices/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Prices([FromRoute] string symbol, string format = "raw", string start_date = "1801-01-01", string end_date = "today", string stock_price_adjustment_setting = "CapitalSpecial", string padding_setting = "None", int limit = -1, string fields = "", string datetimeformat = "", string interval = "D", bool showIncompleteBar = true, bool forceZeroVolumeOnSuspendedBars = false)
        {
            string warningsstr = "";            

            // Set to true when either enum string fails to parse; it alone decides whether the
            // accumulated warnings are sent as the X-EllaRel-Warnings header.
            bool isStringParseOkay = false;

            AdjustmentType stock_price_adjustment_enum = AdjustmentType.CapitalSpecial;

            bool showingDefaultFields = true;
            List<String> includedFields = new List<string>();
            HashSet<string> fieldsToDisplay;

            // With no fields argument, the four price columns are shown and every used auxiliary
            // column is appended later. With a list, only the columns named in it appear.
            if (string.IsNullOrEmpty(fields))
            {
                // Show prices only
                fieldsToDisplay = new HashSet<string> { "Open", "High", "Low", "Close" };
            }
            else
            {
                showingDefaultFields = false;
                // Names are split on commas with no trimming and compared case-sensitively by the
                // default HashSet comparer. So "Open,Close" selects both columns, while "open,
                // Close" matches neither because of the lower case and the leading space.
                fieldsToDisplay = new HashSet<string>(fields.Split(','));
            }

            // The request is not rejected when parsing fails. TryParse leaves the enum at its
            // default (zero) value and only a warning is recorded. Matching ignores case, so
            // "capitalspecial" parses like "CapitalSpecial".
            if (!Enum.TryParse(stock_price_adjustment_setting, true, out stock_price_adjustment_enum))
            {
                isStringParseOkay = true;
                warningsstr += "stock_price_adjustment_setting is invalid - using default.";
            }

            PaddingType padding_enum;

            // Warnings are concatenated with no separator, so two failures put both sentences back
            // to back in one header value.
            if (!Enum.TryParse(padding_setting, true, out padding_enum))
            {
                isStringParseOkay = true;
                warningsstr += "padding_setting is invalid - using default.";
            }

            (var start, var end) = Helpers.parse_start_end(start_date, end_date);
            (int assetid, symbol) = Helpers.DetermineAssetidSymbol(symbol);

            // An unknown symbol returns 404 with the error header before any data is fetched.
            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            OperationResult operationResult = OperationResult.ErrorAccessingItem;
            List<RecOHLC> PriceRecs;

            // Only the exact upper-case codes Y, Q, M and W select those bar sizes. "D",
            // lower-case codes and any other value all fall through to daily bars, and no warning
            // is given.
            switch (interval)
            {
                case "Y":
                    (operationResult, PriceRecs) = Api.GetData(assetid, start, end, padding_enum, stock_price_adjustment_enum, limit, "Y", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
                    break;
                case "Q":
                    (operationResult, PriceRecs) = Api.GetData(assetid, start, end, padding_enum, stock_price_adjustment_enum, limit, "Q", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
                    break;
                case "M":
                    (operationResult, PriceRecs) = Api.GetData(assetid, start, end, padding_enum, stock_price_adjustment_enum, limit, "M", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
                    break;
                case "W":
                    (operationResult, PriceRecs) = Api.GetData(assetid, start, end, padding_enum, stock_price_adjustment_enum, limit, "W", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
                    break;
                default:
                    (operationResult, PriceRecs) = Api.GetData(assetid, start, end, padding_enum, stock_price_adjustment_enum, limit, "D", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
                    break;
            }

            // Columns and headers are built only when the data call succeeded. The field
            // description list fetched next decides which auxiliary columns exist and what they
            // are called.
            if (operationResult.IsSuccess())
            {
                // FIELDS HEADER
                
                (operationResult, var fieldnamedesclist) = Helpers.Found(Api.FieldnameDescriptions(assetid));

                // Date is always the first column. The price columns follow in Open, High, Low,
                // Close order, whatever order the fields argument gave.
                includedFields.Add("Date");

                if (showingDefaultFields)
                {
                    includedFields.Add("Open");
                    includedFields.Add("High");
                    includedFields.Add("Low");
                    includedFields.Add("Close");
                }
                else
                {
                    if (fieldsToDisplay.Contains("Date") && !includedFields.Contains("Date"))
                    {
                        includedFields.Add("Date");
                    }
                    if (fieldsToDisplay.Contains("Open"))
                    {
                        includedFields.Add("Open");
                    }
                    if (fieldsToDisplay.Contains("High"))
                    {
                        includedFields.Add("High");
                    }
                    if (fieldsToDisplay.Contains("Low"))
                    {
                        includedFields.Add("Low");
                    }
                    if (fieldsToDisplay.Contains("Close"))
                    {
                        includedFields.Add("Close");
                    }
                }

                bool isVolumePresent = false;
                bool isSpreadPresent = false;
                bool isAux2Present = false;
                bool isAux3Present = false;

                // OrderBy on a bool sorts false first, so the volume entry is visited before any
                // other. Because OrderBy is stable, the aux entries keep their list order, which
                // fixes the column order as Date, prices, volume, then the aux columns.
                foreach (FieldnameControlClass fnc in fieldnamedesclist.OrderBy(f => f.OriginalName != "volume"))
                {
                    // An entry can become a column only when IsUsed is set, and a caller selects
                    // it by its DescriptiveName, not by volume/aux1/aux2/aux3. For example, if
                    // volume's descriptive name is "Volume", fields=Close,Volume yields the
                    // columns Date, Close, Volume.
                    if (fnc.OriginalName == "volume" && fnc.IsUsed)
                    {
                        if (showingDefaultFields)
                        {
                            includedFields.Add(fnc.DescriptiveName);
                            // In default mode the name is also added to fieldsToDisplay, because
                            // the Outputters receive that set rather than includedFields.
                            fieldsToDisplay.Add(fnc.DescriptiveName);

                            isVolumePresent = true;
                        }
                        else if (fieldsToDisplay.Contains(fnc.DescriptiveName))
                        {
                            includedFields.Add(fnc.DescriptiveName);

                            isVolumePresent = true;
                        }
                    }
                    else if (fnc.OriginalName == "aux1" && fnc.IsUsed)
                    {
                        if (showingDefaultFields)
                        {
                            includedFields.Add(fnc.DescriptiveName);
                            fieldsToDisplay.Add(fnc.DescriptiveName);

                            // aux1 is tracked through the flag named isSpreadPresent. The four
                            // presence flags are passed to the writers together with
                            // fieldsToDisplay.
                            isSpreadPresent = true;
                        }
                        else if (fieldsToDisplay.Contains(fnc.DescriptiveName))
                        {
                            includedFields.Add(fnc.DescriptiveName);

                            isSpreadPresent = true;
                        }
                    }
                    else if (fnc.OriginalName == "aux2" && fnc.IsUsed)
                    {
                        if (showingDefaultFields)
                        {
                            includedFields.Add(fnc.DescriptiveName);
                            fieldsToDisplay.Add(fnc.DescriptiveName);

                            isAux2Present = true;
                        }
                        else if (fieldsToDisplay.Contains(fnc.DescriptiveName))
                        {
                            includedFields.Add(fnc.DescriptiveName);

                            isAux2Present = true;
                        }
                    }
                    else if (fnc.OriginalName == "aux3" && fnc.IsUsed)
                    {
                        if (showingDefaultFields)
                        {
                            includedFields.Add(fnc.DescriptiveName);
                            fieldsToDisplay.Add(fnc.DescriptiveName);

                            isAux3Present = true;
                        }
                        else if (fieldsToDisplay.Contains(fnc.DescriptiveName))
                        {
                            includedFields.Add(fnc.DescriptiveName);

                            isAux3Present = true;
                        }
                    }
                }

                string Float32Formats = "";

                int formatCount = 0;

                // Maps format and datetimeformat to a date style, the date column's format code
                // and a format count. A count of 0 marks a format it does not recognise, which is
                // rejected before any header is written.
                var datetime_and_formats = Outputters.DetermineDateTimeFormats(format, datetimeformat);

                DateTimeStyle dts = datetime_and_formats.resDateTimeStyle;
                Float32Formats = datetime_and_formats.resDateFormat;
                formatCount = datetime_and_formats.resFormatCount;

                if (formatCount == 0)
                {
                    return BadRequest(); // unrecognised format
                }

                // The formats header has one code per column: the date code, then ",f4" for every
                // other column. With Date, Open, High, Low, Close and Volume (6 columns), that is
                // the date code followed by five ",f4" entries. Record-Count is the number of bars
                // fetched.
                AddResponseHeaders(includedFields.Count, string.Join(",", includedFields), Float32Formats + string.Concat(Enumerable.Repeat(",f4", includedFields.Count - 1)), PriceRecs.Count);

                // Added only when a parse failed, after the field headers. The warning text never
                // appears in any body.
                if (isStringParseOkay)
                {
                    Response.Headers.Add("X-EllaRel-Warnings", warningsstr);
                }               

                // The headers are already set at this point, so even the final 400 branch carries
                // them. The numpy and pandas names share two writers, one for the dual layouts and
                // one for the single-array layouts, and formatCount is passed to each.
                switch (format)
                {
                    case "csv":
                        return File(Outputters.GetDataCSV(PriceRecs, assetid, includedFields, fieldsToDisplay,
                            fieldnamedesclist, isVolumePresent, isSpreadPresent, isAux2Present, isAux3Present, dts),
                            "text/csv", symbol + ".csv");
                    case "json":
                        // The JSON branch returns the whole record list as fetched;
                        // fieldsToDisplay and the presence flags are not passed to it.
                        return Ok(PriceRecs);
                    case "numpy-dual-recarray":
                    case "numpy-dual-ndarray":
                    case "pandas-dataframe":
                    case "pandas-dataframe-single":
                        return File(Outputters.GetDataPandasOrNumpyDualArray(PriceRecs, fieldsToDisplay, isVolumePresent, isSpreadPresent, isAux2Present, isAux3Present, dts, formatCount).ToArray(), "application/octet-stream");
                    case "numpy-recarray":
                    case "numpy-ndarray":
                    case "numpy-ndarray-single":
                        return File(Outputters.GetDataNumpySingleArray(PriceRecs, fieldsToDisplay, isVolumePresent, isSpreadPresent, isAux2Present, isAux3Present, dts, formatCount).ToArray(), "application/octet-stream");
                    case "raw":
                    case "rawsingle":
                        return File(Outputters.GetDataRaw(PriceRecs, assetid, fieldsToDisplay, isVolumePresent, isSpreadPresent, isAux2Present, isAux3Present, dts, formatCount).ToArray(), "application/octet-stream");
                    case "rawdouble":
                        return File(Outputters.GetDataRawDouble(PriceRecs, assetid, fieldsToDisplay, isVolumePresent, isSpreadPresent, isAux2Present, isAux3Present, dts, formatCount).ToArray(), "application/octet-stream");
                    // These two writers take the field description list instead of the presence
                    // flags, date style and format count.
                    case "rawdoublesigfigs":                       
                        return File(Outputters.GetDataRawDoubleSigFigs(PriceRecs, assetid, fieldsToDisplay, fieldnamedesclist).ToArray(), "application/octet-stream");
                    case "rawseparatearrays":                       
                        return File(Outputters.GetDataRawDoublesSeparateArrays(PriceRecs, assetid, fieldsToDisplay, fieldnamedesclist).ToArray(), "application/octet-stream");
                    default:
                        return BadRequest();
                }
            }

            // Reached when the data call fails. Only the error header is set on this path, with
            // none of the field headers.
            Response.Headers.Add("X-EllaRel-Error", operationResult.ErrorMessage);
            return NotFound();

        }

        /// <summary>
        /// The method for retrieving the unadjusted close time series, for every HistoricalAssetid of a given asset.
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="format"></param>
        /// <param name="start_date"></param>
        /// <param name="end_date"></param>
        /// <param name="padding_setting"></param>
        /// <param name="limit"></param>
        /// <param name="datetimeformat"></param>
        /// <param name="showIncompleteBar"></param>
        /// <returns></returns>
        [HttpGet("api/v1/unadjustedclose/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult UnadjustedClose([FromRoute] string symbol, string format = "raw", string start_date = "1801-01-01", string end_date = "today", string padding_setting = "None", int limit = -1, string datetimeformat = "", bool showIncompleteBar = true)
        {
            string warningsstr = "";

            // determine padding setting

            bool isStringParseOkay = false;

            PaddingType padding_enum;

            // Only padding can be configured here. The call below always asks for daily "D" bars
            // and takes no adjustment argument.
            if (!Enum.TryParse(padding_setting, true, out padding_enum))
            {
                isStringParseOkay = true;
                warningsstr += "padding_setting is invalid - using default.";
            }

            (int assetid, symbol) = Helpers.DetermineAssetidSymbol(symbol);

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            // determine start & end dates 

            (var start, var end) = Helpers.parse_start_end(start_date, end_date);

            // get the data

            (OperationResult operationResult, var c_recs) = Api.GetUnadjustedCloseTimeSeries(assetid, start, end, padding_enum, limit, "D", showIncompleteBar);

            if (operationResult.IsSuccess())
            {
                string Float32Formats = "";
                string DateFormat = "";
                int formatCount = 0;

                var datetime_and_formats = Outputters.DetermineDateTimeFormats(format, datetimeformat);

                DateTimeStyle dts = datetime_and_formats.resDateTimeStyle;
                DateFormat = datetime_and_formats.resDateFormat;
                formatCount = datetime_and_formats.resFormatCount;

                // Unknown formats are rejected only after the series has been fetched.
                if (formatCount == 0)
                {
                    return BadRequest(); // unrecognised format
                }

                List<string> colnames = new List<string>() { "Date", "Unadjusted Close" };
                // There are two fixed columns, so the formats header is exactly the date code plus
                // one ",f4", and Field-Count is always 2.
                Float32Formats = DateFormat + ",f4";

                AddResponseHeaders(colnames.Count, string.Join(",", colnames), Float32Formats, c_recs.Count);

                if (isStringParseOkay)
                {
                    Response.Headers.Add("X-EllaRel-Warnings", warningsstr);
                }                                

                // Only json, csv, the numpy and pandas names, and raw/rawsingle are served here.
                // rawdouble and the other raw variants that Prices accepts fall to 400.
                switch (format)
                {
                    case "json":
                        return Ok(c_recs);
                    case "csv":
                        // The CSV writer receives the joined column names "Date,Unadjusted Close"
                        // as a single string.
                        return File(Outputters.GetIndicatorDataCSV(c_recs, assetid, string.Join(",", colnames), dts),
                            "text/csv", symbol + ".csv");
                    case "numpy-recarray":
                    case "numpy-ndarray":
                    case "numpy-ndarray-single":
                        return File(Outputters.GetDataNumpyFloat(c_recs, dts, formatCount).ToArray(), "application/octet-stream");
                    case "numpy-dual-recarray":
                    case "numpy-dual-ndarray":
                    case "pandas-dataframe":
                    case "pandas-dataframe-single":
                        return File(Outputters.GetDataPandasOrNumpyDualFloat(c_recs, dts, formatCount).ToArray(), "application/octet-stream");
                    case "raw":
                    case "rawsingle":
                        return File(Outputters.GetDataRaw(c_recs, dts, formatCount).ToArray(), "application/octet-stream");
                    default:
                        return BadRequest();
                }
            }

            Response.Headers.Add("X-EllaRel-Error", operationResult.ErrorMessage);
            return NotFound();

        }

        /// <summary>
        /// The main method for retrieving the Padding status of each bar, for every HistoricalAssetid of a given asset. <para>
        /// A padded bar is a bar that is not an original source bar. These are inserted to assist with alignment of
        /// bars across multiple assets, e.g. for pair or custom index calculations. </para>
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="format"></param>
        /// <param name="start_date"></param>
        /// <param name="end_date"></param>
        /// <param name="padding_setting"></param>
        /// <param name="limit"></param>
        /// <param name="datetimeformat"></param>
        /// <returns></returns>
        [HttpGet("api/v1/paddingstatus/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult PaddingStatus([FromRoute] string symbol, string format = "raw", string start_date = "1801-01-01", string end_date = "today", string padding_setting = "None", int limit = -1, string datetimeformat = "")
        {
            string warningsstr = "";

            bool isStringParseOkay = false;

            // showIncompleteBar is not a query parameter here; it is always passed as true.
            bool showIncompleteBar = true;

            PaddingType padding_enum;

            // Parsing is case-insensitive. A value that fails to parse leaves padding at the
            // enum's default value and adds a warning.
            if (!Enum.TryParse(padding_setting, true, out padding_enum))
            {
                isStringParseOkay = true;
                warningsstr += "padding_setting is invalid - using default.";
            }

            (var start, var end) = Helpers.parse_start_end(start_date, end_date);
            (int assetid, symbol) = Helpers.DetermineAssetidSymbol(symbol);

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            (OperationResult operationResult, var c_recs) = Api.GetPaddingStatusTimeSeries(assetid, start, end, padding_enum, limit, showIncompleteBar);


            if (operationResult.IsSuccess())
            {
                string Float32Formats = "";
                string DateFormat = "";
                int formatCount = 0;

                var datetime_and_formats = Outputters.DetermineDateTimeFormats(format, datetimeformat);

                DateTimeStyle dts = datetime_and_formats.resDateTimeStyle;
                DateFormat = datetime_and_formats.resDateFormat;
                formatCount = datetime_and_formats.resFormatCount;

                // Unknown formats are rejected after the series has been fetched and before any
                // header is written.
                if (formatCount == 0)
                {
                    return BadRequest(); // unrecognised format
                }

                List<string> colnames = new List<string>() { "Date", "Padding Status" };
                // Padding status is an integer column, so the formats header ends in ",i4" and the
                // integer numpy and pandas writers are used instead of the float ones.
                Float32Formats = DateFormat + ",i4";

                AddResponseHeaders(colnames.Count, string.Join(",", colnames), Float32Formats, c_recs.Count);

                if (isStringParseOkay)
                {
                    Response.Headers.Add("X-EllaRel-Warnings", warningsstr);
                }                             

                // The format names and the 400 default match UnadjustedClose; only the numpy and
                // pandas writers differ, handling integer data.
                switch (format)
                {
                    case "json":
                        return Ok(c_recs);
                    case "csv":
                        return File(Outputters.GetIndicatorDataCSV(c_recs, assetid, string.Join(",", colnames), dts),
                            "text/csv", symbol + ".csv");
                    case "numpy-recarray":
                    case "numpy-ndarray":
                    case "numpy-ndarray-single":
                        return File(Outputters.GetDataNumpyInt(c_recs, dts, formatCount).ToArray(), "application/octet-stream");
                    case "numpy-dual-recarray":
                    case "numpy-dual-ndarray":
                    case "pandas-dataframe":
                    case "pandas-dataframe-single":
                        return File(Outputters.GetDataPandasOrNumpyDualInt(c_recs, dts, formatCount).ToArray(), "application/octet-stream");
                    case "raw":
                    case "rawsingle":
                        return File(Outputters.GetDataRaw(c_recs, dts, formatCount).ToArray(), "application/octet-stream");
                    default:
                        return BadRequest();
                }
            }

            Response.Headers.Add("X-EllaRel-Error", operationResult.ErrorMessage);
            return NotFound();

        }

        /// <summary>
        /// Writes the four descriptive headers. Headers.Add throws if a key is already present, so
        /// each action calls it exactly once, after its format check.
        /// </summary>
        internal void AddResponseHeaders(int fieldcount, string fieldnames, string formats, int recordcount)
        {
            Response.Headers.Add("X-EllaRel-Field-Count", fieldcount.ToString());
            Response.Headers.Add("X-EllaRel-Field-Names", fieldnames);
            Response.Headers.Add("X-EllaRel-Field-Formats", formats);
            Response.Headers.Add("X-EllaRel-Record-Count", recordcount.ToString());
        }
    }
}
