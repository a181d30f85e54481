using System;
using System.Collections.Generic;
using RightEdge.Common;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// What a trading system checks before it holds a symbol on a bar: listing on a major
    /// exchange, whether the bar is a padded one, and the last quoted and first-notice dates.
    /// </summary>
    [Serializable]
    public class PortfolioFunctions
    {
        public PortfolioFunctions()
        {
        }

        public List<double> MajorExchangeListed(SymbolFreq symbol, IList<BarData> bars)
        {
            return AlvolixTimeSeries.Series(symbol, bars, (ndu, s, start, end) => ndu.GetMajorExchangeListed(s, start, end), (ndu, t) => ndu.ProcessBarMajorExchangeListed(t));
        }

        public List<double> PaddingStatus(SymbolFreq symbol, IList<BarData> bars)
        {
            return AlvolixTimeSeries.Series(symbol, bars, (ndu, s, start, end) => ndu.GetPaddingStatus(s, start, end), (ndu, t) => ndu.ProcessBarPaddingStatus(t));
        }

        public DateTime GetSecondLastQuotedDate(string symbol) { return new AlvolixIndicatorNDU().GetSecondLastQuotedDate(symbol); }

        public DateTime GetPriorDayFND(string symbol) { return new AlvolixIndicatorNDU().GetPriorDayFND(symbol); }
    }
}
