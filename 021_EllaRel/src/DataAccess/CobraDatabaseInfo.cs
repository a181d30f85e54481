/*
 * Two serializable data holders: CobraDatabaseInfo describes one database and carries a list of
 * LastUpdateClass entries, each holding an item's edition, date range and timestamp.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EllaRel.DataAccess
{
	[Serializable]
	public class LastUpdateClass
	{
		public string Item;

		public double Edition = 0;

		public double EditionID = 0;

		public string FriendlyEdition;

		public int FirstDate = 0;

		public int LastDate = 0;

		public long Timestamp = 0;

		public string EditionType;
	}

	[Serializable]
	public class CobraDatabaseInfo
	{
		public int DbId = 0;

		public string Name;

		public string DbName;

		public string Length;

		public int DbOrder = 0;

		public DateTime GenerationDate;

		/// <summary>
		/// Starts as an empty list, so a newly constructed instance can take entries without a null
		/// check.
		/// </summary>
		public List<LastUpdateClass> TablesLastUpdated = new List<LastUpdateClass>();

		public bool Corrupt = false;

		public int SchemaVersion = 13;
	}
}
