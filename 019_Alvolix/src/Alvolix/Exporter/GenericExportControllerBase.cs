using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alvolix.Exporter.GenericExport;
using EllaRel.DataAccess;

namespace Alvolix.Exporter
{
	/// <summary>
	/// What every export format shares: the task, cancellation, progress and message events, the
	/// exporter log, the failure bookkeeping that getFailureState turns into one result, the
	/// folder and lock helpers, and the plan of output folders for databases and packages.
	/// </summary>
	public abstract class GenericExportControllerBase
	{
		public delegate void ProgressHandler(int value);
		public delegate void EventHandler(string message);

		public event ProgressHandler Progress_SubTotal;
		public event ProgressHandler Progress_Total;
		public event EventHandler Message;
		public event EventHandler UserMessage;

		public AlvolixTaskClass NGTask;
		public string DataFolder;
		public string LogPath;
		protected string formatString;
		protected CancellationTokenSource cts = new CancellationTokenSource();
		bool cancelRequested;
		static readonly object logLock = new object();

		protected int howManyDatabasesFailed, howManyPackagesFailed, howManyWatchlistsFailed;
		protected int howManyDatabaseAreWeProcessing, howManyPackagesAreWeProcessing, howManyWatchlistsAreWeProcessing;
		protected int totalPossibleExportSections;
		protected int fileWasLockedForWrite, folderWasLockedForWrite, metastockLockedForWrite;
		protected bool allFilesWereLocked, allFilesWereLockedDueToMetastock;
		protected bool abortedFlipRequestedButFolderFilesWereLocked, flipWasRequestedButFolderWasLocked;
		protected bool failedToFlipEQUITIES, failedToFlipFUTURES;
		protected List<string> flippedFoldersThatFailedDueToLock = new List<string>();

		readonly List<string> silentFailed = new List<string>(), lockedSources = new List<string>(),
			inaccessable = new List<string>(), missing = new List<string>(), emptyWatchlists = new List<string>();

		public abstract ExportOperationResult Export(AlvolixTaskClass exportTask, int minTotalProgress, int maxTotalProgress);

		public bool Cancelled
		{
			get { return cancelRequested || cts.IsCancellationRequested; }
		}

		public void Cancel()
		{
			cancelRequested = true;
			cts.Cancel();
		}

		protected void Set_Progress_SubTotal(int percent) { Progress_SubTotal?.Invoke(percent); }
		protected void Set_Progress_Total(int percent) { Progress_Total?.Invoke(percent); }
		protected void Set_Message(string message) { Message?.Invoke(message); }

		/// <summary>
		/// Appends a dated line to Exporter.log under LogPath; a log that cannot be written is
		/// skipped.
		/// </summary>
		public void AddToExporterLog(string line)
		{
			try
			{
				lock (logLock)
				{
					Directory.CreateDirectory(LogPath);
					File.AppendAllText(Path.Combine(LogPath, "Exporter.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + line + Environment.NewLine);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>The exporter log and the user's log.</summary>
		protected void addToAllLogs(string line)
		{
			AddToExporterLog(line);
			UserMessage?.Invoke(line);
		}

		protected void addToErrorLog(string line)
		{
			AddToExporterLog(line);
		}

		#region failure bookkeeping
		// Each add returns true the first time a name is listed, so a source is counted once.
		static bool addOnce(List<string> list, string name)
		{
			lock (list)
			{
				if (list.Contains(name)) return false;
				list.Add(name);
				return true;
			}
		}

		protected bool addSilentFailDatabase(string name) { return addOnce(silentFailed, name); }
		protected bool addSilentFailWatchlist(string name) { return addOnce(silentFailed, name); }
		protected bool addLockedDatabase(string name) { return addOnce(lockedSources, name); }
		protected bool addLockedWatchlist(string name) { return addOnce(lockedSources, name); }
		protected bool addInaccessableDatabase(string name) { return addOnce(inaccessable, name); }
		protected bool addInaccessableWatchlist(string name) { return addOnce(inaccessable, name); }
		protected bool addMissingDatabase(string name) { return addOnce(missing, name); }
		protected bool addMissingWatchlist(string name) { return addOnce(missing, name); }
		protected bool addEmptyWatchlists(string name) { return addOnce(emptyWatchlists, name); }

		/// <summary>
		/// Lists the locked source. When the task asks for a new folder layout (the FLIP_ values
		/// differ from the current ones) the layout change of that kind fails and FlipLocked comes
		/// back, so the caller fails the whole source.
		/// </summary>
		protected LockDatabaseStateResult addLockedFolderOfType(FolderDataType type, string sourceName)
		{
			if (type == FolderDataType.Watchlist) addLockedWatchlist(sourceName); else addLockedDatabase(sourceName);
			bool futures = type == FolderDataType.Database && sourceName != null && getDatabaseFromName(sourceName) == Database.CommodityCashHistory;
			bool flip = futures ? NGTask.FLIP_FutureMarketFolderStructureTypes != NGTask.FutureMarketFolderStructureTypes
				: NGTask.FLIP_DivideEquitiesIntoAZSubFolders != NGTask.DivideEquitiesIntoAZSubFolders;
			if (!flip)
				return LockDatabaseStateResult.Locked;
			flipWasRequestedButFolderWasLocked = true;
			if (futures) failedToFlipFUTURES = true; else failedToFlipEQUITIES = true;
			addOnce(flippedFoldersThatFailedDueToLock, sourceName);
			return LockDatabaseStateResult.FlipLocked;
		}

		/// <summary>
		/// One result for the run: flip and lock states first, then missing sources, else Success.
		/// </summary>
		protected ExportOperationResult getFailureState()
		{
			int failed = howManyDatabasesFailed + howManyPackagesFailed + howManyWatchlistsFailed;
			int dbFailed = howManyDatabasesFailed + howManyPackagesFailed;
			int dbCount = howManyDatabaseAreWeProcessing + howManyPackagesAreWeProcessing;
			if (abortedFlipRequestedButFolderFilesWereLocked) return ExportOperationResult.AbortedFlipDueToLocks;
			if (flipWasRequestedButFolderWasLocked)
				return failed >= totalPossibleExportSections ? ExportOperationResult.AllDatabasesLockedWhenFlipRequested : ExportOperationResult.SomeDatabasesLockedWhenFlipRequested;
			if (allFilesWereLockedDueToMetastock) return ExportOperationResult.FileWasLockedDueToMetastock;
			if (allFilesWereLocked) return ExportOperationResult.FileWasLocked;
			if (metastockLockedForWrite > 0) return ExportOperationResult.SomeFileWasLockedDueToMetastock;
			if (fileWasLockedForWrite > 0) return ExportOperationResult.SomeFileWasLocked;
			if (folderWasLockedForWrite > 0) return ExportOperationResult.SomeFolderWasLocked;
			if (dbFailed > 0)
				return dbFailed >= dbCount && failed >= totalPossibleExportSections ? ExportOperationResult.DatabaseNotAvailable : ExportOperationResult.SomeDatabaseNotAvailable;
			if (howManyWatchlistsFailed > 0)
				return howManyWatchlistsFailed >= totalPossibleExportSections ? ExportOperationResult.WatchlistsNotAvailable : ExportOperationResult.SomeWatchlistsNotAvailable;
			return ExportOperationResult.Success;
		}

		protected void writeInaccessableMissingToLogs()
		{
			void write(string what, List<string> names)
			{
				if (names.Count > 0) addToAllLogs(what + ": " + string.Join(", ", names));
			}
			write("Could not be found", missing);
			write("Could not be accessed", inaccessable);
			write("Locked", lockedSources);
			write("Empty watchlists", emptyWatchlists);
			write("Destination not accessible for", silentFailed);
		}
		#endregion

		#region previous and planned folders
		bool belongsTo(GenericExportFolderControl f, string sourceName, FolderDataType type)
		{
			if (f.DataType != type || sourceName == null) return false;
			if (f.ParentSourceName == sourceName) return true;
			string root = Path.Combine(NGTask.DestinationFolder, sourceName);
			return f.Path == root || (f.Path != null && f.Path.StartsWith(root + Path.DirectorySeparatorChar));
		}

		protected void failExpectedExportFolder(ref List<GenericExportFolderControl> folders, string path)
		{
			foreach (GenericExportFolderControl f in folders.Where(f => f.Path == path)) f.ValidFolder = false;
		}

		protected void failExpectedExportFolder(ref List<GenericExportFolderControl> folders, string sourceName, FolderDataType type)
		{
			foreach (GenericExportFolderControl f in folders.Where(f => belongsTo(f, sourceName, type))) f.ValidFolder = false;
		}

		/// <summary>Fails the previous folders at or under path.</summary>
		protected void failPreviousExportFolder(ref List<GenericExportFolderControl> folders, string path)
		{
			foreach (GenericExportFolderControl f in folders.Where(f => f.Path == path || f.Path.StartsWith(path + Path.DirectorySeparatorChar))) f.ValidFolder = false;
		}

		protected void failPreviousExportFolder(ref List<GenericExportFolderControl> folders, string sourceName, FolderDataType type)
		{
			foreach (GenericExportFolderControl f in folders.Where(f => belongsTo(f, sourceName, type))) f.ValidFolder = false;
		}

		protected void enablePreviousExportFolder(ref List<GenericExportFolderControl> folders, string sourceName, FolderDataType type)
		{
			foreach (GenericExportFolderControl f in folders.Where(f => belongsTo(f, sourceName, type))) f.ValidFolder = true;
		}
		#endregion

		#region folders and locks
		/// <summary>
		/// True when the folder exists or can be made and a file can be created in it.
		/// </summary>
		protected bool IsDirectoryWritable(string path, bool throwIfFails)
		{
			try
			{
				Directory.CreateDirectory(path);
				using (File.Create(Path.Combine(path, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
				{
				}
				return true;
			}
			catch (Exception)
			{
				if (throwIfFails) throw;
				return false;
			}
		}

		static readonly string[] masterFiles = { "MASTER", "EMASTER", "XMASTER" };

		static bool isMetastockFile(string file)
		{
			string name = Path.GetFileName(file).ToUpperInvariant();
			return masterFiles.Contains(name) || (name.StartsWith("F") && (name.EndsWith(".DAT") || name.EndsWith(".MWD")));
		}

		/// <summary>
		/// Tries to open each file of the folder (the MetaStock files, the .mws layouts or all)
		/// for exclusive writing. A locked index file means the charting program has the folder
		/// open (MetastockLocked); another locked file gives FileLocked, an unreadable folder
		/// FolderLocked.
		/// </summary>
		protected LockedFileState IsFolderLocked(string path, TargetLockCheck check, bool logErrors)
		{
			string[] files;
			try
			{
				files = Directory.GetFiles(path);
			}
			catch (Exception)
			{
				return LockedFileState.FolderLocked;
			}
			foreach (string file in files)
			{
				if (check == TargetLockCheck.Metastock && !isMetastockFile(file)) continue;
				if (check == TargetLockCheck.MSSMart && !file.EndsWith(".mws", StringComparison.OrdinalIgnoreCase)) continue;
				try
				{
					using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
					{
					}
				}
				catch (Exception)
				{
					if (logErrors) addToErrorLog("Locked file: " + file);
					return check == TargetLockCheck.Metastock && masterFiles.Contains(Path.GetFileName(file).ToUpperInvariant())
						? LockedFileState.MetastockLocked : LockedFileState.FileLocked;
				}
			}
			return LockedFileState.Unlocked;
		}

		/// <summary>The MetaStock lock state of path and every folder under it.</summary>
		protected LockedFileState checkForLockedMSFilesInPath(string path, bool logErrors)
		{
			if (!Directory.Exists(path)) return LockedFileState.Unlocked;
			foreach (string dir in new[] { path }.Concat(Directory.GetDirectories(path, "*", SearchOption.AllDirectories)))
			{
				LockedFileState state = IsFolderLocked(dir, TargetLockCheck.Metastock, logErrors);
				if (state != LockedFileState.Unlocked) return state;
			}
			return LockedFileState.Unlocked;
		}

		/// <summary>
		/// Deletes the MetaStock files and the mssmart layouts of the folder; other files stay.
		/// False when one could not be deleted.
		/// </summary>
		protected bool deleteFolderContents_Metastock(DirectoryInfo folder)
		{
			try
			{
				foreach (FileInfo f in folder.GetFiles().Where(f => isMetastockFile(f.Name))) f.Delete();
				foreach (DirectoryInfo smart in folder.GetDirectories().Where(d => d.Name.Equals("mssmart", StringComparison.OrdinalIgnoreCase)))
					foreach (FileInfo f in smart.GetFiles("*.mws")) f.Delete();
				return true;
			}
			catch (Exception e)
			{
				addToErrorLog(e.ToString());
				return false;
			}
		}

		/// <summary>Removes the empty folders under root (root itself stays).</summary>
		protected bool DeleteDirectoryEmptyMetastockDirectory(string root)
		{
			try
			{
				foreach (string dir in Directory.GetDirectories(root))
				{
					DeleteDirectoryEmptyMetastockDirectory(dir);
					if (folderIsEmpty(dir)) Directory.Delete(dir);
				}
				return true;
			}
			catch (Exception e)
			{
				addToErrorLog(e.ToString());
				return false;
			}
		}

		protected bool folderIsEmpty(string path)
		{
			return !Directory.Exists(path) || !Directory.EnumerateFileSystemEntries(path).Any();
		}
		#endregion

		#region A-Z buckets and the folder plan
		/// <summary>
		/// Buckets are "0-9" (any symbol not starting with a letter), then "A" to "Z".
		/// </summary>
		protected bool isInCurrentFolder(string subset, string symbol)
		{
			if (string.IsNullOrEmpty(symbol) || subset == "") return false;
			char first = symbol[0];
			return subset == "0-9" ? !(first >= 'A' && first <= 'Z') : first == subset[0];
		}

		/// <summary>"0-9" → "A" → … → "Z" → "" (no more buckets).</summary>
		protected string incrementCurrentLetter(string subset)
		{
			if (subset == "0-9") return "A";
			return subset == "Z" || subset == "" ? "" : ((char)(subset[0] + 1)).ToString();
		}

		protected bool alreadyInAZFolderFormat(string path)
		{
			return Directory.Exists(path) && Directory.GetDirectories(path).Select(Path.GetFileName)
				.Any(n => n == "0-9" || (n.Length == 1 && n[0] >= 'A' && n[0] <= 'Z'));
		}

		protected Database getDatabaseFromName(string name)
		{
			return Api.GetDatabaseFromName(name);
		}

		/// <summary>
		/// The securities of a watch list, with symbol and name; an empty list gives
		/// WatchlistDoesNotExist (the callers treat it as empty).
		/// </summary>
		protected OperationResult ExpectedSubfolderAssetidCode(Watchlist wl, out List<AssetIdSymbolPair> result)
		{
			result = new List<AssetIdSymbolPair>();
			OperationResult r = wl.GetSecurityList(out EllaRel.WatchListLibrary.SecurityList items);
			if (!r.IsSuccess()) return r;
			foreach (EllaRel.WatchListLibrary.Security s in items)
				result.Add(new AssetIdSymbolPair(s.AssetID, s.Symbol, s.Name, s.Name));
			return result.Count > 0 ? OperationResult.Success : OperationResult.WatchlistDoesNotExist;
		}

		/// <summary>
		/// The securities of a database: the active ones, or with extended all of them, with the
		/// exchange and, for futures, the market's name (CommodityName) and symbol (FuturesName)
		/// for the folder split.
		/// </summary>
		protected OperationResult ExpectedSubfolderAssetidCode(Database db, bool extended, out List<AssetIdSymbolPair> result)
		{
			result = new List<AssetIdSymbolPair>();
			if (!Api.DBAvailable(db)) return OperationResult.DatabaseNotAvailable;
			foreach (AssetInfo ai in Api.GetAssetList(db))
			{
				if (!extended && ai.StatusCode >= 100) continue;
				string longName = string.IsNullOrEmpty(ai.Description) ? ai.Name : ai.Description;
				bool futures = db == Database.CommodityCashHistory;
				result.Add(new AssetIdSymbolPair(ai.AssetID, ai.Symbol, longName, ai.Name, ai.ExchangeName,
					futures ? Api.GetFuturesMarketName(ai.AssetID).Item2 : "", futures ? Api.GetFuturesMarketSymbol(ai.AssetID).Item2 : ""));
			}
			return OperationResult.Success;
		}

		/// <summary>
		/// The folders of a package: one at its folder path, or A-Z subfolders under it when the
		/// task divides equities that way.
		/// </summary>
		protected OperationResult generateSplitPackageFolders(PackageFakeWatchlist package, AlvolixTaskClass task, out List<GenericExportFolderControl> results)
		{
			results = new List<GenericExportFolderControl>();
			OperationResult r = ExpectedSubfolderAssetidCode(package.WLPointer, out List<AssetIdSymbolPair> assets);
			if (!r.IsSuccess()) return r;
			if (!task.DivideEquitiesIntoAZSubFolders)
			{
				results.Add(newFolder(package.PackageName, package.FolderPath, package.PackageName, FolderDataType.Package, assets));
				return r;
			}
			string subset = "0-9";
			foreach (AssetIdSymbolPair pair in assets.OrderBy(a => a.Symbol, StringComparer.Ordinal))
			{
				while (subset != "" && !isInCurrentFolder(subset, pair.Symbol.ToUpper())) subset = incrementCurrentLetter(subset);
				if (subset == "") break;
				if (results.Count == 0 || results[results.Count - 1].FolderName != subset)
					results.Add(newFolder(subset, Path.Combine(package.FolderPath, subset), package.PackageName, FolderDataType.Package, new List<AssetIdSymbolPair>()));
				results[results.Count - 1].ExpectedSubfolderAssetidCodes.Add(pair);
			}
			return r;
		}

		protected static GenericExportFolderControl newFolder(string name, string path, string source, FolderDataType type, List<AssetIdSymbolPair> assets)
		{
			return new GenericExportFolderControl
			{
				FolderName = name, Path = path, ParentSourceName = source, DataType = type,
				ExpectedSubfolderAssetidCodes = assets, HasBeenChecked = FolderCheckState.Checked
			};
		}
		#endregion

		/// <summary>Saves the task to its .ntf file under DataFolder.</summary>
		protected void SaveCurrentTaskToFile(AlvolixTaskClass task)
		{
			AlvolixTaskExporter saver = new AlvolixTaskExporter(DataFolder);
			saver.Task = task;
			saver.SaveCurrentTaskToFile();
		}

		#region IGenericExporter steps
		/// <summary>False when the folder was failed or a file in it is locked.</summary>
		public virtual bool CheckSymbolFolderChanges(GenericExportFolderControl folderController)
		{
			return folderController.ValidFolder && (!Directory.Exists(folderController.Path)
				|| IsFolderLocked(folderController.Path, TargetLockCheck.All, true) == LockedFileState.Unlocked);
		}

		/// <summary>Deletes the files the folder's previous export wrote.</summary>
		public virtual bool CleanupExportedAssets(GenericExportFolderControl folderController)
		{
			try
			{
				foreach (GenericExportFileControl asset in folderController.ExportedAssets ?? new List<GenericExportFileControl>())
				{
					string file = Path.Combine(folderController.Path, asset.Filename);
					if (File.Exists(file)) File.Delete(file);
				}
				folderController.ExportedAssets = new List<GenericExportFileControl>();
				return true;
			}
			catch (Exception e)
			{
				addToErrorLog(e.ToString());
				return false;
			}
		}

		public virtual bool WriteNewExportedAssets(GenericExportFolderControl folderController)
		{
			return true;
		}

		public virtual bool WriteIndexFiles(GenericExportFolderControl folderController)
		{
			return true;
		}
		#endregion
	}
}
