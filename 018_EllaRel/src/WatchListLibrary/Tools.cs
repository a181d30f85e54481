/*
 * Colours a flat button for its checked state from the shared colours in g. Checked buttons swap
 * the usual fore and back colours and hover with g's mouse-over colour; unchecked buttons keep the
 * usual pair and hover GhostWhite.
 */
using System.Windows.Forms;
using System.Drawing;

namespace EllaRel.WatchListLibrary
{
    internal static class Tools
    {
        public static void SetBtnColor(object sender, bool isChecked, GlobalsForNavtreeStuff g)
        {
            // A sender that is not a button makes this cast throw; a null sender is skipped.
            ButtonBase btn = (ButtonBase)sender;

            if (btn != null)
            {
                if (isChecked)
                {
                    btn.ForeColor =g.BtnBackColor;
                    btn.BackColor = g.BtnForeColor;
                    btn.FlatAppearance.CheckedBackColor = g.BtnForeColor;
                    btn.FlatAppearance.MouseOverBackColor = g.CheckBackColorMouseOver;
                }
                else
                {
                    btn.ForeColor = g.BtnForeColor;
                    btn.BackColor = g.BtnBackColor;
                    btn.FlatAppearance.CheckedBackColor = g.BtnForeColor;
                    btn.FlatAppearance.MouseOverBackColor = Color.GhostWhite;
                }
            }
        }
    }
}
