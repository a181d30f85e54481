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
        private void UpdateStatusLabels() { }
        private void UpdateDatabaseGrid() { }
        private void pageDatabase_Enter(object sender, EventArgs e) { }
        private void pageEditions_Enter(object sender, EventArgs e) { }
        private void pageHolidays_Enter(object sender, EventArgs e) { }
        private void mktStkTZ_Enter(object sender, EventArgs e) { }
        private void mktStkTZ_Leave(object sender, EventArgs e) { }
        private void pageMktFutTZ_Enter(object sender, EventArgs e) { }
        private void pageMktFutTZ_Leave(object sender, EventArgs e) { }
        private void timerStockTZTick_Tick(object sender, EventArgs e) { }
        private void timerFuturesTZTick_Tick(object sender, EventArgs e) { }
        private void gridViewDBInfo_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e) { }
        private void repCheckBoxActive_EditValueChanged(object sender, EventArgs e) { }
        private void repCheckBoxActive_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e) { }
        private void defaultToolTipController1_DefaultController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e) { }
        private void repTimeTextEdit_FormatEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e) { }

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
