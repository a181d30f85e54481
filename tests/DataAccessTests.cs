using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EllaRel.DataAccess;
using EllaRel.WatchListLibrary;
using Xunit;
using static Alvolix.Tests.DataAccessFixture;

namespace Alvolix.Tests
{
    // The data-access library's Api on the fixture database (DataAccessFixture). Run with
    // MONO_IOMAP=all: the library joins paths with backslashes.
    public class DataAccessTests : IClassFixture<DataAccessFixture>
    {
        static readonly DateTime Jan2 = new DateTime(2024, 1, 2), Feb29 = new DateTime(2024, 2, 29);
        readonly DataAccessFixture fx;

        public DataAccessTests(DataAccessFixture fx) { this.fx = fx; }

        static List<RecOHLC> Daily(PaddingType pad, AdjustmentType adj, DateTime from, DateTime to, int limit = -1)
        {
            Assert.Equal(OperationResult.Success, Api.GetData(Aaa, out List<RecOHLC> bars, from, to, pad, adj, limit));
            return bars;
        }

        // Jobs

        [Fact]
        public void OpensTheFolderNamedInTheRegistry()
        {
            Assert.Equal(fx.Dir, Api.DatabasePath);
            Assert.True(Api.DatabasesOpenedOK);
            Assert.True(Api.DBAvailable(Database.us));
            Assert.False(Api.DBAvailable(Database.au));
        }

        [Fact]
        public void ListsDatabasesAndSymbols()
        {
            Assert.Equal(Database.us, Api.GetDatabaseFromName("us"));
            Assert.Equal(Database.Invalid, Api.GetDatabaseFromName("nope"));
            Dictionary<int, string> symbols = Api.GetAssetidSymbolList();
            Assert.Equal("AAA", symbols[Aaa]);
            Assert.Equal("BBB", symbols[Bbb]);
            Assert.Equal(new[] { Aaa, Bbb }, Api.GetAssetList(Database.us).Select(a => a.AssetID).OrderBy(i => i));
        }

        [Fact]
        public void GetsDailyBarsInARange()
        {
            List<RecOHLC> bars = Daily(PaddingType.None, AdjustmentType.None, new DateTime(2024, 2, 5), new DateTime(2024, 2, 9));
            Assert.Equal(5, bars.Count);
            Assert.Equal(CloseOn(new DateTime(2024, 2, 9)), bars[4].Close);
            Assert.Equal(1000f, bars[4].Volume);
        }

        [Fact]
        public void GetsWeeklyAndMonthlyBars()
        {
            Assert.Equal(OperationResult.Success, Api.GetDataM(Aaa, out List<RecOHLC> months, Jan2, Feb29, PaddingType.None, AdjustmentType.None));
            Assert.Equal(new[] { 1, 2 }, months.Select(m => m.Date.Month));
            Assert.Equal(CloseOn(new DateTime(2024, 1, 31)), months[0].Close);
            Assert.Equal(CloseOn(Jan2) - 0.1f, months[0].Open);
            Assert.Equal(CloseOn(new DateTime(2024, 1, 31)) + 0.2f, months[0].High);
            Assert.Equal(CloseOn(Jan2) - 0.3f, months[0].Low);
            Assert.Equal(Daily(PaddingType.None, AdjustmentType.None, Jan2, new DateTime(2024, 1, 31)).Sum(b => b.Aux1.Value), months[0].Aux1.Value, 0);  // each day once

            Assert.Equal(OperationResult.Success, Api.GetDataW(Aaa, out List<RecOHLC> weeks, Jan2, Feb29, PaddingType.None, AdjustmentType.None));
            Assert.Equal(8, weeks.Count);  // the week of 26 Feb, without its Friday, is still open
            RecOHLC gapWeek = weeks.Single(w => w.Date >= new DateTime(2024, 1, 22) && w.Date <= new DateTime(2024, 1, 26));
            Assert.Equal(2000f, gapWeek.Volume);
            Assert.Equal(CloseOn(new DateTime(2024, 1, 26)), gapWeek.Close);
        }

        [Fact]
        public void GetsAnIndicatorSeries()
        {
            Assert.Equal(OperationResult.Success, Api.GetUnadjustedCloseTimeSeries(Aaa, out List<RecIndicator> closes, Jan2, Feb29));
            Assert.Equal(39, closes.Count);
            Assert.Equal(CloseOn(Jan2), closes[0].value.Value, 3);  // unadjusted although the split follows
        }

        [Fact]
        public void GetsUnadjustedAndAggregatedDividends()
        {
            Assert.Equal(OperationResult.Success, Api.GetUnadjustedDividendList(Aaa, out List<DividendInfo> divs, Jan2, Feb29));
            DividendInfo d = Assert.Single(divs);
            Assert.Equal(new DateTime(2024, 2, 15), d.ExDate);
            Assert.Equal(0.25, d.DivAmount);
            Assert.Equal(OperationResult.Success, Api.GetAggregatedUnadjustedDividendList(Aaa, out List<AggregatedDividendInfo> aggregated));
            Assert.Equal(0.25, Assert.Single(aggregated).DivAmount);

            // An old Sqlite layout (no Cobra price files) keeps its dividends in price_<db>.ngdb.
            string dir = Path.Combine(Path.GetTempPath(), "sqlite-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir);
            foreach (string f in new[] { "core.ngdb", "core_au.ngdb", "au.databaseinfo.cobra" })
                File.WriteAllBytes(dir + f, new byte[0]);
            using (var con = new Nis.Data.NisDBConnection("Data Source=" + dir + "price_au.ngdb;version=3"))
            {
                con.Open();
                foreach (string sql in new[] { "CREATE TABLE dividendtype(divtypeid INTEGER, specialdistribution INTEGER)", "INSERT INTO dividendtype VALUES (1, 0)",
                    "CREATE TABLE dividend(assetid INTEGER, exdate REAL, divamt REAL, frankedpct REAL, divtypeid INTEGER, recordstatus INTEGER)",
                    "INSERT INTO dividend VALUES (7, 45337, 0.3, 100, 1, 1)", "INSERT INTO dividend VALUES (7, 45337, 0.1, 0, 1, 1)" })
                    new Nis.Data.NisDBCommand(sql, con).ExecuteNonQuery();
            }
            DBBase au = new DBBase(dir, Database.au);
            Assert.Equal(OperationResult.Success, au.GetAggregatedDividendInfo(7, out List<AggregatedDividendInfo> old));
            au.Close();
            Assert.Equal(new[] { 0.4, 75.0 }, new[] { Math.Round(Assert.Single(old).DivAmount.Value, 6), old[0].FrankedPct.Value });
        }

        [Fact]
        public void GetsAssetMetadata()
        {
            Assert.Equal("Alpha Corp", Api.GetSecurityName(Aaa));
            Assert.Equal(Aaa, Api.GetAssetid("AAA"));
            Assert.Equal(OperationResult.Success, Api.GetExchangeName(Aaa, out string exchange));
            Assert.Equal("NYSE", exchange);
            var (r, dilutions) = Api.GetDilutionInfo("AAA");
            Assert.Equal(OperationResult.Success, r);
            Assert.Equal("Share split", Assert.Single(dilutions).Reason);
        }

        [Fact]
        public void SavesAndLoadsAWatchList()
        {
            Watchlist wl = new Watchlist("Mine", true);
            wl.AssetIdList.Add(Aaa);
            wl.AssetIdList.Add(Bbb);
            Assert.True(wl.Save());
            Assert.True(File.Exists(Path.Combine(fx.Dir, "Configuration/Watchlists/Mine.wls")));

            Assert.Equal(OperationResult.Success, Api.GetWatchlist("Mine", out Watchlist back));
            Assert.Equal(new[] { Aaa, Bbb }, back.AssetIdList.OrderBy(i => i));
            Assert.Equal(WatchListType.Static, back.WatchListType);
            Assert.Contains("Mine", Api.GetAllWatchlists(out List<Watchlist> all) == OperationResult.Success ? all.Select(w => w.Name) : null);

            // A list file outside the library folder is read from where it is.
            Assert.True(wl.Save(Path.Combine(fx.Dir, "Elsewhere.wls")));
            Assert.Equal(new[] { Aaa, Bbb }, new Watchlist(Path.Combine(fx.Dir, "Elsewhere.wls")).AssetIdList.OrderBy(i => i));
        }

        [Fact]
        public void FundamentalsAreRefusedWithoutThePrivilege()
        {
            Assert.Equal(0u, Api.LastUpdate);  // nothing writes plastupdate
            DBBase us = Api.GetDBBaseFor(Database.us);
            Assert.Null(us.GetFundamentalsData(Aaa, "pe"));
            Assert.Null(us.GetFundamentalsDate(Aaa, "pe"));
        }

        [Fact]
        public void IndexMembershipIsRefusedAndReadFromJustBehindTheCheck()
        {
            DBBase us = Api.GetDBBaseFor(Database.us);
            var days = new List<RecIndicator> { new RecIndicator(new DateTime(2024, 1, 9), 9), new RecIndicator(new DateTime(2024, 1, 10), 9) };
            Assert.Equal(OperationResult.AccessDenied, us.GetIndexConstituentTimeSeries(Aaa, "$SPX", ref days));
            Assert.Equal(OperationResult.AccessDenied, us.GetWLExecutableRange(Aaa, "S&P 500").Item1);

            us.processCobraICHTable(Aaa, Spx, ref days);
            Assert.Equal(new double?[] { 0, 1 }, days.Select(d => d.value));
        }

        // Rules

        [Fact]
        public void DateEncodingKeepsOrderAndTheStatusInTheLowSixBits()
        {
            var a = new CobraDateTimeRecordstatus(new DateTime(2024, 1, 2), 63);
            var b = new CobraDateTimeRecordstatus(new DateTime(2024, 1, 3), 1);
            Assert.True(a.raw < b.raw && a < b);
            Assert.Equal(63, a.RecordStatus);
            Assert.Equal(new DateTime(2024, 1, 2), a.DateTime);
            Assert.Equal(a, new CobraDateTimeRecordstatus(new DateTime(2024, 1, 2)));  // status ignored
            Assert.Equal(a.raw >> 6 << 6, new CobraDateTimeRecordstatus("20240102").raw);
            Assert.Equal(0ul, new CobraDateTimeRecordstatus(DateTime.MinValue).raw);
            Assert.Equal(DateTime.MaxValue, new CobraDateTimeRecordstatus(ulong.MaxValue).DateTime);
        }

        [Fact]
        public void PaddingFillsOnlyWhatItsSettingAllows()
        {
            DateTime from = new DateTime(2024, 1, 12), to = new DateTime(2024, 1, 26);
            Func<PaddingType, DateTime[]> dates = p => Daily(p, AdjustmentType.None, from, to).Select(b => b.Date).ToArray();
            DateTime[] none = dates(PaddingType.None), market = dates(PaddingType.AllMarketDays);
            DateTime[] week = dates(PaddingType.AllWeekDays), calendar = dates(PaddingType.AllCalendarDays);
            Assert.DoesNotContain(Holiday, none);
            Assert.Equal(7, none.Length);
            Assert.Equal(none.Concat(new[] { Holiday }).OrderBy(d => d), market);
            Assert.Equal(11, week.Length);  // 12 Jan to 26 Jan, weekdays only
            Assert.Equal(15, calendar.Length);
            RecOHLC filled = Daily(PaddingType.AllWeekDays, AdjustmentType.None, from, to).Single(b => b.Date == new DateTime(2024, 1, 23));
            Assert.Equal(CloseOn(new DateTime(2024, 1, 19)), filled.Close);
            Assert.Equal(0f, filled.Volume);
        }

        [Fact]
        public void AdjustmentAppliesTheSplitBeforeItsExDateOnly()
        {
            DateTime jan31 = new DateTime(2024, 1, 31);
            RecOHLC raw = Daily(PaddingType.None, AdjustmentType.None, jan31, Split)[0];
            foreach (AdjustmentType adj in new[] { AdjustmentType.Capital, AdjustmentType.CapitalSpecial, AdjustmentType.TotalReturn })
            {
                List<RecOHLC> bars = Daily(PaddingType.None, adj, jan31, Split);
                Assert.Equal(raw.Close * 0.5f, bars[0].Close);
                Assert.Equal(2000f, bars[0].Volume);
                Assert.Equal(CloseOn(Split), bars[1].Close);
            }
        }

        [Fact]
        public void LimitKeepsTheLatestBars()
        {
            List<RecOHLC> bars = Daily(PaddingType.None, AdjustmentType.None, Jan2, Feb29, 3);
            Assert.Equal(new[] { 27, 28, 29 }, bars.Select(b => b.Date.Day));
        }

        [Fact]
        public void ReadersWaitForAWriterAndReleaseTheLockFile()
        {
            Daily(PaddingType.None, AdjustmentType.None, Jan2, Jan2);
            string lockFile = fx.Dir + "us.lock";
            using (FileStream f = new FileStream(lockFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite)) { f.Position = 2; f.WriteByte(1); }
            Task writer = Task.Delay(400).ContinueWith(_ =>
            {
                using (FileStream f = new FileStream(lockFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite)) { f.Position = 2; f.WriteByte(0); }
            });
            Stopwatch sw = Stopwatch.StartNew();
            Assert.Single(Daily(PaddingType.None, AdjustmentType.None, Jan2, Jan2));
            Assert.True(sw.ElapsedMilliseconds >= 350);
            writer.Wait();
            Assert.Equal(0, File.ReadAllBytes(lockFile)[0]);  // no reader left counted
        }

        [Fact]
        public void AFailedReadAndAReleaseOnANewLockFileLeaveNoReaderCounted()
        {
            string data = fx.Dir + "us.price.data.cobra";
            string lockFile = fx.Dir + "us.lock";
            File.Move(data, data + ".away");
            try { Assert.ThrowsAny<Exception>(() => Daily(PaddingType.None, AdjustmentType.None, Jan2, Jan2)); }
            finally { File.Move(data + ".away", data); }
            Assert.Equal(0, File.ReadAllBytes(lockFile)[0]);
            File.Delete(lockFile);
            Api.GetDBBaseFor(Database.us).releaseLock();
            Assert.Equal(0, File.ReadAllBytes(lockFile)[0]);
            Assert.Single(Daily(PaddingType.None, AdjustmentType.None, Jan2, Jan2));
        }
    }
}
