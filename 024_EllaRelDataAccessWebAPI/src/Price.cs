/*
 * An ASP.NET Core controller that serves three daily-or-coarser time series for one symbol:
 * adjusted price bars, unadjusted close and padding status. Each action runs the same steps. It
 * parses optional settings, collecting warnings instead of failing. It resolves the symbol to an
 * asset id through Helpers, fetches the series from Api and gets date formats from Outputters. It
 * then writes the metadata headers through AddResponseHeaders and picks a serializer by the format
 * string. A failed lookup or fetch answers 404 with X-EllaRel-Error; an unaccepted format or date
 * format answers 400.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.AspNetCore.Mvc;
using EllaRel.DataAccess.Core;
using EllaRel.DataAccess.Utility;

namespace EllaRel.DataAccess.WebAPI {

  /// <summary>
  /// Every action is gated by RestrictToLocalhostAndCheckForValidSubscription. Each action writes
  /// its headers on Response before choosing the body, so header content depends only on the series
  /// and the selected columns.
  /// </summary>
  public class Price : Controller {

    /// <summary>
    /// Date-Open-High-Low-Close-Volume-Turnover-Numeric.Distance1-OpenInterest-UnadjustedClose-Padding.Status-Aux1-Aux2-Aux3
    /// float32-float32-float32-float32-float32-float32-float32-float32-int32-float32-int32-int32-int32-int32(if used)
    /// </summary>
    /// <param name="symbol">e.g. HPQ, C:HPQ, S&P 500</param>
    /// <param name="format">
    /// Expected Format. One of : raw, rawsingle, json, csv, numpy-ndarray, numpy-ndarray-single, numpy-recarray, numpy-dual-ndarray, numpy-dual-recarray, pandas-dataframe, pandas-dataframe-single
    /// </param>
    /// <param name="start_date">Start Date: "today", "yesterday", "weekago", "monthago", "yearago" or any date format supported by the .NET framework - for example 2016-01-01</param>
    /// <param name="end_date">End Date: "today", "yesterday", "weekago", "monthago", "yearago" or any date format supported by the .NET framework - for example 2016-01-01</param>
    /// <param name="stock_price_adjustment_setting">Price Adjustment Setting. One of: CapitalOnly, CapitalSpecial or TotalReturn</param>
    /// <param name="padding_setting">Padding Setting. One of: Time, None or MarginForErrors</param>
    /// <param name="fields">Optional comma-separated list of fields to include. Should always include at least open, high, low, close.</param>
    /// <param name="datetimeformat">Optional Date formatting string (e.g. yyyy-mm-dd). Works with csv, pandas, numpy.</param>
    /// <param name="interval">Time Interval. One of: D,W,M,Q or Y</param>
    [HttpGet("api/v1/prices/{symbol}"), RestrictToLocalhostAndCheckForValidSubscription]
    public IActionResult Prices([FromRoute] string symbol,
                                string format = "raw",
                                string start_date = "1801-01-01",
                                string end_date = "today",
                                string stock_price_adjustment_setting = "CapitalSpecial",
                                string padding_setting = "None",
                                int limit = -1,
                                string fields = "",
                                string datetimeformat = "",
                                string interval = "D",
                                bool showIncompleteBar = true,
                                bool forceZeroVolumeOnSuspendedBars = false) {
      // Invalid settings do not fail the request. Each one adds a sentence to this text, which is
      // returned in X-EllaRel-Warnings only when at least one was invalid.
      var warnings = "";
      // Set together with warnings; this flag alone decides whether the warnings header is sent.
      var warning = false;
      var adj_type = AdjustmentType.CapitalSpecial;
      // True here means the caller gave no fields parameter, so every used volume and aux column
      // is included later. It becomes false when a list was supplied, and then only named columns
      // appear.
      var fields_were_requested = true;
      var fieldlist = new List<string>();
      HashSet<string> fieldset = null;
      // With no fields parameter the set starts as the four price columns. Used optional columns
      // are added to it later, so the binary outputters, which only receive the set, see every
      // column.
      if (string.IsNullOrEmpty(fields)) {
        fieldset = new HashSet<string>();
        fieldset.Add("Open");
        fieldset.Add("High");
        fieldset.Add("Low");
        fieldset.Add("Close");
      }
      else {
        fields_were_requested = false;
        // The value is split on commas only, with no trimming, and the set uses exact
        // case-sensitive matching. Names must therefore match exactly: "open" or " High" select
        // nothing. Repeated names collapse into one entry.
        fieldset = new HashSet<string>(fields.Split(','));
      }
      // Parsing ignores case, so "capitalonly" matches as well as "CapitalOnly".
      if (!Enum.TryParse(stock_price_adjustment_setting, true, out adj_type)) {
        warning = true;
        warnings += "stock_price_adjustment_setting is invalid - using default.";
      }
      var padtype = PaddingType.None;
      if (!Enum.TryParse(padding_setting, true, out padtype)) {
        warning = true;
        warnings += "padding_setting is invalid - using default.";
      }
      // Keywords such as today or weekago, and ordinary date strings, are turned into dates by
      // Helpers. Here this happens before the symbol lookup; UnadjustedClose does it after.
      var (start_date_, end_date_) = Helpers.parse_start_end(start_date, end_date);

      // An asset id of 0 means the symbol could not be resolved. symbol is replaced by the
      // resolved form, so the error header and the CSV file name use that form.
      var (assetid, symbol_) = Helpers.DetermineAssetidSymbol(symbol);
      symbol = symbol_;
      if (assetid == 0) {
        Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
        return NotFound();
      }
      var result = OperationResult.ErrorAccessingItem;
      var resultdata = new List<RecOHLC>();
      // The match is case-sensitive. Any value other than Y, Q, M or W, lowercase letters
      // included, falls through to daily bars and adds no warning.
      switch (interval) {
        case "Y":
          (result, resultdata) = Api.GetData(assetid, start_date_, end_date_, padtype, adj_type, limit, "Y", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
          break;
        case "Q":
          (result, resultdata) = Api.GetData(assetid, start_date_, end_date_, padtype, adj_type, limit, "Q", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
          break;
        case "M":
          (result, resultdata) = Api.GetData(assetid, start_date_, end_date_, padtype, adj_type, limit, "M", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
          break;
        case "W":
          (result, resultdata) = Api.GetData(assetid, start_date_, end_date_, padtype, adj_type, limit, "W", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
          break;
        case "D":
        default:
          (result, resultdata) = Api.GetData(assetid, start_date_, end_date_, padtype, adj_type, limit, "D", showIncompleteBar, forceZeroVolumeOnSuspendedBars);
          break;
      }

      // Only a successful fetch builds output. Otherwise the result's error message goes into
      // X-EllaRel-Error with a 404.
      if (result.IsSuccess()) {
        // The descriptions tell which of volume, aux1, aux2 and aux3 this asset uses and the
        // display name of each.
        FieldnameDescriptionList controlList;
        (result, controlList) = Api.FieldnameDescriptions(assetid);
        // Date is always the first column, so fieldlist.Count is at least 1 and the Count - 1 used
        // for the format header is never negative.
        fieldlist.Add("Date");
        // Price columns keep the fixed Open, High, Low, Close order whatever order the caller
        // used. For example, fields=Close,Open yields Date,Open,Close.
        if (fields_were_requested) {
          fieldlist.Add("Open");
          fieldlist.Add("High");
          fieldlist.Add("Low");
          fieldlist.Add("Close");
        }
        else {
          if (fieldset.Contains("Open")) {
            fieldlist.Add("Open");
          }
          if (fieldset.Contains("High")) {
            fieldlist.Add("High");
          }
          if (fieldset.Contains("Low")) {
            fieldlist.Add("Low");
          }
          if (fieldset.Contains("Close")) {
            fieldlist.Add("Close");
          }
        }
        // These flags tell the outputters which optional columns to write. Each is set only when
        // the asset uses that column and, if a list was supplied, the list names it.
        var has_vol = false;
        var has_aux1 = false;
        var has_aux2 = false;
        var has_aux3 = false;
        // Optional columns are appended in the order controlList yields them. Names in a supplied
        // list are matched against DescriptiveName, not against OriginalName values such as
        // volume.
        foreach (var fieldInfo in controlList) {
          if (fieldInfo.OriginalName == "volume" && fieldInfo.IsUsed) {
            if (fields_were_requested) {
              fieldlist.Add(fieldInfo.DescriptiveName);
              // Adding to fieldset keeps it in step with fieldlist, because the binary writers are
              // given fieldset rather than fieldlist.
              fieldset.Add(fieldInfo.DescriptiveName);
              has_vol = true;
            }
            else {
              if (fieldset.Contains(fieldInfo.DescriptiveName)) {
                fieldlist.Add(fieldInfo.DescriptiveName);
                has_vol = true;
              }
            }
          }
          if (fieldInfo.OriginalName == "aux1" && fieldInfo.IsUsed) {
            if (fields_were_requested) {
              fieldlist.Add(fieldInfo.DescriptiveName);
              fieldset.Add(fieldInfo.DescriptiveName);
              has_aux1 = true;
            }
            else {
              if (fieldset.Contains(fieldInfo.DescriptiveName)) {
                fieldlist.Add(fieldInfo.DescriptiveName);
                has_aux1 = true;
              }
            }
          }
          if (fieldInfo.OriginalName == "aux2" && fieldInfo.IsUsed) {
            if (fields_were_requested) {
              fieldlist.Add(fieldInfo.DescriptiveName);
              fieldset.Add(fieldInfo.DescriptiveName);
              has_aux2 = true;
            }
            else {
              if (fieldset.Contains(fieldInfo.DescriptiveName)) {
                fieldlist.Add(fieldInfo.DescriptiveName);
                has_aux2 = true;
              }
            }
          }
          if (fieldInfo.OriginalName == "aux3" && fieldInfo.IsUsed) {
            if (fields_were_requested) {
              fieldlist.Add(fieldInfo.DescriptiveName);
              fieldset.Add(fieldInfo.DescriptiveName);
              has_aux3 = true;
            }
            else {
              if (fieldset.Contains(fieldInfo.DescriptiveName)) {
                fieldlist.Add(fieldInfo.DescriptiveName);
                has_aux3 = true;
              }
            }
          }
        }
        // Outputters derives three things from the output format and the optional datetimeformat:
        // an offset style for the date values, a date format code for the header and a numpy date
        // code.
        var dateformat = "";
        var numpydateformat = 0;
        DateTimeStyle offsettype;
        (offsettype, dateformat, numpydateformat) = Outputters.DetermineDateTimeFormats(format, datetimeformat);
        // A numpy date code of 0 marks a format and datetimeformat pair that cannot be served, so
        // the request gets 400 even though the data was already fetched.
        if (numpydateformat == 0) {
          return BadRequest();
        }

        // Every column after Date is declared f4. For example, Date,Open,High,Low,Close,Volume
        // gives Count 6, so the date format is followed by ",f4" five times.
        var fieldformats = dateformat + string.Concat(Enumerable.Repeat(",f4", fieldlist.Count - 1));
        // The headers describe fieldlist even for json, whose body is the full record list and is
        // not filtered by the selected columns.
        AddResponseHeaders(fieldlist.Count, string.Join(",", fieldlist), fieldformats, resultdata.Count);
        if (warning) {
          Response.Headers.Add("X-EllaRel-Warnings", warnings);
        }

        // Format names are matched exactly and case-sensitively. Besides the documented names,
        // rawdouble, rawdoublesigfigs and rawseparatearrays are accepted; anything else gets 400.
        switch (format) {
          case "csv":
            // CSV is the only writer given both the ordered fieldlist and fieldset. The download
            // is named after the resolved symbol.
            return File(Outputters.GetDataCSV(resultdata, assetid, fieldlist, fieldset, controlList, has_vol, has_aux1, has_aux2, has_aux3, offsettype), "text/csv", symbol + ".csv");
          case "json":
            // Each RecOHLC is serialized as it is; neither fields nor datetimeformat shapes this
            // body.
            return Ok(resultdata);
          case "pandas-dataframe":
          case "pandas-dataframe-single":
          case "numpy-dual-recarray":
          case "numpy-dual-ndarray":
            // Pandas and dual-array formats share one writer. It gets the selected columns, the
            // optional-column flags and both date settings.
            return File(Outputters.GetDataPandasOrNumpyDualArray(resultdata, fieldset, has_vol, has_aux1, has_aux2, has_aux3, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          case "numpy-recarray":
          case "numpy-ndarray":
          case "numpy-ndarray-single":
            return File(Outputters.GetDataNumpySingleArray(resultdata, fieldset, has_vol, has_aux1, has_aux2, has_aux3, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          case "rawsingle":
          case "raw":
            // raw and rawsingle produce the same bytes here.
            return File(Outputters.GetDataRaw(resultdata, assetid, fieldset, has_vol, has_aux1, has_aux2, has_aux3, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          case "rawdouble":
            return File(Outputters.GetDataRawDouble(resultdata, assetid, fieldset, has_vol, has_aux1, has_aux2, has_aux3, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          case "rawdoublesigfigs":
            // These last two binary variants take the field descriptions in place of the
            // optional-column flags.
            return File(Outputters.GetDataRawDoubleSigFigs(resultdata, assetid, fieldset, controlList).ToArray(), "application/octet-stream");
          case "rawseparatearrays":
            return File(Outputters.GetDataRawDoublesSeparateArrays(resultdata, assetid, fieldset, controlList).ToArray(), "application/octet-stream");
          default:
            return BadRequest();
        }
      }
      // Reached only when the data fetch itself failed.
      Response.Headers.Add("X-EllaRel-Error", result.ErrorMessage);
      return NotFound();
    }

    /// <summary>
    /// Date-Unadjusted.Close-Numeric.Distance1-Aux1-OpenInterest
    /// int32-float32-float32-int32-float32
    /// </summary>
    /// <param name="symbol">e.g. AAPL, A:AAPL, NASDAQ 100</param>
    /// <param name="format">
    /// Expected Format. One of : raw, rawsingle, json, csv, numpy-ndarray, numpy-ndarray-single, numpy-recarray, numpy-dual-ndarray, numpy-dual-recarray, pandas-dataframe, pandas-dataframe-single
    /// </param>
    /// <param name="start_date">Start Date: "today", "yesterday", "weekago", "monthago", "yearago" or any date format supported by the .NET framework - for example 2016-01-01</param>
    /// <param name="end_date">End Date: "today", "yesterday", "weekago", "monthago", "yearago" or any date format supported by the .NET framework - for example 2016-01-01</param>
    /// <param name="padding_setting">Padding Setting. One of: Time, None or MarginForErrors</param>
    /// <param name="datetimeformat">Optional Date formatting string (e.g. yyyy-mm-dd). Works with csv, pandas, numpy.</param>
    [HttpGet("api/v1/unadjustedclose/{symbol}"), RestrictToLocalhostAndCheckForValidSubscription]
    public IActionResult UnadjustedClose([FromRoute] string symbol,
                                         string format = "raw",
                                         string start_date = "1801-01-01",
                                         string end_date = "today",
                                         string padding_setting = "None",
                                         int limit = -1,
                                         string datetimeformat = "",
                                         bool showIncompleteBar = true) {
      // Same flow as Prices, but with a fixed two-column series and no adjustment or field
      // selection. Invalid padding adds one sentence to warnings.
      var warnings = "";
      var warning = false;
      var padtype = PaddingType.None;
      if (!Enum.TryParse(padding_setting, true, out padtype)) {
        warning = true;
        warnings += "padding_setting is invalid - using default.";
      }

      // Here the symbol is resolved before the dates are parsed, so an unknown symbol returns 404
      // without any date parsing.
      var (assetid, symbol_) = Helpers.DetermineAssetidSymbol(symbol);
      symbol = symbol_;
      if (assetid == 0) {
        Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
        return NotFound();
      }

      var (start_date_, end_date_) = Helpers.parse_start_end(start_date, end_date);
      // The interval is always daily for this series; showIncompleteBar comes from the query.
      var (result, resultdata) = Api.GetUnadjustedCloseTimeSeries(assetid, start_date_, end_date_, padtype, limit, "D", showIncompleteBar);
      if (result.IsSuccess()) {
        var dateformat = "";
        var numpydateformat = 0;
        var offsettype = DateTimeStyle.NONE;

        (offsettype, dateformat, numpydateformat) = Outputters.DetermineDateTimeFormats(format, datetimeformat);
        // Same rejection rule as in Prices: a numpy date code of 0 means the requested formats
        // can't be combined.
        if (numpydateformat == 0) {
          return BadRequest();
        }

        var fieldlist = new List<string> { "Date", "Unadjusted Close" };
        // Exactly one f4 column follows the date, so the formats header is the date format
        // followed by ",f4".
        AddResponseHeaders(fieldlist.Count, string.Join(",", fieldlist), dateformat + ",f4", resultdata.Count);
        if (warning) {
          Response.Headers.Add("X-EllaRel-Warnings", warnings);
        }
        switch (format) {
          case "json":
            return Ok(resultdata);
          case "csv":
            // The CSV writer receives the column names already joined into one header string.
            return File(Outputters.GetIndicatorDataCSV(resultdata, assetid, string.Join(",", fieldlist), offsettype), "text/csv", symbol + ".csv");
          case "numpy-recarray":
          case "numpy-ndarray":
          case "numpy-ndarray-single":
            // Single-array numpy formats use a float writer, matching the f4 declared in the
            // header.
            return File(Outputters.GetDataNumpyFloat(resultdata, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          case "numpy-dual-recarray":
          case "numpy-dual-ndarray":
          case "pandas-dataframe":
          case "pandas-dataframe-single":
            return File(Outputters.GetDataPandasOrNumpyDualFloat(resultdata, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          case "raw":
          case "rawsingle":
            // A GetDataRaw overload that takes only the series, the offset style and the numpy
            // date code.
            return File(Outputters.GetDataRaw(resultdata, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          default:
            return BadRequest();
        }
      }
      Response.Headers.Add("X-EllaRel-Error", result.ErrorMessage);
      return NotFound();
    }

    /// <summary>
    /// Date-Padding.Status
    /// int32-int32
    /// </summary>
    /// <param name="symbol">e.g. AAPL, A:AAPL, NASDAQ 100</param>
    /// <param name="format">
    /// Expected Format. One of : raw, rawsingle, json, csv, numpy-ndarray, numpy-ndarray-single, numpy-recarray, numpy-dual-ndarray, numpy-dual-recarray, pandas-dataframe, pandas-dataframe-single
    /// </param>
    /// <param name="start_date">Start Date: "today", "yesterday", "weekago", "monthago", "yearago" or any date format supported by the .NET framework - for example 2016-01-01</param>
    /// <param name="end_date">End Date: "today", "yesterday", "weekago", "monthago", "yearago" or any date format supported by the .NET framework - for example 2016-01-01</param>
    /// <param name="padding_setting">Padding Setting. One of: Time, None or MarginForErrors</param>
    /// <param name="datetimeformat">Optional Date formatting string (e.g. yyyy-mm-dd). Works with csv, pandas, numpy.</param>
    [HttpGet("api/v1/paddingstatus/{symbol}")]
    [RestrictToLocalhostAndCheckForValidSubscription]
    public IActionResult PaddingStatus([FromRoute] string symbol,
                                       string format = "raw",
                                       string start_date = "1801-01-01",
                                       string end_date = "today",
                                       string padding_setting = "None",
                                       int limit = -1,
                                       string datetimeformat = "") {
      // This action has no showIncompleteBar query parameter; the local below always passes true
      // to the fetch.
      var warnings = "";
      var warning = false;
      var showIncompleteBar = true;
      var padtype = PaddingType.None;
      if (!Enum.TryParse(padding_setting, true, out padtype)) {
        warning = true;
        warnings += "padding_setting is invalid - using default.";
      }

      var (start_date_, end_date_) = Helpers.parse_start_end(start_date, end_date);

      var (assetid, symbol_) = Helpers.DetermineAssetidSymbol(symbol);
      symbol = symbol_;
      if (assetid == 0) {
        Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
        return NotFound();
      }
      // Unlike the other two actions, this fetch takes no interval argument.
      var (result, resultdata) = Api.GetPaddingStatusTimeSeries(assetid, start_date_, end_date_, padtype, limit, showIncompleteBar);
      if (result.IsSuccess()) {
        var dateformat = "";
        var numpydateformat = 0;
        var offsettype = DateTimeStyle.NONE;

        (offsettype, dateformat, numpydateformat) = Outputters.DetermineDateTimeFormats(format, datetimeformat);
        if (numpydateformat == 0) {
          return BadRequest();
        }

        var fieldlist = new List<string> { "Date", "Padding Status" };
        // Padding status is declared i4, unlike the f4 columns of the other actions, and the
        // integer writers below match that.
        AddResponseHeaders(fieldlist.Count, string.Join(",", fieldlist), dateformat + ",i4", resultdata.Count);
        if (warning) {
          Response.Headers.Add("X-EllaRel-Warnings", warnings);
        }

        switch (format) {
          case "json":
            return Ok(resultdata);
          case "csv":
            return File(Outputters.GetIndicatorDataCSV(resultdata, assetid, string.Join(",", fieldlist), offsettype), "text/csv", symbol + ".csv");
          case "numpy-recarray":
          case "numpy-ndarray":
          case "numpy-ndarray-single":
            // Integer writers are used here because the status values are declared i4.
            return File(Outputters.GetDataNumpyInt(resultdata, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          case "numpy-dual-recarray":
          case "numpy-dual-ndarray":
          case "pandas-dataframe":
          case "pandas-dataframe-single":
            return File(Outputters.GetDataPandasOrNumpyDualInt(resultdata, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          case "raw":
          case "rawsingle":
            // Same raw overload as for unadjusted close, so both series share one binary layout of
            // date plus one value.
            return File(Outputters.GetDataRaw(resultdata, offsettype, numpydateformat).ToArray(), "application/octet-stream");
          default:
            return BadRequest();
        }
      }
      Response.Headers.Add("X-EllaRel-Error", result.ErrorMessage);
      return NotFound();
    }

    /// <summary>
    /// Writes the four headers a client needs to decode a binary body: column count, comma-joined
    /// names, per-column formats and number of records. Headers.Add rejects a key that is already
    /// present, so this must run only once per response.
    /// </summary>
    internal void AddResponseHeaders(int fieldcount, string fieldnames, string formats, int recordcount) {
      Response.Headers.Add("X-EllaRel-Field-Count", fieldcount.ToString());
      Response.Headers.Add("X-EllaRel-Field-Names", fieldnames);
      Response.Headers.Add("X-EllaRel-Field-Formats", formats);
      Response.Headers.Add("X-EllaRel-Record-Count", recordcount.ToString());
    }
  }
}
