/*
 * Caches per-symbol indicator time series fetched through the Api class as binary files on disk,
 * and replays them one bar at a time. Each Get method checks whether its cache file is stale. It
 * compares the file's last write time with the source's last update time and with the last change
 * of padding and adjustment settings. If the file is stale, the method fetches the whole series,
 * resets that series' cursor and rewrites the file; otherwise it loads the file. The ProcessBar
 * methods then move a forward-only cursor through each series, so the matching Get call must come
 * first and bars must arrive in ascending time order. The remaining methods pass symbol lookups
 * straight through to Api.
 */
using System;
using System.Collections.Generic;
using EllaRel.DataAccess;
using RightEdge.Common;
using System.IO;
using Alvolix;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// Marked serializable so an instance can be serialized together with its loaded lists and
    /// cursor positions.
    /// </summary>
    [Serializable]
    class AlvolixIndicatorNDU
    {
        /// <summary>
        /// Each list holds one series in the order Api returned it or the cache file stored it. A
        /// list stays null until its Get method runs, and while it is null the matching ProcessBar
        /// method returns 0.
        /// </summary>
        List<RecIndicator> majorexchangelisted;
        List<RecIndicator> ich;
        List<RecIndicator> dividends;
        List<RecIndicator> unadjustedclose;
        List<RecIndicator> aux1;
        List<RecIndicator> paddingstatus;

        /// <summary>
        /// Each counter is a cursor into the matching list: the index of the first entry not
        /// earlier than the last bar processed. It only moves forward, and the Get method sets it
        /// back to 0 when it refetches that series.
        /// </summary>
        int dateCounterPaddingStatus = 0;
        int dateCounterMajorExchangeListed = 0;
        int dateCounterICH = 0;
        int dateCounterDividend = 0;
        int dateCounterUnadjustedClose = 0;
        int dateCounterAux1 = 0;

        /// <summary>
        /// Root folder under which GetIndicatorFileName creates the cache subfolder.
        /// </summary>
        private string _cacheDataDirectory;

        public AlvolixIndicatorNDU()
        {
            // Fallback cache root under the user's roaming application data folder, passed as the
            // default when the setting is read.
            string defaultCacheDataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                @"Yye Software\RightEdge\2010.1.0.0\Data Store\");

            // fetch the NDU setting for the data cache folder
            _cacheDataDirectory = (string)NduRegFuncs.ReadNduTradApps("RightEdgeDataCacheFolder", defaultCacheDataDirectory);
        }

        /// <summary>
        /// Get RecIndicator of the specified index.
        /// </summary>
        public void GetICH(SymbolFreq symbolfreq, string indexsymbol, DateTime startdate, DateTime enddate)
        {
            // Api.RefreshPadAndAdjSettings runs before LastChangeOfPaddingAndAdjustmentSettings is
            // compared below.
            Api.RefreshPadAndAdjSettings("RightEdge");
            // The index symbol is part of the indicator type, so each index gets its own cache
            // file for the symbol, separate from the other series.
            string fileName = GetIndicatorFileName(symbolfreq, "ich-" + indexsymbol);
            // When no cache file exists this is DateTime.MinValue, so any real source time counts
            // as newer and the series is fetched.
            DateTime lastUpdate = GetIndicatorCacheLastUpdate(symbolfreq, "ich-" + indexsymbol);

            // A refetch happens if either the symbol's constituent data or the padding and
            // adjustment settings changed after the file was last written.
            if (Api.GetLastICHTime(symbolfreq.Symbol.Name) > lastUpdate
                || Api.LastChangeOfPaddingAndAdjustmentSettings > lastUpdate)
            {
                dateCounterICH = 0;
                // The series is fetched from a fixed early start through tomorrow, so the cache
                // file covers every bar rather than the caller's range.
                DateTime longStartDate = new DateTime(1950, 1, 1);
                Api.RefreshPadAndAdjSettings("rightdge");

                ich = Api.GetIndexConstituentTimeSeries(symbolfreq.Symbol.Name, indexsymbol, longStartDate,
                    DateTime.Now.AddDays(1), Api.PaddingSetting);

                // The list is passed by ref but WriteIndicatorToDisk does not replace it, so the
                // field keeps the list just fetched.
                WriteIndicatorToDisk(fileName, ref ich);
            }
            else
            {
                // If the file cannot be opened, this yields an empty list rather than null.
                ReadIndicatorFromDisk(fileName, out ich);
            }
        }
        /// <summary>
        /// Get RecIndicator of MajorExchangelisted
        /// </summary>
        public void GetMajorExchangeListed(SymbolFreq symbolfreq, DateTime startdate, DateTime enddate)
        {
            Api.RefreshPadAndAdjSettings("RightEdge");
            string fileName = GetIndicatorFileName(symbolfreq, "majorexchangelisted");
            DateTime lastUpdate = GetIndicatorCacheLastUpdate(symbolfreq, "majorexchangelisted");

            // Staleness for this series is judged by the same constituent-change time that GetICH
            // uses.
            if (Api.GetLastICHTime(symbolfreq.Symbol.Name) > lastUpdate
                || Api.LastChangeOfPaddingAndAdjustmentSettings > lastUpdate)
            {
                dateCounterMajorExchangeListed = 0;
                DateTime longStartDate = new DateTime(1950, 1, 1);
                Api.RefreshPadAndAdjSettings("rightdge");

                majorexchangelisted = Api.GetMajorExchangeListedTimeSeries(symbolfreq.Symbol.Name, longStartDate,
                    DateTime.Now.AddDays(1),
                    Api.PaddingSetting);

                WriteIndicatorToDisk(fileName, ref majorexchangelisted);
            }
            else
            {
                ReadIndicatorFromDisk(fileName, out majorexchangelisted);
            }
        }
        /// <summary>
        /// Get RecIndicator of PaddingStatus
        /// </summary>
        public void GetPaddingStatus(SymbolFreq symbolfreq, DateTime startdate, DateTime enddate)
        {
            Api.RefreshPadAndAdjSettings("RightEdge");
            string fileName = GetIndicatorFileName(symbolfreq, "paddingstatus");
            DateTime lastUpdate = GetIndicatorCacheLastUpdate(symbolfreq, "paddingstatus");

            // Padding status is judged stale against the symbol's last price update.
            if (Api.GetLastPriceUpdateTime(symbolfreq.Symbol.Name) > lastUpdate
                || Api.LastChangeOfPaddingAndAdjustmentSettings > lastUpdate)
            {
                dateCounterPaddingStatus = 0;
                DateTime longStartDate = new DateTime(1950, 1, 1);
                Api.RefreshPadAndAdjSettings("rightdge");

                paddingstatus = Api.GetPaddingStatusTimeSeries(symbolfreq.Symbol.Name, longStartDate,
                    DateTime.Now.AddDays(1), Api.PaddingSetting);

                WriteIndicatorToDisk(fileName, ref paddingstatus);
            }
            else
            {
                ReadIndicatorFromDisk(fileName, out paddingstatus);
            }
        }
        /// <summary>
        /// Get unadjusted close
        /// </summary>
        public void GetUnadjustedClose(SymbolFreq symbolfreq, DateTime startdate, DateTime enddate)
        {
            Api.RefreshPadAndAdjSettings("RightEdge");
            string fileName = GetIndicatorFileName(symbolfreq, "unadjclose");
            DateTime lastUpdate = GetIndicatorCacheLastUpdate(symbolfreq, "unadjclose");

            // The update-time lookup uses the symbol name with "/" removed, while the fetch below
            // uses the name as given.
            if (Api.GetLastPriceUpdateTime(symbolfreq.Symbol.Name.Replace("/","")) > lastUpdate
                || Api.LastChangeOfPaddingAndAdjustmentSettings > lastUpdate)
            {
                dateCounterUnadjustedClose = 0;
                DateTime longStartDate = new DateTime(1950, 1, 1);

                // Unlike the first three series, this fetch is not given Api.PaddingSetting.
                unadjustedclose = Api.GetUnadjustedCloseTimeSeries(symbolfreq.Symbol.Name, longStartDate,
                    DateTime.Now.AddDays(1)); WriteIndicatorToDisk(fileName, ref unadjustedclose);
            }
            else
            {
                ReadIndicatorFromDisk(fileName, out unadjustedclose);
            }
        }
        /// <summary>
        /// Get aux1
        /// </summary>
        public void GetAux1(SymbolFreq symbolfreq, DateTime startdate, DateTime enddate)
        {
            Api.RefreshPadAndAdjSettings("RightEdge");
            string fileName = GetIndicatorFileName(symbolfreq, "aux1");
            DateTime lastUpdate = GetIndicatorCacheLastUpdate(symbolfreq, "aux1");

            if (Api.GetLastPriceUpdateTime(symbolfreq.Symbol.Name.Replace("/", "")) > lastUpdate
                || Api.LastChangeOfPaddingAndAdjustmentSettings > lastUpdate)
            {
                dateCounterAux1 = 0;
                DateTime longStartDate = new DateTime(1950, 1, 1);

                aux1 = Api.GetAux1TimeSeries(symbolfreq.Symbol.Name, longStartDate,
                    DateTime.Now.AddDays(1));
                WriteIndicatorToDisk(fileName, ref aux1);
            }
            else
            {
                ReadIndicatorFromDisk(fileName, out aux1);
            }
        }

        /// <summary>
        /// Get RecIndicator of dividends
        /// </summary>
        public void GetDividends(SymbolFreq symbolfreq, DateTime startdate, DateTime enddate)
        {
            Api.RefreshPadAndAdjSettings("RightEdge");
            string fileName = GetIndicatorFileName(symbolfreq, "dividend");
            DateTime lastUpdate = GetIndicatorCacheLastUpdate(symbolfreq, "dividend");

            // Dividends are judged stale against the symbol's last dilution time.
            if (Api.GetLastDilutionTime(symbolfreq.Symbol.Name) > lastUpdate
                || Api.LastChangeOfPaddingAndAdjustmentSettings > lastUpdate)
            {
                dateCounterDividend = 0;
                DateTime longStartDate = new DateTime(1950, 1, 1);

                dividends = Api.GetDividendTimeSeries(symbolfreq.Symbol.Name, longStartDate, DateTime.Now.AddDays(1));
                WriteIndicatorToDisk(fileName, ref dividends);
            }
            else
            {
                ReadIndicatorFromDisk(fileName, out dividends);
            }
        }
        /// <summary>
        /// Opens the file with FileMode.Create, which truncates any old content, and
        /// FileShare.None, which blocks other readers and writers while it is open. If every open
        /// attempt throws, the exception is swallowed and nothing is written, so the old file and
        /// its write time stay as they were.
        /// </summary>
        private void WriteIndicatorToDisk(string filename, ref List<RecIndicator> indicatorList)
        {
            const int NUM_RETRIES = 20;
            int trynum = 0;
            bool success = false;
            FileStream fs = null;

            // The check runs while trynum is 0 through 20, so up to 21 open attempts are made back
            // to back with no pause.
            while (trynum <= NUM_RETRIES)
            {
                trynum++;
                try
                {
                    fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                    success = true;
                    break;
                }
                catch { }
            }

            if (success)
            {
                // Each entry is written as a 16-byte record: the DateTime.ToBinary Int64 followed
                // by the double value. ReadIndicatorFromDisk relies on this exact layout.
                BinaryWriter bw = new BinaryWriter(fs);
                foreach (RecIndicator indicator in indicatorList)
                {
                    bw.Write(indicator.Date.ToBinary());
                    bw.Write(indicator.value.Value);
                }
                bw.Close();
                fs.Close();
            }
        }
        /// <summary>
        /// Reads the 16-byte records written by WriteIndicatorToDisk. It retries the open up to 21
        /// times, the same way as the writer.
        /// </summary>
        private void ReadIndicatorFromDisk(string filename, out List<RecIndicator> indicatorList)
        {
            const int NUM_RETRIES = 20;
            int trynum = 0;
            bool success = false;
            FileStream fs = null;
            // The list is created before any open attempt, so a file that cannot be opened yields
            // an empty list. ProcessBar then falls through to its end-of-series value instead of
            // the 0 it returns for null.
            indicatorList = new List<RecIndicator>();

            while (trynum <= NUM_RETRIES)
            {
                trynum++;
                try
                {
                    // FileShare.Read lets other readers open the file at the same time but makes
                    // the open fail while a writer holds it.
                    fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                    success = true;
                    break;
                }
                catch { }
            }
            if (success)
            {
                BinaryReader br = new BinaryReader(fs);
                // Records are read one after another until the stream position reaches its length.
                while (br.BaseStream.Position != br.BaseStream.Length)
                {
                    RecIndicator indicator = new RecIndicator();
                    indicator.Date = DateTime.FromBinary(br.ReadInt64());
                    indicator.value = br.ReadDouble();
                    indicatorList.Add(indicator);
                }
                br.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// Returns the ICH value for a bar: the entry at exactly that time, otherwise the next
        /// later entry, otherwise -999 once past the end. For example, with entries at t1 = 5 and
        /// t3 = 7, a bar at t2 skips t1, stops at t3 and returns 7; a later bar after t3 moves the
        /// cursor to Count and gets -999.
        /// </summary>
        public double ProcessBarICH(DateTime bardatetime)
        {
            if (ich == null)
            {
                return 0;
            }
            // The cursor only advances, so a bar earlier than a previous one can never move it
            // back to an earlier entry.
            while (ich.Count > 0 && dateCounterICH < ich.Count && ich[dateCounterICH].Date < bardatetime)
            {
                dateCounterICH++;
            }

            // Exact-time match; the value goes through SignificantDigits.Round with 7.
            if (ich.Count > 0 && dateCounterICH < ich.Count && ich[dateCounterICH].Date == bardatetime)
            {
                return (SignificantDigits.Round((double)ich[dateCounterICH].value, 7));
            }
            else if (dateCounterICH < ich.Count)
            {
                return SignificantDigits.Round((double)ich[dateCounterICH].value, 7);
            }
            // Also returned for an empty list, because the cursor 0 is not less than Count 0.
            return -999;
        }
        /// <summary>
        /// Same cursor rules and return values as ProcessBarICH, applied to the
        /// major-exchange-listed series.
        /// </summary>
        public double ProcessBarMajorExchangeListed(DateTime bardatetime)
        {
            if (majorexchangelisted == null)
            {
                return 0;
            }
            while (majorexchangelisted.Count > 0 && dateCounterMajorExchangeListed < majorexchangelisted.Count
                && majorexchangelisted[dateCounterMajorExchangeListed].Date < bardatetime)
            {
                dateCounterMajorExchangeListed++;
            }

            if (majorexchangelisted.Count > 0 && dateCounterMajorExchangeListed < majorexchangelisted.Count
                && majorexchangelisted[dateCounterMajorExchangeListed].Date == bardatetime)
            {
                return (SignificantDigits.Round((double)majorexchangelisted[dateCounterMajorExchangeListed].value, 7));
            }
            else if (dateCounterMajorExchangeListed < majorexchangelisted.Count)
            {
                return SignificantDigits.Round((double)majorexchangelisted[dateCounterMajorExchangeListed].value, 7);
            }
            return -999;
        }
        /// <summary>
        /// Same cursor rules and return values as ProcessBarICH, applied to the padding status
        /// series.
        /// </summary>
        public double ProcessBarPaddingStatus(DateTime bardatetime)
        {
            if (paddingstatus == null)
            {
                return 0;
            }
            while (paddingstatus.Count > 0 && dateCounterPaddingStatus < paddingstatus.Count
                && paddingstatus[dateCounterPaddingStatus].Date < bardatetime)
            {
                dateCounterPaddingStatus++;
            }

            if (paddingstatus.Count > 0 && dateCounterPaddingStatus < paddingstatus.Count
                && paddingstatus[dateCounterPaddingStatus].Date == bardatetime)
            {
                return (SignificantDigits.Round((double)paddingstatus[dateCounterPaddingStatus].value, 7));
            }
            else if (dateCounterPaddingStatus < paddingstatus.Count)
            {
                return SignificantDigits.Round((double)paddingstatus[dateCounterPaddingStatus].value, 7);
            }
            return -999;
        }
        /// <summary>
        /// Unlike ProcessBarICH, only an entry at exactly the bar time is returned. A bar that
        /// falls between entries, or after the last one, gets -999.
        /// </summary>
        public double ProcessBarAux1(DateTime bardatetime)
        {
            if (aux1 == null)
            {
                return 0;
            }
            while (aux1.Count > 0 && dateCounterAux1 < aux1.Count
                && aux1[dateCounterAux1].Date < bardatetime)
            {
                dateCounterAux1++;
            }

            if (aux1.Count > 0 && dateCounterAux1 < aux1.Count
                && aux1[dateCounterAux1].Date == bardatetime)
            {
                return (SignificantDigits.Round((double)aux1[dateCounterAux1].value, 7));
            }
            return -999;
        }
        /// <summary>
        /// Only an entry at exactly the bar time counts. Every other bar, including bars past the
        /// end of the list, gets 0, so bars with no dividend read as zero.
        /// </summary>
        public double ProcessBarDividend(DateTime bardatetime)
        {
            if (dividends == null)
            {
                return 0;
            }           
             while (dividends.Count > 0 && dateCounterDividend < dividends.Count
                && dividends[dateCounterDividend].Date < bardatetime)
            {
                dateCounterDividend++;
            }
            if (dividends.Count > 0 && dateCounterDividend < dividends.Count
                && dividends[dateCounterDividend].Date == bardatetime)
            {
                return (SignificantDigits.Round((double)dividends[dateCounterDividend].value, 7));
            }
            return 0;
        }

        /// <summary>
        /// Returns the entry at the bar time, otherwise the next later entry. Past the end, or for
        /// an empty list, it returns 0 rather than -999.
        /// </summary>
        public double ProcessBarUnadjustedClose(DateTime bardatetime)
        {
            if (unadjustedclose == null)
            {
                return 0;
            }
            while (unadjustedclose.Count > 0 && dateCounterUnadjustedClose < unadjustedclose.Count
                && unadjustedclose[dateCounterUnadjustedClose].Date < bardatetime)
            {
                dateCounterUnadjustedClose++;
            }

            if (unadjustedclose.Count > 0 && dateCounterUnadjustedClose < unadjustedclose.Count
                && unadjustedclose[dateCounterUnadjustedClose].Date == bardatetime)
            {
                return (SignificantDigits.Round((double)unadjustedclose[dateCounterUnadjustedClose].value, 7));
            }
            if (unadjustedclose.Count > 0 && dateCounterUnadjustedClose < unadjustedclose.Count)
            {
                return SignificantDigits.Round((double)unadjustedclose[dateCounterUnadjustedClose].value, 7);
            }
            return 0;
        }

        /// <summary>
        /// This method and the lookups after it call Api directly with the same arguments; they use
        /// no cache and no cursor.
        /// </summary>
        public DateTime GetSecondLastQuotedDate(string symbol)
        {
            return Api.GetSecondLastQuotedDate(symbol);
        }
        public DateTime GetPriorDayFND(string symbol)
        {
            return Api.GetPriorDayFND(symbol);
        }
        
        public string GetBusinessSummary(string symbol)
        {
            return Api.GetBusinessSummary(symbol);
        }

        public string GetFinancialSummary(string symbol)
        {
            return Api.GetFinancialSummary(symbol);
        }
        
        public string GetBusinessSummaryLastUpdate(string symbol)
        {
            return Api.GetBusinessSummaryLastUpdate(symbol);
        }
        
        public string GetWebSite(string symbol)
        {
            return Api.GetWebSite(symbol);
        }
        public string GetDomicile(string symbol)
        {
            return Api.GetDomicile(symbol);
        }
        public double? GetFundamentals(string symbol, string field)
        {
            return Api.GetFundamentals(symbol, field);
        }

        public DateTime? GetFundamentalsDate(string symbol, string field)
        {
            return Api.GetFundamentalsDate(symbol, field);
        }

        public int GetAssetid(string symbol)
        {
            return Api.GetAssetid(symbol);
        }

        /// <summary>
        /// Both strings are parsed case-insensitively into their enums. If either does not name a
        /// member, the method returns an empty string without calling Api.
        /// </summary>
        public string GetClassification(string symbol, string scheme, string classificationResultType)
        {
            ClassificationScheme classificationScheme;
            ClassificationResult classificationResult;

            if (!Enum.TryParse(scheme, true, out classificationScheme)) return "";
            if (!Enum.TryParse(classificationResultType, true, out classificationResult)) return "";
            return Api.GetClassification(symbol, classificationScheme, classificationResult);
        }

        /// <summary>
        /// Uses the same parsing and empty-string result as GetClassification, then also passes the
        /// level through.
        /// </summary>
        public string GetClassificationAtLevel(string symbol, string scheme, string classificationResultType, int level)
        {
            ClassificationScheme classificationScheme;
            ClassificationResult classificationResult;

            if (!Enum.TryParse(scheme, true, out classificationScheme)) return "";
            if (!Enum.TryParse(classificationResultType, true, out classificationResult)) return "";
            return Api.GetClassificationAtLevel(symbol, classificationScheme, classificationResult, level);
        }

        /// <summary>
        /// Forwards the arguments in the same order to Api.GetCorrespondingIndustryIndex.
        /// </summary>
        public string GetCurrentIndustryIndexSymbol(string symbol, string indexfamily, int level, string indextype)
        {
            return Api.GetCorrespondingIndustryIndex(symbol, indexfamily, level, indextype);
        }

        /// <summary>
        /// Builds the cache path and creates the EllaRelIndicators subfolder if needed. Both
        /// GetIndicatorCacheLastUpdate and the read and write methods depend on this path being
        /// identical for the same symbol and type.
        /// </summary>
        private string GetIndicatorFileName(SymbolFreq symbol, string indicatortype)
        {
            string path = Path.Combine(_cacheDataDirectory, @"EllaRelIndicators");

            // create this directory if its not already existing
            // (Path.Combine() only creates the filepath, it doesn't create the actual directory)
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            // Every character that is invalid in a file name is replaced with '_'. For example, a
            // '/' in the unique id becomes '_'.
            string filename = symbol.ToUniqueId();
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                filename = filename.Replace(c, '_');
            }

            // For an id X and the type "dividend", this gives X.EllaRel.dividend.dat inside the
            // subfolder.
            return Path.Combine(path, filename + ".EllaRel." + indicatortype + ".dat");
        }

        /// <summary>
        /// Returns the cache file's last write time in local time, or DateTime.MinValue when the
        /// file does not exist. The Get methods compare this value against the source update times.
        /// </summary>
        private DateTime GetIndicatorCacheLastUpdate(SymbolFreq symbol, string indicatortype)
        {
            DateTime lastUpdate = DateTime.MinValue;

            string filename = GetIndicatorFileName(symbol, indicatortype);

            if (File.Exists(filename))
            {
                FileInfo fileinfo = new FileInfo(filename);
                lastUpdate = File.GetLastWriteTime(filename);
            }

            return lastUpdate;
        }
    }
}
