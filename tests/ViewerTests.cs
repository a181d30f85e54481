using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Alvolix.dView;
using BrightIdeasSoftware;
using EllaRel.DataAccess;
using EllaRel.WatchListLibrary;
using Xunit;
using static Alvolix.Tests.DataAccessFixture;

namespace Alvolix.Tests
{
    // The viewer's main window (NDViewer.exe) on the fixture database, driven through its own
    // handlers. Run under xvfb-run with MONO_IOMAP=all.
    public class ViewerTests : IClassFixture<DataAccessFixture>, IDisposable
    {
        static readonly string Overrides = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "uioverrides.xml");
        readonly string watchlist;

        public ViewerTests(DataAccessFixture fx)
        {
            File.Delete(Overrides);
            Watchlist wl = new Watchlist("Viewer", true);
            wl.AssetIdList.Add(Aaa);
            wl.AssetIdList.Add(Bbb);
            wl.Save();
            watchlist = Path.GetFullPath(fx.Dir + "Configuration/Watchlists/Viewer.wls");
        }

        public void Dispose() { File.Delete(Overrides); }

        static T F<T>(Form f, string name) { return (T)typeof(FormMainNISdView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f); }
        static void Call(Form f, string name, params object[] args) { typeof(FormMainNISdView).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, args); }

        static void Click(Form f, string button, string handler)
        {
            RibbonButton b = F<RibbonButton>(f, button);
            b.Checked = true;
            Call(f, handler, b, EventArgs.Empty);
        }

        static string Count(Form f) { return F<ToolStripStatusLabel>(f, "tsslblPriceRecCount").Text; }

        static FormMainNISdView Open(params string[] args)
        {
            FormMainNISdView f = new FormMainNISdView(args);
            f.Show();
            Application.DoEvents();
            return f;
        }

        // Opens the form on "database us" and shows AAA's bars.
        static FormMainNISdView OpenOnAaa()
        {
            FormMainNISdView f = Open("database", "us");
            F<FastDataListView>(f, "fastDataListViewSecurities").SelectedIndex = 0;
            Application.DoEvents();
            return f;
        }

        [Fact]
        public void StartsOnTheDatabaseOrTheWatchListNamedInItsArguments()
        {
            using (FormMainNISdView f = Open("database", "us"))
            {
                Assert.Equal("US Equities", ((DatabaseNameItem)F<FastDataListView>(f, "fastDataListViewDatabases").SelectedObject).DatabaseName);
                Assert.Equal(2, F<FastDataListView>(f, "fastDataListViewSecurities").Items.Count);
            }
            using (FormMainNISdView f = Open("watchlist", watchlist))
            {
                Assert.Same(F<TabPage>(f, "tabPageWatchList"), F<TabControl>(f, "tabControlLeftSideBarTop").SelectedTab);
                Assert.Equal("Viewer", ((UnloadedWatchlist)F<FastDataListView>(f, "fastDataListViewWatchlists").SelectedObject).Name);
                Assert.Equal(2, F<FastDataListView>(f, "fastDataListViewSecurities").Items.Count);
            }
        }

        [Fact]
        public void ShowsTheBarsOfEachPeriodRangeAndPadding()
        {
            using (FormMainNISdView f = OpenOnAaa())
            {
                Click(f, "ribbonButtonDatePadNone", "ribbonButtonDatePadNone_Click");
                Assert.Equal("Price Record Count: 39", Count(f));  // weekdays less the gap and the stored holiday
                Click(f, "ribbonButtondatePadMarket", "ribbonButtonDatePadNone_Click");
                Assert.Equal("Price Record Count: 40", Count(f));
                Click(f, "ribbonButtonDatePadWeekdays", "ribbonButtonDatePadNone_Click");
                Assert.Equal("Price Record Count: 43", Count(f));
                Click(f, "ribbonButtonDatePadCal", "ribbonButtonDatePadNone_Click");
                Assert.Equal("Price Record Count: 59", Count(f));
                Click(f, "ribbonButtonPeriodMonthly", "OnClickRangeType");
                Assert.Equal("Price Record Count: 2", Count(f));

                Click(f, "ribbonButtonDatePadNone", "ribbonButtonDatePadNone_Click");
                Click(f, "ribbonButtonPeriodDaily", "OnClickRangeType");
                F<NumericUpDown>(f, "numericUpDown1").Value = 5;
                Click(f, "ribbonButtonShowLast", "ribbonButtonRangeShowAll_Click");
                Assert.Equal("Price Record Count: 5 of 39 ", Count(f));
                F<DateTimePicker>(f, "dtpTo").Value = new DateTime(2024, 2, 9, 12, 0, 0);
                F<DateTimePicker>(f, "dtpFrom").Value = new DateTime(2024, 2, 5, 12, 0, 0);
                Click(f, "ribbonButtonShowDefinedRange", "ribbonButtonRangeShowAll_Click");
                Assert.Equal("Price Record Count: 5 of 39", Count(f));  // 5 to 9 Feb
            }
        }

        [Fact]
        public void PreviousAfterChoosingTheDatabaseAgainShowsTheLastSecurity()
        {
            using (FormMainNISdView f = OpenOnAaa())
            {
                FastDataListView databases = F<FastDataListView>(f, "fastDataListViewDatabases");
                Call(f, "fastDataListViewDatabases_SelectedIndexChanged", databases, EventArgs.Empty);  // deselects the securities
                Call(f, "ribbonButtonScrollPrevious_Click", null, EventArgs.Empty);
                Assert.Equal(1, F<FastDataListView>(f, "fastDataListViewSecurities").SelectedIndex);
                Assert.Equal("Symbol: BBB", F<ToolStripStatusLabel>(f, "toolStripStatusLabelCode").Text);
            }
        }

        [Fact]
        public void ShowsTheTurnoverColumnInTheLibrarysFormat()
        {
            using (FormMainNISdView f = OpenOnAaa())
            {
                OLVColumn turnover = F<OLVColumn>(f, "olvColumnAux1");
                Assert.Equal("Turnover", turnover.Text);
                Assert.Equal("10,500", turnover.GetStringValue(F<FastDataListView>(f, "fastDataListViewPriceData").GetItem(0).RowObject));  // 2 Jan: 10.5 * 1000
                Assert.Equal(10500f, ((RecStringOHLC)F<FastDataListView>(f, "fastDataListViewPriceData").GetItem(0).RowObject).TurnOver);
                Assert.Equal(7f, new ChartRecOHLC(DateTime.Today, 1, 1, 1, 1, 1, 7f, 0).TurnOver);
            }
        }

        [Fact]
        public void KeepsHiddenColumnsInTheOverridesFile()
        {
            using (FormMainNISdView f = OpenOnAaa())
            {
                Assert.True(F<OLVColumn>(f, "olvColumnVolume").IsVisible);
                ToolStripMenuItem volume = new ToolStripMenuItem("Volume") { CheckState = CheckState.Checked };
                Call(f, "cmsColumnVisibility_ItemClicked", null, new ToolStripItemClickedEventArgs(volume));
                Assert.False(F<OLVColumn>(f, "olvColumnVolume").IsVisible);
            }
            Assert.Contains("<FieldName>Volume</FieldName>", File.ReadAllText(Overrides));
            using (FormMainNISdView f = OpenOnAaa())
            {
                Assert.False(F<OLVColumn>(f, "olvColumnVolume").IsVisible);
                Call(f, "cmsColumnVisibility_ItemClicked", null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem("Reset Columns to Defaults")));
                Assert.True(F<OLVColumn>(f, "olvColumnVolume").IsVisible);
            }
        }
    }
}
