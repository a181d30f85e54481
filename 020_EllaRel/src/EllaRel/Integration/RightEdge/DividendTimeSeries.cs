using System;
using RightEdge.Common;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// The dividend paid on each bar's date (ex-date), 0 on the other bars.
    /// </summary>
    [Serializable]
    public class DividendTimeSeries : AlvolixTimeSeries
    {
        public DividendTimeSeries()
        {
        }

        private protected override void Load(AlvolixIndicatorNDU ndu, SymbolFreq symbol, DateTime start, DateTime end)
        {
            ndu.GetDividends(symbol, start, end);
        }

        private protected override double ProcessBar(AlvolixIndicatorNDU ndu, DateTime barTime)
        {
            return ndu.ProcessBarDividend(barTime);
        }
    }
}
