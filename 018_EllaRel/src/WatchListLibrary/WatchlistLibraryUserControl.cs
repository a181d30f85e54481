/*
 * Shows the watchlist files found in Api.WatchlistPath in an ObjectListView and drives creating,
 * modifying, cloning, renaming and deleting them, plus search filtering and saving column widths.
 * The constructor runs InitializeComponent and then init, which loads the list through
 * initListView only when the databases opened. Each action that changes files on disk calls
 * initListView again, so the list always comes from a fresh directory scan rather than being
 * edited in place. Selection changes go through setBtnStatus, which combines the selection count,
 * the last value given to SetValidSubscriptions and the author rule to decide which buttons are
 * enabled, and then raise OnWatchlistSelectionChange. Load starts a one-shot timer that sets the
 * parent's caption and starts Api.CacheDBs on a new thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Alvolix;
using Alvolix.Utils;
using BrightIdeasSoftware;
using EllaRel.DataAccess;

namespace EllaRel.WatchListLibrary
{
    public partial class WatchlistLibraryUserControl : UserControl
    {
        /// <summary>
        /// File version of the executing assembly, read in init and reused by timer1_Tick for the
        /// parent's caption; it stays empty when the databases did not open.
        /// </summary>
        private string fvs = "";
        /// <summary>
        /// Last value passed to SetValidSubscriptions. setBtnStatus reads it, so Modify and Clone
        /// stay disabled after later selection changes while subscriptions are invalid.
        /// </summary>
        bool rememberHaveSubs = true;
        bool showButtons = true;
        /// <summary>
        /// Watchlist name plus ".wls" or ".wld", set on selection; the selection handler does not
        /// clear it when nothing is selected.
        /// </summary>
        string currentWatchlistFileName = "";
        GlobalsForNavtreeStuff g;

        /// <summary>
        /// Becomes true only inside the DatabasesOpenedOK branch of init and is exposed through
        /// IsValidInitialization.
        /// </summary>
        bool allOK; // assume until proven otherwise
        CellBorderDecoration cellDecoration;
        /// <summary>
        /// Set from the current user's registry in init. When true, the context menu is attached
        /// and setBtnStatus skips the author check for Modify and Rename.
        /// </summary>
        bool allowNg8ListEditing = false;
        /// <summary>
        /// constructor
        /// </summary>
        public WatchlistLibraryUserControl(bool showButtons = true)
        {
            // Must run before init, which reads and resizes the designer's controls.
            InitializeComponent();
            this.showButtons = showButtons;
            init();
        }

        private void init()
        {
            // Gray text marks the designer's "Search" placeholder; tbSearch_Enter and
            // tbSearch_Leave switch between this color and normal text.
            tbSearch.ForeColor = System.Drawing.SystemColors.GrayText;
            g = new GlobalsForNavtreeStuff();
            if (Api.DatabasesOpenedOK)
            {
                allOK = true;
                if (!showButtons)
                {
                    panel1.Hide();
                    // Gives the list the space of the hidden button panel, e.g. a 484-pixel panel
                    // gives a 409-pixel list.
                    lvwl.Height = pnlLibrary.Height - 75;
                }
                pnlLibrary.Dock = DockStyle.Fill;
                this.Dock = DockStyle.Fill;
                initListView();

                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                fvs = fvi.FileVersion;
                lblVersion.Text = fvs;
                // Right-aligns the version label 2 pixels from the panel edge, e.g. panel 342 and
                // label 64 give Left 276.
                lblVersion.Left = pnlLibrary.Width - lblVersion.Width - 2;
            }
            else
            {
                string sCaption = "Watchlist Library Error";
                MessageBox.Show("Database files missing, corrupt or inaccessible - no databases could be opened.\nThis may be because you no longer have a subscription or a free trial.", sCaption,
                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Column widths are applied even when the databases failed to open and the list is
            // empty.
            ListView lv = lvwl;
            int colCount = lv.Columns.Count;
            lv.MultiSelect = true;

            // column widths
            int colOneW = EllaRel.DataAccess.Properties.Settings.Default.WLLMainColOne;
            int colTwoW = EllaRel.DataAccess.Properties.Settings.Default.WLLMainColTwo;
            int colThreeW = EllaRel.DataAccess.Properties.Settings.Default.WLLMainColThree;
            // A zero in any of the three saved widths makes all columns autosize; otherwise the
            // saved widths written by WatchlistLibraryUserControl_Leave are restored.
            if (colOneW == 0 || colTwoW == 0 || colThreeW == 0)
            {
                AutosizeColumns();
            }
            else
            {
                lv.BeginUpdate();
                lv.Columns[0].Width = colOneW;
                if (colCount >= 2) lv.Columns[1].Width = colTwoW;
                if (colCount >= 3) lv.Columns[2].Width = colThreeW;
                lv.EndUpdate();
            }

            // The registry value is read with 0 as the fallback argument, and any value above zero
            // turns on the extra editing behavior.
            allowNg8ListEditing = ((int)NgRegUtils.readRegValue(Registry.CurrentUser, @"Software\alvolix\config", "allowNg8ListEditing", 0) > 0);
            if (allowNg8ListEditing)
            {
                this.ContextMenuStrip = cms;
            }

        }

        /// <summary>
        /// Each column ends at the larger of its previous width and its content width, e.g.
        /// previous 100 and content 60 keep 100, while previous 50 and content 120 give 120.
        /// </summary>
        private void AutosizeColumns()
        {
            foreach (ColumnHeader column in lvwl.Columns)
            {
                int tmp = column.Width;
                column.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                int colHeadW = column.Width;
                column.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                int colContentW = column.Width;
                if (colHeadW > colContentW)
                {
                    column.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                }
                if (tmp > colContentW)
                { column.Width = tmp; }
                else
                { column.Width = colContentW; }
            }
        }

        /// <summary>
        /// Sets the Create, Modify and Clone buttons directly from haveSubs, then setBtnStatus
        /// re-applies the selection rules, which can disable Modify and Clone again. The Create
        /// buttons are changed only here.
        /// </summary>
        public void SetValidSubscriptions(bool haveSubs)
        {
            btnCreateDynamic.Enabled = haveSubs;
            btnModify.Enabled = haveSubs;
            btnCreateStatic.Enabled = haveSubs;
            btnClone.Enabled = haveSubs;
            rememberHaveSubs = haveSubs;
            setBtnStatus(lvwl.SelectedObjects.Count);
        }
        public bool IsValidInitialization { get { return allOK; } }

        public WatchlistItem SelectedWatchlist
        {
            // Updated only when the selection handler sees a non-null SelectedObject, so it keeps
            // the last single selection.
            get { return currentWatchList; }
        }

        public string SelectedWatchlistFileName { get { return currentWatchlistFileName; } }
        /// <summary>
        /// File names are built from Name plus an extension chosen by type: ".wls" for static and
        /// ".wld" for anything else, in the order of SelectedObjects.
        /// </summary>
        public List<string> AllSelectedWatchLists
        {
            get
            {
                List<string> wlNames = new List<string>();
                foreach (WatchlistItem w in lvwl.SelectedObjects)
                {
                    if (w.WatchlistType == WatchListType.Static)
                    {
                        wlNames.Add(w.Name + ".wls");
                    }
                    else
                    {
                        wlNames.Add(w.Name + ".wld");
                    }
                }
                return wlNames;
            }
        }

        /// <summary>
        /// Selects the first item whose text matches, ignoring case, without clearing any existing
        /// selection; a name with no match changes nothing.
        /// </summary>
        public void AddToSelectedWatchLists(string wlName)
        {
            foreach (OLVListItem lvi in lvwl.Items)
            {
                if (lvi.Text.Equals(wlName,StringComparison.CurrentCultureIgnoreCase))
                {
                    lvi.Selected = true;
                    break;
                }
            }
        }

        public string SelectedWatchlistName
        {
            // Strips the ".wls" or ".wld" extension added on selection.
            get { return Path.GetFileNameWithoutExtension(currentWatchlistFileName); }
            // Clears the selection first, so a name that matches no watchlist (case-insensitive)
            // leaves nothing selected.
            set
            {
                WatchlistItem wl = null;
                lvwl.SelectedObjects = null;
                foreach (WatchlistItem w in lvwl.Objects)
                {
                    if (w.Name.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        wl = w; break;
                    }
                }
                if (wl != null)
                {
                    lvwl.SelectedObject = wl;
                }
            }
        }

        /// <summary>
        /// Case-insensitive search over the list's model objects; it stops at the first match.
        /// </summary>
        public bool ContainsWatchlist(string name)
        {
            bool ok = false;
            foreach (WatchlistItem wl in lvwl.Objects)
            {
                if (wl.Name.Equals(name,StringComparison.CurrentCultureIgnoreCase))
                {
                    ok = true; break;
                }
            }
            return ok;
        }

        /// <summary>
        /// Returns the first case-insensitive match by name, or null when none exists.
        /// </summary>
        public WatchlistItem GetWatchlistItem(string wlName)
        {
            WatchlistItem ret = null;
            foreach (WatchlistItem wl in lvwl.Objects)
            {
                if (wl.Name.Equals(wlName,StringComparison.CurrentCultureIgnoreCase))
                {
                    ret = wl;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Rebuilds the whole list from the watchlist folder. If autoselecteWlName is given, the
        /// item with exactly that name (case-sensitive) is selected.
        /// </summary>
        private void initListView(string autoselecteWlName="")
        {
            lvwl.Frozen = true;
            lvwl.DoubleBuffered(true);

            // The getters cast each row object to WatchlistItem, so only WatchlistItem objects can
            // be added to this list.
            lvwlName.AspectGetter = (x => { return ((WatchlistItem)x).Name; });
            lvwlType.AspectGetter = (x => { return ((WatchlistItem)x).WatchlistType; });
            lvwlAuthor.AspectGetter = (x => { return ((WatchlistItem)x).Author; });

            // One shared decoration that lvwl_FormatCell puts on every visible cell to draw a
            // light blue border.
            cellDecoration = new CellBorderDecoration();
            cellDecoration.BorderPen = new Pen(Color.FromArgb(196, 217, 246));
            cellDecoration.FillBrush = null;
            cellDecoration.BoundsPadding = Size.Empty;
            cellDecoration.CornerRounding = 0.0F;

            // 242, 246, 251 - 196, 217, 246
            BrightIdeasSoftware.HeaderStateStyle normalHeaderState = new BrightIdeasSoftware.HeaderStateStyle();
            normalHeaderState.BackColor = Color.FromArgb(242, 246, 251);
            normalHeaderState.FrameColor = Color.FromArgb(196, 217, 246);
            normalHeaderState.ForeColor = Color.DarkBlue;
            normalHeaderState.FrameWidth = 0.5f;
            BrightIdeasSoftware.HeaderFormatStyle olvHeaderStyle = new BrightIdeasSoftware.HeaderFormatStyle();
            olvHeaderStyle.Normal = normalHeaderState;
            lvwl.HeaderFormatStyle = olvHeaderStyle;

            lvwl.ClearObjects();
            DirectoryInfo d = new DirectoryInfo(Api.WatchlistPath);
            // The folder is created when missing, so the file scan below finds an empty folder
            // instead of a missing one.
            if (!d.Exists) { d.Create(); }
            // get watchlist files
            foreach (FileInfo wl in d.GetFiles("*.wl?"))
            {
                try
                {
                    if (!wl.FullName.ToLower().EndsWith(".wlh"))
                    {
                        Watchlist w = new Watchlist(wl.FullName);
                        // A file the Watchlist class does not report as found is skipped without a
                        // message.
                        if (w.Found)
                        {
                            WatchlistItem wli = new WatchlistItem(wl);
                            wli.WatchlistType = w.WatchListType;
                            wli.Author = w.Author;
                            // The valid constituent count is what the row tooltip shows as
                            // "Constituents".
                            wli.Size = w.ValidConstituentCount;
                            lvwl.AddObject(wli);
                            if (wli.Name == autoselecteWlName)
                            {
                                lvwl.SelectObject(wli);
                            }
                        }
                    }
                }
                catch
                {
                    // A file that throws while being read is left out of the list, and kept on disk.
                }
                lvwl.BuildList();
            }
            lvwl.Unfreeze();
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                bool isStatic = false;
                Button b = sender as Button;
                // Create Static has Tag "1" and Create Dynamic has Tag "0" in the designer, so the
                // tag alone chooses the kind of watchlist to create.
                if (b.Tag != null && (string)b.Tag == "1") { isStatic = true; }
                // An empty name opens the maker for a new watchlist rather than an existing one.
                FormWLMaker fwl = new FormWLMaker(g, isStatic, "");
                fwl.Owner = ParentForm;
                fwl.Activate();
                fwl.Focus();
                fwl.BringToFront();
                Form p = ParentForm;

                // TopMost is cleared on both forms before the modal dialog is shown.
                bool parentTopMost = p.TopMost;
                p.TopMost = false;
                fwl.TopMost = false;

                fwl.ShowDialog();
                ParentForm.TopLevel = true;

                // Reloading with the dialog's WlName selects the newly created watchlist when the
                // name matches exactly.
                initListView(fwl.WlName);
                lvwl.Focus();
            }
            catch (Exception ex)
            {
                string s = "Exception!";
                try
                {
                    // Prefixes the caption with the executable's name; if that lookup throws, the
                    // caption stays "Exception!".
                    s = Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + " - " + s;
                }
                catch
                {
                }
                MessageBox.Show(ex.Message, s);
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            try
            {
                lvwl.Focus();
                int currIdx = lvwl.SelectedIndex;
                // Needs at least one selected item; with none, the index error is caught below and
                // only written to the console.
                WatchlistItem wli = lvwl.SelectedObjects[0] as WatchlistItem;
                FormWLMaker  fwl = new FormWLMaker(g, wli.WatchlistType == WatchListType.Static, wli.Name);
                fwl.ShowDialog();

                initListView();
                // Selection is restored by position, so after the reload it lands on whatever item
                // now sits at the old index.
                lvwl.SelectedIndex = currIdx;
                lvwl.Focus();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // Buttons are set as if exactly one item is selected, whatever the actual selection
            // is.
            setBtnStatus(1);
        }

        private void btnClone_Click(object sender, EventArgs e)
        {
            // Disabled for the whole dialog loop; setBtnStatus(0) at the end keeps it off until
            // the selection changes.
            btnClone.Enabled = false;
            try
            {
                lvwl.Focus();
                WatchlistItem wli = lvwl.SelectedObjects[0] as WatchlistItem;
                if (File.Exists(wli.FullPath))
                {
                    string ext = ".wld";
                    if (wli.WatchlistType == WatchListType.Static) ext = ".wls";
                    bool retry = true;
                    while (retry)
                    {
                        // The name list is rebuilt on each retry, so the dialog checks against the
                        // current watchlists.
                        List<string> watchListNames = new List<string>();
                        foreach (WatchlistItem w in lvwl.Objects)
                        {
                            watchListNames.Add(w.Name);
                        }
                        FormWatchListNameEdit name = new FormWatchListNameEdit(wli.Name,watchListNames);
                        name.IsClone = true;
                        name.ShowDialog();
                        // Cancel or an empty name ends the loop without creating anything.
                        if (name.DialogResult != DialogResult.Cancel && name.SelectedName.Length > 0)
                        {
                            if (File.Exists(Path.Combine(Api.WatchlistPath, name.SelectedName + ext)))
                            {
                                string msg = "File Exists";
                                // An existing file with that name and extension asks for Retry;
                                // Cancel ends the loop.
                                retry = (MessageBox.Show("Try again?", msg, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Retry);
                            }
                            else
                            {
                                Watchlist wlTmp = new Watchlist(wli.FullPath);
                                {
                                    // Author "Me" is the value setBtnStatus treats as user-owned,
                                    // so the clone can be modified and renamed.
                                    wlTmp.Author = "Me";
                                    wlTmp.Name = name.SelectedName;
                                }
                                wlTmp.Save();
                                UpdateDynamicWatchlistConstituents.RefreshTextfiles("*");
                                retry = false;
                            }
                        }
                        else
                        {
                            retry = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // Reloads even after a cancel or an exception, so the list matches the folder.
            initListView();
            setBtnStatus(0);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Disabled at once; setBtnStatus(0) at the end leaves it off until the selection
            // changes.
            btnDelete.Enabled = false;
            try
            {
                if (lvwl.SelectedObjects.Count > 0)
                {
                    string msg = "Are you sure you wish to delete the selected Watchlist(s)?";
                    string s = "Confirm Delete Watchlist(s)";
                    if (MessageBox.Show(msg, s, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Selected items are handled from last to first; only items whose main
                        // file exists are deleted, together with their text file.
                        for (int i = lvwl.SelectedObjects.Count - 1; i >= 0; i--)
                        {
                            WatchlistItem wli = lvwl.SelectedObjects[i] as WatchlistItem;
                            FileInfo wlFile = new FileInfo(wli.FullPath);
                            if (wlFile.Exists)
                            {
                                wlFile.Delete();
                                FileInfo txtFile = new FileInfo(wli.FullTextPath);
                                if (txtFile.Exists)
                                {
                                    txtFile.Delete();
                                }

                                lvwl.SelectedObjects.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            initListView();
            // Raised after the reload, so subscribers read the selection state as it is after the
            // delete.
            if (OnWatchlistSelectionChange != null) { OnWatchlistSelectionChange(); }
            setBtnStatus(0);

        }

        /// <summary>
        /// One-shot: the timer disables itself first, so this runs once, about 200 ms after Load.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (timer1 != null)
            {
                timer1.Enabled = false;
            }
            try
            {
                // Any failure while setting the caption, such as a missing Parent, is ignored.
                this.Parent.Text = string.Format("Watchlist Library ({0} : {1})", Assembly.GetExecutingAssembly().GetName().Name, fvs);
            }
            catch
            {
            }
            // The thread is created as a foreground thread, so the process stays alive until
            // Api.CacheDBs returns.
            ThreadStart ts = new ThreadStart(Api.CacheDBs);
            Thread t = new Thread(ts);
            t.Start();
            if (lvwl != null)
            {
                lvwl.Focus();
            }
        }

        private void UcWatchlistLibrary_Load(object sender, EventArgs e)
        {
            // Defers the caption and cache work to timer1_Tick instead of doing it during Load.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Carries no arguments; handlers read SelectedWatchlist, SelectedWatchlistName or
        /// AllSelectedWatchLists to see what changed.
        /// </summary>
        public delegate void WatchlistSelectionChangedEventHandler();
        /// <summary>
        /// event handler for listview selection
        /// </summary>

        public event WatchlistSelectionChangedEventHandler OnWatchlistSelectionChange;
        WatchlistItem currentWatchList;
        private void lvwl_SelectedIndexChanged(object sender, EventArgs e)
        {
            pnlLibrary.SuspendLayout();
            // A null SelectedObject puts the buttons into the no-selection state; lvwl_Click then
            // re-applies them with the real selection count.
            WatchlistItem wli = lvwl.SelectedObject as WatchlistItem;

            if (wli != null)
            {
                setBtnStatus(lvwl.SelectedObjects.Count);
                // Defaults to the dynamic extension and switches to ".wls" for static watchlists,
                // the same rule as AllSelectedWatchLists.
                currentWatchlistFileName = wli.Name + ".wld";
                currentWatchList = wli;
                if (wli.WatchlistType == WatchListType.Static) { currentWatchlistFileName = wli.Name + ".wls"; }
            }
            else
            {
                setBtnStatus(0);
            }

            if (OnWatchlistSelectionChange != null) { OnWatchlistSelectionChange(); }
            pnlLibrary.ResumeLayout();
        }

        /// <summary>
        /// Zero disables Modify, Clone and Delete. One enables Delete, and Modify and Clone only if
        /// subscriptions are valid. More than one enables only Delete. E.g. count 2 gives Modify
        /// off, Clone off, Delete on.
        /// </summary>
        private void setBtnStatus(int count)
        {
            if (count == 0)
            {
                btnModify.Enabled = false;
                btnClone.Enabled = false;
                btnDelete.Enabled = false;
            }
            else if (count == 1)
            {
                btnModify.Enabled = rememberHaveSubs;
                btnClone.Enabled = rememberHaveSubs;
                btnDelete.Enabled = true;
            }
            else if (count > 1)
            {
                btnModify.Enabled = false;
                btnClone.Enabled = false;
                btnDelete.Enabled = true;
            }


            // cant modify predefined watchlists
            WatchlistItem wli = lvwl.SelectedObject as WatchlistItem;
            if (wli != null)
            {
                // An author other than "me" (any case) blocks Modify unless allowNg8ListEditing is
                // set; the author must not be null here.
                if (!allowNg8ListEditing && !wli.Author.ToLower().Equals("me"))
                {
                    btnModify.Enabled = false;
                }
            }
            // Rename follows Modify, so it has the same subscription, count and author rules.
            btnRename.Enabled = btnModify.Enabled;


        }

        /// <summary>
        /// Name of the item being edited, saved by lv_BeforeLabelEdit so lv_AfterLabelEdit can
        /// build the old file path.
        /// </summary>
        string oldLabel = "";
        private void lv_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListView lv = sender as ListView;
            string ext = ".wld";
            // The sender's Tag picks the extension: ".wls" when it equals
            // RefreshWatchlists.STATIC, otherwise ".wld".
            if (Convert.ToByte(lv.Tag) == (byte)RefreshWatchlists.STATIC)
            {
                ext = ".wls";
            }
            
            // A null label means the edit was cancelled, so no file is moved.
            if (e.Label == null) return;
            string oldFile = Path.Combine(Api.WatchlistPath, oldLabel + ext);
            string newFile = Path.Combine(Api.WatchlistPath, e.Label + ext);
            File.Move(oldFile, newFile);
            lastLv = lv;
            // The reload is left to timer2 and runs about 200 ms later, after this label edit
            // event has finished.
            timer2.Enabled = true;
        }

        private void lv_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            oldLabel = (sender as ListView).SelectedItems[0].Name;
        }

        /// <summary>
        /// One-shot: it reloads the list once for the last label edit, then stops.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            timer2.Enabled = false;
            if (lastLv != null)
            {
                initListView();
            }
        }

        ListView lastLv;
        private void pnlLibrary_Resize(object sender, EventArgs e)
        {
            try
            {
                Size sz = lvwl.ClientSize;
                // The name column takes the width the other two leave, e.g. client width 300 with
                // columns of 60 and 55 gives 184.
                int newWidth = sz.Width - lvwl.Columns[1].Width - lvwl.Columns[2].Width - 1;
                lvwlName.Width = newWidth;

                int leftPos = 0;
                // With button widths 100, 65 and 100 on a 304-pixel panel, midSpace is 21, the
                // total is 286 and leftPos is 9, so the top row starts at 9, 130 and 216.
                int midSpace = (int)(btnModify.Width / 3.0);
                int totalBtnWidth = btnCreateDynamic.Width + btnCreateStatic.Width + btnModify.Width + midSpace;
                leftPos = (panel1.Width - totalBtnWidth) / 2;

                this.btnCreateDynamic.Left = leftPos;
                this.btnModify.Left = this.btnCreateDynamic.Left + this.btnCreateDynamic.Width + midSpace;
                this.btnCreateStatic.Left = this.btnModify.Left + this.btnModify.Width + midSpace;


                this.btnClone.Left = leftPos;
                int right = this.btnCreateStatic.Left + this.btnCreateStatic.Width;
                // Second row: Clone starts at the same left, Delete ends at the top row's right
                // edge, and Rename is placed the gap's half past Clone, e.g. right 316 and widths
                // of 67 give Rename at 129 and Delete at 249.
                int midSpace2 = (int)((right - (this.btnClone.Left + this.btnClone.Width) - (btnRename.Width + btnDelete.Width)) / 2.0);
                this.btnRename.Left = this.btnClone.Left + this.btnClone.Width + midSpace2;
                this.btnDelete.Left = right - this.btnDelete.Width;

            }
            catch (Exception ex)
            {
                // Layout errors, such as a list with fewer than three columns, are only written to
                // the console.
                Console.WriteLine(ex.Message);
            }
        }

        private void tbSearch_Enter(object sender, EventArgs e)
        {
            // Clears the placeholder only if it is still exactly "Search", so typed text is kept.
            if (tbSearch.Text == "Search") { tbSearch.Text = ""; }
            tbSearch.ForeColor = System.Drawing.SystemColors.WindowText;
        }

        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            string searchFor = tbSearch.Text;
            // An empty box or the word "search" in any case turns filtering off, so that word can
            // never be searched for.
            if (searchFor == "" || (searchFor.ToUpper() == "SEARCH"))
            {
                lvwl.UseFiltering = false;
                return;
            }
            // Keeps rows where any column contains the typed text.
            TextMatchFilter filter = TextMatchFilter.Contains(this.lvwl, new string[] { searchFor });
            lvwl.ModelFilter = filter;
            lvwl.UseFiltering = true;
        }


        private void lvwl_CellToolTipShowing(object sender, ToolTipShowingEventArgs e)
        {
            WatchlistItem wli = e.Item.RowObject as WatchlistItem;
            // Created and Modified are shown with the short date format.
            string tooltip = string.Format("Constituents = {0}   Date Created = {1:d}  Date Modified = {2:d}",wli.Size,wli.Created,wli.Modified);
            e.Text = tooltip;
        }

        private void lvwl_FormatCell(object sender, FormatCellEventArgs e)
        {
            if (e.Column.IsVisible)
            {
                // Only visible columns get the shared border decoration.
                e.SubItem.Decoration = cellDecoration;
            }
        }
        private void editWatchlistNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void cms_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs only when exactly one watchlist is selected. A change of case alone is not treated
        /// as a rename. The stored name is trimmed, the file moves to the item's FullPath read
        /// after the name change, and the old text file is deleted.
        /// </summary>
        void rename()
        {
            WatchlistItem wli = lvwl.SelectedObject as WatchlistItem;
            string oldName = wli.Name;
            string wlFile = wli.FullPath;
            string txtFile = wli.FullTextPath;
            List<string> wlNames = new List<string>();
            foreach (WatchlistItem witm in lvwl.Objects)
            {
                wlNames.Add(witm.Name);
            }
            FormWatchListNameEdit name = new FormWatchListNameEdit(wli.Name,wlNames);
            name.IsRename = true;
            name.ShowDialog();
            if (!oldName.ToLower().Equals(name.SelectedName.ToLower()))
            {
                wli.Name = name.SelectedName.Trim();

                FileInfo wFile = new FileInfo(wlFile);

                wFile.MoveTo(wli.FullPath);
                File.Delete(txtFile);

                UpdateDynamicWatchlistConstituents.RefreshTextfiles("*");

            }

            // Refreshes what is shown for the changed name without reading the folder again.
            lvwl.RebuildColumns();

            setBtnStatus(lvwl.SelectedObjects.Count);
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            // Disables the buttons while the rename dialog is open; rename re-applies them from
            // the selection at its end.
            setBtnStatus(0);
            rename();
        }

        private void lvwl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click opens the Modify flow only when the machine name matches this literal,
            // ignoring case; btnModify_Click never reads its arguments.
            if (Environment.MachineName.ToLower().Equals("devbox"))
            {
                btnModify_Click(null, null);
            }
        }

        private void lvwl_Click(object sender, EventArgs e)
        {
            // Re-applies the buttons with the real count, which covers multi-selection after the
            // selection handler's zero-count case.
            setBtnStatus(lvwl.SelectedObjects.Count);
        }

        private void tsmiCopyWatchlists_Click(object sender, EventArgs e)
        {
            // Reachable only through the context menu, which init attaches only when
            // allowNg8ListEditing is set.
            DirectoryInfo d = new DirectoryInfo(Api.WatchlistPath);
            if (!d.Exists) { d.Create(); }
            // get watchlist files
            foreach (FileInfo wl in d.GetFiles("*.wld"))
            {
                try
                {
                    Watchlist w = new Watchlist(wl.FullName);
                    if (w.Found)
                    {
                        // Each ".wld" watchlist found is saved in place with the changed author,
                        // then saved again into a "predefined" folder beside it. A file that fails
                        // is logged and the loop moves on.
                        w.Author = "Alvolix";
                        // make predefined directory
                        string dn = Path.Combine(Path.GetDirectoryName(w.FullPathName), "predefined");
                        Directory.CreateDirectory(dn);
                        w.Save(w.FullPathName);
                        // save again copy to predefined directory
                        string newFullPath = Path.Combine(dn, Path.GetFileName(w.FullPathName));
                        w.Save(newFullPath);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        private void WatchlistLibraryUserControl_Leave(object sender, EventArgs e)
        {
            ListView lv = lvwl;
            int colCount = lv.Columns.Count;
            // These settings are read back by init, where a zero in any of them makes the columns
            // autosize.
            EllaRel.DataAccess.Properties.Settings.Default.WLLMainColOne = lv.Columns[0].Width;
            if (colCount >= 2) EllaRel.DataAccess.Properties.Settings.Default.WLLMainColTwo = lv.Columns[1].Width;
            if (colCount >= 3) EllaRel.DataAccess.Properties.Settings.Default.WLLMainColThree = lv.Columns[2].Width;
            EllaRel.DataAccess.Properties.Settings.Default.Save();
        }

        private void tbSearch_Leave(object sender, EventArgs e)
        {
            // Puts the gray placeholder back only when the box was left empty.
            if (tbSearch.Text == "")
            {
                tbSearch.Text = "Search";
                tbSearch.ForeColor = System.Drawing.SystemColors.GrayText;
            }
        }

        private void buttonViewWatchlist_Click(object sender, EventArgs e)
        {
            // Starts the viewer executable from the application's base folder, if present, with
            // the argument: watchlist followed by the quoted full path of the selected file; with
            // no selection the argument is empty.
            string ndv = AppDomain.CurrentDomain.BaseDirectory + "NDViewer.exe";
            if (File.Exists(ndv))
            {
                string arg = "";
                if (lvwl.SelectedObject != null)
                {
                    string fullPath = (lvwl.SelectedObject as WatchlistItem).FullPath;
                    arg = "watchlist \"" + fullPath + "\"";
                }
                else if (lvwl.SelectedObjects.Count>0)
                {
                    string fullPath = (lvwl.SelectedObjects[0] as WatchlistItem).FullPath;
                    arg = "watchlist \"" + fullPath + "\"";

                }
                Process.Start(ndv, arg);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {

        }
    }
}
