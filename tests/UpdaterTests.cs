using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Alvolix.Utils;
using EllaRel.WatchListLibrary;
using Xunit;

namespace Alvolix.Tests
{
    /// <summary>
    /// The window as Program.Start brings it up, closed after the class's tests. The bin folder
    /// lacks program files, so the repair check runs; a server on this machine that answers every
    /// request lets it pass.
    /// </summary>
    public class UpdaterWindow : IDisposable
    {
        MainForm form;
        HttpListener server;
        /// <summary>Each request the server had: its path and its decoded body.</summary>
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Posted = new System.Collections.Concurrent.ConcurrentQueue<string>();

        public MainForm Form
        {
            get
            {
                if (form == null)
                {
                    server = new HttpListener();
                    int port = new Random().Next(20000, 30000);
                    server.Prefixes.Add("http://127.0.0.1:" + port + "/");
                    server.Start();
                    new Thread(() =>
                    {
                        while (server.IsListening)
                            try
                            {
                                HttpListenerContext c = server.GetContext();
                                using (var body = new StreamReader(c.Request.InputStream))
                                    Posted.Enqueue(c.Request.Url.AbsolutePath + " " + WebUtility.UrlDecode(body.ReadToEnd()));
                                c.Response.Close();
                            }
                            catch (Exception) { }
                    }) { IsBackground = true }.Start();
                    foreach (string hive in new[] { "OBVEREN", "NDU" })
                        using (var k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\" + hive + @"\" + GlobalProcs.NduFlavorName))
                            for (int i = 1; i <= 5; i++)
                                k.SetValue("url.0" + i, "http://127.0.0.1:" + port + "/datafeed/");
                    form = Program.Start();
                    form.Show();
                    Application.DoEvents();
                }
                return form;
            }
        }

        public void Dispose()
        {
            if (form != null && !form.IsDisposed)
                form.Close();
            server?.Stop();
        }
    }

    // The updater (dataupdater.alvolix.exe): its start up to the main window, the flavour taken
    // from the exe's name, and the window's navigation. The fixture database lets the watch-list
    // page open without its "no databases" box.
    [Collection("WatchLists")]
    public class UpdaterTests : IClassFixture<DataAccessFixture>, IClassFixture<UpdaterWindow>
    {
        readonly UpdaterWindow window;

        public UpdaterTests(DataAccessFixture db, UpdaterWindow window) { this.window = window; }

        MainForm Form { get { return window.Form; } }

        T Find<T>(string name) where T : Control { return (T)Form.Controls.Find(name, true).Single(); }

        string Page { get { return Find<TabControl>("tabControlMain").SelectedTab.Name; } }

        void Click(string name)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<Control>(name), new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        [Fact]
        public void StartBringsUpTheMainWindowJoinedToItsController()
        {
            Assert.True(Form.Visible);
            Assert.Equal("pageUpdate", Page);
            int toggles = Program.Controller.UpdateToggles;
            Click("btnUpdate");
            Assert.Equal(toggles + 1, Program.Controller.UpdateToggles);
        }

        [Fact]
        public void StartRunsTheIntegrationsStartupCode()
        {
            _ = Form;
            Assert.Contains("Integrations found.", File.ReadAllText(G.Cfg.LogPth + "NduSysStatus." + DateTime.Now.ToString("yyyyMMdd") + ".txt"));
        }

        [Fact]
        public void TheScheduledTimeStartsARunAndRecordsTheAttempt()
        {
            var deadline = DateTime.Now.AddSeconds(60);
            while (Form.IsUpdating && DateTime.Now < deadline)
                Application.DoEvents();
            int signIns = window.Posted.Count(p => p.Contains("pdu.userlogin.php"));
            DateTime at = G.Cfg.Tzi.AdjustedLocalTimeNow.AddSeconds(3);
            try
            {
                NduRegFuncs.WriteNduTradApps("SyncSetting", 1);
                NduRegFuncs.WriteNduTradApps("UserDefinedSyncTime", at);
                Program.Controller.DetermineNextUpdateTime();
                while (window.Posted.Count(p => p.Contains("pdu.userlogin.php")) == signIns && DateTime.Now < deadline)
                    Application.DoEvents();
                DateTime attempt = NduRegFuncs.ReadNduTradApps("LastUpdate", DateTime.MinValue);
                Assert.InRange(attempt, at.AddSeconds(-1), at.AddSeconds(5));
                // The page shows it once the run has ended.
                while (Find<Control>("lblUpdateLastUpdateList").Text != attempt.ToString("yyyy/MM/dd HH:mm:ss") && DateTime.Now < deadline)
                    Application.DoEvents();
                Assert.Equal(attempt.ToString("yyyy/MM/dd HH:mm:ss"), Find<Control>("lblUpdateLastUpdateList").Text);
                Assert.True(Program.Controller.NextUpdateTime > at.AddHours(23));
            }
            finally
            {
                NduRegFuncs.WriteNduTradApps("SyncSetting", 2);
                Program.Controller.DetermineNextUpdateTime();
            }
        }

        [Fact]
        public void TheFlavourComesFromTheExeName()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory, home = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
            string exe = Path.Combine(bin, "dataupdater.flavourtest.exe");
            File.Copy(Path.Combine(bin, "dataupdater.alvolix.exe"), exe, true);
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, WorkingDirectory = bin };
            psi.EnvironmentVariables["HOME"] = home;
            psi.EnvironmentVariables.Remove("XDG_DATA_HOME");
            string log = Path.Combine(home, ".local/share/NDU/flavourtest/NduEXE." + DateTime.UtcNow.ToString("yyyyMMdd") + ".txt");
            string text = "";
            using (Process p = Process.Start(psi))
            {
                for (int i = 0; i < 100 && !text.Contains("SimpleUpgradeCheck"); i++)
                {
                    Thread.Sleep(200);
                    try { text = File.ReadAllText(log); } catch (IOException) { }
                }
                p.Kill();
            }
            File.Delete(exe);
            Assert.Contains("Starting dataupdater.flavourtest (flavourtest)", text);
        }

        [Fact]
        public void TheLeftTabsAndIconsReachEachPage()
        {
            string[,] clicks =
            {
                { "tabDatabase", "pageDatabase" }, { "tabInformation", "pageInformation" }, { "labelControl37", "pageSubs" },
                { "labelControl20", "pageExchanges" }, { "labelExchDetJhb", "pageExchangeDetail" }, { "labelControl41", "pageEditions" },
                { "labelControl43", "pageHolidays" }, { "lblWorldClock", "pageMktStkTZ" }, { "picDiagnostics", "tabDiagnostics" },
                { "tabSettings", "pageSettingMain" }, { "labelControl34", "pageSettingUpdate" }, { "labelControl33", "pageSettingCompUsage" },
                { "labelControl35", "pageSettingsLogin" }, { "labelControl36", "pageSettingProgRun" }, { "labelControl40", "pageSettingsBaloonTips" },
                { "labelControl66", "pageSettingManualProxy" }, { "picDatabaseLocation", "tabDbLoc" }, { "tabTools", "pageTools" },
                { "pictureBoxExport", "pageSubToolsExportTasks" }, { "tabIntegration", "pageOtherDatabases" }, { "tabWatchlistLib", "pageWatchlistLib" },
                { "tabUpdate", "pageUpdate" }
            };
            for (int i = 0; i < clicks.GetLength(0); i++)
            {
                Click(clicks[i, 0]);
                Assert.Equal(clicks[i, 1], Page);
                if (clicks[i, 0] == "labelControl34")
                    Assert.True(Find<Control>("subTabSettings").Visible && Find<Control>("lblSubSettings").Text == "Update Mode");
            }
            Assert.False(Find<Control>("subTabSettings").Visible);
            Assert.IsType<WatchlistLibraryUserControl>(Find<Control>("panelWatchListContainer").Controls.Cast<Control>().Single());
        }
    }

    // The trigger's flag file as the running updater reads it from its bin folder.
    public class TriggerFileTests : IClassFixture<UpdaterWindow>
    {
        readonly UpdaterWindow window;

        public TriggerFileTests(UpdaterWindow window) { this.window = window; }

        [Fact]
        public void UpdateStartsARunAndCloseEndsTheProgramAfterIt()
        {
            MainForm form = window.Form;
            string[] none = { "update=False", "sync=False", "close=False", "donotshow=False", "export=False", "pausefivemin=False", "pauseupdates=False", "resumeupdates=False" };
            var deadline = DateTime.Now.AddSeconds(90);
            Func<bool> signedIn = () => window.Posted.Any(p => p.Contains("pdu.userlogin.php"));
            // Writes a flag file with the given commands and waits until the updater took it.
            Action<string[]> trigger = commands =>
            {
                File.WriteAllLines(G.Cfg.BinPth + "obveren.flg", none.Select(l => commands.Contains(l.Split('=')[0]) ? l.Replace("False", "True") : l));
                while (File.Exists(G.Cfg.BinPth + "obveren.flg") && DateTime.Now < deadline)
                    Application.DoEvents();
            };
            // A mode switch: the trigger writes SyncSetting, then a flag file with no command.
            NduRegFuncs.WriteNduTradApps("SyncSetting", 0);
            Program.Controller.DetermineNextUpdateTime();
            DateTime at = DateTime.Today.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute + 30);
            NduRegFuncs.WriteNduTradApps("UserDefinedSyncTime", at);
            NduRegFuncs.WriteNduTradApps("SyncSetting", 1);
            trigger(new string[0]);
            Assert.Equal(at.TimeOfDay, Program.Controller.NextUpdateTime.TimeOfDay);
            Assert.StartsWith("Daily at", form.Controls.Find("lblUpdateNextUpdateList", true).Single().Text);

            // A scheduled update that pauseupdates held back past its time runs at resumeupdates.
            while (window.Posted.TryDequeue(out _)) { }
            NduRegFuncs.WriteNduTradApps("UserDefinedSyncTime", DateTime.Now.AddSeconds(5));
            Program.Controller.DetermineNextUpdateTime();
            trigger(new[] { "pauseupdates" });
            DateTime due = Program.Controller.NextUpdateTime.AddSeconds(2);
            while (DateTime.Now < due)
                Application.DoEvents();
            Assert.False(signedIn());
            trigger(new[] { "resumeupdates" });
            while ((!signedIn() || form.IsUpdating) && DateTime.Now < deadline)
                Application.DoEvents();
            Assert.True(signedIn());
            while (window.Posted.TryDequeue(out _)) { }
            NduRegFuncs.WriteNduTradApps("SyncSetting", 2);

            trigger(new[] { "update", "close" });
            while (!form.IsDisposed && DateTime.Now < deadline)
                Application.DoEvents();
            Assert.Contains(window.Posted, p => p.Contains("pdu.userlogin.php"));
            Assert.True(form.IsDisposed);
            Assert.False(File.Exists(G.Cfg.BinPth + "obveren.flg"));
            Assert.Equal("False", NduRegFuncs.ReadNduTradApps("IsUpdating", ""));
        }
    }
}
