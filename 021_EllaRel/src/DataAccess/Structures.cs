using System;
using System.Runtime.InteropServices;

namespace EllaRel.DataAccess
{
	/// <summary>Used to return a single date, value indicator</summary>
	/// <remarks>This class replaces the struct - it is typesafe (can't use the same field for multiple tasks)</remarks>
	[ComVisible(false)]
	[System.Runtime.Serialization.DataContractAttribute]
	public class RecIndicator
	{
		/// <summary>
		/// The contract member names come from the field names, so renaming Date or value changes
		/// the serialized form.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute]
		public DateTime Date;
		[System.Runtime.Serialization.DataMemberAttribute]
		public double? value;

		public RecIndicator() {}

		public RecIndicator(DateTime date, double? val)
		{
			Date = date;
			value = val;
		}
	}

	/// <summary>Used for price data </summary>
	/// <remarks> OHLCV are nulls, no nan values allowed</remarks>
	/// <remarks> This class replaces the struct - it is typesafe (can't use the same field for multiple tasks)</remarks>
	[ComVisible(false)]
	[System.Runtime.Serialization.DataContractAttribute]
	public class RecOHLC
	{
		/// <summary>Key field - Date</summary>
		[System.Runtime.Serialization.DataMemberAttribute]
		public DateTime Date;
		/// <summary>Open price for the Date</summary>
		[System.Runtime.Serialization.DataMemberAttribute]
		public float? Open;
		/// <summary>High price for the Date</summary>
		[System.Runtime.Serialization.DataMemberAttribute]
		public float? High;
		/// <summary>Low price for the Date</summary> 
		[System.Runtime.Serialization.DataMemberAttribute]
		public float? Low;
		/// <summary>Close price for the Date</summary>
		[System.Runtime.Serialization.DataMemberAttribute]
		public float? Close;
		/// <summary>Volume for the Date</summary>
		[System.Runtime.Serialization.DataMemberAttribute]
		public float? Volume;
		/// <summary>Auxillary price field 1 for the Date</summary> 
		[System.Runtime.Serialization.DataMemberAttribute]
		public float? Aux1;
		/// <summary>Auxillary price field 2 for the Date</summary> 
		[System.Runtime.Serialization.DataMemberAttribute]
		public float? Aux2;
		/// <summary>Auxillary price field 3 for the Date</summary> 
		[System.Runtime.Serialization.DataMemberAttribute]
		public float? Aux3;
		/// <summary>Data status for the Date</summary> 
		[System.Runtime.Serialization.DataMemberAttribute]
		public int? Status;

		/// <summary>Use Aux1</summary>
		/// <remarks>Deprecated: not relevant for U.S. stocks - value returns data of Aux1 field</remarks>
		[Obsolete("Turnover is deprecated, please use Aux1 instead.")]
		public float? TurnOver
		{
			// Read-only; to set turnover, assign Aux1.
			get { return Aux1; }
		}
		/// <summary>
		/// Leaves all prices and Status null, and Date at DateTime.MinValue.
		/// </summary>
		public RecOHLC() { }

		/// <param name="date">Sets Date value</param>
		/// <param name="open">Sets Open price value</param>
		/// <param name="high">Sets High price value</param>
		/// <param name="low">Sets Low price value</param>
		/// <param name="close">Sets Close price value</param>
		/// <param name="volume">Sets Volume value</param>
		/// <param name="turnover">Sets Auxillary price value 1</param>
		/// <param name="status">Sets Data status value</param>		
		public RecOHLC(DateTime date, float? open, float? high, float? low, float? close, float? volume, float? turnover, int? status)
		{
			// The turnover goes into Aux1, and Aux2 and Aux3 stay null.
			Date = date;
			Open = open;
			High = high;
			Low = low;
			Close = close;
			Volume = volume;
			Aux1 = turnover;
			Status = status;
		}

		/// <param name="date">Sets Date value</param>
		/// <param name="open">Sets Open price value</param>
		/// <param name="high">Sets High price value</param>
		/// <param name="low">Sets Low price value</param>
		/// <param name="close">Sets Close price value</param>
		/// <param name="volume">Sets Volume value</param>
		/// <param name="aux1">Sets Auxillary price value 1</param>
		/// <param name="aux2">Sets Auxillary price value 2</param>
		/// <param name="aux3">Sets Auxillary price value 3</param>
		/// <param name="status">Sets Data status value</param>		
		public RecOHLC(DateTime date, float? open, float? high, float? low, float? close, float? volume, float? aux1, float? aux2, float? aux3, int? status)
		{
			// Unlike RecOHLCEx, this record carries a third auxiliary value.
			Date = date;
			Open = open;
			High = high;
			Low = low;
			Close = close;
			Volume = volume;
			Aux1 = aux1;
			Aux2 = aux2;
			Aux3 = aux3;
			Status = status;
		}
	}

	/// <summary>Returns details from Msfile table of EllaRel</summary>
	[ComVisible(false)]
	class RecMsFileDetails
	{
		/// <summary>AssetID corresponding to FileName value</summary>
		public int AssetID;
		/// <summary>Filename corresponding to the AssetID</summary>
		public string FileName;
		public int Size;
		public int fn;
	}
}
