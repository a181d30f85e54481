/*
 * Pairs a source name and symbol with a temporary backup location, collected in a plain list type.
 */
namespace Alvolix.Exporter.GenericExport.Metastock.ExternalLibraries
{
	class MWSClass
	{
		/// <summary>
		/// The constructor does not set this, so it stays 0 until assigned.
		/// </summary>
		public int AssetId;
		public string SourceName;
		public string Symbol;
		public string TempBackupLocation;

		public MWSClass(string sourceName, string symbol, string tempLocation)
		{
			this.SourceName = sourceName;
			this.Symbol = symbol;
			this.TempBackupLocation = tempLocation;
		}
	}

	class MWSCollection : System.Collections.Generic.List<MWSClass>
	{
	}
}
