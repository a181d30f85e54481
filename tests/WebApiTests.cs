using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using EllaRel.DataAccess;
using EllaRel.DataAccess.WebAPI;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Nis.Data;
using Xunit;
using static Alvolix.Tests.DataAccessFixture;

namespace Alvolix.Tests
{
    // The web API (024): the host and its filter, then the controllers' actions called from just
    // behind the filter on the data-access fixture database (AAA: Jan-Feb 2024, 2-for-1 split on
    // 1 Feb, so earlier prices are halved and volumes doubled).
    public class WebApiTests : IClassFixture<DataAccessFixture>
    {
        readonly DataAccessFixture fx;
        public WebApiTests(DataAccessFixture fx) { this.fx = fx; }

        static T Call<T>(T controller) where T : ControllerBase
        {
            controller.ControllerContext = new ControllerContext { HttpContext = new DefaultHttpContext() };
            return controller;
        }

        static string Text(IActionResult r) { return Encoding.ASCII.GetString(((FileContentResult)r).FileContents); }
        static object Value(IActionResult r) { return ((ObjectResult)r).Value; }
        static string Header(ControllerBase c, string name) { return c.Response.Headers[name].ToString(); }

        [Fact]
        public void HostOn127AnswersEveryRoute403WithoutSubscription()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            using (IWebHost host = EllaRel.DataAccess.WebAPI.Program.BuildWebHost(port))
            using (HttpClient client = new HttpClient())
            {
                host.Start();
                foreach (string route in new[] { "api/v1/status", "api/v1/prices/AAA?format=csv" })
                {
                    HttpResponseMessage r = client.GetAsync("http://127.0.0.1:" + port + "/" + route).Result;
                    Assert.Equal(HttpStatusCode.Forbidden, r.StatusCode);
                    Assert.Equal("No valid subscription", r.Content.ReadAsStringAsync().Result);
                }
            }
        }

        [Fact]
        public void FilterRefusesACallerNotOnThisMachine()
        {
            DefaultHttpContext http = new DefaultHttpContext();
            http.Connection.RemoteIpAddress = IPAddress.Parse("192.0.2.7");
            ActionExecutingContext ctx = new ActionExecutingContext(new ActionContext(http, new RouteData(), new ActionDescriptor()),
                new List<IFilterMetadata>(), new Dictionary<string, object>(), null);
            new RestrictToLocalhostAndCheckForValidSubscriptionAttribute().OnActionExecuting(ctx);
            Assert.Equal(403, ((ContentResult)ctx.Result).StatusCode);
            Assert.Equal("Can Only Access from localhost or 127.0.0.1", ((ContentResult)ctx.Result).Content);
        }

        [Fact]
        public void PricesInEachFormatAndInterval()
        {
            Pricing p = Call(new Pricing());
            Assert.Equal("Date,Open,High,Low,Close,Volume,Turnover,Unadjusted Close,Dividend\n20240102,5.2,5.35,5.1,5.25,2000,10500,10.5,0\n",
                Text(p.Prices("AAA", "csv", "2024-01-02", "2024-01-02")));
            Assert.Equal("S8,f4,f4,f4,f4,f4,f4,f4,f4", Header(p, "X-EllaRel-Field-Formats"));
            p = Call(new Pricing());
            Assert.Equal("Date,Close\n20240102,5.25\n", Text(p.Prices("AAA", "csv", "2024-01-02", "2024-01-02", fields: "Date,Close")));
            Assert.Equal("Date,Close", Header(p, "X-EllaRel-Field-Names"));
            Assert.StartsWith("Date,Open,High,Low,Close,Volume,", Text(Call(new Pricing()).Prices("AAA", "csv", "2024-01-02", "2024-01-02", fields: null)));  // "fields=" binds as null

            p = Call(new Pricing());
            byte[] raw = ((FileContentResult)p.Prices("AAA", "raw", "2024-01-02", "2024-01-03")).FileContents;
            Assert.Equal(2 * (8 + 8 * 4), raw.Length);
            Assert.Equal(new DateTime(2024, 1, 3).ToOADate(), BitConverter.ToDouble(raw, 40));
            Assert.Equal(5.5f, BitConverter.ToSingle(raw, 40 + 8 + 12));
            Assert.Equal("2", Header(p, "X-EllaRel-Record-Count"));

            string[] months = Text(Call(new Pricing()).Prices("AAA", "csv", interval: "M")).Split('\n');
            Assert.Equal(4, months.Length);
            Assert.StartsWith("20240131,5.2,12.6,5.1,12.5,36000,", months[1]);
            Assert.StartsWith("20240229,25.4,39.7,25.2,39.5,21000,", months[2]);
            foreach (string interval in new[] { "Q", "Y" })
                Assert.StartsWith("20240229,5.2,39.7,5.1,39.5,57000,", Text(Call(new Pricing()).Prices("AAA", "csv", interval: interval)).Split('\n')[1]);
            Assert.Equal(39.5, Value(Call(new Pricing()).Price("AAA")));

            p = Call(new Pricing());
            Assert.IsType<NotFoundResult>(p.Prices("ZZZ"));
            Assert.Equal("ZZZ not found", Header(p, "X-EllaRel-Error"));
            Assert.IsType<BadRequestResult>(Call(new Pricing()).Prices("AAA", "xml"));
        }

        [Fact]
        public void IndicatorSeries()
        {
            Assert.Equal("Date,Unadjusted Close\n20240131,25\n20240201,25.5\n", Text(Call(new Pricing()).UnadjustedClose("AAA", "csv", "2024-01-02", "2024-02-01", limit: 2)));
            Assert.Equal("Date,Padding Status\n20240112,0\n20240115,1\n20240116,0\n", Text(Call(new Pricing()).PaddingStatus("AAA", "csv", "2024-01-12", "2024-01-16", "AllWeekDays")));
            // Index memberships (and SPAC status) stay behind the HIC privilege bits, which nothing sets.
            TimeSeries t = Call(new TimeSeries());
            Assert.IsType<NotFoundResult>(t.IndexConstituent("AAA", "$SPX", "csv"));
            Assert.Equal(OperationResult.AccessDenied.ErrorMessage, Header(t, "X-EllaRel-Error"));
            Assert.IsType<NotFoundResult>(Call(new TimeSeries()).BlankCheckCompany("AAA", "csv"));
        }

        [Fact]
        public void DividendsAndRealTestFiles()
        {
            Assert.Equal("ExDate,PaidDate,DivAmount,FrankedPct,DividendType\n20240215,20240301,0.25,0,Ordinary,1\n", Text(Call(new Dividend()).UnadjustedDividends("AAA", "csv")));
            Assert.Equal("20240201,20240201,0.5,1\n", Text(Call(new RealTestController()).realtestd1("AAA")));
            Assert.Equal("20240215,20240301,0.25,1,0\n", Text(Call(new RealTestController()).realtestd2("AAA")));
        }

        [Fact]
        public void MetadataDatabasesWatchlistsAndFutures()
        {
            Assert.Equal(Aaa, Value(Call(new SymbolMetadata()).AssetId("AAA")));
            Assert.Equal("AAA", Value(Call(new SymbolMetadata()).Symbol(Aaa)));
            Assert.Equal("Alpha Corp", Value(Call(new SymbolMetadata()).Name(Aaa.ToString())));
            Assert.Equal("NYSE", Value(Call(new SymbolMetadata()).ExchangeName("AAA")));
            Assert.IsType<NotFoundResult>(Call(new SymbolMetadata()).Currency("ZZZ"));

            Assert.Equal("us\n", Text(Call(new DatabaseControler()).Databases()));
            Assert.Equal("Symbol,Assetid,SecurityName\nAAA,1001,\"Alpha Corp\"\nBBB,1002,\"Beta Ltd\"\n", Text(Call(new DatabaseControler()).Database("us")));
            Assert.IsType<NotFoundResult>(Call(new DatabaseControler()).Database("au"));

            WatchlistControler w = Call(new WatchlistControler());
            Assert.IsType<NotFoundResult>(w.Watchlist("nope"));
            Assert.Equal("nope not found", Header(w, "X-EllaRel-Error"));

            // No futures database in the folder: the market lists are empty.
            FuturesMetadata f = Call(new FuturesMetadata());
            Assert.Equal("", Text(f.futuresmarketsymbols()));
            Assert.Equal("0", Header(f, "X-EllaRel-Record-Count"));
        }

        [Fact]
        public void ProTraderSummary()
        {
            ProTraderResult r = (ProTraderResult)Value(Call(new ProTraderController()).protrader("AAA"));
            Assert.Equal(Aaa, r.assetID);
            Assert.Equal(39.5f, r.data.Last().close);
            Assert.Equal("NYSE", r.metadata.exchange);
            Assert.NotNull(r.metadata.return1m);

            // An EPS fundamental (shown with the us fundamentals bit in the package mask): P/E and
            // earnings yield come from the last close, and stay unset when the series has no bar.
            using (NisDBConnection con = new NisDBConnection("Data Source=" + fx.Dir + "core_us.ngdb;version=3"))
            {
                con.Open();
                new NisDBCommand("INSERT INTO assettrfundamentals VALUES (1001, 'ttmepsxclx', 2.0, 45292.0, 1)", con).ExecuteNonQuery();
                uint mask = Api.LastUpdate;
                Api.LastUpdate = 8192 | 1;
                try
                {
                    r = (ProTraderResult)Value(Call(new ProTraderController()).protrader("AAA"));
                    Assert.Equal<(double?, double?, double?)>((2.0, 19.8, 5.1), (r.metadata.eps, r.metadata.peRatio, r.metadata.earningYield));
                    r = (ProTraderResult)Value(Call(new ProTraderController()).protrader("AAA", end_date: "2023-12-29"));
                    Assert.Empty(r.data);
                    Assert.Equal<(double?, double?, double?)>((2.0, null, null), (r.metadata.eps, r.metadata.peRatio, r.metadata.earningYield));
                }
                finally
                {
                    Api.LastUpdate = mask;
                }
            }
        }

        [Fact]
        public void EncoderRules()
        {
            Assert.Equal((DateTimeStyle.isoyyyymmdd, "S10", 10), Outputters.DetermineDateTimeFormats("json", ""));
            Assert.Equal((DateTimeStyle.oadate, "f8", 8), Outputters.DetermineDateTimeFormats("raw", null));
            Assert.Equal((DateTimeStyle.numpydatetime64m8d, "<M8[D]", 8), Outputters.DetermineDateTimeFormats("numpy-recarray", ""));
            Assert.Equal(0, Outputters.DetermineDateTimeFormats("csv", "bogus").resFormatCount);
            DateTime day1 = new DateTime(1970, 1, 2);
            Assert.Equal(1L, (long)Outputters.getDateTime(day1, DateTimeStyle.numpydatetime64m8d));
            Assert.Equal(86400000000000L, (long)Outputters.getDateTime(day1, DateTimeStyle.numpydatetime64ns));
            Assert.Equal((DateTime.Today.AddDays(-7), DateTime.Today), Helpers.parse_start_end("weekago", "today"));

            List<RecOHLC> bars = new List<RecOHLC> { new RecOHLC(day1, 1234.5678f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 1) };
            byte[] arrays = Outputters.GetDataRawDoublesSeparateArrays(bars, Aaa, null, null).ToArray();
            Assert.Equal(8 * 8, arrays.Length);
            Assert.Equal(1234.57, BitConverter.ToDouble(arrays, 0));
            Assert.Equal(8.0, BitConverter.ToDouble(arrays, 56));
            Assert.Equal(72, Outputters.GetDataRawDoubleSigFigs(bars, Aaa, null, null).Length);
            byte[] dual = Outputters.GetDataPandasOrNumpyDualArray(bars, new HashSet<string> { "Close" }, false, false, false, false, DateTimeStyle.yyyymmddascii, 8).ToArray();
            Assert.Equal("19700102", Encoding.ASCII.GetString(dual, 0, 8));
            Assert.Equal(4f, BitConverter.ToSingle(dual, 8));
            dual = Outputters.GetDataPandasOrNumpyDualArray(bars, new HashSet<string> { "Close" }, false, false, false, false, DateTimeStyle.isoyyyymmdd, 10).ToArray();
            Assert.Equal("1970-01-02", Encoding.ASCII.GetString(dual, 0, 10));
            byte[] single = Outputters.GetDataNumpySingleArray(bars, new HashSet<string> { "Close" }, false, false, false, false, DateTimeStyle.yyyymmdd, 8).ToArray();
            Assert.Equal("19700102", Encoding.ASCII.GetString(single, 0, 8));
            Assert.Equal(4f, BitConverter.ToSingle(single, 8));
        }
    }
}
