using System;
using System.Collections.Generic;
using System.IO;
using Alvolix;

namespace Distribution
{
    /// <summary>
    /// The database-download helpers the main window calls: which databases are missing, which
    /// editions are out of date, and which may be downloaded. The downloaders
    /// (DownloadNewDBAsync3Bezzad, DownloadNewDBSinglePoorQuality) keep their own copies for
    /// their runs.
    /// </summary>
    public static class DownloadNewDBProcs
    {
        /// <summary>
        /// Fills G.Cfg.MissingFiles with every active, not halted database whose files are
        /// missing, that is to be downloaded (DownloadHistory or Active, or every one when
        /// includeDisabledHistoryDownloads), with core first when core.ngdb is missing.
        /// </summary>
        public static void GetListOfMissingDBs(bool includeDisabledHistoryDownloads)
        {
            G.Cfg.MissingFiles = new List<HistoryToDownload>();
            foreach (ValidDBClass db in G.Cfg.PS.ValidHistoryDBs)
            {
                if (!(includeDisabledHistoryDownloads || db.DownloadHistory || db.Active))
                    continue;
                string clean = new HistoryToDownload(db.DBName, true).CleanDBName();
                bool missing = db.DBName.StartsWith("price_")
                    ? CobraExtraTools.IsValidCobraDatabase(clean) != CobraExtraTools.CobraDBDiskState.OK
                    : !File.Exists(G.Cfg.DataPth + db.DBName + ".ngdb");
                if (missing && db.Active && !db.Halted)
                    AddFileToListOfMissingFiles(ref G.Cfg.MissingFiles, db.DBName, db.Active);
            }
            if (!File.Exists(G.Cfg.DataPth + "core.ngdb") && G.Cfg.PS.ValidHistoryDBs.Count > 0)
                G.Cfg.MissingFiles.Insert(0, new HistoryToDownload("core", true));
        }

        /// <summary>Takes the databases of a clean name (e.g. "us") off the history downloads.</summary>
        public static void DisableDBDownload(string cleanName)
        {
            foreach (ValidDBClass db in G.Cfg.PS.ValidHistoryDBs)
            {
                if (new HistoryToDownload(db.DBName, true).CleanDBName() == cleanName.ToLower())
                    db.DownloadHistory = false;
            }
        }

        /// <summary>Adds a database to the list unless it is there already.</summary>
        public static void AddFileToListOfMissingFiles(ref List<HistoryToDownload> missingFiles, string filename, bool active)
        {
            if (missingFiles.Find(h => h.Filename == filename) == null)
                missingFiles.Add(new HistoryToDownload(filename, active));
        }

        /// <summary>
        /// True when the database's info cannot be read, has no pricecurrent entry, or its last
        /// date is more than six months old.
        /// </summary>
        public static bool OutOfDateEdition(string exchange)
        {
            var info = CobraExtraTools.GetCobraDatabaseInfo(exchange);
            if (info == null)
                return true;
            foreach (var table in info.TablesLastUpdated)
            {
                if (table.Item == "pricecurrent")
                    return DateTime.Now.AddMonths(-6) > DateTime.FromOADate((double)table.LastDate);
            }
            return true;
        }
    }
}
