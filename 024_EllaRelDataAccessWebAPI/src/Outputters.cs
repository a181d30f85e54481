/*
 * Turns lists of OHLC bar records and single-value indicator records into response bytes: packed
 * binary streams laid out for numpy and pandas readers, and comma-separated text. Every writer
 * encodes each record's date through getDateTime. That method picks an encoding by DateTimeStyle
 * and returns it as dynamic, so the BitConverter.GetBytes overload, and with it the byte count, is
 * chosen at run time. DetermineDateTimeFormats turns request strings into that DateTimeStyle and
 * into a byte width that fits the datestructlength parameters. The binary writers differ only in
 * layout: each record's date and values side by side, or all dates followed by all values, or one
 * whole column after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Dynamic;
using System.IO;
using Microsoft.Extensions.Configuration;

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// Keeps no state: each method builds a new MemoryStream or byte array per call. Each returned
    /// MemoryStream is left positioned at its end, so a reader must seek back to 0 before reading.
    /// </summary>
    static class Outputters
    {


        /// <summary>
        /// Writes no dates, only eight value columns, one whole column after another: all opens,
        /// then all highs, and so on through Aux3. For 3 records the stream holds 8 × 3 × 8 = 192
        /// bytes, and the column for field k starts at byte k × 3 × 8.
        /// </summary>
        public static MemoryStream GetDataRawDoublesSeparateArrays(List<RecOHLC> result, int assetid, HashSet<string> fieldswanted, FieldnameDescriptionList fielddefintions )
        {

            DateTime[] dts = new DateTime[result.Count];
            double[] opn = new double[result.Count];
            double[] high = new double[result.Count];
            double[] low = new double[result.Count];
            double[] close = new double[result.Count];
            double[] vol = new double[result.Count];
            double[] aux1 = new double[result.Count];
            double[] aux2 = new double[result.Count];
            double[] aux3 = new double[result.Count];

            MemoryStream ms = new MemoryStream();

            int index = 0;
            foreach (var rec in result)
            {
                dts[index] = rec.Date;
                // Every value passes through SignificantDigits.Round with 6 as its second argument
                // before it is stored, so this writer does not emit the raw double.
                opn[index] = SignificantDigits.Round((double)rec.Open.Value, 6);
                high[index] = SignificantDigits.Round((double)rec.High.Value, 6);
                low[index] = SignificantDigits.Round((double)rec.Low.Value, 6);
                close[index] = SignificantDigits.Round((double)rec.Close.Value, 6);
                vol[index] = SignificantDigits.Round((double)rec.Volume.Value, 6);
                aux1[index] = SignificantDigits.Round((double)rec.Aux1.Value, 6);
                aux2[index] = SignificantDigits.Round((double)rec.Aux2.Value, 6);
                aux3[index] = SignificantDigits.Round((double)rec.Aux3.Value, 6);

                index++;
            }

            // SelectMany flattens each double into its 8 bytes in machine byte order, so every
            // column is exactly result.Count × 8 bytes long.
            ms.Write(opn.SelectMany(value => BitConverter.GetBytes(value)).ToArray(), 0, result.Count * 8);
            ms.Write(high.SelectMany(value => BitConverter.GetBytes(value)).ToArray(), 0, result.Count * 8);
            ms.Write(low.SelectMany(value => BitConverter.GetBytes(value)).ToArray(), 0, result.Count * 8);
            ms.Write(close.SelectMany(value => BitConverter.GetBytes(value)).ToArray(), 0, result.Count * 8);
            ms.Write(vol.SelectMany(value => BitConverter.GetBytes(value)).ToArray(), 0, result.Count * 8);
            ms.Write(aux1.SelectMany(value => BitConverter.GetBytes(value)).ToArray(), 0, result.Count * 8);
            ms.Write(aux2.SelectMany(value => BitConverter.GetBytes(value)).ToArray(), 0, result.Count * 8);
            ms.Write(aux3.SelectMany(value => BitConverter.GetBytes(value)).ToArray(), 0, result.Count * 8);


            return ms;
        }

        /// <summary>
        /// Layout is all dates first, then all values: for 2 records with datetime64ns (8-byte
        /// dates) that is 16 bytes of dates followed by 8 bytes of floats, 24 in total.
        /// </summary>
        public static MemoryStream GetDataPandasOrNumpyDualFloat(List<RecIndicator> result, DateTimeStyle datetimestyle, int datestructlength)
        {
            MemoryStream ms = new MemoryStream();

            foreach (var rec in result)
            {
                // datestructlength must not exceed the bytes the chosen overload produces (8 for
                // long or double, 4 for int or float), or Write throws ArgumentException. Styles
                // whose getDateTime result is a string or byte[] have no matching GetBytes
                // overload and fail when bound at run time.
                ms.Write(BitConverter.GetBytes(getDateTime(rec.Date, datetimestyle)), 0, datestructlength);
            }
            foreach (var rec in result)
            {
                // Narrowing to a 4-byte float keeps about 7 significant digits of the value.
                ms.Write(BitConverter.GetBytes((float)rec.value.Value), 0, 4);
            }
            return ms;
        }

        /// <summary>
        /// Same layout as the float variant. The int cast truncates toward zero, so 2.9 becomes 2
        /// and -2.9 becomes -2.
        /// </summary>
        public static MemoryStream GetDataPandasOrNumpyDualInt(List<RecIndicator> result, DateTimeStyle datetimestyle, int datestructlength)
        {
            MemoryStream ms = new MemoryStream();

            foreach (var rec in result)
            {
                ms.Write(BitConverter.GetBytes(getDateTime(rec.Date, datetimestyle)), 0, datestructlength);
            }
            foreach (var rec in result)
            {
                ms.Write(BitConverter.GetBytes((int)rec.value.Value), 0, 4);
            }
            return ms;
        }

        /// <summary>
        /// Interleaves each record's date and value, so the record stride is datestructlength + 4,
        /// for example 12 bytes with datetime64ns.
        /// </summary>
        public static MemoryStream GetDataNumpyFloat(List<RecIndicator> result, DateTimeStyle datetimestyle, int datestructlength )
        {
            MemoryStream ms = new MemoryStream();

            foreach (var rec in result)
            {
                ms.Write(BitConverter.GetBytes(getDateTime(rec.Date, datetimestyle)), 0, datestructlength);
                ms.Write(BitConverter.GetBytes((float)rec.value.Value), 0, 4);
            }
            return ms;
        }

        /// <summary>
        /// Same interleaved stride as GetDataNumpyFloat, with the value truncated to int.
        /// </summary>
        public static MemoryStream GetDataNumpyInt(List<RecIndicator> result, DateTimeStyle datetimestyle, int datestructlength)
        {
            MemoryStream ms = new MemoryStream();
            foreach (var rec in result)
            {
                ms.Write(BitConverter.GetBytes(getDateTime(rec.Date, datetimestyle)), 0, datestructlength);
                ms.Write(BitConverter.GetBytes((int)rec.value.Value), 0, 4);
            }
            return ms;
        }

        /// <summary>
        /// Writes every date first, then one row per record with only the selected fields as 4-byte
        /// floats. For 2 records, yyyymmdd dates and Open plus Close, the stream is 2 × 8 date
        /// bytes followed by 2 × 8 value bytes.
        /// </summary>
        public static MemoryStream GetDataPandasOrNumpyDualArray(List<RecOHLC> result, HashSet<string> fieldswanted, bool printvol, bool printaux1, bool printaux2, bool printaux3, DateTimeStyle datetimestyle, int datestructlength)
        {
            // the date into memory stream
            MemoryStream ms = new MemoryStream();

            foreach (var rec in result)
            {
                // The text and ascii (byte[]) date styles cannot go through BitConverter, so they
                // are split off here and written as their ascii characters. Every numeric style is
                // converted to bytes and cut to datestructlength.
                dynamic dateval = getDateTime(rec.Date, datetimestyle);
                if (datetimestyle == DateTimeStyle.isoyyyymmddascii || datetimestyle == DateTimeStyle.yyyymmddascii || datetimestyle == DateTimeStyle.isoyyyymmdd || datetimestyle == DateTimeStyle.yyyymmdd)
                {
                    ms.Write(dateval is string ? Encoding.ASCII.GetBytes(dateval) : dateval, 0, datestructlength);
                }
                else
                {
                    ms.Write(BitConverter.GetBytes(dateval), 0, datestructlength);
                }
            }

            // Open to Close are selected through fieldswanted, while volume and the aux fields
            // come from the caller's flags. Within a row the order is always Open, High, Low,
            // Close, Volume, Aux1, Aux2, Aux3, whatever order the set holds.
            bool printopn = fieldswanted.Contains("Open");
            bool printhigh = fieldswanted.Contains("High");
            bool printlow = fieldswanted.Contains("Low");
            bool printclose = fieldswanted.Contains("Close");

            foreach (var rec in result)
            {
                if (printopn) { ms.Write(BitConverter.GetBytes((float)rec.Open.Value), 0, 4); };
                if (printhigh) { ms.Write(BitConverter.GetBytes((float)rec.High.Value), 0, 4); };
                if (printlow) { ms.Write(BitConverter.GetBytes((float)rec.Low.Value), 0, 4); };
                if (printclose) { ms.Write(BitConverter.GetBytes((float)rec.Close.Value), 0, 4); }
                if (printvol) { ms.Write(BitConverter.GetBytes((float)rec.Volume.Value), 0, 4); }
                if (printaux1) { ms.Write(BitConverter.GetBytes((float)rec.Aux1.Value), 0, 4); }
                if (printaux2) { ms.Write(BitConverter.GetBytes((float)rec.Aux2.Value), 0, 4); }
                if (printaux3) { ms.Write(BitConverter.GetBytes((float)rec.Aux3.Value), 0, 4); }
            }
            return ms;
        }
        /// <summary>
        /// Writes one record at a time with its date next to its selected floats. The stride is
        /// datestructlength + 4 × selected fields; yyyy-mm-dd with Open and Close gives 10 + 8 = 18
        /// bytes.
        /// </summary>
        public static MemoryStream GetDataNumpySingleArray(List<RecOHLC> result, HashSet<string> fieldswanted, bool printvol, bool printaux1, bool printaux2, bool printaux3, DateTimeStyle datetimestyle, int datestructlength)
        {
            bool printopn = fieldswanted.Contains("Open");
            bool printhigh = fieldswanted.Contains("High");
            bool printlow = fieldswanted.Contains("Low");
            bool printclose = fieldswanted.Contains("Close");

            MemoryStream ms = new MemoryStream();
            foreach (var rec in result)
            {
                dynamic dateval = getDateTime(rec.Date, datetimestyle);
                // The ascii styles already return bytes and are written as they are, and the text
                // styles as their ascii characters, 8 or 10 bytes per date. The other styles pass
                // through BitConverter.
                if (datetimestyle == DateTimeStyle.isoyyyymmddascii || datetimestyle == DateTimeStyle.yyyymmddascii || datetimestyle == DateTimeStyle.isoyyyymmdd || datetimestyle == DateTimeStyle.yyyymmdd)
                {
                    ms.Write(dateval is string ? Encoding.ASCII.GetBytes(dateval) : dateval, 0, datestructlength);
                }
                else
                {
                    ms.Write(BitConverter.GetBytes(dateval), 0, datestructlength);
                }
                if (printopn) { ms.Write(BitConverter.GetBytes((float)rec.Open.Value), 0, 4); };
                if (printhigh) { ms.Write(BitConverter.GetBytes((float)rec.High.Value), 0, 4); };
                if (printlow) { ms.Write(BitConverter.GetBytes((float)rec.Low.Value), 0, 4); };
                if (printclose) { ms.Write(BitConverter.GetBytes((float)rec.Close.Value), 0, 4); }
                if (printvol) { ms.Write(BitConverter.GetBytes((float)rec.Volume.Value), 0, 4); }
                if (printaux1) { ms.Write(BitConverter.GetBytes((float)rec.Aux1.Value), 0, 4); }
                if (printaux2) { ms.Write(BitConverter.GetBytes((float)rec.Aux2.Value), 0, 4); }
                if (printaux3) { ms.Write(BitConverter.GetBytes((float)rec.Aux3.Value), 0, 4); }
            }
            return ms;
        }

        /// <summary>
        /// Produces the same byte layout as GetDataNumpyInt: date, then the value truncated to a
        /// 4-byte int.
        /// </summary>
        public static MemoryStream GetDataRaw(List<RecIndicator> result, DateTimeStyle datetimestyle, int datestructlength)
        {
            MemoryStream ms = new MemoryStream();
            foreach (var rec in result)
            {
                ms.Write(BitConverter.GetBytes(getDateTime(rec.Date, datetimestyle)), 0, datestructlength);
                ms.Write(BitConverter.GetBytes((int)rec.value.Value), 0, 4);
            }
            return ms;
        }

        /// <summary>
        /// Unlike the array writers, it has no branch for string or byte[] dates, so only the
        /// numeric date styles can be written here.
        /// </summary>
        public static MemoryStream GetDataRaw(List<RecOHLC> result, int assetid, HashSet<string> fieldswanted, bool printvol, bool printaux1, bool printaux2, bool printaux3, DateTimeStyle datetimestyle, int datestructlength)
        {
            bool printopn = fieldswanted.Contains("Open");
            bool printhigh = fieldswanted.Contains("High");
            bool printlow = fieldswanted.Contains("Low");
            bool printclose = fieldswanted.Contains("Close");

            MemoryStream ms = new MemoryStream();
            foreach (var rec in result)
            {
                ms.Write(BitConverter.GetBytes(getDateTime(rec.Date, datetimestyle)), 0, datestructlength);
                if (printopn) { ms.Write(BitConverter.GetBytes((float)rec.Open.Value), 0, 4); };
                if (printhigh) { ms.Write(BitConverter.GetBytes((float)rec.High.Value), 0, 4); };
                if (printlow) { ms.Write(BitConverter.GetBytes((float)rec.Low.Value), 0, 4); };
                if (printclose) { ms.Write(BitConverter.GetBytes((float)rec.Close.Value), 0, 4); }
                if (printvol) { ms.Write(BitConverter.GetBytes((float)rec.Volume.Value), 0, 4); }
                if (printaux1) { ms.Write(BitConverter.GetBytes((float)rec.Aux1.Value), 0, 4); }
                if (printaux2) { ms.Write(BitConverter.GetBytes((float)rec.Aux2.Value), 0, 4); }
                if (printaux3) { ms.Write(BitConverter.GetBytes((float)rec.Aux3.Value), 0, 4); }
            }
            return ms;
        }

        /// <summary>
        /// Same selection and order as the float raw writer, but every value takes 8 bytes as a
        /// double.
        /// </summary>
        public static MemoryStream GetDataRawDouble(List<RecOHLC> result, int assetid, HashSet<string> fieldswanted, bool printvol, bool printaux1, bool printaux2, bool printaux3, DateTimeStyle datetimestyle, int datestructlength)
        {
            bool printopn = fieldswanted.Contains("Open");
            bool printhigh = fieldswanted.Contains("High");
            bool printlow = fieldswanted.Contains("Low");
            bool printclose = fieldswanted.Contains("Close");

            MemoryStream ms = new MemoryStream();
            foreach (var rec in result)
            {
                ms.Write(BitConverter.GetBytes(getDateTime(rec.Date, datetimestyle)), 0, datestructlength);
                if (printopn) { ms.Write(BitConverter.GetBytes((double)rec.Open.Value), 0, 8); };
                if (printhigh) { ms.Write(BitConverter.GetBytes((double)rec.High.Value), 0, 8); };
                if (printlow) { ms.Write(BitConverter.GetBytes((double)rec.Low.Value), 0, 8); };
                if (printclose) { ms.Write(BitConverter.GetBytes((double)rec.Close.Value), 0, 8); }
                if (printvol) { ms.Write(BitConverter.GetBytes((double)rec.Volume.Value), 0, 8); }
                if (printaux1) { ms.Write(BitConverter.GetBytes((double)rec.Aux1.Value), 0, 8); }
                if (printaux2) { ms.Write(BitConverter.GetBytes((double)rec.Aux2.Value), 0, 8); }
                if (printaux3) { ms.Write(BitConverter.GetBytes((double)rec.Aux3.Value), 0, 8); }
            }
            return ms;
        }
        /// <summary>
        /// Fixed 72-byte records: an 8-byte DateTime.ToBinary value, which also carries the
        /// DateTimeKind, then all eight fields as unrounded doubles. fieldswanted is not consulted.
        /// </summary>
        public static MemoryStream GetDataRawDoubleSigFigs(List<RecOHLC> result, int assetid, HashSet<string> fieldswanted, FieldnameDescriptionList fielddefintions)
        {
            MemoryStream ms = new MemoryStream();
            foreach (var rec in result)
            {
                ms.Write(BitConverter.GetBytes(rec.Date.ToBinary()), 0, 8);
                ms.Write(BitConverter.GetBytes((double)rec.Open.Value), 0, 8);
                ms.Write(BitConverter.GetBytes((double)rec.High.Value), 0, 8);
                ms.Write(BitConverter.GetBytes((double)rec.Low.Value), 0, 8);
                ms.Write(BitConverter.GetBytes((double)rec.Close.Value), 0, 8);
                ms.Write(BitConverter.GetBytes((double)rec.Volume.Value), 0, 8);
                ms.Write(BitConverter.GetBytes((double)rec.Aux1.Value), 0, 8);
                ms.Write(BitConverter.GetBytes((double)rec.Aux2.Value), 0, 8);
                ms.Write(BitConverter.GetBytes((double)rec.Aux3.Value), 0, 8);
            }
            return ms;
        }

        /// <summary>
        /// Emits a header line and then one "date,value" line per record.
        /// </summary>
        public static byte[] GetIndicatorDataCSV(List<RecIndicator> result, int assetid, string header, DateTimeStyle datetimestyle)
        {
            FastASCIIStringBuilder sb = new FastASCIIStringBuilder(result.Count * 60);
            // TrimEnd removes every trailing comma, so "Date,Value,," becomes "Date,Value" before
            // the newline is added.
            header = header.TrimEnd(new char[] { ',' });
            header += "\n";
            sb.Append(header);
            PriceDisplayController ctrlr = Api.GetPriceController(assetid, false);
            foreach (var rec in result)
            {
                // The string cast on the dynamic result only works for the yyyymmdd and
                // isoyyyymmdd styles and for the "unknown" fallback; numeric and byte[] results
                // cannot be converted to string at run time.
                sb.Append((string)getDateTime(rec.Date, datetimestyle));
                sb.Append(",");
                sb.Append(((double)rec.value.Value).ToString());
                sb.Append("\n");
            }
            return sb.ToByteArray();
        }

        /// <summary>
        /// The header comes from fieldlist and is not checked against the print flags, so its
        /// column count matches the rows only when the caller keeps the two consistent.
        /// </summary>
        public static byte[] GetDataCSV(List<RecOHLC> result, int assetid,List<string> fieldlist, HashSet<string> fieldswanted, FieldnameDescriptionList fielddefintions, bool printvol, bool printaux1, bool printaux2, bool printaux3, DateTimeStyle datetimestyle)
        {
            FastASCIIStringBuilder sb = new FastASCIIStringBuilder(result.Count * 60);
            var header = string.Join(",", fieldlist);
            bool printopn = fieldswanted.Contains("Open");
            bool printhigh = fieldswanted.Contains("High");
            bool printlow = fieldswanted.Contains("Low");
            bool printclose = fieldswanted.Contains("Close");
            header = header.TrimEnd(new char[] { ',' });
            header += "\n";
            sb.Append(header);
            PriceDisplayController ctrlr = Api.GetPriceController(assetid, false);
            foreach (var rec in result)
            {
                sb.Append((string)getDateTime(rec.Date, datetimestyle));
                // Each field is written with its comma in front, so a row never ends in a comma,
                // and a row with no selected fields holds only its date.
                if (printopn) { sb.Append(","); sb.Append(ctrlr.FormattedPrice(rec.Open, true)); }
                if (printhigh) { sb.Append(","); sb.Append(ctrlr.FormattedPrice(rec.High, true)); }
                if (printlow) { sb.Append(","); sb.Append(ctrlr.FormattedPrice(rec.Low, true)); }
                if (printclose) { sb.Append(","); sb.Append(ctrlr.FormattedPrice(rec.Close, true)); }
                if (printvol) { sb.Append(","); sb.Append(ctrlr.FormattedPrice(rec.Volume, true)); }
                if (printaux1) { sb.Append(","); sb.Append(ctrlr.FormattedPrice(rec.Aux1, true)); }
                if (printaux2) { sb.Append(","); sb.Append(ctrlr.FormattedPrice(rec.Aux2, true)); }
                if (printaux3) { sb.Append(","); sb.Append(ctrlr.FormattedPrice(rec.Aux3, true)); }
                sb.Append("\n");
            }

            return sb.ToByteArray();
        }

        /// <summary>
        /// Converts to whole milliseconds since the Unix epoch and scales by 1,000,000, so anything
        /// below a millisecond is dropped. One day after the epoch gives 86,400,000 ms, which
        /// becomes 86,400,000,000,000 ns.
        /// </summary>
        public static Int64 GetPythonDateTime64nsUTC(DateTime date)
        {
            // SpecifyKind relabels the value as UTC without shifting it, so a Local or Unspecified
            // time's wall-clock reading is treated as UTC.
            DateTimeOffset dto = new DateTimeOffset(DateTime.SpecifyKind(date, DateTimeKind.Utc));
            Int64 result = dto.ToUnixTimeMilliseconds() * 1000000;
            return result;
        }

        public static Int64 GetPythonDateTime64msUTC(DateTime date)
        {
            DateTimeOffset dto = new DateTimeOffset(DateTime.SpecifyKind(date, DateTimeKind.Utc));
            Int64 result = dto.ToUnixTimeMilliseconds();
            return result;
        }

        /// <summary>
        /// OLE Automation dates count days from 1899-12-30, and 25569 is the OA value of the Unix
        /// epoch, so the result is whole days since the epoch. An OA value of 25570.5 gives 1.5,
        /// which truncates to 1.
        /// </summary>
        public static Int64 GetPythonDateTime64m8d(DateTime date)
        {
            Int64 result = (Int64)(date.ToOADate() - 25569.0);
            return result;
        }

        /// <summary>
        /// Packs the calendar date as decimal digits: year Y, month 3, day 5 becomes Y × 10000 +
        /// 305.
        /// </summary>
        public static int GetDateInt(DateTime date)
        {
            return (date.Year * 10000) + (date.Month * 100) + date.Day;
        }
        /// <summary>
        /// The cast drops the fractional time of day, leaving the OA day number.
        /// </summary>
        public static int GetDateOAint(DateTime date)
        {
            return (int)date.ToOADate();
        }
        /// <summary>
        /// A float has a 24-bit significand, so OA values between 32768 and 65536 are spaced 2^-8
        /// of a day apart, about 5.6 minutes; the time of day is rounded to that grid.
        /// </summary>
        public static float GetDateOAfloat(DateTime date)
        {
            return (float)date.ToOADate();

        }
        public static double GetDateOA(DateTime date)
        {
            return date.ToOADate();
        }

        /// <summary>
        /// Gives 8 characters, matching the S8 width that pythonDateTimeFormat reports for this
        /// style.
        /// </summary>
        public static string GetDateYYYYMMDD(DateTime date)
        {
            return date.ToString("yyyyMMdd");
        }
        /// <summary>
        /// Gives 10 characters with dashes, matching the S10 width.
        /// </summary>
        public static string GetDateISOYYYYMMDD(DateTime date)
        {
            return date.ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// Returns the same 8 characters already as ASCII bytes, which the array writers pass
        /// straight to Write.
        /// </summary>
        public static byte[] GetDateYYYYMMDDascii(DateTime date)
        {
            return Encoding.ASCII.GetBytes(date.ToString("yyyyMMdd"));
        }

        public static byte[] GetDateISOYYYYMMDDascii(DateTime date)
        {
            return Encoding.ASCII.GetBytes(date.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// The runtime type of the result depends on the style: long for the datetime64 and m8d
        /// styles, int for oadateint, float for oadatefloat, double for oadate, byte[] for the
        /// ascii styles and string for the two text styles.
        /// </summary>
        public static dynamic getDateTime(DateTime date, DateTimeStyle datetimeformat)
        {
            switch (datetimeformat)
            {
                case DateTimeStyle.numpydatetime64nsutc: return GetPythonDateTime64nsUTC(date);
                // numpydatetime64ns, pythondatetime and pythondate fall through to the same UTC
                // nanosecond conversion as numpydatetime64nsutc, so all four produce identical
                // values. Likewise the ms and msutc styles both use the UTC millisecond
                // conversion.
                case DateTimeStyle.numpydatetime64ns:
                case DateTimeStyle.pythondatetime:
                case DateTimeStyle.pythondate: return GetPythonDateTime64nsUTC(date);
                case DateTimeStyle.numpydatetime64msutc: return GetPythonDateTime64msUTC(date);
                case DateTimeStyle.numpydatetime64ms: return GetPythonDateTime64msUTC(date);
                case DateTimeStyle.numpydatetime64m8d: return GetPythonDateTime64m8d(date);
                case DateTimeStyle.oadateint: return GetDateOAint(date);
                case DateTimeStyle.oadatefloat: return GetDateOAfloat(date);
                case DateTimeStyle.oadate: return GetDateOA(date);
                case DateTimeStyle.yyyymmddascii: return GetDateYYYYMMDDascii(date);
                case DateTimeStyle.isoyyyymmddascii: return GetDateISOYYYYMMDDascii(date);
                case DateTimeStyle.yyyymmdd: return GetDateYYYYMMDD(date);
                case DateTimeStyle.isoyyyymmdd: return GetDateISOYYYYMMDD(date);

            }
            // Any unlisted style, including unknown, yields the string "unknown". CSV then writes
            // it as the date, and the numeric writers cannot bind it to GetBytes.
            return "unknown";
        }
        /// <summary>
        /// A request with no date format gets a default chosen by the output format, matched
        /// case-insensitively. For format "CSV" and a null date format, "yyyymmdd" is chosen, and
        /// the result is (yyyymmdd, "S8", 8).
        /// </summary>
        public static (DateTimeStyle resDateTimeStyle, string resDateFormat, int resFormatCount) DetermineDateTimeFormats(string format, string datetimeformat)
        {
            // An unmatched format leaves datetimeformat null or empty. pythonDateTimeFormat then
            // returns the unknown triple, with width 0.
            if ((datetimeformat == "") || (datetimeformat == null))
            {
                switch (format.ToLower())
                {
                    case "json": datetimeformat = "yyyy-mm-dd"; break;
                    case "csv": datetimeformat = "yyyymmdd"; break;
                    case "pandas-dataframe": datetimeformat = "datetime64ns"; break;
                    case "pandas-dataframe-single": datetimeformat = "datetime64ns"; break;
                    case "pandas-dataframe-zipline": datetimeformat = "datetime64nsutc"; break;
                    case "numpy-recarray": datetimeformat = "m8d"; break;
                    case "numpy-ndarray": datetimeformat = "m8d"; break;
                    case "raw": datetimeformat = "oadate"; break;
                }


            }

            return pythonDateTimeFormat(datetimeformat);

        }

        /// <summary>
        /// Maps a date-format name, case-insensitively, to three things: the DateTimeStyle for
        /// getDateTime, a numpy dtype string for the reader, and the byte width of one encoded
        /// date.
        /// </summary>
        public static (DateTimeStyle resDateTimeStyle, string resDateFormat, int resFormatCount) pythonDateTimeFormat(string datetimeformat)
        {
            if (datetimeformat == null) return (DateTimeStyle.unknown, "unknown", 0);
            switch (datetimeformat.ToLower())
            {
                // Each width equals the size of the value getDateTime returns for that style: 8
                // for the long and double styles, 4 for int and float, and 8 or 10 characters for
                // the text and ascii styles.
                case "datetime64nsutc": return (DateTimeStyle.numpydatetime64nsutc, "datetime64[ns]", 8);
                case "datetime64ns": return (DateTimeStyle.numpydatetime64ns, "datetime64[ns]", 8);
                case "datetime64msutc": return (DateTimeStyle.numpydatetime64msutc, "datetime64[ms]", 8);
                case "datetime64ms": return (DateTimeStyle.numpydatetime64ms, "datetime64[ms]", 8);
                case "oadateint": return (DateTimeStyle.oadateint, "i4", 4);
                case "oadatefloat": return (DateTimeStyle.oadatefloat, "f4", 4);
                case "oadate": return (DateTimeStyle.oadate, "f8", 8);
                case "yyyymmdd": return (DateTimeStyle.yyyymmdd, "S8", 8);
                case "yyyy-mm-dd": return (DateTimeStyle.isoyyyymmdd, "S10", 10);
                case "yyyymmddascii": return (DateTimeStyle.yyyymmddascii, "S8", 8);
                case "yyyy-mm-ddascii": return (DateTimeStyle.isoyyyymmddascii, "S10", 10);
                // "datetime", "date" and "m8d" are aliases that all resolve to the day-count
                // style, written as an 8-byte long with dtype "<M8[D]".
                case "datetime": return (DateTimeStyle.numpydatetime64m8d, "<M8[D]", 8);
                case "date": return (DateTimeStyle.numpydatetime64m8d, "<M8[D]", 8);
                case "m8d": return (DateTimeStyle.numpydatetime64m8d, "<M8[D]", 8);


            }
            return (DateTimeStyle.unknown, "unknown", 0);
        }


    }




}
