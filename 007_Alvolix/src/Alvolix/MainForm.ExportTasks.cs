using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Alvolix.Exporter;
using Alvolix.Flags;
using Distribution;

namespace Alvolix
{
    /// <summary>
    /// The export-task manager's Create and Run buttons: the wizard that ShowCreateTaskWizard opens,
    /// and a run of the selected tasks through ExportDataClassGeneric; the tasks that run after an
    /// update, and the export run's outcome shown as the window's state.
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

        /// <summary>The "Active" (not paused) tasks of the Export Tasks folder: those that run after an update.</summary>
        internal List<AlvolixTaskClass> GetActiveExportTasks()
        {
            List<AlvolixTaskClass> tasks = new List<AlvolixTaskClass>();
            AlvolixTaskExporter taskExporter = new AlvolixTaskExporter(G.Cfg.DataPth);
            string folder = Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks");
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder, "*.ntf", SearchOption.TopDirectoryOnly))
                    if (taskExporter.LoadTaskFromFile(file, out AlvolixTaskClass task) == ExportOperationResult.Success && task.IsEnabled)
                        tasks.Add(task);
            return tasks;
        }

        /// <summary>ExportDataClassGeneric's final callback as the window's state, with the failed tasks' text.</summary>
        internal void ShowExportResult(CallbackFlag flag, string failedTasks)
        {
            if (flag == CallbackFlag.UpdateExportComplete)
                SetLabelStatusTop(UpdateStateType.success_Export, null);
            else if (flag == CallbackFlag.PartialExportFail)
                SetLabelStatusTop(UpdateStateType.exportFailed_Partial_WithMessage, failedTasks);
            else if (flag == CallbackFlag.FullExportFail)
                SetLabelStatusTop(UpdateStateType.exportFailed_Full_WithMessage, failedTasks);
            else if (flag == CallbackFlag.NoExportTasks)
                SetLabelStatusTop(UpdateStateType.exportFailed_NothingToExport, null);
            else if (flag == CallbackFlag.UserCancelledExport)
                SetLabelStatusTop(UpdateStateType.userAbortedExport, null);
            else if (flag == CallbackFlag.OtherERROR)
                SetLabelStatusTop(UpdateStateType.exportFailed, null);
        }
    }
}
