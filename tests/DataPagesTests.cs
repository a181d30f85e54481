using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Alvolix.Flags;
using Alvolix.UnixTzi;
using EllaRel.DataAccess;
using Xunit;

namespace Alvolix.Tests
{
    // The main window's data pages: the databases grid over the files in the data folder, resume
    // of a paused database, cleanup and delete, the logs sent to support, the update status, the
    // editions and holidays grids, the exchange detail and the world clock.
    [Collection("WatchLists")]
    public class DataPagesTests : IClassFixture<DataAccessFixture>, IClassFixture<UpdaterWindow>
    {
        readonly UpdaterWindow window;

        public DataPagesTests(DataAccessFixture db, UpdaterWindow window) { this.window = window; _ = window.Form; }

        MainForm Form { get { return window.Form; } }

        object Call(string name, params object[] args)
        {
            return typeof(MainForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(Form, args);
        }

        T Field<T>(string name) { return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); }

        static void WriteDatabase(string name, bool complete)
        {
            var info = new CobraDatabaseInfo { Name = name };
            info.TablesLastUpdated.Add(new LastUpdateClass { Item = "pricecurrent", LastDate = (int)DateTime.Today.ToOADate() });
            using (var f = File.Create(G.Cfg.DataPth + name + ".databaseinfo.cobra"))
                new XmlSerializer(typeof(CobraDatabaseInfo)).Serialize(f, info);
            foreach (string file in CobraExtraTools.GetListOfCobraFilesWithoutPath(name).Skip(1).Take(complete ? 9 : 2))
                File.WriteAllText(G.Cfg.DataPth + file, "");
            if (complete)
                File.WriteAllText(G.Cfg.DataPth + "core_" + name + ".ngdb", "");
        }

        Dictionary<string, string> States()
        {
            Form.UpdateDatabaseGrid();
            return Field<DataTable>("dataDB").Rows.Cast<DataRow>().ToDictionary(r => (string)r["originalname"], r => (string)r["dbstate"]);
        }

        void Tick(string originalName)
        {
            Field<DataTable>("dataDB").Rows.Cast<DataRow>().Single(r => (string)r["originalname"] == originalName)["selected"] = true;
        }

        static void RemoveTestDatabases(List<ValidDBClass> oldList)
        {
            G.Cfg.PS.ValidHistoryDBs = oldList;
            foreach (string f in Directory.GetFiles(G.Cfg.DataPth, "*dp*"))
                File.Delete(f);
        }

        [Fact]
        public void DatabaseGridShowsEachDiskStateAndResumesAPausedDatabase()
        {
            var old = G.Cfg.PS.ValidHistoryDBs;
            try
            {
                WriteDatabase("dpok", true);
                WriteDatabase("dpcor", false);
                WriteDatabase("dpgone", true);
                var paused = new ValidDBClass { DBName = "price_dpok", Active = false };
                G.Cfg.PS.ValidHistoryDBs = new List<ValidDBClass> { paused, new ValidDBClass { DBName = "price_dpcor" }, new ValidDBClass { DBName = "price_dpmiss" } };

                var states = States();
                Assert.Equal("Paused", states["price_dpok"]);
                Assert.Equal("Corrupt", states["price_dpcor"]);
                Assert.Equal("Missing", states["price_dpmiss"]);
                Assert.Equal("Not Subscribed", states["price_dpgone"]);
                Assert.True(Field<Control>("btnCleanupDatabase").Enabled);

                // A ticked paused database resumes (no confirmation) and the grid shows it.
                Tick("price_dpok");
                Call("pauseSelectedDatabase");
                Assert.True(paused.Active);
                Assert.Equal("Active", States()["price_dpok"]);
            }
            finally
            {
                RemoveTestDatabases(old);
            }
        }

        [Fact]
        public void CleanupRemovesTheDatabasesNoLongerListedAndDeleteTheTickedOnes()
        {
            var old = G.Cfg.PS.ValidHistoryDBs;
            try
            {
                WriteDatabase("dpok", true);
                WriteDatabase("dpgone", true);
                G.Cfg.PS.ValidHistoryDBs = new List<ValidDBClass> { new ValidDBClass { DBName = "price_dpok" } };
                using (var boxes = new MessageBoxes(DialogResult.OK))
                {
                    Call("btnCleanupDatabase_Click", null, EventArgs.Empty);
                    Assert.Empty(Directory.GetFiles(G.Cfg.DataPth, "*dpgone*"));
                    Assert.Equal("Active", States()["price_dpok"]);

                    boxes.Answer = DialogResult.Yes;
                    Tick("price_dpok");
                    Call("btnDBDelete_Click", null, EventArgs.Empty);
                    Assert.Empty(Directory.GetFiles(G.Cfg.DataPth, "*dpok*"));
                    Assert.Equal("Missing", States()["price_dpok"]);
                    Assert.Equal(2, boxes.Said.Count);
                }
            }
            finally
            {
                RemoveTestDatabases(old);
            }
        }

        [Fact]
        public void SendLogsPostsTodaysLogsToTheServer()
        {
            G.Cfg.AddLogLine("a line for support");
            using (var boxes = new MessageBoxes(DialogResult.OK))
            {
                Call("btnSendLogsToSupport_Click", null, EventArgs.Empty);
                Assert.Contains("sent successfully", boxes.Said.Single());
            }
            Assert.Contains(window.Posted, p => p.StartsWith("/datafeed/sendlog.php ") && p.Contains("a line for support"));
        }

        [Fact]
        public void StatusTextAndIconFollowTheStateWithTheLowDiskWarningCappedAt30GB()
        {
            var icon = Field<PictureBox>("pictureBoxStatusIcon");
            var info = Field<Control>("htmlSystemInfo");
            Form.DiskSpaceWarningFired = true;
            NduRegFuncs.WriteNduTradApps("PopUpBalloonLowDiskSpaceValue", 45);
            try
            {
                Form.SetLabelStatusTop(UpdateStateType.couldNotConnect_Server, "");
                Assert.Contains("Unable to connect to the Server", info.Text);
                Assert.Contains("threshold of 30 GB", info.Text);
                var red = icon.BackgroundImage;

                // The red icon is not downgraded to the warning; a run in progress says what it
                // does, without the warning, and keeps the icon.
                Assert.Same(Alvolix.Properties.Resources.red_button, red);
                Form.SetLabelStatusTop(UpdateStateType.inProgress_startedDownloadingDB, "");
                Assert.Equal("Downloading database file(s)...", info.Text);
                Assert.Same(red, icon.BackgroundImage);
            }
            finally
            {
                Form.DiskSpaceWarningFired = false;
                NduRegFuncs.DeleteNduTradApps("PopUpBalloonLowDiskSpaceValue");
            }
        }

        [Fact]
        public void EditionsAndHolidaysPagesListTheScheduleAndTheExchangeDetailItsEditions()
        {
            var old = G.Cfg.PS.Editions;
            try
            {
                G.Cfg.PS.Editions = new List<EditionClass> { new EditionClass { PrimaryDB = "price_au", EditionType = "Final", EditionText = "ASX close", KeyContents = "Prices#Volumes", ExchangeTZ = TZI.AUD, ExchangeUpdateDateTime = new DateTime(2000, 1, 1, 18, 0, 0), HolidayList = { DateTime.Today.AddDays(10), DateTime.Today.AddMonths(-7) } } };
                Call("pageEditions_Enter", null, EventArgs.Empty);
                DataRow row = Field<DataTable>("dataEditions").Rows.Cast<DataRow>().Single();
                Assert.Equal("au", row["edidatabase"]);
                Assert.Equal("Prices\nVolumes", row["edikeycontents"]);
                Call("pageHolidays_Enter", null, EventArgs.Empty);
                Assert.Equal(new object[] { DateTime.Today.AddDays(10), "ASX close", "au" }, Field<DataTable>("dataHolidays").Rows.Cast<DataRow>().Single().ItemArray);

                typeof(MainForm).GetField("displayExchange", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, "pictureExchDetASX");
                Call("pageMktFutTZ_Enter", null, EventArgs.Empty);
                Assert.Contains("ASX", Field<Control>("labelExchDetTitle").Text);
                Assert.Equal("ASX close", Field<Control>("labelExchDetNextName").Text);
                Call("pageMktFutTZ_Leave", null, EventArgs.Empty);
            }
            finally
            {
                G.Cfg.PS.Editions = old;
            }
        }

        [Fact]
        public void WorldClockShowsEachCitysTime()
        {
            var utc = new DateTime(2024, 1, 15, 12, 0, 0);
            Assert.Equal(new DateTime(2024, 1, 15, 21, 0, 0), MainForm.CityTime("Asia/Tokyo", "Tokyo Standard Time", utc));
            Assert.Equal(new DateTime(2024, 1, 15, 7, 0, 0), MainForm.CityTime("America/New_York", "Eastern Standard Time", utc));
            Call("mktStkTZ_Enter", null, EventArgs.Empty);
            Assert.Matches(@"^\d\d/\d\d \d\d:\d\d$", Form.Controls.Find("lblTZ_Tokyo", true).Single().Text);
            Call("mktStkTZ_Leave", null, EventArgs.Empty);
        }
    }
}
