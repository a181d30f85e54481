/*
 * Runs a list of export tasks in order. For each task it picks a Metastock, local Metastock or
 * text export controller by the task's output format, attaches this class's progress and message
 * handlers, and calls Export with a slice of the overall progress range. Each task's result is
 * sorted into success, complete failure or partial failure and recorded as one summary line. After
 * the loop the failure counts set the overall result, and the finally block of StartExportingData
 * turns that result into the closing callback. Cancel can be called during a run and reaches
 * whichever controller is currently assigned.
 */
using Alvolix;
using Alvolix.Exporter;
using Alvolix.Exporter.GenericExport;
using Alvolix.Exporter.GenericExport.Metastock.ExternalLibraries;
using System;
using System.Threading;
using System.Collections.Generic;

namespace Distribution
{
    public class ExportDataClassGeneric
    {
        /// <summary>
        /// Holds the controller of the task being exported. It is replaced as each task starts, so
        /// Cancel only reaches the current task's controller.
        /// </summary>
        GenericExportControllerBase exporter = null;
        double totalTaskAssetIDCount;
        bool cancelled = false;

        public List<Alvolix.Exporter.AlvolixTaskClass> ExportTaskClassToRun { get; internal set; }


        /// <summary>
        /// Sets the cancel flag and forwards the cancel to the current controller.
        /// StartExportingData handles both an Export that returns Cancelled and an
        /// OperationCanceledException.
        /// </summary>
        internal void Cancel()
        {
            this.cancelled = true;
            if (this.exporter != null)
                this.exporter.Cancel();
        }

        internal void Close()
        {
        }

        /// <summary>
        /// Every path ends in exactly one final callback. The early return and each catch still
        /// reach the finally block, which picks NoExportTasks, FullExportFail, PartialExportFail,
        /// UpdateExportComplete or OtherERROR; a cancel with no failures ends with the
        /// UserCancelledExport sent where it was caught.
        /// </summary>
        internal void StartExportingData()
        {
            // Clears any flag left by an earlier Cancel, so each run starts uncancelled.
            this.cancelled = false;
            DateTime exportStartTime = DateTime.Now;
            // Holds the result of the most recent task only. The overall outcome is kept in
            // exportResults below, so the two names differ by one letter.
            ExportOperationResult exportResult = ExportOperationResult.Success;
            bool noTasksListed = true;
            ExportOperationResult exportResults = ExportOperationResult.Success;

            // Both progress bars are reset to zero before any task runs. Bar 0 receives the
            // controller's sub-total progress and bar 1 its total progress.
            G.Cfg.UpdatePB(0, 0);
            G.Cfg.UpdatePB(1, 0);


            // These defaults cover a null task list. When there are tasks they are recomputed
            // before the loop.
            int outerBarStart = 0, outerBarEnd = 100;
            int innerStepSize = 100;

            float tasksCompletedCounter = 0;
            int tasksFailedCompletelyCount = 0;
            int tasksFailedPartlyCount = 0;


            // Despite its name, this collects a summary line for every task that finishes,
            // successes included. It is sent only with the FullExportFail and PartialExportFail
            // callbacks.
            List<string> failedTasks = new List<string>();
            try
            {
                // A null list skips all work and leaves noTasksListed true, so the finally block
                // sends NoExportTasks.
                if (ExportTaskClassToRun != null)
                {
                    if (ExportTaskClassToRun.Count > 0)
                        noTasksListed = false;

                    DateTime allTaskExportTimeBegan = DateTime.Now;
                    // Splits 100 evenly among the tasks, rounding down. With 3 tasks the step is
                    // 33, giving slices 0-33, 33-66 and 66-99, so the last slice ends below 100
                    // whenever 100 is not a multiple of the task count.
                    innerStepSize = (int)Math.Truncate((double)(100f / ExportTaskClassToRun.Count));
                    outerBarStart = 0;
                    outerBarEnd = innerStepSize;

                    for (int i = 0; i < ExportTaskClassToRun.Count; i++)
                    {
                        tasksCompletedCounter++;

                        AlvolixTaskClass task = ExportTaskClassToRun[i];
                        // The controller is chosen by output format, and each of the three is
                        // constructed with the data path from the shared configuration.
                        if (task.OutputFormat == OutputFileFormatTypes.Metastock971)
                            this.exporter = new MetastockExportController(G.Cfg.DataPth);
                        else if (task.OutputFormat == OutputFileFormatTypes.MetastockLocal)
                            this.exporter = new MetastockLocalExportController(G.Cfg.DataPth);

                        else if (task.OutputFormat == OutputFileFormatTypes.Text)
                            this.exporter = new TextExportController(G.Cfg.DataPth);

                        // The start-of-export lines are written only once, on the first task, and
                        // go through the first task's controller log.
                        if (i == 0)
                        {
                            G.Cfg.AddLogLine("Started Export");
                            this.exporter.AddToExporterLog("-----------------------------------");
                            this.exporter.AddToExporterLog("Started Export");
                            G.Cfg.AddUserLogLine(DateTime.Now, "Export", "Started Export");
                        }

                        // Handlers are attached to this task's controller before Export runs, so
                        // its progress and messages during the export reach the bars and logs.
                        this.exporter.Progress_SubTotal += new GenericExportControllerBase.ProgressHandler(Exporter_Progress_SubTotal);
                        this.exporter.Progress_Total += new GenericExportControllerBase.ProgressHandler(Exporter_Progress_Total);
                        this.exporter.Message += new GenericExportControllerBase.EventHandler(Exporter_Message);
                        this.exporter.UserMessage += new GenericExportControllerBase.EventHandler(Exporter_UserMessage);
                        // The controller receives the task both through NGTask and as the Export
                        // argument.
                        this.exporter.NGTask = task;
                        G.Cfg.AddLogLine("Exporting task: " + task.Name);
                        // Export gets this task's slice of the total bar, for example 33 to 66 for
                        // the second of three tasks. It returns a result that the chain below
                        // classifies.
                        exportResult = this.exporter.Export(task, outerBarStart, outerBarEnd);

                        // Moves the slice on by one step and keeps its end at or below 100. With
                        // one task the step is 100, so after that task the end would be 200 and is
                        // clamped to 100.
                        outerBarStart += innerStepSize;
                        outerBarEnd += innerStepSize;
                        if (outerBarEnd > 100)
                            outerBarEnd = 100;

                        // Leaves the loop at once. The overall result becomes Cancelled unless
                        // earlier failures override it after the loop, and the finally block sends
                        // no completion for a cancel.
                        if (exportResult == ExportOperationResult.Cancelled)
                        {
                            exportResults = ExportOperationResult.Cancelled;
                            G.Cfg.AddLogLine("Export process cancelled by user.");
                            G.Cfg.AddUserLogLine(DateTime.Now, "Export", "Export process cancelled by user.");
                            G.Cfg.NgCallbackProc(CallbackFlag.UserCancelledExport, 0, 0, "", false);
                            break;
                        }

                        // Success still adds a summary line, so the list sent in the final
                        // callback shows which tasks worked as well as which failed.
                        if (exportResult == ExportOperationResult.Success)
                        {
                            G.Cfg.AddLogLine("Export successfully completed. " + task.Name);
                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) succeeded.");
                        }
                        else if (exportResult == ExportOperationResult.AllDatabasesLockedWhenFlipRequested)
                        {
                            // In this chain every result whose name starts with Some counts as a
                            // partial failure. Every other non-success result, including any value
                            // not listed, counts as a complete failure.
                            tasksFailedCompletelyCount++;
                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed entirely.");

                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                        }
                        else if (exportResult == ExportOperationResult.SomeDatabasesLockedWhenFlipRequested)
                        {
                            tasksFailedPartlyCount++;
                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed in part.");

                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                        }
                        else if (exportResult == ExportOperationResult.AbortedFlipDueToLocks)
                        {
                            tasksFailedCompletelyCount++;
                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed entirely.");

                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                        }
                        else if (exportResult == ExportOperationResult.DatabaseNotAvailable)
                        {
                            tasksFailedCompletelyCount++;
                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed entirely.");

                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                        }
                        else if (exportResult == ExportOperationResult.SomeDatabaseNotAvailable)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);

                            tasksFailedPartlyCount++;
                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed in part.");
                        }
                        else if (exportResult == ExportOperationResult.WatchlistsNotAvailable)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedCompletelyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed entirely.");
                        }
                        else if (exportResult == ExportOperationResult.SomeWatchlistsNotAvailable)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedPartlyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed in part.");
                        }
                        else if (exportResult == ExportOperationResult.SomeFileWasLocked)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedPartlyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed in part.");
                        }
                        else if (exportResult == ExportOperationResult.FileWasLocked)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedCompletelyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed in entirely.");
                        }
                        else if (exportResult == ExportOperationResult.SomeFileWasLockedDueToMetastock)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedPartlyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed in part.");
                        }
                        else if (exportResult == ExportOperationResult.FileWasLockedDueToMetastock)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedCompletelyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed entirely.");
                        }
                        else if (exportResult == ExportOperationResult.SomeFolderWasLocked)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedPartlyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed in part.");
                        }
                        else if (exportResult == ExportOperationResult.AllFolderWasLocked)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedCompletelyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed entirely.");
                        }
                        else if (exportResult == ExportOperationResult.SomeMSFolderWasLocked)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedPartlyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed in part.");
                        }
                        else if (exportResult == ExportOperationResult.AllMSFolderWasLocked)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            tasksFailedCompletelyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed entirely.");
                        }
                        else if (exportResult == ExportOperationResult.FinishedWithErrors)
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            // FinishedWithErrors also sets the overall result besides counting a
                            // complete failure. Because the complete-failure count is now above
                            // zero, the check after the loop replaces that result with
                            // FullExportFail or PartialExportFail.
                            exportResults = ExportOperationResult.FinishedWithErrors;
                            tasksFailedCompletelyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed entirely.");
                        }
                        else
                        {
                            G.Cfg.AddLogLine("Export finished with errors. " + task.Name);
                            exportResults = ExportOperationResult.FinishedWithErrors;
                            tasksFailedCompletelyCount++;

                            failedTasks.Add("Task \"" + task.Name + "\" ( " + task.OutputFormat.ToName() + " ) failed entirely.");
                        }

                        // These closing lines are written only after the last task's result has
                        // been handled, so a cancel that breaks out earlier skips them. The run
                        // time is measured from just before the loop.
                        if (i == ExportTaskClassToRun.Count - 1)
                        {
                            // if we at last one....
                            this.exporter.AddToExporterLog("Export finished.");
                            G.Cfg.AddUserLogLine(DateTime.Now, "Export", "Export finished.");

                            TimeSpan timeTaken = DateTime.Now - allTaskExportTimeBegan;

                            // Only the Hours, Minutes and Seconds components are shown. A run of 1
                            // hour 2 minutes 5 seconds prints 01:02:05, and any whole days are
                            // left out.
                            string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", timeTaken.Hours, timeTaken.Minutes, timeTaken.Seconds);

                            this.exporter.AddToExporterLog("Total run time = " + timeString);
                            G.Cfg.AddUserLogLine(DateTime.Now, "Export", "Total run time = " + timeString);
                        }
                    }

                    // The result is FullExportFail only when complete failures reach the total
                    // task count, counting tasks never reached. With 5 tasks, 2 complete failures
                    // and a cancel on the third, 2 is below 5, so the result is PartialExportFail
                    // and it replaces Cancelled.
                    if (tasksFailedCompletelyCount > 0 || tasksFailedPartlyCount > 0)
                    {
                        if (tasksFailedCompletelyCount >= ExportTaskClassToRun.Count)
                            exportResults = ExportOperationResult.FullExportFail;
                        else
                            exportResults = ExportOperationResult.PartialExportFail;
                    }
                }

                // Returning here still runs the finally block, which sends the final callback.
                return;
            }
            catch (OperationCanceledException)
            {
                // A cancel raised as an exception is reported the same way as a Cancelled result.
                // The failure counts are only turned into a result after the loop, so this path
                // leaves exportResults at Cancelled even if earlier tasks failed. The finally
                // block then adds no further callback.
                exportResults = ExportOperationResult.Cancelled;
                G.Cfg.AddLogLine("Export process cancelled by user.");
                G.Cfg.AddUserLogLine(DateTime.Now, "Export", "Export process cancelled by user.");
                G.Cfg.NgCallbackProc(CallbackFlag.UserCancelledExport, 0, 0, "", false);
            }
            catch (ThreadAbortException)
            {
                // The runtime raises ThreadAbortException again at the end of this catch, but the
                // finally block still runs as control leaves the method.
                exportResults = ExportOperationResult.Cancelled;
                G.Cfg.AddLogLine("Export process cancelled by user.");
                G.Cfg.AddUserLogLine(DateTime.Now, "Export", "Export process cancelled by user.");
                G.Cfg.NgCallbackProc(CallbackFlag.UserCancelledExport, 0, 0, "", false);
            }
            catch (Exception ex)
            {
                // Any other exception is logged, counted as a critical exporting error and
                // reported here with an OtherERROR callback. exportResults then reaches the
                // finally block as UnknownException.
                G.Cfg.AddLogLine("Error executing task : " + ex.ToString());
                G.Cfg.IncErrorCount(100, "Error exporting task", ConfigNDU.NDUErrorType.Critical, ConfigNDU.NDUErrorArea.Exporting);
                G.Cfg.AddUserLogLine(DateTime.Now, "Export", "Unknown error. Critical exception!");
                G.Cfg.NgCallbackProc(CallbackFlag.OtherERROR, 0, 0, "", false);
                exportResults = ExportOperationResult.UnknownException;
            }
            finally
            {
                // The elapsed time covers the whole call, including setup and any exception
                // handling.
                TimeSpan ts = DateTime.Now - exportStartTime;
                string elapsedTime = String.Format("Total Export time: {0}", Alvolix.Utils.NgUtils.TimerString(ts));

                // Joins the summary lines with HTML breaks. The first line is preceded by two
                // breaks and the rest by one, so lines A and B become </br></br>A</br>B.
                string failedTasksString = "";
                string separ = "</br></br>";
                foreach (string s in failedTasks)
                { failedTasksString += separ + s; separ = "</br>"; }

                // An empty or null task list decides the closing callback here, whatever
                // exportResults holds.
                if (noTasksListed)
                {
                    G.Cfg.NgCallbackProc(CallbackFlag.NoExportTasks, 0, 0, "", false);
                }
                else
                {

                    if (exportResults == ExportOperationResult.FullExportFail)
                    {
                        G.Cfg.NgCallbackProc(CallbackFlag.FullExportFail, 0, 0, failedTasksString, false);
                    }
                    else if (exportResults == ExportOperationResult.PartialExportFail)
                    {
                        G.Cfg.NgCallbackProc(CallbackFlag.PartialExportFail, 0, 0, failedTasksString, false);
                    }
                    else if (exportResults.IsSuccess() && exportResults != ExportOperationResult.Cancelled)
                    {
                        G.Cfg.NgCallbackProc(CallbackFlag.UpdateExportComplete, 0, 0, "", false);
                    }
                    else if (exportResults != ExportOperationResult.Cancelled)
                    {
                        G.Cfg.NgCallbackProc(CallbackFlag.OtherERROR, 0, 0, "", false);
                    }
                }

            }
        }


        /// <summary>
        /// Controller messages meant for the user go to the user log under the Export heading.
        /// </summary>
        private void Exporter_UserMessage(string message)
        {
            Alvolix.G.Cfg.AddUserLogLine(DateTime.Now, "Export", message);
        }

        /// <summary>
        /// Other controller messages are passed on unchanged as an ExporterMsg callback.
        /// </summary>
        private void Exporter_Message(string message)
        {
            Alvolix.G.Cfg.NgCallbackProc(Alvolix.CallbackFlag.ExporterMsg, 0, 0, message, false);

        }

        /// <summary>
        /// Here the total progress value is already a percentage and goes straight to bar 1.
        /// Rounding a whole number leaves it unchanged, so 42 stays 42.
        /// </summary>
        private void Exporter_Progress_Total(int currentRecCount)
        {
            int percent = (int)(System.Math.Round((decimal)currentRecCount));
            Alvolix.G.Cfg.UpdatePB(1, percent);
        }

        /// <summary>
        /// Sub-total progress from the controller drives bar 0 directly.
        /// </summary>
        private void Exporter_Progress_SubTotal(int percent)
        {
            Alvolix.G.Cfg.UpdatePB(0, percent);
        }
        
    }
}
