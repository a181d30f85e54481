using System;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// The combined dilution and distribution of one ex-date: its own factors, the cumulative
        /// factors of it and every later ex-date, and the distribution amounts.
        /// </summary>
        internal class RecDilDividendFactor
        {
            public int Assetid;
            public DateTime exDate;
            public DateTime entitleDate;
            public double dilFactorPrice = 1;
            public double dilFactorVolume = 1;
            public double cumdilFactorPrice = 1;
            public double cumdilFactorVolume = 1;
            public double OrdinaryDistribution;
            public double SpecialDistribution;
            public double TotalDistribution;
        }
    }
}
