namespace Obveren.Metastock.Utils
{
	/// <summary>
	/// One bar as the exporter fills it: d is the whole OLE Automation date, then open, high, low,
	/// close, volume and the extra (open interest) value.
	/// </summary>
	public struct MsOhlcData
	{
		public int d;
		public float o, h, l, c, v, i;
	}
}
