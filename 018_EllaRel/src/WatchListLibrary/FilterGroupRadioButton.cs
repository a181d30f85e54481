/*
 * A flat, button-style radio button for one filter that carries the filter's id and group id.
 * Hovering draws a one-pixel border, white when checked and black when not, and the caller's click
 * and checked-changed handlers are attached at the end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EllaRel.WatchListLibrary
{
    internal class FilterGroupRadioButton : RadioButton
    {
        private GlobalsForNavtreeStuff g;
        public int FilterID;
        public int FilterGroupID;
        public FilterGroupRadioButton(GlobalsForNavtreeStuff g, NavTreeFilter filter, EventHandler click, EventHandler chkChanged)
        {
            FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;

            this.g = g;
            this.Name = filter.FilterName;
            this.Text = this.Name;
            FilterID = filter.FilterID;
            FilterGroupID = filter.FilterGroupID;
            Appearance = Appearance.Button;
            AutoSize = true;
            Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            Checked = filter.Checked;
            // The checked-changed handler is called once by hand, with null event data, to apply
            // the starting look; it is attached only below, so setting Checked above did not reach
            // it.
            chkChanged(this, null);
            Height = 30;
            Width = 800;
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            MouseHover += (s, e) =>
            {
                FlatAppearance.BorderSize = 1;
                if (Checked)
                {
                    FlatAppearance.BorderColor = Color.White;
                }
                else
                {
                    FlatAppearance.BorderColor = Color.Black;
                }
            };
            MouseLeave += (s, e) =>
            {
                FlatAppearance.BorderSize = 0;
            };

            Click += click;
            CheckedChanged += chkChanged;
        }
    }
}
