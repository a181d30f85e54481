/*
 * Serializable option enums for the exporter: which records to export, folder kinds, output
 * formats, field delimiters, and how futures and other assets are split into folders.
 */
namespace Alvolix.Exporter
{
	[System.Serializable]
	public enum AlvolixExportRecordRange
	{
		All,
		/// <summary>
		/// Alias with the same value 0 as All, so both names compare equal.
		/// </summary>
		AllRecords = All,
		Last,
		DateRange,
		DateFrom
	}

	[System.Serializable]
	public enum FolderDataType
	{
		Database,
		Watchlist,
		Package
	}

	[System.Serializable]
	public enum GenericExportFormat
	{
		Text,
		MetaStockLegacy
	}

	[System.Serializable]
	public enum FutureMarketFolderStructureTypes
	{
		DontDivideFutures,
		ExchangeFolders,
		CommodityLikeFolders,
		FutureFolders
	}

	[System.Serializable]
	public enum FieldDelimiterTypes
	{
		COMMA,
		TAB,
		SEMICOLON,
		COLON,
		SPACE,
		FixedWidth
	}

	[System.Serializable]
	public enum SubDivisionType
	{
		Alphabetical,
		IndicesType,
		FuturesExchanges,
		FuturesCommoditys
	}

	[System.Serializable]
	public enum OutputFileFormatTypes
	{
		[System.ComponentModel.Description("ASCII")]
		Text,

		[System.ComponentModel.Description("MS")]
		MetastockLegacy,

		/// <summary>
		/// Alias of MetastockLegacy sharing value 1, so MetastockLocal gets 2.
		/// </summary>
		[System.ComponentModel.Description("MS")]
		Metastock971 = MetastockLegacy,

		[System.ComponentModel.Description("MSLocal")]
		MetastockLocal
	}
}
