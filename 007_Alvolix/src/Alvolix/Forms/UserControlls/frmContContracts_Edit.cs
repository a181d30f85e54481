/*
 * Shows a modal dialog for editing a continuous contract definition and returns the edits as a new
 * CCControllerItem. The constructor copies the passed item into the controls. It can also derive a
 * fresh name and symbol with a numeric suffix that no name in the passed list already starts with.
 * The twelve month check boxes hold the working month selection, and setContractMonths binds a
 * hidden grid to one ContractMonthList row; the month buttons rebuild both. Two roll radio buttons
 * in separate group boxes are kept mutually exclusive by paired handlers guarded by a flag. OK
 * checks that a month is chosen, builds ccNewUserItem and sets DialogResult.
 */
using System;
using System.Windows.Forms;
using Alvolix.Classes;
using System.Collections.Generic;


    namespace Alvolix.Forms.UserControlls
    {
        public class frmContContracts_Edit : System.Windows.Forms.Form
        {
            /// <summary>
            /// Item being edited. It is read by the constructor and by the Major Months button and
            /// is never written to, because OK builds a separate object.
            /// </summary>
            private CCControllerItem ccItem=null;
            /// <summary>
            /// Stays null unless OK passes the month check. It is a new object, not ccItem changed
            /// in place.
            /// </summary>
            public CCControllerItem ccNewUserItem = null; //return item - if user pressed OK
            /// <summary>
            /// Only read when a new name is derived. When makeNewName is true it must be non-null
            /// and hold non-null names, because the id search enumerates it and calls StartsWith on
            /// each name.
            /// </summary>
            private List<CCControllerItem> originaluserListOfCC = null;//used to build up a new non-conflicting name

            /// <summary>
            /// Set while one roll radio handler changes the other button. The second button's
            /// CheckedChanged then returns at once instead of changing the first one back.
            /// </summary>
            private bool inProgramCheckChange = false;
            /// <summary>
            /// Owns the tooltip created in InitializeComponent and is released in Dispose.
            /// </summary>
            private System.ComponentModel.IContainer components = null;

            /// <summary>
            /// The twelve month check boxes, not the grid, are the working selection: OK and
            /// someContractMonthSelected read only these.
            /// </summary>
            private System.Windows.Forms.CheckBox checkBoxDec;
            private System.Windows.Forms.CheckBox checkBoxNov;
            private System.Windows.Forms.CheckBox checkBoxOct;
            private System.Windows.Forms.CheckBox checkBoxSep;
            private System.Windows.Forms.CheckBox checkBoxAug;
            private System.Windows.Forms.CheckBox checkBoxJul;
            private System.Windows.Forms.CheckBox checkBoxJun;
            private System.Windows.Forms.CheckBox checkBoxMay;
            private System.Windows.Forms.CheckBox checkBoxApr;
            private System.Windows.Forms.CheckBox checkBoxMar;
            private System.Windows.Forms.CheckBox checkBoxFeb;
            private System.Windows.Forms.CheckBox checkBoxJan;
            private System.Windows.Forms.Label label21;
            private System.Windows.Forms.Label label20;
            private System.Windows.Forms.Label label19;
            private System.Windows.Forms.Label label18;
            private System.Windows.Forms.Label label17;
            private System.Windows.Forms.Label label16;
            private System.Windows.Forms.Label label15;
            private System.Windows.Forms.Label label14;
            private System.Windows.Forms.Label label13;
            private System.Windows.Forms.Label label12;
            private System.Windows.Forms.Label label11;
            private System.Windows.Forms.Label label10;
            private System.Windows.Forms.TextBox textBoxUserNotes;
            private System.Windows.Forms.Label label9;
            /// <summary>
            /// The designer sets no Minimum or Maximum, so the NumericUpDown defaults of 0 to 100
            /// apply. The constructor's NumDays assignment throws ArgumentOutOfRangeException
            /// outside that range.
            /// </summary>
            private System.Windows.Forms.NumericUpDown numericUpDownNumDays;
            private System.Windows.Forms.ComboBox comboBoxRollBefore;
            private System.Windows.Forms.Button buttonOk;
            private System.Windows.Forms.Button buttonCancel;
            private System.Windows.Forms.CheckBox checkBoxElevateToPrecludNegative;
            private System.Windows.Forms.Label labelDaysBefore;
            private System.Windows.Forms.Label labelRollBefore;
            private System.Windows.Forms.Button buttonClear;
            private System.Windows.Forms.Button buttonAllMonths;
            private System.Windows.Forms.Button buttonMajorMonths;
            /// <summary>
            /// Hidden grid bound to a single ContractMonthList row. OK fills the month list only
            /// when it finds such a row.
            /// </summary>
            private System.Windows.Forms.DataGridView dataGridViewEdit;
            /// <summary>
            /// Disabled, so the type is shown but cannot be changed. Indexes 0, 1 and 2 map to
            /// Simple, BackAdjusted and Proportional both on load and on OK.
            /// </summary>
            private System.Windows.Forms.ComboBox comboBoxContractType;
            private System.Windows.Forms.TextBox textBoxSymbol;
            private System.Windows.Forms.TextBox textBoxName;
            private System.Windows.Forms.Label label4;
            private System.Windows.Forms.Label label3;
            private System.Windows.Forms.Label label7;
            private System.Windows.Forms.Label label8;
            private System.Windows.Forms.Panel panel1;
            private System.Windows.Forms.Button buttonAddEditNotes;
            private System.Windows.Forms.GroupBox groupBox4;
            private System.Windows.Forms.RadioButton radioButton1;
            private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.GroupBox grpBackmonthAutoRoll;
        private System.Windows.Forms.GroupBox grpUserDefinedRoll;
        /// <summary>
        /// The two roll radio buttons sit in different group boxes, so Windows Forms does not
        /// uncheck one when the other is checked; the CheckedChanged handlers below do that.
        /// </summary>
        private System.Windows.Forms.RadioButton rdoUserDefinedRoll;
        private System.Windows.Forms.Label lblBackMonthSpot;
        /// <summary>
        /// The designer range is 1 to 12, so an NumBackmonthAutoRoll outside that range throws when
        /// the constructor assigns it.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numBackMonthSpot;
        private System.Windows.Forms.RadioButton rdoBackMonthAutoRoll;
        private System.Windows.Forms.PictureBox pictureBoxRollOffsets;
        private System.Windows.Forms.ToolTip toolTipEditCC;

        /// <summary>
        /// Fills the controls from usingItem. Order matters at the end: the roll radio setup may
        /// fire CheckedChanged and change the roll-before combo's state, and the final TDay check
        /// then overrides it.
        /// </summary>
        public frmContContracts_Edit(CCControllerItem usingItem, List<CCControllerItem> passeduserListOfCC, bool makeNewName)
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                ccItem=usingItem;
                originaluserListOfCC = passeduserListOfCC;
                if (makeNewName)
                {
                    // Example: for name Corn and a list holding Corn (1), id is 2, giving name
                    // Corn (2) and the symbol with suffix _2. Only names are compared when the id
                    // is picked.
                    int id = getIDForNewSymbolAndName(ccItem.Name);
                    textBoxName.Text = (ccItem.Name + " (" + id.ToString()+")");
                    textBoxSymbol.Text = (ccItem.Symbol + "_"+id.ToString());
                }
                else
                {
                    textBoxName.Text = ccItem.Name;
                    textBoxSymbol.Text = ccItem.Symbol;
                }
                // Unknown contract types fall back to index 0, so OK would then save the item as
                // Simple.
                if (ccItem.CType == ContractType.Simple)
                    comboBoxContractType.SelectedIndex = 0;
                else if (ccItem.CType == ContractType.BackAdjusted)
                    comboBoxContractType.SelectedIndex = 1;
                else if (ccItem.CType == ContractType.Proportional)
                    comboBoxContractType.SelectedIndex = 2;
                else
                {
                    comboBoxContractType.SelectedIndex = 0;// invalid back to a known valid state
                }
                // The flag is copied even when the box is hidden, so OK carries it through
                // unchanged for types other than back-adjusted.
                checkBoxElevateToPrecludNegative.Checked = (ccItem.ElevatePricesToAvoidNegatives);
                checkBoxElevateToPrecludNegative.Visible = (ccItem.CType == ContractType.BackAdjusted);// no need to clutter and confuse users
                numericUpDownNumDays.Value = ccItem.NumDays;
                // An unrecognised TDay is shown as LTD, and OK then saves it as LTD.
                if (ccItem.TDay == TradingDay.LTD)
                    comboBoxRollBefore.SelectedIndex = 0;
                else if (ccItem.TDay == TradingDay.FND)
                    comboBoxRollBefore.SelectedIndex = 1;
                else
                {
                    comboBoxRollBefore.SelectedIndex = 0;
                }
                textBoxUserNotes.Text = ccItem.UserNotes;
                // Sets the month check boxes and binds the hidden grid row. If the item has no
                // months, an all-false row is bound and the boxes stay unchecked.
                setContractMonths(WhatMonths.Contract, ccItem.ContractMonthsList);
                // This second call is needed because the Contract call returns early on a null or
                // empty list and leaves the grid unbound.
                if (ccItem.ContractMonthsList == null || ccItem.ContractMonthsList.Count == 0)
                    setContractMonths(WhatMonths.None, null);

                // The designer already checks rdoUserDefinedRoll, so the UserDefined branch raises
                // no CheckedChanged and the designer's enable states stand. The other branch fires
                // rdoBackMonthAutoRoll_CheckedChanged, which unchecks the user-defined button and
                // switches the enable states.
                if (ccItem.TypeOfRoll == RollType.UserDefined)
                {
                    rdoUserDefinedRoll.Checked = true;
                }
                else
                {
                    rdoBackMonthAutoRoll.Checked = true;
                }
                numBackMonthSpot.Value = ccItem.NumBackmonthAutoRoll;

                buttonCancel.Enabled = true;
                buttonOk.Enabled = true;
                // This runs after the radio setup, so on load the roll-before combo is enabled
                // only when TDay is FND, whichever roll type is selected. Toggling a roll radio
                // later resets the combo through updateRollEnableStates.
                if (ccItem.TDay != TradingDay.FND)
                    comboBoxRollBefore.Enabled = false;
                else
                    comboBoxRollBefore.Enabled = true;
            }

            /// <summary>
            /// Returns the smallest id, counting up from 1, for which no listed name starts with
            /// the name, a space and the id in parentheses. Example: with Corn (1) and Corn (2)
            /// copy listed, id 1 hits, id 2 hits as a prefix, and 3 is returned. Corn (10) does not
            /// block id 1, because the closing parenthesis is part of the prefix.
            /// </summary>
            private int getIDForNewSymbolAndName(string name)
            {
                int id = 1;
                bool conflict = false;
                do
                {
                    conflict = false;
                foreach (CCControllerItem item in originaluserListOfCC)
                    {
                        if (item.Name.StartsWith(name + " (" + id.ToString() + ")"))
                         {
                             // check next id
                             conflict = true;
                         id++;
                        // Leaving the foreach after a hit makes the do loop rescan the whole list
                        // with the new id, since an earlier item may hold it.
                        break;
                         }
                    }
                } while (conflict);
                return id;
            }

            /// <summary>
            /// Restores the item's own months. If the item has none, setContractMonths returns
            /// early and the boxes stay as they are.
            /// </summary>
            private void buttonMajorMonths_Click(object sender, System.EventArgs e)
            {
                if (ccItem != null)
                    setContractMonths(WhatMonths.Contract, ccItem.ContractMonthsList);
            }

            /// <summary>
            /// Binds a row with all twelve flags true and checks every box.
            /// </summary>
            private void buttonAllMonths_Click(object sender, System.EventArgs e)
            {
                setContractMonths(WhatMonths.All, null);
            }

            /// <summary>
            /// Unchecks every box, so OK refuses to close until a month is chosen again.
            /// </summary>
            private void buttonClear_Click(object sender, System.EventArgs e)
            {
                setContractMonths(WhatMonths.None, null);
            }

            /// <summary>
            /// Keeps the check boxes and the hidden grid row in step for three cases. For Contract,
            /// contractMonths serves only for the empty test and the months are read from ccItem;
            /// every caller passes ccItem's list anyway. A null or empty list leaves both the boxes
            /// and the grid untouched.
            /// </summary>
            private void setContractMonths(WhatMonths what, List<int> contractMonths)
            {
                if (what == WhatMonths.Contract)
                    if (contractMonths == null || contractMonths.Count==0)
                        return;// nothing to do

                // A fresh one-item list replaces any earlier binding, so the grid never holds more
                // than one row.
                System.Collections.ArrayList dataView = new System.Collections.ArrayList();
                ContractMonthList theItem = new ContractMonthList();

                if (what == WhatMonths.None)
                {
                    // A new ContractMonthList is bound as created, with none of its flags set
                    // here.
                    dataView.Add(theItem);
                    checkBoxJan.Checked = false;
                    checkBoxFeb.Checked = false;
                    checkBoxMar.Checked = false;
                    checkBoxApr.Checked = false;
                    checkBoxMay.Checked = false;
                    checkBoxJun.Checked = false;
                    checkBoxJul.Checked = false;
                    checkBoxAug.Checked = false;
                    checkBoxSep.Checked = false;
                    checkBoxOct.Checked = false;
                    checkBoxNov.Checked = false;
                    checkBoxDec.Checked = false;
                }
                else if (what == WhatMonths.All)
                {
                    theItem.Jan = true;
                    theItem.Feb = true;
                    theItem.Mar = true;
                    theItem.Apr = true;
                    theItem.May = true;
                    theItem.Jun = true;
                    theItem.Jul = true;
                    theItem.Aug = true;
                    theItem.Sep = true;
                    theItem.Oct = true;
                    theItem.Nov = true;
                    theItem.Dec = true;
                    dataView.Add(theItem);
                    checkBoxJan.Checked = true;
                    checkBoxFeb.Checked = true;
                    checkBoxMar.Checked = true;
                    checkBoxApr.Checked = true;
                    checkBoxMay.Checked = true;
                    checkBoxJun.Checked = true;
                    checkBoxJul.Checked = true;
                    checkBoxAug.Checked = true;
                    checkBoxSep.Checked = true;
                    checkBoxOct.Checked = true;
                    checkBoxNov.Checked = true;
                    checkBoxDec.Checked = true;
                }
                else//what is contract 
                {
                    dataView.Add(getCMLFromCCItem(ccItem.ContractMonthsList));
                }
                // Columns are generated from ContractMonthList's public properties.
                dataGridViewEdit.AutoGenerateColumns = true;
                dataGridViewEdit.DataSource = dataView;

            }

            /// <summary>
            /// Clears all twelve boxes, then sets a flag and a box for each month number. Example:
            /// [3, 6, 9, 12] checks Mar, Jun, Sep and Dec and returns a list with those four flags.
            /// Numbers outside 1 to 12 match no case and are skipped, and duplicates just set the
            /// same flag again.
            /// </summary>
            private object getCMLFromCCItem(List<int> contractMonthsList)
            {
                // clear all flags
                checkBoxJan.Checked = false;
                checkBoxFeb.Checked = false;
                checkBoxMar.Checked = false;
                checkBoxApr.Checked = false;
                checkBoxMay.Checked = false;
                checkBoxJun.Checked = false;
                checkBoxJul.Checked = false;
                checkBoxAug.Checked = false;
                checkBoxSep.Checked = false;
                checkBoxOct.Checked = false;
                checkBoxNov.Checked = false;
                checkBoxDec.Checked = false;

                // A null or empty list still clears the boxes above before an unset item is
                // returned.
                if (contractMonthsList == null || contractMonthsList.Count <= 0)
                    return new ContractMonthList();

                 ContractMonthList monthList = new ContractMonthList();
                foreach (int month in contractMonthsList)
                {
                    switch (month)
                    {
                        case 1:
                            monthList.Jan = true;
                            checkBoxJan.Checked = true;
                            break;
                        case 2:
                            monthList.Feb = true;
                            checkBoxFeb.Checked = true;
                            break;
                        case 3:
                            monthList.Mar = true;
                            checkBoxMar.Checked = true;
                            break;
                        case 4:
                            monthList.Apr = true;
                            checkBoxApr.Checked = true;
                            break;
                        case 5:
                            monthList.May = true;
                            checkBoxMay.Checked = true;
                            break;
                        case 6:
                            monthList.Jun = true;
                            checkBoxJun.Checked = true;
                            break;
                        case 7:
                            monthList.Jul = true;
                            checkBoxJul.Checked = true;
                            break;
                        case 8:
                            monthList.Aug = true;
                            checkBoxAug.Checked = true;
                            break;
                        case 9:
                            monthList.Sep = true;
                            checkBoxSep.Checked = true;
                            break;
                        case 10:
                            monthList.Oct = true;
                            checkBoxOct.Checked = true;
                            break;
                        case 11:
                            monthList.Nov = true;
                            checkBoxNov.Checked = true;
                            break;
                        case 12:
                            monthList.Dec = true;
                            checkBoxDec.Checked = true;
                            break;
                    }
                }
                return monthList;
            }


            /// <summary>
            /// Returning without setting DialogResult keeps the modal dialog open for another try.
            /// Setting it to OK at the end closes the dialog with the new item ready.
            /// </summary>
            private void buttonOk_Click_1(object sender, System.EventArgs e)
            {
                if (!someContractMonthSelected())
                {
                    MessageBox.Show("No contract months have been selected; some selection needs to exist","No months selected!",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    return;
                }

                ccNewUserItem = new CCControllerItem();

                ccNewUserItem.Name = textBoxName.Text;
                ccNewUserItem.Symbol = textBoxSymbol.Text;
                ccNewUserItem.NumDays = (int)numericUpDownNumDays.Value;
                ccNewUserItem.ElevatePricesToAvoidNegatives = checkBoxElevateToPrecludNegative.Checked;

                // Any other index matches no branch and leaves CType at CCControllerItem's
                // default.
                if (comboBoxContractType.SelectedIndex == 0)
                    ccNewUserItem.CType = ContractType.Simple;
                else if (comboBoxContractType.SelectedIndex == 1)
                    ccNewUserItem.CType = ContractType.BackAdjusted;
                else if (comboBoxContractType.SelectedIndex == 2)
                    ccNewUserItem.CType = ContractType.Proportional;

                // The roll-before day is saved even when the relative-month roll is chosen and the
                // combo is disabled.
                if (comboBoxRollBefore.SelectedIndex == 0)
                    ccNewUserItem.RollBefore = TradingDay.LTD;
                else if (comboBoxRollBefore.SelectedIndex == 1)
                    ccNewUserItem.RollBefore = TradingDay.FND;

                ccNewUserItem.UserNotes = textBoxUserNotes.Text;

                // Only the first row bound to a ContractMonthList triggers the month list, and the
                // months come from the check boxes, not from that row. Without such a row
                // ContractMonthsList is not set here. Months are added in calendar order, so the
                // list is ascending: Mar, Jun, Sep and Dec give [3, 6, 9, 12].
                foreach (DataGridViewRow eachRow in dataGridViewEdit.Rows)
                {
                    if (eachRow.DataBoundItem is ContractMonthList)
                    {
                        ccNewUserItem.ContractMonthsList = new List<int>();
                        if (checkBoxJan.Checked)
                            ccNewUserItem.ContractMonthsList.Add(1);
                        if (checkBoxFeb.Checked)
                            ccNewUserItem.ContractMonthsList.Add(2);
                        if (checkBoxMar.Checked)
                            ccNewUserItem.ContractMonthsList.Add(3);
                        if (checkBoxApr.Checked)
                            ccNewUserItem.ContractMonthsList.Add(4);
                        if (checkBoxMay.Checked)
                            ccNewUserItem.ContractMonthsList.Add(5);
                        if (checkBoxJun.Checked)
                            ccNewUserItem.ContractMonthsList.Add(6);
                        if (checkBoxJul.Checked)
                            ccNewUserItem.ContractMonthsList.Add(7);
                        if (checkBoxAug.Checked)
                            ccNewUserItem.ContractMonthsList.Add(8);
                        if (checkBoxSep.Checked)
                            ccNewUserItem.ContractMonthsList.Add(9);
                        if (checkBoxOct.Checked)
                            ccNewUserItem.ContractMonthsList.Add(10);
                        if (checkBoxNov.Checked)
                            ccNewUserItem.ContractMonthsList.Add(11);
                        if (checkBoxDec.Checked)
                            ccNewUserItem.ContractMonthsList.Add(12);
                        break;
                    }
                }

                // The back-month spot is saved whichever roll type is chosen.
                ccNewUserItem.NumBackmonthAutoRoll = (int)numBackMonthSpot.Value;

                if (rdoBackMonthAutoRoll.Checked)
                {
                    ccNewUserItem.TypeOfRoll = RollType.BackmonthAuto;
                }
                else
                {
                    ccNewUserItem.TypeOfRoll = RollType.UserDefined;
                }

                this.DialogResult = DialogResult.OK;
            }

            /// <summary>
            /// Returns true as soon as any month box is checked; the grid row is not consulted.
            /// </summary>
            private bool someContractMonthSelected()
            {
                if (checkBoxJan.Checked)
                    return true;
                if (checkBoxFeb.Checked)
                    return true;
                if (checkBoxMar.Checked)
                    return true;
                if (checkBoxApr.Checked)
                    return true;
                if (checkBoxMay.Checked)
                    return true;
                if (checkBoxJun.Checked)
                    return true;
                if (checkBoxJul.Checked)
                    return true;
                if (checkBoxAug.Checked)
                    return true;
                if (checkBoxSep.Checked)
                    return true;
                if (checkBoxOct.Checked)
                    return true;
                if (checkBoxNov.Checked)
                    return true;
                if (checkBoxDec.Checked)
                    return true;
                return false;
            }


            /// <summary>
            /// The notes box is disabled, so this modal note editor is the only way to change the
            /// notes. Its text is copied back only on OK.
            /// </summary>
            private void buttonAddEditNotes_Click(object sender, System.EventArgs e)
            {
                frmContContracts_NoteEdit noteEdit = new frmContContracts_NoteEdit(textBoxUserNotes.Text);
                if (noteEdit.ShowDialog() == DialogResult.OK)
                {
                    textBoxUserNotes.Text = noteEdit.Notes;
                }
            }

        /// <summary>
        /// With the guard clear, sets the other button to the opposite of this one and refreshes
        /// the enable states. The other handler, fired by that change, returns because the guard is
        /// set. Example: checking user-defined unchecks relative-month and enables the day
        /// controls.
        /// </summary>
        private void rdoUserDefinedRoll_CheckedChanged(object sender, EventArgs e)
        {
            if (inProgramCheckChange)
                return;
            inProgramCheckChange = true;
            rdoBackMonthAutoRoll.Checked = !rdoUserDefinedRoll.Checked;
            updateRollEnableStates();
            inProgramCheckChange = false;
        }

        /// <summary>
        /// Mirror of rdoUserDefinedRoll_CheckedChanged for the relative-month button.
        /// </summary>
        private void rdoBackMonthAutoRoll_CheckedChanged(object sender, EventArgs e)
        {
            if (inProgramCheckChange)
                return;
            inProgramCheckChange = true;
            rdoUserDefinedRoll.Checked = !rdoBackMonthAutoRoll.Checked;
            updateRollEnableStates();
            inProgramCheckChange = false;
        }

        /// <summary>
        /// The relative-day controls are enabled only with the user-defined roll, and the
        /// back-month spot controls only with the other roll. The radios themselves stay enabled so
        /// the user can switch.
        /// </summary>
        private void updateRollEnableStates()
        {
            labelDaysBefore.Enabled = rdoUserDefinedRoll.Checked;
            labelRollBefore.Enabled = rdoUserDefinedRoll.Checked;
            numericUpDownNumDays.Enabled = rdoUserDefinedRoll.Checked;
            comboBoxRollBefore.Enabled = rdoUserDefinedRoll.Checked;

            lblBackMonthSpot.Enabled = !rdoUserDefinedRoll.Checked;
            numBackMonthSpot.Enabled = !rdoUserDefinedRoll.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not from a finalizer, because
            // managed objects may already be finalized by then.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmContContracts_Edit));
            this.checkBoxDec = new System.Windows.Forms.CheckBox();
            this.checkBoxNov = new System.Windows.Forms.CheckBox();
            this.checkBoxOct = new System.Windows.Forms.CheckBox();
            this.checkBoxSep = new System.Windows.Forms.CheckBox();
            this.checkBoxAug = new System.Windows.Forms.CheckBox();
            this.checkBoxJul = new System.Windows.Forms.CheckBox();
            this.checkBoxJun = new System.Windows.Forms.CheckBox();
            this.checkBoxMay = new System.Windows.Forms.CheckBox();
            this.checkBoxApr = new System.Windows.Forms.CheckBox();
            this.checkBoxMar = new System.Windows.Forms.CheckBox();
            this.checkBoxFeb = new System.Windows.Forms.CheckBox();
            this.checkBoxJan = new System.Windows.Forms.CheckBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxUserNotes = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.numericUpDownNumDays = new System.Windows.Forms.NumericUpDown();
            this.comboBoxRollBefore = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxElevateToPrecludNegative = new System.Windows.Forms.CheckBox();
            this.labelDaysBefore = new System.Windows.Forms.Label();
            this.labelRollBefore = new System.Windows.Forms.Label();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonAllMonths = new System.Windows.Forms.Button();
            this.buttonMajorMonths = new System.Windows.Forms.Button();
            this.dataGridViewEdit = new System.Windows.Forms.DataGridView();
            this.comboBoxContractType = new System.Windows.Forms.ComboBox();
            this.textBoxSymbol = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonAddEditNotes = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.grpBackmonthAutoRoll = new System.Windows.Forms.GroupBox();
            this.grpUserDefinedRoll = new System.Windows.Forms.GroupBox();
            this.rdoUserDefinedRoll = new System.Windows.Forms.RadioButton();
            this.rdoBackMonthAutoRoll = new System.Windows.Forms.RadioButton();
            this.lblBackMonthSpot = new System.Windows.Forms.Label();
            this.numBackMonthSpot = new System.Windows.Forms.NumericUpDown();
            this.pictureBoxRollOffsets = new System.Windows.Forms.PictureBox();
            this.toolTipEditCC = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEdit)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.grpBackmonthAutoRoll.SuspendLayout();
            this.grpUserDefinedRoll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBackMonthSpot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRollOffsets)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxDec
            // 
            this.checkBoxDec.AutoSize = true;
            this.checkBoxDec.Location = new System.Drawing.Point(423, 156);
            this.checkBoxDec.Name = "checkBoxDec";
            this.checkBoxDec.Size = new System.Drawing.Size(15, 14);
            this.checkBoxDec.TabIndex = 121;
            this.checkBoxDec.UseVisualStyleBackColor = true;
            // 
            // checkBoxNov
            // 
            this.checkBoxNov.AutoSize = true;
            this.checkBoxNov.Location = new System.Drawing.Point(388, 156);
            this.checkBoxNov.Name = "checkBoxNov";
            this.checkBoxNov.Size = new System.Drawing.Size(15, 14);
            this.checkBoxNov.TabIndex = 120;
            this.checkBoxNov.UseVisualStyleBackColor = true;
            // 
            // checkBoxOct
            // 
            this.checkBoxOct.AutoSize = true;
            this.checkBoxOct.Location = new System.Drawing.Point(353, 156);
            this.checkBoxOct.Name = "checkBoxOct";
            this.checkBoxOct.Size = new System.Drawing.Size(15, 14);
            this.checkBoxOct.TabIndex = 119;
            this.checkBoxOct.UseVisualStyleBackColor = true;
            // 
            // checkBoxSep
            // 
            this.checkBoxSep.AutoSize = true;
            this.checkBoxSep.Location = new System.Drawing.Point(318, 156);
            this.checkBoxSep.Name = "checkBoxSep";
            this.checkBoxSep.Size = new System.Drawing.Size(15, 14);
            this.checkBoxSep.TabIndex = 118;
            this.checkBoxSep.UseVisualStyleBackColor = true;
            // 
            // checkBoxAug
            // 
            this.checkBoxAug.AutoSize = true;
            this.checkBoxAug.Location = new System.Drawing.Point(283, 156);
            this.checkBoxAug.Name = "checkBoxAug";
            this.checkBoxAug.Size = new System.Drawing.Size(15, 14);
            this.checkBoxAug.TabIndex = 117;
            this.checkBoxAug.UseVisualStyleBackColor = true;
            // 
            // checkBoxJul
            // 
            this.checkBoxJul.AutoSize = true;
            this.checkBoxJul.Location = new System.Drawing.Point(248, 156);
            this.checkBoxJul.Name = "checkBoxJul";
            this.checkBoxJul.Size = new System.Drawing.Size(15, 14);
            this.checkBoxJul.TabIndex = 116;
            this.checkBoxJul.UseVisualStyleBackColor = true;
            // 
            // checkBoxJun
            // 
            this.checkBoxJun.AutoSize = true;
            this.checkBoxJun.Location = new System.Drawing.Point(213, 156);
            this.checkBoxJun.Name = "checkBoxJun";
            this.checkBoxJun.Size = new System.Drawing.Size(15, 14);
            this.checkBoxJun.TabIndex = 115;
            this.checkBoxJun.UseVisualStyleBackColor = true;
            // 
            // checkBoxMay
            // 
            this.checkBoxMay.AutoSize = true;
            this.checkBoxMay.Location = new System.Drawing.Point(178, 156);
            this.checkBoxMay.Name = "checkBoxMay";
            this.checkBoxMay.Size = new System.Drawing.Size(15, 14);
            this.checkBoxMay.TabIndex = 114;
            this.checkBoxMay.UseVisualStyleBackColor = true;
            // 
            // checkBoxApr
            // 
            this.checkBoxApr.AutoSize = true;
            this.checkBoxApr.Location = new System.Drawing.Point(143, 156);
            this.checkBoxApr.Name = "checkBoxApr";
            this.checkBoxApr.Size = new System.Drawing.Size(15, 14);
            this.checkBoxApr.TabIndex = 113;
            this.checkBoxApr.UseVisualStyleBackColor = true;
            // 
            // checkBoxMar
            // 
            this.checkBoxMar.AutoSize = true;
            this.checkBoxMar.Location = new System.Drawing.Point(108, 156);
            this.checkBoxMar.Name = "checkBoxMar";
            this.checkBoxMar.Size = new System.Drawing.Size(15, 14);
            this.checkBoxMar.TabIndex = 112;
            this.checkBoxMar.UseVisualStyleBackColor = true;
            // 
            // checkBoxFeb
            // 
            this.checkBoxFeb.AutoSize = true;
            this.checkBoxFeb.Location = new System.Drawing.Point(73, 156);
            this.checkBoxFeb.Name = "checkBoxFeb";
            this.checkBoxFeb.Size = new System.Drawing.Size(15, 14);
            this.checkBoxFeb.TabIndex = 111;
            this.checkBoxFeb.UseVisualStyleBackColor = true;
            // 
            // checkBoxJan
            // 
            this.checkBoxJan.AutoSize = true;
            this.checkBoxJan.Location = new System.Drawing.Point(38, 156);
            this.checkBoxJan.Name = "checkBoxJan";
            this.checkBoxJan.Size = new System.Drawing.Size(15, 14);
            this.checkBoxJan.TabIndex = 110;
            this.checkBoxJan.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(389, 4);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(27, 13);
            this.label21.TabIndex = 109;
            this.label21.Text = "Dec";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(353, 4);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(27, 13);
            this.label20.TabIndex = 108;
            this.label20.Text = "Nov";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(320, 4);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(24, 13);
            this.label19.TabIndex = 107;
            this.label19.Text = "Oct";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(284, 4);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(26, 13);
            this.label18.TabIndex = 106;
            this.label18.Text = "Sep";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(249, 4);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(26, 13);
            this.label17.TabIndex = 105;
            this.label17.Text = "Aug";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(216, 4);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(20, 13);
            this.label16.TabIndex = 104;
            this.label16.Text = "Jul";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(179, 4);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(24, 13);
            this.label15.TabIndex = 103;
            this.label15.Text = "Jun";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(143, 4);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(27, 13);
            this.label14.TabIndex = 102;
            this.label14.Text = "May";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(110, 4);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(23, 13);
            this.label13.TabIndex = 101;
            this.label13.Text = "Apr";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(74, 4);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(25, 13);
            this.label12.TabIndex = 100;
            this.label12.Text = "Mar";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(40, 4);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(25, 13);
            this.label11.TabIndex = 99;
            this.label11.Text = "Feb";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 4);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(24, 13);
            this.label10.TabIndex = 98;
            this.label10.Text = "Jan";
            // 
            // textBoxUserNotes
            // 
            this.textBoxUserNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxUserNotes.Enabled = false;
            this.textBoxUserNotes.Location = new System.Drawing.Point(111, 388);
            this.textBoxUserNotes.Multiline = true;
            this.textBoxUserNotes.Name = "textBoxUserNotes";
            this.textBoxUserNotes.Size = new System.Drawing.Size(346, 88);
            this.textBoxUserNotes.TabIndex = 97;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(28, 388);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(60, 13);
            this.label9.TabIndex = 96;
            this.label9.Text = "User Notes";
            // 
            // numericUpDownNumDays
            // 
            this.numericUpDownNumDays.Location = new System.Drawing.Point(102, 53);
            this.numericUpDownNumDays.Name = "numericUpDownNumDays";
            this.numericUpDownNumDays.Size = new System.Drawing.Size(92, 20);
            this.numericUpDownNumDays.TabIndex = 95;
            // 
            // comboBoxRollBefore
            // 
            this.comboBoxRollBefore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRollBefore.FormattingEnabled = true;
            this.comboBoxRollBefore.Items.AddRange(new object[] {
            "LTD",
            "FND"});
            this.comboBoxRollBefore.Location = new System.Drawing.Point(102, 23);
            this.comboBoxRollBefore.Name = "comboBoxRollBefore";
            this.comboBoxRollBefore.Size = new System.Drawing.Size(92, 21);
            this.comboBoxRollBefore.TabIndex = 94;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOk.Location = new System.Drawing.Point(295, 482);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(78, 23);
            this.buttonOk.TabIndex = 93;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click_1);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(379, 482);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(78, 23);
            this.buttonCancel.TabIndex = 92;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxElevateToPrecludNegative
            // 
            this.checkBoxElevateToPrecludNegative.AutoSize = true;
            this.checkBoxElevateToPrecludNegative.Location = new System.Drawing.Point(38, 290);
            this.checkBoxElevateToPrecludNegative.Name = "checkBoxElevateToPrecludNegative";
            this.checkBoxElevateToPrecludNegative.Size = new System.Drawing.Size(233, 17);
            this.checkBoxElevateToPrecludNegative.TabIndex = 91;
            this.checkBoxElevateToPrecludNegative.Text = "Elevate prices (to preclude negative values)";
            this.checkBoxElevateToPrecludNegative.UseVisualStyleBackColor = true;
            // 
            // labelDaysBefore
            // 
            this.labelDaysBefore.AutoSize = true;
            this.labelDaysBefore.Location = new System.Drawing.Point(19, 55);
            this.labelDaysBefore.Name = "labelDaysBefore";
            this.labelDaysBefore.Size = new System.Drawing.Size(76, 13);
            this.labelDaysBefore.TabIndex = 90;
            this.labelDaysBefore.Text = "Days before ...";
            // 
            // labelRollBefore
            // 
            this.labelRollBefore.AutoSize = true;
            this.labelRollBefore.Location = new System.Drawing.Point(19, 26);
            this.labelRollBefore.Name = "labelRollBefore";
            this.labelRollBefore.Size = new System.Drawing.Size(67, 13);
            this.labelRollBefore.TabIndex = 89;
            this.labelRollBefore.Text = "Roll before...";
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(348, 176);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(109, 23);
            this.buttonClear.TabIndex = 88;
            this.buttonClear.Text = "Clear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonAllMonths
            // 
            this.buttonAllMonths.Location = new System.Drawing.Point(233, 176);
            this.buttonAllMonths.Name = "buttonAllMonths";
            this.buttonAllMonths.Size = new System.Drawing.Size(109, 23);
            this.buttonAllMonths.TabIndex = 87;
            this.buttonAllMonths.Text = "All Months";
            this.buttonAllMonths.UseVisualStyleBackColor = true;
            this.buttonAllMonths.Click += new System.EventHandler(this.buttonAllMonths_Click);
            // 
            // buttonMajorMonths
            // 
            this.buttonMajorMonths.Location = new System.Drawing.Point(118, 176);
            this.buttonMajorMonths.Name = "buttonMajorMonths";
            this.buttonMajorMonths.Size = new System.Drawing.Size(109, 23);
            this.buttonMajorMonths.TabIndex = 86;
            this.buttonMajorMonths.Text = "Major Months";
            this.buttonMajorMonths.UseVisualStyleBackColor = true;
            this.buttonMajorMonths.Click += new System.EventHandler(this.buttonMajorMonths_Click);
            // 
            // dataGridViewEdit
            // 
            this.dataGridViewEdit.AllowUserToAddRows = false;
            this.dataGridViewEdit.AllowUserToDeleteRows = false;
            this.dataGridViewEdit.AllowUserToResizeRows = false;
            this.dataGridViewEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewEdit.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewEdit.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewEdit.Location = new System.Drawing.Point(271, -5);
            this.dataGridViewEdit.MultiSelect = false;
            this.dataGridViewEdit.Name = "dataGridViewEdit";
            this.dataGridViewEdit.RowHeadersVisible = false;
            this.dataGridViewEdit.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridViewEdit.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dataGridViewEdit.Size = new System.Drawing.Size(151, 20);
            this.dataGridViewEdit.TabIndex = 85;
            this.dataGridViewEdit.Visible = false;
            // 
            // comboBoxContractType
            // 
            this.comboBoxContractType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.comboBoxContractType.Enabled = false;
            this.comboBoxContractType.FormattingEnabled = true;
            this.comboBoxContractType.Items.AddRange(new object[] {
            "Simple",
            "Back-Adjusted (CCB)",
            "Proportionally Adjusted (CCP)"});
            this.comboBoxContractType.Location = new System.Drawing.Point(132, 73);
            this.comboBoxContractType.Name = "comboBoxContractType";
            this.comboBoxContractType.Size = new System.Drawing.Size(201, 21);
            this.comboBoxContractType.TabIndex = 84;
            // 
            // textBoxSymbol
            // 
            this.textBoxSymbol.Enabled = false;
            this.textBoxSymbol.Location = new System.Drawing.Point(132, 47);
            this.textBoxSymbol.Name = "textBoxSymbol";
            this.textBoxSymbol.ReadOnly = true;
            this.textBoxSymbol.Size = new System.Drawing.Size(131, 20);
            this.textBoxSymbol.TabIndex = 83;
            // 
            // textBoxName
            // 
            this.textBoxName.Enabled = false;
            this.textBoxName.Location = new System.Drawing.Point(132, 21);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new System.Drawing.Size(325, 20);
            this.textBoxName.TabIndex = 82;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(25, 109);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(135, 13);
            this.label4.TabIndex = 81;
            this.label4.Text = "Contract Months to Include";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(25, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 13);
            this.label3.TabIndex = 80;
            this.label3.Text = "Contract Type";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(25, 50);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 13);
            this.label7.TabIndex = 79;
            this.label7.Text = "Symbol";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(26, 24);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 13);
            this.label8.TabIndex = 78;
            this.label8.Text = "Name";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.label19);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Location = new System.Drawing.Point(28, 125);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(429, 25);
            this.panel1.TabIndex = 122;
            // 
            // buttonAddEditNotes
            // 
            this.buttonAddEditNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAddEditNotes.Location = new System.Drawing.Point(224, 359);
            this.buttonAddEditNotes.Name = "buttonAddEditNotes";
            this.buttonAddEditNotes.Size = new System.Drawing.Size(109, 23);
            this.buttonAddEditNotes.TabIndex = 123;
            this.buttonAddEditNotes.Text = "Add/Edit Notes";
            this.buttonAddEditNotes.UseVisualStyleBackColor = true;
            this.buttonAddEditNotes.Click += new System.EventHandler(this.buttonAddEditNotes_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.radioButton1);
            this.groupBox4.Controls.Add(this.radioButton2);
            this.groupBox4.Location = new System.Drawing.Point(28, 313);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(429, 42);
            this.groupBox4.TabIndex = 124;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Volume/Open Interest";
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(201, 22);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(113, 17);
            this.radioButton1.TabIndex = 3;
            this.radioButton1.Text = "Individual Contract";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Checked = true;
            this.radioButton2.Location = new System.Drawing.Point(82, 22);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(85, 17);
            this.radioButton2.TabIndex = 2;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "Total Market";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // grpBackmonthAutoRoll
            // 
            this.grpBackmonthAutoRoll.Controls.Add(this.pictureBoxRollOffsets);
            this.grpBackmonthAutoRoll.Controls.Add(this.lblBackMonthSpot);
            this.grpBackmonthAutoRoll.Controls.Add(this.numBackMonthSpot);
            this.grpBackmonthAutoRoll.Controls.Add(this.rdoBackMonthAutoRoll);
            this.grpBackmonthAutoRoll.Location = new System.Drawing.Point(243, 205);
            this.grpBackmonthAutoRoll.Name = "grpBackmonthAutoRoll";
            this.grpBackmonthAutoRoll.Size = new System.Drawing.Size(214, 79);
            this.grpBackmonthAutoRoll.TabIndex = 125;
            this.grpBackmonthAutoRoll.TabStop = false;
            // 
            // grpUserDefinedRoll
            // 
            this.grpUserDefinedRoll.Controls.Add(this.rdoUserDefinedRoll);
            this.grpUserDefinedRoll.Controls.Add(this.comboBoxRollBefore);
            this.grpUserDefinedRoll.Controls.Add(this.labelRollBefore);
            this.grpUserDefinedRoll.Controls.Add(this.labelDaysBefore);
            this.grpUserDefinedRoll.Controls.Add(this.numericUpDownNumDays);
            this.grpUserDefinedRoll.Location = new System.Drawing.Point(28, 205);
            this.grpUserDefinedRoll.Name = "grpUserDefinedRoll";
            this.grpUserDefinedRoll.Size = new System.Drawing.Size(214, 79);
            this.grpUserDefinedRoll.TabIndex = 126;
            this.grpUserDefinedRoll.TabStop = false;
            // 
            // rdoUserDefinedRoll
            // 
            this.rdoUserDefinedRoll.AutoSize = true;
            this.rdoUserDefinedRoll.Checked = true;
            this.rdoUserDefinedRoll.Location = new System.Drawing.Point(11, 0);
            this.rdoUserDefinedRoll.Name = "rdoUserDefinedRoll";
            this.rdoUserDefinedRoll.Size = new System.Drawing.Size(121, 17);
            this.rdoUserDefinedRoll.TabIndex = 127;
            this.rdoUserDefinedRoll.TabStop = true;
            this.rdoUserDefinedRoll.Text = "Roll by Relative Day";
            this.rdoUserDefinedRoll.UseVisualStyleBackColor = true;
            this.rdoUserDefinedRoll.CheckedChanged += new System.EventHandler(this.rdoUserDefinedRoll_CheckedChanged);
            // 
            // rdoBackMonthAutoRoll
            // 
            this.rdoBackMonthAutoRoll.AutoSize = true;
            this.rdoBackMonthAutoRoll.Location = new System.Drawing.Point(15, 0);
            this.rdoBackMonthAutoRoll.Name = "rdoBackMonthAutoRoll";
            this.rdoBackMonthAutoRoll.Size = new System.Drawing.Size(132, 17);
            this.rdoBackMonthAutoRoll.TabIndex = 128;
            this.rdoBackMonthAutoRoll.TabStop = true;
            this.rdoBackMonthAutoRoll.Text = "Roll by Relative Month";
            this.rdoBackMonthAutoRoll.UseVisualStyleBackColor = true;
            this.rdoBackMonthAutoRoll.CheckedChanged += new System.EventHandler(this.rdoBackMonthAutoRoll_CheckedChanged);
            // 
            // lblBackMonthSpot
            // 
            this.lblBackMonthSpot.AutoSize = true;
            this.lblBackMonthSpot.Enabled = false;
            this.lblBackMonthSpot.Location = new System.Drawing.Point(11, 26);
            this.lblBackMonthSpot.Name = "lblBackMonthSpot";
            this.lblBackMonthSpot.Size = new System.Drawing.Size(104, 13);
            this.lblBackMonthSpot.TabIndex = 129;
            this.lblBackMonthSpot.Text = "Back month (Spot +)";
            // 
            // numBackMonthSpot
            // 
            this.numBackMonthSpot.Enabled = false;
            this.numBackMonthSpot.Location = new System.Drawing.Point(126, 23);
            this.numBackMonthSpot.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.numBackMonthSpot.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numBackMonthSpot.Name = "numBackMonthSpot";
            this.numBackMonthSpot.Size = new System.Drawing.Size(82, 20);
            this.numBackMonthSpot.TabIndex = 130;
            this.numBackMonthSpot.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // pictureBoxRollOffsets
            // 
            this.pictureBoxRollOffsets.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRollOffsets.Image")));
            this.pictureBoxRollOffsets.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxRollOffsets.InitialImage")));
            this.pictureBoxRollOffsets.Location = new System.Drawing.Point(184, 49);
            this.pictureBoxRollOffsets.Name = "pictureBoxRollOffsets";
            this.pictureBoxRollOffsets.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxRollOffsets.TabIndex = 131;
            this.pictureBoxRollOffsets.TabStop = false;
            this.toolTipEditCC.SetToolTip(this.pictureBoxRollOffsets, "Roll timing by Relative Month avoids the spot month. It keeps the \r\ncontinuous co" +
        "ntract in a back month relative to the spot month \r\n(e.g. Spot +1) by rolling wh" +
        "enever the spot month expires.");
            // 
            // frmContContracts_Edit
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(480, 517);
            this.Controls.Add(this.grpUserDefinedRoll);
            this.Controls.Add(this.grpBackmonthAutoRoll);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.buttonAddEditNotes);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.checkBoxDec);
            this.Controls.Add(this.checkBoxNov);
            this.Controls.Add(this.checkBoxOct);
            this.Controls.Add(this.checkBoxSep);
            this.Controls.Add(this.checkBoxAug);
            this.Controls.Add(this.checkBoxJul);
            this.Controls.Add(this.checkBoxJun);
            this.Controls.Add(this.checkBoxMay);
            this.Controls.Add(this.checkBoxApr);
            this.Controls.Add(this.checkBoxMar);
            this.Controls.Add(this.checkBoxFeb);
            this.Controls.Add(this.checkBoxJan);
            this.Controls.Add(this.textBoxUserNotes);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.checkBoxElevateToPrecludNegative);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonAllMonths);
            this.Controls.Add(this.buttonMajorMonths);
            this.Controls.Add(this.dataGridViewEdit);
            this.Controls.Add(this.comboBoxContractType);
            this.Controls.Add(this.textBoxSymbol);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmContContracts_Edit";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Continuous Contract";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEdit)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grpBackmonthAutoRoll.ResumeLayout(false);
            this.grpBackmonthAutoRoll.PerformLayout();
            this.grpUserDefinedRoll.ResumeLayout(false);
            this.grpUserDefinedRoll.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBackMonthSpot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRollOffsets)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            }
        #endregion
        }
    }
