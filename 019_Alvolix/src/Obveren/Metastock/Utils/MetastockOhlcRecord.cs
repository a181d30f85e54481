using System;
using Obveren.Metastock.Utils.Extensions;

namespace Obveren.Metastock.Utils
{
	/// <summary>
	/// One bar of a MetaStock data file: dtd holds the values, makeMsd turns them into the seven
	/// MBF fields of the file (date, open, high, low, close, volume, open interest).
	/// </summary>
	public struct MetastockOhlcRecord
	{
		public const int FieldCount = 7;

		public MsOhlcData dtd;
		public uint[] msd;

		public void makeMsd()
		{
			msd = new uint[]
			{
				DateTime.FromOADate(dtd.d).ToMsDate().ToMbf(),
				dtd.o.ToMbf(), dtd.h.ToMbf(), dtd.l.ToMbf(), dtd.c.ToMbf(), dtd.v.ToMbf(), dtd.i.ToMbf()
			};
		}
	}
}
