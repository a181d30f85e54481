using Alvolix.Exporter.GenericExport.Metastock.ExternalLibraries;

namespace Alvolix.Exporter.GenericExport
{
	/// <summary>
	/// The "MSLocal" task format: the same MetaStock folders as the MetaStock format, written by
	/// the same exporter.
	/// </summary>
	public class MetastockLocalExportController : MetastockExportController
	{
		public MetastockLocalExportController(string dataPath) : base(dataPath)
		{
		}
	}
}
