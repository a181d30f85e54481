using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EllaRel.WatchListLibrary
{
    /// <summary>
    /// Asks for a watch list's new name when renaming or cloning. OK is enabled for a name that is
    /// not empty, is a valid file name and is not taken by another list (ignoring case; a rename
    /// may keep its own name).
    /// </summary>
    internal class FormWatchListNameEdit : Form
    {
        private readonly string originalName;
        private readonly List<string> existingNames;
        internal TextBox tbName;
        internal Button btnOK;
        private Label lblExists;

        public bool IsRename { get; set; }
        public bool IsClone { get; set; }

        public string SelectedName { get { return tbName.Text.Trim(); } }

        public FormWatchListNameEdit(string name, List<string> existingNames)
        {
            originalName = name;
            this.existingNames = existingNames;

            Text = "Watchlist Name";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(330, 110);

            Label lblName = new Label { Text = "Name:", Location = new Point(10, 15), AutoSize = true };
            tbName = new TextBox { Text = name, Location = new Point(60, 12), Width = 260 };
            lblExists = new Label { Text = "", ForeColor = Color.Red, Location = new Point(60, 40), AutoSize = true };
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(164, 72), Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, 72), Width = 75 };
            tbName.TextChanged += (s, e) => validate();
            Controls.AddRange(new Control[] { lblName, tbName, lblExists, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            validate();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Text = IsRename ? "Rename Watchlist: " + originalName : IsClone ? "Clone Watchlist: " + originalName : Text;
            tbName.SelectAll();
        }

        private void validate()
        {
            string name = SelectedName;
            bool own = IsRename && name.Equals(originalName, StringComparison.CurrentCultureIgnoreCase);
            bool taken = !own && existingNames.Any(n => n.Equals(name, StringComparison.CurrentCultureIgnoreCase));
            bool badChars = name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0;
            lblExists.Text = taken ? "A watchlist with this name already exists." : badChars ? "The name holds characters a file name cannot." : "";
            btnOK.Enabled = name.Length > 0 && !taken && !badChars;
        }
    }
}
