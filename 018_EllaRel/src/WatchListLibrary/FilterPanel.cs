/*
 * Shows the filter groups for the selected tab and turns the current filter choices into a SQL
 * query. adjustControls runs directly through RenderPanel, or after a 50 ms debounce through
 * Redraw. It rebuilds a FilterGroupBox for every group shown on the selected tab and stacks them
 * down the panel. The check-box and radio handlers it passes to each box record every choice in
 * g.WatchList.FilterList and then call refreshTabs. BuildQuery later reads the selected nav item
 * and each group's checked filters from that same shared list to build the SELECT and the list of
 * reachable databases.
 */
using EllaRel.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace EllaRel.WatchListLibrary
{
    internal class FilterPanel : Panel
    {
        public delegate void PopulateHandler();
        /// <summary>
        /// Called with the panel's parent tab page and false after every filter change.
        /// </summary>
        public delegate void RefreshTabsHandler(TabPage tp, bool resetDelisted);

        private GlobalsForNavtreeStuff g;
        private PopulateHandler populate;
        private RefreshTabsHandler refreshTabs;
        private TabControl tc;
        private GroupBox gbFilters;
        /// <summary>
        /// One-shot debounce timer: Redraw enables it, and the first tick disables it before
        /// rebuilding.
        /// </summary>
        private Timer timerRedraw;

        public FilterPanel(GlobalsForNavtreeStuff g, PopulateHandler popHand, RefreshTabsHandler tabHand, TabControl tc, GroupBox gbFilters)
        {
            this.g = g;
            this.populate = popHand;
            this.refreshTabs = tabHand;

            // Hides the outer box's own caption and shows a centred label in its place.
            CenterGroupBoxTitle(gbFilters, "Filters");

            this.gbFilters = gbFilters;
            this.tc = tc;
            this.AutoScroll = false;
            this.AutoSize = true;
            this.HorizontalScroll.Enabled = false;
            this.HorizontalScroll.Visible = false;
            this.VerticalScroll.Enabled = false;
            this.VerticalScroll.Visible = false;
            this.DoubleBuffered = true;
            this.Dock = DockStyle.Fill;
            this.BorderStyle = BorderStyle.None;
            // The same colour is given to each FilterGroupBox in adjustControls, so the boxes
            // blend with the panel.
            this.BackColor = System.Drawing.Color.FromArgb(204, 222, 243);
            this.MouseEnter += panel_MouseEnter;


            timerRedraw = new Timer();
            timerRedraw.Enabled = false;
            timerRedraw.Interval = 50;
            timerRedraw.Tick += TimerRedraw_Tick;
        }

        /// <summary>
        /// Replaces the group box caption with an auto-sized label placed on the box's parent, two
        /// pixels below the box's top edge. Its left edge is half of the box width minus the label
        /// width; a 200-pixel box and a 40-pixel label give Left 80. The label is brought to the
        /// front so the box does not cover it.
        /// </summary>
        private void CenterGroupBoxTitle(GroupBox groupbox, string text)
        {
            Label lbl = new Label();

            lbl.Text = text;
            lbl.AutoSize = true;
            lbl.BackColor = Color.Transparent;
            lbl.Font = new Font("Microsoft Sans Serif", 9, FontStyle.Regular, GraphicsUnit.Point, 0);

            groupbox.Text = "";

            lbl.Refresh();
            lbl.Left = (groupbox.Width - lbl.Width) / 2;
            lbl.Top = groupbox.Top + 2;
            lbl.FlatStyle = FlatStyle.Flat;
            lbl.Parent = groupbox.Parent;

            lbl.Refresh();
            lbl.BringToFront();
        }

        private void TimerRedraw_Tick(object sender, EventArgs e)
        {
            // The timer is disabled first, so repeated Redraw calls lead to a single rebuild.
            timerRedraw.Enabled = false;
            adjustControls();
        }

        /// <summary>
        /// Marks a page as shown when its tab group has a visible group for the selected nav item.
        /// If exactly two pages are live, the first is hidden. In a list built by FilterTabPageList
        /// that page is "All", which is live whenever any other page is, because tab id 0 matches
        /// every group. So "All" plus one group tab shows only that tab.
        /// </summary>
        public void SetTabPagesVisibityStatus(ref FilterTabPageList tpList)
        {
            var liveTpList = new List<FilterTabPage>();

            foreach (var tp in tpList)
            {
                bool active = getTabPageStatus(tp.TabGrpID);

                tp.ShowTab = active;

                if (active)
                {
                    liveTpList.Add(tp);
                }
            }

            if (liveTpList.Count == 2)
            {
                liveTpList[0].ShowTab = false;
            }
        }
        /// <summary>
        /// Shows only pages whose text is exactly "All" and hides the rest, whatever the filter
        /// groups hold.
        /// </summary>
        public void SetTabPagesVisibityStatusALL(ref FilterTabPageList tpList)
        {
            var liveTpList = new List<FilterTabPage>();

            foreach (var tp in tpList)
            {
                var active = false;

                if (tp.Text.Equals("All"))
                {
                    active = true;
                }
                tp.ShowTab = active;

                if (active)
                {
                    liveTpList.Add(tp);
                }
            }

            if (liveTpList.Count == 2)
            {
                liveTpList[0].ShowTab = false;
            }
        }

        /// <summary>
        /// Tab id 0 matches every group. A group counts only if it includes the selected nav id and
        /// is flagged for this tab page, and the page is live when at least one group counts.
        /// </summary>
        private bool getTabPageStatus(int tgID)
        {
            int includedCount = 0;

            foreach (NavTreeFilterGroup fg in g.WatchList.FilterGrpList.Values)
            {
                if (tgID == 0 || fg.TabGrpID == tgID)
                {
                    if (fg.IncludedNavids.Contains(g.WatchList.NavidSelected) && fg.ShowGroupOnThisTabPage)
                    {
                        includedCount++;
                    }
                }
            }

            return includedCount > 0;
        }

        public void RenderPanel()
        {
            adjustControls();
        }

        private void adjustControls()
        {
            try
            {
                // remove all previous tooltips
                g.TT.RemoveAll();

                g.FilterPanelWidth = this.ClientSize.Width;

                // Both the outer group box and this panel are frozen, so the clear and rebuild are
                // painted once, when ResumeDrawing refreshes them.
                DrawingControl.SuspendDrawing(gbFilters);
                DrawingControl.SuspendDrawing(this);

                List<FilterGroupBox> filterGroups = new List<FilterGroupBox>();
                // Throws if no tab is selected; the catch below logs it and resumes drawing.
                string selectedTabName = tc.SelectedTab.Text;

                foreach (NavTreeFilterGroup fg in g.WatchList.FilterGrpList.Values)
                {
                    if (fg.ShowGroupOnThisTabPage)
                    {
                        // The "All" tab takes every shown group; on any other tab, the group's
                        // TabGroup must match the selected tab's text exactly.
                        if (selectedTabName.Equals("All") || fg.TabGroup.Equals(selectedTabName))
                        {
                            // New boxes and buttons are built on every pass from the current
                            // shared filter states; nothing from the old buttons is carried over.
                            filterGroups.Add(new FilterGroupBox(g, fg.FilterGroupID, new EventHandler(cb_CheckedChanged), new EventHandler(rb_Clicked), new EventHandler(rb_CheckChanged)));
                        }
                    }
                }

                // The panel is cleared only after every new box has been built, so an exception
                // while building leaves the old boxes in place.
                this.Controls.Clear();

                foreach (FilterGroupBox fgb in filterGroups)
                {
                    fgb.BackColor = System.Drawing.Color.FromArgb(204, 222, 243);
                    this.Controls.Add(fgb);
                }

                int top = 0;

                // After Clear, every child is a FilterGroupBox, so the cast inside the loop holds.
                // Each box is sized to the panel width and stacked 5 pixels below the previous
                // one, starting at y 0; boxes 85 and 60 high land at y 0 and y 90.
                foreach (System.Windows.Forms.Control co in this.Controls)
                {
                    ((FilterGroupBox)co).RefreshSize(this.ClientSize.Width);

                    co.Location = new Point(5, top);
                    top = co.Bottom + 5;
                }

                DrawingControl.ResumeDrawing(gbFilters);
                DrawingControl.ResumeDrawing(this);
            }
            catch (Exception ouch)
            {
                Console.WriteLine("adjustControls() exception");
                Console.WriteLine(ouch.ToString());

                // Drawing is resumed on failure too, so an error does not leave both controls
                // frozen; the exception is only written to the console.
                DrawingControl.ResumeDrawing(gbFilters);
                DrawingControl.ResumeDrawing(this);
            }
        }

        /// <summary>
        /// There are three outcomes. Both outputs stay null when the selected nav id is not in
        /// NavTreeList. qs is "" with an empty list when a shown, active group has shown filters
        /// but none of them checked. Otherwise qs is a full SELECT, and validDbList holds the nav
        /// item's databases that are both defined and available.
        /// </summary>
        public void BuildQuery(out string qs, out List<Database> validDbList)
        {
            qs = null;
            validDbList = null;

            // watchlist selected?
            if (!g.WatchList.NavTreeList.ContainsKey(g.WatchList.NavidSelected))
            {
                return;
            }

            qs = "";
            validDbList = new List<Database>();

            NavTreeItem ni = g.WatchList.NavTreeList[g.WatchList.NavidSelected];
            bool validQs = true;
            List<string> tables = new List<string>();
            // The base table, aliased a1, always comes first, so the FROM list and the selected
            // a1.assetid column exist even with no filters.
            tables.Add("asset a1");

            List<string> filterWheres = new List<string>();
            // This condition is always present, so filterWheres is never empty; it keeps only rows
            // whose pcode shares at least one bit with Api.LastUpdate.
            filterWheres.Add(string.Format("(a1.pcode&{0}>0)", Api.LastUpdate));

            if (ni.Tables.Length > 0)
            {
                // The nav item's tables are comma-separated and each is added once, matched by
                // exact text, so "t" and " t" count as different entries.
                foreach (string t in ni.Tables.Split(','))
                {
                    if (!tables.Contains(t))
                    {
                        tables.Add(t);
                    }
                }
            }

            if (ni.TablesWhere.Length > 0)
            {
                filterWheres.Add(string.Format("({0})", ni.TablesWhere));
            }

            // Once validQs turns false, the remaining groups are skipped.
            foreach (NavTreeFilterGroup fg in g.WatchList.FilterGrpList.Values)
            {
                if (validQs)
                {
                    var ok2Proceed = true;

                    // A check-box group with every filter in its FilterIDs checked, or with no ids
                    // listed, restricts nothing and is skipped.
                    if (fg.FilterGroupType == FilterGroupType.CheckBox && allFiltersActive(fg.FilterGroupID))
                    {
                        ok2Proceed = false;
                    }

                    if (fg.FilterGroupID == 13 && !fg.IsActiveFilterGroup)
                    {
                        ok2Proceed = false;
                    }

                    // Inactive groups are skipped whatever their id.
                    if (!fg.IsActiveFilterGroup)
                    {
                        ok2Proceed = false;
                    }

                    // Only groups shown on this tab page reach the query building below.
                    if (fg.ShowGroupOnThisTabPage)
                    {
                        if (ok2Proceed)
                        {
                            var subWheres = new List<string>();
                            // Only the filters that GetShownFilters returns for the group are
                            // weighed here.
                            var activeIds = g.WatchList.FilterList.GetShownFilters(fg.FilterGroupID);

                            var checkedFilters = activeIds.FindAll(i => g.WatchList.FilterList[i].Checked);

                            // Only a partial selection narrows the query; when every shown filter
                            // is checked, radio groups included, the group adds no condition.
                            if (checkedFilters.Count < activeIds.Count)
                            {
                                // if a group has no filters checked, stop the audit, return no shares
                                if (checkedFilters.Count == 0)
                                {
                                    validQs = false;
                                }
                                else
                                {
                                    foreach (var id in checkedFilters)
                                    {
                                        var nf = g.WatchList.FilterList[id];

                                        // Tables needed by a checked filter are merged into the
                                        // FROM list, skipping empty names and duplicates.
                                        if (nf.Tables.Length > 0)
                                        {
                                            foreach (var tab in nf.Tables.Split(','))
                                            {
                                                if (tab.Length > 0 && !tables.Contains(tab))
                                                {
                                                    tables.Add(tab);
                                                }
                                            }
                                        }

                                        if (nf.JoinWhere.Length > 0)
                                        {
                                            // The loop runs once per table name, but the Contains
                                            // check adds JoinWhere at most once. It is added only
                                            // when Tables holds a non-empty name, because an empty
                                            // Tables splits into a single empty entry.
                                            foreach (var join in nf.Tables.Split(','))
                                            {
                                                if (join.Length > 0 && !filterWheres.Contains(nf.JoinWhere))
                                                {
                                                    filterWheres.Add(
                                                        string.Format("{0}", nf.JoinWhere));
                                                }
                                            }
                                        }

                                        if (nf.FilterWhere.Length > 0)
                                        {
                                            subWheres.Add(string.Format("{0}", nf.FilterWhere));
                                        }
                                    }

                                    // The conditions of one group are ORed and wrapped: "x=1" and
                                    // "y=2" give "((x=1) OR (y=2))" once the 4-character trailing
                                    // " OR " is cut.
                                    if (subWheres.Count > 0)
                                    {
                                        StringBuilder subSb = new StringBuilder();

                                        foreach (var w in subWheres)
                                        {
                                            subSb.Append(String.Format("({0}) OR ", w));
                                        }

                                        subSb.Length -= 4;

                                        filterWheres.Add(String.Format("({0})", subSb.ToString()));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Tables "asset a1" and "t2" give "asset a1,t2" once the last comma is cut. Conditions
            // A and B give "A\r\nAND B" once the 6-character "\r\nAND " tail is cut. Neither list
            // can be empty here, so each cut removes only a separator.
            if (validQs)
            {
                StringBuilder temp1 = new StringBuilder();

                foreach (var t in tables)
                {
                    temp1.Append(t + ",");
                }

                temp1.Length -= 1;

                StringBuilder temp2 = new StringBuilder();

                foreach (var w in filterWheres)
                {
                    temp2.Append(String.Format("{0}\r\nAND ", w));
                }

                temp2.Length -= 6;

                qs = "SELECT a1.assetid \r\n" +
                        "FROM {0} \r\n" +
                        "WHERE {1};";

                qs = String.Format(qs, temp1.ToString(), temp2.ToString());

                validDbList = new List<Database>();

                // Each name in the nav item's comma-separated Dbs must match an enum member
                // exactly, since Enum.IsDefined on a string is case-sensitive. Names that
                // Api.DBAvailable rejects are dropped, and an empty Dbs gives an empty list.
                foreach (string db in ni.Dbs.Split(','))
                {
                    if (Enum.IsDefined(typeof(Database), db))
                    {
                        Database d = (Database)Enum.Parse(typeof(Database), db);

                        if (Api.DBAvailable(d))
                        {
                            validDbList.Add(d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when every id in the group's FilterIDs is checked, and also for a group
        /// with no ids.
        /// </summary>
        private bool allFiltersActive(int fgID)
        {
            bool allActive = true;

            foreach (int id in g.WatchList.FilterGrpList[fgID].FilterIDs)
            {
                if (!g.WatchList.FilterList[id].Checked)
                {
                    allActive = false;
                }
            }

            return allActive;
        }

        /// <summary>
        /// The rebuild runs on the next timer tick, about 50 ms later, on the UI thread; any
        /// further calls before then still produce one rebuild.
        /// </summary>
        public void Redraw()
        {
            timerRedraw.Enabled = true;
        }

        private void panel_MouseEnter(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(System.Windows.Forms.Panel))
            {
                ((Panel)sender).Focus();
            }
        }
        /// <summary>
        /// Recolours the box and stores its state in the shared filter list before calling
        /// refreshTabs, so refreshTabs sees the new choice. The panel's Parent must be a TabPage,
        /// or the cast throws.
        /// </summary>
        private void cb_CheckedChanged(object sender, EventArgs e)
        {
            FilterCheckBox cb = sender as FilterCheckBox;

            if (cb != null)
            {
                DrawingControl.SuspendDrawing(gbFilters);

                // AutoScrollPosition reads back as negative offsets but is set with positive ones,
                // hence -p.Y when restoring the position after the scroll reset.
                Point p = AutoScrollPosition;

                this.VerticalScroll.Value = 0;

                Tools.SetBtnColor(cb, cb.Checked, g);
                g.WatchList.FilterList[cb.FilterID].Checked = cb.Checked;
                refreshTabs((TabPage)this.Parent, false);

                this.AutoScrollPosition = new Point(p.X, -p.Y);

                DrawingControl.ResumeDrawing(gbFilters);

            }
        }
        /// <summary>
        /// The model keeps one checked filter per group: every id in the clicked filter's group is
        /// cleared and only the clicked one is set, whatever the buttons show. Recolouring is left
        /// to rb_CheckChanged.
        /// </summary>
        private void rb_Clicked(object sender, EventArgs e)
        {
            FilterGroupRadioButton rb = sender as FilterGroupRadioButton;

            if (rb != null)
            {
                DrawingControl.SuspendDrawing(gbFilters);

                Point p = AutoScrollPosition;

                VerticalScroll.Value = 0;

                NavTreeFilter clickedfilter = g.WatchList.FilterList[rb.FilterID];

                // reset all filters in this group
                foreach (int id in g.WatchList.FilterGrpList[clickedfilter.FilterGroupID].FilterIDs)
                {
                    g.WatchList.FilterList[id].Checked = false;
                }

                clickedfilter.Checked = true;

                refreshTabs((TabPage)this.Parent, false);

                AutoScrollPosition = new Point(p.X, -p.Y);

                DrawingControl.ResumeDrawing(gbFilters);
            }
        }

        /// <summary>
        /// Also called directly by the FilterGroupRadioButton constructor with null event data. The
        /// cast throws for a sender of any other type; only a null sender is skipped.
        /// </summary>
        private void rb_CheckChanged(object sender, EventArgs e)
        {
            FilterGroupRadioButton rb = (FilterGroupRadioButton)sender;

            if (rb != null)
            {
                Tools.SetBtnColor(rb, rb.Checked, g);
            }
        }
    }
}
