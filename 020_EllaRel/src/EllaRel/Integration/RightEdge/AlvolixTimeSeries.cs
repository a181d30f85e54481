using System;
using System.Collections.Generic;
using RightEdge.Common;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// A per-bar series of one symbol from the vendor database, cached on disk by
    /// AlvolixIndicatorNDU: one value for each bar, bars in ascending time order.
    /// </summary>
    [Serializable]
    public abstract class AlvolixTimeSeries
    {
        private protected abstract void Load(AlvolixIndicatorNDU ndu, SymbolFreq symbol, DateTime start, DateTime end);

        private protected abstract double ProcessBar(AlvolixIndicatorNDU ndu, DateTime barTime);

        public List<double> Calculate(SymbolFreq symbol, IList<BarData> bars)
        {
            return Series(symbol, bars, Load, ProcessBar);
        }

        /// <summary>
        /// A fresh AlvolixIndicatorNDU for each run, because its cursors only move forward.
        /// </summary>
        internal static List<double> Series(SymbolFreq symbol, IList<BarData> bars,
            Action<AlvolixIndicatorNDU, SymbolFreq, DateTime, DateTime> load, Func<AlvolixIndicatorNDU, DateTime, double> processBar)
        {
            List<double> values = new List<double>(bars.Count);
            if (bars.Count == 0)
            {
                return values;
            }
            AlvolixIndicatorNDU ndu = new AlvolixIndicatorNDU();
            load(ndu, symbol, bars[0].BarStartTime, bars[bars.Count - 1].BarStartTime);
            foreach (BarData bar in bars)
            {
                values.Add(processBar(ndu, bar.BarStartTime));
            }
            return values;
        }
    }
}
