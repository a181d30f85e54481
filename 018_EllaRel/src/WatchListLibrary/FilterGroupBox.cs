/*
 * Builds the box for one filter group. It reads the group from g.WatchList.FilterGrpList, fills a
 * wrapping flow panel with one check box or radio button per active filter id, and passes the
 * caller's event handlers on to each button. For a radio group where none or several buttons start
 * checked, it checks the group's default filter and writes the resulting states back into
 * g.WatchList.FilterList. RefreshSize fits the box to the wrapped buttons for a given width.
 */
using EllaRel.DataAccess;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace EllaRel.WatchListLibrary
{
    internal class FilterGroupBox : GroupBox
    {
        /// <summary>
        /// Stays -1 until the constructor copies the group's id.
        /// </summary>
        public int FilterGroupID = -1;
        public List<int> IncludedNavIds;
        /// <summary>
        /// Counts the buttons created, one per active filter id; the radio defaulting below depends
        /// on it.
        /// </summary>
        public int BtnCount;

        private GlobalsForNavtreeStuff g;
        private FlowLayoutPanel flp;
        public FilterGroupBox(GlobalsForNavtreeStuff g, int fgID, EventHandler cbcc, EventHandler rbcl, EventHandler rbcc)
        {
            FlatStyle = FlatStyle.Flat;

            NavTreeFilterGroup fg = g.WatchList.FilterGrpList[fgID];

            this.Name = fg.FilterGroupName;
            this.Text = this.Name;
            this.g = g;
            IncludedNavIds = fg.IncludedNavids;
            FilterGroupID = fg.FilterGroupID;

            // Scrollbars are off and AutoSize is on, so the panel grows to hold every button and
            // wraps them left to right instead of scrolling.
            flp = new FlowLayoutPanel();
            flp.Parent = this;
            flp.WrapContents = true;
            flp.AutoScroll = false;
            flp.HorizontalScroll.Enabled = false;
            flp.HorizontalScroll.Visible = false;
            flp.VerticalScroll.Enabled = false;
            flp.VerticalScroll.Visible = false;
            flp.AutoSize = true;
            flp.FlowDirection = FlowDirection.LeftToRight;
            flp.Dock = DockStyle.Fill;
            // Only clicks on empty flow-panel space reach FilterGroupBox_MouseClick; the buttons
            // receive their own mouse events.
            flp.MouseClick += FilterGroupBox_MouseClick;

            var activeIds = fg.ActiveFilterIDs;
            int n = activeIds.Count;

            for (int i=0; i<n; ++i)
            {
                var nf = g.WatchList.FilterList[activeIds[i]];

                if (fg.FilterGroupType == FilterGroupType.CheckBox)
                {
                    FilterCheckBox cb = new FilterCheckBox(g, nf, cbcc);
                    cb.Parent = flp;
                    // Each button's tooltip is the filter's description; FilterPanel clears every
                    // tooltip on g.TT before it rebuilds the boxes.
                    g.TT.SetToolTip(cb, nf.FilterDesc);
                }
                else
                {
                    FilterGroupRadioButton rb = new FilterGroupRadioButton(g, nf, rbcl, rbcc);
                    rb.Parent = flp;
                    g.TT.SetToolTip(rb, nf.FilterDesc);
                }

                ++BtnCount;
            }

            if (fg.FilterGroupType == FilterGroupType.RadioButton)
            {
                // Counts the radio buttons already checked from their filters' stored state,
                // before any defaulting below.
                int activeCount = 0;

                foreach (var co in flp.Controls)
                {
                    if (co.GetType() == typeof(FilterGroupRadioButton))
                    {
                        if (((FilterGroupRadioButton)co).Checked)
                        {
                            ++activeCount;
                        }
                    }
                }

                // single filter in radio options group, set to true
                if (BtnCount == 1)
                {
                    ((FilterGroupRadioButton)flp.Controls[0]).Checked = true;
                }

                // don't have any checked, or more than one checked
                // default checked
                if ((BtnCount > 0 && activeCount == 0) || BtnCount > 1 && activeCount > 1)
                {
                    // With none or several checked, only the button whose FilterID equals
                    // DefaultFilterId is checked; if no button has that id, all of them end up
                    // unchecked. Example: states true and true, with the default on the second
                    // button, become false and true.
                    foreach (var co in flp.Controls)
                    {
                        if (co.GetType() == typeof(FilterGroupRadioButton))
                        {
                            FilterGroupRadioButton rb = co as FilterGroupRadioButton;

                            if (rb.FilterID == fg.DefaultFilterId)
                            {
                                rb.Checked = true;
                            }
                            else
                            {
                                rb.Checked = false;
                            }

                            // Keeps the shared filter list in step with the buttons, so BuildQuery
                            // sees the same choice.
                            g.WatchList.FilterList[rb.FilterID].Checked = rb.Checked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the flow panel for its size when wrapped to the given width (the 300 height is only
        /// a proposal) and adds 25 pixels each way for the frame and title; a 380 by 60 preference
        /// gives a 405 by 85 box.
        /// </summary>
        public void RefreshSize(int width)
        {
            Size size = flp.GetPreferredSize(new Size(width, 300));

            Width =  size.Width + 25;
            Height = size.Height + 25;
        }

        private void FilterGroupBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right click on empty space widens the box by 10 pixels; the next RefreshSize
                // call sets the width again.
                Width += 10;
            }
        }
    }
}
