using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EllaRel.DataAccess;
using EllaRel.Integration.RightEdge;
using EllaRel.WatchListLibrary;
using Nis.Data;
using RightEdge.Common;
using RightEdge.DataStorage;
using Xunit;
using static Alvolix.Tests.DataAccessFixture;

namespace Alvolix.Tests
{
    // The RightEdge data plug-in (EllaRel-RightEdge) on the fixture database, called as the RightEdge
    // stand-in's host would. Its bar cache lives under %APPDATA% (~/.config under Mono).
    public class RightEdgeTests : IClassFixture<DataAccessFixture>
    {
        readonly DataAccessFixture fx;
        static readonly SymbolFreq Aaa = new SymbolFreq(new Symbol("AAA"), 1440);

        public RightEdgeTests(DataAccessFixture fx)
        {
            this.fx = fx;
            // The store's log folder, which the updater makes (without it each log line waits out its retries).
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NDU", "alvolix"));
        }

        static List<BarData> Load(SymbolFreq sf)
        {
            using (IDataAccessor<BarData> bars = new EllaRelStore().GetBarStorage(sf))
                return bars.Load(DateTime.MinValue, DateTime.MaxValue, 0, false);
        }

        static string CacheFile(SymbolFreq sf) { return Path.Combine(new EllaRelStore().DataCacheDirectory, sf.ToUniqueId() + ".dat"); }

        [Fact]
        public void StoreServesTheLibrarysDailyBars()
        {
            foreach (var (pad, adj) in new[] { (PaddingType.AllWeekDays, AdjustmentType.Capital), (PaddingType.None, AdjustmentType.CapitalSpecial) })
            {
                Api.StorePaddingSetting("RightEdge", pad);
                Api.StorePriceAdjustmentSetting("RightEdge", adj);
                File.Delete(CacheFile(Aaa));
                Api.GetData("AAA", out List<RecOHLC> want, pad, adj);
                List<BarData> got = Load(Aaa);
                Assert.Equal(want.Select(r => r.Date), got.Select(b => b.BarStartTime));
                Assert.Equal(want.Select(r => SignificantDigits.Round(r.Close.Value, 7)), got.Select(b => b.Close));
            }
        }

        [Fact]
        public void CacheIsServedUntilPricesOrSettingsAreNewer()
        {
            SymbolFreq bbb = new SymbolFreq(new Symbol("BBB"), 1440);
            BinaryDataStore bds = new BinaryDataStore { DataDirectory = new EllaRelStore().DataCacheDirectory };
            List<BarData> marker = new List<BarData> { new BarData { BarStartTime = new DateTime(2030, 1, 1) } };
            Assert.Equal(5, Load(bbb).Count);

            DataStorageUtil.SaveBars(bds, bbb, marker);
            Assert.Equal(6, Load(bbb).Count);

            Api.LastChangeOfPaddingAndAdjustmentSettings = DateTime.Now.AddSeconds(1);
            Assert.Equal(5, Load(bbb).Count);

            DataStorageUtil.SaveBars(bds, bbb, marker);
            File.SetLastWriteTime(CacheFile(bbb), DateTime.Now.AddSeconds(1));
            File.SetLastWriteTime(fx.Dir + "us.price.data.cobra", DateTime.Now.AddSeconds(2));
            Assert.Equal(5, Load(bbb).Count);
        }

        // The symbol details (exchange, currency, expiry, ...) come from the asset table behind the
        // package mask (plastupdate), which nothing here writes: the columns it reads are added so the
        // query runs, and the details then keep their defaults.
        [Fact]
        public void SelectedSymbolsCarryTheirMetadata()
        {
            using (NisDBConnection con = new NisDBConnection("Data Source=" + fx.Dir + "core_us.ngdb;version=3"))
            {
                con.Open();
                foreach (string sql in new[] { "ALTER TABLE asset ADD COLUMN assetsubtype1id INTEGER", "ALTER TABLE asset ADD COLUMN currency TEXT",
                    "ALTER TABLE asset ADD COLUMN lastquoted REAL", "ALTER TABLE asset ADD COLUMN assetbasetypeid INTEGER DEFAULT 1",
                    "CREATE TABLE assetclassification(assetid INTEGER, classificationschemeid INTEGER, classificationid TEXT, recordstatus INTEGER)",
                    "CREATE TABLE classification(classificationschemeid INTEGER, classificationid TEXT, level INTEGER, classificationname TEXT)",
                    "CREATE TABLE issuerfuturesdetail(issuerid INTEGER, futuresmarketid INTEGER, recordstatus INTEGER)",
                    "CREATE TABLE futuresmarket(futuresmarketid INTEGER, ticksize REAL, lowesteverticksize REAL, initialmargin INTEGER, tickvalue REAL, recordstatus INTEGER)" })
                    new NisDBCommand(sql, con).ExecuteNonQuery();
            }
            Watchlist wl = new Watchlist("RightEdge", true);
            wl.AssetIdList.Add(DataAccessFixture.Aaa);
            wl.AssetIdList.Add(Bbb);
            Assert.True(wl.Save());
            File.Delete(CacheFile(Aaa));

            IWatchListControl selector = new WatchListPlugin().CreateWatchlistControl(null);
            selector.SelectItems(new[] { "RightEdge" });
            List<SymbolSetup> setups = selector.GetSelectedSymbols();

            Assert.Equal(new[] { "AAA", "BBB" }, setups.Select(s => s.Symbol.Name));
            SymbolSetup aaa = setups[0];
            Assert.Equal(("Alpha Corp", AssetClass.Stock, DateTime.MaxValue), (aaa.Symbol.SymbolInformation.CompanyName, aaa.Symbol.AssetClass, aaa.Symbol.ExpirationDate));
            Assert.Equal((1440, "Paper Broker"), (aaa.Frequency, aaa.BrokerService));
            Assert.True(File.Exists(CacheFile(new SymbolFreq(aaa.Symbol, 1440))));
        }

        [Fact]
        public void OriginalCloseSeriesIsTheUnadjustedClose()
        {
            List<BarData> bars = Load(Aaa);
            List<double> closes = new OriginalCloseTimeSeries().Calculate(Aaa, bars);
            Assert.Equal(bars.Select(b => (double)CloseOn(b.BarStartTime)), closes);
            Assert.NotEqual(bars[0].Close, closes[0]);  // before the 2-for-1 split the bars are adjusted
        }

        // The platform data helpers are asked for by plain name; the file in the vendor bin folder
        // carries the process's bitness ("64"/"32") and ".dll".
        [Fact]
        public void PlatformHelperAssembliesResolveFromTheBinFolder()
        {
            string bin = Path.Combine(Path.GetTempPath(), "ndu-bin-" + Guid.NewGuid().ToString("N"));
            string bits = Environment.Is64BitProcess ? "64" : "32";
            Directory.CreateDirectory(bin);
            File.Copy(typeof(Symbol).Assembly.Location, Path.Combine(bin, "alvolix.data.win" + bits + ".dll"));
            string old = AssemblyResolver.StaticPluginAssemblyResolver.NduBinPath;
            AssemblyResolver.StaticPluginAssemblyResolver.NduBinPath = bin;
            try
            {
                Assert.NotNull(AssemblyResolver.StaticPluginAssemblyResolver.OnResolveAssembly(null, new ResolveEventArgs("alvolix.data.win, Version=1.0.0.0")));
            }
            finally { AssemblyResolver.StaticPluginAssemblyResolver.NduBinPath = old; }

            // The per-instance resolver reads the nis key, which may exist without a BasePath.
            File.Copy(typeof(Symbol).Assembly.Location, Path.Combine(bin, "nis.data.4.win" + bits + ".dll"));
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Ndu\nis").Close();
            AssemblyResolver.PluginAssemblyResolver resolver = new AssemblyResolver.PluginAssemblyResolver(0);
            resolver.NduBinPath = bin;
            Assert.NotNull(resolver.OnResolveAssembly(null, new ResolveEventArgs("nis.data.4.win, Version=1.0.0.0")));
        }
    }
}
