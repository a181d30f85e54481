using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// DBBase reads that the Api and the custom APIs (Altalix, WealthLab) call.
    /// </summary>
    public partial class DBBase
    {
        /// <summary>
        /// The dividends of every asset with an ex-date from today on.
        /// </summary>
        internal (OperationResult, List<DividendInfo>) GetUpcomingDividendList()
        {
            return (OperationResult.Success, GetDividendInfo(DateTime.Today, DateTime.MaxValue));
        }

        /// <summary>
        /// The valid dilution records of an asset in ex-date order; reasons maps a dilution type
        /// id to its description.
        /// </summary>
        internal (OperationResult, List<DilutionInfo>) GetDilutionInfo(int assetID, Dictionary<int, string> reasons)
        {
            List<DilutionInfo> result = new List<DilutionInfo>();
            RecDilutionIndex dliRec = dilutionIdx == null ? null : dilutionIdx.FindDilutionObject(new RecDilutionIndex(assetID));
            if (dliRec == null)
                return (OperationResult.Success, result);
            if (!getASharedLock())
                return (OperationResult.DatabaseNotAvailable, result);
            ListDilution dilutions = new ListDilution(assetID, -1);
            using (FileStream fs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                FileStream cobraDilutionFs = fs;
                foreach (RecBlockIndex br in dliRec.Blox)
                    readDilutionBlockUnsafe(br, ref dilutions, ref cobraDilutionFs);
            }
            releaseLock();
            foreach (RecDilution dil in dilutions.OrderBy(d => d.Exdate.raw))
            {
                string reason;
                reasons.TryGetValue(dil.DilType, out reason);
                result.Add(new DilutionInfo(dil.Exdate.DateTime, dil.Entitledate.DateTime, dil.DilFact, dil.TrDilFact, reason ?? "", dil.DilType));
            }
            return (OperationResult.Success, result);
        }

        /// <summary>
        /// The periods in which the asset was a member of the named index (HICDict names it), in
        /// start-date order; an open period ends one day past now, as in processCobraICHTable.
        /// Index membership stays behind the HIC privilege.
        /// </summary>
        internal (OperationResult, List<(DateTime, DateTime)>) GetWLExecutableRange(int assetID, string indexname)
        {
            List<(DateTime, DateTime)> periods = new List<(DateTime, DateTime)>();
            if (!CheckHICPrivs())
                return (OperationResult.AccessDenied, periods);
            return getMembershipPeriods(assetID, indexname, periods);
        }

        private (OperationResult, List<(DateTime, DateTime)>) getMembershipPeriods(int assetID, string indexname, List<(DateTime, DateTime)> periods)
        {
            int indexAssetId;
            if (indexname == null || !HICDict.TryGetValue(indexname, out indexAssetId))
                return (OperationResult.IndexNotFound, periods);
            if (ICHIdx == null || ICHIdx.FindICHObject(new RecICHIndex(assetID)) == null)
                return (OperationResult.Success, periods);
            foreach (RecICH ich in getCobraICHList(assetID, indexAssetId).Values)
            {
                DateTime end = ich.EndDate.raw == UInt64.MaxValue ? DateTime.UtcNow.AddDays(1) : ich.EndDate.DateTime;
                periods.Add((ich.StartDate.DateTime, end));
            }
            return (OperationResult.Success, periods);
        }

        /// <summary>
        /// The capital events of an asset from startDate on, in date order: ("Dilution", ex-date,
        /// price factor) for a factor other than 1 and ("Dividend", ex-date, total distribution)
        /// for a distribution, as the capital/special adjustment reads them.
        /// </summary>
        internal (OperationResult, List<(string, DateTime, double)>) GetWLEventDataPoints(int assetID, DateTime startDate)
        {
            List<(string, DateTime, double)> events = new List<(string, DateTime, double)>();
            if (!getASharedLock())
                return (OperationResult.DatabaseNotAvailable, events);
            SortedList<DateTime, RecDilDividendFactor> factors = getCobraDilutionDividendList(assetID, AdjustmentType.CapitalSpecial);
            releaseLock();
            foreach (RecDilDividendFactor f in factors.Values)
            {
                if (f.exDate < startDate)
                    continue;
                if (f.dilFactorPrice != 1)
                    events.Add(("Dilution", f.exDate, f.dilFactorPrice));
                if (f.TotalDistribution > 0)
                    events.Add(("Dividend", f.exDate, f.TotalDistribution));
            }
            return (OperationResult.Success, events);
        }
    }
}
