using System;
using System.Windows.Forms;

namespace Alvolix
{
    /// <summary>
    /// The data pages' download of the missing databases (G.Cfg.MissingFiles) through the
    /// controller's update.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>Asks the controller for an update, which downloads the databases in G.Cfg.MissingFiles.</summary>
        private void DownloadMissingDatabases()
        {
            DownloadMissingDatabases(false);
        }

        private void DownloadMissingDatabases(bool includeDisabledHistoryDownloads)
        {
            if (!IsUpdating && ToggleUpdate != null)
                ToggleUpdate();
        }
    }
}
