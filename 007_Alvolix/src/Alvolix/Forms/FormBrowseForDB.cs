using System;
using System.Drawing;
using System.Windows.Forms;
using Alvolix.Utils;

namespace Alvolix.Forms
{
    /// <summary>
    /// Picks the folder the databases are to live in. ResultPath holds the chosen folder, with a
    /// trailing separator like G.Cfg.DataPth, after OK.
    /// </summary>
    public class FormBrowseForDB : Form
    {
        private readonly TextBox txtPath = new TextBox();

        /// <param name="mustBeEmpty">only an empty (or new) folder is accepted</param>
        public FormBrowseForDB(bool mustBeEmpty)
        {
            MustBeEmpty = mustBeEmpty;
            Text = "Database folder";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(460, 110);

            var lbl = new Label { Text = "Choose the folder for the databases:", Location = new Point(12, 12), AutoSize = true };
            txtPath.SetBounds(12, 36, 355, 20);
            txtPath.Text = G.Cfg.DataPth;
            var btnBrowse = new Button { Text = "Browse...", Location = new Point(373, 34) };
            btnBrowse.Click += btnBrowse_Click;
            var btnOK = new Button { Text = "OK", Location = new Point(292, 74) };
            btnOK.Click += btnOK_Click;
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(373, 74) };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lbl, txtPath, btnBrowse, btnOK, btnCancel });
        }

        public bool MustBeEmpty { get; private set; }

        public string ResultPath { get; private set; }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dlg = new FolderBrowserDialog { SelectedPath = txtPath.Text, ShowNewFolderButton = true })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtPath.Text = dlg.SelectedPath;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string path = txtPath.Text.Trim();
            if (path == "")
                return;
            if (MustBeEmpty && System.IO.Directory.Exists(path) && System.IO.Directory.GetFileSystemEntries(path).Length > 0)
            {
                MessageBox.Show(this, "Please choose an empty folder.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            ResultPath = NgUtils.IncludeTrailingPathDelimiter(path);
            DialogResult = DialogResult.OK;
        }
    }
}
