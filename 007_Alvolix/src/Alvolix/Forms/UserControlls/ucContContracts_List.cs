/*
 * Shows two lists of continuous-contract definitions, a primary list read from alvolix.primary.cc
 * and a customized list read from customized.cc, both in the application's base directory, and
 * lets the user filter, clone, edit and delete them. The constructor loads both CSV files, then
 * the primary settings XML, and only when that succeeds applies those settings to the primary
 * items and fills the grid. Every filter, search or tab change goes through populateGuiWithCCList,
 * which rebuilds the grid's data source from the list of the active tab. Clone, edit and delete
 * change userListOfCC in memory and then rewrite customized.cc and the per-contract note files
 * through saveCustomizedCC.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Alvolix.Classes;
using Microsoft.VisualBasic.FileIO;
using System.IO;

namespace Alvolix.Forms.UserControlls
{
    public partial class ucContContracts_List : UserControl
    {
        /// <summary>
        /// Items from alvolix.primary.cc, shown on the Primary tab; replaced wholesale each time
        /// loadEllaRelFromDisk runs.
        /// </summary>
        public List<CCControllerItem> listOfCC = new List<CCControllerItem>();
        /// <summary>
        /// Items from customized.cc, shown on the Customized tab; this list is what
        /// saveCustomizedCC writes back to disk.
        /// </summary>
        public List<CCControllerItem> userListOfCC = new List<CCControllerItem>();
        /// <summary>
        /// Re-entrancy guard for checkBoxToggleFilters, which sets the Checked state of the very
        /// boxes whose CheckedChanged event calls it.
        /// </summary>
        bool inFilterCheckBoxToggleContract = false;
        /// <summary>
        /// Re-entrancy guard for toggleCheckBoxFiltersRefDay, for the same reason as the
        /// contract-type guard.
        /// </summary>
        bool inFilterCheckBoxToggleRefDay = false;
        /// <summary>
        /// Set by loadPrimarySettings when primarysettings.cfg is missing or unreadable; it is
        /// never cleared there, so callers reset it first.
        /// </summary>
        bool failedToLoad = false;

        /// <summary>
        /// Null until loadPrimarySettings reads it successfully; updateUsingPrimarySettings
        /// dereferences it.
        /// </summary>
        Classes.PDUContractPrimary primarySettings;

        public ucContContracts_List()
        {            
            InitializeComponent();
            loadEllaRelFromDisk();
            loadCuistomizedDataFromDisk();

            // Reset before the load so the check below reflects only this attempt.
            failedToLoad = false;
            loadPrimarySettings();
            if (failedToLoad)
            {
                MessageBox.Show(@"Unable to correctly load or populate the Contract Builder panel!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here skips updateUsingPrimarySettings, which would dereference a null
                // primarySettings. Both lists are already loaded, but the grid is not populated.
                return;
            }
            
            updateUsingPrimarySettings();
            
            // The Customized tab starts unchecked, so this shows the primary list. Button
            // visibility is not set here; the designer defaults (Clone and Primary Settings shown,
            // Edit and Delete hidden) already match the Primary tab.
            populateGuiWithCCList();
        }

        /// <summary>
        /// Overwrites per-item values of every primary item with the global primary settings;
        /// customized items are left alone. Must run after both loadEllaRelFromDisk and a
        /// successful loadPrimarySettings.
        /// </summary>
        private void updateUsingPrimarySettings()
        {
            List<int> allMonths = new List<int>();
            allMonths.Add(1);
            allMonths.Add(2);
            allMonths.Add(3);
            allMonths.Add(4);
            allMonths.Add(5);
            allMonths.Add(6);
            allMonths.Add(7);
            allMonths.Add(8);
            allMonths.Add(9);
            allMonths.Add(10);
            allMonths.Add(11);
            allMonths.Add(12);

            foreach (CCControllerItem item in listOfCC)
            {                
                // An item whose RollBefore is FND takes the days-before-first-notice setting; any
                // other value takes the days-before-last-trading-day setting.
                if (item.RollBefore == TradingDay.FND)
                {
                    item.NumDays = primarySettings.DaysBeforeFirstNoticeDate;
                }
                else
                {
                    item.NumDays = primarySettings.DaysBeforeLastTradingDay;
                }
                item.ElevatePricesToAvoidNegatives = primarySettings.ElevateBackAdjusted;
                // When ContractsMonthsMajor is false, each primary item's month list is replaced
                // with all twelve months, 1 through 12.
                if (!primarySettings.ContractsMonthsMajor)
                {
                    item.ContractMonthsList = allMonths;
                }
            }
        }

        /// <summary>
        /// Clears and reloads the primary list; buttonDefaultSettings_Click calls it again so that
        /// settings are re-applied to freshly read items.
        /// </summary>
        private void loadEllaRelFromDisk()
        {
            listOfCC = new List<CCControllerItem>();

            string workingFile = "alvolix.primary.cc";
            workingFile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, workingFile);

            loadFile(workingFile, true);
        }

        /// <summary>
        /// Clears and reloads the customized list, including each item's note file.
        /// </summary>
        private void loadCuistomizedDataFromDisk()
        {
            userListOfCC = new List<CCControllerItem>();

            string workingFile = "customized.cc";
            workingFile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, workingFile);

            loadFile(workingFile, false);
        }

        /// <summary>
        /// Parses one CSV file into CCControllerItem objects. The flag chooses the target list:
        /// true goes to listOfCC, false goes to userListOfCC and also loads the item's note. A
        /// missing file leaves the target list empty.
        /// </summary>
        private void loadFile(string workingFile , bool alvolixPrimary)
        {
            if (File.Exists(workingFile))
            {
                using (TextFieldParser parser = new TextFieldParser(workingFile))
                {
                    // Lines starting with # are skipped, and quoted fields may contain commas.
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;

                    while (!parser.EndOfData)
                    {
                        // Any exception in a row, such as a bad enum name or a non-numeric month,
                        // drops just that row and parsing continues with the next line.
                        try
                        {
                            string[] fields = parser.ReadFields();

                            CCControllerItem ccItem = new CCControllerItem();
                            ccItem.Symbol = safeGetField(fields, 0);
                            ccItem.Name = safeGetField(fields, 1);

                            // Enum.Parse accepts either a member name or its numeric value, so
                            // this reads both hand-written names and the integers saveCustomizedCC
                            // writes. A missing column gives "", which throws, so columns 2 and 3
                            // are effectively required.
                            ccItem.TDay = (TradingDay)Enum.Parse(typeof(TradingDay), safeGetField(fields, 2));
                            ccItem.CType = (ContractType)Enum.Parse(typeof(ContractType), safeGetField(fields, 3));
                            ccItem.NumDays = Convert.ToInt32(safeGetField(fields, 4));
                            // Column 5 holds months separated by semicolons, for example
                            // "3;6;9;12" gives 3, 6, 9 and 12. An empty column splits to one ""
                            // element, which Convert.ToInt32 rejects, so the row is dropped.
                            string[] items = safeGetField(fields, 5).Split(';');
                            foreach (string item in items)
                            {
                                int num = Convert.ToInt32(item);
                                ccItem.ContractMonthsList.Add(num);
                            }

                            // Only the exact text "1" means true; a missing column 6 gives "" and
                            // so false.
                            ccItem.ElevatePricesToAvoidNegatives = fieldToBoolean(safeGetField(fields, 6));

                            // Columns 7 and 8 are optional. Blank or absent values default to one
                            // back month and RollType.UserDefined.
                            string field = safeGetField(fields, 7);
                            if (field != "")
                            {
                                ccItem.NumBackmonthAutoRoll = Convert.ToInt32(field);
                            }
                            else
                            {
                                ccItem.NumBackmonthAutoRoll = 1;
                            }

                            field = safeGetField(fields, 8);
                            if (field != "")
                            {
                                ccItem.TypeOfRoll = (RollType)Enum.Parse(typeof(RollType), field);
                            }
                            else
                            {
                                ccItem.TypeOfRoll = RollType.UserDefined;
                            }

                            if (alvolixPrimary)
                            {
                                listOfCC.Add(ccItem);
                            }
                            else
                            {
                                userListOfCC.Add(ccItem);
                                // The note is looked up by the item's Name as "<Name>.note.txt" in
                                // the base directory.
                                ccItem.UserNotes = loadUserNote(ccItem.Name);
                            }
                        }
                        catch
                        {
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns "" instead of throwing when the array is null or shorter than index v + 1. For a
        /// 5-field row, index 7 gives "".
        /// </summary>
        private string safeGetField(string[] fields, int v)
        {            
            if ((fields == null) || (fields.Length <= v))
            {
                return "";
            }
            return fields[v];
        }

        private bool fieldToBoolean(string v)
        {
            if (v == "1") return true;
            return false;
        }

        /// <summary>
        /// Reads primarysettings.cfg with XMLTool. On failure it only sets failedToLoad, and
        /// primarySettings keeps whatever value it already had.
        /// </summary>
        private void loadPrimarySettings()
        {
            string filename = "primarysettings.cfg";
            filename = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, filename);
            if (System.IO.File.Exists(filename))
            {
                try
                {
                    primarySettings = Classes.XMLTool.ReadFromXmlFile<Classes.PDUContractPrimary>(filename);
                }
                catch
                {
                    failedToLoad = true;
                }
            }
            else {
                failedToLoad = true;
            }
        }

        /// <summary>
        /// Replaces primarySettings with a new default instance and writes it to
        /// primarysettings.cfg, overwriting any existing file. Returns false if construction or
        /// writing throws.
        /// </summary>
        private bool createBasicPrimarySettings()
        {
            bool result = true;

            string filename = "primarysettings.cfg";
            filename = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, filename);

            try
            {
                primarySettings = new Classes.PDUContractPrimary();
                Classes.XMLTool.WriteToXmlFile<Classes.PDUContractPrimary>(filename, primarySettings, false);
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns the text of "&lt;name&gt;.note.txt" from the base directory, or "" if the file
        /// is absent or cannot be read.
        /// </summary>
        private string loadUserNote(string name)
        {            
            string note = "";
            string workingFile = name + ".note.txt";
            workingFile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, workingFile);
            if (System.IO.File.Exists(workingFile))
            {
                try
                {
                    note = System.IO.File.ReadAllText(workingFile);
                }
                catch
                {
                    note = "";
                }
            }
            return note;
        }        

        /// <summary>
        /// Single entry point for refreshing the grid. It picks the list by tab, so it must run
        /// after any change to the tabs, filters, search text or lists.
        /// </summary>
        private void populateGuiWithCCList()
        {
            if (checkBoxTabUserDefined.Checked)
            {
                populateUsing(userListOfCC);
            }
            else {
                populateUsing(listOfCC);
            }
        }

        /// <summary>
        /// Builds a fresh ArrayList of the items that pass three checks in turn: contract type,
        /// reference day, then search text. Binding a new list each time means rows always reflect
        /// the current filter state.
        /// </summary>
        private void populateUsing(List<CCControllerItem> interlalistOfCC)
        {
            ArrayList arrayList = new ArrayList();

            foreach (CCControllerItem item in interlalistOfCC)
            {
                // An "Any" box passes every item. Because the toggle handlers keep exactly one box
                // checked per group, only one clause here can be true at a time.
                if ( (((item.CType == ContractType.Simple)       &&  checkBoxFilterContractSimple.Checked) || 
                     ((item.CType == ContractType.BackAdjusted)  &&  checkBoxFilterContractBackAdj.Checked) ||
                     ((item.CType == ContractType.Proportional)  &&  checkBoxFilterContractPromAdj.Checked) ||
                     checkBoxAnyContractType.Checked))
                {
                    if (((item.TDay == TradingDay.LTD) && checkBoxFilterRefLTD.Checked) 
                        || 
                        ((item.TDay == TradingDay.FND) && checkBoxFilterRefFND.Checked) 
                         || 
                        checkBoxAnyRefDay.Checked)
                    {
                        // && binds tighter than ||. An item passes when both boxes are empty or
                        // show their placeholder, or when its Name contains the name text, or when
                        // its Symbol contains the symbol text, all compared in lower case.
                        // Example: symbol box "6a" with the name box on its placeholder matches
                        // "&6A" through the symbol test. An empty box with the other on its
                        // placeholder shows everything.
                        if (((textBoxSearchByName.Text == "") || (textBoxSearchByName.Text.ToLower().Equals("search by name"))) &&
                            ((textBoxSearchBySymbol.Text == "") || (textBoxSearchBySymbol.Text.ToLower().Equals("search by symbol"))) 
                            ||
                            ((item.Name.ToLower().Contains(textBoxSearchByName.Text.ToLower())) ||
                             (item.Symbol.ToLower().Contains(textBoxSearchBySymbol.Text.ToLower())))
                            )
                        {
                            arrayList.Add(item);
                        }
                    }
                }
            }

            // Replaces the designer's BindingSource. Each row's DataBoundItem is then the
            // CCControllerItem itself, which the click and tooltip handlers rely on.
            dataGridViewContracts.DataSource = arrayList;
        }

        

        private void tempMakeFakeCC()
        {
            CCControllerItem ccItem;

            ccItem = new CCControllerItem();
            ccItem.Symbol = "&6A";
            ccItem.Name = "Australian Dollar";
            ccItem.ContractMonthsList.Add(3);
            ccItem.ContractMonthsList.Add(6);
            ccItem.ContractMonthsList.Add(9);
            ccItem.ContractMonthsList.Add(12);
            ccItem.TDay = TradingDay.LTD;
            ccItem.CType = ContractType.Simple;
            ccItem.NumDays = 3;
            listOfCC.Add(ccItem);

            ccItem = new CCControllerItem();
            ccItem.Symbol = "&6A_B";
            ccItem.Name = "Australian Dollar";
            ccItem.ContractMonthsList.Add(3);
            ccItem.ContractMonthsList.Add(6);
            ccItem.ContractMonthsList.Add(9);
            ccItem.ContractMonthsList.Add(12);
            ccItem.TDay = TradingDay.LTD;
            ccItem.CType = ContractType.BackAdjusted;
            ccItem.NumDays = 3;
            listOfCC.Add(ccItem);

            ccItem = new CCControllerItem();
            ccItem.Symbol = "&6B";
            ccItem.Name = "Australian Dollar";
            ccItem.ContractMonthsList.Add(3);
            ccItem.ContractMonthsList.Add(6);
            ccItem.ContractMonthsList.Add(9);
            ccItem.ContractMonthsList.Add(12);
            ccItem.TDay = TradingDay.LTD;
            ccItem.CType = ContractType.Simple;
            ccItem.NumDays = 3;
            listOfCC.Add(ccItem);

            ccItem = new CCControllerItem();
            ccItem.Symbol = "&6B_CCB";
            ccItem.Name = "Australian Dollar";
            ccItem.ContractMonthsList.Add(3);
            ccItem.ContractMonthsList.Add(6);
            ccItem.ContractMonthsList.Add(9);
            ccItem.ContractMonthsList.Add(12);
            ccItem.TDay = TradingDay.LTD;
            ccItem.CType = ContractType.BackAdjusted;
            ccItem.NumDays = 3;
            listOfCC.Add(ccItem);
        }        

        /// <summary>
        /// Placeholder handling: on focus the grey hint text is cleared and the text turns normal.
        /// The comparison ignores case, so a box holding "SEARCH BY SYMBOL" is cleared too.
        /// </summary>
        private void textBoxSearchBySymbol_Enter(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox.Text.ToLower().Equals("search by symbol"))
            {
                textBox.Text = "";
                textBox.ForeColor = SystemColors.WindowText;
            }
        }

        /// <summary>
        /// When focus leaves a blank or whitespace-only box, the grey hint is restored.
        /// populateUsing treats that hint as an empty search.
        /// </summary>
        private void textBoxSearchBySymbol_Leave(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox.Text.Trim().Equals(""))
            {
                textBox.Text = "Search by Symbol";
                textBox.ForeColor = SystemColors.GrayText;
            }
        }

        private void textBoxSearchByName_Enter(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox.Text.ToLower().Equals("search by name"))
            {
                textBox.Text = "";
                textBox.ForeColor = SystemColors.WindowText;
            }
        }

        private void textBoxSearchByName_Leave(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox.Text.Trim().Equals(""))
            {
                textBox.Text = "Search by Name";
                textBox.ForeColor = SystemColors.GrayText;
            }
        }

        /// <summary>
        /// Keeps the two tab boxes mutually exclusive. Setting the other box to the value it
        /// already holds raises no CheckedChanged, so the back-and-forth between the two handlers
        /// stops after one round.
        /// </summary>
        private void checkBoxTabDefault_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxTabUserDefined.Checked = !checkBoxTabDefault.Checked;
            
            setupButtons();
            setTabCheckColors();            
            populateGuiWithCCList();
        }

        

        private void setTabCheckColors()
        {
            if (checkBoxTabDefault.Checked)
            {
                checkBoxTabDefault.ForeColor = Color.White;
            }
            else {
                checkBoxTabDefault.ForeColor = SystemColors.ControlText;
            }

            if (checkBoxTabUserDefined.Checked)
            {
                checkBoxTabUserDefined.ForeColor = Color.White;
            }
            else {
                checkBoxTabUserDefined.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Only sets the opposite tab. Button setup and the grid refresh happen in
        /// checkBoxTabDefault_CheckedChanged, which fires whenever this assignment changes its
        /// state.
        /// </summary>
        private void checkBoxTabUserDefined_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxTabDefault.Checked = !checkBoxTabUserDefined.Checked;
            setTabCheckColors();            
        }

        /// <summary>
        /// Fills the parent container once the control is loaded.
        /// </summary>
        private void ucContContracts_List_Load(object sender, EventArgs e)
        {
            this.Dock = DockStyle.Fill;
            
        }

        

        /// <summary>
        /// Makes the four contract-type buttons behave like radio buttons. The sender is forced
        /// back to checked, so clicking the active button cannot leave the group empty. Each
        /// Checked assignment re-raises this handler, and the guard makes those nested calls return
        /// at once.
        /// </summary>
        private void checkBoxToggleFilters(object sender, EventArgs e)
        {
            if (inFilterCheckBoxToggleContract) return;
            inFilterCheckBoxToggleContract = true;

            ((CheckBox)sender).Checked = true;
            if ((CheckBox)sender != checkBoxAnyContractType) checkBoxAnyContractType.Checked = false;
            if ((CheckBox)sender != checkBoxFilterContractSimple) checkBoxFilterContractSimple.Checked = false;
            if ((CheckBox)sender != checkBoxFilterContractBackAdj) checkBoxFilterContractBackAdj.Checked = false;
            if ((CheckBox)sender != checkBoxFilterContractPromAdj) checkBoxFilterContractPromAdj.Checked = false;
            setFilterContractCheckBoxColors();

            populateGuiWithCCList();

            inFilterCheckBoxToggleContract = false;
        }

        private void setFilterContractCheckBoxColors()
        {
            if (checkBoxAnyContractType.Checked)
            {
                checkBoxAnyContractType.ForeColor = Color.White;
            }
            else {
                checkBoxAnyContractType.ForeColor = SystemColors.ControlText;
            }

            if (checkBoxFilterContractSimple.Checked)
            {
                checkBoxFilterContractSimple.ForeColor = Color.White;
            }
            else {
                checkBoxFilterContractSimple.ForeColor = SystemColors.ControlText;
            }

            if (checkBoxFilterContractBackAdj.Checked)
            {
                checkBoxFilterContractBackAdj.ForeColor = Color.White;
            }
            else {
                checkBoxFilterContractBackAdj.ForeColor = SystemColors.ControlText;
            }
            
            if (checkBoxFilterContractPromAdj.Checked)
            {
                checkBoxFilterContractPromAdj.ForeColor = Color.White;
            }
            else
            {
                checkBoxFilterContractPromAdj.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Typing in one search box resets the other to its placeholder, so only one search is
        /// active at a time.
        /// </summary>
        private void textBoxSearchBySymbol_KeyUp(object sender, KeyEventArgs e)
        {
            textBoxSearchByName.Text = "Search by Name";
            textBoxSearchByName.ForeColor = SystemColors.GrayText;
            populateGuiWithCCList();
        }

        private void textBoxSearchByName_KeyUp(object sender, KeyEventArgs e)
        {
            textBoxSearchBySymbol.Text = "Search by Symbol";
            textBoxSearchBySymbol.ForeColor = SystemColors.GrayText;            
            populateGuiWithCCList();
        }

        /// <summary>
        /// Serves both the Clone button (Primary tab) and the Edit button (Customized tab). Only
        /// the first selected row with a bound item is handled. The third constructor argument
        /// tells the form which tab it came from.
        /// </summary>
        private void buttonClone_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewContracts.SelectedRows)
            {
                CCControllerItem item = row.DataBoundItem as CCControllerItem;
                if (item != null)
                {
                    frmContContracts_Edit editForm = new frmContContracts_Edit(item, userListOfCC, checkBoxTabDefault.Checked);
                    if (editForm.ShowDialog() == DialogResult.OK)
                    {                        
                        // From the Primary tab the form's new item is appended as a new
                        // customization. From the Customized tab it replaces the first user item
                        // with the same Name, Symbol and CType; if none matches, nothing is saved.
                        if (checkBoxTabDefault.Checked)
                        {
                            userListOfCC.Add(editForm.ccNewUserItem);
                            saveCustomizedCC();
                        }
                        else {
                            for (int i = 0; i < userListOfCC.Count; i++)
                            {
                                if ((userListOfCC[i].Name == editForm.ccNewUserItem.Name) &&
                                    (userListOfCC[i].Symbol == editForm.ccNewUserItem.Symbol) && 
                                    (userListOfCC[i].CType == editForm.ccNewUserItem.CType))
                                {
                                    userListOfCC[i] = editForm.ccNewUserItem;
                                    saveCustomizedCC();
                                    break;
                                }
                            }
                        }

                        // Switches to the Customized tab so the result is visible. When this
                        // changes the state, the tab handler chain also updates the buttons and
                        // the grid.
                        checkBoxTabUserDefined.Checked = true;
                    }
                    break;
                }
            }
            populateGuiWithCCList();
        }

        /// <summary>
        /// Rewrites customized.cc from userListOfCC, writing enums as integers and months through
        /// ContractMonthsDelimited, the same column order loadFile reads. Note files are written
        /// only when the note has text or a file already exists, so clearing a note empties its old
        /// file.
        /// </summary>
        private void saveCustomizedCC()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CCControllerItem item in userListOfCC)
            {
                sb.AppendLine(
                                "\"" + 
                                item.Symbol + "\", \"" +
                                item.Name + "\", \"" +
                                ((int)item.TDay).ToString() + "\", \"" +
                                ((int)item.CType).ToString() + "\", \"" +
                                item.NumDays.ToString() + "\", \"" +
                                item.ContractMonthsDelimited + "\", \"" +
                                boolToString(item.ElevatePricesToAvoidNegatives) + "\" , \"" +
                                item.NumBackmonthAutoRoll.ToString() + "\" , \"" +
                                ((int)item.TypeOfRoll).ToString() + "\""
                             );

                try
                {
                    string workingFile = item.name + ".note.txt";
                    workingFile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, workingFile);
                    if (item.UserNotes.Trim().Length > 0 || System.IO.File.Exists(workingFile))
                    {
                        System.IO.File.WriteAllText(workingFile, item.UserNotes);
                    }
                }
                catch
                {

                }
            }

            string filename = "customized.cc";
            System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, filename), sb.ToString());
        }

        /// <summary>
        /// Writes "1" or "0", the encoding fieldToBoolean reads back.
        /// </summary>
        private string boolToString(bool elevatePricesToAvoidNegatives)
        {
            if (elevatePricesToAvoidNegatives)
            {
                return "1";
            }
            return "0";
        }

         

        private void ucConContratcsEdit_Load(object sender, EventArgs e)
        {
            this.Dock = DockStyle.Fill;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            populateGuiWithCCList();
        }

        /// <summary>
        /// Radio-button behaviour for the reference-day group, the same way checkBoxToggleFilters
        /// handles the contract-type group, with its own guard flag.
        /// </summary>
        private void toggleCheckBoxFiltersRefDay(object sender, EventArgs e)
        {
            if (inFilterCheckBoxToggleRefDay) return;
            inFilterCheckBoxToggleRefDay = true;

            ((CheckBox)sender).Checked = true;
            if ((CheckBox)sender != checkBoxAnyRefDay) checkBoxAnyRefDay.Checked = false;            
            if ((CheckBox)sender != checkBoxFilterRefFND) checkBoxFilterRefFND.Checked = false;
            if ((CheckBox)sender != checkBoxFilterRefLTD) checkBoxFilterRefLTD.Checked = false;
            setFilterDayRefCheckBoxColors();

            populateGuiWithCCList();

            inFilterCheckBoxToggleRefDay = false;
        }

        private void setFilterDayRefCheckBoxColors()
        {
            if (checkBoxAnyRefDay.Checked)
            {
                checkBoxAnyRefDay.ForeColor = Color.White;
            }
            else
            {
                checkBoxAnyRefDay.ForeColor = SystemColors.ControlText;
            }

            if (checkBoxFilterRefFND.Checked)
            {
                checkBoxFilterRefFND.ForeColor = Color.White;
            }
            else
            {
                checkBoxFilterRefFND.ForeColor = SystemColors.ControlText;
            }

            if (checkBoxFilterRefLTD.Checked)
            {
                checkBoxFilterRefLTD.ForeColor = Color.White;
            }
            else
            {
                checkBoxFilterRefLTD.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Shows the bound item's UserNotes as the cell tooltip. Header cells (row -1) are skipped,
        /// and any exception while looking up the row leaves the tooltip unset.
        /// </summary>
        private void dataGridViewContracts_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            try
            {
                if (e.RowIndex >= 0)
                {
                    e.ToolTipText = ((CCControllerItem)(dataGridViewContracts.Rows[e.RowIndex].DataBoundItem)).UserNotes;
                }                
            }
            catch
            {

            }
        }

        /// <summary>
        /// After the settings dialog returns OK, the settings are reloaded first, then the primary
        /// list is re-read from disk so the new settings apply to unmodified items, and only then
        /// is the grid refreshed.
        /// </summary>
        private void buttonDefaultSettings_Click(object sender, EventArgs e)
        {
            frmContContracts_PrimaryEdit editForm = new frmContContracts_PrimaryEdit();
            if (editForm.ShowDialog() == DialogResult.OK)
            {
                loadPrimarySettings();
                loadEllaRelFromDisk();
                updateUsingPrimarySettings();
                populateGuiWithCCList();
            }            
        }

        /// <summary>
        /// Deletes the customized item matching the selected row by Name, Symbol and CType, after a
        /// Yes/No confirmation. Its note file goes first, then the item, and customized.cc is
        /// rewritten.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewContracts.SelectedRows)
            {
                CCControllerItem item = row.DataBoundItem as CCControllerItem;
                if (item != null)
                {
                    for (int i = 0; i < userListOfCC.Count; i++)
                    {
                        if ((userListOfCC[i].Name == item.Name) &&
                            (userListOfCC[i].Symbol == item.Symbol) &&
                            (userListOfCC[i].CType == item.CType))
                        {
                            if (MessageBox.Show("Are you sure you wish to delete this customized contract?", "Delete Customized Continuous Contract?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                string workingFile = item.name + ".note.txt";
                                workingFile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, workingFile);
                                if (System.IO.File.Exists(workingFile))
                                {
                                    try
                                    {
                                        System.IO.File.Delete(workingFile);
                                    }
                                    catch
                                    {
                                        
                                    }
                                }
                                userListOfCC.RemoveAt(i);
                                saveCustomizedCC();
                            }
                            break;
                        }
                    }
                    populateGuiWithCCList();
                    // Called after the refresh so Edit and Delete become disabled once the last
                    // customized item is gone.
                    setupButtons();
                    break;
                }
            }
        }

        /// <summary>
        /// Clone and Delete sit at the same position, so exactly one of them is visible for each
        /// tab. On the Customized tab, Edit and Delete are enabled only while userListOfCC has
        /// items.
        /// </summary>
        private void setupButtons()
        {
            if (checkBoxTabUserDefined.Checked)
            {
                buttonEdit.Visible = true;
                buttonClone.Visible = false;
                buttonDefaultSettings.Visible = false;
                buttonDelete.Visible = true;
                buttonEdit.Enabled = ( userListOfCC.Count > 0 );
                buttonDelete.Enabled = (userListOfCC.Count > 0);
            }
            else {
                buttonEdit.Visible = false;
                buttonClone.Visible = true;
                buttonDefaultSettings.Visible = true;
                buttonDelete.Visible = false;
            }
        }
    }
}
