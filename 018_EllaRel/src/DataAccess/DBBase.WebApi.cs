using System;
using System.Collections.Generic;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// The DBBase steps the web API's Api calls need: the subscription end for a database, and
    /// daily bars rolled into weeks, months, quarters or years.
    /// </summary>
    public partial class DBBase
    {
        /// <summary>The latest expiry of the packages that hold this database (GetSubStatus).</summary>
        internal DateTime SubscriptionEnd()
        {
            return GetSubStatus().EndSubs;
        }

        /// <summary>
        /// 1 on the dates the asset was a blank-check company (HICDict's BlankCheckCompany
        /// membership), else 0; like the other index memberships, only with the HIC privilege.
        /// </summary>
        internal OperationResult GetBlankCheckCompanyTimeSeries(int assetID, ref List<RecIndicator> results)
        {
            foreach (RecIndicator r in results)
                r.value = 0;
            if (!CheckHICPrivs())
                return OperationResult.AccessDenied;
            processCobraICHTable(assetID, HICDict["BlankCheckCompany"], ref results);
            return OperationResult.Success;
        }

        /// <summary>
        /// Daily bars as bars of interval W, M, Q or Y (D and anything else stay daily). Weeks and
        /// months are this database's own weekly and monthly bars; a quarter or a year opens with
        /// its first bar, closes with its last, takes the highest high and lowest low and sums the
        /// volume and Aux1 (contfuture keeps the last Aux1) and Aux3, keeping the last Aux2.
        /// </summary>
        internal List<RecOHLC> ToInterval(List<RecOHLC> daily, string interval)
        {
            switch (interval)
            {
                case "W": return processTableWeekly(daily);
                case "M": return processTableMonthly(daily);
                case "Q":
                case "Y": break;
                default: return daily;
            }
            List<RecOHLC> bars = new List<RecOHLC>();
            RecOHLC bar = null;
            int period = -1;
            foreach (RecOHLC d in daily)
            {
                int p = interval == "Y" ? d.Date.Year : d.Date.Year * 4 + (d.Date.Month - 1) / 3;
                if (bar == null || p != period)
                {
                    bar = new RecOHLC(d.Date, d.Open, d.High, d.Low, d.Close, d.Volume, d.Aux1, d.Aux2, d.Aux3, d.Status);
                    bars.Add(bar);
                    period = p;
                    continue;
                }
                if (d.High > bar.High) bar.High = d.High;
                if (d.Low < bar.Low) bar.Low = d.Low;
                bar.Date = d.Date;
                bar.Close = d.Close;
                bar.Volume += d.Volume;
                bar.Aux1 = DB == Database.contfuture ? d.Aux1 : bar.Aux1 + d.Aux1;
                bar.Aux2 = d.Aux2;
                bar.Aux3 += d.Aux3;
                bar.Status = d.Status;
            }
            return bars;
        }
    }
}
