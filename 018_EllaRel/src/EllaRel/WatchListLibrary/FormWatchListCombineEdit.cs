using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EllaRel.WatchListLibrary
{
    /// <summary>
    /// Names a combined watch list, ticks its component lists and chooses union or intersection.
    /// A new combination needs a name no list has (ignoring case); editing keeps the name. OK needs
    /// at least one ticked component.
    /// </summary>
    internal class FormWatchListCombineEdit : Form
    {
        private readonly List<string> existingNames;
        private readonly List<WatchListCombineItem> components;
        private readonly bool isEdit;
        internal TextBox tbName;
        internal CheckedListBox clbComponents;
        internal RadioButton rbUnion;
        internal RadioButton rbIntersection;
        internal Button btnOK;
        private Label lblStatus;

        public string SelectedName { get { return tbName.Text.Trim(); } }

        public WatchListCombineType CombineType
        {
            get { return rbIntersection.Checked ? WatchListCombineType.Intersection : WatchListCombineType.Union; }
        }

        /// <summary>The components in their order, each with its tick.</summary>
        public List<WatchListCombineItem> CombinedWatchLists
        {
            get { return components.Select((c, i) => new WatchListCombineItem(c.Name, clbComponents.GetItemChecked(i))).ToList(); }
        }

        public FormWatchListCombineEdit(string name, List<string> existingNames, List<WatchListCombineItem> combined, bool isEdit, WatchListCombineType combineType)
        {
            this.existingNames = existingNames;
            this.components = combined ?? new List<WatchListCombineItem>();
            this.isEdit = isEdit;

            Text = isEdit ? "Edit Combined Watchlist: " + name : "Combine Watchlists";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 300);

            Label lblName = new Label { Text = "Name:", Location = new Point(10, 15), AutoSize = true };
            tbName = new TextBox { Text = name, Location = new Point(90, 12), Width = 260, ReadOnly = isEdit };
            Label lblComponents = new Label { Text = "Components:", Location = new Point(10, 45), AutoSize = true };
            clbComponents = new CheckedListBox { Location = new Point(90, 42), Size = new Size(260, 140), CheckOnClick = true };
            foreach (WatchListCombineItem item in components)
                clbComponents.Items.Add(item.Name, item.IsChecked);
            rbUnion = new RadioButton { Text = "Union (in any list)", Location = new Point(90, 190), AutoSize = true, Checked = combineType != WatchListCombineType.Intersection };
            rbIntersection = new RadioButton { Text = "Intersection (in every list)", Location = new Point(90, 212), AutoSize = true, Checked = combineType == WatchListCombineType.Intersection };
            lblStatus = new Label { Text = "", ForeColor = Color.Red, Location = new Point(10, 240), AutoSize = true };
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(194, 264), Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 264), Width = 75 };
            tbName.TextChanged += (s, e) => validate();
            clbComponents.ItemCheck += (s, e) => BeginInvoke((MethodInvoker)validate);
            Controls.AddRange(new Control[] { lblName, tbName, lblComponents, clbComponents, rbUnion, rbIntersection, lblStatus, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            validate();
        }

        private void validate()
        {
            string name = SelectedName;
            string problem = "";
            if (name.Length == 0)
                problem = "Enter a name.";
            else if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
                problem = "The name holds characters a file name cannot.";
            else if (!isEdit && existingNames.Any(n => n.Equals(name, StringComparison.CurrentCultureIgnoreCase)))
                problem = "A watchlist with this name already exists.";
            else if (clbComponents.CheckedItems.Count == 0)
                problem = "Tick at least one component.";
            lblStatus.Text = problem;
            btnOK.Enabled = problem.Length == 0;
        }
    }
}
