/*
 * Relays exporter events to the shared configuration object. User messages go to the user log
 * under "Exporting", other messages go out as an ExporterMsg callback, and progress values update
 * progress bars 0 and 1. Cancel sets a flag and passes the cancel on to the exporter when one is
 * assigned.
 */
using System;
using System.Data.OleDb;
using Microsoft.Win32;
using System.Collections.Generic;
using Alvolix.Exporter;
using Alvolix.RegistryAccess;

namespace Distribution
{
    public class ExportDataClass
    {
        AlvolixTaskExporter exporter;
        double totalTaskAssetIDCount;
        bool cancelled = false;
        public string ExportTaskToRun { get; internal set; }
        public AlvolixTaskClass ExportTaskClassToRun { get; internal set; }
        public List<string> ExportTaskListToRun { get; internal set; }


        internal void Cancel()
        {
            this.cancelled = true;
            if (this.exporter != null)
                this.exporter.Cancel();
        }


        internal void Close()
        {
        }

        private void Exporter_UserMessage(string message)
        {
            Alvolix.G.Cfg.AddUserLogLine(DateTime.Now, "Exporting", message);
        }

        private void Exporter_Message(string message)
        {
            Alvolix.G.Cfg.NgCallbackProc(Alvolix.CallbackFlag.ExporterMsg, 0, 0, message, false);

        }
        
        private void Exporter_Progress_Total(int currentRecCount)
        {
                // Converts a record count into a percentage of totalTaskAssetIDCount. The division
                // is done in double, so 250 of 1000 gives 25.
                int perc = (int)(Math.Round(100 * currentRecCount / this.totalTaskAssetIDCount));
                Alvolix.G.Cfg.UpdatePB(1, perc);
        }

        private void Exporter_Progress_SubTotal(int percent)
        {
            Alvolix.G.Cfg.UpdatePB(0, percent);
        }

    }
}
