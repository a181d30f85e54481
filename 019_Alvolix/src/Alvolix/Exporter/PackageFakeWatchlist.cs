namespace Alvolix.Exporter
{
	/// <summary>
	/// A package watch list (.wlh) with the package name and the output folder decoded from its
	/// file name.
	/// </summary>
	public class PackageFakeWatchlist
	{
		public string PackageName;
		public string FolderPath;
		public EllaRel.DataAccess.Watchlist WLPointer;

		public PackageFakeWatchlist(string packageName, string folderPath, int status, uint packageTypes, EllaRel.DataAccess.Watchlist wl, uint databaseUpdates)
		{
			PackageName = packageName;
			FolderPath = folderPath;
			WLPointer = wl;
		}
	}
}
