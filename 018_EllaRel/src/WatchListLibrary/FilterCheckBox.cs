/*
 * A flat, button-style check box for one filter: it copies the filter's name, id and checked
 * state, colours itself for that state and shows a one-pixel border while hovered, white when
 * checked and black when not.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EllaRel.WatchListLibrary
{
    internal class FilterCheckBox : CheckBox
    {
        private GlobalsForNavtreeStuff g;
        public int FilterID;
        public FilterCheckBox(GlobalsForNavtreeStuff g, NavTreeFilter filter, EventHandler cc)
        {
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.BorderColor = Color.Gray;


            this.g = g;
            this.Name = filter.FilterName;
            this.Text = this.Name;
            FilterID = filter.FilterID;
            Appearance = Appearance.Button;
            AutoSize = true;
            Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            Checked = filter.Checked;
            // The change handler is not attached yet, so this call sets the starting colours;
            // later toggles are handled by the handler passed in.
            Tools.SetBtnColor(this, Checked, g);
            TextAlign = ContentAlignment.MiddleCenter;
            // This is attached only after Checked is set above, so the initial state does not
            // raise it.
            CheckedChanged += cc;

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
        }
    }
}
