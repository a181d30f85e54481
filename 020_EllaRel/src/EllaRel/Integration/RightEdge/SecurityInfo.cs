using System;

namespace EllaRel.Integration.RightEdge
{
    /// <summary>
    /// A security's descriptive data from the vendor database: summaries, web site, domicile,
    /// fundamentals and classifications.
    /// </summary>
    [Serializable]
    public class SecurityInfo
    {
        private AlvolixIndicatorNDU ndu = new AlvolixIndicatorNDU();

        public SecurityInfo()
        {
        }

        public string GetBusinessSummary(string symbol) { return ndu.GetBusinessSummary(symbol); }

        public string GetBusinessSummaryLastUpdate(string symbol) { return ndu.GetBusinessSummaryLastUpdate(symbol); }

        public string GetFinancialSummary(string symbol) { return ndu.GetFinancialSummary(symbol); }

        public string GetWebSite(string symbol) { return ndu.GetWebSite(symbol); }

        public string GetDomicile(string symbol) { return ndu.GetDomicile(symbol); }

        public double? GetFundamentals(string symbol, string field) { return ndu.GetFundamentals(symbol, field); }

        public DateTime? GetFundamentalsDate(string symbol, string field) { return ndu.GetFundamentalsDate(symbol, field); }

        public int GetAssetid(string symbol) { return ndu.GetAssetid(symbol); }

        public string GetClassification(string symbol, string scheme, string classificationResultType)
        {
            return ndu.GetClassification(symbol, scheme, classificationResultType);
        }

        public string GetClassificationAtLevel(string symbol, string scheme, string classificationResultType, int level)
        {
            return ndu.GetClassificationAtLevel(symbol, scheme, classificationResultType, level);
        }

        public string GetCurrentIndustryIndexSymbol(string symbol, string indexfamily, int level, string indextype)
        {
            return ndu.GetCurrentIndustryIndexSymbol(symbol, indexfamily, level, indextype);
        }
    }
}
