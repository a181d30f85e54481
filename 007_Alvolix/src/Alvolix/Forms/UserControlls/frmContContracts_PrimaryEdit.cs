using System;
using System.IO;
using System.Windows.Forms;
using Alvolix.Classes;

namespace Alvolix.Forms.UserControlls
{
    /// <summary>
    /// Edits primarysettings.cfg in the program folder: the settings laid over every primary
    /// contract. OK writes the file.
    /// </summary>
    public class frmContContracts_PrimaryEdit : Form
    {
        private string filename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "primarysettings.cfg");
        private PDUContractPrimary settings;

        private CheckBox checkBoxContractsMonthsMajor;
        private Label labelDaysBeforeFND;
        private NumericUpDown numericUpDownDaysBeforeFND;
        private Label labelDaysBeforeLTD;
        private NumericUpDown numericUpDownDaysBeforeLTD;
        private CheckBox checkBoxElevateBackAdjusted;
        private Button buttonOk;
        private Button buttonCancel;

        public frmContContracts_PrimaryEdit()
        {
            InitializeComponent();
            settings = XMLTool.ReadFromXmlFile<PDUContractPrimary>(filename);
            checkBoxContractsMonthsMajor.Checked = settings.ContractsMonthsMajor;
            numericUpDownDaysBeforeFND.Value = settings.DaysBeforeFirstNoticeDate;
            numericUpDownDaysBeforeLTD.Value = settings.DaysBeforeLastTradingDay;
            checkBoxElevateBackAdjusted.Checked = settings.ElevateBackAdjusted;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            settings.ContractsMonthsMajor = checkBoxContractsMonthsMajor.Checked;
            settings.DaysBeforeFirstNoticeDate = (int)numericUpDownDaysBeforeFND.Value;
            settings.DaysBeforeLastTradingDay = (int)numericUpDownDaysBeforeLTD.Value;
            settings.ElevateBackAdjusted = checkBoxElevateBackAdjusted.Checked;
            XMLTool.WriteToXmlFile<PDUContractPrimary>(filename, settings, false);
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.checkBoxContractsMonthsMajor = new CheckBox();
            this.labelDaysBeforeFND = new Label();
            this.numericUpDownDaysBeforeFND = new NumericUpDown();
            this.labelDaysBeforeLTD = new Label();
            this.numericUpDownDaysBeforeLTD = new NumericUpDown();
            this.checkBoxElevateBackAdjusted = new CheckBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.checkBoxContractsMonthsMajor.Location = new System.Drawing.Point(12, 12);
            this.checkBoxContractsMonthsMajor.Name = "checkBoxContractsMonthsMajor";
            this.checkBoxContractsMonthsMajor.Size = new System.Drawing.Size(300, 24);
            this.checkBoxContractsMonthsMajor.Text = "Only the contracts' major months (else all months)";
            this.labelDaysBeforeFND.Location = new System.Drawing.Point(12, 46);
            this.labelDaysBeforeFND.Name = "labelDaysBeforeFND";
            this.labelDaysBeforeFND.Size = new System.Drawing.Size(220, 20);
            this.labelDaysBeforeFND.Text = "Days before the first notice date";
            this.numericUpDownDaysBeforeFND.Location = new System.Drawing.Point(240, 44);
            this.numericUpDownDaysBeforeFND.Name = "numericUpDownDaysBeforeFND";
            this.numericUpDownDaysBeforeFND.Size = new System.Drawing.Size(60, 20);
            this.labelDaysBeforeLTD.Location = new System.Drawing.Point(12, 76);
            this.labelDaysBeforeLTD.Name = "labelDaysBeforeLTD";
            this.labelDaysBeforeLTD.Size = new System.Drawing.Size(220, 20);
            this.labelDaysBeforeLTD.Text = "Days before the last trading day";
            this.numericUpDownDaysBeforeLTD.Location = new System.Drawing.Point(240, 74);
            this.numericUpDownDaysBeforeLTD.Name = "numericUpDownDaysBeforeLTD";
            this.numericUpDownDaysBeforeLTD.Size = new System.Drawing.Size(60, 20);
            this.checkBoxElevateBackAdjusted.Location = new System.Drawing.Point(12, 104);
            this.checkBoxElevateBackAdjusted.Name = "checkBoxElevateBackAdjusted";
            this.checkBoxElevateBackAdjusted.Size = new System.Drawing.Size(300, 24);
            this.checkBoxElevateBackAdjusted.Text = "Elevate back-adjusted prices to avoid negatives";
            this.buttonOk.Location = new System.Drawing.Point(156, 140);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(78, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(240, 140);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(78, 23);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(330, 175);
            this.Controls.Add(this.checkBoxContractsMonthsMajor);
            this.Controls.Add(this.labelDaysBeforeFND);
            this.Controls.Add(this.numericUpDownDaysBeforeFND);
            this.Controls.Add(this.labelDaysBeforeLTD);
            this.Controls.Add(this.numericUpDownDaysBeforeLTD);
            this.Controls.Add(this.checkBoxElevateBackAdjusted);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "frmContContracts_PrimaryEdit";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Primary Contract Settings";
            this.ResumeLayout(false);
        }
    }
}
