/*
 * Lets the user pick a node in a navigation tree, shows that node's filters on tabs, and lists the
 * matching securities in a virtual list that has code and name search boxes. All state is shared
 * through g: its WatchList supplies the tree items, filter groups, candidate list and saved search
 * state, and g.NavIdSelected marks the current node. The constructor runs init, which builds the
 * tree, restores the saved layout and starts timerTv. That timer's first tick creates the single
 * FilterPanel and the tab list, so anything that touches filterPanel has to wait for it. A tree
 * selection restarts timerTv2, whose tick applies the node through RefreshFilterPanel.
 * RefreshFilterPanel always ends in PopulateCandidateLv, which rebuilds the list and then
 * re-applies the search highlighting.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using EllaRel.DataAccess;
using BrightIdeasSoftware;
using System.Threading;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace EllaRel.WatchListLibrary {
	internal class FormWLSelector : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set to true only while the two click handlers raise OnPanelSizeChange and toggle the
        /// filter panel, so that FormWLSelector_Resize does not record the passing width as a
        /// sidebar size.
        /// </summary>
        private bool shrinking = false;
        /// <summary>
        /// FormWLSelector_Resize stores scMain.Width here while sidebarIsMaximised is false, and
        /// into sidebarSizeMaximised while it is true.
        /// </summary>
        private int sidebarSizeMinimised = 0;
        private int sidebarSizeMaximised = 0;
        private bool sidebarIsMaximised = true;
        /// <summary>
        /// Shared with FilterPanel and FilterTabPageList, which are both built from it in
        /// timerTv_Tick. It holds the current WatchList, NavIdSelected and the tooltip stored in
        /// g.TT.
        /// </summary>
        private GlobalsForNavtreeStuff g;
        /// <summary>
        /// The data source behind lvSelectedAssets. It is null until the first populate and is
        /// replaced by a new instance on every populate, rather than refilled.
        /// </summary>
        private VirtualListDataSource vds2 = null;
        private int selectedID = 1;
        /// <summary>
        /// While true, ClearListViews clears the flag and skips exactly one clear.
        /// </summary>
        private bool  watchlistJustLoaded = false;
        /// <summary>
        /// Both are created in the first timerTv_Tick and stay null until then.
        /// </summary>
        private FilterTabPageList fpTabList = null;
        private FilterPanel filterPanel = null;
        /// <summary>
        /// Each match is a whitespace character preceded by 100 non-newline characters. The tooltip
        /// code appends a newline after every match, so a long line breaks at its first whitespace
        /// at least 100 characters in, and matching then resumes after that break.
        /// </summary>
        Regex rgx = new Regex(@"(.{100}\s)");

        private  event populateHandler onPopulate;

		/// <summary>
		/// Raised while clearLV2Selection deselects rows, so that lv2_SelectionChanged ignores the
		/// selection events this causes.
		/// </summary>
		private bool clearingLV2 = false;
        /// <summary>
        /// Lets FormWLSelector_Resize redraw the tree only when the window state actually changes,
        /// not on every resize.
        /// </summary>
        private FormWindowState lastWindowState;
        private CellBorderDecoration cellDecoration;
		/// <summary>
		/// Set at the end of init. tv_SizeChanged ignores events until then, because the designer
		/// layout resizes the tree before it is set up.
		/// </summary>
		private bool initialized = false;
        /// <summary>
        /// True while timerTv2_Tick runs. RefreshFilterPanel changes the selected tab, and this
        /// flag stops tc_Selecting from starting a second refresh.
        /// </summary>
        private bool processingNavtreeChange = false;
        public string WlName = "";

        /// <summary>
        /// The Win32 ShowScrollBar call shows or hides a window's scroll bar; wBar selects which
        /// bar.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);
        private delegate void refreshTabsHandler(TabPage tp);

        /// <summary>
        /// Raised from lv2_ItemSelectionChanged with the newly selected Security.
        /// </summary>
        public event SelectAssetHandler OnSelectAsset;
        /// <summary>
        /// Raised by the two click handlers with a width and whether the filter side is being
        /// collapsed.
        /// </summary>
        public event PanelSizeChanged OnPanelSizeChange;
        /// <summary>
        /// Builds its own GlobalsForNavtreeStuff, so this form shares no state with other forms.
        /// </summary>
        public FormWLSelector()
        {
            InitializeComponent();
            g = new GlobalsForNavtreeStuff();
            this.DoubleBuffered = true;
            init();
        }

        /// <summary>
        /// Uses the caller's shared globals. Height is set before init, which then assigns Size
        /// from the saved settings.
        /// </summary>
        internal FormWLSelector(GlobalsForNavtreeStuff g)
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            this.g = g;
            Height = 1000;
            init();
        }
        ~FormWLSelector() 
        { }

        /// <summary>
        /// Order matters: g.WatchList must exist before initNavTree reads its NavTreeList, and
        /// timerTv is enabled last so that the first tick finds the controls configured.
        /// </summary>
        private void init()
        {
            Panel scLHSp1Panel = new Panel();
            // Replaces g.WatchList, even when the globals were passed in by a caller.
            g.WatchList = new Watchlist("FAKE-57D39EFC-1E68-4361-B2D6-25B9D877786E", false);
            // An exception here is only written to the console. The steps after the failing line
            // are skipped, but the rest of init still runs.
            try
            {
                onPopulate += PopulateCandidateLv;
                this.DoubleBuffered = true;
                gbFilters.DoubleBuffered(true);

                cellDecoration = new CellBorderDecoration();
				cellDecoration.BorderPen = new Pen(Color.FromArgb(196, 217, 246));
				cellDecoration.FillBrush = null;
				cellDecoration.BoundsPadding = Size.Empty;
				cellDecoration.CornerRounding = 0;
				initNavTree();
                lvSelectedAssets.CellToolTip.AutoPopDelay = 32000;
                lvSelectedAssets.CellToolTip.IsBalloon = true;
                // Restores the saved form size. A splitter distance is applied only when the
                // stored value is above 0; otherwise the designer's distance stays.
                Size s = DataAccess.Properties.Settings.Default.DynamicFwlSize;
				Size = s;
	            int i = DataAccess.Properties.Settings.Default.DynamicScMainPos;
	            if (i > 0)
                {
                    scMain.SplitterDistance = i;
                }
                i = DataAccess.Properties.Settings.Default.DynamicScLhsPos;
                if (i > 0)
                {
                    scLHS.SplitterDistance = i;
                }
                i = DataAccess.Properties.Settings.Default.DynamicScRhsPos;
                // Seeds the maximised width with the current scMain width before any resize has
                // happened.
                sidebarSizeMaximised = scMain.Width;

                lvSelectedAssets.MultiSelect = false;
                panelContentListOnly.Dock = DockStyle.Fill;
                lv2Code.HeaderCheckBox = false;
                lvSelectedAssets.CheckBoxes = false;
                // Sets the highlight text colour to the normal text colour, so selected rows keep
                // their usual text colour.
                lvSelectedAssets.HighlightForegroundColor = lvSelectedAssets.ForeColor;
                // Lets the filter panel code show tooltips through the form's ttFilterPanel.
                g.TT = ttFilterPanel;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            try
            {
				// Reads a registry value under the current user, creating the key if it is absent,
				// with -1 as the default. Convert.ToUInt32 of -1 throws OverflowException, so a
				// missing value makes the catch beep and leaves Api.LastUpdate unchanged.
				Api.LastUpdate = Convert.ToUInt32(Convert.ToUInt32(Registry.CurrentUser.CreateSubKey("software\\ndu\\alvolix").GetValue("plastupdate", -1)).ToString());
			}
            catch
            {
                Console.Beep();
            }
            int sbWidth = SystemInformation.VerticalScrollBarWidth;
			int col00W = DataAccess.Properties.Settings.Default.LeftColumnOne;
			int col01W = DataAccess.Properties.Settings.Default.LeftColumnTwo;
			int col10W = DataAccess.Properties.Settings.Default.RightColumnOne;
			int col11W = DataAccess.Properties.Settings.Default.RightColumnTwo;
            // If either saved width for the right-hand columns is 0, both columns are autosized;
            // otherwise both saved widths are restored.
            if (col10W == 0 || col11W == 0)
            {
                AutosizeColumns(lvSelectedAssets);
            }
            else
            {
                lvSelectedAssets.Columns[0].Width = col10W;
                lvSelectedAssets.Columns[1].Width = col11W;
            }
            tc.SelectedIndexChanged += new EventHandler(this.tc_SelectedIndexChanged);
            // The header frame uses the same colour as the cell border pen.
            HeaderStateStyle hs = new HeaderStateStyle();
            hs.BackColor = Color.FromArgb(242, 246, 251);
            hs.FrameColor = Color.FromArgb(196, 217, 246);
            hs.ForeColor = Color.DarkBlue;

            hs.FrameWidth = 0.5f;

            HeaderFormatStyle hfs = new HeaderFormatStyle();
            hfs.Normal = hs;
            
            // The row checkbox reads and writes Security.IsActive. The putter returns the value it
            // stored, so the list shows that value.
            lvSelectedAssets.BooleanCheckStateGetter = delegate (Object x)
            {
                return ((Security)x).IsActive;
            };

            lvSelectedAssets.BooleanCheckStatePutter = delegate (Object x, bool newValue)
            {
                ((Security)x).IsActive = newValue;
                return newValue;
            };

            // These getters take over from the designer's AspectName settings: the Ticker column
            // shows Symbol and the other column shows Name.
            lv2Code.AspectGetter = delegate (Object x)
            {
                return ((Security)x).Symbol;
            };

            lv2Name.AspectGetter = delegate (Object x)
            {
                return ((Security)x).Name;
            };
            lvSelectedAssets.HeaderFormatStyle = hfs;
            lastWindowState = WindowState;
            // timerTv has a 500 ms interval, and its first tick finishes setup by building the
            // filter panel.
            timerTv.Enabled = true;
            initialized = true;
        }

        /// <summary>
        /// Each column ends at the larger of its width before the call and its content width. The
        /// header-size measurement does not change the result. Example: a width of 60, header 80
        /// and content 50 gives 60; a width of 40 with content 90 gives 90.
        /// </summary>
        private void AutosizeColumns(MyVirtualObjectListview lvwl)
        {

            foreach (ColumnHeader ch in lvwl.Columns)
            {
                int colHeaderWidth = ch.Width;
                ch.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                int estimatedColHeaderWidth = ch.Width;
                ch.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                int estimatedColContentWidth = ch.Width;
                if (estimatedColHeaderWidth > estimatedColContentWidth)
                {
                    ch.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                }
                if (colHeaderWidth > estimatedColContentWidth)
                {
                    ch.Width = colHeaderWidth;
                }
                else
                {
                    ch.Width = estimatedColContentWidth;
                }
            }
        }

        /// <summary>
        /// Puts the saved mask into the search box for its column and "Search" into the other box.
        /// Nothing changes when there is no saved state, or when it belongs to a list other than 2.
        /// </summary>
        private void loadSearchState()
        {
            if (g.WatchList.SearchState != null)
            {
                string codeMask = "Search";
                string nameMask = "Search";
                SearchState tmpState = g.WatchList.SearchState;
                switch (tmpState.ColNr)
                {
                    case 0:
                        codeMask = tmpState.Mask;
                        break;
                    case 1:
                        nameMask = tmpState.Mask;
                        break;
                }
                if (tmpState.LvNr == 2)
                {
                    tbCodeSearch2.Text = codeMask;
                    tbNameSearch2.Text = nameMask;
                }
            }
        }

        /// <summary>
        /// "Search" is the placeholder meaning no filter. When both boxes hold text, the name mask
        /// wins because it is assigned second; for example code "AB" and name "Bank" save only (2,
        /// 1, "Bank").
        /// </summary>
        private void saveSearchState()
        {
            g.WatchList.SearchState = null;
            string nameMask = tbNameSearch2.Text;
            string codeMask = tbCodeSearch2.Text;
            byte lvNr = 2;
            g.WatchList.SearchState = null;
            if (!codeMask.Equals("Search"))
            {
                g.WatchList.SearchState = new SearchState(lvNr, 0, codeMask);
            }
            if (!nameMask.Equals("Search"))
            {
                g.WatchList.SearchState = new SearchState(lvNr, 1, nameMask);
            }
            checkBtnEnablement();
        }

        /// <summary>
        /// Builds the tree over g.WatchList.NavTreeList, adds a synthetic "Watchlists" branch, and
        /// re-selects the saved node if there is one.
        /// </summary>
        private void initNavTree()
        {
            this.tvTreeList.DoubleBuffered(true);
            this.tvTreeList.CheckBoxes = false;
            // This delegate enables branches to be expanded
            this.tvTreeList.CanExpandGetter = delegate (object x) {
                return ((NavTreeItem) x).HasChildren;
            };

            // This delegate fetches the children of a given branch
            this.tvTreeList.ChildrenGetter = delegate (object x)
            {
                NavTreeItem parent = (NavTreeItem)x;
                // The synthetic branch, identified by NavID -1 together with its description,
                // lists the saved watchlists from the Api. Each child gets NavID -2 and carries
                // that watchlist's NavidSelected as text, which timerTv2_Tick later uses to find
                // the watchlist. If the Api call fails, the branch has no children.
                if (parent.NavID == -1 && parent.Description == "Watchlists")
                {
                    ArrayList mylists = new ArrayList();
                    List<Watchlist> allwatchlists;
                    if (Api.GetAllWatchlists(out allwatchlists).IsSuccess())
                    {
                        if (allwatchlists.Count > 0)
                        {
                            foreach (Watchlist wl in allwatchlists)
                            {
                                mylists.Add(new NavTreeItem(-2, wl.Name, wl.NavidSelected.ToString(), -1, "", "", false));
                            }
                        }
                    }
                    return mylists;
                }
                // Any other node gets its children by a linear scan for items whose ParentID
                // equals the node's NavID.
                ArrayList ar = new ArrayList();
                foreach (NavTreeItem item in g.WatchList.NavTreeList.Values)
                {
                    if (item.ParentID == parent.NavID)
                    {
                        ar.Add(item);
                    }
                }
                return ar;
            };
            this.tvTreeList.TreeColumnRenderer.LinePen = new Pen(Color.Firebrick, 0.5f);
            // Roots are the items with ParentID 0, followed by the "Watchlists" branch appended
            // last.
            ArrayList roots = new ArrayList();
            foreach (NavTreeItem item in g.WatchList.NavTreeList.Values)
            {
                if (item.ParentID == 0)
                {
                    roots.Add(item);
                }
            }
            roots.Add(new NavTreeItem(-1, "Watchlists", "", 0, "", "", true));
            this.tvTreeList.Roots = roots;
            try
            {
                // With a valid saved selection, its ancestors are expanded and the node is
                // selected and scrolled into view. Otherwise the search state is cleared and
                // timedFilter puts the "Search" placeholders back.
                if (g.WatchList.NavidSelected > 0 && g.WatchList.NavTreeList.ContainsKey(g.WatchList.NavidSelected))
                {
                    NavTreeItem item = g.WatchList.NavTreeList[g.WatchList.NavidSelected];
                    expandNodes(item);
                    this.tvTreeList.SelectedObject = item;
                    this.tvTreeList.EnsureModelVisible(item);
                }
                else
                {
                    g.WatchList.SearchState = null;
                    timedFilter();
                }
            }
            catch
            {
                Console.Beep();
            }
        }

        /// <summary>
        /// Recurses up to the topmost ancestor before expanding, so each parent is expanded before
        /// its child.
        /// </summary>
        private void expandNodes(object model)
        {
			NavTreeItem item = model as NavTreeItem;
            if (item.ParentID > 0)
            {
                expandNodes(g.WatchList.NavTreeList[item.ParentID]);
            }
            this.tvTreeList.Expand(model);
        }

        /// <summary>
        /// Stops gbFilters from repainting during a tab switch; tc_SelectedIndexChanged resumes it.
        /// </summary>
        private void tc_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            gbFilters.SuspendDrawing();
        }

        /// <summary>
        /// Scrolls the filter panel to the top and rebuilds it for the incoming tab, unless the
        /// switch comes from timerTv2_Tick, which does its own refresh.
        /// </summary>
        private void tc_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage == null)
            {
                return;
            }
            filterPanel.AutoScrollPosition = new Point(0, 0);
            if (!processingNavtreeChange)
            {
                RefreshFilterPanel(e.TabPage, false);
            }
        }

        /// <summary>
        /// Only one FilterPanel exists, and it is moved into whichever tab becomes selected.
        /// </summary>
        private void tc_SelectedIndexChanged(object sender, EventArgs e)
        {
            filterPanel.Parent = tc.SelectedTab;
            gbFilters.ResumeDrawing();
            if (filterPanel != null)
            {
                filterPanel.Redraw();
            }
        }

        public void RefreshFilterPanel(TabPage tp, bool resetDelisted)
        {
            RefreshFilterPanel(tp, resetDelisted, false);
        }

        /// <summary>
        /// Refreshes the watchlist's filter groups and removes the search-highlight renderers. It
        /// then syncs the tab set with the visible pages, chooses the tab to show, renders the
        /// panel, and always repopulates the list. showAllFilters switches on every tab and
        /// deactivates all filters.
        /// </summary>
        public void RefreshFilterPanel(TabPage tp, bool resetDelisted, bool showAllFilters)
        {
            g.WatchList.RefreshFilterGroupsAndLists(resetDelisted);
            ((ObjectListView)lvSelectedAssets).GetColumn(0).Renderer = null;
            ((ObjectListView)lvSelectedAssets).GetColumn(1).Renderer = null;
            if (!showAllFilters)
            {
                filterPanel.SetTabPagesVisibityStatus(ref fpTabList);
            }
            else
            {
                filterPanel.SetTabPagesVisibityStatusALL(ref fpTabList);
            }
            tc.SuspendLayout();
            if (fpTabList.ActiveTabs > 0)
            {
                foreach (FilterTabPage fpTabPage in fpTabList)
                {
                    if (fpTabPage.ShowTab)
                    {
                        if (!tc.TabPages.ContainsKey(fpTabPage.Name))
                        {
                            int tpNameNo = 0;
                            // New pages are kept in ascending order of their int Tag. Example:
                            // pages tagged 1, 3 and 5 with a new tag of 4 gives tpNameNo 2, so the
                            // page is inserted between 3 and 5.
                            while (tpNameNo < tc.TabPages.Count && (int)tc.TabPages[tpNameNo].Tag < (int)fpTabPage.Tag)
                            {
                                tpNameNo++;
                            }

                            if (tpNameNo < tc.TabCount)
                            {
                                tc.TabPages.Insert(tpNameNo, fpTabPage);
                            }
                            else
                            {
                                tc.TabPages.Add(fpTabPage);
                            }
                        }
                    }
                    else
                    {
                        if (tc.TabPages.ContainsKey(fpTabPage.Name))
                        {
                            tc.TabPages.RemoveByKey(fpTabPage.Name);
                        }
                    }
                }

                // reset back to current tab (if current tab is not an invisible one,otherwise if count > 0 use 1st tab otherwise null)
                if (tp == null)
                {
                    if (tc.TabCount > 0)
                    {
                        tp = tc.TabPages[0];
                    }
                }
                else
                {
                    if (!fpTabList.IsActive(tp))
                    {
                        tp = tc.TabPages[0];
                    }
                }

                tc.ResumeLayout();
                // The shared panel is moved to the chosen tab and takes that tab's caption.
                filterPanel.Parent = tp;
                filterPanel.Text = tp.Text;
                tc.SelectedTab = tp;
                // For a saved-watchlist node (NavID -2), or when all filters are shown, every
                // filter is switched off and every group is hidden on this tab.
                if (showAllFilters || g.NavIdSelected == -2)
                {
                    foreach (int filterId in g.WatchList.FilterList.Keys)
                    {
                        g.WatchList.FilterList[filterId].IsActiveFilter = false;
                    }
                    foreach (NavTreeFilterGroup navgroup in g.WatchList.FilterGrpList.Values)
                    {
                        navgroup.ShowGroupOnThisTabPage = false;
                    }
                }
                filterPanel.RenderPanel();
            }
            else
            {
                // With no active tabs, all pages are removed and the list is cleared.
                tc.TabPages.Clear();
                ClearListViews();
                tc.ResumeLayout();
            }


            // Runs in both branches, so every refresh rebuilds the list from the current candidate
            // list.
            PopulateCandidateLv();
            filterPanel.ResumeDrawing();
            tc.ResumeDrawing();
        }

        /// <summary>
        /// Resets the header checkbox, empties the data source and restores the plain "Contents"
        /// caption.
        /// </summary>
        public void ClearListViews()
        {
            if (watchlistJustLoaded)
            {
                watchlistJustLoaded = false;
                return;
            }
            lv2Code.HeaderCheckState = CheckState.Unchecked;
            if (vds2 != null)
            {
                vds2.Clear();
                lvSelectedAssets.RebuildColumns();
            }
            gbContents.Text = "Contents";
        }

        /// <summary>
        /// A depth-first search of a TreeNode subtree for the node whose Tag equals navid; it
        /// returns null when there is no match.
        /// </summary>
        private TreeNode fromID(int navid, TreeNode rootNode)
        {
            if (rootNode.Tag.Equals(navid))
            {
                return rootNode;
            }
            foreach (TreeNode tn in rootNode.Nodes)
            {
                if (tn.Tag.Equals(navid))
                {
                    return tn;
                }
                else
                {
                    TreeNode child = fromID(navid, tn);
                    if (child != null)
                    {
                        return child;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Processes pending messages first, then clears the selection and scrolls to the top with
        /// a very large negative scroll. It then wraps the watchlist's candidate list in a new data
        /// source.
        /// </summary>
        private void populateLv2()
        {
            System.Windows.Forms.Application.DoEvents();
            lvSelectedAssets.SelectedObject = null;
            lvSelectedAssets.LowLevelScroll(0, -10000000);
            SecurityList sl;
            g.WatchList.ReturnCandidateList(out sl);
            vds2 = new VirtualListDataSource(lvSelectedAssets, sl);
            refreshLv2();
        }

        /// <summary>
        /// Resets the selection and scroll only when the current source has rows, then shows the
        /// list that was passed in.
        /// </summary>
        private void populateLv2(ref SecurityList items)
        {
            if (vds2 != null && vds2.GetObjectCount() > 0)
            {
                lvSelectedAssets.SelectedObject = null;
                lvSelectedAssets.LowLevelScroll(0, -10000000);
            }
            vds2 = new VirtualListDataSource(lvSelectedAssets, items);
            refreshLv2();
        }

        /// <summary>
        /// Puts the source into the list and counts every row as checked. Example: 42 rows gives
        /// the caption "Contents (42 securities)" and a CheckedCount of 42.
        /// </summary>
        private void refreshLv2()
        {
            lv2Code.HeaderCheckState = CheckState.Unchecked;
            lvSelectedAssets.PreviousRowClicked = -1;
            lvSelectedAssets.VirtualListDataSource = vds2;
            lvSelectedAssets.BuildList();
            gbContents.Text = "Contents" + " (" + vds2.GetObjectCount() + " securities)"; ;
            lvSelectedAssets.CheckedCount = vds2.GetObjectCount();
            lvSelectedAssets.Invalidate();
            checkBtnEnablement();
        }

        private void timedFilter(ref VirtualObjectListView lv)
        {
            int tag = Convert.ToInt32(lv.Tag);
        }

        /// <summary>
        /// Hides no rows. It only sets a highlight renderer on the searched column, built from a
        /// Contains filter on that box's text. With no saved state, both boxes go back to "Search".
        /// </summary>
        private void timedFilter()
        {
            SearchState searchState = g.WatchList.SearchState;
            if (searchState == null)
            {
                tbCodeSearch2.Text = "Search";
                tbNameSearch2.Text = "Search";
            }
            else
            {
                TextBox searchTextChanged = null;
                if (searchState.LvNr == 2 && searchState.ColNr == 0)
                {
                    searchTextChanged = tbCodeSearch2;
                }
                else if (searchState.LvNr == 2 && searchState.ColNr == 1)
                {
                    searchTextChanged = tbNameSearch2;
                }
                string txt = searchTextChanged.Text;

                ObjectListView nlv = lvSelectedAssets as ObjectListView;
                TextMatchFilter filter = TextMatchFilter.Contains(nlv, new string[] { txt });

                nlv.GetColumn(0).Renderer = null;
                nlv.GetColumn(1).Renderer = null;
                // ColNr selects the column to highlight: 0 is Ticker and 1 is Security Name.
                OLVColumn cl = nlv.GetColumn(searchState.ColNr);
                if (!txt.Equals("Search"))
                {
                    HighlightTextRenderer htr = new HighlightTextRenderer(filter);
                    htr.FramePen = new Pen(Color.RoyalBlue);
                    htr.FillBrush = new SolidBrush(Color.Violet);
                    htr.TextBrush = new SolidBrush(Color.White);
                    cl.Renderer = htr;
                }
            }
        }

        /// <summary>
        /// loadSearchState must run before timedFilter, because timedFilter reads the mask from the
        /// box text.
        /// </summary>
        public void PopulateCandidateLv()
        {
            loadSearchState();
            string sql = String.Format("\r\n{0}\r\n\r\n", g.WatchList.SqlText);
            populateLv2();

            timedFilter();
        }

        /// <summary>
        /// Switches between no overlay and a rotated "Removing Securities" watermark, based on
        /// whether overlay text is currently set.
        /// </summary>
        private void toggleLv2Overlay()
        {
            if (lvSelectedAssets.OverlayText == null || lvSelectedAssets.OverlayText.Text == null || lvSelectedAssets.OverlayText.Text == "")
            {
                TextOverlay cropStardustWatermark = new TextOverlay();
                cropStardustWatermark.Alignment = ContentAlignment.MiddleCenter;
                cropStardustWatermark.Font = new Font("Microsoft Sans Serif", 18);
                cropStardustWatermark.TextColor = Color.Blue;
                cropStardustWatermark.BorderColor = Color.Blue;
                cropStardustWatermark.BorderWidth = 2.0f;
                cropStardustWatermark.Rotation = -45;
                cropStardustWatermark.Text = "Removing Securities";
                lvSelectedAssets.OverlayText = cropStardustWatermark;
            }
            else
            {
                lvSelectedAssets.OverlayText = null;
            }
        }
        /// <summary>
        /// Each selection change restarts the 300 ms timerTv2, so only the last change in a quick
        /// run reaches timerTv2_Tick.
        /// </summary>
        private void tv_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            System.Windows.Forms.Application.DoEvents();
            timerTv2.Enabled = false; // just delay search until selecting has finished to optimize performance
            timerTv2.Enabled = true; // just delay search until selecting has finished to optimize performance
        }

        /// <summary>
        /// When collapsing a branch leaves nothing selected, the collapsed branch becomes the
        /// selection.
        /// </summary>
        private void tv_Collapsed(object sender, TreeBranchCollapsedEventArgs e)
        {
            if (tvTreeList.SelectedObject == null)
            {
                tvTreeList.SelectedObject = e.Model;
            }
        }
        /// <summary>
        /// Runs once, because it disables its own timer, and builds the tab list and filter panel.
        /// The panel receives PopulateCandidateLv and RefreshFilterPanel as callbacks.
        /// </summary>
        private void timerTv_Tick(object sender, EventArgs e)
        {
            timerTv.Enabled = false;
            this.SuspendDrawing();
            fpTabList = new FilterTabPageList(this.g);
            filterPanel = new FilterPanel(g, PopulateCandidateLv, RefreshFilterPanel, tc, gbFilters);
            tc.BackColor = Color.FromArgb(204, 222, 243);
            tc.ForeColor = Color.FromArgb(204, 222, 243);
            TabPage tp = null;
            if (tc.TabCount > 0)
            {
                tp = tc.SelectedTab;
            }
            if (tc.TabCount > 0)
            {
                tc.SelectedIndex = 0;
                filterPanel.Parent = tc.SelectedTab;
            }
            // With no tab passed in, RefreshFilterPanel falls back to the first tab.
            RefreshFilterPanel(null, false);
            checkBtnEnablement();
            this.ResumeDrawing();
        }
        /// <summary>
        /// Applies the tree selection. A saved-watchlist node shows that watchlist's assets. Any
        /// other node becomes g.WatchList.NavidSelected, and the filter panel is then refreshed.
        /// </summary>
        private void timerTv2_Tick(object sender, EventArgs e)
        {
            timerTv2.Enabled = false;
            processingNavtreeChange = true;
            tvTreeList.Refresh();
            var sw = Stopwatch.StartNew();
            NavTreeItem tag = null;
            if (tvTreeList.SelectedObject != null)
            {
                tag = tvTreeList.SelectedObject as NavTreeItem;
            }
            if (tag == null)
            {
                processingNavtreeChange = false;
                return;
            }
            var previousNavId = g.NavIdSelected;
            g.NavIdSelected = tag.NavID;
            // A saved watchlist is found by matching its NavidSelected text against the node's
            // Dbs. If its asset list is empty, the list keeps what RefreshFilterPanel just loaded.
            // g.WatchList.NavidSelected is not changed on this path.
            if (tag.NavID == -2)
            {
                RefreshFilterPanel(tc.SelectedTab, false, true);
                List<Watchlist> allwatchlists;
                Watchlist currentWl = null;
                if (Api.GetAllWatchlists(out allwatchlists).IsSuccess())
                {
                    if (allwatchlists.Count > 0)
                    {
                        foreach (Watchlist wl in allwatchlists)
                        {
                            if (wl.NavidSelected.ToString() == tag.Dbs)
                            {
                                currentWl = wl;
                                break;
                            }
                        }
                    }
                }
                if (currentWl != null)
                {
                    SecurityList lst;
                    currentWl.GetAssetList(out lst);
                    if (lst.Count > 0)
                    {
                        vds2 = new VirtualListDataSource(lvSelectedAssets, lst);
                        refreshLv2();
                    }
                }
                processingNavtreeChange = false;
                return;
            }
            // Reselecting the current node needs no rebuild, unless a saved watchlist was shown.
            if (tag.NavID == g.WatchList.NavidSelected && previousNavId != -2)
            {
                processingNavtreeChange = false;
                return;
            }
			// Takes the root ancestor of the previous node, to compare it with the new node's
			// root.
			int exchangeNavidPreviousSelected = g.WatchList.NavTreeList.RootParent(g.WatchList.NavidSelected);
			// resetDelisted is true only when moving between a delisted node and a non-delisted
			// one. For example, moving from a delisted node to a listed one gives true, and moving
			// from one listed node to another gives false.
			bool types_preDelisted = g.WatchList.IsDelistedNavid(g.WatchList.NavidSelected);
			bool types_postDelisted = g.WatchList.IsDelistedNavid(tag.NavID);
			bool resetDelisted = true;
			if (types_preDelisted == types_postDelisted)
			{
				resetDelisted = false;
			}

			g.WatchList.NavidSelected = tag.NavID;
            // The saved search is dropped only when the new node sits under a different root.
            if (g.WatchList.NavTreeList.RootParent(g.WatchList.NavidSelected) != exchangeNavidPreviousSelected)
            {
                g.WatchList.SearchState = null;
            }

			RefreshFilterPanel(tc.SelectedTab, resetDelisted);

            checkBtnEnablement();
            // Gives the focus back to the tree after the refresh.
            ActiveControl = tvTreeList;

			processingNavtreeChange = false;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Redraws the tree only when the window state changes, and records the scMain width as the
        /// current sidebar size unless a click-driven collapse is in progress.
        /// </summary>
        private void FormWLSelector_Resize(object sender, EventArgs e)
        {
            if (WindowState != lastWindowState)
            {
                lastWindowState = WindowState;
                tvTreeList.Invalidate();
            }
            scMain.Invalidate(true);
            if (!shrinking)
            {
                if (sidebarIsMaximised)
                {
                    sidebarSizeMaximised = scMain.Width;
                }
                else
                {
                    sidebarSizeMinimised = scMain.Width;
                }
            }
        }

        private void lv_SizeChanged(object sender, EventArgs e)
        {
        }

        private void lv_FormatCell(object sender, BrightIdeasSoftware.FormatCellEventArgs e)
        {
        }

        private void FormWLSelector_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Saves the splitter positions, the form size and the right-hand column widths for init to
        /// restore next time.
        /// </summary>
        private void FormWLSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
			DataAccess.Properties.Settings.Default.DynamicScMainPos = scMain.SplitterDistance;
            DataAccess.Properties.Settings.Default.DynamicScLhsPos = scLHS.SplitterDistance;
            DataAccess.Properties.Settings.Default.DynamicFwlSize = Size;
            DataAccess.Properties.Settings.Default.RightColumnOne = lvSelectedAssets.Columns[0].Width;
            DataAccess.Properties.Settings.Default.RightColumnTwo = lvSelectedAssets.Columns[1].Width;
            DataAccess.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Checks or unchecks every row in the data source, selects or deselects every row shown,
        /// and sets CheckedCount to all rows or to 0. An indeterminate state leaves CheckedCount
        /// unchanged.
        /// </summary>
        private void lv2_HeaderCheckBoxChanging(object sender, BrightIdeasSoftware.HeaderCheckBoxChangingEventArgs e)
        {
            lvSelectedAssets.PreviousRowClicked = -1;
      
            vds2.ChangeCheckOnAllItems(e.NewCheckState == CheckState.Checked);
            for (int i = 0; i < lvSelectedAssets.Items.Count; i++)
            {
                lvSelectedAssets.Items[i].Selected = e.NewCheckState == CheckState.Checked;
            }
            lvSelectedAssets.RebuildColumns();
            lvSelectedAssets.Focus();
            lvSelectedAssets.Refresh();
            if (e.NewCheckState == CheckState.Checked)
            {
                lvSelectedAssets.CheckedCount = vds2.GetObjectCount();
            }
            if (e.NewCheckState == CheckState.Unchecked)
            {
                lvSelectedAssets.CheckedCount = 0;
            }
            checkBtnEnablement();
        }

        /// <summary>
        /// Keeps the selected node visible when the tree is resized.
        /// </summary>
        private void tv_SizeChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;
            if (tvTreeList.SelectedObject != null)
            {
                tvTreeList.EnsureModelVisible(tvTreeList.SelectedObject);
            }
            tvTreeList.Refresh();
        }

        /// <summary>
        /// Redraws the filter panel after the panel is resized, once the panel exists.
        /// </summary>
        private void scRHS_Panel1_Resize(object sender, EventArgs e)
        {
            if (filterPanel != null)
            {
                filterPanel.Redraw();
            }
        }

        private void lv_CellClick(object sender, CellClickEventArgs e)
        {
        }


        private void lv2_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Only the Ticker column shows a tooltip, and the summary is fetched from the Api on each
        /// showing. A summary starting with "n/a" (ignoring case) shows a fixed message. Otherwise
        /// each ". " starts a new line and rgx wraps lines longer than 100 characters.
        /// </summary>
        private void lv_CellToolTipShowing(object sender, ToolTipShowingEventArgs e)
        {
            if (e.ColumnIndex > 0)
            {
                e.Text = null;
                return;
            }
            string BusinessSummary = Api.GetBusinessSummary(((e.Item.RowObject as Security).AssetID));
            if (BusinessSummary.ToLower().StartsWith("n/a"))
            {
                e.Text = "No info for this security";
                return;
            }
            BusinessSummary = BusinessSummary.Replace(". ", ".\r\n");
            BusinessSummary = rgx.Replace(BusinessSummary, "$1\n");
            e.Text = BusinessSummary; 
        }

        /// <summary>
        /// A right-click runs the constituent update only on one specific machine name.
        /// </summary>
        private void btnDebug_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && Environment.MachineName == "DEVHOST.example")
            {
                UpdateDynamicWatchlistConstituents.ProcessWatchlist(g.WatchList.FullPathName);
                UpdateDynamicWatchlistConstituents.RefreshTextfiles("*");
            }

        }

        /// <summary>
        /// The first character of the Tag gives the list number: "20" gives '2', character code 50,
        /// minus 48, which is 2. Entering a box that shows the placeholder empties it, resets the
        /// other box, and reloads the list without highlighting.
        /// </summary>
        private void tbSearch_Enter(object sender, EventArgs e)
        {
            TextBox b = sender as TextBox;
            int lvNr = Convert.ToInt32(((string)b.Tag)[0]) - 48;
            if (b.Text.Equals("Search"))
            {
                b.Text = "";
                switch (b.Name)
                {
                    case "tbCodeSearch2":
                        tbNameSearch2.Text = "Search";
                        break;
                    case "tbNameSearch2":
                        tbCodeSearch2.Text = "Search";
                        break;
                    default:
                        break;
                }
                if (lvNr == 2)
                {
                    lvSelectedAssets.GetColumn(0).Renderer = null;
                    lvSelectedAssets.GetColumn(1).Renderer = null;
                    populateLv2();
                }
                else
                {
                    saveSearchState();
                    PopulateCandidateLv();
                }
            }
        }

        /// <summary>
        /// Every key release saves the search state and rebuilds the whole list. Tags starting with
        /// '2' select this case.
        /// </summary>
        private void tbSearch_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox b = sender as TextBox;
            string tag = b.Tag as string;
            int lvNr = Convert.ToInt32(tag[0]) - 48;
            int colNr = Convert.ToInt32(tag[1]) - 48;
            switch (lvNr)
            {
                case 2:
                    saveSearchState();
                    PopulateCandidateLv();
                    break;
            }
        }

        /// <summary>
        /// Shows the header hint only for the first column, for 3 seconds.
        /// </summary>
        private void lv_HeaderToolTipShowing(object sender, ToolTipShowingEventArgs e)
        {
            if (e.ColumnIndex != 0)
            {
                return;
            }
            e.AutoPopDelay = 3000;
            e.Text = "Tick the checkbox to select/deselect all items in the list";
        }

        private void btnExitEithoutSaving_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies each row's selection into Security.IsActive. The header checkbox is checked only
        /// when the selected count reaches the item count.
        /// </summary>
        private void lv2_SelectionChanged(object sender, EventArgs e)
        {
            if (clearingLV2)
            {
                return;
            }
            for (int i = 0; i < lvSelectedAssets.Items.Count; i++)
            {
                Security sec = lvSelectedAssets.GetItem(i).RowObject as Security;
                if (sec != null)
                {
                    if (lvSelectedAssets.Items[i].Selected)
                    {
                        sec.IsActive = true;
                    }
                    else
                    {
                        sec.IsActive = false;
                    }
                }
            }
            if (lvSelectedAssets.SelectedObjects.Count < lvSelectedAssets.GetItemCount())
            {
                lv2Code.HeaderCheckState = CheckState.Unchecked;
            }
            else
            {
                lv2Code.HeaderCheckState = CheckState.Checked;
            }
            lvSelectedAssets.HeaderControl.Invalidate();
            checkBtnEnablement();
        }
        private void lv2_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Deselects every item and sets IsActive to false on each Security row.
        /// </summary>
        private void setListViewObjectEnabledState(MyVirtualObjectListview lvToSet, bool state)
        {
            for (int i = 0; i < lvToSet.Items.Count; i++)
            {
                Security sec = lvToSet.GetItem(i).RowObject as Security;
                lvToSet.Items[i].Selected = false;
                if (sec != null)
                {
                    sec.IsActive = false;
                }
            }
        }

        private void lv1_Enter(object sender, EventArgs e)
        {
            clearLV2Selection();
        }

        /// <summary>
        /// The flag keeps lv2_SelectionChanged from reacting to the deselection done here.
        /// </summary>
        private void clearLV2Selection()
        {
            clearingLV2 = true;
            setListViewObjectEnabledState(lvSelectedAssets, false);
            clearingLV2 = false;
        }

        /// <summary>
        /// Only a newly selected Security is reported, and only when a handler is subscribed.
        /// </summary>
        private void lv2_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                if (lvSelectedAssets.SelectedObject != null)
                {
                    if (lvSelectedAssets.SelectedObject is Security)
                    {
                        Security secselected = lvSelectedAssets.SelectedObject as Security;
                        if (secselected != null && OnSelectAsset != null)
                        {
                            OnSelectAsset(ref secselected);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both search boxes start disabled in the designer and become enabled the first time this
        /// runs.
        /// </summary>
        private void checkBtnEnablement()
        {
            bool state = true;
            tbCodeSearch2.Enabled = state;
            tbNameSearch2.Enabled = state;
        }

        /// <summary>
        /// Expands the filter side again. Nothing changes when no handler is subscribed to
        /// OnPanelSizeChange.
        /// </summary>
        private void tvTreeList_Click(object sender, EventArgs e)
        {
            shrinking = true;
            if (OnPanelSizeChange != null)
            {
                OnPanelSizeChange(scMain.Width, false);
                scMain.Panel2Collapsed = false;
            }
            shrinking = false;

        }

        /// <summary>
        /// The left panel's width is read before the filter side collapses, and the handler
        /// receives that width.
        /// </summary>
        private void lvSelectedAssets_Click(object sender, EventArgs e)
        {
            shrinking = true;
            if (OnPanelSizeChange != null)
            {
                int w = scMain.Panel1.Width;
                scMain.Panel2Collapsed = true;
                OnPanelSizeChange(w, true);
            }
            shrinking = false;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's components container, which holds the timers, the tooltip
			// and the context menu.
			if ( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWLSelector));
            this.gbFilters = new System.Windows.Forms.GroupBox();
            this.tc = new System.Windows.Forms.TabControl();
            this.cmsTv = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiExpand = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCollapse = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.gbContents = new System.Windows.Forms.GroupBox();
            this.panelContentListOnly = new System.Windows.Forms.Panel();
            this.tbCodeSearch2 = new System.Windows.Forms.TextBox();
            this.tbNameSearch2 = new System.Windows.Forms.TextBox();
            this.ttFilterPanel = new System.Windows.Forms.ToolTip(this.components);
            this.ss = new System.Windows.Forms.StatusStrip();
            this.tssl = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspb = new System.Windows.Forms.ToolStripProgressBar();
            this.timerTv = new System.Windows.Forms.Timer(this.components);
            this.tvTreeList = new BrightIdeasSoftware.TreeListView();
            this.olvColumn1 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.scLHS = new System.Windows.Forms.SplitContainer();
            this.panelTopLeft = new System.Windows.Forms.Panel();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.timerTv2 = new System.Windows.Forms.Timer(this.components);
            this.timerLv1 = new System.Windows.Forms.Timer(this.components);
            this.lvSelectedAssets = new EllaRel.WatchListLibrary.MyVirtualObjectListview();
            this.lv2Code = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.lv2Name = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.gbFilters.SuspendLayout();
            this.cmsTv.SuspendLayout();
            this.gbContents.SuspendLayout();
            this.panelContentListOnly.SuspendLayout();
            this.ss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scLHS)).BeginInit();
            this.scLHS.Panel1.SuspendLayout();
            this.scLHS.Panel2.SuspendLayout();
            this.scLHS.SuspendLayout();
            this.panelTopLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvSelectedAssets)).BeginInit();
            this.SuspendLayout();
            // 
            // gbFilters
            // 
            this.gbFilters.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.gbFilters.Controls.Add(this.tc);
            this.gbFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbFilters.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbFilters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbFilters.Location = new System.Drawing.Point(0, 0);
            this.gbFilters.Name = "gbFilters";
            this.gbFilters.Size = new System.Drawing.Size(670, 659);
            this.gbFilters.TabIndex = 0;
            this.gbFilters.TabStop = false;
            this.gbFilters.Text = "Filters";
            // 
            // tc
            // 
            this.tc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tc.Location = new System.Drawing.Point(3, 16);
            this.tc.Name = "tc";
            this.tc.SelectedIndex = 0;
            this.tc.Size = new System.Drawing.Size(664, 640);
            this.tc.TabIndex = 0;
            this.tc.SelectedIndexChanged += new System.EventHandler(this.tc_SelectedIndexChanged);
            this.tc.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tc_Selecting);
            this.tc.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tc_Deselecting);
            // 
            // cmsTv
            // 
            this.cmsTv.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiExpand,
            this.tsmiCollapse,
            this.tsmiExpandAll,
            this.tsmiCollapseAll});
            this.cmsTv.Name = "cmsCandidates";
            this.cmsTv.Size = new System.Drawing.Size(68, 92);
            // 
            // tsmiExpand
            // 
            this.tsmiExpand.Name = "tsmiExpand";
            this.tsmiExpand.Size = new System.Drawing.Size(67, 22);
            // 
            // tsmiCollapse
            // 
            this.tsmiCollapse.Name = "tsmiCollapse";
            this.tsmiCollapse.Size = new System.Drawing.Size(67, 22);
            // 
            // tsmiExpandAll
            // 
            this.tsmiExpandAll.Name = "tsmiExpandAll";
            this.tsmiExpandAll.Size = new System.Drawing.Size(67, 22);
            // 
            // tsmiCollapseAll
            // 
            this.tsmiCollapseAll.Name = "tsmiCollapseAll";
            this.tsmiCollapseAll.Size = new System.Drawing.Size(67, 22);
            // 
            // gbContents
            // 
            this.gbContents.Controls.Add(this.panelContentListOnly);
            this.gbContents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbContents.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbContents.Location = new System.Drawing.Point(0, 0);
            this.gbContents.Name = "gbContents";
            this.gbContents.Size = new System.Drawing.Size(451, 401);
            this.gbContents.TabIndex = 12;
            this.gbContents.TabStop = false;
            this.gbContents.Text = "Contents";
            this.gbContents.UseCompatibleTextRendering = true;
            // 
            // panelContentListOnly
            // 
            this.panelContentListOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelContentListOnly.Controls.Add(this.tbCodeSearch2);
            this.panelContentListOnly.Controls.Add(this.tbNameSearch2);
            this.panelContentListOnly.Controls.Add(this.lvSelectedAssets);
            this.panelContentListOnly.Location = new System.Drawing.Point(3, 17);
            this.panelContentListOnly.Name = "panelContentListOnly";
            this.panelContentListOnly.Size = new System.Drawing.Size(443, 383);
            this.panelContentListOnly.TabIndex = 26;
            // 
            // tbCodeSearch2
            // 
            this.tbCodeSearch2.Enabled = false;
            this.tbCodeSearch2.Location = new System.Drawing.Point(3, 3);
            this.tbCodeSearch2.Name = "tbCodeSearch2";
            this.tbCodeSearch2.Size = new System.Drawing.Size(100, 20);
            this.tbCodeSearch2.TabIndex = 5;
            this.tbCodeSearch2.Tag = "20";
            this.tbCodeSearch2.Text = "Search";
            this.tbCodeSearch2.Enter += new System.EventHandler(this.tbSearch_Enter);
            this.tbCodeSearch2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbSearch_KeyUp);
            // 
            // tbNameSearch2
            // 
            this.tbNameSearch2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNameSearch2.Enabled = false;
            this.tbNameSearch2.Location = new System.Drawing.Point(109, 3);
            this.tbNameSearch2.Name = "tbNameSearch2";
            this.tbNameSearch2.Size = new System.Drawing.Size(333, 20);
            this.tbNameSearch2.TabIndex = 6;
            this.tbNameSearch2.Tag = "21";
            this.tbNameSearch2.Text = "Search";
            this.tbNameSearch2.Enter += new System.EventHandler(this.tbSearch_Enter);
            this.tbNameSearch2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbSearch_KeyUp);
            // 
            // ttFilterPanel
            // 
            this.ttFilterPanel.AutoPopDelay = 30000;
            this.ttFilterPanel.InitialDelay = 100;
            this.ttFilterPanel.ReshowDelay = 100;
            this.ttFilterPanel.UseAnimation = false;
            this.ttFilterPanel.UseFading = false;
            // 
            // ss
            // 
            this.ss.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssl,
            this.tspb});
            this.ss.Location = new System.Drawing.Point(0, 789);
            this.ss.Name = "ss";
            this.ss.Size = new System.Drawing.Size(1484, 22);
            this.ss.TabIndex = 17;
            this.ss.Text = "statusStrip1";
            this.ss.Visible = false;
            // 
            // tssl
            // 
            this.tssl.Name = "tssl";
            this.tssl.Size = new System.Drawing.Size(0, 17);
            // 
            // tspb
            // 
            this.tspb.Name = "tspb";
            this.tspb.Size = new System.Drawing.Size(100, 16);
            this.tspb.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.tspb.Visible = false;
            // 
            // timerTv
            // 
            this.timerTv.Interval = 500;
            this.timerTv.Tick += new System.EventHandler(this.timerTv_Tick);
            // 
            // tvTreeList
            // 
            this.tvTreeList.AllColumns.Add(this.olvColumn1);
            this.tvTreeList.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
            this.tvTreeList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvTreeList.CheckBoxes = true;
            this.tvTreeList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1});
            this.tvTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvTreeList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.tvTreeList.HideSelection = false;
            this.tvTreeList.HierarchicalCheckboxes = true;
            this.tvTreeList.LabelWrap = false;
            this.tvTreeList.Location = new System.Drawing.Point(0, 0);
            this.tvTreeList.MultiSelect = false;
            this.tvTreeList.Name = "tvTreeList";
            this.tvTreeList.OwnerDraw = true;
            this.tvTreeList.ShowGroups = false;
            this.tvTreeList.ShowImagesOnSubItems = true;
            this.tvTreeList.Size = new System.Drawing.Size(451, 252);
            this.tvTreeList.TabIndex = 22;
            this.tvTreeList.UnfocusedHighlightBackgroundColor = System.Drawing.SystemColors.Highlight;
            this.tvTreeList.UnfocusedHighlightForegroundColor = System.Drawing.Color.White;
            this.tvTreeList.UseAlternatingBackColors = true;
            this.tvTreeList.UseCompatibleStateImageBehavior = false;
            this.tvTreeList.View = System.Windows.Forms.View.Details;
            this.tvTreeList.VirtualMode = true;
            this.tvTreeList.Collapsed += new System.EventHandler<BrightIdeasSoftware.TreeBranchCollapsedEventArgs>(this.tv_Collapsed);
            this.tvTreeList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.tv_ItemSelectionChanged);
            this.tvTreeList.SizeChanged += new System.EventHandler(this.tv_SizeChanged);
            this.tvTreeList.Click += new System.EventHandler(this.tvTreeList_Click);
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "Description";
            this.olvColumn1.AutoCompleteEditor = false;
            this.olvColumn1.AutoCompleteEditorMode = System.Windows.Forms.AutoCompleteMode.None;
            this.olvColumn1.FillsFreeSpace = true;
            this.olvColumn1.Groupable = false;
            this.olvColumn1.HeaderCheckBoxUpdatesRowCheckBoxes = false;
            this.olvColumn1.IsVisible = false;
            this.olvColumn1.ShowTextInHeader = false;
            this.olvColumn1.Text = "";
            this.olvColumn1.Width = 285;
            // 
            // scLHS
            // 
            this.scLHS.BackColor = System.Drawing.SystemColors.ControlLight;
            this.scLHS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scLHS.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.scLHS.Location = new System.Drawing.Point(0, 0);
            this.scLHS.Name = "scLHS";
            this.scLHS.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scLHS.Panel1
            // 
            this.scLHS.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.scLHS.Panel1.Controls.Add(this.panelTopLeft);
            this.scLHS.Panel1MinSize = 100;
            // 
            // scLHS.Panel2
            // 
            this.scLHS.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.scLHS.Panel2.Controls.Add(this.gbContents);
            this.scLHS.Panel2MinSize = 100;
            this.scLHS.Size = new System.Drawing.Size(451, 659);
            this.scLHS.SplitterDistance = 252;
            this.scLHS.SplitterWidth = 6;
            this.scLHS.TabIndex = 26;
            // 
            // panelTopLeft
            // 
            this.panelTopLeft.Controls.Add(this.tvTreeList);
            this.panelTopLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTopLeft.Location = new System.Drawing.Point(0, 0);
            this.panelTopLeft.Name = "panelTopLeft";
            this.panelTopLeft.Size = new System.Drawing.Size(451, 252);
            this.panelTopLeft.TabIndex = 23;
            // 
            // scMain
            // 
            this.scMain.BackColor = System.Drawing.SystemColors.ControlLight;
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(0, 0);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.scLHS);
            this.scMain.Panel1MinSize = 0;
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.scMain.Panel2.Controls.Add(this.gbFilters);
            this.scMain.Panel2MinSize = 0;
            this.scMain.Size = new System.Drawing.Size(1127, 659);
            this.scMain.SplitterDistance = 451;
            this.scMain.SplitterWidth = 6;
            this.scMain.TabIndex = 27;
            // 
            // timerTv2
            // 
            this.timerTv2.Interval = 300;
            this.timerTv2.Tick += new System.EventHandler(this.timerTv2_Tick);
            // 
            // lvSelectedAssets
            // 
            this.lvSelectedAssets.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lvSelectedAssets.AllColumns.Add(this.lv2Code);
            this.lvSelectedAssets.AllColumns.Add(this.lv2Name);
            this.lvSelectedAssets.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
            this.lvSelectedAssets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSelectedAssets.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvSelectedAssets.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lv2Code,
            this.lv2Name});
            this.lvSelectedAssets.CopySelectionOnControlC = false;
            this.lvSelectedAssets.CopySelectionOnControlCUsesDragSource = false;
            this.lvSelectedAssets.Cursor = System.Windows.Forms.Cursors.Default;
            this.lvSelectedAssets.FullRowSelect = true;
            this.lvSelectedAssets.Location = new System.Drawing.Point(3, 27);
            this.lvSelectedAssets.Name = "lvSelectedAssets";
            this.lvSelectedAssets.SelectAllOnControlA = false;
            this.lvSelectedAssets.SelectColumnsMenuStaysOpen = false;
            this.lvSelectedAssets.SelectColumnsOnRightClick = false;
            this.lvSelectedAssets.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.None;
            this.lvSelectedAssets.ShowGroups = false;
            this.lvSelectedAssets.ShowImagesOnSubItems = true;
            this.lvSelectedAssets.ShowItemToolTips = true;
            this.lvSelectedAssets.Size = new System.Drawing.Size(439, 353);
            this.lvSelectedAssets.TabIndex = 8;
            this.lvSelectedAssets.Tag = "2";
            this.lvSelectedAssets.UseAlternatingBackColors = true;
            this.lvSelectedAssets.UseCellFormatEvents = true;
            this.lvSelectedAssets.UseCompatibleStateImageBehavior = false;
            this.lvSelectedAssets.UseFilterIndicator = true;
            this.lvSelectedAssets.UseFiltering = true;
            this.lvSelectedAssets.View = System.Windows.Forms.View.Details;
            this.lvSelectedAssets.VirtualMode = true;
            this.lvSelectedAssets.CellClick += new System.EventHandler<BrightIdeasSoftware.CellClickEventArgs>(this.lv_CellClick);
            this.lvSelectedAssets.CellToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.lv_CellToolTipShowing);
            this.lvSelectedAssets.FormatCell += new System.EventHandler<BrightIdeasSoftware.FormatCellEventArgs>(this.lv_FormatCell);
            this.lvSelectedAssets.HeaderCheckBoxChanging += new System.EventHandler<BrightIdeasSoftware.HeaderCheckBoxChangingEventArgs>(this.lv2_HeaderCheckBoxChanging);
            this.lvSelectedAssets.HeaderToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.lv_HeaderToolTipShowing);
            this.lvSelectedAssets.SelectionChanged += new System.EventHandler(this.lv2_SelectionChanged);
            this.lvSelectedAssets.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lv2_ItemSelectionChanged);
            this.lvSelectedAssets.SizeChanged += new System.EventHandler(this.lv_SizeChanged);
            this.lvSelectedAssets.Click += new System.EventHandler(this.lvSelectedAssets_Click);
            this.lvSelectedAssets.Enter += new System.EventHandler(this.lv2_Enter);
            // 
            // lv2Code
            // 
            this.lv2Code.AspectName = "Code";
            this.lv2Code.HeaderCheckBox = true;
            this.lv2Code.HeaderCheckBoxUpdatesRowCheckBoxes = false;
            this.lv2Code.Text = "Ticker";
            this.lv2Code.Width = 79;
            // 
            // lv2Name
            // 
            this.lv2Name.AspectName = "Name";
            this.lv2Name.HeaderCheckBoxUpdatesRowCheckBoxes = false;
            this.lv2Name.Text = "Security Name";
            this.lv2Name.Width = 277;
            // 
            // FormWLSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.ClientSize = new System.Drawing.Size(1127, 659);
            this.Controls.Add(this.scMain);
            this.Controls.Add(this.ss);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FormWLSelector";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Watchlist";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormWLSelector_FormClosing);
            this.Leave += new System.EventHandler(this.FormWLSelector_Leave);
            this.Resize += new System.EventHandler(this.FormWLSelector_Resize);
            this.gbFilters.ResumeLayout(false);
            this.cmsTv.ResumeLayout(false);
            this.gbContents.ResumeLayout(false);
            this.panelContentListOnly.ResumeLayout(false);
            this.panelContentListOnly.PerformLayout();
            this.ss.ResumeLayout(false);
            this.ss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvTreeList)).EndInit();
            this.scLHS.Panel1.ResumeLayout(false);
            this.scLHS.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scLHS)).EndInit();
            this.scLHS.ResumeLayout(false);
            this.panelTopLeft.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lvSelectedAssets)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbFilters;
        private System.Windows.Forms.GroupBox gbContents;
        private System.Windows.Forms.TextBox tbNameSearch2;
        private System.Windows.Forms.TextBox tbCodeSearch2;
        private System.Windows.Forms.ToolTip ttFilterPanel;
        private System.Windows.Forms.StatusStrip ss;
        private System.Windows.Forms.ToolStripStatusLabel tssl;
        private System.Windows.Forms.ToolStripProgressBar tspb;
        private System.Windows.Forms.ContextMenuStrip cmsTv;
        private System.Windows.Forms.ToolStripMenuItem tsmiExpand;
        private System.Windows.Forms.ToolStripMenuItem tsmiCollapse;
        private System.Windows.Forms.ToolStripMenuItem tsmiExpandAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiCollapseAll;
        private System.Windows.Forms.Timer timerTv;
        private MyVirtualObjectListview lvSelectedAssets;
        private BrightIdeasSoftware.OLVColumn lv2Code;
        private BrightIdeasSoftware.OLVColumn lv2Name;
        private System.Windows.Forms.TabControl tc;
        private BrightIdeasSoftware.TreeListView tvTreeList;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private System.Windows.Forms.SplitContainer scLHS;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.Timer timerTv2;
        private System.Windows.Forms.Timer timerLv1;
        private System.Windows.Forms.Panel panelTopLeft;
        private System.Windows.Forms.Panel panelContentListOnly;

        /// <summary>
        /// NewSize is a width in pixels; IsShrink is true when the filter side has been collapsed.
        /// </summary>
        public delegate void PanelSizeChanged(int NewSize, bool IsShrink);
        /// <summary>
        /// The selected Security is passed by ref.
        /// </summary>
        public delegate void SelectAssetHandler(ref Security selectedSecurity);
        private delegate void populateHandler();
    }
}
