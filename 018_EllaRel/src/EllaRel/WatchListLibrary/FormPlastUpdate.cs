using System.Drawing;
using System.Windows.Forms;

namespace EllaRel.WatchListLibrary
{
    /// <summary>
    /// Edits the package mask ("plastupdate") the watch-list maker filters securities with; the
    /// maker checks and stores the value. Cancel gives back the value it was opened with.
    /// </summary>
    internal class FormPlastUpdate : Form
    {
        private readonly string original;
        private readonly TextBox tbPlastUpdate;

        public string PlastUpdate { get { return DialogResult == DialogResult.OK ? tbPlastUpdate.Text.Trim() : original; } }

        public FormPlastUpdate(string plastUpdate)
        {
            original = plastUpdate;
            Text = "Package Mask";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 80);

            Label lbl = new Label { Text = "plastupdate:", Location = new Point(10, 15), AutoSize = true };
            tbPlastUpdate = new TextBox { Text = plastUpdate, Location = new Point(90, 12), Width = 180 };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(114, 45), Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(195, 45), Width = 75 };
            Controls.AddRange(new Control[] { lbl, tbPlastUpdate, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
