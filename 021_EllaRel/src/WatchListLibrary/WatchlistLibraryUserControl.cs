/*
 * Hosts the watchlist library: a grid that lists the watchlist files found in Api.WatchlistPath,
 * with a check column that picks the rows the buttons act on (create, modify, clone, combine,
 * rename, import, delete). initListView scans the folder into WLDataList and binds either that
 * list or a search-filtered copy to the grid. The dialogs change files on disk, and the handlers
 * then rescan, clear the checks and call setBtnStatus. Check marks live only in the grid cells, so
 * a search or sort rebind runs saveCheckboxes before and reloadCheckboxes after, carrying them
 * through WatchlistItem.WasChecked matched by FullPath. The initializingDataGrid flag is raised
 * around rebinds so SelectionChanged, which toggles checks, ignores the selection churn they
 * cause. Hosts can take over deletion through OnClickWatchlistDelete and are told about renames
 * and completed deletes through the other two events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Win32;


using EllaRel.DataAccess;

using Alvolix.Utils;


namespace EllaRel.WatchListLibrary
{
    public partial class WatchlistLibraryUserControl : UserControl
    {
        /// <summary>
        /// The unfiltered result of the last folder scan. The grid is bound either to this list or
        /// to a filtered copy holding the same item objects. WasChecked on these items is where
        /// saveCheckboxes and reloadCheckboxes keep check marks across rebinds.
        /// </summary>
        private List<WatchlistItem> WLDataList = new List<WatchlistItem>();

        /// <summary>
        /// While true, saveColumnLayout returns without writing settings. The constructor and init
        /// raise it at their start and drop it at their end, so layout changes made during setup
        /// are not saved.
        /// </summary>
        private bool resizingColumnsOnStart = true;
        /// <summary>
        /// Raised around each rebind of the grid so dgvWatchlistLibrary_SelectionChanged returns at
        /// once instead of toggling checks in response to the selection changes that rebinding
        /// causes.
        /// </summary>
        private bool initializingDataGrid = false;
        /// <summary>
        /// Created on the first Create or Modify click and then reused. It is passed to
        /// FormWLMaker, and btnModify_Click reads g.WatchList.Found straight after building that
        /// form to decide whether to show it.
        /// </summary>
        private GlobalsForNavtreeStuff g;
        /// <summary>
        /// Becomes true only when init finds the databases open; IsValidInitialization reports it.
        /// </summary>
        private bool allOK;
        /// <summary>
        /// Read from the current user's registry in init. When set, the context menu is attached
        /// and setBtnStatus no longer disables Modify and Rename for checked watchlists whose
        /// author is not "Me".
        /// </summary>
        private bool allowNg8ListEditing = false;
        /// <summary>
        /// Lets the first selection change that reaches the handler after setup only clear the
        /// selection, so a row the grid selects on its own is not treated as a click that toggles
        /// its check.
        /// </summary>
        private bool ignoreFirst = true;
        /// <summary>
        /// File version of the executing assembly, shown in lblVersion and in the parent's caption
        /// set by timer1_Tick.
        /// </summary>
        private string fvs = "";
        /// <summary>
        /// Last value given to SetValidSubscriptions; setBtnStatus uses it for Modify and Clone
        /// when exactly one row is checked. It starts true, so those buttons follow the check count
        /// alone until a host says otherwise.
        /// </summary>
        private bool rememberHaveSubs = true;
        /// <summary>
        /// Set from the constructor argument; false makes init hide the button panel and stretch
        /// the grid.
        /// </summary>
        private bool showButtons = true;
        /// <summary>
        /// Backs CombineEnabled and decides whether btnCombine is visible.
        /// </summary>
        private bool combineEnabled = true;
        WatchlistItem currentWatchList;
        /// <summary>
        /// Set as a side effect of reading AllSelectedWatchLists, to the last checked row's name
        /// plus .wld whatever its type; SelectedWatchlistName strips the extension off again.
        /// </summary>
        private string currentWatchlistFileName = "";
        System.Windows.Forms.ListView lastLv = null;
        string oldLabel = "";
        /// <summary>
        /// Control whose hint timer2_Tick is currently showing, or null when none is shown; it
        /// keeps the same hint from being shown again on every tick.
        /// </summary>
        System.Windows.Forms.Control _currentToolTipControl;
        /// <summary>
        /// Separate from the designer's toolTip1. It holds the button hints set in the constructor,
        /// which timer2_Tick reads back and shows itself.
        /// </summary>
        ToolTip _toolTip = new ToolTip();
        /// <summary>
        /// Makes dgvWatchlistLibrary_CellContentClick act only on the first check-column click in
        /// the control's lifetime.
        /// </summary>
        private bool firstClickHappened = false;

        /// <summary>
        /// Order matters here. InitializeComponent must create the controls before anything touches
        /// them, and showButtons must be stored before init runs, because init reads it to decide
        /// whether to hide the button panel.
        /// </summary>
        public WatchlistLibraryUserControl(bool showButtons = true)
        {
            resizingColumnsOnStart = true;
            InitializeComponent();

            // Applies the default combineEnabled; the CombineEnabled setter can change it later.
            btnCombine.Visible = this.combineEnabled;

            // Lets pending window messages be handled before init does its synchronous folder scan
            // and file loads.
            Application.DoEvents();
            this.showButtons = showButtons;
            init();

            // These settings belong to _toolTip only; timer2_Tick overwrites InitialDelay with
            // 5000 before each Show call.
            _toolTip.AutoPopDelay = 5000;
            _toolTip.InitialDelay = 1000;
            _toolTip.ReshowDelay = 500;
            _toolTip.ShowAlways = true;

            this.dgvWatchlistLibrary.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;

            // The hint texts are stored here and read back with GetToolTip by timer2_Tick when the
            // cursor rests on the button.
            _toolTip.SetToolTip(this.btnCombine, "Combine two or more existing watchlists in different possible ways to form a new one.");
            _toolTip.SetToolTip(this.btnClone, "Copy an existing watchlist as the basis for a new one.");
            _toolTip.SetToolTip(this.btnDelete, "To delete a Alvolix-authored watchlist, click on \"Manage Defaults\".");

            _toolTip.SetToolTip(this.btnCreateDynamic, "A dynamic watchlist has contents that accord to a rule-set. The contents can\n" +
                                                                            "be expected to change over time as some are ruled out and others are ruled in.");

            _toolTip.SetToolTip(this.btnCreateStatic, "A static watchlist has particular contents that are chosen by the user.");
            _toolTip.SetToolTip(this.btnImport, "Create a static watchlist by importing its contents from a text file list of stock tickers.");

            // Setup is over, so from here on, leaving the control saves the column widths.
            this.resizingColumnsOnStart = false;

            this.dgvWatchlistLibrary.AllowUserToResizeColumns = false;
        }

        /// <summary>
        /// Prepares the grid and fills it. The steps that need the databases run only when
        /// Api.DatabasesOpenedOK is true; otherwise a warning is shown, allOK stays false and the
        /// grid is left unbound. btnImport_Click calls this method again after an import, so each
        /// step here also runs on a control that is already built.
        /// </summary>
        void init()
        {
            // Grey marks the "Search" placeholder; tbSearch_Enter switches to the normal text
            // colour and tbSearch_Leave switches back to grey.
            tbSearch.ForeColor = SystemColors.GrayText;

            resizingColumnsOnStart = true;

            Application.DoEvents();

            if (Api.DatabasesOpenedOK)
            {
                panel1.DoubleBuffered(true);

                // Drawing stays suspended until ResumeDrawing near the end of the method, which
                // runs after both branches.
                DrawingControl.SuspendDrawing(dgvWatchlistLibrary);

                allOK = true;

                if (!showButtons)
                {
                    panel1.Hide();
                    // The grid takes over the space the hidden buttons leave.
                    dgvWatchlistLibrary.Height = pnlLibrary.Height - 75;
                }

                pnlLibrary.Dock = DockStyle.Fill;
                Dock = DockStyle.Fill;
                // With automatic columns off, only the four designer columns exist. Three are
                // bound to WatchlistItem properties by name below. The check column has no data
                // property, so its values live only in the grid cells and are lost on a rebind
                // unless saved first.
                dgvWatchlistLibrary.AutoGenerateColumns = false;

                dgvWatchlistLibrary.Columns["WLName"].DataPropertyName = "Name";
                dgvWatchlistLibrary.Columns["WLAuthor"].DataPropertyName = "WLAuthor";
                dgvWatchlistLibrary.Columns["WLType"].DataPropertyName = "WLType";

                dgvWatchlistLibrary.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(215, 229, 240);

                // Scans the watchlist folder and binds the grid. It clears initializingDataGrid on
                // exit, so the flag is raised again right after it.
                this.initListView("");

                initializingDataGrid = true;

                // The version comes from the file version resource of the assembly this code runs
                // in.
                System.Diagnostics.FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                fvs = myFileVersionInfo.FileVersion;
                lblVersion.Text = fvs;
                // Right-aligns the label inside the panel with a two-pixel margin, after AutoSize
                // has sized it to the new text.
                lblVersion.Left = pnlLibrary.Width - lblVersion.Width - 2;
            }
            else
            {
                string caption = "Watchlist Library Error";
                MessageBox.Show("Database files missing, corrupt or inaccessible - no databases could be opened.\n" +
                                 "This may be because you no longer have a subscription or a free trial.", caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            ControlExtensions.DoubleBuffered(dgvWatchlistLibrary, true);
            try
            {
                int n = EllaRel.DataAccess.Properties.Settings.Default.WLLMainColOne;
            }
            catch (Exception ex)
            {
            }
            try
            {
                int n = EllaRel.DataAccess.Properties.Settings.Default.WLLMainColTwo;
            }
            catch (Exception ex)
            {
            }
            try
            {
                int n = EllaRel.DataAccess.Properties.Settings.Default.WLLMainColThree;
            }
            catch (Exception ex)
            {
            }

            // 0 is passed as the default value, and any value above 0 turns the extra editing mode
            // on. The cast unboxes, so the returned object must be a boxed int.
            this.allowNg8ListEditing = (int)NgRegUtils.readRegValue(Registry.CurrentUser, "Software\\alvolix\\config", "allowNg8ListEditing", 0) > 0;
            if (allowNg8ListEditing)
            {
                // The menu's visible item stamps every .wld watchlist with the fixed default
                // author and copies it to a predefined folder, so it is offered only in this mode.
                this.ContextMenuStrip = cms;
            }

            ensureAllColumnsVisible();

            // Starts with no row selected, so nothing looks picked before the user clicks.
            dgvWatchlistLibrary.ClearSelection();
            DrawingControl.ResumeDrawing(dgvWatchlistLibrary);

            dgvWatchlistLibrary.Focus();
            resizingColumnsOnStart = false;

            // Cleared last, after drawing resumes, so SelectionChanged stays quiet through the
            // whole setup.
            initializingDataGrid = false;
        }

        private void AutosizeColumns()
        {
        }

        /// <summary>
        /// Turns the subscription-gated buttons on or off and remembers the value. It then lets
        /// setBtnStatus re-derive Combine, Modify, Clone, Delete and Rename from the check count.
        /// Example: haveSubs false with one row checked leaves Modify and Clone off but Delete on,
        /// because setBtnStatus sets Delete from the count alone.
        /// </summary>
        public void SetValidSubscriptions(bool haveSubs)
        {
            btnCreateDynamic.Enabled = haveSubs;
            btnModify.Enabled = haveSubs;
            btnCreateStatic.Enabled = haveSubs;
            btnClone.Enabled = haveSubs;
            btnCombine.Enabled = haveSubs;
            btnImport.Enabled = haveSubs;
            btnManageDefaults.Enabled = haveSubs;

            rememberHaveSubs = haveSubs;

            setBtnStatus(dgvCheckedCount());
        }

        /// <summary>
        /// Counts the rows whose check cell holds true; a null cell, as on a freshly bound row,
        /// counts as unchecked. The Select step does not change the count.
        /// </summary>
        private int dgvCheckedCount()
        {
            return dgvWatchlistLibrary.Rows.Cast<DataGridViewRow>().Where(x => x.Cells[0].Value != null && (bool)x.Cells[0].Value).Select(x => x.Cells[1]).Count();
        }

        /// <summary>
        /// True only after init has found the databases open.
        /// </summary>
        public bool IsValidInitialization
        {
            get
            {
                return allOK;
            }
        }
        public WatchlistItem SelectedWatchlist
        {
            get
            {
                return currentWatchList;
            }
        }
        public string SelectedWatchlistFileName
        {
            get
            {
                return currentWatchlistFileName;
            }
        }
        /// <summary>
        /// Builds file names for the checked rows in display order and picks the extension by type:
        /// Static gets .wls, Set gets .wlc, and any other type gets .wld. Example: a checked static
        /// Tech and a combined Mix give Tech.wls and Mix.wlc.
        /// </summary>
        public List<string> AllSelectedWatchLists
        {
            get
            {
                List<string> selection = new List<string>();
                foreach (DataGridViewRow dr in dgvWatchlistLibrary.Rows)
                {
                    if (dr.Cells[0].Value != null && (bool)dr.Cells[0].Value)
                    {
                        WatchlistItem wli = dr.DataBoundItem as WatchlistItem;
                        currentWatchlistFileName = wli.Name + ".wld";
                        if (wli.WatchlistType == WatchListType.Static)
                        {
                            selection.Add(wli.Name + ".wls");
                        }
                        else if (wli.WatchlistType == WatchListType.Set)
                        {
                            selection.Add(wli.Name + ".wlc");
                        }
                        else
                        {
                            selection.Add(wli.Name + ".wld");
                        }
                    }
                }
                return selection;
            }
        }

        /// <summary>
        /// Checks the first bound row whose name matches, ignoring case under the current culture.
        /// Only rows in the current view are searched, so a name hidden by the search filter is not
        /// found and nothing changes.
        /// </summary>
        public void AddToSelectedWatchLists(string wlName)
        {
            for (int i = 0; i < dgvWatchlistLibrary.Rows.Count; i++)
            {
                if ((dgvWatchlistLibrary.Rows[i].DataBoundItem as WatchlistItem).Name.Equals(wlName, StringComparison.CurrentCultureIgnoreCase))
                {
                    dgvWatchlistLibrary.Rows[i].Cells[0].Value = true;
                    break;
                }
            }
        }
        public string SelectedWatchlistName
        {
            get
            {
                // Strips the extension from the stored file name. Example: Tech.wld gives Tech; a
                // name with no extension is returned as it is.
                string ext = Path.GetExtension(currentWatchlistFileName);
                return ext.Length == 0 ? Path.GetFileName(currentWatchlistFileName) : Path.GetFileName(currentWatchlistFileName).Replace(ext, "");
            }
            set
            {
                // Works like AddToSelectedWatchLists, but any exception, such as a row without a
                // bound item, is swallowed, so the setter never throws.
                try
                {
                    for (int i = 0; i < dgvWatchlistLibrary.Rows.Count; i++)
                    {
                        if ((dgvWatchlistLibrary.Rows[i].DataBoundItem as WatchlistItem).Name.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                        {
                            dgvWatchlistLibrary.Rows[i].Cells[0].Value = true;
                            break;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Looks only at the rows currently bound, so while a search text is active it answers for
        /// the filtered view, not the whole folder.
        /// </summary>
        public bool ContainsWatchlist(string name)
        {
            bool found = false;
            foreach (DataGridViewRow dr in dgvWatchlistLibrary.Rows)
            {
                if ((dr.DataBoundItem as WatchlistItem).Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Returns the bound item with the given name, ignoring case, or null when no row in the
        /// current view matches.
        /// </summary>
        public WatchlistItem GetWatchlistItem(string wlName)
        {
            WatchlistItem item = null;
            foreach (DataGridViewRow dr in dgvWatchlistLibrary.Rows)
            {
                if ((dr.DataBoundItem as WatchlistItem).Name.Equals(wlName, StringComparison.CurrentCultureIgnoreCase))
                {
                    item = dr.DataBoundItem as WatchlistItem;
                    break;
                }
            }
            return item;
        }

        /// <summary>
        /// Rebuilds WLDataList from the files in Api.WatchlistPath and rebinds the grid. The folder
        /// is created if it is missing, so a first run shows an empty grid instead of failing.
        /// </summary>
        void initListView(string autoselecteWlName = "")
        {
            initializingDataGrid = true;
            DirectoryInfo di = new DirectoryInfo(Api.WatchlistPath);
            if (!di.Exists)
            {
                di.Create();
            }

            // The pattern picks up the watchlist extensions; .wlh files are filtered out just
            // below.
            FileInfo[] wlFiles = di.GetFiles("*.wl?");
            WLDataList = new List<WatchlistItem>();
            foreach (FileInfo fi in wlFiles)
            {
                // Each file is handled in its own try, so one unreadable file is skipped without
                // stopping the scan.
                try
                {
                    if (!fi.FullName.ToLower().EndsWith(".wlh"))
                    {
                        // Static files (.wls) are loaded with Full and all others with Fast before
                        // their counts are read.
                        Watchlist.WLLoadType loadType = Watchlist.WLLoadType.Fast;
                        if (fi.FullName.ToLower().EndsWith(".wls"))
                        {
                            loadType = Watchlist.WLLoadType.Full;
                        }
                        Watchlist wl = new Watchlist(fi.FullName, loadType);
                        // Files the loader reports as not found are left out of the list.
                        if (wl.Found)
                        {
                            WatchlistItem wlItem = new WatchlistItem(fi);
                            wlItem.WatchlistType = wl.WatchListType;
                            wlItem.Author = wl.Author;
                            // Size feeds the tooltip's Constituents count and is computed per
                            // type; refreshToolTip and the tooltip handler use the same three-way
                            // rule.
                            if (wl.WatchListType == WatchListType.Static)
                            {
                                wlItem.Size = wl.GetRealStaticWLCount();
                            }
                            else if (wl.WatchListType == WatchListType.Set)
                            {
                                wlItem.Size = wl.GetReadDynamicWLCount();
                            }
                            else
                            {
                                wlItem.Size = wl.ConstituentCount;
                            }
                            wlItem.CombinedWatchlists = wl.CombinedWatchlists;
                            WLDataList.Add(wlItem);
                        }
                    }
                }
                catch
                {
                }
            }

            // An empty box or the placeholder, in any case, binds the full list. On this branch
            // the check marks on the previous rows are not carried into the new items.
            if (tbSearch.Text == "" || tbSearch.Text.ToUpper() == "SEARCH")
            {
                dgvWatchlistLibrary.DataSource = WLDataList;
            }
            else
            {
                // The grid still shows the old items at this point, so saveCheckboxes copies their
                // checks by FullPath into the fresh WLDataList items before the rebind.
                saveCheckboxes();
                tbSearch.ForeColor = SystemColors.WindowText;
                // The filter keeps names that contain the search text, compared in upper case,
                // plus every item that was checked, so checked rows stay in view while searching.
                // Example: searching tech keeps Tech Leaders and hides Banks unless Banks is
                // checked.
                List<WatchlistItem> filteredWLItems = WLDataList.Where(ln => ln.Name.ToUpper().Contains(tbSearch.Text.ToUpper()) || ln.WasChecked).ToList();
                // Setting DataSource to null first unbinds the old list before the new one is
                // bound.
                dgvWatchlistLibrary.DataSource = null;
                dgvWatchlistLibrary.DataSource = filteredWLItems;
                reloadCheckboxes();
                filteredWLItems.Sort(new WatchlistItemComparer("WLName", SortOrder.Ascending));
            }
            // Clears the selection the rebind leaves, so no row looks picked.
            dgvWatchlistLibrary.ClearSelection();
            dgvWatchlistLibrary.AutoResizeColumns();
            initializingDataGrid = false;
        }
        /// <summary>
        /// Opens the maker dialog modally, then rescans the folder, clears every check and disables
        /// the selection buttons, whether or not a watchlist was saved.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                if (g == null)
                {
                    g = new GlobalsForNavtreeStuff();
                }
                bool dynamic = false;
                Button b = sender as Button;
                // The flag is the maker's isStatic: Create Static has Tag "1", Create Dynamic "0"
                // (any other tag, or none, opens it in dynamic mode).
                if (b.Tag != null && ((string)b.Tag) == "1")
                {
                    dynamic = true;
                }

                // The third argument is empty, so no existing watchlist is named, unlike
                // btnModify_Click, which passes the checked one's name.
                FormWLMaker f = new FormWLMaker(g, dynamic, "");
                f.Owner = ParentForm;
                f.Activate();
                f.Focus();
                f.BringToFront();
                // The parent's TopMost is switched off so a topmost parent does not cover the
                // modal dialog.
                bool tmp = ParentForm.TopMost;
                ParentForm.TopMost = false;
                f.TopMost = false;
                f.ShowDialog();
                if (ParentForm != null)
                    ParentForm.TopLevel = true;

                // Rescans before clearing the checks so the new file appears; the argument is the
                // name the dialog reports.
                initListView(f.WlName);
                clearCheckedItems();
                setBtnStatus(0);
                dgvWatchlistLibrary.Focus();
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box whose caption is prefixed with the running
                // program's file name when that name can be read.
                string caption = "Exception!";
                try
                {
                    caption = Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + " - " + caption;
                }
                catch
                {
                }
                MessageBox.Show(ex.Message, caption);
            }
        }

        /// <summary>
        /// Edits the first checked watchlist. Combined (Set) watchlists go to
        /// FormWatchListCombineEdit; on OK their component list and method are replaced, the file
        /// is saved and the row's size is refreshed. Other types open FormWLMaker with the static
        /// flag and the name, and the form is shown only if the shared globals report the watchlist
        /// found. Exceptions are written to the console.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            try
            {
                if (g == null)
                {
                    g = new GlobalsForNavtreeStuff();
                }
                dgvWatchlistLibrary.Focus();
                WatchlistItem wli = getFirstSelectedWLI();
                if (wli != null && wli.WatchlistType == WatchListType.Set)
                {
                    Watchlist combined = new Watchlist(wli.FullPath);
                    // All scanned names, not only the visible ones, are passed to the dialog.
                    List<string> existing = getAllExistingNames();
                    FormWatchListCombineEdit f = new FormWatchListCombineEdit(wli.Name, existing, combined.CombinedWatchlists, true, combined.CombineMethod);
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        combined.CombineMethod = f.CombineType;
                        combined.CombinedWatchlists = f.CombinedWatchLists;
                        combined.WatchListType = WatchListType.Set;
                        // The asset list is rebuilt after the components and method change and
                        // before Save, so the saved file matches the new combination.
                        combined.BuildAssetListFromCombined();
                        combined.Save();
                        refreshToolTip(combined);
                        clearCheckedItems();
                        setBtnStatus(dgvCheckedCount());
                    }
                }
                else
                {
                    FormWLMaker f = new FormWLMaker(g, wli.WatchlistType == WatchListType.Static, wli.Name);
                    if (g.WatchList.Found)
                    {
                        f.ShowDialog();
                        refreshToolTip(g.WatchList);
                    }
                    else
                    {
                        // The form was built but never shown. It is closed, and the user is told
                        // why the watchlist would not open.
                        if (f != null)
                            f.Close();
                        MessageBox.Show("A watchlist may be prevented from opening if the file is corrupted or it is being accessed by an external application.", "Watchlist "+ wli.Name + " could not be loaded.");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }

        /// <summary>
        /// Updates only the Size of the bound row whose name equals wl.Name exactly
        /// (case-sensitive), using the same per-type count as initListView. The tooltip text reads
        /// Size, so the next tooltip shows the new count. A watchlist hidden by the search filter
        /// is not updated.
        /// </summary>
        private void refreshToolTip(Watchlist wl)
        {
            foreach (DataGridViewRow dr in dgvWatchlistLibrary.Rows)
            {
                if ((dr.DataBoundItem as WatchlistItem).Name == wl.Name)
                {
                    int size = 0;
                    if (wl.WatchListType == WatchListType.Static)
                    {
                        size = wl.GetRealStaticWLCount();
                    }
                    else if (wl.WatchListType == WatchListType.Set)
                    {
                        size = wl.GetReadDynamicWLCount();
                    }
                    else
                    {
                        size = wl.ConstituentCount;
                    }
                    (dr.DataBoundItem as WatchlistItem).Size = size;
                    break;
                }
            }
        }
        /// <summary>
        /// The names come from WLDataList, so dialogs check new names against every scanned
        /// watchlist even while the grid is filtered.
        /// </summary>
        private List<string> getAllExistingNames()
        {
            List<string> names = new List<string>();
            foreach (WatchlistItem wli in WLDataList)
            {
                names.Add(wli.Name);
            }
            return names;
        }

        /// <summary>
        /// Returns the first checked row in the current display order, which depends on the last
        /// sort, or null when nothing is checked.
        /// </summary>
        private WatchlistItem getFirstSelectedWLI()
        {
            WatchlistItem item = null;
            foreach (DataGridViewRow dr in dgvWatchlistLibrary.Rows)
            {
                if (dr.Cells[0].Value != null && (bool)dr.Cells[0].Value)
                {
                    item = dr.DataBoundItem as WatchlistItem;
                    break;
                }
            }
            return item;
        }


        /// <summary>
        /// Copies the first checked watchlist under a new name. After a name clash the name dialog
        /// is reopened, until the user cancels, enters an empty name or picks a free one.
        /// </summary>
        private void btnClone_Click(object sender, EventArgs e)
        {
            try
            {
                WatchlistItem wli = getFirstSelectedWLI();
                if (File.Exists(wli.FullPath))
                {
                    // Static sources keep .wls; every other type is checked against .wld.
                    string ext = ".wld";
                    if (wli.WatchlistType == WatchListType.Static)
                    {
                        ext = ".wls";
                    }
                    bool cont = true;
                    while (cont)
                    {
                        List<string> existing = getAllExistingNames();
                        FormWatchListNameEdit f = new FormWatchListNameEdit(wli.Name, existing);
                        f.IsClone = true;
                        f.ShowDialog();
                        // A cancelled dialog or an empty name ends the loop without copying.
                        if (f.DialogResult != DialogResult.Cancel && f.SelectedName.Length > 0)
                        {
                            // A clash only asks Retry or Cancel; Retry goes round the loop and
                            // reopens the name dialog.
                            if (File.Exists(Path.Combine(Api.WatchlistPath, f.SelectedName + ext)))
                            {
                                string caption = "File Exists";
                                cont = MessageBox.Show("Try again?", caption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Retry;
                            }
                            else
                            {
                                // The copy is loaded from the source file and stamped with author
                                // Me and the new name before saving, so setBtnStatus treats it as
                                // user-authored.
                                Watchlist wl = new Watchlist(wli.FullPath)
                                {
                                    Author = "Me",
                                    Name = f.SelectedName
                                };
                                wl.Save();
                                UpdateDynamicWatchlistConstituents.RefreshTextfiles(wl.Name);
                                cont = false;
                            }
                            // Rescans after every named attempt, including one that hit a clash.
                            initListView();
                            clearCheckedItems();
                            setBtnStatus(dgvCheckedCount());
                        }
                        else
                        {
                            cont = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Loads every .wlc file and matches its components against the names to delete, ignoring
        /// case. It returns the matched component names without duplicates, and the out list gets
        /// one entry per pair of combined watchlist and deleted name. Example: deleting Tech while
        /// Mix.wlc combines Tech and Banks returns Tech and adds the pair Mix, Tech. Unreadable
        /// files are skipped.
        /// </summary>
        private List<string> FindAllCombinedWLThatContainThisWLList(List<string> deletedWLNames, out List<CombinedWLContainingWL> listOfWLAndTheirParentCombinedAffected)
        {
            DirectoryInfo di = new DirectoryInfo(Api.WatchlistPath);
            if (!di.Exists)
            {
                di.Create();
            }

            FileInfo[] combinedWLFiles = di.GetFiles("*.wlc");
            List<string> listOfCombinedWLAffected = new List<string>();
            listOfWLAndTheirParentCombinedAffected = new List<CombinedWLContainingWL>();
            foreach (FileInfo fi in combinedWLFiles)
            {
                try
                {
                    Watchlist wl = new Watchlist(fi.FullName, Watchlist.WLLoadType.Fast);
                    if (wl.Found)
                    {
                        foreach (WatchListCombineItem wi in wl.CombinedWatchlists)
                        {
                            foreach (string deletedWLName in deletedWLNames)
                            {
                                bool compareSame = false;
                                if (wi.Name.ToLower() == deletedWLName.ToLower()) // its a match
                                {
                                    compareSame = true;
                                    bool alreadyAdded = false;
                                    foreach (string s in listOfCombinedWLAffected)
                                    {
                                        if (s.ToLower() == wi.Name.ToLower())
                                        {
                                            alreadyAdded = true;
                                            break;
                                        }
                                    }
                                    if (!alreadyAdded)
                                    {
                                        listOfCombinedWLAffected.Add(wi.Name);
                                    }
                                }
                                if (compareSame)
                                {
                                    bool alreadyAdded = false;
                                    foreach (CombinedWLContainingWL cwlap in listOfWLAndTheirParentCombinedAffected)
                                    {
                                        if (cwlap.CombineWLName.ToLower() == wi.Name.ToLower() &&
                                            cwlap.WLName.ToLower() == deletedWLName.ToLower())
                                        {
                                            alreadyAdded = true;
                                            break;
                                        }
                                    }
                                    if (!alreadyAdded)
                                    {
                                        listOfWLAndTheirParentCombinedAffected.Add(new CombinedWLContainingWL(wl.Name, deletedWLName));
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            return listOfCombinedWLAffected;
        }


        /// <summary>
        /// Default-author check. For each name it looks for the bound row with that name whose
        /// author cell reads the fixed default author, ignoring case. If any are found it lists
        /// them, points the user to Manage Defaults and returns true to stop the delete; an error
        /// during the scan also returns true. Only rows in the current view are examined.
        /// </summary>
        public bool CheckIfWLBeingDeletedIsAAlvolixWL(List<string> wlList)
        {
            try
            {
                List<string> aAlvolixWLList = new List<string>();
                foreach (string wlName in wlList)
                {
                    // Rows are scanned from the bottom, and the first match ends the search for
                    // that name.
                    for (int i = dgvWatchlistLibrary.Rows.Count - 1; i >= 0; i--)
                    {
                        if (((string)dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colWLName].Value).ToLower() == wlName.ToLower() &&
                            ((string)dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colWLAuthor].Value).ToLower() == "alvolix")
                        {
                            aAlvolixWLList.Add((string)dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colWLName].Value);
                            break;
                        }
                    }
                }

                if (aAlvolixWLList.Count > 0)
                {
                    string sep = "";
                    string tx = "";
                    tx = "You have elected to delete at least one Watchlist that is a Default Watchlist:\n";
                    foreach (string wl in aAlvolixWLList)
                    {
                        tx += sep + "Watchlist \"" + wl + "\" has Author = Alvolix";
                        sep = "\n";
                    }
                    tx += "\n\nTo remove a Default Watchlist, click on \"Manage Defaults\".";

                    MessageBox.Show(tx, "Unable to Delete Watchlist", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AbortDeleteSelectedWatchlists();

                    return true; // we will abort
                }
            }
            catch
            {
                MessageBox.Show("You have elected to delete at least one Watchlist but the program had an error trying to check if one of these Watchlists contain a Alvolix Default", "Unable to Delete Watchlist", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Stops the delete when a watchlist to be deleted is a component of a combined watchlist
        /// that would remain. Pairs whose combined watchlist is itself in the list are dropped
        /// first, using an exact, case-sensitive name compare. Example: deleting Tech alone is
        /// refused while Mix combines it; deleting Tech and Mix together passes.
        /// </summary>
        public bool CheckIfWLBeingDeletedAreInACombined(List<string> wlList)
        {
            List<CombinedWLContainingWL> listOfWLAndTheirParentCombinedAffected;
            List<string> in_combinedWLAffected = FindAllCombinedWLThatContainThisWLList(wlList, out listOfWLAndTheirParentCombinedAffected);
            foreach (string wlName in wlList)
            {
                // Walks backwards so RemoveAt does not shift entries that are still to be visited.
                for (int i = listOfWLAndTheirParentCombinedAffected.Count - 1; i >= 0; i--)
                {
                    if (wlName == listOfWLAndTheirParentCombinedAffected[i].CombineWLName)
                    {
                        listOfWLAndTheirParentCombinedAffected.RemoveAt(i);
                    }
                }
            }

            if (listOfWLAndTheirParentCombinedAffected.Count > 0)
            {
                string tx = "You have elected to delete at least one Watchlist that is part of a Combined Watchlist:";
                string caption = "Unable to Delete Watchlist";
                foreach (CombinedWLContainingWL wla in listOfWLAndTheirParentCombinedAffected)
                {
                    tx += "\nWatchlist \"" + wla.WLName + "\" is part of \"" + wla.CombineWLName + "\"";
                }
                tx += "\n\nA watchlist cannot be deleted if its a component of a combined watchlist - the combined watchlist needs to be deleted first.";

                MessageBox.Show(tx, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AbortDeleteSelectedWatchlists();

                return true; // we will abort
            }

            return false;
        }

        /// <summary>
        /// Handlers receive the checked names; when a handler is attached, btnDelete_Click does
        /// nothing else.
        /// </summary>
        public delegate void OnClickWatchlistDeleteEventHandler(object sender, List<string> selectedWatchlistsToDelete);
        public event OnClickWatchlistDeleteEventHandler OnClickWatchlistDelete;
        /// <summary>
        /// With a handler attached, the checked names (bottom row first) go to it, and no check,
        /// prompt or file removal happens here; the host can call DeleteSelectedWatchlists. Without
        /// a handler, the default-author check runs first, then the combined check only if the
        /// first one passed, then a Yes/No prompt, then file removal.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            bool deleted = false;
            if (OnClickWatchlistDelete != null)
            {
                try
                {
                    List<string> selectedWatchlists = new List<string>();

                    for (int i = dgvWatchlistLibrary.Rows.Count - 1; i >= 0; i--)
                    {

                        if (dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value != null && (bool)dgvWatchlistLibrary.Rows[i].Cells[0].Value)
                        {
                            WatchlistItem wli = dgvWatchlistLibrary.Rows[i].DataBoundItem as WatchlistItem;
                            selectedWatchlists.Add(wli.Name);
                        }
                    }
                    OnClickWatchlistDelete(this, selectedWatchlists);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            else
            {
                try
                {
                    List<string> selectedWatchlists = new List<string>();

                    for (int i = dgvWatchlistLibrary.Rows.Count - 1; i >= 0; i--)
                    {

                        if (dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value != null && (bool)dgvWatchlistLibrary.Rows[i].Cells[0].Value)
                        {
                            WatchlistItem wli = dgvWatchlistLibrary.Rows[i].DataBoundItem as WatchlistItem;
                            selectedWatchlists.Add(wli.Name);
                        }
                    }

                    bool abortedTheDelete = CheckIfWLBeingDeletedIsAAlvolixWL(selectedWatchlists);
                    if (!abortedTheDelete)
                    {
                        abortedTheDelete = CheckIfWLBeingDeletedAreInACombined(selectedWatchlists);
                    }

                    if (!abortedTheDelete)
                    {
                        string caption = "Confirm Delete Watchlist(s)";
                        string tx = "Are you sure you wish to delete the selected Watchlist(s)?";
                        if (MessageBox.Show(tx, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Set before the loop, so the refresh below still runs if a file
                            // delete throws part way through.
                            deleted = true;
                            // Walks the checked rows and removes each watchlist file and its text
                            // file.
                            for (int i = dgvWatchlistLibrary.Rows.Count - 1; i >= 0; i--)
                            {
                                if (dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value == null || !(bool)dgvWatchlistLibrary.Rows[i].Cells[0].Value)
                                {
                                    continue;
                                }
                                WatchlistItem wli = dgvWatchlistLibrary.Rows[i].DataBoundItem as WatchlistItem;
                                if (File.Exists(wli.FullPath))
                                {
                                    File.Delete(wli.FullPath);
                                }
                                if (File.Exists(wli.FullTextPath))
                                {
                                    // The read-only flag is cleared first because File.Delete
                                    // throws on a read-only file.
                                    FileAttributes attributes = File.GetAttributes(wli.FullTextPath);
                                    attributes &= ~FileAttributes.ReadOnly;
                                    File.SetAttributes(wli.FullTextPath, attributes);
                                    File.Delete(wli.FullTextPath);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }

                // After a delete, the checks are cleared before the rescan, and then the
                // selection-change event is raised.
                if (deleted)
                {
                    clearCheckedItems();
                    initListView();
                    if (OnWatchlistSelectionChange != null)
                        OnWatchlistSelectionChange();
                }
                // Runs on every local path, including an aborted or declined delete.
                setBtnStatus(0);
            }

        }

        /// <summary>
        /// Unchecks every checked row without redrawing after each change. WasChecked on the items
        /// is left as it is; the next saveCheckboxes overwrites it from the cells.
        /// </summary>
        private void clearCheckedItems()
        {
            DrawingControl.SuspendDrawing(dgvWatchlistLibrary);
            for (int i = dgvWatchlistLibrary.Rows.Count - 1; i >= 0; i--)
            {
                if (dgvWatchlistLibrary.Rows[i].Cells[0].Value != null && (bool)dgvWatchlistLibrary.Rows[i].Cells[0].Value)
                {
                    dgvWatchlistLibrary.Rows[i].Cells[0].Value = false;
                }
            }
            DrawingControl.ResumeDrawing(dgvWatchlistLibrary);
        }

        public void AbortDeleteSelectedWatchlists()
        {
        }
        /// <summary>
        /// Removal for hosts that handle OnClickWatchlistDelete. It deletes the files of every
        /// checked row with no author or combined checks and no prompt, then refreshes like the
        /// local path. The first failing delete ends the loop and is written to the console; files
        /// already removed stay removed. The result is true in every case.
        /// </summary>
        public bool DeleteSelectedWatchlists()
        {
            bool delete = true;
            try
            {
                for (int i = dgvWatchlistLibrary.Rows.Count - 1; i >= 0; i--)
                {

                    if (dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value != null && (bool)dgvWatchlistLibrary.Rows[i].Cells[0].Value)
                    {
                        WatchlistItem wli = dgvWatchlistLibrary.Rows[i].DataBoundItem as WatchlistItem;
                        if (File.Exists(wli.FullPath))
                        {
                            File.Delete(wli.FullPath);
                        }

                        if (File.Exists(wli.FullTextPath))
                        {
                            FileAttributes attributes = File.GetAttributes(wli.FullTextPath);
                            attributes &= ~FileAttributes.ReadOnly;
                            File.SetAttributes(wli.FullTextPath, attributes);
                            File.Delete(wli.FullTextPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            clearCheckedItems();
            initListView();
            if (OnWatchlistSelectionChange != null)
                OnWatchlistSelectionChange();
            setBtnStatus(0);

            return delete;
        }

        /// <summary>
        /// Runs once: Load enables the timer (200 ms in the designer) and the first tick disables
        /// it. It sets the parent's caption to the assembly name and version, ignoring failures
        /// such as a missing parent, then starts a thread that runs Api.CacheDBs in the background.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (timer1 != null)
            {
                timer1.Enabled = false;
            }
            try
            {
                this.Parent.Text = string.Format("Watchlist Library ({0} : {1})",
                                   System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, fvs);
            }
            catch
            {
            }

            System.Threading.Thread DBCacher = new System.Threading.Thread(EllaRel.DataAccess.Api.CacheDBs);
            DBCacher.Start();
        }

        /// <summary>
        /// Defers the caption and cache work to timer1_Tick so that it happens after the control
        /// has loaded.
        /// </summary>
        private void UcWatchlistLibrary_Load(object sender, EventArgs e)
        {
            timer1.Enabled = true;
        }

        /// <summary>
        /// Sets the selection buttons from the number of checked rows. None disables Combine,
        /// Modify, Clone and Delete. One enables Delete, plus Modify and Clone when subscriptions
        /// are valid. More than one enables only Combine and Delete. Rename then copies Modify.
        /// Example: two checked rows turn Combine and Delete on and Modify, Clone and Rename off.
        /// </summary>
        private void setBtnStatus(int count)
        {
            if (count == 0)
            {
                btnCombine.Enabled = false;
                btnModify.Enabled = false;
                btnClone.Enabled = false;
                btnDelete.Enabled = false;
            }
            else if (count == 1)
            {
                btnCombine.Enabled = false;
                btnModify.Enabled = rememberHaveSubs;
                btnClone.Enabled = rememberHaveSubs;
                btnDelete.Enabled = true;
            }
            else if (count > 1)
            {
                btnCombine.Enabled = true;
                btnModify.Enabled = false;
                btnClone.Enabled = false;
                btnDelete.Enabled = true;
            }

            // Unless the registry flag is set, one checked row whose author is not Me (ignoring
            // case) is enough to turn Modify, and with it Rename, off.
            if (!allowNg8ListEditing)
            {
                for (int i = 0; i < dgvWatchlistLibrary.Rows.Count; i++)
                {
                    if (dgvWatchlistLibrary.Rows[i].Cells[0].Value != null 
                        && (bool)dgvWatchlistLibrary.Rows[i].Cells[0].Value
                        && !((dgvWatchlistLibrary.Rows[i].DataBoundItem as WatchlistItem).Author.ToLower().Equals("me")))
                    {
                        btnModify.Enabled = false;
                        break;
                    }
                }
            }
            // Rename follows Modify's final state, including the author rule above.
            btnRename.Enabled = btnModify.Enabled;

        }


        void lv_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListView lv = sender as ListView;

            string ext = ".wld";
            if (Convert.ToByte(lv.Tag) == (byte)WatchListType.Static)
            {
                ext = ".wls";
            }
            string f1 = Path.Combine(Api.WatchlistPath, oldLabel + ext);
            string f2 = Path.Combine(Api.WatchlistPath, e.Label + ext);
            File.Move(f1, f2);

            lastLv = lv;
            timerTooltips.Enabled = true;
        }

        void lv_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            oldLabel = (sender as ListView).SelectedItems[0].Name;
        }

        /// <summary>
        /// Recursive hit test. pos is in the container's client coordinates and is shifted by each
        /// child's Left and Top before descending. It returns the deepest visible control under the
        /// point, taking the first match in Controls order, or null when no control contains it.
        /// Example with the designer layout: (100, 420) in pnlLibrary falls in panel1 at (0, 414),
        /// becomes (100, 6) there and hits btnCreateStatic at (99, 5).
        /// </summary>
        private static Control FindControlAtPoint(Control container, Point pos)
        {
            Control child;
            foreach (Control c in container.Controls)
            {
                if (c.Visible)
                {
                    if (c.Bounds.Contains(pos))
                    {
                        child = FindControlAtPoint(c, new Point(pos.X - c.Left, pos.Y - c.Top));
                        if (child == null)
                        {
                            return c;
                        }
                        else
                        {
                            return child;
                        }
                    }
                }
            }
            return null;
        }
        private static Control FindControlAtCursor(Form form)
        {
            Point pos = Cursor.Position;
            if (form.Bounds.Contains(pos))
            {
                return FindControlAtPoint(form, form.PointToClient(pos));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Polls every 200 ms; the timer starts enabled in the designer. When the cursor is over a
        /// Button and no hint is showing, it shows that button's hint centred below it: x is half
        /// the width and y is the height plus a fifth, so a 66 by 30 button gets (33, 36). The hint
        /// stays until the cursor is over a different control or none. Moving straight to another
        /// button hides the first hint on one tick and shows the new one on the next.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            Control c = FindControlAtPoint(this, PointToClient(MousePosition));
            if (c != null)
            {
                if (c is Button && _currentToolTipControl == null)
                {
                    string toolTip = _toolTip.GetToolTip(c);
                    _toolTip.InitialDelay = 5000;
                    _toolTip.Show(toolTip, c, c.Width / 2, c.Height + c.Height / 5);
                    _currentToolTipControl = c;
                }
                else
                {
                    if (_currentToolTipControl != c)
                    {
                        if (_currentToolTipControl != null)
                            _toolTip.Hide(_currentToolTipControl);
                        _currentToolTipControl = null;
                    }
                }
            }
            else
            {
                if (_currentToolTipControl != null)
                    _toolTip.Hide(_currentToolTipControl);
                _currentToolTipControl = null;
            }
        }

        /// <summary>
        /// Spreads each row of buttons evenly. In the top row, the space between Create Dynamic's
        /// right edge and Manage Defaults, less the widths of Create Static and Import, is split
        /// into three gaps. With the designer sizes this gives (239 − 94 − 78 − 52) / 3 = 5, so
        /// Create Static lands at 99 and Import at 182.
        /// </summary>
        private void pnlLibrary_Resize(object sender, EventArgs e)
        {
            try
            {
                int leftMostPos;
                int spaceInBetweenCreates = (btnManageDefaults.Left - (btnCreateDynamic.Left + btnCreateDynamic.Width) - btnCreateStatic.Width - btnImport.Width) / 3;

                int totalFilterBarWidth = btnCreateDynamic.Width + btnCreateStatic.Width + btnImport.Width + btnManageDefaults.Width + spaceInBetweenCreates;
                leftMostPos = (panel1.Width - totalFilterBarWidth) / 2;
                btnCreateStatic.Left = btnCreateDynamic.Left + btnCreateDynamic.Width + spaceInBetweenCreates;
                btnImport.Left = btnCreateStatic.Left + btnCreateStatic.Width + spaceInBetweenCreates;

                btnClone.Left = leftMostPos;
                // In the bottom row, Delete is right-aligned to Manage Defaults' right edge, and
                // the space between Modify's right edge and that edge, less the four other widths,
                // is split four ways. With the designer sizes this gives (337 − 71 − 258) / 4 = 2,
                // placing Clone at 73, Combine at 140, Rename at 208 and Delete at 276.
                int manageDefaultsStartPos = btnManageDefaults.Left + btnManageDefaults.Width;
                int spaceInBetween = (manageDefaultsStartPos - (btnModify.Left + btnModify.Width) - (btnClone.Width + btnCombine.Width + btnRename.Width + btnDelete.Width)) / 4;

                btnClone.Left = btnModify.Left + btnModify.Width + spaceInBetween;
                btnCombine.Left = btnClone.Left + btnClone.Width + spaceInBetween;
                btnRename.Left = btnCombine.Left + btnCombine.Width + spaceInBetween;
                btnDelete.Left = manageDefaultsStartPos - btnDelete.Width;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        private void ensureAllColumnsVisible()
        {
        }

        /// <summary>
        /// Clears the exact placeholder when the box gets focus; that change raises TextChanged,
        /// which rebinds the full list.
        /// </summary>
        private void tbSearch_Enter(object sender, EventArgs e)
        {
            if (tbSearch.Text == "Search")
            {
                tbSearch.Text = "";
            }
            tbSearch.ForeColor = SystemColors.WindowText;
            tbSearch.SelectionStart = 0;
            tbSearch.ScrollToCaret();
        }

        /// <summary>
        /// Rebinds the grid on every text change and saves and restores the check marks around the
        /// rebind. An empty or placeholder text, in any case, shows WLDataList; any other text
        /// shows the filtered copy, which also keeps checked items. The buttons are then
        /// re-evaluated from the checks.
        /// </summary>
        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            string query = tbSearch.Text;
            initializingDataGrid = true;
            if (query == "" || query.ToUpper() == "SEARCH")
            {
                saveCheckboxes();
                dgvWatchlistLibrary.Select();
                dgvWatchlistLibrary.DataSource = null;
                dgvWatchlistLibrary.DataSource = WLDataList;
                reloadCheckboxes();
            }
            else
            {
                saveCheckboxes();
                tbSearch.ForeColor = SystemColors.WindowText;
                List<WatchlistItem> filteredWLItems = WLDataList.Where(ln => ln.Name.ToUpper().Contains(tbSearch.Text.ToUpper()) || ln.WasChecked).ToList();
                dgvWatchlistLibrary.DataSource = null;
                dgvWatchlistLibrary.DataSource = filteredWLItems;
                filteredWLItems.Sort(new WatchlistItemComparer("WLName", SortOrder.Ascending));

                reloadCheckboxes();
            }
            setBtnStatus(dgvCheckedCount());
            dgvWatchlistLibrary.ClearSelection();
            Application.DoEvents();
            initializingDataGrid = false;
        }

        private void cms_Click(object sender, EventArgs e)
        {
        }

        public delegate void OnClickWatchlistRenameEventHandler(string oldName, string newName);
        public event OnClickWatchlistRenameEventHandler OnClickWatchlistRename;

        /// <summary>
        /// Renames the first checked watchlist. The old name and paths are captured first because
        /// the move target is read from wli.FullPath after Name has changed. A new name that
        /// differs only in case skips every file step, though the list is still rescanned. The text
        /// file is deleted rather than moved, and RefreshTextfiles then runs for the new name.
        /// </summary>
        private void rename()
        {
            WatchlistItem wli = getFirstSelectedWLI();
            string oldN = wli.Name;
            string fullPath = wli.FullPath;
            string fullTextPath = wli.FullTextPath;

            List<string> existing = getAllExistingNames();
            FormWatchListNameEdit f = new FormWatchListNameEdit(wli.Name, existing);
            f.IsRename = true;
            if (f.ShowDialog() == DialogResult.OK)
            {
                if (!oldN.ToLower().Equals(f.SelectedName.ToLower()))
                {
                    wli.Name = f.SelectedName.Trim();
                    // now rename the files
                    FileInfo fi = new FileInfo(fullPath);
                    fi.MoveTo(wli.FullPath);
                    try
                    {
                        // Failures here, such as a missing text file, are logged and do not stop
                        // the rename.
                        FileAttributes attributes = File.GetAttributes(fullTextPath);
                        attributes &= ~FileAttributes.ReadOnly;
                        File.SetAttributes(fullTextPath, attributes);
                        File.Delete(fullTextPath);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }

                    DirectoryInfo di = new DirectoryInfo(Api.WatchlistPath);
                    if (!di.Exists)
                    {
                        di.Create();
                    }

                    // Each combined watchlist is loaded fully, and its first component with the
                    // old name, ignoring case, is renamed. A file is saved only when it changed,
                    // and unreadable files are skipped.
                    FileInfo[] combinedWLFiles = di.GetFiles("*.wlc");
                    foreach (FileInfo fi2 in combinedWLFiles)
                    {
                        try
                        {
                            bool isDirty = false;
                            Watchlist wl = new Watchlist(fi2.FullName, Watchlist.WLLoadType.Full);
                            if (wl.Found)
                            {
                                for (int i = 0; i < wl.CombinedWatchlists.Count; i++)
                                {
                                    if (wl.CombinedWatchlists[i].Name.ToLower() == oldN.ToLower())
                                    {
                                        wl.CombinedWatchlists[i].Name = f.SelectedName.Trim();
                                        isDirty = true;
                                        break;
                                    }
                                }
                            }

                            if (isDirty)
                            {
                                wl.Save();
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Hosts receive the old name and the trimmed new name after the files on disk
                    // have been updated.
                    if (OnClickWatchlistRename != null)
                    {
                        OnClickWatchlistRename(oldN, f.SelectedName.Trim());
                    }
                    UpdateDynamicWatchlistConstituents.RefreshTextfiles(wli.Name);
                }
                initListView();
                clearCheckedItems();
                setBtnStatus(0);
            }
        }
        private void btnRename_Click(object sender, EventArgs e)
        {
            this.rename();
        }

        private void lvwl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (System.Environment.MachineName.ToLower().Equals("devbox"))
            {
                    btnModify_Click(null, null);
            }
        }

        /// <summary>
        /// Menu action. For each .wld watchlist (not .wls or .wlc) it sets the author to the fixed
        /// default author, saves the watchlist back to its own file and saves a second copy into a
        /// predefined subfolder beside it. CreateDirectory does nothing when the folder already
        /// exists. A failing file is logged, and the rest continue.
        /// </summary>
        private void tsmiCopyWatchlists_Click(object sender, EventArgs e)
        {
            DirectoryInfo di = new DirectoryInfo(Api.WatchlistPath);
            if (!di.Exists)
            {
                di.Create();
            }

            FileInfo[] wlFiles = di.GetFiles("*.wld");
            foreach (FileInfo fi in wlFiles)
            {
                try
                {
                    Watchlist wl = new Watchlist(fi.FullName);
                    if (wl.Found)
                    {
                        wl.Author = "Alvolix";

                        // save this in the local directory
                        string localPath = Path.Combine(Path.GetDirectoryName(wl.FullPathName), "predefined");
                        Directory.CreateDirectory(localPath);
                        wl.Save(wl.FullPathName);

                        string savePath = Path.Combine(localPath, Path.GetFileName(wl.FullPathName));
                        wl.Save(savePath);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Leaving the control, like leaving its panel, saves the column widths.
        /// </summary>
        private void WatchlistLibraryUserControl_Leave(object sender, EventArgs e)
        {
            saveColumnLayout();
        }

        /// <summary>
        /// Writes the three text column widths to the data-access settings and persists them; it
        /// does nothing during startup. Each of the last two writes is guarded by comparing the
        /// column count with that column's enum index.
        /// </summary>
        private void saveColumnLayout()
        {
            if (resizingColumnsOnStart)
                return;
            int count = dgvWatchlistLibrary.Columns.Count;
            EllaRel.DataAccess.Properties.Settings.Default.WLLMainColOne = dgvWatchlistLibrary.Columns[(int)EColumns.colWLName].Width;
            if (count >= (int)EColumns.colWLType)
            {
                EllaRel.DataAccess.Properties.Settings.Default.WLLMainColTwo = dgvWatchlistLibrary.Columns[(int)EColumns.colWLType].Width;
            }
            if (count >= (int)EColumns.colWLAuthor)
            {
                EllaRel.DataAccess.Properties.Settings.Default.WLLMainColThree = dgvWatchlistLibrary.Columns[(int)EColumns.colWLAuthor].Width;
            }

            EllaRel.DataAccess.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Restores the grey placeholder when the box is left empty; setting the text raises
        /// TextChanged, which binds the full list.
        /// </summary>
        private void tbSearch_Leave(object sender, EventArgs e)
        {
            if (tbSearch.Text == "")
            {
                tbSearch.Text = "Search";
                tbSearch.ForeColor = SystemColors.GrayText;
            }
        }

        /// <summary>
        /// After a successful import the whole of init runs again, rescanning the folder and
        /// re-reading the version label and the registry flag, not just the list.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            FormWLImport importDialog = new FormWLImport(Api.WatchlistPath);
            if (importDialog.ShowDialog() == DialogResult.OK)
            {
                init();
            }
        }

        private void btnCombine_Click(object sender, EventArgs e)
        {
            this.combine();
        }

        /// <summary>
        /// Builds a combined (Set) watchlist from every checked row. A checked Set among them stops
        /// the action with a message, since a combined watchlist cannot contain another. The
        /// combine dialog starts from the first checked name, with all checked rows as components
        /// and Union as the method.
        /// </summary>
        private void combine()
        {
            List<WatchListCombineItem> combined = new List<WatchListCombineItem>();
            WatchlistItem first = getFirstSelectedWLI();

            bool haveCombinedWL = false;
            foreach (DataGridViewRow dr in dgvWatchlistLibrary.Rows)
            {
                if (dr.Cells[0].Value != null && (bool)dr.Cells[0].Value)
                {
                    WatchlistItem wli = dr.DataBoundItem as WatchlistItem;
                    if (wli.WatchlistType == WatchListType.Set)
                    {
                        haveCombinedWL = true;
                    }
                    combined.Add(new WatchListCombineItem(wli.Name, true));
                }
            }

            if (haveCombinedWL)
            {
                MessageBox.Show("An existing Combined watchlist cannot be part of another Combined.", "Cannot combine watchlists", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            List<string> existing = getAllExistingNames();
            FormWatchListCombineEdit f = new FormWatchListCombineEdit(first.Name, existing, combined, false, WatchListCombineType.Union);
            if (f.ShowDialog() == DialogResult.OK)
            {
                string combinedName = f.SelectedName.Trim();
                bool cont = true;
                // The existence test uses the chosen name with .wls. Retry tests the same path
                // again, and Cancel ends the loop without saving.
                string fullSaveName = Path.Combine(Api.WatchlistPath, f.SelectedName + ".wls");
                while (cont)
                {
                    if (File.Exists(fullSaveName))
                    {
                        string caption = "File Exists";
                        cont = MessageBox.Show("Try again?", caption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Retry;
                    }
                    else
                    {
                        // The new watchlist takes the dialog's components and method and is marked
                        // as authored by Me. Its asset list is built from the components, then it
                        // is saved and its text files are refreshed.
                        Watchlist wl = new Watchlist(combinedName, WatchListType.Set, Watchlist.WLLoadType.Fast)
                        {
                            CombinedWatchlists = f.CombinedWatchLists,
                            CombineMethod = f.CombineType,
                            Author = "Me",
                            WatchListType = WatchListType.Set
                        };
                        wl.BuildAssetListFromCombined();
                        wl.Save();
                        UpdateDynamicWatchlistConstituents.RefreshTextfiles(wl.Name);
                        cont = false;
                    }
                }
                // Rescans, clears the checks and re-evaluates the buttons whenever the dialog
                // returned OK.
                initListView();
                clearCheckedItems();
                setBtnStatus(dgvCheckedCount());
            }
        }

        /// <summary>
        /// This is how the read-only check column gets toggled: a click selects a row, and if the
        /// current cell is in column 0 the handler flips that row's check, with null counting as
        /// false. Clearing the selection afterwards lets the next click on the same row raise the
        /// event again. Clicks on other columns only clear the selection. Rebinds are ignored
        /// through initializingDataGrid, and the first event after setup only clears the selection.
        /// </summary>
        private void dgvWatchlistLibrary_SelectionChanged(object sender, EventArgs e)
        {
            if (this.initializingDataGrid)
            {
                return;
            }
            if (ignoreFirst)
            {
                this.dgvWatchlistLibrary.ClearSelection();
                ignoreFirst = false;
                this.setBtnStatus(dgvCheckedCount());
                return;
            }
            if (dgvWatchlistLibrary.SelectedCells != null && dgvWatchlistLibrary.SelectedCells.Count > 0)
            {
                try
                {
                    if ((sender as DataGridView).CurrentCell.ColumnIndex == 0)
                    {
                        if (this.dgvWatchlistLibrary.Rows[dgvWatchlistLibrary.SelectedCells[0].RowIndex].Cells[0].Value == null)
                        {
                            this.dgvWatchlistLibrary.Rows[dgvWatchlistLibrary.SelectedCells[0].RowIndex].Cells[0].Value = false;
                        }

                        this.dgvWatchlistLibrary.Rows[dgvWatchlistLibrary.SelectedCells[0].RowIndex].Cells[0].Value = !(bool)this.dgvWatchlistLibrary.Rows[dgvWatchlistLibrary.SelectedCells[0].RowIndex].Cells[0].Value;
                    }
                }
                catch
                {
                }
                this.dgvWatchlistLibrary.ClearSelection();
            }
            this.setBtnStatus(dgvCheckedCount());
        }

        /// <summary>
        /// Recounts the checks each time a cell finishes validating.
        /// </summary>
        private void dgvWatchlistLibrary_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            this.setBtnStatus(dgvCheckedCount());
        }

        /// <summary>
        /// Builds the row tooltip from the bound item: the created date in short date form and the
        /// Size count. For combined watchlists it adds the component names and, when a component is
        /// missing, not found by the loader or empty, a warning line. Each request reads the
        /// component files from disk.
        /// </summary>
        private void dgvWatchlistLibrary_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                WatchlistItem wli = dgvWatchlistLibrary.Rows[e.RowIndex].DataBoundItem as WatchlistItem;
                string tip = string.Format("Date Created = {1:d}\nConstituents = {0}", wli.Size, wli.Created);
                if (wli.WatchlistType == WatchListType.Set)
                {
                    string happened = "\nComponents = ";
                    string sep = "";

                    bool willHaveEmptyCombinedWLs = false;
                    if (wli.CombinedWatchlists != null && wli.CombinedWatchlists.Count > 0)
                    {
                        int len = 0;
                        foreach (WatchListCombineItem item in wli.CombinedWatchlists)
                        {
                            int size = 0;
                            bool found = true;
                            Watchlist.WLLoadType loadType = Watchlist.WLLoadType.Fast;

                            // Components are looked up as .wls (loaded Full), then .wld, then .wlc
                            // (both Fast); a name with none of these files is flagged.
                            string fp = Path.Combine(Api.WatchlistPath, item.Name + ".wls");
                            if (!File.Exists(fp))
                            {
                                fp = Path.Combine(Api.WatchlistPath, item.Name + ".wld");
                                if (!File.Exists(fp))
                                {
                                    fp = Path.Combine(Api.WatchlistPath, item.Name + ".wlc");
                                    if (!File.Exists(fp))
                                    {
                                        found = false;
                                    }
                                }
                            }
                            else
                            {
                                loadType = Watchlist.WLLoadType.Full;
                            }

                            if (found)
                            {
                                Watchlist wl = new Watchlist(fp, loadType);
                                if (wl.Found)
                                {
                                    if (wl.WatchListType == WatchListType.Static)
                                    {
                                        size = wl.GetRealStaticWLCount();
                                    }
                                    else if (wl.WatchListType == WatchListType.Set)
                                    {
                                        size = wl.GetReadDynamicWLCount();
                                    }
                                    else
                                    {
                                        size = wl.ConstituentCount;
                                    }
                                    if (size == 0)
                                    {
                                        willHaveEmptyCombinedWLs = true;
                                    }
                                }
                                else
                                {
                                    willHaveEmptyCombinedWLs = true;
                                }
                            }
                            else
                            {
                                willHaveEmptyCombinedWLs = true;
                            }
                            // Names wrap once the running length, counting separators, passes 100
                            // characters, and the next name then starts its line without a comma.
                            // Example: names of 60 and 45 characters give 60, then 60 + 2 + 45 =
                            // 107, so a line break follows the second name.
                            len += (sep.Length + item.Name.Length);
                            happened += sep + item.Name;
                            sep = ", ";
                            if (len > 100)
                            {
                                len = 0;
                                happened += "\n";
                                sep = "";
                            }
                        }
                    }
                    tip += happened;
                    if (willHaveEmptyCombinedWLs)
                    {
                        tip += "\nNote: at least one Component watchlist is missing or empty!";
                    }
                }
                e.ToolTipText = tip;
            }
        }
        /// <summary>
        /// Advances the header glyph: None or Descending becomes Ascending, and Ascending becomes
        /// Descending. The glyph is set here and the new order is returned.
        /// </summary>
        private SortOrder getSortOrder(int columnIndex)
        {
            if (this.dgvWatchlistLibrary.Columns[columnIndex].HeaderCell.SortGlyphDirection == SortOrder.None ||
                                this.dgvWatchlistLibrary.Columns[columnIndex].HeaderCell.SortGlyphDirection == SortOrder.Descending)
            {
                this.dgvWatchlistLibrary.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                return SortOrder.Ascending;
            }
            else
            {
                this.dgvWatchlistLibrary.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                return SortOrder.Descending;
            }
        }
        /// <summary>
        /// Sorts the bound data itself with WatchlistItemComparer keyed on the column name and
        /// keeps the checks through save and reload. Without a search text, WLDataList is sorted in
        /// place, so later full-list rebinds keep that order; with a search text, only the filtered
        /// copy is sorted.
        /// </summary>
        private void dgvWatchlistLibrary_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            initializingDataGrid = true;
            DrawingControl.SuspendDrawing(dgvWatchlistLibrary);

            string colName = dgvWatchlistLibrary.Columns[e.ColumnIndex].Name;
            SortOrder order = getSortOrder(e.ColumnIndex);

            saveCheckboxes();
            dgvWatchlistLibrary.DataSource = null;
            string query = tbSearch.Text;
            if (query == "" || query.ToUpper() == "SEARCH")
            {
                WLDataList.Sort(new WatchlistItemComparer(colName, order));
                this.dgvWatchlistLibrary.DataSource = this.WLDataList;
            }
            else
            {
                List<WatchlistItem> filteredWLItems = WLDataList.Where(ln => ln.Name.ToUpper().Contains(tbSearch.Text.ToUpper()) || ln.WasChecked).ToList();
                filteredWLItems.Sort(new WatchlistItemComparer(colName, order));
                dgvWatchlistLibrary.DataSource = null;
                dgvWatchlistLibrary.DataSource = filteredWLItems;
            }
            reloadCheckboxes();

            // Sorting any other column clears the check column's glyph; the remaining columns keep
            // theirs.
            if (e.ColumnIndex != (int)EColumns.colIsChecked)
            {
                this.dgvWatchlistLibrary.Columns[(int)EColumns.colIsChecked].HeaderCell.SortGlyphDirection = SortOrder.None;
            }

            this.dgvWatchlistLibrary.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = order;
            this.dgvWatchlistLibrary.ClearSelection();

            // When rows are present, Ascending on any column but the check column, or Descending
            // on the check column, scrolls to the top; the other direction scrolls to the bottom.
            // The RowCount guard is needed because an empty grid has no row to scroll to.
            if (dgvWatchlistLibrary.RowCount > 0)
            if ((e.ColumnIndex == (int)EColumns.colIsChecked && order == SortOrder.Descending) ||
                (e.ColumnIndex != (int)EColumns.colIsChecked && order == SortOrder.Ascending))
            {
                dgvWatchlistLibrary.FirstDisplayedScrollingRowIndex = 0;
            }
            else
            {
                dgvWatchlistLibrary.FirstDisplayedScrollingRowIndex = dgvWatchlistLibrary.RowCount - 1;
            }
            DrawingControl.ResumeDrawing(dgvWatchlistLibrary);
            Application.DoEvents();
            setBtnStatus(dgvCheckedCount());
            initializingDataGrid = false;
        }
        /// <summary>
        /// For each grid row, finds the WLDataList item with the same FullPath, ignoring case. It
        /// writes that item's WasChecked into the check cell only when the two differ, counting a
        /// null cell as unchecked.
        /// </summary>
        private void reloadCheckboxes()
        {
            for (int i = 0; i < dgvWatchlistLibrary.RowCount; i++)
            {
                foreach (WatchlistItem wls in WLDataList)
                {
                    if (wls.FullPath.ToLower() == (dgvWatchlistLibrary.Rows[i].DataBoundItem as WatchlistItem).FullPath.ToLower())
                    {
                        if ((dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value == null && wls.WasChecked) ||
                            (dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value != null && (bool)dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value != wls.WasChecked))
                        {
                            dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value = wls.WasChecked;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Copies each visible row's check into WasChecked on the WLDataList item with the same
        /// FullPath. Items outside the current view keep their earlier WasChecked, which keeps the
        /// checks on rows hidden by the filter.
        /// </summary>
        private void saveCheckboxes()
        {
            for (int i = 0; i < dgvWatchlistLibrary.RowCount; i++)
            {
                bool val = false;
                if (dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value != null && (bool)dgvWatchlistLibrary.Rows[i].Cells[(int)EColumns.colIsChecked].Value)
                {
                    val = true;
                }

                foreach (WatchlistItem wls in WLDataList)
                {
                    if (wls.FullPath.ToLower() == (dgvWatchlistLibrary.Rows[i].DataBoundItem as WatchlistItem).FullPath.ToLower())
                    {
                        wls.WasChecked = val;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Raised after watchlists are deleted, on either delete path.
        /// </summary>
        public delegate void WatchlistSelectionChangedEventHandler();
        public event WatchlistSelectionChangedEventHandler OnWatchlistSelectionChange;

        /// <summary>
        /// When the defaults dialog returns OK, clears the checks, rescans and disables the
        /// selection buttons.
        /// </summary>
        private void btnManageDefaults_Click(object sender, EventArgs e)
        {
            FormWatchListManageDefaults defaultsManager = new FormWatchListManageDefaults();
            if (defaultsManager.ShowDialog() == DialogResult.OK)
            {
                clearCheckedItems();
                initListView();
                setBtnStatus(0);
            }
        }

        private void dgvWatchlistLibrary_ColumnDividerWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
        }

        private void dgvWatchlistLibrary_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            
        }

        /// <summary>
        /// Controls visibility only; setBtnStatus still sets Enabled from the check count.
        /// </summary>
        public bool CombineEnabled
        {
            get
            {
                return combineEnabled;
            }
            set
            {
                combineEnabled = value;
                btnCombine.Visible = combineEnabled;
            }
        }

        /// <summary>
        /// Only the first click on the check column in the control's lifetime acts here. It sets
        /// that row's check to true and sets the buttons as for one checked row.
        /// </summary>
        private void dgvWatchlistLibrary_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == (int)EColumns.colIsChecked && !firstClickHappened)
            {
                this.firstClickHappened = true;
                this.dgvWatchlistLibrary.Rows[e.RowIndex].Cells[(int)EColumns.colIsChecked].Value = true;
                setBtnStatus(1);
            }
        }

        private void pnlLibrary_Leave(object sender, EventArgs e)
        {
            saveColumnLayout();
        }

        private void dgvWatchlistLibrary_ColumnDividerDoubleClick(object sender, DataGridViewColumnDividerDoubleClickEventArgs e)
        {
        }

        /// <summary>
        /// Pairs a combined watchlist with a component that is about to be deleted;
        /// CheckIfWLBeingDeletedAreInACombined builds its message from these pairs.
        /// </summary>
        public class CombinedWLContainingWL
        {
            public string CombineWLName;
            public string WLName;

            /// <summary>
            /// The first argument is the combined watchlist, and the second is the component.
            /// </summary>
            public CombinedWLContainingWL(string wlparent, string wlchild)
            {
                CombineWLName = wlparent;
                WLName = wlchild;
            }
        }
    }
}
