/*
 * Enums for lock-check results, locked-file states, which targets to check for locks, and the kind
 * of watchlist owner.
 */
namespace Alvolix.Exporter.GenericExport
{
	public enum LockDatabaseStateResult
	{
		Locked,
		FlipLocked,
		Error
	}

	public enum LockedFileState
	{
		GeneralLocked,
		FileLocked,
		FolderLocked,
		MetastockLocked,
		Unlocked
	}

	public enum TargetLockCheck
	{
		All,
		Metastock,
		MSSMart
	}

	internal enum TypeOfWatchlistOwner
	{
		Package,
		Watchlist
	}
}
