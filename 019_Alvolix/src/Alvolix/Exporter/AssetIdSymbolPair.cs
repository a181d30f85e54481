/*
 * Pairs an asset id with its symbol and name fields; DoUpdate is not serialized and reads false
 * after loading.
 */
using System;

namespace Alvolix.Exporter
{
	[Serializable]
		public class AssetIdSymbolPair
		{
			public int AssetId;
            public string Symbol;
			public string LongSecurityName;
			public string AbbrSecurityName;
            public string ExchangeName;
            public string CommodityName;
			public string FuturesName;
			public string CleanedSymbol;
			[NonSerialized]
			public bool DoUpdate;

			/// <summary>
			/// Exchange and commodity names start as empty strings, while FuturesName stays null.
			/// </summary>
			public AssetIdSymbolPair(int assetid, string symbol, string longsecname, string shortsecname)
			{
				AssetId = assetid;
				Symbol = symbol;
				LongSecurityName = longsecname;
				AbbrSecurityName = shortsecname;
				ExchangeName = "";
                CommodityName = "";
			}

			/// <summary>
			/// Neither constructor sets CleanedSymbol, so it stays null until assigned.
			/// </summary>
			public AssetIdSymbolPair(int assetid, string symbol, string longsecname, string shortsecname, string exchangename, string commodityName,string futuresName)
			{
				AssetId = assetid;
				Symbol = symbol;
				LongSecurityName = longsecname;
				AbbrSecurityName = shortsecname;
				ExchangeName = exchangename;
                CommodityName = commodityName;
				FuturesName = futuresName;
			}
		}
}
