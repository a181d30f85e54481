/*
 * Builds and edits one watchlist in a form whose two modes, static and dynamic, are chosen by
 * isStatic. A navigation tree and a tabbed filter panel drive a candidate query on the shared
 * watchlist object held in g. In static mode, candidates fill lv1 and the user moves checked rows
 * into lv2, the contents list, with Add and Remove. In dynamic mode, lv2 shows the candidate
 * result directly and is read-only. The constructor runs init(), which configures the controls and
 * starts timerTv; its first tick creates the FilterPanel and performs the first
 * RefreshFilterPanel/PopulateCandidateLv pass. After that, tree selections go through timerTv2 and
 * search keystrokes go through saveSearchState before the lists are rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Microsoft.Win32;
using EllaRel;
using EllaRel.DataAccess;

namespace EllaRel.WatchListLibrary
{
    internal partial class FormWLMaker : Form
    {
        /// <summary>
        /// True when the form edits a static watchlist, whose contents are hand-picked in lv2;
        /// false for a dynamic one, whose contents are the filter result itself. Layout, list
        /// sources and which search boxes query the database all branch on this flag.
        /// </summary>
        public bool isStatic = false;

        /// <summary>
        /// Watchlist name passed in by the caller. An empty string means a new watchlist: init()
        /// derives isNew from it and enables the name textbox.
        /// </summary>
        public String WlName = "";

        /// <summary>
        /// Shared state object: the Watchlist built in init() lives in g.WatchList, and the
        /// FilterPanel and FilterTabPageList receive the same instance.
        /// </summary>
        GlobalsForNavtreeStuff g;
        public bool isNew = false;

        /// <summary>
        /// TbQueryAppend writes only messages whose id equals this value. With 1 here, the id-2
        /// description lines written on tree selection are not shown.
        /// </summary>
        private int selectedID = 1;

        private delegate void populateHandler();

        /// <summary>
        /// Subscribed to PopulateCandidateLv in init().
        /// </summary>
        private event populateHandler onPopulate;

        /// <summary>
        /// Data source currently bound to lv1, the candidates. It stays null until the first
        /// populateLv1, so handlers that touch it assume a populate has already run.
        /// </summary>
        private VirtualListDataSource vds1;
        /// <summary>
        /// Data source bound to lv2. In static mode it is the watchlist contents; in dynamic mode
        /// it is the candidate result. Null or empty blocks Save and the unsaved-changes prompt.
        /// </summary>
        private VirtualListDataSource vds2;

        /// <summary>
        /// When set, the next ClearListViews call only resets this flag and leaves both lists
        /// intact.
        /// </summary>
        private bool watchlistJustLoaded = false;

        /// <summary>
        /// Matches a run of 100 characters followed by whitespace. The tooltip handler appends a
        /// newline after each match to wrap long business summaries.
        /// </summary>
        Regex rgx = new Regex("(.{100}\\s)");
        FilterTabPageList fpTabList;

        FilterPanel filterPanel;

        private delegate void refreshTabsHandler(TabPage tp);

        /// <summary>
        /// Set while clearLV1Selection deselects lv1 in code, so lv1_SelectionChanged ignores the
        /// selection events it triggers.
        /// </summary>
        bool clearingLV1 = false;
        bool clearingLV2 = false;

        /// <summary>
        /// Lower-cased names of non-empty watchlist files in the watchlist folder, with extensions
        /// removed. Typed names are compared against these to flag duplicates.
        /// </summary>
        private List<string> existingWatchlistNames;
        /// <summary>
        /// Original foreground of the name textbox, restored once a typed name no longer collides.
        /// </summary>
        private Color watchlistNameColor;

        private FormWindowState lastWindowState;
        private CellBorderDecoration cellDecoration;

        /// <summary>
        /// Unsaved-change flag. It is set by every populate, add, remove and search-state save, and
        /// cleared after a successful save or the initial timer build. Save stays disabled while it
        /// is false.
        /// </summary>
        bool modified = false;

        /// <summary>
        /// True while timerTv2_Tick applies a tree selection.
        /// </summary>
        private bool processingNavtreeChange = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        //Outer Components
        private System.Windows.Forms.GroupBox gbFilters;
        private System.Windows.Forms.GroupBox gbContents;
        private System.Windows.Forms.TextBox tbNameSearch2;
        private System.Windows.Forms.TextBox tbCodeSearch2;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.TextBox tbQuery;
        private System.Windows.Forms.GroupBox gbPcode ;
        private System.Windows.Forms.TextBox tbPlastUpdate;
        private System.Windows.Forms.ToolTip ttFilterPanel;
        private System.Windows.Forms.StatusStrip ss;
        private System.Windows.Forms.ToolStripStatusLabel tssl;
        private System.Windows.Forms.ToolStripProgressBar tspb;
        private System.Windows.Forms.ContextMenuStrip cmsTv;
        private System.Windows.Forms.ToolStripMenuItem tsmiExpand;
        private System.Windows.Forms.ToolStripMenuItem tsmiCollapse;
        private System.Windows.Forms.ToolStripMenuItem tsmiExpandAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiCollapseAll;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Timer timerTv;
    
        //right-hand side list view
        private MyVirtualObjectListview lv2;
    
        //right-hand side data columns
        private BrightIdeasSoftware.OLVColumn lv2Code;
        private BrightIdeasSoftware.OLVColumn lv2Name;
    
        //left-hand side list and data
        private System.Windows.Forms.GroupBox gbCandidates;
        private MyVirtualObjectListview lv1;
        private BrightIdeasSoftware.OLVColumn lv1Code;
        private BrightIdeasSoftware.OLVColumn lv1Name;
        private System.Windows.Forms.TextBox tbNameSearch1;
        private System.Windows.Forms.TextBox tbCodeSearch1;
        private System.Windows.Forms.Button btnSet;
        private System.Windows.Forms.TabControl tc;
        
        //hierarchical tree and data
        private BrightIdeasSoftware.TreeListView tv;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private System.Windows.Forms.TextBox tbWatchlistName;

        private System.Windows.Forms.Label lblWlName;
        private System.Windows.Forms.GroupBox gbDebug;
        private System.Windows.Forms.Button btnDebug;
        private System.Windows.Forms.SplitContainer scLHS;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.SplitContainer scRHS;
        private System.Windows.Forms.Panel pnlSave;
        private System.Windows.Forms.Timer timerTv2;
        private System.Windows.Forms.Timer timerLv1;
        private System.Windows.Forms.Button btnExitEithoutSaving;
        private System.Windows.Forms.Panel panelTopLeft;
        private System.Windows.Forms.Panel panelTopRight;
        private System.Windows.Forms.Panel panelBottomRight;
        private System.Windows.Forms.Label gbFileName;
        private System.Windows.Forms.Panel panelContentListOnly;
    /// <summary>
    /// Designer-only constructor: it builds the controls and an empty globals object, but does not
    /// call init(), so no watchlist is loaded and timerTv is never started.
    /// </summary>
    public FormWLMaker()
        {
            InitializeComponent();
            g = new GlobalsForNavtreeStuff();
            isStatic = true;
        }
        /// <summary>
        /// Main constructor. The caller supplies the shared globals, the mode and the watchlist
        /// name; init() then loads the watchlist and schedules the deferred filter-panel build.
        /// </summary>
        internal FormWLMaker(GlobalsForNavtreeStuff g, bool isStatic, string wlName)
        {
            InitializeComponent();

            DoubleBuffered = true;

            this.g = g;

            Height = 1000;

            this.isStatic = isStatic;
            WlName = wlName;
            init();
        }
    /// <summary>
    /// Win32 ShowScrollBar from user32, which shows or hides one scroll bar of a window handle.
    /// </summary>
    [DllImport("user32.dll")]
    internal static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);
    
    ~FormWLMaker()
    {
    }
    /// <summary>
    /// Configures the form for the chosen mode and restores the persisted layout. It runs in a
    /// fixed order: the Watchlist must exist in g before initNavTree reads its tree list and
    /// selected navid, and isNew is derived only after that. Failures in the first block are
    /// written to the console and the rest still runs, so a bad settings value or a missing
    /// watchlist folder leaves a partly configured form instead of throwing.
    /// </summary>
    private void init()
    {
        Panel p;
        int i1;
        int i2;
        int i3;
        int i4;
        HeaderStateStyle hss;
        HeaderFormatStyle hfs;

        lv1.MultiSelect = true;
        lv2.MultiSelect = true;

        try
        {
            g.WatchList = new Watchlist(WlName, isStatic);
            onPopulate += new populateHandler(PopulateCandidateLv);

            DoubleBuffered = true;
            gbFilters.DoubleBuffered(true);

            cellDecoration = new CellBorderDecoration();
            cellDecoration.BorderPen = new Pen(Color.FromArgb(196, 217, 246));
            cellDecoration.FillBrush = null;
            cellDecoration.BoundsPadding = Size.Empty;
            cellDecoration.CornerRounding = 0.0f;

            initNavTree();

            // An empty name means a new watchlist. checkBtnEnablement then also requires a typed
            // name before Save can be enabled.
            isNew = (WlName.Length == 0);

            btnSave.Enabled = false;

            lv1.CellToolTip.AutoPopDelay = 32000;
            lv1.CellToolTip.IsBalloon = true;

            lv2.CellToolTip.AutoPopDelay = 32000;
            lv2.CellToolTip.IsBalloon = true;

            if (isStatic)
            {
                //Display the correct form window size and placement for a 'static' sheet
                gbCandidates.Dock = DockStyle.Fill;
                if (WlName == "")
                {
                    Text = "New Static Watchlist";
                   tbWatchlistName.Enabled = true;
                }
                else
                {
                    Text = "Static Watchlist:  " + WlName;
                    tbWatchlistName.Enabled = false;
                    tbWatchlistName.Text = WlName;
                }

                // Size and splitter positions are stored separately for static and dynamic forms.
                // A splitter value of 0 or less means none was saved, and the designer position is
                // kept.
                Size s = EllaRel.DataAccess.Properties.Settings.Default.StaticFwlSize;
                this.Size = s;

                int scMainPos = EllaRel.DataAccess.Properties.Settings.Default.StaticScMainPos;
                if (scMainPos > 0) scMain.SplitterDistance = scMainPos;

                scMainPos = EllaRel.DataAccess.Properties.Settings.Default.StaticScLhsPos;
                if (scMainPos > 0) scLHS.SplitterDistance = scMainPos;

                scMainPos = EllaRel.DataAccess.Properties.Settings.Default.StaticScRhsPos;
                if (scMainPos > 0) scRHS.SplitterDistance = scMainPos;

                if (isNew)
                {
                    pnlSave.Visible=true;
                }
            }
            else
            {
                //Display the correct form window size and placement for a 'dynamic' sheet
                if (WlName == "")
                {
                    tbWatchlistName.Enabled = true;
                    Text = "New Dynamic Watchlist";
                }
                else
                {
                    Text = "Dynamic Watchlist:  " + WlName;
                    tbWatchlistName.Enabled = false;
                    tbWatchlistName.Text = WlName;
                }

                Size s = EllaRel.DataAccess.Properties.Settings.Default.DynamicFwlSize;
                this.Size = s;

                int scMainPos = EllaRel.DataAccess.Properties.Settings.Default.DynamicScMainPos;
                if (scMainPos > 0) scMain.SplitterDistance = scMainPos;

                scMainPos = EllaRel.DataAccess.Properties.Settings.Default.DynamicScLhsPos;
                if (scMainPos > 0) scLHS.SplitterDistance = scMainPos;

                scMainPos = EllaRel.DataAccess.Properties.Settings.Default.DynamicScRhsPos;
                if (scMainPos > 0) scRHS.SplitterDistance = scMainPos;

                //Collapse the panel so that the FilterPanel occupies the full form row width
                //Dock the top right panel to occupy all the space below the filter groupbox/panel
                //Make sure that the dynamic listview only accepts single selections

                lv2.MultiSelect = false;

                scRHS.Panel2Collapsed = true;
                gbCandidates.Hide();

                p = this.panelBottomRight ;
                p.Parent = scLHS.Panel2;
                p.Dock = DockStyle.Fill;

                btnAdd.Visible = false;
                btnRemove.Visible = false;

                panelContentListOnly.Dock = DockStyle.Fill;

                lv2Code.HeaderCheckBox = false;
                lv2.CheckBoxes = false;

                lv2.HighlightForegroundColor = lv2.ForeColor;
            }

            g.WatchList.Name = WlName;
            g.TT = ttFilterPanel;
            existingWatchlistNames = new List<string>();

            // Collects names of watchlist files whose extension is .wl plus one more character.
            // Zero-length files are skipped, so their names can be reused.
            var d = new DirectoryInfo(Api.WatchlistPath);
            var files = d.GetFiles("*.wl?");
            foreach (var file in files)
            {
                if (file.Length > 0)
                    existingWatchlistNames.Add(file.Name.Replace(file.Extension, "").ToLower());
            }

            watchlistNameColor = tbWatchlistName.ForeColor;
        }
        catch (Exception x)
        {
            Console.WriteLine(x.Message);
        }
        try
        {
            var userregistry = Registry.CurrentUser.CreateSubKey(@"software\ndu\alvolix");
            if (userregistry == null)
            {
                Console.Beep();
            }
            else
            {
                // The stored value is read as an int, and a missing value defaults to -1.
                // Convert.ToUInt32 throws on any negative number, so the catch below beeps and the
                // textbox and Api.LastUpdate keep their previous values.
                uint plastupdate = Convert.ToUInt32(userregistry.GetValue("plastupdate", -1));
                string localplastupdate = plastupdate.ToString();
                tbPlastUpdate.Text = localplastupdate;
                Api.LastUpdate = Convert.ToUInt32(localplastupdate);
            }
        }
        catch
        {
            Console.Beep();
        }

        i1 = SystemInformation.VerticalScrollBarWidth;
        i2 = lv1.ClientSize.Width;
        i3 = EllaRel.DataAccess.Properties.Settings.Default.LeftColumnOne;
        i4 = EllaRel.DataAccess.Properties.Settings.Default.LeftColumnTwo;

        // Saved column widths are applied only when both are non-zero; otherwise the columns are
        // auto-sized. A single zero width therefore discards the other saved width as well.
        if (i3 == 0 || i4 == 0)
        {
            AutosizeColumns(lv1);
        }
        else
        {
            lv1.Columns[0].Width = i3;
            lv1.Columns[1].Width = i4;
        }

        i3 = EllaRel.DataAccess.Properties.Settings.Default.RightColumnOne;
        i4 = EllaRel.DataAccess.Properties.Settings.Default.RightColumnTwo;

        if (i3 == 0 || i4 == 0)
        {
            AutosizeColumns(lv2);
        }
        else
        {
            lv2.Columns[0].Width = i3;
            lv2.Columns[1].Width = i4;
        }

        tc.SelectedIndexChanged += new EventHandler(tc_SelectedIndexChanged);

        hss = new HeaderStateStyle();
        hss.BackColor = Color.FromArgb(242, 246, 251);
        hss.FrameColor = Color.FromArgb(196, 217, 246);
        hss.ForeColor = Color.DarkBlue;
        hss.FrameWidth = 0.5f;

        hfs = new HeaderFormatStyle();
        hfs.Normal = hss;

        // The row check state is stored in Security.IsActive. The SelectionChanged handlers write
        // the same flag, so checked rows and selected rows stay in step, and
        // CheckedItems/CheckedObjects report selected rows.
        lv1.BooleanCheckStateGetter = delegate(object x)
        {
            return ((Security)x).IsActive;
        };
        lv1.BooleanCheckStatePutter = delegate(object x, bool newValue)
        {
            ((Security)x).IsActive = newValue;
            return newValue;
        };

        lv1Code.AspectGetter = delegate(object x) { return ((Security)x).Symbol; };
        lv1Name.AspectGetter = delegate(object x) { return ((Security)x).Name; };

        lv1.HeaderFormatStyle = hfs;

        lv2.BooleanCheckStateGetter = delegate(object x)
        {
            return ((Security)x).IsActive;
        };
        lv2.BooleanCheckStatePutter = delegate(object x, bool newValue)
        {
            ((Security)x).IsActive = newValue;
            return newValue;
        };

        lv2Code.AspectGetter = delegate(object x) { return ((Security)x).Symbol; };
        lv2Name.AspectGetter = delegate(object x) { return ((Security)x).Name; };

        lv2.HeaderFormatStyle = hfs;

        lastWindowState = this.WindowState;

        tbQuery.Visible = Alvolix.NduGlobals.ShowTeamDebugPanels;

        // Routes Api error output into the debug query box through TbQueryAppend.
        Api.WriteError = TbQueryAppend;
        // Starts the one-shot timer. Its tick builds the FilterPanel and runs the first query
        // after the form has had a chance to lay out.
        timerTv.Enabled = true;
        // Lets tv_SizeChanged act; resize events raised during construction are ignored before
        // this point.
        initialized = true;
    }

    /// <summary>
    /// Sizes each column to fit its content, but never narrower than its current width. Example: a
    /// column of 80 whose content needs 120 becomes 120; one of 150 whose content needs 120 stays
    /// 150.
    /// </summary>
    private void AutosizeColumns(MyVirtualObjectListview lvwl)
    {
        int w1;
        int w2;
        int w3;

        foreach (ColumnHeader ch in lvwl.Columns)
        {
            w1 = ch.Width;
            ch.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
            w2 = ch.Width;
            ch.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            w3 = ch.Width;
            if (w2 > w3) ch.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);

            if (w1 > w3) ch.Width = w1; else ch.Width = w3;
        }
    }

    /// <summary>
    /// Copies the saved mask into one text box. The mask goes in the code box when ColNr is 0 and
    /// the name box when ColNr is 1, in the lv1 pair when LvNr is 1 and the lv2 pair when LvNr is
    /// 2. The other box of the pair shows the "Search" placeholder.
    /// </summary>
    private void loadSearchState()
    {
        //Reset the search masks and then populate the correct one
        //pull the masks from the g.WatchList.SearchState object
        //the values for the tag propertie of the candidate lv is "1" and for the content th is "2"
        if (g.WatchList.SearchState == null) return;

        string code = "Search";
        string name = "Search";
        
        SearchState ss = g.WatchList.SearchState;

        switch(ss.ColNr)
        {
          case 0:
            code = ss.Mask;
            break;
          case 1:
            name = ss.Mask;
            break;
          default:
            break;
        }

        switch (ss.LvNr)
        {
          case 1:
              tbCodeSearch1.Text = code;
              tbNameSearch1.Text = name;
              break;
          case 2:
              tbCodeSearch2.Text = code;
              tbNameSearch2.Text = name;
              break;
          default:
              break;
        }
    }

    /// <summary>
    /// Stores at most one search mask in the watchlist, where "Search" is the empty placeholder.
    /// Static mode reads the lv1 boxes with LvNr 1, and dynamic mode reads the lv2 boxes with LvNr
    /// 2. When both boxes hold text, the name mask wins because it is assigned last. Example:
    /// static, code "AB", name "Search" gives SearchState(1, 0, "AB").
    /// </summary>
    private void saveSearchState()
    {
        g.WatchList.SearchState = null;

        string name = tbNameSearch2.Text; ;
        string code = tbCodeSearch2.Text;
        byte lvnr = 2;
        byte colnr;

        if (this.isStatic)
        {
            lvnr = 1;
            name = tbNameSearch1.Text;
            code = tbCodeSearch1.Text;
        }

        g.WatchList.SearchState = null;

        if (!code.Equals("Search"))
        {
            colnr = 0;
            g.WatchList.SearchState = new SearchState(lvnr, colnr, code);
        }
        if (!name.Equals("Search"))
        {
            colnr = 1;
            g.WatchList.SearchState = new SearchState(lvnr, colnr, name);
        }

        modified = true;
        checkBtnEnablement();
    }
    /// <summary>
    /// Feeds the tree from the flat NavTreeList. Roots are items with ParentID 0, and each
    /// expansion scans the whole list for items whose ParentID equals the node's NavID. A saved
    /// selection is re-expanded and scrolled into view; without one, the search state is cleared
    /// and every search box is reset to its placeholder.
    /// </summary>
    private void initNavTree()
    {
        tv.DoubleBuffered(true);
        tv.CheckBoxes = false;

        tv.CanExpandGetter = delegate(object x) { return ((NavTreeItem)x).HasChildren; };

        tv.ChildrenGetter = delegate(object x)
        {
            NavTreeItem nti;
            nti = (NavTreeItem)x;

            ArrayList al = new ArrayList();
            foreach (NavTreeItem nti2 in g.WatchList.NavTreeList.Values)
            {
                if (nti2.ParentID == nti.NavID) al.Add(nti2);
            }

            return al;
        };

        tv.TreeColumnRenderer.LinePen = new Pen(Color.Firebrick, 0.5f);

        ArrayList al2 = new ArrayList();
        foreach (NavTreeItem nti in g.WatchList.NavTreeList.Values)
        {
            if (nti.ParentID == 0) al2.Add(nti);
        }

        tv.Roots = al2;
        try
        {
            if (g.WatchList.NavidSelected > 0 && g.WatchList.NavTreeList.ContainsKey(g.WatchList.NavidSelected))
            {
                NavTreeItem nti = g.WatchList.NavTreeList[g.WatchList.NavidSelected];
                expandNodes(nti);
                tv.SelectedObject = nti;
                tv.EnsureModelVisible(nti);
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
    /// Recurses to the root first, so each ancestor is expanded before its child. A ParentID
    /// missing from NavTreeList throws, and initNavTree catches that.
    /// </summary>
    private void expandNodes(object model)
    {
        NavTreeItem nti;
        nti = model as NavTreeItem;
        if (nti.ParentID > 0)
        {
            expandNodes(g.WatchList.NavTreeList[nti.ParentID]);
        }
        tv.Expand(model);
    }

    /// <summary>
    /// Suspends drawing of the filter group while the tab changes. tc_SelectedIndexChanged resumes
    /// it after the filter panel has moved.
    /// </summary>
    private void tc_Deselecting(object sender, TabControlCancelEventArgs e)
    {
        if (e.TabPage == null) return;

        gbFilters.SuspendDrawing ();
    }

    private void tc_Selecting(object sender, TabControlCancelEventArgs e)
    {
        if (e.TabPage == null) return;

        filterPanel.AutoScrollPosition = new Point(0, 0);
        changingFilterPanelTab = true;
    }
    /// <summary>
    /// Set by tc_Selecting. It makes tc_SelectedIndexChanged act only on changes that went through
    /// Selecting. The handler is registered both in InitializeComponent and in init, so it runs
    /// twice per change, and the second call exits because the first cleared this flag.
    /// </summary>
    bool changingFilterPanelTab = false;

    private void tc_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (changingFilterPanelTab == false) return;
        if (tc.SelectedTab == null) return;

        // One FilterPanel instance is shared by all tabs and is re-parented into whichever tab is
        // selected.
        filterPanel.Parent = tc.SelectedTab;

        gbFilters.ResumeDrawing();

        if (filterPanel != null) filterPanel.Redraw();

        changingFilterPanelTab = false;
    }

    /// <summary>
    /// Rebuilds the filter tabs after the watchlist's filter groups change, then re-runs the query.
    /// Tabs marked ShowTab are re-added in PrintOrder. The given tab stays selected if it is still
    /// active; otherwise the first tab is used. With no active tabs, the tab strip and both lists
    /// are cleared. The candidate list is always repopulated at the end, and in static mode the
    /// contents list is refilled from the saved contents.
    /// </summary>
    public void RefreshFilterPanel(TabPage tp, bool resetDelisted)
    {
        g.WatchList.RefreshFilterGroupsAndLists(resetDelisted);

        // Removes search-highlight renderers first; timedFilter re-applies one at the end of
        // PopulateCandidateLv.
        lv1.GetColumn(0).Renderer = null;
        lv1.GetColumn(1).Renderer = null;

        lv2.GetColumn(0).Renderer = null;
        lv2.GetColumn(1).Renderer = null;

        filterPanel.SetTabPagesVisibityStatus(ref fpTabList);

        tc.SuspendLayout();

        if (fpTabList.ActiveTabs > 0)
        {
            List<FilterTabPage> fptpl = fpTabList.FindAll(delegate(FilterTabPage a) { return a.ShowTab; });
            fptpl.Sort(delegate(FilterTabPage a, FilterTabPage b) { return a.PrintOrder.CompareTo(b.PrintOrder); });

            tc.TabPages.Clear();

            foreach (FilterTabPage fptp in fptpl)
            {
                if (fptp.ShowTab)
                {
                    if (!tc.TabPages.ContainsKey(fptp.Name))
                    {
                        int idx;
                        for (idx = 0; idx < tc.TabPages.Count; idx++)
                        {
                            if ((int)tc.TabPages[idx].Tag >= (int)fptp.Tag)
                            {
                                break;
                            }
                        }
                        tc.TabPages.Add(fptp);
                    }
                }
                else
                {
                    if (tc.TabPages.ContainsKey(fptp.Name)) tc.TabPages.RemoveByKey(fptp.Name);
                }
            }
            //Try to keep the same tab selected
            if ((tp == null && tc.TabCount > 0) || !fpTabList.IsActive(tp)) tp = tc.TabPages[0];

            tc.ResumeLayout();

            filterPanel.Parent = tp;
            filterPanel.Text = tp.Text;

            tc.SelectedTab = tp;

            Stopwatch swf = Stopwatch.StartNew();
            filterPanel.RenderPanel ();  
            long tRfp = swf.ElapsedMilliseconds;
            swf.Restart ();
            TbQueryAppend(1, $"\r\nRender FilterPanel took {tRfp}ms\r\n");
            TbQueryAppend(1, $"Populate ListView(s) took {swf.ElapsedMilliseconds}ms\r\n");
        }
        else
        {
            tc.TabPages.Clear();
            ClearListViews();
            tc.ResumeLayout();
        }


     PopulateCandidateLv();
        if (isStatic) populateLv2();
        filterPanel.ResumeDrawing();
        tc.ResumeDrawing();
        lv1.ResumeDrawing();
    }

    /// <summary>
    /// Empties the candidate list and resets its caption. In dynamic mode it also empties lv2,
    /// which holds the query result. In static mode lv2 holds the user's saved contents and is left
    /// alone.
    /// </summary>
    public void ClearListViews()
    {
        if (watchlistJustLoaded == true)
        {
            watchlistJustLoaded = false;
            return;
        }

        lv1Code.HeaderCheckState = CheckState.Unchecked;
        lv2Code.HeaderCheckState = CheckState.Unchecked;

        if (vds1 != null)
        {
            vds1.Clear();
            lv1.RebuildColumns();
        }

        gbCandidates.Text = "Candidates";

        if (isStatic == false)
        {
            if (vds2 != null)
            {
                vds2.Clear();
                lv2.RebuildColumns();
            }

            gbContents.Text = "Contents";
        }
    }

    /// <summary>
    /// Debug output that appears only when team debug panels are enabled and id matches selectedID.
    /// </summary>
    public void TbQueryAppend(int id, string s)
    {
        if (Alvolix.NduGlobals.ShowTeamDebugPanels)
        {
            if (id == selectedID) tbQuery.AppendText(s);
        }
    }

    /// <summary>
    /// Depth-first search of a TreeNode subtree for the node whose Tag equals navid. Returns null
    /// when no node matches.
    /// </summary>
    private TreeNode fromID(int navid, TreeNode rootNode)
    {
        if (rootNode.Tag.Equals(navid)) return rootNode;
        foreach (TreeNode tn in rootNode.Nodes)
        {
            if (tn.Tag.Equals(navid)) return tn;
            TreeNode tn2 = fromID(navid, tn);
            if (tn2 != null) return tn2;
        }
        return null;
    }

    /// <summary>
    /// The large negative scroll moves the list back to its top before the new data source replaces
    /// the old one, so the view does not keep an offset from the previous result.
    /// </summary>
    private void populateLv1(ref SecurityList items)
    {
        Application.DoEvents();
    
        lv1.SelectedObject = null;
        lv1.LowLevelScroll(0, -10000000);

        vds1 = new VirtualListDataSource(this.lv1, items);
        modified = true;

        refreshLv1();
    }

    /// <summary>
    /// Binds vds1 and rebuilds lv1. The header checkbox and checked count reset to none, and the
    /// caption shows the row count.
    /// </summary>
    private void refreshLv1()
    {
        lv1Code.HeaderCheckState = CheckState.Unchecked;

        lv1.PreviousRowClicked = -1;

        lv1.VirtualListDataSource = vds1;
        lv1.BuildList();


        gbCandidates.Text = $"Candidates ({vds1.GetObjectCount()} securities)";
        lv1.CheckedCount = 0;
        checkBtnEnablement();
    }

    /// <summary>
    /// Reloads lv2 from the watchlist: the saved contents in static mode, the candidate query
    /// result in dynamic mode.
    /// </summary>
    private void populateLv2()
    {
        Application.DoEvents();

        lv2.SelectedObject = null;
        lv2.LowLevelScroll(0, -10000000);
        SecurityList sl;
        if (isStatic)
            g.WatchList.ReturnContentsList(out sl);
        else
            g.WatchList.ReturnCandidateList(out sl);
    
        vds2 = new VirtualListDataSource(this.lv2, sl);
        modified = true;

        refreshLv2();
    }

    /// <summary>
    /// Scrolls to the top only when the previous source had rows, then binds the given list.
    /// </summary>
    private void populateLv2(ref SecurityList items)
    {
        if (vds2 != null && vds2.GetObjectCount() > 0)
        {
            lv2.SelectedObject = null;
            lv2.LowLevelScroll(0, -10000000);
        }
        vds2 = new VirtualListDataSource(this.lv2, items);
        modified = true;

        refreshLv2();
    }
    
  /// <summary>
  /// Binds vds2 and rebuilds lv2. In dynamic mode every row counts as checked, because the whole
  /// result is the watchlist.
  /// </summary>
  private void refreshLv2()
  {
        lv2Code.HeaderCheckState = CheckState.Unchecked;

      lv2.PreviousRowClicked = -1;

    lv2.VirtualListDataSource = vds2;
    lv2.BuildList();
    
    gbContents.Text = $"Contents ({vds2.GetObjectCount()} securities)";

    if (isStatic == false)
    {
      lv2.CheckedCount = vds2.GetObjectCount();
    }
      lv2.Invalidate();
      checkBtnEnablement();
    }

    private void timedFilter(ref VirtualObjectListView lv)
    {
        int lvOn = Convert.ToInt32(lv.Tag);
    }

    /// <summary>
    /// Applies the saved search mask as a highlight renderer on the matching column; the rows
    /// themselves are filtered elsewhere. Example: LvNr 2, ColNr 1 reads tbNameSearch2 and
    /// highlights matches in lv2's name column. With no saved state, all four search boxes are
    /// reset to "Search".
    /// </summary>
    private void timedFilter()
    {
        SearchState ss;
        ss = g.WatchList.SearchState;
        if (ss == null)
        {
            tbCodeSearch1.Text = "Search";
            tbNameSearch1.Text = "Search";
            tbCodeSearch2.Text = "Search";
            tbNameSearch2.Text = "Search";
            return;
        }

        TextBox tb = null;
        string t;
        VirtualObjectListView lvuse;

        if ((ss.LvNr == 1) && (ss.ColNr == 0)) tb = tbCodeSearch1;
        if ((ss.LvNr == 1) && (ss.ColNr == 1)) tb = tbNameSearch1;
        if ((ss.LvNr == 2) && (ss.ColNr == 0)) tb = tbCodeSearch2;
        if ((ss.LvNr == 2) && (ss.ColNr == 1)) tb = tbNameSearch2;

        t = tb.Text;

        lvuse = lv1;
        if (ss.LvNr == 2) lvuse = lv2;

        TextMatchFilter filter = TextMatchFilter.Contains(lvuse, t);
        lvuse.GetColumn(0).Renderer = null;
        lvuse.GetColumn(1).Renderer = null;

        OLVColumn col = lvuse.GetColumn(ss.ColNr);
        
        if (!t.Equals("Search"))
        {

            HighlightTextRenderer r = new HighlightTextRenderer(filter);
            r.FramePen = new Pen(Color.RoyalBlue);
            r.FillBrush = new SolidBrush(Color.Violet);
            r.TextBrush = new SolidBrush(Color.White);
            
            col.Renderer = r;
        }
    }

    /// <summary>
    /// Entry point for re-running the candidate query, called by the FilterPanel delegate, the tab
    /// refresh and the search handlers. The mask is loaded into the text boxes first so the later
    /// highlight uses it. The generated SQL is logged, and the result goes to lv1 in static mode or
    /// lv2 in dynamic mode.
    /// </summary>
    public void PopulateCandidateLv()
    {
        
        loadSearchState();

        SecurityList sl;
        g.WatchList.ReturnCandidateList(out sl);

        string sqltext = $"\r\n{g.WatchList.SqlText}\r\n\r\n";
        TbQueryAppend(1, sqltext);
        if (isStatic)
        {
            populateLv1(ref sl);
        }
        else 
        {
            populateLv2();
        }
        timedFilter();
    }

    /// <summary>
    /// Toggles a rotated "Loading Candidate List" banner: shown when lv1 has no overlay text,
    /// removed otherwise.
    /// </summary>
    private void toggleLv1Overlay()
    {
        if (lv1.OverlayText == null || lv1.OverlayText.Text == null || lv1.OverlayText.Text == "")
        {
            TextOverlay textOverlay = new TextOverlay();
            textOverlay.Alignment = ContentAlignment.MiddleCenter;
            textOverlay.Font = new Font("Microsoft Sans Serif", 18, FontStyle.Regular);

            textOverlay.TextColor = Color.Blue;
            textOverlay.BorderColor = Color.Blue;
            textOverlay.BorderWidth = 2.0f;
            textOverlay.Rotation = -45;

            textOverlay.Text = "Loading Candidate List";

            lv1.OverlayText = textOverlay;
        }
        else
            lv1.OverlayText = null;
    }

    /// <summary>
    /// Same toggle for lv2, with a "Removing Securities" banner.
    /// </summary>
    private void toggleLv2Overlay()
    {
        if (lv2.OverlayText == null || lv2.OverlayText.Text == null || lv2.OverlayText.Text == "")
        {
            TextOverlay textOverlay = new TextOverlay();
            textOverlay.Alignment = ContentAlignment.MiddleCenter;
            textOverlay.Font = new Font("Microsoft Sans Serif", 18, FontStyle.Regular);

            textOverlay.TextColor = Color.Blue;
            textOverlay.BorderColor = Color.Blue;
            textOverlay.BorderWidth = 2.0f;
            textOverlay.Rotation = -45;

            textOverlay.Text = "Removing Securities";

            lv2.OverlayText = textOverlay;
        }
        else
            lv2.OverlayText = null;
    }
    /// <summary>
    /// Debounces tree selection: restarting timerTv2 means only the last selection within its
    /// interval is processed by timerTv2_Tick.
    /// </summary>
    private void tv_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
        Application.DoEvents();
        
        timerTv2.Enabled = false;
        timerTv2.Enabled = true;

        return;
   

    }

    /// <summary>
    /// Guards tv_SizeChanged until init() has finished.
    /// </summary>
    private bool initialized = false;

    /// <summary>
    /// Applies the tree selection once the debounce interval has passed. Re-selecting the current
    /// navid does nothing. Filter tabs are rebuilt with resetDelisted true only when the new node's
    /// delisted status differs from the old one. Moving to a node under a different root clears the
    /// search mask and resets every filter to its default check before the query re-runs.
    /// </summary>
    private void timerTv2_Tick(object sender, EventArgs e)
    {
        timerTv2.Enabled = false;
        processingNavtreeChange = true;
        tv.Refresh();

        Stopwatch sw = Stopwatch.StartNew();

        NavTreeItem nti;
        int rootParent;
        bool delistedSelected;
        bool delistedChosen;
        bool refreshTp;

        nti = null;
        if (tv.SelectedObject != null) nti = tv.SelectedObject as NavTreeItem;

        if (nti == null) return;
        if (nti.NavID == g.WatchList.NavidSelected)
        {
            processingNavtreeChange = false;
            return;
        }

        rootParent = g.WatchList.NavTreeList.RootParent(g.WatchList.NavidSelected);
        delistedSelected = g.WatchList.IsDelistedNavid(g.WatchList.NavidSelected);
        delistedChosen = g.WatchList.IsDelistedNavid(nti.NavID);
        refreshTp = true;

        // Example: going from a delisted node to a listed one gives differing flags, so refreshTp
        // stays true.
        if (delistedSelected == delistedChosen) refreshTp = false;

        g.WatchList.NavidSelected = nti.NavID;

        TbQueryAppend(1, $"\r\nNavid={nti.NavID}");

                //If we are selecting a new root node, we need to zero all the filters and the search mask
        if (g.WatchList.NavTreeList.RootParent(g.WatchList.NavidSelected) != rootParent)
        {
            g.WatchList.SearchState = null;
            foreach (NavTreeFilter ntf in g.WatchList.FilterList.Values)
            {
                ntf.Checked = ntf.DefaultCheck;
            }
        }
        lv1.LowLevelScroll(0, -10000000);

        RefreshFilterPanel(tc.SelectedTab , refreshTp);

        TbQueryAppend(1, $"tv_ItemSelectionChanged method took {sw.ElapsedMilliseconds}ms\r\n");
        TbQueryAppend(2, $"{nti.Description}\r\n");
        // In static mode the contents do not change when the navid changes, so only dynamic mode
        // marks the watchlist modified here.
        if (isStatic == false) modified = true;
        checkBtnEnablement();  
        ActiveControl = tv;
        processingNavtreeChange = false;
    }

    private void tv_Collapsed(object sender, TreeBranchCollapsedEventArgs e)
    {
        if (tv.SelectedObject == null) tv.SelectedObject = e.Model;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Copies the selected candidates (IsActive rows) into the contents source, creating it if
    /// needed. Both lists are then unchecked and rebuilt, and the watchlist's AssetIdList is
    /// recomputed from the whole contents list so a later save sees the additions.
    /// </summary>
    private void btnAdd_Click(object sender, EventArgs e)
    {
        HashSet<Security> hsItems;
        vds1.CheckedItems(out hsItems);
    
    if (vds2 == null)
    {
      vds2 = new VirtualListDataSource (this.lv2, hsItems);
    }
    else 
    {
      vds2.MyAddRange(hsItems);
    }

    lv2.VirtualListDataSource = vds2;
    
    lv2Code.HeaderCheckState = CheckState.Unchecked;
    
    vds2.ChangeCheckOnAllItems (false);
    lv2.BuildList();

    lv1Code.HeaderCheckState = CheckState.Unchecked;
    
    vds1.ChangeCheckOnAllItems (false);
    lv1.CheckedCount = 0;

    lv1.VirtualListDataSource = vds1;
    lv1.BuildList();
    
    vds2.GetAssetIdList(out g.WatchList.AssetIdList);
    gbContents.Text = $"Contents ({vds2.GetObjectCount()} securities)";

    modified = true;
    lv2.PreviousRowClicked = -1;
    clearLV1Selection();
    checkBtnEnablement();

    }

    /// <summary>
    /// Drops the checked rows from the contents and rebuilds AssetIdList from the remaining
    /// securities.
    /// </summary>
    private void btnRemove_Click(object sender, EventArgs e)
    {
        Application.DoEvents();
        int icount1 = vds2.GetObjectCount();
    
    vds2.RemoveObjects(lv2.CheckedObjects);
    HashSet<Security> items;
    vds2.AllItems(out items);
    
    HashSet<int> aidl = new HashSet<int>();
    foreach (Security s in items)
    {
      aidl.Add(s.AssetID);
    }
    g.WatchList.AssetIdList = aidl;
    
    lv2.BuildList();

    lv2Code.HeaderCheckState = CheckState.Unchecked;
    
    gbContents.Text = $"Contents ({vds2.GetObjectCount()} securities)";
    lv2.CheckedCount = lv2.CheckedObjects.Count;
    modified = true;
    lv2.PreviousRowClicked = -1;
    checkBtnEnablement();

        int icount2 = vds2.GetObjectCount();

        if (icount2 != icount1)
        {
            modified = true;
        }
    }
    
    /// <summary>
    /// Stores the value typed into the last-update box in Api.LastUpdate and in the user registry.
    /// The entry "-999" is replaced by uint.MaxValue. Non-numeric or negative text makes the
    /// conversion throw, and the catch only beeps.
    /// </summary>
    private void tbPcode_Leave(object sender, EventArgs e)
    {
        try
        {
            if (tbPlastUpdate.Text == "-999")
            {
                Api.LastUpdate = uint.MaxValue;
                tbPlastUpdate.Text = Convert.ToString(Api.LastUpdate);
            }
            else
            {
                Api.LastUpdate = Convert.ToUInt32(tbPlastUpdate.Text);
            }

            var userregistry = Registry.CurrentUser.CreateSubKey(@"software\ndu\alvolix");
            if (userregistry == null)
            {
                Console.Beep();
            }
            else
            {
                userregistry.SetValue("plastupdate", tbPlastUpdate.Text, RegistryValueKind.DWord);
            }
        }
        catch
        {
            Console.Beep();
        }
    }

    /// <summary>
    /// The save button stays disabled during the save, with DoEvents letting the status text paint.
    /// A new watchlist takes its name from the textbox. Asset ids are rebuilt from lv2's objects
    /// and the filter check states are stored before Save is called. Only a successful save clears
    /// modified and regenerates the constituent text files.
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
        btnSave.Enabled = false;
        tssl.Text = "Saving watchlist...";
        Application.DoEvents();

        if (g.WatchList.Name.Length == 0) g.WatchList.Name = tbWatchlistName.Text;
        WlName = tbWatchlistName.Text;

        HashSet<int> aidl = new HashSet<int>();
        foreach (Security s in lv2.Objects)
        {
          aidl.Add(s.AssetID);
        }
        g.WatchList.AssetIdList = aidl;

        g.WatchList.FilterCheckedStateSave();
        if (g.WatchList.Save())
        {
        modified = false;
        UpdateDynamicWatchlistConstituents.RefreshTextfiles("*");
    }
    btnSave.Enabled = true;
    tssl.Text = "";

    tv.Focus();
    }

    /// <summary>
    /// One-shot deferred build. It disables itself, creates the tab list and the FilterPanel wired
    /// to PopulateCandidateLv and RefreshFilterPanel, and runs the first full refresh. modified is
    /// cleared afterwards because the populate calls set it even though the user has changed
    /// nothing.
    /// </summary>
    private void timerTv_Tick(object sender, EventArgs e)
    {
        timerTv.Enabled = false;
        this.SuspendDrawing();

        fpTabList = new FilterTabPageList(g);
        filterPanel = new FilterPanel(g, new FilterPanel.PopulateHandler(PopulateCandidateLv), new FilterPanel.RefreshTabsHandler(RefreshFilterPanel), tc, gbFilters);
        

        tc.BackColor = Color.FromArgb(204, 222, 243);
        tc.ForeColor = Color.FromArgb(204, 222, 243);

        if (tc.TabCount > 0) { TabPage tp = tc.SelectedTab; }
    if (tc.TabCount > 0) tc.SelectedIndex = 0;
    if (tc.TabCount > 0) filterPanel.Parent = tc.SelectedTab;
    RefreshFilterPanel(null, false);
    modified = false;
    checkBtnEnablement();
    this.ResumeDrawing();
    }

    /// <summary>
    /// Edits the last-update value in a modal dialog, then persists it through the same path as
    /// leaving the textbox.
    /// </summary>
    private void btnSet_Click(object sender, EventArgs e)
    {
        FormPlastUpdate fplu = new FormPlastUpdate(tbPlastUpdate.Text);
        fplu.ShowDialog();
    tbPlastUpdate.Text = fplu.PlastUpdate;
    tbPcode_Leave(null, null);
    }

    /// <summary>
    /// Flags a typed name that matches an existing watchlist file, ignoring case, in red and shows
    /// the duplicate label. checkBtnEnablement treats a visible label as blocking Save.
    /// </summary>
    private void tbWatchlistName_TextChanged(object sender, EventArgs e)
    {
        bool inExisting = false;
        if (existingWatchlistNames != null)
        {
            foreach (string s in existingWatchlistNames)
            {
                if (s.ToLower() == tbWatchlistName.Text.ToLower())
                {
                    inExisting = true;
                    break;
                }
            }
        }

        if (inExisting)
        {
            tbWatchlistName.ForeColor = Color.Red;
            lblWlName.Show();
        }
        else
        {
            tbWatchlistName.ForeColor = watchlistNameColor;
            lblWlName.Hide();
        }
        checkBtnEnablement();
    }

    /// <summary>
    /// The tree is repainted only when the window state changes, for example on maximise or
    /// restore; any resize repaints the whole split container.
    /// </summary>
    private void FormWLMaker_Resize(object sender, EventArgs e)
    {
        if (WindowState != lastWindowState)
        {
            lastWindowState = WindowState;
            tv.Invalidate();
        }
        scMain.Invalidate(true);
    }

    private void btnDebug_Click(object sender, EventArgs e)
    {
    }

    private void lv_SizeChanged(object sender, EventArgs e)
    {
    }

    private void lv_FormatCell(object sender, FormatCellEventArgs e)
    {
    }

    private void FormWLMaker_Leave(object sender, EventArgs e)
    {
    }
      

    /// <summary>
    /// Only a user-initiated close with unsaved changes and a non-empty contents list asks for
    /// confirmation, and answering No cancels the close. Every close that goes ahead persists the
    /// splitter positions and size for the current mode, plus both lists' column widths.
    /// </summary>
    private void FormWLMaker_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (e.CloseReason == CloseReason.UserClosing )
        {
            if (modified && vds2 != null && vds2.GetObjectCount() > 0)
            {
                if (MessageBox.Show("Confirm close without saving", "Watchlist Modified", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }
        if (isStatic)
        {
            EllaRel.DataAccess.Properties.Settings.Default.StaticScMainPos = scMain.SplitterDistance;
            EllaRel.DataAccess.Properties.Settings.Default.StaticScLhsPos = scLHS.SplitterDistance;
            EllaRel.DataAccess.Properties.Settings.Default.StaticScRhsPos = scRHS.SplitterDistance;
            EllaRel.DataAccess.Properties.Settings.Default.StaticFwlSize = this.Size;
        }
        else
        {
            EllaRel.DataAccess.Properties.Settings.Default.DynamicScMainPos = scMain.SplitterDistance;
            EllaRel.DataAccess.Properties.Settings.Default.DynamicScLhsPos = scLHS.SplitterDistance;
            EllaRel.DataAccess.Properties.Settings.Default.DynamicScRhsPos = scRHS.SplitterDistance;
            EllaRel.DataAccess.Properties.Settings.Default.DynamicFwlSize = this.Size;
        }
        EllaRel.DataAccess.Properties.Settings.Default.LeftColumnOne = lv1.Columns[0].Width;
        EllaRel.DataAccess.Properties.Settings.Default.LeftColumnTwo = lv1.Columns[1].Width;
        EllaRel.DataAccess.Properties.Settings.Default.RightColumnOne = lv2.Columns[0].Width;
        EllaRel.DataAccess.Properties.Settings.Default.RightColumnTwo = lv2.Columns[1].Width;
        EllaRel.DataAccess.Properties.Settings.Default.Save();
    }

    /// <summary>
    /// Checking the header checks every row in the data source and selects each visible item;
    /// unchecking clears both. CheckedCount becomes the full row count or 0.
    /// </summary>
    private void lv1_HeaderCheckBoxChanging(object sender, HeaderCheckBoxChangingEventArgs e)
    {
        lv1.PreviousRowClicked = -1;

        vds1.ChangeCheckOnAllItems(e.NewCheckState == CheckState.Checked);

        for (int i = 0; i < lv1.Items.Count; i++)
        {
            lv1.Items[i].Selected = e.NewCheckState == CheckState.Checked;
        }

        lv1.Focus();
        lv1.RebuildColumns();
        lv1.Refresh();

        if (e.NewCheckState == CheckState.Checked)
        {
            lv1.CheckedCount = vds1.GetObjectCount();
        }
        if (e.NewCheckState == CheckState.Unchecked)
        {
            lv1.CheckedCount = 0;
        }

        checkBtnEnablement();
    }

    /// <summary>
    /// Same as the lv1 header handler, applied to the contents list.
    /// </summary>
    private void lv2_HeaderCheckBoxChanging(object sender, HeaderCheckBoxChangingEventArgs e)
    {
        lv2.PreviousRowClicked = -1;

        vds2.ChangeCheckOnAllItems(e.NewCheckState == CheckState.Checked);

        for (int i = 0; i < lv2.Items.Count; i++)
        {
            lv2.Items[i].Selected = e.NewCheckState == CheckState.Checked;
        }

        lv2.RebuildColumns();
        lv1.RebuildColumns();

        lv2.Focus();
        lv2.Refresh();

        if (e.NewCheckState == CheckState.Checked)
        {
            lv2.CheckedCount = vds2.GetObjectCount();
        }

        if (e.NewCheckState == CheckState.Unchecked)
        {
            lv2.CheckedCount = 0;
        }

        checkBtnEnablement();
    }

    /// <summary>
    /// Keeps the selected tree node in view after the tree is resized.
    /// </summary>
    private void tv_SizeChanged(object sender, EventArgs e)
    {
        if (initialized == false) return;
        if (tv.SelectedObject != null) tv.EnsureModelVisible(tv.SelectedObject);
        tv.Refresh();
    }

    private void scRHS_Panel1_Resize(object sender, EventArgs e)
    {
        if (filterPanel != null) filterPanel.Redraw();
    }

    private void lv_CellClick(object sender, CellClickEventArgs e)
    {
    }

    private void lv2_MouseDown(object sender, MouseEventArgs e)
    {
    }

    /// <summary>
    /// Only the ticker column shows a tooltip: the asset's business summary, fetched per hover. A
    /// summary starting with "n/a", in any case, becomes a fixed message. Otherwise a line break
    /// follows each ". ", and any remaining 100-character runs are wrapped at the next whitespace.
    /// </summary>
    private void lv_CellToolTipShowing(object sender, ToolTipShowingEventArgs e)
    {
        if (e.ColumnIndex > 0)
        {
            e.Text = null;
            return;
        }

        string s = Api.GetBusinessSummary((e.Item.RowObject as Security).AssetID);
        if (s.ToLower().StartsWith("n/a"))
        {
            e.Text = "No info for this security";
            return;
        }

        s = s.Replace(". ", ".\r\n");
        s = rgx.Replace(s, "$1\n");
        e.Text = s;
    }

    /// <summary>
    /// A right-click, on one specific machine only, reprocesses this watchlist's file.
    /// </summary>
    private void btnDebug_MouseUp(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right && System.Environment.MachineName == "DEVHOST")
        {
            UpdateDynamicWatchlistConstituents.ProcessWatchlist(g.WatchList.FullPathName);

            //Recreate all Watchlist Constituent files
            UpdateDynamicWatchlistConstituents.RefreshTextfiles("*");
        }

    }

    /// <summary>
    /// The first digit of the box's Tag is the list number; subtracting 48, the code of '0', gives
    /// it. Example: Tag "21" yields 2. Entering a placeholder box empties it and resets its sibling
    /// to "Search", because only one column mask is kept. A static contents box re-shows all
    /// contents; otherwise the cleared mask is saved and the candidate query re-runs.
    /// </summary>
    private void tbSearch_Enter(object sender, EventArgs e)
    {
        TextBox tb;
        tb = sender as TextBox;
        int lvNr;
        lvNr = Convert.ToInt32(((string)tb.Tag)[0]) - 48;

        if (tb.Text.Equals("Search"))
        {
            tb.Text = "";

            switch (tb.Name)
            {
                case "tbCodeSearch1":
                    tbNameSearch1.Text = "Search";
                    break;
                case "tbNameSearch1":
                    tbCodeSearch1.Text = "Search";
                    break;
                case "tbCodeSearch2":
                    tbNameSearch2.Text = "Search";
                    break;
                case "tbNameSearch2":
                    tbCodeSearch2.Text = "Search";
                    break;
                default:
                    break;
            }

            if (isStatic && lvNr == 2)
            {
                lv2.GetColumn(0).Renderer = null;
                lv2.GetColumn(1).Renderer = null;
                populateLv2();
            }
            else
            {
                saveSearchState();

                lv1.GetColumn(0).Renderer = null;
                lv1.GetColumn(1).Renderer = null;
                PopulateCandidateLv();
            }
        }
    }

    /// <summary>
    /// Runs on every key release. Tag digits give the list and column, for example "10" means list
    /// 1, column 0. Boxes above the candidate list re-run the database query with the new mask. The
    /// static contents boxes filter vds2 locally and highlight the matches.
    /// </summary>
    private void tbSearch_KeyUp(object sender, KeyEventArgs e)
    {
        TextBox tb;
        tb = sender as TextBox;
        string s = tb.Tag as string;
        int lvNr = Convert.ToInt32(s[0]) - 48;
        int colNr = Convert.ToInt32(s[1]) - 48;

        if ((isStatic && lvNr == 1) || (!isStatic && lvNr == 2))
        {
            saveSearchState();
            PopulateCandidateLv();
        }
        else
        {
            if (isStatic && lvNr == 2)
            {
                vds2.ApplyMyFilters(colNr, tb.Text);
                TextMatchFilter filter = TextMatchFilter.Contains(lv2, tb.Text);
                lv2.GetColumn(0).Renderer = null;
                lv2.GetColumn(1).Renderer = null;
                lv2.GetColumn(colNr).Renderer = new HighlightTextRenderer(filter);
                refreshLv2();  
            }
        }
    }

    private void lv_HeaderToolTipShowing(object sender, ToolTipShowingEventArgs e)
    {
        if (e.ColumnIndex != 0) return;
        e.AutoPopDelay = 3 * 1000;
        e.Text = "Tick the checkbox to select/deselect all items in the list";
    }

    private void btnExitEithoutSaving_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Mirrors row selection into Security.IsActive, the check state. Each header checkbox shows
    /// Checked only when every row of its list is selected, so an empty list (0 of 0) also shows
    /// Checked.
    /// </summary>
    private void lv1_SelectionChanged(object sender, EventArgs e)
    {
        if (clearingLV1) return;

        MyVirtualObjectListview lv;
        lv = sender as MyVirtualObjectListview;
        for (int i = 0; i < lv.Items.Count; i++)
        {
            Security s = lv.GetItem(i).RowObject as Security;

            if (s != null)
            {
                if (lv.Items[i].Selected)
                    s.IsActive = true;
                else
                    s.IsActive = false;
            }
        }

        lv1Code.HeaderCheckState = lv1.SelectedObjects.Count < lv1.GetItemCount() ? CheckState.Unchecked : CheckState.Checked;
        lv2Code.HeaderCheckState = lv2.SelectedObjects.Count < lv2.GetItemCount() ? CheckState.Unchecked : CheckState.Checked;

        lv1.HeaderControl.Invalidate();

        checkBtnEnablement();
    }

    /// <summary>
    /// Same selection-to-IsActive mirroring for the contents list.
    /// </summary>
    private void lv2_SelectionChanged(object sender, EventArgs e)
    {
        if (clearingLV2) return;

        MyVirtualObjectListview lv;
        lv = sender as MyVirtualObjectListview;
        for (int i = 0; i < lv.Items.Count; i++)
        {
            Security s = lv.GetItem(i).RowObject as Security;
        
            if (s != null)
            {
                if (lv.Items[i].Selected)
                    s.IsActive = true;
                else
                    s.IsActive = false;
            }
        }

        lv1Code.HeaderCheckState = lv1.SelectedObjects.Count < lv1.GetItemCount() ? CheckState.Unchecked : CheckState.Checked;
        lv2Code.HeaderCheckState = lv2.SelectedObjects.Count < lv2.GetItemCount() ? CheckState.Unchecked : CheckState.Checked;

        lv2.HeaderControl.Invalidate();

        checkBtnEnablement();
    }

    /// <summary>
    /// Focusing one list clears the other's selection, so that the Add and Remove enablement
    /// reflects only the list in use.
    /// </summary>
    private void lv2_Enter(object sender, EventArgs e)
    {
        clearLV1Selection();
    }

    private void clearLV1Selection()
    {
        clearingLV1 = true;
        setListViewObjectEnabledState(lv1, false);
        clearingLV1 = false;
    }

    /// <summary>
    /// Deselects every item and clears IsActive, regardless of state. Callers set the matching
    /// clearing flag first so the SelectionChanged handler does not re-run for each row.
    /// </summary>
    private void setListViewObjectEnabledState(MyVirtualObjectListview lvToSet, bool state)
    {
        Security s;

        for (int i = 0; i < lvToSet.Items.Count; i++)
        {
            s = lvToSet.GetItem(i).RowObject as Security;
            lvToSet.Items[i].Selected = false;
            if (s != null) s.IsActive = false;
        }
    }

    private void lv1_Enter(object sender, EventArgs e)
    {
        clearLV2Selection();
    }

    private void clearLV2Selection()
    {
        clearingLV2 = true;
        setListViewObjectEnabledState(lv2, false);
        clearingLV2 = false;
    }

    /// <summary>
    /// In dynamic mode lv2 is display-only, and any row that becomes selected is deselected again
    /// at once.
    /// </summary>
    private void lv2_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
        if (!isStatic)
        {
            if (e.IsSelected) e.Item.Selected = false;
        }
    }

    /// <summary>
    /// Briefly sets TopMost so that the form comes to the front, then clears it so other windows
    /// can cover it again.
    /// </summary>
    private void FormWLMaker_Shown(object sender, EventArgs e)
    {
    //Bring up this form in the absence of pressing a button on the toolbar
    TopMost = true;
    Focus();
    BringToFront();
    Application.DoEvents();
    TopMost = false;
    }

    /// <summary>
    /// Save needs: a name when the watchlist is new, at least one contents row, no duplicate-name
    /// label, and unsaved changes. Add needs a selected candidate and Remove a selected contents
    /// row. The search boxes start disabled in the designer and are enabled here on every call.
    /// </summary>
    private void checkBtnEnablement()
    {
        bool newWlValid = true;
        bool btnAddEnabled = true;
        bool btnRemEnabled = true;

        if (isNew)
        {
            if (tbWatchlistName.Text.Length == 0)
                newWlValid = false;
        }

        if (lv1.SelectedObjects.Count == 0) btnAddEnabled = false;
        if (lv2.SelectedObjects.Count == 0) btnRemEnabled = false;

        if (vds2 == null || vds2.GetObjectCount() == 0) newWlValid = false;

        if (lblWlName.Visible) newWlValid = false;

        if (!modified) newWlValid = false;

        btnSave.Enabled = newWlValid;
        btnAdd.Enabled = btnAddEnabled;
        btnRemove.Enabled = btnRemEnabled;

        bool canSearch = true;

        tbCodeSearch1.Enabled = canSearch;
        tbNameSearch1.Enabled = canSearch;

        canSearch = true;

        tbCodeSearch2.Enabled = canSearch;
        tbNameSearch2.Enabled = canSearch;
    }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The search boxes' Tag strings ("10", "11", "20", "21") hold list and
        /// column digits that tbSearch_Enter and tbSearch_KeyUp parse. The list Tags "1" and "2"
        /// give the list numbers. timerTv (500 ms) and timerTv2 (300 ms) set the initial build
        /// delay and the tree-selection debounce.
        /// </summary>
        private void InitializeComponent()
        {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWLMaker));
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
      this.lv2 = new EllaRel.WatchListLibrary.MyVirtualObjectListview();
      this.lv2Code = new BrightIdeasSoftware.OLVColumn();
      this.lv2Name = new BrightIdeasSoftware.OLVColumn();
      this.btnDebug = new System.Windows.Forms.Button();
      this.btnRemove = new System.Windows.Forms.Button();
      this.btnAdd = new System.Windows.Forms.Button();
      this.gbDebug = new System.Windows.Forms.GroupBox();
      this.gbPcode = new System.Windows.Forms.GroupBox();
      this.btnSet = new System.Windows.Forms.Button();
      this.tbPlastUpdate = new System.Windows.Forms.TextBox();
      this.tbQuery = new System.Windows.Forms.TextBox();
      this.ttFilterPanel = new System.Windows.Forms.ToolTip(this.components);
      this.ss = new System.Windows.Forms.StatusStrip();
      this.tssl = new System.Windows.Forms.ToolStripStatusLabel();
      this.tspb = new System.Windows.Forms.ToolStripProgressBar();
      this.btnSave = new System.Windows.Forms.Button();
      this.timerTv = new System.Windows.Forms.Timer(this.components);
      this.gbCandidates = new System.Windows.Forms.GroupBox();
      this.lv1 = new EllaRel.WatchListLibrary.MyVirtualObjectListview();
      this.lv1Code = new BrightIdeasSoftware.OLVColumn();
      this.lv1Name = new BrightIdeasSoftware.OLVColumn();
      this.tbNameSearch1 = new System.Windows.Forms.TextBox();
      this.tbCodeSearch1 = new System.Windows.Forms.TextBox();
      this.tv = new BrightIdeasSoftware.TreeListView();
      this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
      this.lblWlName = new System.Windows.Forms.Label();
      this.tbWatchlistName = new System.Windows.Forms.TextBox();
      this.scLHS = new System.Windows.Forms.SplitContainer();
      this.panelTopLeft = new System.Windows.Forms.Panel();
      this.scMain = new System.Windows.Forms.SplitContainer();
      this.scRHS = new System.Windows.Forms.SplitContainer();
      this.panelTopRight = new System.Windows.Forms.Panel();
      this.panelBottomRight = new System.Windows.Forms.Panel();
      this.pnlSave = new System.Windows.Forms.Panel();
      this.gbFileName = new System.Windows.Forms.Label();
      this.btnExitEithoutSaving = new System.Windows.Forms.Button();
      this.timerTv2 = new System.Windows.Forms.Timer(this.components);
      this.timerLv1 = new System.Windows.Forms.Timer(this.components);
      this.gbFilters.SuspendLayout();
      this.cmsTv.SuspendLayout();
      this.gbContents.SuspendLayout();
      this.panelContentListOnly.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lv2)).BeginInit();
      this.gbDebug.SuspendLayout();
      this.gbPcode.SuspendLayout();
      this.ss.SuspendLayout();
      this.gbCandidates.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lv1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tv)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.scLHS)).BeginInit();
      this.scLHS.Panel1.SuspendLayout();
      this.scLHS.Panel2.SuspendLayout();
      this.scLHS.SuspendLayout();
      this.panelTopLeft.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
      this.scMain.Panel1.SuspendLayout();
      this.scMain.Panel2.SuspendLayout();
      this.scMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.scRHS)).BeginInit();
      this.scRHS.Panel1.SuspendLayout();
      this.scRHS.Panel2.SuspendLayout();
      this.scRHS.SuspendLayout();
      this.panelTopRight.SuspendLayout();
      this.panelBottomRight.SuspendLayout();
      this.pnlSave.SuspendLayout();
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
      this.gbFilters.Size = new System.Drawing.Size(670, 201);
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
      this.tc.Size = new System.Drawing.Size(664, 182);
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
      this.gbContents.Controls.Add(this.btnDebug);
      this.gbContents.Controls.Add(this.btnRemove);
      this.gbContents.Controls.Add(this.btnAdd);
      this.gbContents.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbContents.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.gbContents.Location = new System.Drawing.Point(0, 0);
      this.gbContents.Name = "gbContents";
      this.gbContents.Size = new System.Drawing.Size(670, 392);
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
      this.panelContentListOnly.Controls.Add(this.lv2);
      this.panelContentListOnly.Location = new System.Drawing.Point(81, 17);
      this.panelContentListOnly.Name = "panelContentListOnly";
      this.panelContentListOnly.Size = new System.Drawing.Size(584, 374);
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
      this.tbNameSearch2.Size = new System.Drawing.Size(474, 20);
      this.tbNameSearch2.TabIndex = 6;
      this.tbNameSearch2.Tag = "21";
      this.tbNameSearch2.Text = "Search";
      this.tbNameSearch2.Enter += new System.EventHandler(this.tbSearch_Enter);
      this.tbNameSearch2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbSearch_KeyUp);
      // 
      // lv2
      // 
      this.lv2.AllColumns.Add(this.lv2Code);
      this.lv2.AllColumns.Add(this.lv2Name);
      this.lv2.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
      this.lv2.Alignment = System.Windows.Forms.ListViewAlignment.Left;
      this.lv2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lv2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lv2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lv2Code,
            this.lv2Name});
      this.lv2.CopySelectionOnControlC = false;
      this.lv2.CopySelectionOnControlCUsesDragSource = false;
      this.lv2.Cursor = System.Windows.Forms.Cursors.Default;
      this.lv2.FullRowSelect = true;
      this.lv2.Location = new System.Drawing.Point(3, 27);
      this.lv2.Name = "lv2";
      this.lv2.SelectAllOnControlA = false;
      this.lv2.SelectColumnsMenuStaysOpen = false;
      this.lv2.SelectColumnsOnRightClick = false;
      this.lv2.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.None;
      this.lv2.ShowGroups = false;
      this.lv2.ShowImagesOnSubItems = true;
      this.lv2.ShowItemToolTips = true;
      this.lv2.Size = new System.Drawing.Size(580, 344);
      this.lv2.TabIndex = 8;
      this.lv2.Tag = "2";
      this.lv2.UseAlternatingBackColors = true;
      this.lv2.UseCellFormatEvents = true;

      this.lv2.UseCompatibleStateImageBehavior = false;
      this.lv2.UseFilterIndicator = true;
      this.lv2.UseFiltering = true;
      this.lv2.View = System.Windows.Forms.View.Details;
      this.lv2.VirtualMode = true;
      this.lv2.CellClick += new System.EventHandler<BrightIdeasSoftware.CellClickEventArgs>(this.lv_CellClick);
      this.lv2.CellToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.lv_CellToolTipShowing);
      this.lv2.FormatCell += new System.EventHandler<BrightIdeasSoftware.FormatCellEventArgs>(this.lv_FormatCell);
      this.lv2.HeaderCheckBoxChanging += new System.EventHandler<BrightIdeasSoftware.HeaderCheckBoxChangingEventArgs>(this.lv2_HeaderCheckBoxChanging);
      this.lv2.HeaderToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.lv_HeaderToolTipShowing);
      this.lv2.SelectionChanged += new System.EventHandler(this.lv2_SelectionChanged);
      this.lv2.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lv2_ItemSelectionChanged);
      this.lv2.SizeChanged += new System.EventHandler(this.lv_SizeChanged);
      this.lv2.Enter += new System.EventHandler(this.lv2_Enter);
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
      // btnDebug
      // 
      this.btnDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnDebug.BackColor = System.Drawing.SystemColors.Info;
      this.btnDebug.Location = new System.Drawing.Point(6, 305);
      this.btnDebug.Name = "btnDebug";
      this.btnDebug.Size = new System.Drawing.Size(75, 66);
      this.btnDebug.TabIndex = 25;
      this.btnDebug.Text = "Show Debug Panel";
      this.btnDebug.UseVisualStyleBackColor = false;
      this.btnDebug.Visible = false;
      this.btnDebug.Click += new System.EventHandler(this.btnDebug_Click);
      this.btnDebug.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDebug_MouseUp);
      // 
      // btnRemove
      // 
      this.btnRemove.AutoSize = true;
      this.btnRemove.Enabled = false;
      this.btnRemove.Location = new System.Drawing.Point(6, 41);
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Size = new System.Drawing.Size(69, 23);
      this.btnRemove.TabIndex = 14;
      this.btnRemove.Text = "<- Remove";
      this.btnRemove.UseVisualStyleBackColor = true;
      this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
      // 
      // btnAdd
      // 
      this.btnAdd.AutoSize = true;
      this.btnAdd.Enabled = false;
      this.btnAdd.Location = new System.Drawing.Point(6, 17);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new System.Drawing.Size(69, 23);
      this.btnAdd.TabIndex = 13;
      this.btnAdd.Text = "Add ->";
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // 
      // gbDebug
      // 
      this.gbDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.gbDebug.Controls.Add(this.gbPcode);
      this.gbDebug.Controls.Add(this.tbQuery);
      this.gbDebug.Location = new System.Drawing.Point(670, 595);
      this.gbDebug.Name = "gbDebug";
      this.gbDebug.Size = new System.Drawing.Size(374, 134);
      this.gbDebug.TabIndex = 24;
      this.gbDebug.TabStop = false;
      this.gbDebug.Text = "Team Debug Panel";
      this.gbDebug.Visible = false;
      // 
      // gbPcode
      // 
      this.gbPcode.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.gbPcode.Controls.Add(this.btnSet);
      this.gbPcode.Controls.Add(this.tbPlastUpdate);
      this.gbPcode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.gbPcode.Location = new System.Drawing.Point(24, 17);
      this.gbPcode.Name = "gbPcode";
      this.gbPcode.Size = new System.Drawing.Size(77, 93);
      this.gbPcode.TabIndex = 1;
      this.gbPcode.TabStop = false;
      this.gbPcode.Text = "pCode";
      // 
      // btnSet
      // 
      this.btnSet.Location = new System.Drawing.Point(6, 56);
      this.btnSet.Name = "btnSet";
      this.btnSet.Size = new System.Drawing.Size(61, 23);
      this.btnSet.TabIndex = 18;
      this.btnSet.Text = "Set";
      this.btnSet.UseVisualStyleBackColor = true;
      this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
      // 
      // tbPlastUpdate
      // 
      this.tbPlastUpdate.Location = new System.Drawing.Point(6, 29);
      this.tbPlastUpdate.Name = "tbPlastUpdate";
      this.tbPlastUpdate.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.tbPlastUpdate.Size = new System.Drawing.Size(61, 21);
      this.tbPlastUpdate.TabIndex = 17;
      this.tbPlastUpdate.Leave += new System.EventHandler(this.tbPcode_Leave);
      // 
      // tbQuery
      // 
      this.tbQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbQuery.Location = new System.Drawing.Point(117, 17);
      this.tbQuery.Multiline = true;
      this.tbQuery.Name = "tbQuery";
      this.tbQuery.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.tbQuery.Size = new System.Drawing.Size(238, 107);
      this.tbQuery.TabIndex = 16;
      this.tbQuery.Visible = false;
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
      // btnSave
      // 
      this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnSave.AutoSize = true;
      this.btnSave.Enabled = false;
      this.btnSave.Location = new System.Drawing.Point(316, 13);
      this.btnSave.Name = "btnSave";
      this.btnSave.Size = new System.Drawing.Size(71, 23);
      this.btnSave.TabIndex = 19;
      this.btnSave.Text = "Save";
      this.btnSave.UseVisualStyleBackColor = true;
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // timerTv
      // 
      this.timerTv.Interval = 500;
      this.timerTv.Tick += new System.EventHandler(this.timerTv_Tick);
      // 
      // gbCandidates
      // 
      this.gbCandidates.Controls.Add(this.lv1);
      this.gbCandidates.Controls.Add(this.tbNameSearch1);
      this.gbCandidates.Controls.Add(this.tbCodeSearch1);
      this.gbCandidates.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbCandidates.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.gbCandidates.Location = new System.Drawing.Point(0, 0);
      this.gbCandidates.Name = "gbCandidates";
      this.gbCandidates.Size = new System.Drawing.Size(451, 393);
      this.gbCandidates.TabIndex = 10;
      this.gbCandidates.TabStop = false;
      this.gbCandidates.Text = "Candidates";
      this.gbCandidates.UseCompatibleTextRendering = true;

      // 
      // lv1
      // 
      this.lv1.AllColumns.Add(this.lv1Code);
      this.lv1.AllColumns.Add(this.lv1Name);
      this.lv1.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
      this.lv1.Alignment = System.Windows.Forms.ListViewAlignment.Left;
      this.lv1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lv1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lv1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lv1Code,
            this.lv1Name});
      this.lv1.CopySelectionOnControlC = false;
      this.lv1.CopySelectionOnControlCUsesDragSource = false;
      this.lv1.FullRowSelect = true;
      this.lv1.Location = new System.Drawing.Point(8, 43);
      this.lv1.Name = "lv1";
      this.lv1.OverlayText.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
      this.lv1.OverlayText.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
      this.lv1.OverlayText.BorderWidth = 1F;
      this.lv1.OverlayText.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lv1.OverlayText.Text = "";
      this.lv1.OverlayText.TextColor = System.Drawing.Color.SteelBlue;
      this.lv1.SelectColumnsMenuStaysOpen = false;
      this.lv1.SelectColumnsOnRightClick = false;
      this.lv1.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.None;
      this.lv1.ShowGroups = false;
      this.lv1.ShowImagesOnSubItems = true;
      this.lv1.ShowItemToolTips = true;
      this.lv1.Size = new System.Drawing.Size(437, 347);
      this.lv1.TabIndex = 9;
      this.lv1.Tag = "1";
      this.lv1.UseAlternatingBackColors = true;
      this.lv1.UseCellFormatEvents = true;
      this.lv1.UseCompatibleStateImageBehavior = false;
      this.lv1.UseFilterIndicator = true;
      this.lv1.UseFiltering = true;
      this.lv1.View = System.Windows.Forms.View.Details;
      this.lv1.VirtualMode = true;

      this.lv1.CellClick += new System.EventHandler<BrightIdeasSoftware.CellClickEventArgs>(this.lv_CellClick);
      this.lv1.CellToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.lv_CellToolTipShowing);
      this.lv1.FormatCell += new System.EventHandler<BrightIdeasSoftware.FormatCellEventArgs>(this.lv_FormatCell);
      this.lv1.HeaderCheckBoxChanging += new System.EventHandler<BrightIdeasSoftware.HeaderCheckBoxChangingEventArgs>(this.lv1_HeaderCheckBoxChanging);
      this.lv1.HeaderToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.lv_HeaderToolTipShowing);
      this.lv1.SelectionChanged += new System.EventHandler(this.lv1_SelectionChanged);
      this.lv1.SizeChanged += new System.EventHandler(this.lv_SizeChanged);
      this.lv1.Enter += new System.EventHandler(this.lv1_Enter);
      // 
      // lv1Code
      // 
      this.lv1Code.AspectName = "Code";
      this.lv1Code.HeaderCheckBox = true;
      this.lv1Code.HeaderCheckBoxUpdatesRowCheckBoxes = false;
      this.lv1Code.Text = "Ticker";
      this.lv1Code.Width = 80;
      // 
      // lv1Name
      // 
      this.lv1Name.AspectName = "Name";
      this.lv1Name.HeaderCheckBoxUpdatesRowCheckBoxes = false;
      this.lv1Name.Text = "Security Name";
      this.lv1Name.Width = 314;
      // 
      // tbNameSearch1
      // 
      this.tbNameSearch1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbNameSearch1.Enabled = false;
      this.tbNameSearch1.Location = new System.Drawing.Point(109, 20);
      this.tbNameSearch1.Name = "tbNameSearch1";
      this.tbNameSearch1.Size = new System.Drawing.Size(336, 20);
      this.tbNameSearch1.TabIndex = 6;
      this.tbNameSearch1.Tag = "11";
      this.tbNameSearch1.Text = "Search";
      this.tbNameSearch1.Enter += new System.EventHandler(this.tbSearch_Enter);
      this.tbNameSearch1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbSearch_KeyUp);
      // 
      // tbCodeSearch1
      // 
      this.tbCodeSearch1.Enabled = false;
      this.tbCodeSearch1.Location = new System.Drawing.Point(9, 20);
      this.tbCodeSearch1.Name = "tbCodeSearch1";
      this.tbCodeSearch1.Size = new System.Drawing.Size(88, 20);
      this.tbCodeSearch1.TabIndex = 5;
      this.tbCodeSearch1.Tag = "10";
      this.tbCodeSearch1.Text = "Search";
      this.tbCodeSearch1.Enter += new System.EventHandler(this.tbSearch_Enter);
      this.tbCodeSearch1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbSearch_KeyUp);
      // 
      // tv
      // 
      this.tv.AllColumns.Add(this.olvColumn1);
      this.tv.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
      this.tv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.tv.CheckBoxes = true;
      this.tv.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1});
      this.tv.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tv.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.tv.HierarchicalCheckboxes = true;
      this.tv.HideSelection = false;
      this.tv.LabelWrap = false;
      this.tv.Location = new System.Drawing.Point(0, 0);
      this.tv.MultiSelect = false;
      this.tv.Name = "tv";
      this.tv.OwnerDraw = true;
      this.tv.ShowGroups = false;
      this.tv.ShowImagesOnSubItems = true;
      this.tv.Size = new System.Drawing.Size(451, 200);
      this.tv.TabIndex = 22;
      this.tv.UnfocusedHighlightBackgroundColor = System.Drawing.SystemColors.Highlight;
      this.tv.UnfocusedHighlightForegroundColor = System.Drawing.Color.White;
      this.tv.UseAlternatingBackColors = true;
      this.tv.UseCompatibleStateImageBehavior = false;
      this.tv.View = System.Windows.Forms.View.Details;
      this.tv.VirtualMode = true;
      this.tv.Collapsed += new System.EventHandler<BrightIdeasSoftware.TreeBranchCollapsedEventArgs>(this.tv_Collapsed);
      this.tv.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.tv_ItemSelectionChanged);
      this.tv.SizeChanged += new System.EventHandler(this.tv_SizeChanged);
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
      // lblWlName
      // 
      this.lblWlName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblWlName.AutoSize = true;
      this.lblWlName.ForeColor = System.Drawing.Color.Red;
      this.lblWlName.Location = new System.Drawing.Point(117, 39);
      this.lblWlName.Name = "lblWlName";
      this.lblWlName.Size = new System.Drawing.Size(130, 13);
      this.lblWlName.TabIndex = 24;
      this.lblWlName.Text = "Duplicate Watchlist Name";
      this.lblWlName.Visible = false;
      // 
      // tbWatchlistName
      // 
      this.tbWatchlistName.Location = new System.Drawing.Point(109, 15);
      this.tbWatchlistName.Name = "tbWatchlistName";
      this.tbWatchlistName.Size = new System.Drawing.Size(196, 20);
      this.tbWatchlistName.TabIndex = 0;
      this.tbWatchlistName.TextChanged += new System.EventHandler(this.tbWatchlistName_TextChanged);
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
      this.scLHS.Panel2.Controls.Add(this.gbCandidates);
      this.scLHS.Panel2MinSize = 100;
      this.scLHS.Size = new System.Drawing.Size(451, 599);
      this.scLHS.SplitterDistance = 200;
      this.scLHS.SplitterWidth = 6;
      this.scLHS.TabIndex = 26;
      // 
      // panelTopLeft
      // 
      this.panelTopLeft.Controls.Add(this.tv);
      this.panelTopLeft.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelTopLeft.Location = new System.Drawing.Point(0, 0);
      this.panelTopLeft.Name = "panelTopLeft";
      this.panelTopLeft.Size = new System.Drawing.Size(451, 200);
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
      this.scMain.Panel1MinSize = 210;
      // 
      // scMain.Panel2
      // 
      this.scMain.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
      this.scMain.Panel2.Controls.Add(this.scRHS);
      this.scMain.Panel2MinSize = 210;
      this.scMain.Size = new System.Drawing.Size(1127, 599);
      this.scMain.SplitterDistance = 451;
      this.scMain.SplitterWidth = 6;
      this.scMain.TabIndex = 27;
      // 
      // scRHS
      // 
      this.scRHS.BackColor = System.Drawing.SystemColors.ControlLight;
      this.scRHS.Dock = System.Windows.Forms.DockStyle.Fill;
      this.scRHS.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.scRHS.Location = new System.Drawing.Point(0, 0);
      this.scRHS.Name = "scRHS";
      this.scRHS.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // scRHS.Panel1
      // 
      this.scRHS.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
      this.scRHS.Panel1.Controls.Add(this.panelTopRight);
      this.scRHS.Panel1.Resize += new System.EventHandler(this.scRHS_Panel1_Resize);
      this.scRHS.Panel1MinSize = 100;
      // 
      // scRHS.Panel2
      // 
      this.scRHS.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
      this.scRHS.Panel2.Controls.Add(this.panelBottomRight);
      this.scRHS.Panel2MinSize = 100;
      this.scRHS.Size = new System.Drawing.Size(670, 599);
      this.scRHS.SplitterDistance = 201;
      this.scRHS.SplitterWidth = 6;
      this.scRHS.TabIndex = 0;
      // 
      // panelTopRight
      // 
      this.panelTopRight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.panelTopRight.Controls.Add(this.gbFilters);
      this.panelTopRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelTopRight.Location = new System.Drawing.Point(0, 0);
      this.panelTopRight.Name = "panelTopRight";
      this.panelTopRight.Size = new System.Drawing.Size(670, 201);
      this.panelTopRight.TabIndex = 1;
      // 
      // panelBottomRight
      // 
      this.panelBottomRight.Controls.Add(this.gbContents);
      this.panelBottomRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelBottomRight.Location = new System.Drawing.Point(0, 0);
      this.panelBottomRight.Name = "panelBottomRight";
      this.panelBottomRight.Size = new System.Drawing.Size(670, 392);
      this.panelBottomRight.TabIndex = 13;
      // 
      // pnlSave
      // 
      this.pnlSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.pnlSave.Controls.Add(this.gbFileName);
      this.pnlSave.Controls.Add(this.btnExitEithoutSaving);
      this.pnlSave.Controls.Add(this.lblWlName);
      this.pnlSave.Controls.Add(this.tbWatchlistName);
      this.pnlSave.Controls.Add(this.btnSave);
      this.pnlSave.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlSave.Location = new System.Drawing.Point(0, 599);
      this.pnlSave.Name = "pnlSave";
      this.pnlSave.Size = new System.Drawing.Size(1127, 60);
      this.pnlSave.TabIndex = 26;
      // 
      // gbFileName
      // 
      this.gbFileName.AutoSize = true;
      this.gbFileName.Location = new System.Drawing.Point(12, 18);
      this.gbFileName.Name = "gbFileName";
      this.gbFileName.Size = new System.Drawing.Size(82, 13);
      this.gbFileName.TabIndex = 26;
      this.gbFileName.Text = "Watchlist Name";
      // 
      // btnExitEithoutSaving
      // 
      this.btnExitEithoutSaving.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnExitEithoutSaving.AutoSize = true;
      this.btnExitEithoutSaving.Location = new System.Drawing.Point(393, 13);
      this.btnExitEithoutSaving.Name = "btnExitEithoutSaving";
      this.btnExitEithoutSaving.Size = new System.Drawing.Size(71, 23);
      this.btnExitEithoutSaving.TabIndex = 25;
      this.btnExitEithoutSaving.Text = "Exit";
      this.btnExitEithoutSaving.UseVisualStyleBackColor = true;
      this.btnExitEithoutSaving.Click += new System.EventHandler(this.btnExitEithoutSaving_Click);
      // 
      // timerTv2
      // 
      this.timerTv2.Interval = 300;
      this.timerTv2.Tick += new System.EventHandler(this.timerTv2_Tick);
      // 
      // FormWLMaker
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
      this.ClientSize = new System.Drawing.Size(1127, 659);
      this.Controls.Add(this.gbDebug);
      this.Controls.Add(this.scMain);
      this.Controls.Add(this.ss);
      this.Controls.Add(this.pnlSave);
      this.DoubleBuffered = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(500, 400);
      this.Name = "FormWLMaker";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Watchlist";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormWLMaker_FormClosing);
      this.Shown += new System.EventHandler(this.FormWLMaker_Shown);
      this.Leave += new System.EventHandler(this.FormWLMaker_Leave);
      this.Resize += new System.EventHandler(this.FormWLMaker_Resize);
      this.gbFilters.ResumeLayout(false);
      this.cmsTv.ResumeLayout(false);
      this.gbContents.ResumeLayout(false);
      this.gbContents.PerformLayout();
      this.panelContentListOnly.ResumeLayout(false);
      this.panelContentListOnly.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lv2)).EndInit();
      this.gbDebug.ResumeLayout(false);
      this.gbDebug.PerformLayout();
      this.gbPcode.ResumeLayout(false);
      this.gbPcode.PerformLayout();
      this.ss.ResumeLayout(false);
      this.ss.PerformLayout();
      this.gbCandidates.ResumeLayout(false);
      this.gbCandidates.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lv1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tv)).EndInit();
      this.scLHS.Panel1.ResumeLayout(false);
      this.scLHS.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.scLHS)).EndInit();
      this.scLHS.ResumeLayout(false);
      this.panelTopLeft.ResumeLayout(false);
      this.scMain.Panel1.ResumeLayout(false);
      this.scMain.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
      this.scMain.ResumeLayout(false);
      this.scRHS.Panel1.ResumeLayout(false);
      this.scRHS.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.scRHS)).EndInit();
      this.scRHS.ResumeLayout(false);
      this.panelTopRight.ResumeLayout(false);
      this.panelBottomRight.ResumeLayout(false);
      this.pnlSave.ResumeLayout(false);
      this.pnlSave.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

        }
        #endregion
    }

}
