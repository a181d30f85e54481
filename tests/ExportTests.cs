using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Alvolix.Exporter;
using Alvolix.Exporter.GenericExport;
using Alvolix.Exporter.GenericExport.Metastock.ExternalLibraries;
using Microsoft.Win32;
using Xunit;

namespace Alvolix.Tests
{
    // The export runs (Text and MetaStock) on the data-access fixture's "us" database; the
    // MetaStock output is read back by the small reader at the bottom. The task manager runs on
    // the updater's window.
    [Collection("WatchLists")]
    public class ExportTests : IClassFixture<DataAccessFixture>, IClassFixture<UpdaterWindow>
    {
        readonly DataAccessFixture db;
        readonly UpdaterWindow window;
        readonly string dest = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));

        public ExportTests(DataAccessFixture fixture, UpdaterWindow window) { db = fixture; this.window = window; }

        AlvolixTaskClass Task(OutputFileFormatTypes format, Action<AlvolixTaskClass> set = null)
        {
            AlvolixTaskClass t = new AlvolixTaskClass { Name = "t" + Guid.NewGuid().ToString("N"), OutputFormat = format, DestinationFolder = dest,
                ExportRecordRange = AlvolixExportRecordRange.AllRecords, DateFormat = "yyyy-MM-dd", InsertHeaderRow = true };
            t.DatabaseNameList.Add("us");
            set?.Invoke(t);
            return t;
        }

        ExportOperationResult Run(AlvolixTaskClass task, Action<GenericExportControllerBase> hook = null)
        {
            GenericExportControllerBase x = task.OutputFormat == OutputFileFormatTypes.Text ? new TextExportController(db.Dir) : (GenericExportControllerBase)new MetastockExportController(db.Dir);
            x.NGTask = task;
            hook?.Invoke(x);
            return x.Export(task, 0, 100);
        }

        [Fact]
        public void TextRunWritesOneFilePerSecurityAndSavesTheTask()
        {
            AlvolixTaskClass task = Task(OutputFileFormatTypes.Text);
            Assert.Same(ExportOperationResult.Success, Run(task));
            string[] bbb = File.ReadAllLines(Path.Combine(dest, "us", "BBB.csv"));
            Assert.Equal("Date,Open,High,Low,Close,Volume", bbb[0]);
            Assert.Equal(6, bbb.Length);
            Assert.Equal("2024-02-09,29.4,29.7,29.2,29.5,1000", bbb[5]);
            Assert.EndsWith("2024-02-29,39.4,39.7,39.2,39.5,1000", File.ReadAllLines(Path.Combine(dest, "us", "AAA.csv")).Last());
            Assert.Same(ExportOperationResult.Success, new AlvolixTaskExporter(db.Dir).LoadTaskFromName(task.Name, out AlvolixTaskClass saved));
            Assert.NotEqual(DateTime.MinValue, saved.LastRun);
        }

        [Fact]
        public void MetastockRunWritesMasterAndDataFiles()
        {
            Assert.Same(ExportOperationResult.Success, Run(Task(OutputFileFormatTypes.Metastock971)));
            var master = ReadMaster(Path.Combine(dest, "us"));
            Assert.Equal(new[] { "AAA", "BBB" }, master.Values.OrderBy(s => s).ToArray());
            float[][] bbb = ReadDat(Path.Combine(dest, "us", "F" + master.First(m => m.Value == "BBB").Key + ".DAT"));
            Assert.Equal(5, bbb.Length);
            Assert.Equal(new[] { 1240209f, 29.4f, 29.7f, 29.2f, 29.5f, 1000f }, bbb[4].Take(6).ToArray());
        }

        [Fact]
        public void FolderLayoutAZ()
        {
            Assert.Same(ExportOperationResult.Success, Run(Task(OutputFileFormatTypes.Text, t => t.DivideEquitiesIntoAZSubFolders = true)));
            Assert.True(File.Exists(Path.Combine(dest, "us", "A", "AAA.csv")) && File.Exists(Path.Combine(dest, "us", "B", "BBB.csv")));

        }

        [Fact]
        public void RecordRangeLastNAndDateRange()
        {
            Run(Task(OutputFileFormatTypes.Text, t => { t.ExportRecordRange = AlvolixExportRecordRange.Last; t.LastRecordsCount = 3; t.InsertHeaderRow = false; }));
            Assert.Equal(new[] { "2024-02-07", "2024-02-08", "2024-02-09" }, File.ReadAllLines(Path.Combine(dest, "us", "BBB.csv")).Select(l => l.Split(',')[0]).ToArray());
            Run(Task(OutputFileFormatTypes.Metastock971, t => { t.ExportRecordRange = AlvolixExportRecordRange.DateRange; t.StartDate = new DateTime(2024, 2, 6); t.EndDate = new DateTime(2024, 2, 7); }));
            var master = ReadMaster(Path.Combine(dest, "us"));
            Assert.Equal(new[] { 1240206f, 1240207f }, ReadDat(Path.Combine(dest, "us", "F" + master.First(m => m.Value == "BBB").Key + ".DAT")).Select(r => r[0]).ToArray());
        }

        [Fact]
        public void LockedOrUnwritableDestinationFails()
        {
            Directory.CreateDirectory(Path.Combine(dest, "us"));
            using (new FileStream(Path.Combine(dest, "us", "AAA.csv"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                Assert.Same(ExportOperationResult.FileWasLocked, Run(Task(OutputFileFormatTypes.Text)));
            using (new FileStream(Path.Combine(dest, "us", "MASTER"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                Assert.Same(ExportOperationResult.FileWasLockedDueToMetastock, Run(Task(OutputFileFormatTypes.Metastock971)));

            File.WriteAllText(Path.Combine(dest, "file"), "");
            foreach (OutputFileFormatTypes f in new[] { OutputFileFormatTypes.Text, OutputFileFormatTypes.Metastock971 })
                Assert.Same(ExportOperationResult.FileWasLocked, Run(Task(f, t => t.DestinationFolder = Path.Combine(dest, "file", "x"))));
        }

        [Fact]
        public void CancelStopsTheRunBeforeWriting()
        {
            foreach (OutputFileFormatTypes f in new[] { OutputFileFormatTypes.Text, OutputFileFormatTypes.Metastock971 })
                Assert.Same(ExportOperationResult.Cancelled, Run(Task(f), x => x.Progress_SubTotal += p => x.Cancel()));
            Assert.False(Directory.Exists(Path.Combine(dest, "us")));
        }

        // A cancel once the first security is being written returns Cancelled, and the MASTER
        // index lists every data file written.
        [Fact]
        public void MetastockCancelWhileWritingSavesTheIndex()
        {
            Assert.Same(ExportOperationResult.Cancelled, Run(Task(OutputFileFormatTypes.Metastock971), x => x.Progress_SubTotal += p => { if (p > 15) x.Cancel(); }));
            string us = Path.Combine(dest, "us");
            Assert.Equal(Directory.GetFiles(us, "F*.DAT").Length, ReadMaster(us).Count);
        }

        // An existing output folder, an A-Z subfolder too, without its master file is flagged for
        // a complete rewrite.
        [Fact]
        public void IntegrityCheckFlagsAnOutputFolderWithoutItsMaster()
        {
            AlvolixTaskClass task = Task(OutputFileFormatTypes.Metastock971, t => t.DataFolders = new List<GenericExportFolderControl> {
                new GenericExportFolderControl { FolderName = "us", Path = Path.Combine(dest, "us") },
                new GenericExportFolderControl { FolderName = "A", Path = Path.Combine(dest, "us", "A") } });
            task.DataFolders.ForEach(f => Directory.CreateDirectory(f.Path));
            new MetastockExportController(db.Dir).PerformIntegrityCheck(task);
            Assert.All(task.DataFolders, f => Assert.True(f.DoCompleteUpdate));
        }

        [Fact]
        public void RunOfTasksReportsPartialFailureWithTheTasksText()
        {
            List<(CallbackFlag, string)> calls = new List<(CallbackFlag, string)>();
            ConfigNDU old = G.Cfg;
            G.Cfg = new ConfigNDU((flag, a, b, msg, log) => calls.Add((flag, msg))) { DataPth = db.Dir };
            Directory.CreateDirectory(dest);
            File.WriteAllText(Path.Combine(dest, "file"), "");
            new Distribution.ExportDataClassGeneric { ExportTaskClassToRun = new List<AlvolixTaskClass> { Task(OutputFileFormatTypes.Text),
                Task(OutputFileFormatTypes.Metastock971, t => t.DestinationFolder = Path.Combine(dest, "file", "x")) } }.StartExportingData();
            G.Cfg = old;
            Assert.Equal(CallbackFlag.PartialExportFail, calls.Last().Item1);
            Assert.Matches("succeeded.*</br>.*failed", calls.Last().Item2);
        }

        [Fact]
        public void CancelledRunOfTasksReportsTheCancelAndNoCompletion()
        {
            List<CallbackFlag> calls = new List<CallbackFlag>();
            ConfigNDU old = G.Cfg;
            var run = new Distribution.ExportDataClassGeneric { ExportTaskClassToRun = new List<AlvolixTaskClass> { Task(OutputFileFormatTypes.Text) } };
            G.Cfg = new ConfigNDU((flag, a, b, msg, log) => calls.Add(flag)) { DataPth = db.Dir, NgProgressProc = (bar, p) => run.Cancel() };
            run.StartExportingData();
            G.Cfg = old;
            Assert.Equal(CallbackFlag.UserCancelledExport, calls.Last());
            Assert.DoesNotContain(CallbackFlag.UpdateExportComplete, calls);
        }

        // A list with no entry of the wanted group (active, or delisted for the delisted export)
        // gives no symbol, within a few seconds (the first call has opened the symbol map).
        [Fact]
        public void SymbolListWithoutAnEntryOfTheWantedGroupGivesNoSymbol()
        {
            List<EllaRel.DataAccess.AssetInfo> active = new List<EllaRel.DataAccess.AssetInfo> { new EllaRel.DataAccess.AssetInfo { AssetID = DataAccessFixture.Aaa, StatusCode = 1 } };
            List<EllaRel.DataAccess.AssetInfo> delisted = new List<EllaRel.DataAccess.AssetInfo> { new EllaRel.DataAccess.AssetInfo { AssetID = DataAccessFixture.Bbb, StatusCode = 100 } };
            Assert.Equal("AAA", new AssetSymbolList(delisted.Concat(active).ToList(), false).GetNextSymbol());
            var normal = System.Threading.Tasks.Task.Run(() => new AssetSymbolList(delisted, false).GetNextSymbol());
            var delist = System.Threading.Tasks.Task.Run(() => new AssetSymbolList(active, true).GetNextSymbol());
            Assert.True(normal.Wait(5000) && delist.Wait(5000));
            Assert.Null(normal.Result);
            Assert.Null(delist.Result);
        }

        // A saved height of 0 (the editor closed maximized) leaves the task editor's height as it is.
        [Fact]
        public void ZeroSavedHeightKeepsTheFormsHeight()
        {
            using (Form f = new Form { Height = 300 })
            {
                Alvolix.Utils.GenUtils.OnFormLoadPersistSizeHeight(new FormDetails(), f);
                Assert.Equal(300, f.Height);
            }
        }

        // Pause/Unpause saves the ticked task's state to its .ntf; only Active tasks run after an
        // update; the run's failed-tasks text reaches the window's status.
        [Fact]
        public void ManagerPausesTheTickedTaskAndOnlyActiveTasksRunAfterAnUpdate()
        {
            MainForm form = window.Form;
            AlvolixTaskExporter store = new AlvolixTaskExporter(G.Cfg.DataPth);
            string[] names = { "export-a", "export-b" };
            try
            {
                foreach (string n in names)
                {
                    store.Task = Task(OutputFileFormatTypes.Text, t => t.Name = n);
                    store.SaveCurrentTaskToFile();
                }
                form.RefreshExportTaskList();
                DataTable rows = (DataTable)typeof(MainForm).GetField("dataExportTasks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                rows.Rows.Cast<DataRow>().Single(r => (string)r["taskname"] == names[0])["selected"] = true;
                typeof(MainForm).GetMethod("btnExportTaskPauseUnpause_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal("Paused", rows.Rows.Cast<DataRow>().Single(r => (string)r["taskname"] == names[0])["taskstate"]);
                Assert.Same(ExportOperationResult.Success, store.LoadTaskFromName(names[0], out AlvolixTaskClass paused));
                Assert.False(paused.IsEnabled);
                Assert.Equal(new[] { names[1] }, form.GetActiveExportTasks().Select(t => t.Name).Where(names.Contains));

                Program.Controller.Callback(CallbackFlag.PartialExportFail, 0, 0, "</br></br>Task \"export-a\" failed", false);
                Assert.Contains("Task \"export-a\" failed", form.Controls.Find("htmlSystemInfo", true).Single().Text);
            }
            finally
            {
                foreach (string n in names)
                    File.Delete(Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks", n + ".ntf"));
            }
        }

        // MetaStock reader: MASTER = 53-byte header + 53-byte records (file number at 0, symbol
        // at 36); F<n>.DAT = header record (record count + 1 at 2) + 28-byte records of 7 MBF singles.
        static Dictionary<int, string> ReadMaster(string folder)
        {
            byte[] b = File.ReadAllBytes(Path.Combine(folder, "MASTER"));
            return Enumerable.Range(1, BitConverter.ToUInt16(b, 0)).ToDictionary(i => (int)b[i * 53], i => Encoding.ASCII.GetString(b, i * 53 + 36, 14).Trim());
        }

        static float[][] ReadDat(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            return Enumerable.Range(1, BitConverter.ToUInt16(b, 2) - 1).Select(r => Enumerable.Range(0, 7).Select(f => Mbf(BitConverter.ToUInt32(b, r * 28 + f * 4))).ToArray()).ToArray();
        }

        static float Mbf(uint m)
        {
            if (m >> 24 == 0) return 0;
            uint ieee = ((m & 0x800000) << 8) | (((m >> 24) - 2) << 23) | (m & 0x7FFFFF);
            return BitConverter.ToSingle(BitConverter.GetBytes(ieee), 0);
        }
    }
}
