/*
 * Export back-end contract: a task integrity check plus bool-returning folder operations for
 * symbol changes, cleanup, writing assets and writing index files.
 */
namespace Alvolix.Exporter.GenericExport.Interfaces
{
	internal interface IGenericExporter
	{
		bool PerformIntegrityCheck(AlvolixTaskClass etask);
		bool CheckSymbolFolderChanges(GenericExportFolderControl folderController);
		bool CleanupExportedAssets(GenericExportFolderControl folderController);
		bool WriteNewExportedAssets(GenericExportFolderControl folderController);
		bool WriteIndexFiles(GenericExportFolderControl folderController);
	}
}
