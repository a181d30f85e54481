using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using Alvolix;

namespace Distribution
{
    /// <summary>
    /// The database-download helpers that the main window and the downloaders
    /// (DownloadNewDBAsync3Bezzad, DownloadNewDBSinglePoorQuality) share: which databases are
    /// missing, which editions are out of date, and the connectivity ping after a failed download.
    /// </summary>
    public static class DownloadNewDBProcs
    {
        public static void GetListOfMissingDBs(bool includeDisabledHistoryDownloads)
        {
            bool missing, outofdate;
            GetListOfMissingDBs(includeDisabledHistoryDownloads, out missing, out outofdate);
        }

        public static void GetListOfMissingDBs()
        {
            bool missingdb, outofdatedb;
            GetListOfMissingDBs(false, out missingdb, out outofdatedb);
        }

        public static void GetListOfMissingDBs(out bool missingDBs, out bool outofdateDBs)
        {
            GetListOfMissingDBs(false, out missingDBs, out outofdateDBs);
        }

        public static void GetListOfMissingDBs(bool includeDisabledHistoryDownloads, out bool missingDBs, out bool outofdateDBs)
        {
            G.Cfg.MissingFiles = new List<HistoryToDownload>();
            missingDBs = false;
            outofdateDBs = false;

            foreach (ValidDBClass db in G.Cfg.PS.ValidHistoryDBs)
            {

                bool downloadDBHistory = db.DownloadHistory;
                if (includeDisabledHistoryDownloads)
                {
                    downloadDBHistory = true;
                }


                bool fileisempty = FileIsEmpty(db.DBName);
                bool dbpairismissing = DBPairIsMissing(db.DBName);
                bool outofdatedition = OutOfDateEdition(db.CommonDBName);
                bool dbismissing = DBIsMissing(db.DBName);

                if (!downloadDBHistory)
                {
                    downloadDBHistory = db.Active;
                }

                if (downloadDBHistory)
                {
                    if ((dbpairismissing || dbismissing || (db.TypeOfDB != DBType.Core && outofdatedition)) || fileisempty)
                    {
                        if (fileisempty || dbpairismissing || dbismissing)
                        {
                            missingDBs = true;
                        }

                        if (outofdatedition) outofdateDBs = true;

                        if (outofdatedition && !dbpairismissing) db.Active = false;
                        if (dbismissing) db.Active = true;


                        ////fix #3 - when the database is misisng, or out of date, but for some reason the active status is "false" from a factory setting (test pdu's) then set the active status to "true" to force a download

                        if (db.Active && !db.Halted) AddFileToListOfMissingFiles(ref G.Cfg.MissingFiles, db.DBName, db.Active);
                    }
                }
            }

            //core support - if core database is totally missing then download it
            string corename = G.Cfg.DataPth + "core.ngdb";
            if (!File.Exists(corename))
            {
                if (G.Cfg.PS.ValidHistoryDBs.Count > 0)
                {
                    G.Cfg.MissingFiles.Insert(0, new HistoryToDownload("core", true));
                }
            }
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

        /// <summary>
        /// True when the info cannot be read, when there is no pricecurrent entry, or when its last
        /// date is more than six months old.
        /// </summary>
        public static bool OutOfDateEdition(string exchange)
        {
            DateTime priceCurrentMax = DateTime.MinValue;

            //check and renew priceCurrenMax as we go
            EllaRel.DataAccess.CobraDatabaseInfo cdi = CobraExtraTools.GetCobraDatabaseInfo(exchange);
            if (cdi == null)
            {
                G.Cfg.AddLogLine("Could not deserliaze last updated information for DB : " + exchange);
                //safe option
                return true;
            }
            foreach (EllaRel.DataAccess.LastUpdateClass item in cdi.TablesLastUpdated)
            {
                if (item.Item == "pricecurrent")
                {
                    priceCurrentMax = DateTime.FromOADate(item.LastDate);
                    break;
                }
            }
            if (priceCurrentMax != DateTime.MinValue)
            {
                if (DateTime.Now.AddMonths(-6) > priceCurrentMax)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        public static void AddFileToListOfMissingFiles(ref List<HistoryToDownload> missingFiles, string filename, bool active)
        {
            HistoryToDownload dd = missingFiles.Find(delegate(HistoryToDownload h) { return h.Filename == filename; });
            if (dd == null)
            {
                missingFiles.Add(new HistoryToDownload(filename, active));
            }

        }

        private static bool DBPairIsMissing(String dbname)
        {
            if (dbname == "core")
            {
                string DBName = G.Cfg.DataPth + "core.ngdb";
                return !File.Exists(DBName);
            }
            else
            {
                bool needsCorePair = false;
                if (dbname.StartsWith("core_"))
                {
                    string DBName2 = G.Cfg.DataPth + dbname + ".ngdb";
                    needsCorePair = !File.Exists(DBName2);
                }

                string priceDBName = dbname.Replace("price_", "").Replace("core_", "");
                if (needsCorePair && (CobraExtraTools.IsValidCobraPriceDatabase(priceDBName) != CobraExtraTools.CobraDBDiskState.OK))
                {
                    return true;
                }
                return false;
            }
        }

        private static bool DBIsMissing(String dbname)
        {
            if (dbname == "core")
            {
                string DBName = G.Cfg.DataPth + "core.ngdb";
                return !File.Exists(DBName);
            }
            else
            {
                string DBName = G.Cfg.DataPth + dbname + ".ngdb";
                return !File.Exists(DBName);
            }
        }

        private static String GetFullDBPath(String dbname)
        {
            if (dbname == "core")
            {
                return G.Cfg.DataPth + "core.ngdb";
            }
            else
            {
                return G.Cfg.DataPth + dbname + ".ngdb";
            }
        }

        public static bool FileIsEmpty(String dbname)
        {
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(GetFullDBPath(dbname));
                return (fi.Length == 0);
            }
            catch
            { }
            return true;
        }

        /// <summary>
        /// This returns true only for a successful reply within 5 seconds. Any exception gives
        /// false with Unknown status. The address pinged is the registry value PingAddress when
        /// set, else pingUrl.
        /// </summary>
        public static bool doPing(string pingUrl, out IPStatus returnval)
        {
            string what = (string)NduRegFuncs.ReadNduTradApps("PingAddress", pingUrl);

            Ping pingSender = new Ping();
            try
            {
                PingReply reply = pingSender.Send(what, 5000);
                returnval = reply.Status;
                if (reply.Status == IPStatus.Success) return true;
                else return false;
            }
            catch
            {
            }
            returnval = IPStatus.Unknown;
            return false;
        }
    }
}
