/*
 * Serves indicator time series over HTTP for one security at a time, with one action per
 * indicator. Each action turns the route symbol into an asset id, parses the date range and runs
 * that indicator's Api query. It then asks Outputters for a date style and size based on format
 * and datetimeformat. Only after those steps succeed does it write the four X-EllaRel field
 * headers through AddResponseHeaders and pick a writer from format, so any data body follows
 * headers that describe its columns.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Linq;

namespace EllaRel.DataAccess.WebAPI
{
    public class TimeSeries : Controller
    {
        /// <summary>
        /// The two routes lead to the same action, so spac and blankcheckcompany are
        /// interchangeable in the URL. The remaining parameters bind by name from the query string
        /// and fall back to the defaults shown when absent.
        /// </summary>
        [HttpGet("api/v1/spac/{symbol}")]
        [HttpGet("api/v1/blankcheckcompany/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult BlankCheckCompany([FromRoute] string symbol,
                                                            string format = "raw",
                                                            string start_date = "1801-01-01",
                                                            string end_date = "today",
                                                            string padding_setting = "None",
                                                            int limit = -1,
                                                            string datetimeformat = "")
        {
            // warnings gathers text for the X-EllaRel-Warnings header, and warnings_exist decides
            // whether that header is sent at all.
            string warnings = "";
            bool warnings_exist = false;

            // The parse ignores case, so "none" and "NONE" match the same member. A bad value does
            // not fail the request: padding is left at default(PaddingType) and a warning is
            // recorded instead. Enum.TryParse also accepts numeric text such as "3" even when no
            // member has that value.
            if (!Enum.TryParse(padding_setting, true, out PaddingType padding))
            {
                warnings_exist = true;
                warnings += "padding_setting is invalid - using default.";
            }

            // The lookup returns the asset id and a symbol. The returned symbol replaces the
            // caller's text, and it is the one used in the not-found header and the CSV file name.
            var values = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = values.Item1;
            symbol = values.Item2;

            // An asset id of 0 means the lookup matched nothing, so the request stops before any
            // date parsing or query.
            if (assetid == 0)
            {
                this.Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            // Start and end come back already parsed and go straight into the query; this action
            // does not check their order.
            var start_end_dates = Helpers.parse_start_end(start_date, end_date);
            var start = start_end_dates.Item1;
            var end = start_end_dates.Item2;
            // The query returns an operation result and the rows. data.Count later becomes the
            // X-EllaRel-Record-Count value.
            var result = Api.GetBlankCheckCompanyTimeSeries(assetid, start, end, padding, limit);
            var operationresult = result.Item1;
            var data = result.Item2;

            // Every failure from the series query is answered with 404, carrying the error text in
            // X-EllaRel-Error.
            if (operationresult.IsSuccess())
            {
                // These initial values are overwritten straight away by DetermineDateTimeFormats.
                DateTimeStyle datetimestyle;
                string datetimeformatstring = "";
                int dateformatsize = 0;

                // DetermineDateTimeFormats maps the format and datetimeformat pair to a date
                // style, the format text for the date column and a size for that column. A size of
                // 0 marks an unusable pair, so the request gets 400 before any field header is
                // written, even though the query has already run.
                var datetimevalues = Outputters.DetermineDateTimeFormats(format, datetimeformat);
                datetimestyle = datetimevalues.Item1;
                datetimeformatstring = datetimevalues.Item2;
                dateformatsize = datetimevalues.Item3;

                if (dateformatsize == 0)
                {
                    return BadRequest();
                }

                // The names list sets the column order used in the headers: Date first, then the
                // indicator. The formats string mirrors it, giving the date column's format from
                // DetermineDateTimeFormats followed by i4 for the indicator column.
                List<string> fieldnames = new List<string> { "Date", "BlankCheckCompany" };

                // Headers are written before the format switch, so a request with an unknown
                // format still gets them on its 400 response.
                AddResponseHeaders(fieldnames.Count, String.Join(",", fieldnames), datetimeformatstring + ",i4", data.Count);
                // Sent only when padding_setting failed to parse, and only on paths that get this
                // far.
                if (warnings_exist)
                {
                    this.Response.Headers.Add("X-EllaRel-Warnings", warnings);
                }

                // Format names are compared exactly and case-sensitively, so "JSON" falls to the
                // default 400. Several names share one writer; for example, numpy-recarray,
                // numpy-ndarray and numpy-ndarray-single all go through GetDataNumpyInt.
                switch (format)
                {
                    case "json":
                        // json hands the rows to the MVC serialiser, so datetimestyle and
                        // dateformatsize do not shape this body.
                        return Ok(data);
                    case "csv":
                        // The CSV writer receives the joined field names, so its header row uses
                        // the same names as the X-EllaRel-Field-Names header.
                        return File(Outputters.GetIndicatorDataCSV(data, assetid, string.Join(",", fieldnames), datetimestyle), "text/csv", symbol + ".csv");
                    case "numpy-recarray":
                    case "numpy-ndarray":
                    case "numpy-ndarray-single":
                        // The binary writers get datetimestyle and dateformatsize, the same values
                        // that produced the X-EllaRel-Field-Formats text. The body and the headers
                        // are therefore built from one choice of date format.
                        return File(Outputters.GetDataNumpyInt(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    case "numpy-dual-recarray":
                    case "numpy-dual-ndarray":
                    case "pandas-dataframe":
                    case "pandas-dataframe-single":
                        return File(Outputters.GetDataPandasOrNumpyDualInt(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    case "raw":
                    case "rawsingle":
                        return File(Outputters.GetDataRaw(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    default:
                        return BadRequest();
                }
            }
            this.Response.Headers.Add("X-EllaRel-Error", operationresult.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Same steps as BlankCheckCompany; only the Api query and the second field name differ.
        /// The shared steps are copied, not factored out, so a change to one action's checks or
        /// headers has to be repeated in the others to keep the responses alike.
        /// </summary>
        [HttpGet("api/v1/majorexchangelisted/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult MajorExchangeListed([FromRoute] string symbol,
                                                            string format = "raw",
                                                            string start_date = "1801-01-01",
                                                            string end_date = "today",
                                                            string padding_setting = "None",
                                                            int limit = -1,
                                                            string datetimeformat = "")
        {
            string warnings = "";
            bool warnings_exist = false;

            if (!Enum.TryParse(padding_setting, true, out PaddingType padding))
            {
                warnings_exist = true;
                warnings += "padding_setting is invalid - using default.";
            }

            var values = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = values.Item1;
            symbol = values.Item2;

            if (assetid == 0)
            {
                this.Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            var start_end_dates = Helpers.parse_start_end(start_date, end_date);
            var start = start_end_dates.Item1;
            var end = start_end_dates.Item2;
            // Rows come from GetMajorExchangeListedTimeSeries, but they go through the same
            // integer writers and i4 column format as the other indicators.
            var result = Api.GetMajorExchangeListedTimeSeries(assetid, start, end, padding, limit);
            var operationresult = result.Item1;
            var data = result.Item2;

            if (operationresult.IsSuccess())
            {
                DateTimeStyle datetimestyle;
                string datetimeformatstring = "";
                int dateformatsize = 0;

                var datetimevalues = Outputters.DetermineDateTimeFormats(format, datetimeformat);
                datetimestyle = datetimevalues.Item1;
                datetimeformatstring = datetimevalues.Item2;
                dateformatsize = datetimevalues.Item3;

                if (dateformatsize == 0)
                {
                    return BadRequest();
                }

                // The spaces in "Major Exchange Listed" carry into X-EllaRel-Field-Names and the
                // CSV header row. Clients splitting on commas still get two names.
                List<string> fieldnames = new List<string> { "Date", "Major Exchange Listed" };

                AddResponseHeaders(fieldnames.Count, String.Join(",", fieldnames), datetimeformatstring + ",i4", data.Count);
                if (warnings_exist)
                {
                    this.Response.Headers.Add("X-EllaRel-Warnings", warnings);
                }

                switch (format)
                {
                    case "json":
                        return Ok(data);
                    case "csv":
                        return File(Outputters.GetIndicatorDataCSV(data, assetid, string.Join(",", fieldnames), datetimestyle), "text/csv", symbol + ".csv");
                    case "numpy-recarray":
                    case "numpy-ndarray":
                    case "numpy-ndarray-single":
                        return File(Outputters.GetDataNumpyInt(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    case "numpy-dual-recarray":
                    case "numpy-dual-ndarray":
                    case "pandas-dataframe":
                    case "pandas-dataframe-single":
                        return File(Outputters.GetDataPandasOrNumpyDualInt(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    case "raw":
                    case "rawsingle":
                        return File(Outputters.GetDataRaw(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    default:
                        return BadRequest();
                }
            }
            this.Response.Headers.Add("X-EllaRel-Error", operationresult.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Same flow again, with GetCapitalEventTimeSeries as the source and "Capital Event" as the
        /// second field name.
        /// </summary>
        [HttpGet("api/v1/capitalevent/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult CapitalEvent([FromRoute] string symbol,
                                                            string format = "raw",
                                                            string start_date = "1801-01-01",
                                                            string end_date = "today",
                                                            string padding_setting = "None",
                                                            int limit = -1,
                                                            string datetimeformat = "")
        {
            string warnings = "";
            bool warnings_exist = false;

            if (!Enum.TryParse(padding_setting, true, out PaddingType padding))
            {
                warnings_exist = true;
                warnings += "padding_setting is invalid - using default.";
            }

            var values = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = values.Item1;
            symbol = values.Item2;

            if (assetid == 0)
            {
                this.Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            var start_end_dates = Helpers.parse_start_end(start_date, end_date);
            var start = start_end_dates.Item1;
            var end = start_end_dates.Item2;
            var result = Api.GetCapitalEventTimeSeries(assetid, start, end, padding, limit);
            var operationresult = result.Item1;
            var data = result.Item2;

            if (operationresult.IsSuccess())
            {
                DateTimeStyle datetimestyle;
                string datetimeformatstring = "";
                int dateformatsize = 0;

                var datetimevalues = Outputters.DetermineDateTimeFormats(format, datetimeformat);
                datetimestyle = datetimevalues.Item1;
                datetimeformatstring = datetimevalues.Item2;
                dateformatsize = datetimevalues.Item3;

                if (dateformatsize == 0)
                {
                    return BadRequest();
                }

                List<string> fieldnames = new List<string> { "Date", "Capital Event" };

                AddResponseHeaders(fieldnames.Count, String.Join(",", fieldnames), datetimeformatstring + ",i4", data.Count);
                if (warnings_exist)
                {
                    this.Response.Headers.Add("X-EllaRel-Warnings", warnings);
                }

                switch (format)
                {
                    case "json":
                        return Ok(data);
                    case "csv":
                        return File(Outputters.GetIndicatorDataCSV(data, assetid, string.Join(",", fieldnames), datetimestyle), "text/csv", symbol + ".csv");
                    case "numpy-recarray":
                    case "numpy-ndarray":
                    case "numpy-ndarray-single":
                        return File(Outputters.GetDataNumpyInt(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    case "numpy-dual-recarray":
                    case "numpy-dual-ndarray":
                    case "pandas-dataframe":
                    case "pandas-dataframe-single":
                        return File(Outputters.GetDataPandasOrNumpyDualInt(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    case "raw":
                    case "rawsingle":
                        return File(Outputters.GetDataRaw(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    default:
                        return BadRequest();
                }
            }
            this.Response.Headers.Add("X-EllaRel-Error", operationresult.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Unlike the other actions, this one takes indexname from the query string and passes it
        /// to GetIndexConstituentTimeSeries next to the asset id. It has no default and is not
        /// checked in this action.
        /// </summary>
        [HttpGet("api/v1/indexconstituent/{symbol}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult IndexConstituent([FromRoute] string symbol,
                                                            string indexname,
                                                            string format = "raw",
                                                            string start_date = "1801-01-01",
                                                            string end_date = "today",
                                                            string padding_setting = "None",
                                                            int limit = -1,
                                                            string datetimeformat = "")
        {
            string warnings = "";
            bool warnings_exist = false;

            if (!Enum.TryParse(padding_setting, true, out PaddingType padding))
            {
                warnings_exist = true;
                warnings += "padding_setting is invalid - using default.";
            }

            var values = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = values.Item1;
            symbol = values.Item2;

            if (assetid == 0)
            {
                this.Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            var start_end_dates = Helpers.parse_start_end(start_date, end_date);
            var start = start_end_dates.Item1;
            var end = start_end_dates.Item2;
            // indexname affects only the query. The CSV file name and headers are built from
            // symbol and the fixed field names alone.
            var result = Api.GetIndexConstituentTimeSeries(assetid, indexname, start, end, padding, limit);
            var operationresult = result.Item1;
            var data = result.Item2;

            if (operationresult.IsSuccess())
            {
                DateTimeStyle datetimestyle;
                string datetimeformatstring = "";
                int dateformatsize = 0;

                var datetimevalues = Outputters.DetermineDateTimeFormats(format, datetimeformat);
                datetimestyle = datetimevalues.Item1;
                datetimeformatstring = datetimevalues.Item2;
                dateformatsize = datetimevalues.Item3;

                if (dateformatsize == 0)
                {
                    return BadRequest();
                }

                List<string> fieldnames = new List<string> { "Date", "Index Constituent" };

                AddResponseHeaders(fieldnames.Count, String.Join(",", fieldnames), datetimeformatstring + ",i4", data.Count);
                if (warnings_exist)
                {
                    this.Response.Headers.Add("X-EllaRel-Warnings", warnings);
                }

                switch (format)
                {
                    case "json":
                        return Ok(data);
                    case "csv":
                        return File(Outputters.GetIndicatorDataCSV(data, assetid, string.Join(",", fieldnames), datetimestyle), "text/csv", symbol + ".csv");
                    case "numpy-recarray":
                    case "numpy-ndarray":
                    case "numpy-ndarray-single":
                        return File(Outputters.GetDataNumpyInt(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    case "numpy-dual-recarray":
                    case "numpy-dual-ndarray":
                    case "pandas-dataframe":
                    case "pandas-dataframe-single":
                        return File(Outputters.GetDataPandasOrNumpyDualInt(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    case "raw":
                    case "rawsingle":
                        return File(Outputters.GetDataRaw(data, datetimestyle, dateformatsize).ToArray(), "application/octet-stream");
                    default:
                        return BadRequest();
                }
            }
            this.Response.Headers.Add("X-EllaRel-Error", operationresult.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Writes the four headers that describe a body: field count, comma-joined names,
        /// comma-joined formats and record count. Headers.Add throws if a key is already present,
        /// so each response must pass through here only once. Each action calls it once, just
        /// before choosing the writer.
        /// </summary>
        internal void AddResponseHeaders(int fieldcount, string fieldnames, string formats, int recordcount)
        {
            this.Response.Headers.Add("X-EllaRel-Field-Count", fieldcount.ToString());
            this.Response.Headers.Add("X-EllaRel-Field-Names", fieldnames);
            this.Response.Headers.Add("X-EllaRel-Field-Formats", formats);
            this.Response.Headers.Add("X-EllaRel-Record-Count", recordcount.ToString());
        }
    }
}
