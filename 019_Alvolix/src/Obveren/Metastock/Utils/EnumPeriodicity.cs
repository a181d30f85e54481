/*
 * Daily, weekly or monthly periodicity, numbered from 0 for daily.
 */
namespace Obveren.Metastock.Utils
{
	public enum EnumPeriodicity
	{
		daily,
		weekly,
		monthly
	}
}
