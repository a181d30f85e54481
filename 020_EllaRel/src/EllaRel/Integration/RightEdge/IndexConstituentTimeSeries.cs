using System;
using RightEdge.Common;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// The symbol's membership of the index named by IndexSymbol on each bar's date.
    /// </summary>
    [Serializable]
    public class IndexConstituentTimeSeries : AlvolixTimeSeries
    {
        private string indexSymbol;

        public IndexConstituentTimeSeries(string IndexSymbol)
        {
            indexSymbol = IndexSymbol;
        }

        private protected override void Load(AlvolixIndicatorNDU ndu, SymbolFreq symbol, DateTime start, DateTime end)
        {
            ndu.GetICH(symbol, indexSymbol, start, end);
        }

        private protected override double ProcessBar(AlvolixIndicatorNDU ndu, DateTime barTime)
        {
            return ndu.ProcessBarICH(barTime);
        }
    }
}
