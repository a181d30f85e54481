using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EllaRel.DataAccess;

namespace EllaRel.WatchListLibrary
{
    /// <summary>
    /// Creates a static watch list from a text file of tickers (one or more a line, separated by
    /// spaces, tabs, commas or semicolons). Tickers no open database knows are left out; the dialog
    /// stays open with a message when the name is unusable or no ticker is known.
    /// </summary>
    internal class FormWLImport : Form
    {
        private readonly string watchlistPath;
        internal TextBox tbName;
        internal TextBox tbFile;
        private Label lblStatus;

        public FormWLImport(string watchlistPath)
        {
            this.watchlistPath = watchlistPath;

            Text = "Import Watchlist";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 130);

            Label lblName = new Label { Text = "Name:", Location = new Point(10, 15), AutoSize = true };
            tbName = new TextBox { Location = new Point(80, 12), Width = 330 };
            Label lblFile = new Label { Text = "Ticker file:", Location = new Point(10, 45), AutoSize = true };
            tbFile = new TextBox { Location = new Point(80, 42), Width = 250 };
            Button btnBrowse = new Button { Text = "Browse...", Location = new Point(335, 41), Width = 75 };
            lblStatus = new Label { Text = "", ForeColor = Color.Red, Location = new Point(10, 72), AutoSize = true };
            Button btnOK = new Button { Text = "Import", Location = new Point(254, 96), Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 96), Width = 75 };
            btnBrowse.Click += btnBrowse_Click;
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { lblName, tbName, lblFile, tbFile, btnBrowse, lblStatus, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog { Filter = "Text files (*.txt;*.csv)|*.txt;*.csv|All files (*.*)|*.*" })
            {
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    tbFile.Text = ofd.FileName;
                    if (tbName.Text.Trim().Length == 0)
                        tbName.Text = Path.GetFileNameWithoutExtension(ofd.FileName);
                }
            }
        }

        internal void btnOK_Click(object sender, EventArgs e)
        {
            string name = tbName.Text.Trim();
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
            {
                lblStatus.Text = "Enter a name that can be a file name.";
                return;
            }
            if (Directory.Exists(watchlistPath) && Directory.GetFiles(watchlistPath, "*.wl?").Any(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.CurrentCultureIgnoreCase)))
            {
                lblStatus.Text = "A watchlist with this name already exists.";
                return;
            }
            string text;
            try
            {
                text = File.ReadAllText(tbFile.Text);
            }
            catch (Exception ex)
            {
                lblStatus.Text = "The file could not be read: " + ex.Message;
                return;
            }

            HashSet<int> assetIds = new HashSet<int>();
            foreach (string ticker in text.Split(new[] { ' ', '\t', '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Api.GetAssetid(ticker.Trim().ToUpper(), out int assetId) == OperationResult.Success)
                    assetIds.Add(assetId);
            }
            if (assetIds.Count == 0)
            {
                lblStatus.Text = "No ticker in the file is a known security.";
                return;
            }

            Watchlist wl = new Watchlist(name, WatchListType.Static, Watchlist.WLLoadType.Fast) { AssetIdList = assetIds };
            wl.Save(Path.Combine(watchlistPath, name + ".wls"));
            UpdateDynamicWatchlistConstituents.RefreshTextfiles(name);
            DialogResult = DialogResult.OK;
        }
    }
}
