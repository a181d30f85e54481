using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Alvolix.Subscriptions;
using Nis.Data;
using Nis.Tools;
using OBVEREN;
using Xunit;

namespace Alvolix.Tests
{
    // The core library (Alvolix.dll): G and ConfigNDU on a fresh data folder, the saved settings,
    // the history-database list, the integrations database and NDUHttp against servers on 127.0.0.1.
    // They point LocalAppData (XDG_DATA_HOME) at a temporary folder, so they run apart from the other classes.
    [CollectionDefinition("Core", DisableParallelization = true)]
    public class CoreCollection { }

    [Collection("Core")]
    public class CoreTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N"));
        readonly string oldXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public CoreTests()
        {
            // LocalAppData (logs, temp, settings) and the data folder both live in the test folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dir, "appdata"));
            NduRegFuncs.WriteNduTradApps("DataPath", Path.Combine(dir, "data"));
            G.Cfg = new ConfigNDU(null);
        }

        public void Dispose()
        {
            foreach (string v in new[] { "DataPath", "username", "password", "Server", "url.01", "url.02", "url.03" })
                NduRegFuncs.DeleteNduTradApps(v);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldXdg);
            G.Cfg = null;
            G.Http = null;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ConfigComesUpOnAFreshDataFolderAndLogs()
        {
            G.Cfg = null;
            new G(null, false);
            ConfigNDU cfg = G.Cfg;
            Assert.StartsWith(dir, cfg.DataPth);
            Assert.Equal(cfg.DataPth, cfg.SqlDbPth);
            Assert.True(Directory.Exists(cfg.DataPth) && Directory.Exists(cfg.NgzPth));
            Assert.StartsWith(cfg.TempPth, cfg.NgzPth);

            cfg.IncErrorCount(100, "first", ConfigNDU.NDUErrorType.Low, ConfigNDU.NDUErrorArea.Http);
            cfg.IncCriticalError(1000, "second", ConfigNDU.NDUErrorArea.Other);
            cfg.AddDBProblemEvent("us", "price_us.ngdb", "marked corrupt");
            cfg.AddUserLogLine(DateTime.Now, "Export", "Started Export");
            G.ForcePostUpdate();

            Assert.Equal(1100, cfg.Errors);
            Assert.True(cfg.Errors >= cfg.ErrorLevel);
            Assert.Equal("second", cfg.LastErrorReason);
            Assert.Single(cfg.ImportantEvents);
            string log = File.ReadAllText(cfg.LogFn);
            Assert.Contains("Started", log);
            Assert.Contains("second", log);
            Assert.Contains("marked corrupt", log);
            Assert.Contains("Export: Started Export", File.ReadAllText(Path.Combine(cfg.LogPth, "NduUserLog." + DateTime.Now.ToString("yyyyMMdd") + ".txt")));
            Assert.True(File.Exists(cfg.DataPth + "ForcePostUpdate.flg"));
        }

        [Fact]
        public void SettingsAndAccountAreSavedAndReadBack()
        {
            ConfigNDU cfg = G.Cfg;
            cfg.UserName = "ann";
            cfg.Password = Utils.NgUtils.EnDeCode("pw");
            cfg.PS.ValidHistoryDBs.Add(new ValidDBClass { DBName = "core_us", TypeOfDB = DBType.Core, Halted = true });
            cfg.PS.Editions.Add(new EditionClass { PrimaryDB = "price_us", ExchangeUpdateDateTime = new DateTime(2024, 1, 2, 18, 30, 0) });
            cfg.PS.Subscription.Packages.Add(new PackageClass { Name = "US" });
            cfg.PS.ProgramVersions = "a.dll=1.0.0.0,bin,1,ndu4/bin";
            cfg.SavePersistentSettings();

            ConfigNDU back = new ConfigNDU(null);
            Assert.Equal("ann", back.UserName);
            Assert.Equal("pw", Utils.NgUtils.EnDeCode(back.Password));
            ValidDBClass db = Assert.Single(back.PS.ValidHistoryDBs);
            Assert.Equal(DBType.core, db.TypeOfDB);
            Assert.True(db.Halted);
            Assert.Equal("us", db.CommonDBName);
            Assert.Equal(new TimeSpan(18, 30, 0), Assert.Single(back.PS.Editions).ExchangeUpdateDateTime.TimeOfDay);
            Assert.Equal("US", Assert.Single(back.PS.Subscription.Packages).Name);
            Assert.Equal(cfg.PS.ProgramVersions, back.PS.ProgramVersions);
        }

        [Fact]
        public void HistoryDatabaseListOperations()
        {
            ConfigNDU cfg = G.Cfg;
            foreach (string n in new[] { "price_us", "core_us", "price_au", "oraclefunda_us" })
                cfg.PS.ValidHistoryDBs.Add(new ValidDBClass { DBName = n });
            cfg.PS.ValidNgzDBs.Add(new ValidDBClass { DBName = "price_au", Active = false });
            cfg.PS.ValidNgzDBs.Add(new ValidDBClass { DBName = "price_us" });
            ValidDBClass priceUs = cfg.PS.ValidHistoryDBs[0], coreUs = cfg.PS.ValidHistoryDBs[1], au = cfg.PS.ValidHistoryDBs[2];

            Assert.True(cfg.ValidDBInHistoryDBs("PRICE_AU"));
            Assert.False(cfg.ValidDBInHistoryDBs("price_nz"));
            cfg.SetHistoryDBHalted("price_us");
            cfg.SetHistoryDBActivity("price_au", false);
            cfg.SetHistoryDBActivity("price_nz", false);
            Assert.True(priceUs.Halted && priceUs.Active);
            Assert.False(au.Active);

            priceUs.Active = coreUs.Active = false;
            cfg.SetHistoryDBFullyActive("us", true);
            Assert.True(priceUs.Active && coreUs.Active && !priceUs.Halted);
            Assert.False(au.Active);
            cfg.SetHistoryDBFullyActive("oraclefunda", false);
            Assert.False(cfg.PS.ValidHistoryDBs[3].Active);

            Assert.True(cfg.AllowNgzDownload("price_us"));
            Assert.False(cfg.AllowNgzDownload("price_au"));
            Assert.False(cfg.AllowNgzDownload("core_us"));
        }

        [Fact]
        public void IntegrationDatabaseStoresPathsMessagesAndInstallStates()
        {
            string app = Path.Combine(dir, "RightEdge");
            Directory.CreateDirectory(app);
            Assert.False(Integration.CreateIntegrationDatabase());   // nothing without core.ngdb
            File.WriteAllText(G.Cfg.DataPth + "core.ngdb", "");

            Integration.StoreExePath("RightEdge", app + "\\", "2.5");
            Assert.True(File.Exists(G.Cfg.DataPth + "ndu_integrations.ngdb"));
            Assert.True(Integration.AppInstalled("rightedge"));
            Assert.False(Integration.IntegrationPluginInstalled("RightEdge"));
            Integration.StorePluginMessage("RightEdge", app, "Installed O'Brien's plug-in");
            Integration.StoreInstallState("RightEdge", app, true, "1.2.3.4");

            Integration.PluginStatus st = Assert.Single(Integration.GetPluginStatus("RightEdge"));
            Assert.True(st.Installed);
            Assert.Equal(app, st.Folder);
            Assert.Equal("2.5", st.Version);
            Assert.Equal("1.2.3.4", st.PluginVersion);
            Assert.True(Integration.IntegrationPluginInstalled("RightEdge"));
            Assert.Contains(app, Integration.GetApplicationPaths("RightEdge", true));
            Assert.False(Integration.AppInstalled("Stator"));
        }

        [Fact]
        public void OldApplicationPathRowsArePrunedExceptUserDefinedOnes()
        {
            File.WriteAllText(G.Cfg.DataPth + "core.ngdb", "");
            Assert.True(Integration.CreateIntegrationDatabase());
            NGDB db = new NGDB(G.Cfg.DataPth + "ndu_integrations.ngdb");
            foreach (var row in new[] { ("old", 40.0, 0), ("olduser", 40.0, 1), ("recent", 5.0, 0) })
            {
                NisDBCommand nc = new NisDBCommand("INSERT INTO applicationpaths (applicationname, applicationpath, lastfound, userdefinedinstall) VALUES (@n, @p, @l, @u)", db.dbCon);
                nc.Parameters.Add(new NisDBParameter("@n", row.Item1));
                nc.Parameters.Add(new NisDBParameter("@p", Path.Combine(dir, row.Item1)));
                nc.Parameters.Add(new NisDBParameter("@l", DateTime.Now.AddDays(-row.Item2).ToOADate()));
                nc.Parameters.Add(new NisDBParameter("@u", row.Item3));
                nc.ExecuteNonQuery();
                Directory.CreateDirectory(Path.Combine(dir, row.Item1));
            }
            db.Commit();
            db.Close();

            Assert.True(Integration.CreateIntegrationDatabase());
            Assert.False(Integration.AppInstalled("old"));
            Assert.True(Integration.AppInstalled("olduser"));
            Assert.True(Integration.AppInstalled("recent"));
        }

        [Fact]
        public void ExchangeBiasesAreReadFromTheRegistryAndAMissingOneIsZero()
        {
            string name = @"software\ndu\" + Alvolix.Utils.GlobalProcs.NduFlavorName + @"\tzi";
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(name))
                key.SetValue("AUS Eastern Standard Time", 600);
            try
            {
                var tzi = new Alvolix.UnixTzi.UnixTimeZoneInfo();
                Assert.Equal(TimeSpan.FromHours(10), tzi.GetBias(Alvolix.UnixTzi.TZI.AUD));
                // The load stopped at the missing USA value.
                Assert.Equal(TimeSpan.Zero, tzi.GetBias(Alvolix.UnixTzi.TZI.USA));
                Assert.Equal("Eastern Standard Time", tzi.GetDesription(Alvolix.UnixTzi.TZI.USA));
            }
            finally
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(name, false);
            }
        }

        [Fact]
        public void NduHttpReadsItsServersFromTheRegistryAndPostsDownTheCascade()
        {
            using (var a = new Server(_ => Encoding.ASCII.GetBytes("reply-a")))
            using (var b = new Server(_ => Encoding.ASCII.GetBytes("reply-b")))
            {
                NduRegFuncs.WriteNduTradApps("url.01", DeadUrl());
                NduRegFuncs.WriteNduTradApps("url.02", a.Url);
                NduRegFuncs.WriteNduTradApps("url.03", b.Url);
                NduRegFuncs.WriteNduTradApps("Server", 1);
                NDUHttp http = new NDUHttp();
                Assert.Equal(a.Url, http.ServerUrls[2]);

                string post = "userdetails=x";
                Assert.Equal(2, http.PostDataUsingCascadingN("datafeed/userlogoffpdu2.php", http.ServerUrls, ref post));
                Assert.Equal("reply-a", post);
                Assert.Equal(new[] { "/datafeed/userlogoffpdu2.php userdetails=x" }, a.Hits);
                Assert.Empty(b.Hits);
                Assert.Equal(new List<int> { 2, 1, 3, 4, 5 }, http.cascadeOrder);

                string msg = null;
                Assert.False(http.SendPostData(DeadUrl() + "userlogoffpdu2.php", "application/x-www-form-urlencoded", Encoding.ASCII.GetBytes(post), ref msg));
                Assert.Null(msg);
            }
        }

        [Fact]
        public void FileFetchStartsAtTheCurrentServerAndMovesOnWhenItFails()
        {
            using (var a = new Server(r => Encoding.ASCII.GetBytes("from-a")))
            using (var b = new Server(r => Encoding.ASCII.GetBytes("from-b")))
            {
                ConfigNDU cfg = G.Cfg;
                NDUHttp http = new NDUHttp();
                http.ServerUrls[1] = DeadUrl();
                http.ServerUrls[2] = a.Url;
                http.ServerUrls[3] = b.Url;
                string pn = Path.Combine(dir, "f.txt");

                http.CurrentSvrNr = 2;   // order 2, 1, 3: server 2 answers first
                Assert.True(http.GetFileUsingCascading("list.txt", pn, http.ServerUrls, out string tried, ref cfg));
                Assert.Equal("from-a", File.ReadAllText(pn));
                Assert.Equal("#2 ", tried);

                http.CurrentSvrNr = 1;   // order 1, 2, 3: server 1 is down, so server 2
                Assert.True(http.GetFileUsingCascading("list.txt", pn, http.ServerUrls, out tried, ref cfg));
                Assert.Equal("#1 #2 ", tried);
                Assert.Equal(10, cfg.Errors);
                Assert.Empty(b.Hits);
            }
        }

        [Fact]
        public void FileFetchGoesThroughTheProxyInTheSettings()
        {
            int port = FreePort();
            var proxy = new HttpListener();
            proxy.Prefixes.Add($"http://*:{port}/");
            proxy.Start();
            new Thread(() =>
            {
                HttpListenerContext c = proxy.GetContext();
                byte[] data = Encoding.ASCII.GetBytes("via " + c.Request.Url.Host);
                c.Response.OutputStream.Write(data, 0, data.Length);
                c.Response.Close();
            }) { IsBackground = true }.Start();
            var http = new NDUHttp { AccessType = Utils.AccessTypes.Proxy, ProxyServerURI = "127.0.0.1", ProxyPort = port };
            string pn = Path.Combine(dir, "f.txt");
            Assert.True(http.rawGetFile("http://www.feedserver-one.example/datafeed/list.txt", pn));
            Assert.Equal("via www.feedserver-one.example", File.ReadAllText(pn));
            proxy.Close();
        }

        [Fact]
        public void APageThatStallsPartWayIsAFailedFetch()
        {
            string url = DeadUrl();
            var l = new HttpListener();
            l.Prefixes.Add(url);
            l.Start();
            new Thread(() =>
            {
                HttpListenerContext c = l.GetContext();
                c.Response.ContentLength64 = 100;
                c.Response.OutputStream.Write(new byte[10], 0, 10);
                Thread.Sleep(3000);   // the rest never comes within the timeout
                c.Response.Abort();
            }) { IsBackground = true }.Start();
            Assert.False(new NDUHttp { Timeout = 1000 }.rawGetString(url + "news.htm", out string page));
            l.Close();
        }

        [Fact]
        public void FetchedFilesWithABadDigestAreRefused()
        {
            byte[] good = Encoding.ASCII.GetBytes("good update file"), bad = Encoding.ASCII.GetBytes("damaged file");
            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            w.Write(2);
            foreach (var (name, data) in new[] { ("good.ngz", good), ("bad.ngz", bad) })
            {
                w.Write((byte)name.Length);
                w.Write(Encoding.ASCII.GetBytes(name.PadRight(60, '\0')));
                w.Write(data.Length);
            }
            using (var md5 = MD5.Create())
            {
                w.Write(md5.ComputeHash(good)); w.Write(good);
                w.Write(md5.ComputeHash(Encoding.ASCII.GetBytes("the original"))); w.Write(bad);
            }
            using (var s = new Server(_ => body.ToArray()))
            {
                G.Http = new NDUHttp();
                G.Http.ServerUrls[1] = s.Url;
                Assert.False(G.Http.FetchNgzFiles(1, "getngzfiles.php", "files=x"));
                Assert.Equal(good, File.ReadAllBytes(G.Cfg.NgzPth + "good.ngz"));
                Assert.False(File.Exists(G.Cfg.NgzPth + "bad.ngz"));
                Assert.Equal(new[] { "/datafeed/getngzfiles.php files=x" }, s.Hits);
            }
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static string DeadUrl() => $"http://127.0.0.1:{FreePort()}/datafeed/";

        // A feed server on 127.0.0.1: records "path body" of each request and answers with reply.
        sealed class Server : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            public readonly List<string> Hits = new List<string>();
            public readonly string Url;

            public Server(Func<HttpListenerRequest, byte[]> reply)
            {
                int port = FreePort();
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                Url = $"http://127.0.0.1:{port}/datafeed/";
                new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        try
                        {
                            HttpListenerContext c = listener.GetContext();
                            string body = new StreamReader(c.Request.InputStream).ReadToEnd();
                            lock (Hits) Hits.Add((c.Request.Url.AbsolutePath + " " + body).Trim());
                            byte[] data = reply(c.Request);
                            c.Response.ContentLength64 = data.Length;
                            c.Response.OutputStream.Write(data, 0, data.Length);
                            c.Response.Close();
                        }
                        catch (Exception) { }
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() { listener.Close(); }
        }
    }
}
