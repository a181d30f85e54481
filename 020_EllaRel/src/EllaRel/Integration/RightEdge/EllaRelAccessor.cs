using System;
using System.Collections.Generic;
using System.IO;
using RightEdge.Common;
using System.Threading;
using RightEdge.DataStorage;
using EllaRel.DataAccess;
using Alvolix;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// Serves daily bars for one symbol from a per-symbol file in the binary store, and rebuilds
    /// that file from the vendor database when it is stale.
    /// </summary>
    public class EllaRelAccessor : IDataAccessor<BarData>, IDisposable
    {
        private SymbolFreq _sym;
        public SymbolFreq SymbolFreq { get { return _sym; } set { _sym = value; } }

        private string currentSym;
        public FinalSystemResults.ShowChartDelegate ChartDelegate;
        private string _dataCacheDirectory;
        private BinaryDataStore _bds;
        private EllaRelStore _nds;

        public EllaRelAccessor(SymbolFreq s, string cacheDataDirectory, ref BinaryDataStore bds, EllaRelStore nds)
        {
            _sym = s;
            currentSym = s.Symbol.Name;
            // 1440 minutes is one day. Whatever frequency was requested, the cache file name and
            // loads always use daily bars.
            _sym.Frequency = 1440;

            // This folder must be the one bds writes to, because GetFinalFileName is used to find
            // and rename the files that SaveBars creates.
            this._dataCacheDirectory = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"Yye Software\RightEdge\2010.1.0.0\Data Store");

            if (!System.IO.Directory.Exists(this._dataCacheDirectory))
            {
                System.IO.Directory.CreateDirectory(this._dataCacheDirectory);
            }

            this._bds = bds;
            this._nds = nds;

            // MinValue means there is no usable cache file, which forces a rebuild.
            DateTime myLastUpdate = GetCacheLastUpdate(this._sym);

            // Refresh first so that LastChangeOfPaddingAndAdjustmentSettings reflects the current
            // settings before it is compared.
            EllaRel.DataAccess.Api.RefreshPadAndAdjSettings("RightEdge");
            // The vendor name drops every "/", so "EUR/USD" is looked up as "EURUSD".
            DateTime AlvolixLastPriceUpdate = EllaRel.DataAccess.Api.GetLastPriceUpdateTime(currentSym.Replace("/", ""));
            // Rebuild when there is no cache, when vendor prices are newer than the file's write
            // time, or when padding or adjustment settings changed after it.
            if (myLastUpdate == DateTime.MinValue || AlvolixLastPriceUpdate > myLastUpdate || EllaRel.DataAccess.Api.LastChangeOfPaddingAndAdjustmentSettings > myLastUpdate)
            {
                this.LoadNDUDataIntoBDS(_sym);
            }
        }

        /// <summary>
        /// Returns a list of Bars between the two dates inclusively.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="maxItems"></param>
        /// <param name="loadFromEnd"></param>
        /// <returns></returns>
        public List<BarData> Load(DateTime start, DateTime end, Int64 maxItems, bool loadFromEnd)
        {
            // The cache check is repeated on every load, so a long-lived accessor still picks up
            // later vendor updates.
            _nds.symbolsread++;
            // Check if we have already stored data from EllaRel App inside our cache folder.  If not, do so now.
            DateTime lastUpdate = GetCacheLastUpdate(this._sym);
            EllaRel.DataAccess.Api.RefreshPadAndAdjSettings("RightEdge");
            DateTime AlvolixLastPriceUpdate = EllaRel.DataAccess.Api.GetLastPriceUpdateTime(_sym.Symbol.Name.Replace("/", ""));
            if (lastUpdate == DateTime.MinValue || AlvolixLastPriceUpdate > lastUpdate || EllaRel.DataAccess.Api.LastChangeOfPaddingAndAdjustmentSettings > lastUpdate)
            {
                this.LoadNDUDataIntoBDS(_sym);
            }

            // We have added a retry mechanisim with wait with the hope that it will help us get around frequent exceptions that we have observed
            List<BarData> vBars = new List<BarData>();
            // Up to 50 attempts, with 100 ms between failures. That is about 4.9 s of waiting
            // before giving up.
            const int numRetries = 50;
            int num_errors = 0;
            bool success = false;
            while (num_errors < numRetries && !success)
            {
                try
                {
                    num_errors++;
                    vBars = DataStorageUtil.LoadBars(_bds, _sym, start, end, maxItems, loadFromEnd);
                    success = true;
}
                catch (Exception )
                {
                    Thread.Sleep(100);
                }
            }
            if (num_errors == numRetries)
            {
                throw new Exception("Problem in RightEdge Binary Data store - tried calling LoadBars on " + _sym.Symbol.ToString() + " " + numRetries.ToString() + " times but it kept excepting out...");
            }
            return vBars;
        }

        /// <summary>
        /// Returns just a single bar, the one that has the specified date.
        /// </summary>
        /// <param name="bardate"></param>
        /// <returns></returns>
        public BarData GetBar(DateTime bardate)
        {
            // There is no need to get this from alvolix, the .Load() method does this for us first if need be.
            BarData foundBar = null;
            // Start and end are the same date, with at most one item: this gives the bar for
            // bardate, or null when the store holds none.
            List<BarData> vBars = Load(bardate, bardate, 1, false);
            if (vBars.Count == 0)
            {
                return foundBar;
            }
            else
            {
                return vBars[0];
            }

        }

        /// <summary>
        /// This is the main bit where we request the latest data from the NDU Data App
        /// and save it to our own cache folder so that we are not constantly polling the Data App 
        /// </summary>
        /// <param name="sym"></param>
        private void LoadNDUDataIntoBDS(SymbolFreq sym)
        {
            var symname = sym.Symbol.Name;
            // Only a 7-character forex name with "/" at index 3, such as "EUR/USD", loses the
            // slash here. Other names go to GetData unchanged.
            if (sym.Symbol.AssetClass == AssetClass.Forex && symname.Length == 7 && symname.Substring(3, 1) == "/")
            {
                symname = symname.Replace("/", "");
            }

            // Open interest is copied only for futures and options. Other bars keep the BarData
            // default.
            bool processOpenInt = (_sym.Symbol.AssetClass == AssetClass.Future || _sym.Symbol.AssetClass == AssetClass.Option);

            EllaRel.DataAccess.Api.RefreshPadAndAdjSettings("RightEdge");
            PaddingType padto = EllaRel.DataAccess.Api.PaddingSetting;
            AdjustmentType adj = EllaRel.DataAccess.Api.StockPriceVolumeAdjustmentSetting;
            // The symbol count and stopwatch cover only the vendor GetData call. The stopwatch
            // accumulates across all rebuilds.
            _nds.symbolsPopulatedFromAlvolix++;
            _nds.LoadStopwatch.Start();
            List<RecOHLC> vOHLCList = new List<RecOHLC>();
            EllaRel.DataAccess.Api.GetData(symname, out vOHLCList, padto, adj);
            _nds.LoadStopwatch.Stop();
            List<BarData> vBars = new List<BarData>(vOHLCList.Count);

            foreach (RecOHLC rec in vOHLCList)
            {
                vBars.Add(convertNduBarToRightEdge(rec, processOpenInt));
            }

            //Write the data out to the binary dB
            //This is complicated because we use a temp file, and then rename it afterwards.  This allows us to suport mulitple instances of RightEdge writing to the same symbol
            //without exceptions.  Without the gymnastics here, the multiple instances would conflict and need to fight for control of the filename
            SymbolFreq tempSymbol = new SymbolFreq(new Symbol(sym.Symbol.Name + "!!.temp." + System.Diagnostics.Process.GetCurrentProcess().Id.ToString() + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString(), sym.Symbol.Exchange), sym.Frequency);
            string finalFileName = GetFinalFileName(sym);
            // With no vendor bars, the old file is removed so that GetCacheLastUpdate returns
            // MinValue and the next access tries again. A failed delete is ignored and leaves the
            // old file in use.
            if (vBars.Count == 0)
            {
                //Empty file
                //But delete existing file as we have to recreate it with the data we have
                try
                {
                    File.Delete(finalFileName);
                }
                catch
                {
                }
                return;
            }

            // The temp name carries the process and thread IDs, so concurrent writers build
            // separate files and only the final rename contends.
            string tempFileName = GetFinalFileName(tempSymbol);
            //Delete intermediate file as we have to recreate it with the data we have
            if (File.Exists(tempFileName))
            {
                File.Delete(tempFileName);
            }
            DataStorageUtil.SaveBars(this._bds, tempSymbol, vBars);
            // Flushed so the temp file is complete on disk before it is moved into place.
            _bds.Flush();

            // Up to 15 attempts, 200 ms apart. File.Move fails if the target exists, so each
            // attempt deletes it first, and another process can recreate it in between.
            const int numRetries = 15;
            int num_errors = 0;
            bool success = false;
            while (num_errors < numRetries && !success)
            {
                try
                {
                    num_errors++;
                    if (File.Exists(finalFileName))
                    {
                        File.Delete(finalFileName);
                    }
                    File.Move(tempFileName, finalFileName);
                    success = true;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Could not delete + rename " + finalFileName + "- " + e.Message + " try " + num_errors.ToString() + " of " + numRetries.ToString());
                    Thread.Sleep(200);
                }
            }
            // Failure is only written to the console. The temp file stays, and readers see the old
            // final file or none.
            if (!success)
            {
                System.Console.WriteLine("Tried to delete " + finalFileName + " and rename " + tempFileName + " but after " + num_errors.ToString() + " attempts this was not possible.  Perhaps there are multiple RightEdge processes trying to write to the same filename?");
            }

        }

        /// <summary>
        /// Prices are rounded to 7 significant digits. Volume becomes ulong, and Aux2 becomes an
        /// int open interest.
        /// </summary>
        private BarData convertNduBarToRightEdge(DataAccess.RecOHLC rec, bool processOpenInt)
        {
            BarData bar = new BarData();
            bar.BarStartTime = rec.Date;
            bar.Open = SignificantDigits.Round(rec.Open.Value, 7);
            bar.High = SignificantDigits.Round(rec.High.Value, 7);
            bar.Low = SignificantDigits.Round(rec.Low.Value, 7);
            bar.Close = SignificantDigits.Round(rec.Close.Value, 7);
            bar.Volume = (ulong)rec.Volume;
            if (processOpenInt)
            {
                bar.OpenInterest = (int)rec.Aux2;
            }
            return bar;
        }

        /// <summary>
        /// Gets the number of bars between the two dates.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public Int64 GetCount(DateTime start, DateTime end)
        {
            // Check if we have already stored data from EllaRel App inside our cache folder.  If not, do so now.
            DateTime lastUpdate = GetCacheLastUpdate(this._sym);
            EllaRel.DataAccess.Api.RefreshPadAndAdjSettings("RightEdge");
            // When no cache file exists, lastUpdate is MinValue, so any later vendor time also
            // triggers a rebuild here.
            if (EllaRel.DataAccess.Api.GetLastPriceUpdateTime(currentSym.Replace("/", "")) > lastUpdate || EllaRel.DataAccess.Api.LastChangeOfPaddingAndAdjustmentSettings > lastUpdate)
            {
                this.LoadNDUDataIntoBDS(this._sym);
            }
            // We have added a retry mechanisim with waiting with the hope that it will help us get around frequent exceptions that we have observed
            long count = 0;
            // The same retry rule as Load: 50 attempts, 100 ms apart.
            const int numRetries = 50;
            int num_errors = 0;
            bool success = false;
            while (num_errors < numRetries && !success)
            {
                try
                {
                    num_errors++;
                    count = this._bds.GetBarStorage(this._sym).GetCount(start, end);
                    success = true;
}
                catch (Exception)
                {
                    Thread.Sleep(100);
                }
            }
            if (num_errors == numRetries)
            {
                throw new Exception("Problem in RightEdge Binary Data store - tried calling GetCount on " + _sym.Symbol.ToString() + " " + numRetries.ToString() + " times but it kept excepting out...");
            }
            return count;
        }

        /// <summary>
        /// Gets the date time of the bar at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="numSameDatePreceding"></param>
        /// <returns></returns>
        public DateTime GetDateTimeAtIndex(Int64 index, out Int64 numSameDatePreceding)
        {
            throw new NotImplementedException("GetDateTimeAtIndex() - Not Implemented");
        }

        /// <summary>
        /// This object is disposable.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Object does not save anything.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public Int64 Save(IList<BarData> items)
        {
            // Nothing is stored, but every item is reported as saved.
            return items.Count;
        }

        /// <summary>
        /// Deletes the bars between the specified dates.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public Int64 Delete(DateTime start, DateTime end)
        {
            // Nothing is deleted, and zero is always returned.
            return 0;
        }

        /// <summary>
        /// Returns MinValue when the file is missing, zero-length, or cannot be read. Otherwise
        /// returns the local last-write time, which is compared with the vendor update times.
        /// </summary>
        private DateTime GetCacheLastUpdate(SymbolFreq symbol)
        {
            DateTime lastUpdate = DateTime.MinValue;
            try
            {
                string finalFileName = GetFinalFileName(symbol);
                if (System.IO.File.Exists(finalFileName))
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(finalFileName);
                    if (fi.Length > 0)
                    {
                        lastUpdate = System.IO.File.GetLastWriteTime(finalFileName);
                    }
                }
            }
            catch
            {
            }
            return lastUpdate;
        }

        private string GetFinalFileName(SymbolFreq symbol)
        {
            return System.IO.Path.Combine(this._dataCacheDirectory, GetFileName(symbol));
        }

        /// <summary>
        /// The store's unique ID with each invalid file-name character replaced by '_', plus
        /// ".dat". For example, a "/" in the ID becomes "_".
        /// </summary>
        private string GetFileName(SymbolFreq symbol)
        {
            string fileName = symbol.ToUniqueId();
            char[] invalid = System.IO.Path.GetInvalidFileNameChars();

            foreach (char c in invalid)
            {
                fileName = fileName.Replace(c, '_');
            }

            fileName += ".dat";
            return fileName;
        }
    }
}
