/*
 * Serves RightEdge bar data from the Alvolix database. Each symbol request gets a new
 * EllaRelAccessor, and all accessors share one BinaryDataStore rooted in the RightEdge data store
 * folder, which serves as a file cache. The type initializer attaches the assembly resolver, seeds
 * a settings-change timestamp in the registry when none exists, and applies any price adjustment
 * and date padding switches found on the command line. Accessors report back through the public
 * counters and stopwatch, and the finalizer turns these into a summary in a daily log file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using AssemblyResolver;
using Alvolix;
using Alvolix.Utils;
using EllaRel.DataAccess;
using RightEdge.Common;
using RightEdge.DataStorage;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// Interface to the Alvolix Database.
    /// </summary>
    [DisplayName("EllaRel Store")]
    [Description("Retrieves bar data and symbol information from the Alvolix Database.")]
    [PluginEditorAttribute(typeof(RightEdgeServiceSetupDialog))]
    public partial class EllaRelStore : IDataStore, ISystemResultPlugin, IDisposable
    {
        static EllaRelStore()
        {
            // Attaches the shared static resolver. The watchlist plugin attaches it too, but the
            // remove-then-add registration leaves one subscription.
            StaticPluginAssemblyResolver.HandleUnresovledAssemblies();

            string LastSettings = "";
            LastSettings = (string)NduRegFuncs.ReadNduTradApps("RightEdgeLastSettingsChange", LastSettings);
            // The current time is written only when the entry reads back empty, stored as an OLE
            // Automation date number; an existing value is left unchanged.
            if (LastSettings == "")
            {
                NduRegFuncs.WriteNduTradApps("RightEdgeLastSettingsChange", DateTime.Now.ToOADate());
            }

            // Arguments must match these strings exactly, including case, and any other argument
            // is ignored. Each match stores its setting under the RightEdge application name, in
            // argument order.
            var args = Environment.GetCommandLineArgs();
            foreach(var arg in args)
            {
                switch (arg)
                {
                    case "/AlvolixPriceAdjustment:None":
                        EllaRel.DataAccess.Api.StorePriceAdjustmentSetting("RightEdge", AdjustmentType.None);
                        break;
                    case "/AlvolixPriceAdjustment:Capital":
                        EllaRel.DataAccess.Api.StorePriceAdjustmentSetting("RightEdge", AdjustmentType.Capital);
                        break;
                    case "/AlvolixPriceAdjustment:CapitalSpecial":
                        EllaRel.DataAccess.Api.StorePriceAdjustmentSetting("RightEdge", AdjustmentType.CapitalSpecial);
                        break;
                    case "/AlvolixPriceAdjustment:TotalReturn":
                        EllaRel.DataAccess.Api.StorePriceAdjustmentSetting("RightEdge", AdjustmentType.TotalReturn);
                        break;
                    case "/AlvolixDatePadding:None":
                        EllaRel.DataAccess.Api.StorePaddingSetting("RightEdge", PaddingType.None);
                        break;
                    case "/AlvolixDatePadding:AllMarketDays":
                        EllaRel.DataAccess.Api.StorePaddingSetting("RightEdge", PaddingType.AllMarketDays);
                        break;
                    case "/AlvolixDatePadding:AllWeekDays":
                        EllaRel.DataAccess.Api.StorePaddingSetting("RightEdge", PaddingType.AllWeekDays);
                        break;
                    case "/AlvolixDatePadding:AllCalendarDays":
                        EllaRel.DataAccess.Api.StorePaddingSetting("RightEdge", PaddingType.AllCalendarDays);
                        break;
                }
            }
        }

        /// <summary>
        /// XmlIgnore keeps the marked public members out of XmlSerializer output; XmlSerializer
        /// skips the private ones regardless.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private string logpath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"NDU\alvolix");

        /// <summary>
        /// Gets or sets the folder where intermediary data is stored.
        /// </summary>
        /// <value>The data cache directory.</value>
        [System.Xml.Serialization.XmlIgnore]
        public string DataCacheDirectory
        {
            get
            {
                return dataCacheFolder;
            }
            // Changing this after construction does not move the BinaryDataStore, whose
            // DataDirectory was set once in the constructor.
            set
            {
                dataCacheFolder = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        private string dataCacheFolder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"Yye Software\RightEdge\2010.1.0.0\Data Store");

        /// <summary>
        /// Incremented by accessors on each Load and on each data refresh respectively, and read by
        /// the finalizer's summary.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public long symbolsread;
        [System.Xml.Serialization.XmlIgnore]
        public long symbolsPopulatedFromAlvolix;
        /// <summary>
        /// Accessors start and stop it around each data fetch, so it accumulates the total fetch
        /// time across all symbols.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Diagnostics.Stopwatch LoadStopwatch;
        [System.Xml.Serialization.XmlIgnore]
        private BinaryDataStore bds;

        public EllaRelStore()
        {
            AppendToRightEdgeLog("Data Store Instantiated");

            // Use the RightEdge.DataStorage BinaryDataStore which also caches bardata
            this.bds = new BinaryDataStore();
            this.bds.DataDirectory = this.dataCacheFolder;
            AppendToRightEdgeLog("Data Store Instantiation Complete");

            this.LoadStopwatch = new System.Diagnostics.Stopwatch();

            EllaRel.DataAccess.Api.StoreAppFolder("rightedge");
        }

        /// <summary>
        /// Gets the price (bar) storage for the Symbol and Frequency requested
        /// </summary>
        /// <param name="sym"></param>
        /// <returns></returns>
        public IDataAccessor<BarData> GetBarStorage(SymbolFreq sym)
        {
            // Each request gets a fresh accessor, whose constructor may refresh this symbol's
            // cache file from Alvolix before returning. Passing this lets the accessor update the
            // counters and stopwatch above.
            return new EllaRelAccessor(sym, this.dataCacheFolder, ref bds, this);
        }

        /// <summary>
        /// Gets the tick data for a specific symbol.
        /// </summary>
        /// <param name="sym">The Symbol.</param>
        /// <returns>The tick data for the symbol.</returns>
        public IDataAccessor<TickData> GetTickStorage(Symbol sym)
        {
            // Tick data comes straight from the binary store with no Alvolix lookup; the
            // SymbolFreq overload below returns null.
            return this.bds.GetTickStorage(sym);

        }

        public IDataAccessor<TickData> GetTickStorage(SymbolFreq sym)
        {
            return null;
        }

        /// <summary>
        /// Flushes all storage.
        /// </summary>
        public void FlushAll()
        {
        }

        private void AppendToRightEdgeLog(string line)
        {
            if (logpath != null)
            {
                // The file name carries the current day as yyyyMMdd, so each day starts a new log
                // file. Each line records the time, thread id, process id and process name.
                string filename =Path.Combine(logpath, "RightEdge."+DateTime.Now.ToString("yyyyMMdd") + ".txt");
                string linetowrite = DateTime.Now.ToString("yyyyMMdd hh:mm:ss ") + line + " ThreadID: " + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString() + " Processid: " + System.Diagnostics.Process.GetCurrentProcess().Id.ToString() + " Process: " + System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                NgUtils.LogToFileWithLocking(filename, linetowrite);
            }
        }

        public void Dispose()
        {
        }

        ~EllaRelStore()
        {
            // Raise some simple performance
            double ms=0;
            // The guard prevents a division by zero when nothing was fetched or the stopwatch
            // never advanced.
            if (symbolsPopulatedFromAlvolix > 0  && LoadStopwatch.ElapsedMilliseconds>0)
            {
                // Both operands are long, so the division truncates before conversion to double: 7
                // symbols in 3000 ms gives 1000*7/3000 = 2, not 2.33.
                ms = 1000 * symbolsPopulatedFromAlvolix / LoadStopwatch.ElapsedMilliseconds;
            }
            AppendToRightEdgeLog("DataStore accessor called " + symbolsread.ToString() + " times");
            AppendToRightEdgeLog("DataStore retrieved " + symbolsPopulatedFromAlvolix.ToString() + " symbols from Alvolix DataStore.  Speed: "+ms.ToString()+" symbols/sec");
        }

    }
}
