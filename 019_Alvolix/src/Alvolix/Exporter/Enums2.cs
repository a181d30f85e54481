/*
 * Plain enums for folder overwrite format, folder check state and how totals are counted.
 */
namespace Alvolix.Exporter
{
	public enum FolderOverwriteType
	{
		ASCII,
		MetaStock
	}
	public enum FolderCheckState
	{
		Unchecked,
		Checked,
		Delete
	}
	public enum TotalPercentType
	{
		AssetRecordCount,
		PercentOfGroups
	}
}
