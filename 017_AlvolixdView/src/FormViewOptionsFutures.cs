using System.Drawing;
using System.Windows.Forms;

namespace Alvolix.dView
{
    /// <summary>
    /// The futures display option: prices formatted as quoted (fractions) or as decimals. The
    /// caller reads FormatFuturesAsQuoted when the dialog closes with OK.
    /// </summary>
    public class FormViewOptionsFutures : Form
    {
        private readonly CheckBox checkQuoted = new CheckBox();

        public FormViewOptionsFutures()
        {
            Text = "Futures Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 90);

            checkQuoted.Text = "Format futures prices as quoted";
            checkQuoted.AutoSize = true;
            checkQuoted.Location = new Point(12, 16);
            Controls.Add(checkQuoted);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(92, 55) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, 55) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool FormatFuturesAsQuoted
        {
            get { return checkQuoted.Checked; }
            set { checkQuoted.Checked = value; }
        }
    }
}
