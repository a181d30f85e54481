using System;

namespace Obveren.Metastock.Utils.Extensions
{
	/// <summary>
	/// Number and date forms of the MetaStock files: the MASTER and data files hold single
	/// precision values in Microsoft Binary Format (MBF) and dates as YYYMMDD (year less 1900).
	/// </summary>
	public static class MsFormatExtensions
	{
		/// <summary>
		/// IEEE single to MBF single: the exponent moves to the high byte with a bias of 129
		/// instead of 127 and the sign sits below it. Zero and values too small for MBF give 0.
		/// </summary>
		public static uint ToMbf(this float value)
		{
			uint ieee = BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
			uint exponent = (ieee >> 23) & 0xFF;
			if (exponent == 0)
				return 0;
			if (exponent > 253)
				exponent = 253;
			return ((exponent + 2) << 24) | ((ieee >> 31) << 23) | (ieee & 0x7FFFFF);
		}

		/// <summary>
		/// A date as MetaStock stores it: (year - 1900) * 10000 + month * 100 + day, so
		/// 2024-03-05 is 1240305.
		/// </summary>
		public static float ToMsDate(this DateTime date)
		{
			return (date.Year - 1900) * 10000 + date.Month * 100 + date.Day;
		}
	}
}
