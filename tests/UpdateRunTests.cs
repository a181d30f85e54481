using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using Alvolix.Flags;
using Distribution;
using EllaRel.DataAccess;
using ICSharpCode.SharpZipLib.Zip;
using SharpCompress.Compressors.LZMA;
using Xunit;

namespace Alvolix.Tests
{
    // The update run (dataupdater.alvolix.exe) against the feed-server stand-in (bin/FeedServer.exe, started
    // on a free 127.0.0.1 port): the refused sign-in, and behind it, on the subscribed settings the sign-in
    // would have given (held in memory in G.Cfg.PS), the program upgrade, the database downloads and log-off.
    public class UpdateRunTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
        readonly string oldXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string feed;
        readonly Process server;
        readonly List<CallbackFlag> flags = new List<CallbackFlag>();

        public UpdateRunTests()
        {
            feed = Path.Combine(dir, "feed");
            Directory.CreateDirectory(Path.Combine(feed, "history"));
            using (var fx = new DataAccessFixture())
            {
                File.Copy(fx.Dir + "core.ngdb", Path.Combine(feed, "history", "core.ngdb"));
                File.Copy(fx.Dir + "core_us.ngdb", Path.Combine(feed, "history", "core_us.ngdb"));
                new FastZip().CreateZip(Path.Combine(feed, "history", "cobraprice_us.zip"), fx.Dir, false, @"/us\.[^/]*$");
            }
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dir, "appdata"));
            NduRegFuncs.WriteNduTradApps("DataPath", Path.Combine(dir, "data"));
            NduRegFuncs.WriteNduTradApps("PingAddress", "127.0.0.1");
            G.Cfg = null;
            G.Http = null;
            new G((f, p1, p2, m, l) => { lock (flags) flags.Add(f); }, false);

            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin", "FeedServer.exe");
            server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{feed}\" {port}") { UseShellExecute = false, RedirectStandardOutput = true });
            server.StandardOutput.ReadLine();
            for (int i = 1; i <= 5; i++)
                G.Http.ServerUrls[i] = $"http://127.0.0.1:{port}/datafeed/";
            G.Cfg.UserName = "ann";
            G.Cfg.Password = "secret";
        }

        public void Dispose()
        {
            server.Kill();
            foreach (string v in new[] { "DataPath", "PingAddress", "SegmentedType", "InstallPath", "binList", "DelayUpgradeTo", "LastUpgradedFiles", "username", "password" })
                NduRegFuncs.DeleteNduTradApps(v);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldXdg);
            G.Cfg = null;
            G.Http = null;
            Directory.Delete(dir, true);
        }

        static ValidDBClass Db(string name) => new ValidDBClass { DBName = name, TypeOfDB = name.StartsWith("price_") ? DBType.price : DBType.core };

        [Fact]
        public void SignInIsRefusedAndTheRunStopsThere()
        {
            var states = new List<UpdateStateType>();
            Assert.Equal(UpdateStateType.failedCouldNotLogin, new UpdateRun((s, m) => states.Add(s)).Run());
            Assert.Equal(-7, G.Cfg.LoginFailReason);
            Assert.Equal(new List<UpdateStateType> { UpdateStateType.inProgress, UpdateStateType.failedCouldNotLogin }, states);
            Assert.Equal("You are not currently a subscriber!", CobraExtraTools.GetDisplayData(UpdateStateType.failedCouldNotLogin).AlertMessage);
            Assert.False(Directory.Exists(Path.Combine(feed, "posted")));

            for (int i = 1; i <= 5; i++)
                G.Http.ServerUrls[i] = "http://127.0.0.1:1/datafeed/";
            Assert.Equal(UpdateStateType.couldNotConnect_Server, new UpdateRun((s, m) => { }).SignIn());
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void TheMissingDatabasesAreDownloadedCheckedAndUnpacked(int segmentedType)
        {
            NduRegFuncs.WriteNduTradApps("SegmentedType", segmentedType);
            G.Cfg.PS.ValidHistoryDBs = new List<ValidDBClass> { Db("price_us"), Db("core_us") };
            Assert.Equal(UpdateStateType.success, new UpdateRun((s, m) => { }).DownloadMissingDatabases());
            foreach (string f in new[] { "core.ngdb", "core_us.ngdb" })
                Assert.Equal(File.ReadAllBytes(Path.Combine(feed, "history", f)), File.ReadAllBytes(G.Cfg.SqlDbPth + f));
            Assert.Equal(CobraExtraTools.CobraDBDiskState.OK, CobraExtraTools.IsValidCobraDatabase("us"));
        }

        [Fact]
        public void ADatabaseServedTheSameMoreThanSixTimesIsHalted()
        {
            G.Cfg.PS.ValidHistoryDBs = new List<ValidDBClass> { Db("core_us") };
            new UpdateRun((s, m) => { }).DownloadMissingDatabases();
            string tracking = G.Cfg.TempPth + "ndu.database.tracking.dat";
            File.WriteAllText(tracking, File.ReadAllText(tracking).Replace("<Counter>0</Counter>", "<Counter>6</Counter>"));
            File.Delete(G.Cfg.SqlDbPth + "core_us.ngdb");

            Assert.Equal(UpdateStateType.success, new UpdateRun((s, m) => { }).DownloadMissingDatabases());
            Assert.True(G.Cfg.PS.ValidHistoryDBs[0].Halted);
            Assert.Contains("core_us", G.Cfg.databasesSetToPaused);
            Assert.Contains(CallbackFlag.Error_Download_Db_Outdated, flags);
            Assert.False(File.Exists(G.Cfg.SqlDbPth + "core_us.ngdb"));
        }

        [Fact]
        public void TheMissingListSkipsOutOfDateHaltedAndPausedDatabases()
        {
            foreach (string db in new[] { "uk", "de" })
            {
                File.WriteAllText(G.Cfg.DataPth + "core_" + db + ".ngdb", "x");
                var info = new CobraDatabaseInfo { DbName = db };
                info.TablesLastUpdated.Add(new LastUpdateClass { Item = "pricecurrent", LastDate = (int)DateTime.Now.AddMonths(db == "uk" ? -7 : -1).ToOADate() });
                using (FileStream f = File.Create(G.Cfg.SqlDbPth + db + ".databaseinfo.cobra"))
                    new XmlSerializer(typeof(CobraDatabaseInfo)).Serialize(f, info);
            }
            ValidDBClass outOfDate = Db("core_uk"), current = Db("core_de"), halted = Db("core_jp"), paused = Db("core_hk"), missing = Db("core_au");
            outOfDate.TypeOfDB = current.TypeOfDB = DBType.custom;
            halted.Halted = true;
            paused.Active = paused.DownloadHistory = false;
            G.Cfg.PS.ValidHistoryDBs = new List<ValidDBClass> { outOfDate, current, halted, paused, missing };

            DownloadNewDBProcs.GetListOfMissingDBs(out bool anyMissing, out bool anyOutOfDate);
            Assert.Equal(new[] { "core", "core_au" }, G.Cfg.MissingFiles.Select(h => h.Filename));
            Assert.True(anyMissing && anyOutOfDate);
            Assert.False(outOfDate.Active);
            Assert.True(DownloadNewDBProcs.OutOfDateEdition("uk") && !DownloadNewDBProcs.OutOfDateEdition("de"));
        }

        [Fact]
        public void TheUpgradeInstallsANewerFileAndRollsBackWhenAnotherIsDamaged()
        {
            string install = Path.Combine(dir, "install") + "/", bin = install + "bin/";
            Directory.CreateDirectory(bin);
            NduRegFuncs.WriteNduTradApps("InstallPath", install);
            string up = Path.Combine(feed, "upgrade", "1", "bin");
            Directory.CreateDirectory(up);
            string good = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Downloader.dll");
            File.Copy(good, Path.Combine(up, "Downloader.dll"));
            File.WriteAllText(bin + "Downloader.dll", "old");
            G.Cfg.PS.ProgramVersions = VersionList();
            new UpgradeProcs { callback = G.Cfg.NgCallbackProc }.RunupgradeCheck();
            Assert.Equal(File.ReadAllBytes(good), File.ReadAllBytes(bin + "Downloader.dll"));

            // A second file whose packed content is another program (its version differs from the list's).
            File.WriteAllText(bin + "Downloader.dll", "old");
            File.WriteAllText(bin + "FileDownloadHelper.dll", "old too");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileDownloadHelper.dll"), Path.Combine(up, "FileDownloadHelper.dll"));
            using (FileStream f = File.Create(Path.Combine(up, "FileDownloadHelper.dll.lzma")))
            {
                byte[] other = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xunit.abstractions.dll"));
                var body = new MemoryStream();
                var lz = new LzmaStream(new LzmaEncoderProperties(), false, body);
                lz.Write(other, 0, other.Length);
                lz.Close();
                f.Write(lz.Properties, 0, 5);
                f.Write(BitConverter.GetBytes((long)other.Length), 0, 8);
                body.WriteTo(f);
            }
            G.Cfg.PS.ProgramVersions = VersionList();
            new UpgradeProcs { callback = G.Cfg.NgCallbackProc }.RunupgradeCheck();
            Assert.Equal("old", File.ReadAllText(bin + "Downloader.dll"));
            Assert.Equal("old too", File.ReadAllText(bin + "FileDownloadHelper.dll"));
            Assert.True(NduRegFuncs.ReadNduTradApps("DelayUpgradeTo", DateTime.MinValue) > DateTime.Now.AddHours(2));
        }

        string VersionList()
        {
            string post = "userdetails=x";
            Assert.True(G.Http.PostDataUsingCascading("ndu4versionstatus.02.php", G.Http.ServerUrls, ref post));
            return post;
        }

        [Fact]
        public void LogOffPostsTheAccountDatabasesAndErrors()
        {
            ValidDBClass paused = Db("price_uk");
            paused.Halted = true;
            paused.Active = false;
            G.Cfg.PS.ValidHistoryDBs = new List<ValidDBClass> { Db("price_us"), paused };
            G.Cfg.IncCriticalError(10, "disk full", ConfigNDU.NDUErrorArea.Other);
            new LogoffClass().LogoffAndSendErrorLogs();
            string report = File.ReadAllText(Directory.GetFiles(Path.Combine(feed, "posted"), "*userlogoffpdu2*").Single());
            foreach (string field in new[] { "username=ann", "agentid=", "hwkey=", "fastestmac=", "db0=price_us|Unknown|Unknown|Missing&", "db1=price_uk|Unknown|Unknown|Halted (paused)&", "dbcount=2", "errorcount=", "lasterror=Error! disk full" })
                Assert.Contains(field, report);
            Assert.Contains(CallbackFlag.LogoffCompleteError, flags);
        }
    }
}
