using System.ComponentModel;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Classification Research Schemes
    /// </summary>
    public enum ClassificationScheme
    {
        /// <summary>
        /// GICS Classification
        /// </summary>
        GICS = 1,

        /// <summary>
        /// GlobalIndustryClassificationStandard Classification
        /// </summary>
        GlobalIndustryClassificationStandard = 1,

        /// <summary>
        /// DJCS Classification
        /// </summary>
        DJCS = 2,

        /// <summary>
        /// DowJonesClassificationSystem Classification
        /// </summary>
        DowJonesClassificationSystem = 2,

        /// <summary>
        /// ICB Classification
        /// </summary>
        ICB = 3,

        /// <summary>
        /// IndustryClassificationBenchmark Classification
        /// </summary>
        IndustryClassificationBenchmark = 3,

        /// <summary>
        /// NAICS1997 Classification
        /// </summary>
        NAICS1997 = 4,

        /// <summary>
        /// NorthAmericanIndustryClassificationSystem1997 Classification
        /// </summary>
        NorthAmericanIndustryClassificationSystem1997 = 4,

        /// <summary>
        /// EllaRelFuturesClassification Classification
        /// </summary>
        EllaRelFuturesClassification = 5,

        /// <summary>
        /// EllaRelStockMarketIndex Classification
        /// </summary>
        EllaRelStockMarketIndexClassification = 6,

        /// <summary>
        /// EllaRelETFClassification Classification
        /// </summary>
        EllaRelETFClassification = 7,

        /// <summary>
        /// ASXManagedFunds Classification
        /// </summary>
        ASXManagedFunds = 8,

        /// <summary>
        /// TRBC Classification
        /// </summary>
        TRBC = 9,

        /// <summary>
        /// ThomsonReutersBusinessClassification Classification
        /// </summary>
        ThomsonReutersBusinessClassification = 9,

        /// <summary>
        /// RefinitivBusinessClassification Classification
        /// </summary>
        RefinitivBusinessClassification = 9,

        /// <summary>
        /// RBC Classification
        /// </summary>
        RBC = 9,

        /// <summary>
        /// SIC1987 Classification
        /// </summary>
        SIC1987 = 10,

        /// <summary>
        /// StandardIndustrialClassification1987 Classification
        /// </summary>
        StandardIndustrialClassification1987 = 10,


        /// <summary>
        /// US OTC Tiers
        /// </summary>
        USOTCTiers = 11,

        /// <summary>
        /// Index Family
        /// </summary>
        IndexFamily = 12,

        /// <summary>
        /// Index Geography
        /// </summary>
        IndexGeography = 13,

        /// <summary>
        /// EllaRelCashCommodiities Classification
        /// </summary>
        EllaRelCashCommodiitiesClassification = 14,

        /// <summary>
        /// EllaRelDerivativesAvailable Classification
        /// </summary>
        EllaRelDerivativesAvailable = 15

    }

    /// <summary>
    /// Result Structure for a ClassificationScheme e.g. GICS
    /// </summary>
    public enum ClassificationResult
    {
        /// <summary>
        /// "Classification Id"
        /// </summary>
        ClassificationId = 0,

        /// <summary>
        /// "Name"
        /// </summary>
        Name = 1,

        /// <summary>
        /// "Description"
        /// </summary>
        Description = 2,
    };
}
