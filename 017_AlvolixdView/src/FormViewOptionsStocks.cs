using EllaRel.DataAccess;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvolix.dView
{
    /// <summary>
    /// Picks the price adjustment for stocks: one option for each AdjustmentType. The caller reads
    /// AdjSetting when the dialog closes with OK.
    /// </summary>
    public class FormViewOptionsStocks : Form
    {
        private readonly FlowLayoutPanel options = new FlowLayoutPanel();

        public FormViewOptionsStocks()
        {
            Text = "Stock Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 180);

            options.FlowDirection = FlowDirection.TopDown;
            options.Location = new Point(12, 12);
            options.Size = new Size(236, 120);
            foreach (AdjustmentType t in Enum.GetValues(typeof(AdjustmentType)))
                options.Controls.Add(new RadioButton { Text = t.ToString(), Tag = t, AutoSize = true });
            Controls.Add(options);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(92, 145) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, 145) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public AdjustmentType AdjSetting
        {
            get
            {
                foreach (RadioButton r in options.Controls)
                    if (r.Checked) return (AdjustmentType)r.Tag;
                return AdjustmentType.None;
            }
            set
            {
                foreach (RadioButton r in options.Controls)
                    r.Checked = (AdjustmentType)r.Tag == value;
            }
        }
    }
}
