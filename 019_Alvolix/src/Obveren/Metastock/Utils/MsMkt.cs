using System;
using System.IO;
using Obveren.Metastock.Utils.Extensions;

namespace Obveren.Metastock.Utils
{
	/// <summary>
	/// The data file of the folder's current entry: F&lt;n&gt;.DAT (F&lt;n&gt;.MWD above 255). The
	/// file starts with a header record of the record's size (28 bytes for seven fields) whose
	/// bytes 2-3 hold the number of records plus one; the bars follow as MBF singles.
	/// </summary>
	public class MsMkt
	{
		readonly MsDirEntry entry;
		MetaStockOHLCRecords records = new MetaStockOHLCRecords(0);

		public int IndexNumber { get; private set; }
		public string datFilePath { get; private set; }

		public MsMkt(ref MsDir dir, EnumPeriodicity periodicity)
		{
			entry = dir.Entry;
			entry.TimeFrame = periodicity == EnumPeriodicity.weekly ? 'W' : periodicity == EnumPeriodicity.monthly ? 'M' : 'D';
			IndexNumber = entry.FileNr;
			datFilePath = Path.Combine(dir.DirPath, "F" + IndexNumber + (IndexNumber > 255 ? ".MWD" : ".DAT"));
		}

		public void BulkLoad(MetaStockOHLCRecords bars)
		{
			records = bars;
		}

		/// <summary>
		/// Writes the data file and sets the entry's first and last dates for MsDir.Save.
		/// </summary>
		public void Save()
		{
			const int recLen = MetastockOhlcRecord.FieldCount * 4;
			using (BinaryWriter w = new BinaryWriter(File.Create(datFilePath)))
			{
				w.Write((ushort)0);
				w.Write((ushort)(records.Count + 1));
				w.Write(new byte[recLen - 4]);
				foreach (MetastockOhlcRecord rec in records)
				{
					foreach (uint field in rec.msd)
						w.Write(field);
				}
			}
			if (records.Count > 0)
			{
				entry.FirstDate = DateTime.FromOADate(records[0].dtd.d).ToMsDate();
				entry.LastDate = DateTime.FromOADate(records[records.Count - 1].dtd.d).ToMsDate();
			}
		}
	}
}
