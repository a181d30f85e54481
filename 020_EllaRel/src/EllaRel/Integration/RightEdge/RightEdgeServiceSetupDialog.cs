/*
 * Setup dialog for editing the store's settings through RightEdge's plugin-editor interface,
 * handing display and saving to base-class methods.
 */
using RightEdge.Common;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// Class defining the form that is the Data Service Provider Setup Dialog
    /// </summary>
    public class RightEdgeServiceSetupDialog : RightEdgePluginServiceSetupDialog, IPluginEditor
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RightEdgeServiceSetupDialog
            // 
            this.Name = "RightEdgeServiceSetupDialog";
            this.Size = new System.Drawing.Size(1191, 921);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public RightEdgeServiceSetupDialog()
            : base()
        {
        }

        public void ShowSettings(object plugin)
        {
            this.BaseShowSettings(plugin);
        }

        /// <summary>
        /// Saves the dialog's edits first, so the returned _settings object reflects them.
        /// </summary>
        public object GetSettings()
        {
            this.BaseSaveSettings();
            return this._settings;
        }
    }
}
