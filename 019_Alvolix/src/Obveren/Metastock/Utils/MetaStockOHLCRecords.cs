using System.Collections.Generic;

namespace Obveren.Metastock.Utils
{
	/// <summary>
	/// The bars of one security in date order, as MsMkt writes them.
	/// </summary>
	public class MetaStockOHLCRecords : List<MetastockOhlcRecord>
	{
		public MetaStockOHLCRecords(int capacity) : base(capacity)
		{
		}

		public void Append(ref MetastockOhlcRecord record)
		{
			Add(record);
		}
	}
}
