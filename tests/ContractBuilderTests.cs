using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Alvolix.Classes;
using Alvolix.Forms.UserControlls;
using Xunit;

namespace Alvolix.Tests
{
    // The contract builder (ucContContracts_List and its dialogs) on definition files written into
    // the program folder, where the control reads and writes them. Dialogs are answered from a
    // timer running in their modal loop.
    public class ContractBuilderTests : IDisposable
    {
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        static string P(string file) => Path.Combine(Dir, file);
        readonly Form host = new Form();

        public ContractBuilderTests()
        {
            File.WriteAllText(P("alvolix.primary.cc"),
                "# Symbol, Name, TDay, CType, NumDays, months, elevate, back-month roll, roll type\n" +
                "\"&GC\", \"Gold\", \"FND\", \"Simple\", \"9\", \"2;4;6;8;10;12\", \"0\"\n" +
                "\"&CL\", \"Crude Oil\", \"LTD\", \"BackAdjusted\", \"9\", \"1;2;3\", \"1\", \"2\", \"BackmonthAuto\"\n" +
                "\"&ES\", \"E-mini\", \"LTD\", \"Proportional\", \"9\", \"\", \"0\"\n");
            File.WriteAllText(P("customized.cc"), "\"&GC_1\", \"Gold (1)\", \"0\", \"0\", \"5\", \"6;12\", \"0\" , \"1\" , \"0\"\n");
            File.WriteAllText(P("Gold (1).note.txt"), "old note");
            XMLTool.WriteToXmlFile(P("primarysettings.cfg"), new PDUContractPrimary { DaysBeforeFirstNoticeDate = 3, DaysBeforeLastTradingDay = 2 });
        }

        public void Dispose()
        {
            host.Dispose();
            foreach (string f in new[] { "alvolix.primary.cc", "customized.cc", "primarysettings.cfg", "Gold (1).note.txt", "Gold (2).note.txt" })
                File.Delete(P(f));
        }

        static T Get<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);

        // Runs act on the form of type T (titled title, if given) once its modal loop shows it.
        static void WhenShown<T>(Action<T> act, string title = null) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && (title == null || x.Text == title));
                if (f == null) return;
                timer.Stop();
                act(f);
            };
            timer.Start();
        }

        ucContContracts_List Open(bool customized = false)
        {
            var c = new ucContContracts_List();
            host.Controls.Clear();
            host.Controls.Add(c);
            host.Show();
            Get<CheckBox>(c, "checkBoxTabUserDefined").Checked = customized;
            Application.DoEvents();
            return c;
        }

        static string[] Shown(ucContContracts_List c) =>
            ((ArrayList)Get<DataGridView>(c, "dataGridViewContracts").DataSource).Cast<CCControllerItem>().Select(i => i.Symbol).ToArray();

        static void Select(ucContContracts_List c, string symbol)
        {
            DataGridView grid = Get<DataGridView>(c, "dataGridViewContracts");
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().First(r => ((CCControllerItem)r.DataBoundItem).Symbol == symbol).Selected = true;
        }

        [Fact]
        public void LoadsBothListsAppliesPrimarySettingsAndFiltersAndSearches()
        {
            var c = Open();
            Assert.Equal(new[] { "&GC", "&CL" }, Shown(c));   // &ES has no months: dropped
            CCControllerItem gc = c.listOfCC[0], cl = c.listOfCC[1];
            Assert.Equal(3, gc.NumDays);                       // FND: days before first notice
            Assert.Equal(2, cl.NumDays);                       // LTD: days before last trading day
            Assert.Equal(1, gc.NumBackmonthAutoRoll);
            Assert.Equal(RollType.UserDefined, gc.TypeOfRoll);
            Assert.Equal(RollType.BackmonthAuto, cl.TypeOfRoll);
            Assert.Equal("old note", c.userListOfCC.Single().UserNotes);

            Get<CheckBox>(c, "checkBoxFilterContractBackAdj").Checked = true;
            Assert.Equal(new[] { "&CL" }, Shown(c));
            Get<CheckBox>(c, "checkBoxAnyContractType").Checked = true;
            Get<CheckBox>(c, "checkBoxFilterRefFND").Checked = true;
            Assert.Equal(new[] { "&GC" }, Shown(c));
            Get<CheckBox>(c, "checkBoxAnyRefDay").Checked = true;

            // Typing in one search box puts the other back to its placeholder.
            Get<TextBox>(c, "textBoxSearchBySymbol").Text = "";
            Get<TextBox>(c, "textBoxSearchByName").Text = "CRUDE";
            typeof(ucContContracts_List).GetMethod("textBoxSearchByName_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { null, null });
            Assert.Equal(new[] { "&CL" }, Shown(c));
        }

        [Fact]
        public void CloneOfPrimaryGetsFreeNumberAndIsSaved()
        {
            var c = Open();
            Select(c, "&GC");
            WhenShown<frmContContracts_Edit>(f => Get<Button>(f, "buttonOk").PerformClick());
            Get<Button>(c, "buttonClone").PerformClick();

            Assert.True(Get<CheckBox>(c, "checkBoxTabUserDefined").Checked);
            CCControllerItem clone = Open(true).userListOfCC.Last();
            Assert.Equal(new object[] { "&GC_2", "Gold (2)", TradingDay.FND, 3, "2;4;6;8;10;12" },
                new object[] { clone.Symbol, clone.Name, clone.TDay, clone.NumDays, clone.ContractMonthsDelimited });
        }

        [Fact]
        public void EditOfCustomizedSavesListAndNote()
        {
            var c = Open(true);
            Select(c, "&GC_1");
            WhenShown<frmContContracts_Edit>(f =>
            {
                Get<ComboBox>(f, "comboBoxRollBefore").SelectedIndex = 1;   // FND
                Get<Button>(f, "buttonClear").PerformClick();
                Get<CheckBox>(f, "checkBoxMar").Checked = true;
                WhenShown<frmContContracts_NoteEdit>(n => { Get<TextBox>(n, "textBoxNotes").Text = "new note"; Get<Button>(n, "buttonOk").PerformClick(); });
                Get<Button>(f, "buttonAddEditNotes").PerformClick();
                Get<Button>(f, "buttonOk").PerformClick();
            });
            Get<Button>(c, "buttonEdit").PerformClick();

            Assert.Equal("\"&GC_1\", \"Gold (1)\", \"1\", \"0\", \"5\", \"3\", \"0\" , \"1\" , \"0\"", File.ReadAllText(P("customized.cc")).Trim());
            Assert.Equal("new note", File.ReadAllText(P("Gold (1).note.txt")));
            Assert.Equal("new note", Open(true).userListOfCC.Single().UserNotes);
        }

        [Fact]
        public void EditWithoutMonthsIsRefusedAndSavesNothing()
        {
            var c = Open(true);
            Select(c, "&GC_1");
            WhenShown<frmContContracts_Edit>(f =>
            {
                Get<Button>(f, "buttonClear").PerformClick();
                WhenShown<Form>(m => { m.Close(); WhenShown<frmContContracts_Edit>(e => e.Close()); }, "No months selected!");
                Get<Button>(f, "buttonOk").PerformClick();
            });
            Get<Button>(c, "buttonEdit").PerformClick();
            Assert.Equal("6;12", Open(true).userListOfCC.Single().ContractMonthsDelimited);
        }

        [Fact]
        public void DeleteAfterYesRemovesContractAndNote()
        {
            var c = Open(true);
            Select(c, "&GC_1");
            WhenShown<Form>(m => m.DialogResult = DialogResult.Yes, "Delete Customized Continuous Contract?");
            Get<Button>(c, "buttonDelete").PerformClick();

            Assert.Empty(c.userListOfCC);
            Assert.Equal("", File.ReadAllText(P("customized.cc")));
            Assert.False(File.Exists(P("Gold (1).note.txt")));
        }

        [Fact]
        public void PrimarySettingsDialogRewritesFileAndReappliesIt()
        {
            var c = Open();
            WhenShown<frmContContracts_PrimaryEdit>(f =>
            {
                Get<CheckBox>(f, "checkBoxContractsMonthsMajor").Checked = false;
                Get<NumericUpDown>(f, "numericUpDownDaysBeforeFND").Value = 7;
                Get<Button>(f, "buttonOk").PerformClick();
            });
            Get<Button>(c, "buttonDefaultSettings").PerformClick();

            Assert.Equal(7, XMLTool.ReadFromXmlFile<PDUContractPrimary>(P("primarysettings.cfg")).DaysBeforeFirstNoticeDate);
            CCControllerItem gc = c.listOfCC[0];
            Assert.Equal(new[] { 7, 12 }, new[] { gc.NumDays, gc.ContractMonthsList.Count });
        }
    }
}
