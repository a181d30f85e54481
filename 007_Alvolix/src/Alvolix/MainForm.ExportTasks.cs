using System;
using System.Threading;
using Distribution;

namespace Alvolix
{
    /// <summary>
    /// The export-task manager's Create and Run buttons: the wizard that ShowCreateTaskWizard opens,
    /// and a run of the selected tasks through ExportDataClassGeneric.
    /// </summary>
    public partial class MainForm
    {
        private void btnExportTaskCreate_Click(object sender, EventArgs e)
        {
            if (ShowCreateTaskWizard() != null)
                RefreshExportTaskList();
        }

        private void btnExportTaskRun_Click(object sender, EventArgs e)
        {
            var tasks = GetSelectedExportTasks();
            if (tasks == null || tasks.Count == 0)
                return;
            btnExportTaskRun.Enabled = false;
            new Thread(() =>
            {
                new ExportDataClassGeneric { ExportTaskClassToRun = tasks }.StartExportingData();
                BeginInvoke(new Action(RefreshExportTaskList));
            }) { IsBackground = true }.Start();
        }
    }
}
