using System;
using System.Windows.Forms;

namespace Alvolix
{
    /// <summary>
    /// Members that the designer wires or the window's code calls, whose work belongs to the
    /// settings pages (issue 10) and the data pages (issue 11). They stand here with empty bodies
    /// only so that the window builds and opens; those issues write them.
    /// </summary>
    public partial class MainForm
    {
        // Data pages (issue 11).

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
