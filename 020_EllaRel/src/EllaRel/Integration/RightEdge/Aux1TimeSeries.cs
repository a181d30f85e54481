using System;
using RightEdge.Common;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// The bar's first auxiliary field, -999 on a bar without one.
    /// </summary>
    [Serializable]
    public class Aux1TimeSeries : AlvolixTimeSeries
    {
        public Aux1TimeSeries()
        {
        }

        private protected override void Load(AlvolixIndicatorNDU ndu, SymbolFreq symbol, DateTime start, DateTime end)
        {
            ndu.GetAux1(symbol, start, end);
        }

        private protected override double ProcessBar(AlvolixIndicatorNDU ndu, DateTime barTime)
        {
            return ndu.ProcessBarAux1(barTime);
        }
    }
}
