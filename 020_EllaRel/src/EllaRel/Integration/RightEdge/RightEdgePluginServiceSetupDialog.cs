using System;
using System.Drawing;
using System.Windows.Forms;
using EllaRel.DataAccess;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// The body of the EllaRel Store's settings editor: the date padding and the price adjustment
    /// that the store's bars are built with (the same settings as its command-line switches).
    /// </summary>
    public class RightEdgePluginServiceSetupDialog : UserControl
    {
        /// <summary>
        /// The plug-in whose settings are shown; handed back to the host unchanged, because the
        /// settings themselves live in the registry.
        /// </summary>
        protected object _settings;

        private ComboBox cbPadding;
        private ComboBox cbAdjustment;
        private PaddingType shownPadding;
        private AdjustmentType shownAdjustment;

        public RightEdgePluginServiceSetupDialog()
        {
            cbPadding = NewCombo(typeof(PaddingType), 12, "Date padding");
            cbAdjustment = NewCombo(typeof(AdjustmentType), 60, "Price adjustment");
        }

        private ComboBox NewCombo(Type values, int top, string caption)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, top + 3), AutoSize = true });
            ComboBox cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(130, top), Width = 220 };
            foreach (object value in Enum.GetValues(values))
            {
                cb.Items.Add(value);
            }
            Controls.Add(cb);
            return cb;
        }

        /// <summary>Shows the settings that the store reads now.</summary>
        protected void BaseShowSettings(object plugin)
        {
            _settings = plugin;
            Api.RefreshPadAndAdjSettings("RightEdge");
            shownPadding = Api.PaddingSetting;
            shownAdjustment = Api.StockPriceVolumeAdjustmentSetting;
            cbPadding.SelectedItem = shownPadding;
            cbAdjustment.SelectedItem = shownAdjustment;
        }

        /// <summary>
        /// Stores a changed setting for this and other processes, and marks the change time that
        /// the store compares its cached bars with, so they are rebuilt on their next load.
        /// </summary>
        protected void BaseSaveSettings()
        {
            bool changed = false;
            if (cbPadding.SelectedItem != null && (PaddingType)cbPadding.SelectedItem != shownPadding)
            {
                Api.StorePaddingSetting("RightEdge", (PaddingType)cbPadding.SelectedItem);
                changed = true;
            }
            if (cbAdjustment.SelectedItem != null && (AdjustmentType)cbAdjustment.SelectedItem != shownAdjustment)
            {
                Api.StorePriceAdjustmentSetting("RightEdge", (AdjustmentType)cbAdjustment.SelectedItem);
                changed = true;
            }
            if (changed)
            {
                Api.LastChangeOfPaddingAndAdjustmentSettings = DateTime.Now;
            }
        }
    }
}
