using System;
using System.Collections.Generic;
using System.IO;
using Nis.Tools;
using EllaRel.WatchListLibrary;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Api entry points that the viewer, the exporter and the custom APIs call.
    /// </summary>
    public static partial class Api
    {
        /// <summary>The database of an unmapped symbol.</summary>
        internal static readonly Database NoDatabase = Database.zero;

        /// <summary>
        /// Closes one open database; it is opened again on its next use.
        /// </summary>
        public static void CloseDatabase(Database db)
        {
            if (dbList.ContainsKey(db) && dbList[db] != null)
            {
                dbList[db].Close();
                dbList[db] = null;
            }
        }

        /// <summary>
        /// The database whose name is exactly name, or Database.Invalid.
        /// </summary>
        public static Database GetDatabaseFromName(string name)
        {
            foreach (Database db in Enum.GetValues(typeof(Database)))
            {
                if (db.ToString() == name)
                    return db;
            }
            return Database.Invalid;
        }

        /// <summary>
        /// The package watch lists: the .wlh files of the watch-list folder, which
        /// GetAllWatchlists leaves out.
        /// </summary>
        public static OperationResult GetPackageWatchlists(out List<Watchlist> watchlists)
        {
            watchlists = new List<Watchlist>();
            if (!DatabasesOpenedOK)
                return OperationResult.DatabaseNotAvailable;
            if (!Directory.Exists(WatchlistPath))
                return OperationResult.DatabaseCorruption;
            foreach (FileInfo fi in new DirectoryInfo(WatchlistPath).GetFiles("*.wlh"))
            {
                watchlists.Add(new Watchlist(fi.FullName));
            }
            return OperationResult.Success;
        }

        public static (OperationResult, List<DilutionInfo>) GetDilutionInfo(string symbol)
        {
            AssetidDatabase ad = GetAssetIdAndDatabase(symbol);
            if (ad == null)
                return (OperationResult.ErrorAccessingItem, new List<DilutionInfo>());
            return GetDilutionInfo(ad.AssetID);
        }

        /// <summary>
        /// Every valid dilution of the asset, in ex-date order, with its type's description as
        /// the reason.
        /// </summary>
        public static (OperationResult, List<DilutionInfo>) GetDilutionInfo(int assetID)
        {
            SymbolDatabase sd = GetSymbolAndDatabase(assetID);
            if (sd == null)
                return (OperationResult.ErrorAccessingItem, new List<DilutionInfo>());
            DBBase dbBase = GetDBBaseFor(sd.Db);
            if (dbBase == null)
                return (OperationResult.DatabaseNotAvailable, new List<DilutionInfo>());
            Dictionary<int, string> reasons = new Dictionary<int, string>();
            foreach (DilutionTypeRestrictedUsage t in GetDilutionTypeListRestricted())
                reasons[t.ID] = t.Description;
            return dbBase.GetDilutionInfo(assetID, reasons);
        }

        /// <summary>
        /// The dilution types of the core database (dilutiontype, ids below 55).
        /// </summary>
        public static List<DilutionTypeRestrictedUsage> GetDilutionTypeListRestricted()
        {
            List<DilutionTypeRestrictedUsage> types = new List<DilutionTypeRestrictedUsage>();
            if (!getASharedLockOnCore()) return types;
            try
            {
                NGTable tbl = new NGTable(dbcGetDilutionTypes);
                while (!tbl.EOF)
                {
                    types.Add(new DilutionTypeRestrictedUsage(tbl.FieldAsInteger(0), tbl.FieldNAsString(1)));
                    tbl.Next();
                }
                tbl.Close();
            }
            catch (Exception ex)
            {
                AppendToAPILog("GetDilutionTypeListRestricted Exception {" + ex.Message + "}", true);
            }
            releaseLock();
            return types;
        }

        /// <summary>
        /// The watch lists of the watch-list folder, as GetAllWatchlists(out ...) gives them.
        /// </summary>
        public static (OperationResult operationResult, List<Watchlist> data) GetAllWatchlists()
        {
            OperationResult result = GetAllWatchlists(out List<Watchlist> watchlists);
            return (result, watchlists);
        }

        /// <summary>
        /// The asset's bars of dataType "D", "W" or "M", padded and adjusted as asked: all of them,
        /// or the last records of them.
        /// </summary>
        public static (OperationResult, List<RecOHLC>) GetData(int assetId, PaddingType paddingType, AdjustmentType adjustmentType, string dataType = "D", int records = -1)
        {
            return GetData(assetId, DateTime.MinValue, DateTime.MaxValue, paddingType, adjustmentType, records, dataType);
        }

        /// <summary>
        /// The asset's bars of dataType "D", "W" or "M" from from to to, padded and adjusted as asked.
        /// </summary>
        public static (OperationResult, List<RecOHLC>) GetData(int assetId, DateTime from, DateTime to, PaddingType paddingType, AdjustmentType adjustmentType, string dataType = "D")
        {
            return GetData(assetId, from, to, paddingType, adjustmentType, -1, dataType);
        }
    }
}
