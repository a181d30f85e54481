using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EllaRel.DataAccess;
using EllaRel.WatchListLibrary;
using Microsoft.Win32;
using Nis.Data;
using Xunit;
using static Alvolix.Tests.DataAccessFixture;

namespace Alvolix.Tests
{
    [CollectionDefinition("WatchLists", DisableParallelization = true)]
    public class WatchListCollection { }

    // The watch-list screens (library control, FormWLMaker and their dialogs) on the fixture
    // database, with a navigation tree of one node, "US Equities on NYSE" (a1.exchid=1). Dialogs are answered by a timer on the UI loop, as a user would.
    [Collection("WatchLists")]
    public class WatchListTests : IClassFixture<DataAccessFixture>, IDisposable
    {
        public WatchListTests(DataAccessFixture fx) { AddNavtree(); }

        public void Dispose()
        {
            Sql("core_us.ngdb", "UPDATE asset SET exchid=1");
            foreach (string f in Directory.GetFiles(Api.WatchlistPath, "*.wl?")) File.Delete(f);
        }

        /// <summary>The navigation tables in core.ngdb.</summary>
        public static void AddNavtree()
        {
            Sql("core.ngdb", "CREATE TABLE IF NOT EXISTS navtree(navid INTEGER, description TEXT, dbs TEXT, parentnavid INTEGER, tables TEXT, tableswhere TEXT, subsetspresent INTEGER, pcode INTEGER, recordstatus INTEGER, printorder INTEGER)");
            Sql("core.ngdb", "CREATE TABLE IF NOT EXISTS navtreefiltergroup(filtergroupid INTEGER, filtergroupname TEXT, filtergrouptype TEXT, filterdependency TEXT, tabgroup TEXT, tabgroupid INTEGER, defaultfilterid INTEGER, navids TEXT, recordstatus INTEGER, pcode INTEGER, printorder INTEGER)");
            Sql("core.ngdb", "CREATE TABLE IF NOT EXISTS navtreefilter(filterid INTEGER, filtergroupid INTEGER, filterdependency TEXT, filtername TEXT, description TEXT, tables TEXT, joinwhere TEXT, filterwhere TEXT, printorder INTEGER, navids TEXT, filtergroupdependency TEXT, recordstatus INTEGER, pcode INTEGER)");
            Sql("core.ngdb", "CREATE TABLE IF NOT EXISTS navtreetabgroup(tabgroupid INTEGER, tabgroupname TEXT, printorder INTEGER, recordstatus INTEGER)");
            Sql("core.ngdb", "DELETE FROM navtree");
            Sql("core.ngdb", "INSERT INTO navtree VALUES (1,'US Equities on NYSE','us',0,'','a1.exchid=1',0,1,1,1)");
        }

        static void Sql(string file, string sql)
        {
            using (NisDBConnection con = new NisDBConnection("Data Source=" + typeof(Api).GetField("globalNgdbPath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) + file + ";version=3"))
            {
                con.Open();
                new NisDBCommand(sql, con).ExecuteNonQuery();
            }
        }

        static void SaveStatic(string name, params int[] ids)
        {
            new Watchlist(name, WatchListType.Static, Watchlist.WLLoadType.Fast) { AssetIdList = new HashSet<int>(ids) }.Save();
        }

        static Watchlist Load(string file) { return new Watchlist(Path.Combine(Api.WatchlistPath, file), Watchlist.WLLoadType.Fast); }

        static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>Fills the first T dialog that opens and presses its OK (or the named button).</summary>
        static void Answer<T>(Action<T> fill, string button = "OK") where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                timer.Stop();
                fill(f);
                f.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            };
            timer.Start();
        }

        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        static WatchlistLibraryUserControl ShowLibrary(Form host)
        {
            WatchlistLibraryUserControl lib = new WatchlistLibraryUserControl();
            host.Controls.Add(lib);
            host.Show();
            Pump(300);
            return lib;
        }

        // Jobs

        [Fact]
        public void MakerOffersNoNavigationTreeWithoutThePackageMask()
        {
            // The package mask (plastupdate) is a privilege that nothing here writes: the maker
            // opens, and its tree offers none of the database's navigation nodes.
            FormWLMaker maker = new FormWLMaker(new GlobalsForNavtreeStuff(), false, "");
            maker.Show();
            Pump(800);
            Assert.Empty(Field<BrightIdeasSoftware.TreeListView>(maker, "tv").Objects.Cast<NavTreeItem>());
            maker.Close();
        }

        [Fact]
        public void LibraryListsCombinesAsUnionThenEditsToIntersection()
        {
            SaveStatic("A", Aaa);
            SaveStatic("B", Aaa, Bbb);
            using (Form host = new Form())
            {
                WatchlistLibraryUserControl lib = ShowLibrary(host);
                Assert.True(lib.ContainsWatchlist("A") && lib.ContainsWatchlist("B"));
                Assert.Equal("", lib.SelectedWatchlistName);  // nothing ticked yet
                lib.SelectedWatchlistName = "A";
                lib.SelectedWatchlistName = "B";
                Answer<FormWatchListCombineEdit>(f => f.tbName.Text = "AB");
                Call(lib, "combine");

                Watchlist ab = Load("AB.wlc");
                Assert.Equal(WatchListType.Set, ab.WatchListType);
                Assert.Equal(new[] { "A", "B" }, ab.CombinedWatchlists.Select(c => c.Name));
                Assert.Equal(new[] { Aaa, Bbb }, ab.AssetIdList.OrderBy(i => i));
                Assert.Equal("Set", lib.GetWatchlistItem("AB").WLType);

                lib.SelectedWatchlistName = "AB";
                Answer<FormWatchListCombineEdit>(f => f.rbIntersection.Checked = true);
                Call(lib, "btnModify_Click", null, EventArgs.Empty);
                Assert.Equal(WatchListCombineType.Intersection, Load("AB.wlc").CombineMethod);
                Assert.Equal(new[] { Aaa }, Load("AB.wlc").AssetIdList);
            }
        }

        [Fact]
        public void RenameMovesTheFilesAndTheCombinedReferenceAndDeleteRemovesThem()
        {
            SaveStatic("Old", Bbb);
            SaveStatic("Other", Aaa);
            Watchlist both = new Watchlist("Both", WatchListType.Set, Watchlist.WLLoadType.Fast);
            both.CombinedWatchlists = new List<WatchListCombineItem> { new WatchListCombineItem("Old", true), new WatchListCombineItem("Other", true) };
            both.BuildAssetListFromCombined();
            both.Save();
            UpdateDynamicWatchlistConstituents.RefreshTextfiles("*");
            using (Form host = new Form())
            {
                WatchlistLibraryUserControl lib = ShowLibrary(host);
                lib.SelectedWatchlistName = "Old";
                Answer<FormWatchListNameEdit>(f => f.tbName.Text = "New");
                Call(lib, "rename");

                Assert.False(File.Exists(Path.Combine(Api.WatchlistPath, "Old.wls")));
                Assert.False(File.Exists(Path.Combine(Api.WatchlistPath, "txt", "Old.txt")));
                Assert.Equal(new[] { Bbb }, Load("New.wls").AssetIdList);
                Assert.Equal(new[] { "New", "Other" }, Load("Both.wlc").CombinedWatchlists.Select(c => c.Name));
                Assert.True(File.Exists(Path.Combine(Api.WatchlistPath, "txt", "New.txt")));

                lib.SelectedWatchlistName = "Both";
                Assert.True(lib.DeleteSelectedWatchlists());
                Assert.False(File.Exists(Path.Combine(Api.WatchlistPath, "Both.wlc")));
                Assert.False(lib.ContainsWatchlist("Both"));
            }
        }

        [Fact]
        public void MakerSearchesRemovesFromAndSavesAStaticList()
        {
            SaveStatic("Two", Aaa, Bbb);
            FormWLMaker maker = new FormWLMaker(new GlobalsForNavtreeStuff(), true, "Two");
            maker.Show();
            Pump(800);
            MyVirtualObjectListview contents = Field<MyVirtualObjectListview>(maker, "lv2");
            TextBox search = Field<TextBox>(maker, "tbNameSearch2");
            search.Text = "ALP";  // the contents search ignores case
            Call(maker, "tbSearch_KeyUp", search, new KeyEventArgs(Keys.P));
            Assert.Equal(new[] { "AAA" }, contents.Objects.Cast<Security>().Select(x => x.Symbol));

            contents.Items[0].Selected = true;
            Call(maker, "btnRemove_Click", null, EventArgs.Empty);
            search.Text = "";
            Call(maker, "tbSearch_KeyUp", search, new KeyEventArgs(Keys.Back));
            Call(maker, "btnSave_Click", null, EventArgs.Empty);
            maker.Close();

            Assert.Equal(new[] { Bbb }, Load("Two.wls").AssetIdList);
            Assert.Equal("BBB", File.ReadAllText(Path.Combine(Api.WatchlistPath, "txt", "Two.txt")).Trim());
        }

        [Fact]
        public void LibraryImportsClonesAndManagesDefaults()
        {
            string tickers = Path.Combine(Path.GetTempPath(), "wl-tickers.txt"), pre = Path.Combine(Api.WatchlistPath, "predefined");
            File.WriteAllText(tickers, "bbb, ZZZ\nAAA\n");
            Directory.CreateDirectory(pre);
            new Watchlist("Def", WatchListType.Static, Watchlist.WLLoadType.Fast) { AssetIdList = new HashSet<int> { Aaa }, Author = "Alvolix" }.Save(Path.Combine(pre, "Def.wls"));
            using (Form host = new Form())
            {
                WatchlistLibraryUserControl lib = ShowLibrary(host);
                Answer<FormWLImport>(f => { f.tbName.Text = "Imp"; f.tbFile.Text = tickers; }, "Import");
                Call(lib, "btnImport_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { Aaa, Bbb }, Load("Imp.wls").AssetIdList.OrderBy(i => i));  // unknown ZZZ left out

                lib.SelectedWatchlistName = "Imp";
                Answer<FormWatchListNameEdit>(f => f.tbName.Text = "Imp2");
                Call(lib, "btnClone_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { Aaa, Bbb }, Load("Imp2.wls").AssetIdList.OrderBy(i => i));
                Assert.True(lib.ContainsWatchlist("Imp2"));

                Answer<FormWatchListManageDefaults>(f => f.clbDefaults.SetItemChecked(0, true));
                Call(lib, "btnManageDefaults_Click", null, EventArgs.Empty);
                Assert.Equal("Alvolix", Load("Def.wls").Author);
                Answer<FormWatchListManageDefaults>(f => f.clbDefaults.SetItemChecked(0, false));
                Call(lib, "btnManageDefaults_Click", null, EventArgs.Empty);
                Assert.False(File.Exists(Path.Combine(Api.WatchlistPath, "Def.wls")) || File.Exists(Path.Combine(Api.WatchlistPath, "txt", "Def.txt")));
            }
            Directory.Delete(pre, true);
        }

        [Fact]
        public void ReEvaluationWithoutThePackageMaskLeavesADynamicListEmpty()
        {
            // The navigation tree, the filters and the list's query all test pcode against the
            // package mask (plastupdate), which nothing here writes: re-evaluating a dynamic list
            // on disk replaces its stored constituents with none.
            new Watchlist("Dyn", false) { AssetIdList = new HashSet<int> { Aaa, Bbb }, NavidSelected = 1 }.Save();
            UpdateDynamicWatchlistConstituents.ProcessWatchlist(Path.Combine(Api.WatchlistPath, "Dyn.wld"));
            Assert.Empty(Load("Dyn.wld").AssetIdList);
        }
    }
}
