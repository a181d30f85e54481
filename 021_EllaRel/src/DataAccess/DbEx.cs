using System;
using System.Collections.Generic;
using EllaRel;
using EllaRel.DataAccess;

namespace EllaRel.DataAccess
{
	/// <summary>Used for price data </summary>
	/// <remarks> OHLCV are nulls, no nan values allowed</remarks>
	/// <remarks> This class replaces the struct - it is typesafe (can't use the same field for multiple tasks)</remarks>
	[Serializable]
	class RecOHLCEx
	{
		/// <summary>AssetID</summary>
		public long AssetID;
		/// <summary>Key field - Date</summary>
		public DateTime Date;
		/// <summary>Open price for the Date</summary>
		public float? Open;
		/// <summary>High price for the Date</summary>
		public float? High;
		/// <summary>Low price for the Date</summary> 
		public float? Low;
		/// <summary>Close price for the Date</summary>
		public float? Close;
		/// <summary>Volume for the Date</summary>
		public float? Volume;
		/// <summary>Auxillary price field 1 for the Date</summary> 
		public float? Aux1;
		/// <summary>Auxillary price field 2 for the Date</summary> 
		public float? Aux2;
		/// <summary>Data status for the Date</summary> 
		public int? Status;

		/// <summary>
		/// Leaves every nullable field null, AssetID at 0 and Date at DateTime.MinValue.
		/// </summary>
		public RecOHLCEx() { }

		/// <param name="date">Sets Date value</param>
		/// <param name="open">Sets Open price value</param>
		/// <param name="high">Sets High price value</param>
		/// <param name="low">Sets Low price value</param>
		/// <param name="close">Sets Close price value</param>
		/// <param name="volume">Sets Volume value</param>
		/// <param name="aux1">Sets Auxillary price value 1</param>
		/// <param name="aux2">Sets Auxillary price value 2</param>
		/// <param name="status">Sets Data status value</param>		
		public RecOHLCEx(DateTime date, float? open, float? high, float? low, float? close, float? volume, float? aux1, float? aux2, int? status)
		{
			// This overload leaves AssetID at 0, so use the other one when the record must carry
			// its asset.
			Date = date;
			Open = open;
			High = high;
			Low = low;
			Close = close;
			Volume = volume;
			Aux1 = aux1;
			Aux2 = aux2;
			Status = status;
		}

		/// <param name="assetid">Sets AssetID value</param>
		/// <param name="date">Sets Date value</param>
		/// <param name="open">Sets Open price value</param>
		/// <param name="high">Sets High price value</param>
		/// <param name="low">Sets Low price value</param>
		/// <param name="close">Sets Close price value</param>
		/// <param name="volume">Sets Volume value</param>
		/// <param name="aux1">Sets Auxillary price value 1</param>
		/// <param name="aux2">Sets Auxillary price value 2</param>
		/// <param name="status">Sets Data status value</param>		
		public RecOHLCEx(int assetid, DateTime date, float? open, float? high, float? low, float? close, float? volume, float? aux1, float? aux2, int? status)
		{
			// The int id is widened into the long AssetID field.
			AssetID = assetid;
			Date = date;
			Open = open;
			High = high;
			Low = low;
			Close = close;
			Volume = volume;
			Aux1 = aux1;
			Aux2 = aux2;
			Status = status;
		}
	}

	/// <summary>Used for Dividend Events</summary>
	/// <remarks> There are U.S. and Australian Event Types</remarks>
	/// <remarks> This class replaces the struct - it is typesafe (can't use the same field for multiple tasks)</remarks>
	[Serializable]
	class RecDilutionEx
	{
		/// <summary>RecordID</summary>
		public int DilId;
		/// <summary>AssetID</summary>
		public int AssetId;
		/// <summary>Ex date for the Dilution event (or the major of a special double date)</summary>
		public DateTime ExDate;
		/// <summary>Dilutio event Type</summary>
		/// <remarks>1 = Shares Distribution, Australian (SPP docs)</remarks>
		/// <remarks>2 = Share Split, Australian (ASX Announcement)</remarks>
		/// <remarks>5 = Rights Issued </remarks>
		/// <remarks>9 = Share Split, U.S. (Quandl)</remarks>
		public int DilType;
		/// <summary>Dilution Factor</summary>
		public double DilFact;
		/// <summary>Dilution Factor inclusive of all distributions</summary>
		public double TrDilFact;
		/// <summary>
		/// Free-text reasons, which have no counterpart in the fixed-size RecDilution record.
		/// </summary>
		public string Reason;
		public string TrReason;
		public double SpecialDistribution;
		public double TotalDistribution;

		public RecDilutionEx() { }
	}

	/// <summary>
	/// Lists the blocks to be added from a journal, one list per kind of database. Entries stay in
	/// the order they were added.
	/// </summary>
	[Serializable]
	class JournalDBControlFile
	{
		public List<JournalBlockToAdd> PriceBlocks = new List<JournalBlockToAdd>();
		public List<JournalBlockToAdd> DilutionBlocks = new List<JournalBlockToAdd>();
		public List<JournalBlockToAdd> ICHBlocks = new List<JournalBlockToAdd>();

		/// <summary>
		/// No duplicate check: the same asset and start date can be queued more than once.
		/// </summary>
		public void AddPriceBlock(long assetid, CobraDateTimeRecordstatus startDate)		{ PriceBlocks.Add(new JournalBlockToAdd(assetid, startDate)); }
		public void AddDilutionBlock(long assetid, CobraDateTimeRecordstatus startDate)	{ DilutionBlocks.Add(new JournalBlockToAdd(assetid, startDate)); }
		public void AddICHBlock(long assetid, CobraDateTimeRecordstatus startDate)		{ ICHBlocks.Add(new JournalBlockToAdd(assetid, startDate)); }
	}

	/// <summary>
	/// ID is a long here even though the fixed-size records hold int ids.
	/// </summary>
	[Serializable]
	class JournalBlockToAdd
	{
		public CobraDateTimeRecordstatus StartDate;
		public long ID;

		/// <summary>
		/// The id comes first and the start date second, the reverse of the field order.
		/// </summary>
		public JournalBlockToAdd(long id, CobraDateTimeRecordstatus startDate)
		{
			ID = id;
			StartDate = startDate;
		}
	}

}
