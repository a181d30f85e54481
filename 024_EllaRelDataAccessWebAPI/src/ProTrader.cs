/*
 * Plain data classes with public fields for a security's metadata and its price bars. They nest
 * into a result that carries the symbol, asset id, time frame, metadata and a list of bars.
 */
using System;
using System.Collections.Generic;

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// Numeric metadata defaults to null and text fields default to empty strings, so unset numbers
    /// stay distinct from zero.
    /// </summary>
    public class ProTraderMetadata
    {
        public double? marketCap = null;
        public double? peRatio = null;
        public double? eps = null;
        public double? earningYield = null;
        public double? frankedPct = null;
        public double? issue = null;
        public double? dividendRate = null;
        public double? dividendYield = null;

        public double? return1m = null;
        public double? return3m = null;
        public double? return6m = null;
        public double? return12m = null;

        public string exchange = "";
        public string category = "";
        public string sector = "";
        public string tradingBasis = "";
    }

    /// <summary>
    /// Each bar value is a nullable float, while date is a non-nullable DateTime.
    /// </summary>
    public class ProTraderPriceRecord
    {
        public DateTime date;
        public float? open;
        public float? high;
        public float? low;
        public float? close;
        public float? volume;
        public float? value;        
    }
    public class ProTraderPrices
    {        
        public List<ProTraderPriceRecord> data;
    }

    public class ProTraderResult
    {
        public string symbol;
        public int assetID;

        public string timeFrame;

        public ProTraderMetadata metadata;        

        public List<ProTraderPriceRecord> data;
    }
}
