/*
 * Holds one export task's settings as a serializable object: watchlists and packages to export,
 * field choices, formatting, record range, folder layout and run state. Fields added later carry
 * OptionalField with a version. On load, SetDesearlizeDefaults runs first and gives those fields
 * defaults. Stored values then overwrite the defaults. OnDeserializedMethod runs last and moves
 * any names from DatabaseNameList into PackageNameList.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using EllaRel.DataAccess;

namespace Alvolix.Exporter
{
	/// <summary>
	/// Field initializers such as Extension, IsEnabled and LastRun apply only to newly constructed
	/// objects. Formatter deserialization does not run them, so loaded values come from the stream
	/// or from SetDesearlizeDefaults.
	/// </summary>
	[Serializable]
	public class AlvolixTaskClass
	{
		public List<string> WatchlistNameList = new List<string>();
		public List<string> DatabaseNameList = new List<string>();
		public List<AlvolixFields> Fields = new List<AlvolixFields>();
		public string Name;
		public string Extension = "csv";
		public PaddingType DatePadding;
		public AdjustmentType PriceVolAdj;
		public string DummyTimeValue;
		public bool OutputEmptyFields;
		public string DateFormat;
		public FieldDelimiterTypes FieldDelim;
		public int FieldWidth;
		public int DecimalSeperator;
		public bool WrapFieldInQuotes;
		public bool InsertHeaderRow;
		public AlvolixExportRecordRange ExportRecordRange;
		public int LastRecordsCount;
		public DateTime StartDate;
		public DateTime EndDate;
		public string DestinationFolder;
		public bool RefreshSubFolders;
		public bool ExportNamesDotText;
		public bool IsEnabled = true;
		public DateTime LastRun = DateTime.MinValue;
		[OptionalField(VersionAdded=2)]
		public int Periodicity;
		[OptionalField(VersionAdded = 3)]
		public OutputFileFormatTypes OutputFormat;
		[OptionalField(VersionAdded = 3)]
		public bool DivideEquitiesIntoExchangeFolders;
		[OptionalField(VersionAdded = 3)]
		public bool DivideEquitiesIntoAZSubFolders;
		[OptionalField(VersionAdded = 3)]
		public bool DivideIndicesIntoIndexTypeFolders;
		[OptionalField(VersionAdded = 3)]
		public FutureMarketFolderStructureTypes FutureMarketFolderStructureTypes;
		[OptionalField(VersionAdded = 3)]
		public List<GenericExportFolderControl> DataFolders;

		// create a list of packages by name instead
		[OptionalField(VersionAdded = 4)]
		public List<string> PackageNameList = new List<string>();

		[OptionalField(VersionAdded = 5)]
		public bool IsDirty;

		[OptionalField(VersionAdded = 6)]
		public bool UserFlippedFolderSettings = false;

		[OptionalField(VersionAdded = 7)]
		public string UserFlippedFolderNames;

		[OptionalField(VersionAdded = 8)]
		public bool FLIP_DivideEquitiesIntoAZSubFolders;

		/// <summary>
		/// Like the field above, this has an OptionalField attribute, so older files that lack it
		/// load with the default.
		/// </summary>
		[OptionalField(VersionAdded = 8)]
		public FutureMarketFolderStructureTypes FLIP_FutureMarketFolderStructureTypes;

		[OptionalField(VersionAdded = 9)]
		public bool Upgraded_v149;

		[OnDeserialized]
		internal void OnDeserializedMethod(StreamingContext context)
		{
			// Runs after every stored field is set. Example: a file with DatabaseNameList {A, B}
			// and no PackageNameList loads with PackageNameList {A, B} and an empty
			// DatabaseNameList.
			if (DatabaseNameList.Count > 0)
			{
				foreach (string databaseName in DatabaseNameList)
				{
					this.PackageNameList.Add(databaseName);
				}
				// Clearing makes the move one-way, so saving and loading again does not copy the
				// same names a second time.
				DatabaseNameList.Clear();
			}
		}

		/// <summary>
		/// Runs before stored values are read, so each assignment here survives only when the
		/// stream lacks that field.
		/// </summary>
		[OnDeserializing]
		void SetDesearlizeDefaults(StreamingContext sc)
		{
			Periodicity = 0;
			OutputFormat = OutputFileFormatTypes.Text;
			DivideEquitiesIntoExchangeFolders = false;
			DivideEquitiesIntoAZSubFolders = false;
			DivideIndicesIntoIndexTypeFolders = false;
			FutureMarketFolderStructureTypes = FutureMarketFolderStructureTypes.ExchangeFolders;
			// A new list is needed because initializers do not run on load. Without it, an older
			// stream would leave this null and the Add in OnDeserializedMethod would throw.
			PackageNameList = new List<string>();
			DataFolders = new List<GenericExportFolderControl>();
			IsDirty = true; //set it to true. For files saved in the past they all need recalc.

			UserFlippedFolderSettings = false;
			FLIP_DivideEquitiesIntoAZSubFolders = false;
			// The flip default is DontDivideFutures, while the plain structure default above is
			// ExchangeFolders.
			FLIP_FutureMarketFolderStructureTypes = FutureMarketFolderStructureTypes.DontDivideFutures;
		}
	}
}
