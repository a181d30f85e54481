using System;
using RightEdge.Common;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// The close as traded, before any adjustment, for each bar.
    /// </summary>
    [Serializable]
    public class OriginalCloseTimeSeries : AlvolixTimeSeries
    {
        public OriginalCloseTimeSeries()
        {
        }

        private protected override void Load(AlvolixIndicatorNDU ndu, SymbolFreq symbol, DateTime start, DateTime end)
        {
            ndu.GetUnadjustedClose(symbol, start, end);
        }

        private protected override double ProcessBar(AlvolixIndicatorNDU ndu, DateTime barTime)
        {
            return ndu.ProcessBarUnadjustedClose(barTime);
        }
    }
}
