using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EllaRel.DataAccess;

namespace Alvolix.Exporter.GenericExport
{
	/// <summary>
	/// The "Text" (ASCII) format: one file per security, &lt;symbol&gt;.&lt;Extension&gt;, one line
	/// per bar with the task's fields, delimiter, date format and decimal separator, in the same
	/// folder layout as the MetaStock export (databases A-Z, by exchange or by futures market;
	/// packages; watch lists). The previous run's files of each folder are deleted first.
	/// </summary>
	public class TextExportController : GenericExportControllerBase
	{
		static readonly string[] defaultFields = { "Date", "Open", "High", "Low", "Close", "Volume" };

		public TextExportController(string dataPath)
		{
			DataFolder = dataPath;
			formatString = "0.######";
			LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OBVEREN", "alvolix");
		}

		public override ExportOperationResult Export(AlvolixTaskClass exportTask, int minTotalProgress, int maxTotalProgress)
		{
			cts = new CancellationTokenSource();
			NGTask = exportTask;
			Set_Message("Exporting data for task \"" + exportTask.Name + "\"");
			addToAllLogs("Running task \"" + exportTask.Name + "\" (Text format)");
			Set_Progress_SubTotal(0);
			Set_Progress_Total(minTotalProgress);
			if (Cancelled)
				return ExportOperationResult.Cancelled;

			howManyPackagesAreWeProcessing = exportTask.PackageNameList.Count;
			howManyDatabaseAreWeProcessing = exportTask.DatabaseNameList.Count;
			howManyWatchlistsAreWeProcessing = exportTask.WatchlistNameList.Count;
			totalPossibleExportSections = howManyPackagesAreWeProcessing + howManyDatabaseAreWeProcessing + howManyWatchlistsAreWeProcessing;

			if (!IsDirectoryWritable(exportTask.DestinationFolder, false))
			{
				allFilesWereLocked = true;
				addToAllLogs(@"The Destination Folder could not be accessed: " + exportTask.DestinationFolder);
				foreach (string name in exportTask.PackageNameList.Concat(exportTask.DatabaseNameList)) addSilentFailDatabase(name);
				foreach (string name in exportTask.WatchlistNameList) addSilentFailWatchlist(name);
				writeInaccessableMissingToLogs();
				return getFailureState();
			}

			List<GenericExportFolderControl> previous = exportTask.DataFolders ?? new List<GenericExportFolderControl>();
			List<GenericExportFolderControl> folders = planFolders(exportTask);
			if (Cancelled)
				return ExportOperationResult.Cancelled;

			int done = 0;
			foreach (GenericExportFolderControl folder in folders)
			{
				if (Cancelled)
					return ExportOperationResult.Cancelled;
				try
				{
					Directory.CreateDirectory(folder.Path);
				}
				catch (Exception e)
				{
					addToErrorLog(e.ToString());
					lockFailed(folder);
					continue;
				}
				GenericExportFolderControl old = previous.FirstOrDefault(p => p.Path == folder.Path);
				if (!CheckSymbolFolderChanges(folder) || (old != null && !CleanupExportedAssets(old)))
				{
					lockFailed(folder);
					continue;
				}
				folder.ExportedAssets = new List<GenericExportFileControl>();
				if (!WriteNewExportedAssets(folder) || !WriteIndexFiles(folder))
				{
					if (Cancelled)
						return ExportOperationResult.Cancelled;
					lockFailed(folder);
				}
				done++;
				Set_Progress_SubTotal(done * 100 / folders.Count);
				Set_Progress_Total(minTotalProgress + (maxTotalProgress - minTotalProgress) * done / folders.Count);
			}
			if (folders.Count > 0 && folders.All(f => !f.ValidFolder))
				allFilesWereLocked = true;

			exportTask.DataFolders = folders;
			exportTask.LastRun = DateTime.Now;
			exportTask.IsDirty = false;
			SaveCurrentTaskToFile(exportTask);
			Set_Progress_Total(maxTotalProgress);
			writeInaccessableMissingToLogs();
			return getFailureState();
		}

		void countFailed(FolderDataType type)
		{
			if (type == FolderDataType.Database) howManyDatabasesFailed++;
			else if (type == FolderDataType.Package) howManyPackagesFailed++;
			else howManyWatchlistsFailed++;
		}

		void lockFailed(GenericExportFolderControl folder)
		{
			folder.ValidFolder = false;
			fileWasLockedForWrite++;
			addToAllLogs(@"Locked folder: " + folder.Path);
			bool first = folder.DataType == FolderDataType.Watchlist ? addInaccessableWatchlist(folder.ParentSourceName) : addInaccessableDatabase(folder.ParentSourceName);
			addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
			if (first) countFailed(folder.DataType);
		}

		#region folder plan
		/// <summary>
		/// The output folders of the task's packages, databases and watch lists; sources that
		/// cannot be found or read are listed as failed.
		/// </summary>
		List<GenericExportFolderControl> planFolders(AlvolixTaskClass task)
		{
			List<GenericExportFolderControl> folders = new List<GenericExportFolderControl>();
			Api.GetPackageWatchlists(out List<Watchlist> packages);
			foreach (string name in task.PackageNameList)
			{
				// As in the MetaStock export: "<package>_<sub>_<status>_<types>_<updates>.wlh"
				// goes to <destination>\<package>\<sub>.
				Watchlist pl = packages?.FirstOrDefault(p => Path.GetFileName(p.FullPathName).Split('_')[0] == name);
				string[] parts = pl == null ? new string[0] : Path.GetFileName(pl.FullPathName).Replace(".wlh", "_wlh").Split('_');
				string folder = Path.Combine(new[] { task.DestinationFolder, name }.Concat(parts.Skip(1).Take(parts.Length - 5)).ToArray());
				if (pl == null || !generateSplitPackageFolders(new PackageFakeWatchlist(name, folder, 0, 0, pl, 0), task, out List<GenericExportFolderControl> found).IsSuccess())
				{
					if (pl == null) addMissingDatabase(name); else addInaccessableDatabase(name);
					howManyPackagesFailed++;
					continue;
				}
				folders.AddRange(found);
			}

			foreach (string name in task.DatabaseNameList)
			{
				Database db = getDatabaseFromName(name);
				bool extended = db == Database.SecuritiesExtendedHistory || db == Database.EquityCFDHistory;
				if (db == Database.SecuritiesExtendedHistory) db = Database.SecuritiesHistory;
				else if (db == Database.EquityCFDHistory) db = Database.NordicNoCFDsHistory;
				if (!ExpectedSubfolderAssetidCode(db, extended, out List<AssetIdSymbolPair> assets).IsSuccess())
				{
					addMissingDatabase(name);
					howManyDatabasesFailed++;
					continue;
				}
				Func<AssetIdSymbolPair, string> key = subfolderKey(task, db == Database.CommodityCashHistory);
				if (key == null)
				{
					folders.Add(newFolder(name, Path.Combine(task.DestinationFolder, name), name, FolderDataType.Database, assets));
					continue;
				}
				foreach (IGrouping<string, AssetIdSymbolPair> group in assets.GroupBy(a => key(a) ?? "").OrderBy(g => g.Key, StringComparer.Ordinal))
					folders.Add(newFolder(group.Key, Path.Combine(task.DestinationFolder, name, group.Key), name, FolderDataType.Database, group.ToList()));
			}

			var (result, watchlists) = Api.GetAllWatchlists();
			foreach (string name in task.WatchlistNameList)
			{
				Watchlist wl = result.IsSuccess() ? watchlists.FirstOrDefault(w => w.Name.ToLower() == name.ToLower()) : null;
				if (wl == null)
				{
					addMissingWatchlist(name);
					howManyWatchlistsFailed++;
					continue;
				}
				OperationResult r = ExpectedSubfolderAssetidCode(wl, out List<AssetIdSymbolPair> assets);
				if (!r.IsSuccess())
				{
					if (r == OperationResult.ErrorAccessingItem) addInaccessableWatchlist(name); else addEmptyWatchlists(name);
					howManyWatchlistsFailed++;
					continue;
				}
				folders.Add(newFolder(name, Path.Combine(task.DestinationFolder, name), name, FolderDataType.Watchlist, assets));
			}
			return folders;
		}

		/// <summary>
		/// The subfolder of a security under its database folder, or null for one flat folder:
		/// futures by market, commodity or exchange; other databases A-Z or by exchange.
		/// </summary>
		Func<AssetIdSymbolPair, string> subfolderKey(AlvolixTaskClass task, bool futures)
		{
			if (futures)
			{
				switch (task.FutureMarketFolderStructureTypes)
				{
					case FutureMarketFolderStructureTypes.FutureFolders: return a => a.FuturesName;
					case FutureMarketFolderStructureTypes.CommodityLikeFolders: return a => a.CommodityName;
					case FutureMarketFolderStructureTypes.ExchangeFolders: return a => a.ExchangeName;
					default: return null;
				}
			}
			if (task.DivideEquitiesIntoAZSubFolders)
				return a => isInCurrentFolder("0-9", a.Symbol.ToUpper()) ? "0-9" : a.Symbol.Substring(0, 1).ToUpper();
			if (task.DivideEquitiesIntoExchangeFolders)
				return a => a.ExchangeName;
			return null;
		}
		#endregion

		#region files
		/// <summary>
		/// Writes one file per security of the folder. A security whose data cannot be read is
		/// listed as inaccessible and skipped; false when a file cannot be written or on cancel.
		/// </summary>
		public override bool WriteNewExportedAssets(GenericExportFolderControl folder)
		{
			string[] fields = NGTask.Fields != null && NGTask.Fields.Any(f => f.Enabled)
				? NGTask.Fields.Where(f => f.Enabled).Select(f => f.Fieldname).ToArray() : defaultFields;
			foreach (AssetIdSymbolPair asset in folder.ExpectedSubfolderAssetidCodes)
			{
				if (Cancelled)
					return false;
				var (retVal, bars) = getBars(asset.AssetId);
				if (!retVal.IsSuccess())
				{
					addToErrorLog("No data for " + asset.Symbol + ": " + retVal.ErrorMessage);
					if (folder.DataType == FolderDataType.Watchlist ? addInaccessableWatchlist(folder.ParentSourceName) : addInaccessableDatabase(folder.ParentSourceName))
						countFailed(folder.DataType);
					continue;
				}
				string filename = fileName(asset.Symbol) + "." + NGTask.Extension;
				StringBuilder sb = new StringBuilder();
				if (NGTask.InsertHeaderRow)
					sb.AppendLine(line(fields.Select(f => f)));
				foreach (RecOHLC bar in bars)
					sb.AppendLine(line(fields.Select(f => value(f, asset.Symbol, bar))));
				try
				{
					File.WriteAllText(Path.Combine(folder.Path, filename), sb.ToString());
				}
				catch (Exception e)
				{
					addToErrorLog(e.ToString());
					return false;
				}
				folder.ExportedAssets.Add(new GenericExportFileControl { Filename = filename, Symbol = asset.Symbol, SecurityName = asset.LongSecurityName, AssetId = asset.AssetId, LastUpdateTime = DateTime.Now });
			}
			return true;
		}

		/// <summary>With ExportNamesDotText, names.txt lists each file's symbol and name.</summary>
		public override bool WriteIndexFiles(GenericExportFolderControl folder)
		{
			if (!NGTask.ExportNamesDotText)
				return true;
			try
			{
				File.WriteAllLines(Path.Combine(folder.Path, "names.txt"), folder.ExportedAssets.Select(a => line(new[] { a.Symbol, a.SecurityName })));
				return true;
			}
			catch (Exception e)
			{
				addToErrorLog(e.ToString());
				return false;
			}
		}

		/// <summary>The task's record range: all, from-to, from a date on, or the last N.</summary>
		(OperationResult, List<RecOHLC>) getBars(int assetId)
		{
			string dataType = NGTask.Periodicity == 1 ? "W" : NGTask.Periodicity == 2 ? "M" : "D";
			switch (NGTask.ExportRecordRange)
			{
				case AlvolixExportRecordRange.AllRecords:
					return Api.GetData(assetId, paddingType: NGTask.DatePadding, adjustmentType: NGTask.PriceVolAdj, dataType: dataType);
				case AlvolixExportRecordRange.DateRange:
					return Api.GetData(assetId, NGTask.StartDate, NGTask.EndDate, NGTask.DatePadding, NGTask.PriceVolAdj, dataType: dataType);
				case AlvolixExportRecordRange.DateFrom:
					return Api.GetData(assetId, NGTask.StartDate, DateTime.Now, NGTask.DatePadding, NGTask.PriceVolAdj, dataType: dataType);
				default:
					return Api.GetData(assetId, paddingType: NGTask.DatePadding, adjustmentType: NGTask.PriceVolAdj, records: NGTask.LastRecordsCount, dataType: dataType);
			}
		}

		static string fileName(string symbol)
		{
			foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }))
				symbol = symbol.Replace(c, '_');
			return symbol;
		}

		string line(IEnumerable<string> values)
		{
			if (NGTask.FieldDelim == FieldDelimiterTypes.FixedWidth)
				return string.Concat(values.Select(v => wrap(v).PadRight(NGTask.FieldWidth)));
			string delimiter = NGTask.FieldDelim == FieldDelimiterTypes.TAB ? "\t" : NGTask.FieldDelim == FieldDelimiterTypes.SEMICOLON ? ";"
				: NGTask.FieldDelim == FieldDelimiterTypes.COLON ? ":" : NGTask.FieldDelim == FieldDelimiterTypes.SPACE ? " " : ",";
			return string.Join(delimiter, values.Select(wrap));
		}

		string wrap(string value)
		{
			return NGTask.WrapFieldInQuotes ? "\"" + value + "\"" : value;
		}

		/// <summary>
		/// One field of a bar; DecimalSeperator holds the separator's character code (',' or the
		/// default '.'). A missing value is empty with OutputEmptyFields, else 0.
		/// </summary>
		string value(string field, string symbol, RecOHLC bar)
		{
			switch (field)
			{
				case "Symbol": return symbol;
				case "Date": return bar.Date.ToString(string.IsNullOrEmpty(NGTask.DateFormat) ? "yyyyMMdd" : NGTask.DateFormat, CultureInfo.InvariantCulture);
				case "Time": return NGTask.DummyTimeValue ?? "";
				case "Open": return number(bar.Open);
				case "High": return number(bar.High);
				case "Low": return number(bar.Low);
				case "Close": return number(bar.Close);
				case "Volume": return number(bar.Volume);
				case "Aux1": return number(bar.Aux1);
				case "Aux2": return number(bar.Aux2);
				case "Aux3": return number(bar.Aux3);
				default: return "";
			}
		}

		string number(float? v)
		{
			if (v == null)
				return NGTask.OutputEmptyFields ? "" : "0";
			NumberFormatInfo nfi = new NumberFormatInfo { NumberDecimalSeparator = NGTask.DecimalSeperator == ',' ? "," : "." };
			return ((decimal)v.Value).ToString(formatString, nfi);
		}
		#endregion
	}
}
