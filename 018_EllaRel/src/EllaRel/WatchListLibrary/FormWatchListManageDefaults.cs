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
    /// Chooses which default watch lists (author "Alvolix") are in the library. The defaults are
    /// those in the library and the copies kept in its "predefined" folder; a ticked default missing
    /// from the library is copied back from there, an unticked one is deleted with its text file.
    /// </summary>
    internal class FormWatchListManageDefaults : Form
    {
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, string> installed = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
        private readonly Dictionary<string, string> predefined = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
        internal CheckedListBox clbDefaults;

        public FormWatchListManageDefaults()
        {
            Text = "Manage Default Watchlists";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 300);

            Label lbl = new Label { Text = "Ticked default watchlists are kept in the library:", Location = new Point(10, 10), AutoSize = true };
            clbDefaults = new CheckedListBox { Location = new Point(10, 32), Size = new Size(320, 224), CheckOnClick = true };
            Button btnOK = new Button { Text = "OK", Location = new Point(174, 266), Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(255, 266), Width = 75 };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { lbl, clbDefaults, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            findDefaults(Api.WatchlistPath, installed, false);
            findDefaults(Path.Combine(Api.WatchlistPath, "predefined"), predefined, true);
            names.AddRange(installed.Keys.Union(predefined.Keys, StringComparer.CurrentCultureIgnoreCase).OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase));
            foreach (string name in names)
                clbDefaults.Items.Add(name, installed.ContainsKey(name));
        }

        /// <summary>
        /// The copies in "predefined" are saved there only as defaults, so they are taken by their
        /// file names.
        /// </summary>
        private static void findDefaults(string folder, Dictionary<string, string> found, bool allAreDefaults)
        {
            if (!Directory.Exists(folder)) return;
            foreach (FileInfo fi in new DirectoryInfo(folder).GetFiles("*.wl?"))
            {
                if (fi.Extension.ToLower() == ".wlh") continue;
                if (allAreDefaults)
                {
                    found[Path.GetFileNameWithoutExtension(fi.Name)] = fi.FullName;
                    continue;
                }
                Watchlist wl = new Watchlist(fi.FullName, Watchlist.WLLoadType.Fast);
                if (wl.Found && "alvolix".Equals(wl.Author, StringComparison.CurrentCultureIgnoreCase))
                    found[wl.Name] = fi.FullName;
            }
        }

        internal void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < names.Count; i++)
            {
                string name = names[i];
                bool keep = clbDefaults.GetItemChecked(i);
                if (keep && !installed.ContainsKey(name))
                {
                    File.Copy(predefined[name], Path.Combine(Api.WatchlistPath, Path.GetFileName(predefined[name])));
                    UpdateDynamicWatchlistConstituents.RefreshTextfiles(name);
                }
                else if (!keep && installed.ContainsKey(name))
                {
                    WatchlistItem item = new WatchlistItem(new FileInfo(installed[name]));
                    File.Delete(item.FullPath);
                    if (File.Exists(item.FullTextPath))
                    {
                        File.SetAttributes(item.FullTextPath, File.GetAttributes(item.FullTextPath) & ~FileAttributes.ReadOnly);
                        File.Delete(item.FullTextPath);
                    }
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}
