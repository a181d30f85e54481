/*
 * Exports the securities named by a task's packages, databases and watchlists into
 * Metastock-format folders under the task's destination folder, in one long Export run made of
 * phases. It first checks the destination drive. It then builds a list of
 * GenericExportFolderControl targets, splitting large sets into A–Z, exchange, futures or
 * commodity subfolders through generateSplitFolders, convertFlatAssetListIntoAZ and
 * addAiPairToFolder. Next it checks previous and new folders for locks, moves their .mws files to
 * temp with GetMWSFile and clears the folders. It then writes every security's price rows in
 * parallel through MsDir and MsMkt, handing the .mws files back with PutMWSFiles, so the backup
 * must run before writing. Failures pile up in inherited counters and lists that getFailureState
 * turns into the returned result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Alvolix;
using Alvolix.Exporter;
using Alvolix.Exporter.GenericExport.Interfaces;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using Alvolix.Exporter.GenericExport.Metastock.ExternalLibraries;
using Obveren.Metastock.Utils;
using Obveren.Metastock.Utils.Extensions;
using System.Threading;
using System.Threading.Tasks;


namespace Alvolix.Exporter.GenericExport.Metastock.ExternalLibraries
{
    /// <summary>
    /// Runs one export per Export call. Its failure counters and lock flags come from
    /// GenericExportControllerBase; the members below fill or read them. Export is the entry point
    /// and most private methods here are steps it calls. PerformIntegrityCheck stands apart and
    /// only flags folders and files for a complete update.
    /// </summary>
    public class MetastockExportController : GenericExportControllerBase, IGenericExporter
    {
        /// <summary>
        /// Backups of .mws files for one run. GetMWSFile adds one entry per moved file, holding the
        /// source name, the old index symbol and the temp path. PutMWSFiles looks entries up by
        /// symbol and source once the new data file is written. The collection is replaced at the
        /// start of the backup phase, so entries from an earlier run aren't matched. Entries aren't
        /// removed after being handed back; PutMWSFiles copes by checking that the temp file still
        /// exists.
        /// </summary>
        internal MWSCollection temporaryMWSFiles;


        /// <summary>
        /// Serializes every touch of the shared MsDir index from the parallel write loop: adding a
        /// symbol, constructing the MsMkt bound to it, and the final Save. Without it two workers
        /// could change or read the index at the same time. The bulk data load and per-file Save
        /// run outside this lock, so data files are still written in parallel.
        /// </summary>
        private readonly object metastockfolderlock = new object();
        /// <summary>
        /// Guards the Add to a folder's ExportedAssets list from inside Parallel.ForEach.
        /// List&lt;T&gt; isn't built for concurrent writers, and two unguarded Adds could lose an
        /// entry or corrupt the list.
        /// </summary>
        private readonly object genericexportfoldercontrollock = new object();

        /// <summary>
        /// Stores the data path and sets formatString to a custom numeric pattern that always shows
        /// at least one integer digit and drops trailing zero decimals. It points LogPath at a
        /// fixed subfolder of the user's local application data folder.
        /// </summary>
        public MetastockExportController(string dataPath)
        {
            DataFolder = dataPath;
            formatString = "###############################################################0.######################";
            LogPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OBVEREN\\alvolix\\");
        }

        /// <summary>
        /// Warms the operating system's file cache by reading each listed file once from start to
        /// end and throwing the bytes away, so later reads of the same files by the data API can be
        /// served from memory. FileShare.ReadWrite lets a file that another process holds open for
        /// writing still be read, and SequentialScan hints the access pattern. Any exception, such
        /// as a missing file, is swallowed and that file is skipped. An empty list does nothing.
        /// </summary>
        private void ReadFilesToOSCache(List<string> filenames)
        {
            // 10 × 1024 × 1024 = 10,485,760 bytes. It is both the FileStream's internal buffer
            // size and the chunk size of each Read. One buffer serves every file, since its
            // contents are never used.
            const int buffersize = 10 * 1024 * 1024;

            var b = new byte[buffersize];
            foreach (string filename in filenames)
            {
                try
                {
                    using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read,	
                                FileShare.ReadWrite, buffersize, FileOptions.SequentialScan))
                    {
                        while (fs.Read(b, 0, buffersize) != 0) ;
                    }
                }
                catch (Exception)
                {
                }
                
            }
        }

        /// <summary>
        /// Runs the whole export for one task and maps its progress into
        /// minTotalProgress..maxTotalProgress. It returns Cancelled at the checks spread through
        /// the phases, and ExceptionProcessingTask as soon as any target folder would hold more
        /// than 6000 securities. Otherwise it returns whatever getFailureState reports after the
        /// logs are written. An early return skips the task save and the closing log lines at the
        /// end.
        /// </summary>
        public override ExportOperationResult Export(AlvolixTaskClass exportTask, int minTotalProgress, int maxTotalProgress)
        {
            float currentAsset, currentPercent, currentTotalPercent;
            bool haveFoundLockedFolder;
            bool haveFoundDatabasecannotBeAccessed;
            bool haveFoundWatchlistCannotBeAccessed;

            // A new source for each run. Its token goes into the ParallelOptions of the write loop
            // so Parallel.ForEach can be stopped; the other phases poll Cancelled instead.
            cts = new CancellationTokenSource();

            Set_Message("Exporting data for task \"" + exportTask.Name + "\"");
            addToAllLogs("Running task \"" + exportTask.Name + "\" (Metastock format)");

            // Grows by step at each of the three preprocessing milestones (subtotal 5, 10 and 15).
            // The write phase therefore starts from minTotalProgress + 3 × step and spreads the
            // rest of the range over the securities.
            int initialTotalProgressPadding = 0;

            Set_Progress_SubTotal(0);
            Set_Progress_Total(minTotalProgress);

            // Five percent of the caller's progress range, truncated, with a minimum of 1. For
            // example, minTotalProgress 20 and maxTotalProgress 80 give 60 / 100 × 5 = 3. A range
            // of 0..10 gives 0.5, which truncates to 0 and is raised to 1.
            int step = (int)Math.Truncate( ((maxTotalProgress - minTotalProgress) / 100f) * 5 );
            if (step <= 0) { step = 1; }

            // Start time for the run time and securities-per-second figures logged at the end,
            // which are written whether or not the export body runs.
            var sw = DateTime.Now;

            long totalAssets = 0;
            long numberOutputFiles = 0;


            AddToExporterLog("  Destination Folder: " + exportTask.DestinationFolder);


            if (Cancelled)
            {
                return ExportOperationResult.Cancelled;
            }


            // True means the destination passed its checks and the export body below runs. A drive
            // or writability failure sets it false and marks every package, database and watchlist
            // as silently failed. Control then jumps straight to the closing logs and
            // getFailureState.
            bool accessErrorFolderCheckFailed = true;
            // Paths starting with \\ or // are network share paths with no drive letter to test.
            // They skip both checks and go straight to the export with the flag still true.
            if (!NGTask.DestinationFolder.StartsWith(@"\\") && !NGTask.DestinationFolder.StartsWith(@"//"))
            {
                // GetPathRoot of the full path yields the root, e.g. D:\ for D:\Exports\MS.
                // DriveInfo.IsReady is false for a drive that has been removed or isn't available.
                string driveLetter = System.IO.Path.GetPathRoot(new System.IO.FileInfo(NGTask.DestinationFolder).FullName);
                DriveInfo d = new System.IO.DriveInfo(driveLetter);
                if (!d.IsReady)
                {
                    accessErrorFolderCheckFailed = false;
                    this.allFilesWereLocked = true;
                    addToAllLogs(@"The drive specified for the Destination Folder could not be accessed.");
                    addToAllLogs(@"Destination drive : " + driveLetter);
                    addToAllLogs(@"Hint: The specified drive may have been removed.");

                    // Every source in the task is recorded as failed, so the result and logs cover
                    // the whole task even though nothing is attempted.
                    foreach (string dataPackageName in NGTask.PackageNameList)
                    {
                        addSilentFailDatabase(dataPackageName);
                    }
                    foreach (string dataDBName in NGTask.DatabaseNameList)
                    {
                        addSilentFailDatabase(dataDBName);
                    }
                    foreach (string watchList in NGTask.WatchlistNameList)
                    {
                        addSilentFailWatchlist(watchList);
                    }
                }
                else if (!IsDirectoryWritable(NGTask.DestinationFolder,false))
                {
                    // The drive is present but IsDirectoryWritable returned false. The same
                    // whole-task failure is recorded, with a permissions hint instead.
                    accessErrorFolderCheckFailed = false;
                    this.allFilesWereLocked = true;
                    addToAllLogs(@"The Destination Folder could not be accessed.");
                    addToAllLogs(@"Destination Folder path: " + NGTask.DestinationFolder);
                    addToAllLogs(@"Hint: The folder may not have Read and/or Write permission.");

                    foreach (string dataPackageName in NGTask.PackageNameList)
                    {
                        addSilentFailDatabase(dataPackageName);
                    }
                    foreach (string dataDBName in NGTask.DatabaseNameList)
                    {
                        addSilentFailDatabase(dataDBName);
                    }
                    foreach (string watchList in NGTask.WatchlistNameList)
                    {
                        addSilentFailWatchlist(watchList);
                    }
                }

            }
            if (accessErrorFolderCheckFailed)
            {
                // A task that has never been exported can arrive with no folder list. An empty
                // list keeps the snapshot loop below from failing on null.
                if (exportTask.DataFolders == null) { exportTask.DataFolders = new List<GenericExportFolderControl>(); }

                // Each milestone raises the subtotal and adds step to the padding, moving the
                // total bar by the same amount.
                Set_Progress_SubTotal(5); initialTotalProgressPadding += step; Set_Progress_Total(minTotalProgress + initialTotalProgressPadding);

                // Start of the data-collection timing, logged with a rate once the folder list is
                // built.
                var swi = DateTime.Now;
                Set_Progress_SubTotal(10); initialTotalProgressPadding += step; Set_Progress_Total(minTotalProgress + initialTotalProgressPadding);
                Set_Message("Collecting data lists " + NGTask.Name + " (Metastock)");

                // Flip and lock flags are reset at the start of each run so nothing carries over
                // from an earlier run. They're read at the end, when deciding whether to restore
                // the previous folder list and whether to record the new folder-layout settings.
                abortedFlipRequestedButFolderFilesWereLocked = false;
                failedToFlipFUTURES = false;
                failedToFlipEQUITIES = false;
                flipWasRequestedButFolderWasLocked = false;
                flippedFoldersThatFailedDueToLock = new List<string>();
                currentAsset = 0; currentPercent = 0; currentTotalPercent = 0;


                // Snapshot of last run's folders. Every entry is first marked invalid, and only
                // those made valid again by the enable and fail calls below take part in the lock
                // scan, .mws backup and clearing. A previous folder that no call re-enables stays
                // invalid and is skipped by those phases.
                List<GenericExportFolderControl> existingDataFolders = new List<GenericExportFolderControl>();
                // do export
                #region put in multithread helper code as a function
                if (!abortedFlipRequestedButFolderFilesWereLocked)
                {
                    foreach (GenericExportFolderControl buildfolder in exportTask.DataFolders)
                    {
                        buildfolder.ValidFolder = false;
                        existingDataFolders.Add(buildfolder);
                    }
                    // The target list is rebuilt from scratch from the current task definition, so
                    // folders of removed sources or of an abandoned layout no longer appear in it.
                    exportTask.DataFolders = new List<GenericExportFolderControl>();

                    #region Create Folders for each package and Database
                    // Must run before the LastUpdate test below, which reads the refreshed
                    // bitmask.
                    EllaRel.DataAccess.APIHelper.RefreshPlastupdate();

                    bool thereWereInaccessablePackages = false;
                    bool thereWereMissingPackages = false;

                    List<EllaRel.DataAccess.Watchlist> packagelist;
                    // Packages are processed only when the package list is read successfully.
                    // Otherwise the whole package section is skipped, including its counters and
                    // failure records, and those packages are never reported.
                    if (EllaRel.DataAccess.Api.GetPackageWatchlists(out packagelist) == EllaRel.DataAccess.OperationResult.Success)
                    {
                        List<PackageFakeWatchlist> realPackages = new List<PackageFakeWatchlist>();
                        foreach (EllaRel.DataAccess.Watchlist pl in packagelist)
                        {
                            // The package's file name carries its fields. .wlh is turned into a
                            // trailing _wlh part, and the name is split on '_'. For
                            // Pkg_Sub_1_3_7.wlh the parts are Pkg, Sub, 1, 3, 7, wlh. The first is
                            // the package name, and the fourth, third and second from the end are
                            // status, type bits and update bits. The middle parts become nested
                            // folders, giving DestinationFolder\Pkg\Sub. Names with fewer than
                            // five parts are ignored.
                            string[] decodename = System.IO.Path.GetFileName(pl.FullPathName).Replace(".wlh", "_wlh").Split('_');
                            if (decodename.Length >= 5)
                            {
                                string sPackageName = decodename[0];
                                int iStatus = 0;
                                // int.Parse and uint.Parse throw on a non-numeric field. Nothing
                                // in Export catches that, so the exception leaves the method.
                                iStatus = int.Parse(decodename[decodename.Length - 4]);
                                uint PackageTypes = uint.Parse(decodename[decodename.Length - 3]);
                                uint DatabaseUpdates = uint.Parse(decodename[decodename.Length - 2]);
                                // Keeps only packages whose type bits overlap the refreshed
                                // LastUpdate bits. With LastUpdate 6 (binary 110), a package of
                                // type 4 passes because 6 & 4 = 4, while type 8 gives 0 and is
                                // dropped. A dropped package later reports as not found.
                                if ((EllaRel.DataAccess.APIHelper.LastUpdate & PackageTypes) > 0)
                                {
                                    string folderpath = System.IO.Path.Combine(exportTask.DestinationFolder, sPackageName);
                                    for (int folderindex = 1; folderindex <= decodename.Length - 5; folderindex++)
                                    {
                                        folderpath = System.IO.Path.Combine(folderpath, decodename[folderindex]);
                                    }
                                    realPackages.Add(new PackageFakeWatchlist(sPackageName, folderpath, iStatus, PackageTypes, pl, DatabaseUpdates));
                                }
                            }
                        }
                        // Counts this section's sources. totalPossibleExportSections is only ever
                        // added to here, so it grows across the package, database and watchlist
                        // sections of the run.
                        howManyPackagesAreWeProcessing = exportTask.PackageNameList.Count;
                        totalPossibleExportSections = totalPossibleExportSections + howManyPackagesAreWeProcessing;
                        howManyPackagesFailed = 0;
                        // Names are compared exactly and case-sensitively, unlike the watchlist
                        // names below. Every matching package entry is processed, not just the
                        // first.
                        foreach (string packageName in exportTask.PackageNameList)
                        {
                            bool packageFound = false;
                            foreach (PackageFakeWatchlist fakewatchlist in realPackages)
                            {
                                if (fakewatchlist.PackageName == packageName)
                                {
                                    packageFound = true;
                                    // generateSplitPackageFolders returns the package's target
                                    // folders through pf_results. Any result other than Success
                                    // treats the package as inaccessible.
                                    if (EllaRel.DataAccess.OperationResult.Success == generateSplitPackageFolders(fakewatchlist, exportTask, out List<GenericExportFolderControl> pf_results))
                                    {
                                        // Folders already collected from earlier packages are
                                        // re-checked against the 6000-security limit. One folder
                                        // over the limit aborts the whole export at once, before
                                        // this package's folders are added.
                                        if (exportTask.DataFolders != null && exportTask.DataFolders.Count > 0)
                                        {
                                            foreach (GenericExportFolderControl subfolder in exportTask.DataFolders)
                                            {
                                                if (subfolder.ExpectedSubfolderAssetidCodes.Count > 6000)
                                                {
                                                    addToAllLogs(@"Database " + packageName + @"; Folder " + subfolder.FolderName + @" tried to export too many (> 6000) files " + subfolder.ExpectedSubfolderAssetidCodes.Count);
                                                    howManyPackagesFailed++;
                                                    return ExportOperationResult.ExceptionProcessingTask;
                                                }
                                            }
                                        }
                                        else { exportTask.DataFolders = new List<GenericExportFolderControl>(); }
                                        // Each new folder is checked for the limit and for
                                        // cancellation before it is tagged as a package folder and
                                        // appended.
                                        foreach (GenericExportFolderControl newpkgfolder in pf_results)
                                        {
                                            if (newpkgfolder.ExpectedSubfolderAssetidCodes.Count > 6000)
                                            {
                                                addToAllLogs(@"Database " + packageName + @"; Folder " + newpkgfolder.FolderName + @" tried to export too many (> 6000) files " + newpkgfolder.ExpectedSubfolderAssetidCodes.Count);
                                                return ExportOperationResult.ExceptionProcessingTask;
                                            }
                                            if (Cancelled)
                                            {
                                                return ExportOperationResult.Cancelled;
                                            }
                                            newpkgfolder.DataType = FolderDataType.Package;
                                            exportTask.DataFolders.Add(newpkgfolder);
                                        }
                                    }
                                    else
                                    {
                                        string name_to_show = fakewatchlist.WLPointer.Name;
                                        string[] decodename = fakewatchlist.WLPointer.Name.Split('_');
                                        if (decodename.Length >= 5)
                                        {
                                            name_to_show = "";
                                            for (int show_part = 0; show_part <= decodename.Length - 4; show_part++)
                                            {
                                                name_to_show += decodename[show_part] + " ";
                                            }
                                        }
                                        // Inaccessible package. Its previous folder is failed by
                                        // folder path rather than by name, and the package is
                                        // counted and recorded so the final state reports it.
                                        AddToExporterLog("Database " + packageName + " could not be accessed");
                                        if (!thereWereInaccessablePackages)
                                        {
                                            thereWereInaccessablePackages = true;
                                        }
                                        
                                        failPreviousExportFolder(ref existingDataFolders, fakewatchlist.FolderPath);

                                        howManyPackagesFailed++;
                                        addInaccessableDatabase(packageName);
                                    }
                                }
                            }
                            // No package entry matched the name, which includes one filtered out
                            // by the LastUpdate test. The previous folder is failed by package
                            // name and type.
                            if (!packageFound)
                            {
                                failPreviousExportFolder(ref existingDataFolders, packageName, FolderDataType.Package);

                                AddToExporterLog("Database " + packageName + " could not be found");
                                if (!thereWereMissingPackages) { thereWereMissingPackages = true; }
                                howManyPackagesFailed++;
                                addMissingDatabase(packageName);
                            }
                            else
                            {
                                // packageFound is true whenever a name matched, whatever
                                // generateSplitPackageFolders returned. This branch therefore also
                                // runs for inaccessible packages, after their previous folder was
                                // failed by path.
                                enablePreviousExportFolder(ref existingDataFolders, packageName, FolderDataType.Package);
                            }

                        }

                    }

                    #endregion

                    // Database sources are counted even when the package list above couldn't be
                    // read.
                    howManyDatabaseAreWeProcessing = exportTask.DatabaseNameList.Count;
                    totalPossibleExportSections = totalPossibleExportSections + howManyDatabaseAreWeProcessing;


                    foreach (string databaseName in exportTask.DatabaseNameList)
                    {
                        // Before asking for a database's securities, its data, index and core
                        // files are read once into the OS cache. File names are built from the
                        // database value's ToString in a fixed data folder. Files that can't be
                        // opened are skipped inside ReadFilesToOSCache.
                        addToErrorLog("Pre-caching database files");
                        var CurrentDB = getDatabaseFromName(databaseName);
                        var PrecacheDBFiles = new List<string>();
                        PrecacheDBFiles.Add(@"C:\ProgramData\Alvolix Data\" + CurrentDB.ToString() + ".dilutions.bloxindex.cobra");
                        PrecacheDBFiles.Add(@"C:\ProgramData\Alvolix Data\" + CurrentDB.ToString() + ".dilutions.data.cobra");
                        PrecacheDBFiles.Add(@"C:\ProgramData\Alvolix Data\" + CurrentDB.ToString() + ".dilutions.index.cobra");
                        PrecacheDBFiles.Add(@"C:\ProgramData\Alvolix Data\" + CurrentDB.ToString() + ".price.bloxindex.cobra");
                        PrecacheDBFiles.Add(@"C:\ProgramData\Alvolix Data\" + CurrentDB.ToString() + ".price.index.cobra");
                        PrecacheDBFiles.Add(@"C:\ProgramData\Alvolix Data\" + CurrentDB.ToString() + ".price.data.cobra");
                        PrecacheDBFiles.Add(@"C:\ProgramData\Alvolix Data\core_" + CurrentDB.ToString() + ".ngdb");
                        ReadFilesToOSCache(PrecacheDBFiles);
                        addToErrorLog("Done Pre-caching database files");


                        // generateSplitFolders returns the result of the asset-list lookup. On
                        // success, db_results holds one or more folders for this database, split
                        // or flat according to the task's folder settings.
                        if (EllaRel.DataAccess.OperationResult.Success == generateSplitFolders(databaseName, exportTask, out List<GenericExportFolderControl> db_results))
                        {
                            if (exportTask.DataFolders == null)
                            {
                                exportTask.DataFolders = new List<GenericExportFolderControl>();
                            }
                            foreach (GenericExportFolderControl subfolder in db_results)
                            {
                                // Any database folder over 6000 securities ends the whole export
                                // with ExceptionProcessingTask, after counting the database as
                                // failed.
                                if (subfolder.ExpectedSubfolderAssetidCodes.Count > 6000)
                                {
                                    addToAllLogs("Database folder " + subfolder.FolderName + " tried to export too many (> 6000) files " + subfolder.ExpectedSubfolderAssetidCodes.Count);
                                    howManyDatabasesFailed++;
                                    return ExportOperationResult.ExceptionProcessingTask;
                                }
                                if (Cancelled)
                                {
                                    return ExportOperationResult.Cancelled;
                                }
                                subfolder.DataType = FolderDataType.Database;
                                exportTask.DataFolders.Add(subfolder);
                            }
                            // On success the previous folders of this database are re-validated by
                            // name. On failure they are failed, the database is counted, and it is
                            // recorded as missing.
                            enablePreviousExportFolder(ref existingDataFolders, databaseName, FolderDataType.Database);
                        }
                        else
                        {
                            failPreviousExportFolder(ref existingDataFolders, databaseName, FolderDataType.Database);
                            howManyDatabasesFailed++;
                            addMissingDatabase(databaseName);
                        }

                    }

                    bool thereWerecannotBeAccessedWatchlists = false;
                    bool thereWereUnknownWatchlists = false;
                    // All watchlists are fetched once and searched for each task watchlist. The
                    // result carries both the status and the list.
                    var result = EllaRel.DataAccess.Api.GetAllWatchlists();
                    EllaRel.DataAccess.OperationResult opresult = result.operationResult;
                    List<EllaRel.DataAccess.Watchlist> wlists = result.data;

                    int currentWatchlist = 0;
                    howManyWatchlistsAreWeProcessing = exportTask.WatchlistNameList.Count;
                    totalPossibleExportSections = totalPossibleExportSections + howManyWatchlistsAreWeProcessing;
                    // If the watchlist list can't be read, the else branch below fails every task
                    // watchlist.
                    if (opresult == EllaRel.DataAccess.OperationResult.Success)
                    {
                        foreach (string watchlist in exportTask.WatchlistNameList)
                        {
                            if (Cancelled)
                            {
                                return ExportOperationResult.Cancelled;
                            }

                            bool watchlistfound = false;
                            foreach (EllaRel.DataAccess.Watchlist wl in wlists)
                            {
                                if (Cancelled)
                                {
                                    return ExportOperationResult.Cancelled;
                                }

                                // Matching ignores case. The success path breaks at its first
                                // match, but the failure branches don't break, so a later entry
                                // with the same name in another case would also be tried.
                                if (wl.Name.ToLower() == watchlist.ToLower())
                                {
                                    watchlistfound = true;
                                    bool watchlistFailed = false;

                                    currentWatchlist++;

                                    // Fetches the watchlist's securities. Success builds folders,
                                    // ErrorAccessingItem marks the watchlist inaccessible, and any
                                    // other result is treated as an empty watchlist.
                                    EllaRel.DataAccess.OperationResult wlresult = ExpectedSubfolderAssetidCode(wl, out List<AssetIdSymbolPair> retVal);
                                    if (wlresult == EllaRel.DataAccess.OperationResult.Success)
                                    {
                                        // The watchlist's own folder under the destination. A–Z
                                        // subfolders, when used, go inside it.
                                        string expectedPathToConvert = System.IO.Path.Combine(exportTask.DestinationFolder, watchlist);

                                        bool needToConvertFolder = false;
                                        // More than 6000 securities can't go in one folder, so A–Z
                                        // subfolders are needed. If the destination isn't already
                                        // in A–Z form, the conversion goes ahead only when the
                                        // watchlist folder has no locked Metastock files. A locked
                                        // folder fails the watchlist.
                                        if (retVal.Count > 6000)
                                        {
                                            if (!alreadyInAZFolderFormat(exportTask.DestinationFolder))
                                            {
                                                var targetPath = System.IO.Path.Combine(exportTask.DestinationFolder, watchlist);
                                                if (checkForLockedMSFilesInPath(targetPath, false) == LockedFileState.Unlocked)
                                                {
                                                    needToConvertFolder = true;
                                                }
                                                else
                                                {
                                                    howManyWatchlistsFailed++;
                                                    addLockedWatchlist(watchlist);
                                                    watchlistFailed = true;
                                                }
                                            }
                                            else
                                            {
                                                needToConvertFolder = true;
                                            }
                                        }
                                        else
                                        {
                                            // The FLIP_ copy differs from the current A–Z setting
                                            // when that setting changed after the FLIP_ values
                                            // were last stored at the end of a run. In that case
                                            // the folder layout has to change on this run.
                                            if (NGTask.FLIP_DivideEquitiesIntoAZSubFolders != NGTask.DivideEquitiesIntoAZSubFolders)
                                            {
                                                // For example, 2500 securities with A–Z now on are
                                                // converted into subfolders if the watchlist folder
                                                // has no locked Metastock files. A locked folder
                                                // fails the watchlist and keeps it flat.
                                                if (retVal.Count > 2000 && NGTask.DivideEquitiesIntoAZSubFolders)
                                                {
                                                    var targetPath = System.IO.Path.Combine(exportTask.DestinationFolder, watchlist);
                                                    if (checkForLockedMSFilesInPath(targetPath, false) == LockedFileState.Unlocked)
                                                    {
                                                        needToConvertFolder = true;
                                                    }
                                                    else
                                                    {
                                                        howManyWatchlistsFailed++;
                                                        addLockedWatchlist(watchlist);
                                                        watchlistFailed = true;
                                                        needToConvertFolder = false;
                                                    }
                                                }
                                                else
                                                {
                                                    // Otherwise the flat layout is used, but only if the
                                                    // whole destination folder has no locked Metastock
                                                    // files. If it does, the watchlist fails and
                                                    // needToConvertFolder is left true, so its A–Z
                                                    // folders are still built, all marked invalid.
                                                    if (checkForLockedMSFilesInPath(exportTask.DestinationFolder, false) == LockedFileState.Unlocked)
                                                    {
                                                        needToConvertFolder = false;
                                                    }
                                                    else
                                                    {
                                                        howManyWatchlistsFailed++;
                                                        addLockedWatchlist(watchlist);
                                                        watchlistFailed = true;
                                                        needToConvertFolder = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The setting is unchanged. An existing A–Z layout
                                                // is kept whatever the count, so the folders found
                                                // last run stay in use.
                                                if (alreadyInAZFolderFormat(expectedPathToConvert))
                                                {
                                                    needToConvertFolder = true;
                                                }
                                                else if (folderIsEmpty(expectedPathToConvert) && retVal.Count > 2000)
                                                {
                                                    // An empty watchlist folder with more than 2000
                                                    // securities follows the A–Z setting. For example,
                                                    // 2500 securities with A–Z on gives subfolders; 1500
                                                    // stays flat.
                                                    needToConvertFolder = NGTask.DivideEquitiesIntoAZSubFolders;
                                                }
                                                else
                                                {
                                                    needToConvertFolder = false;
                                                }
                                            }

                                        }

                                        // Flat layout: one folder named after the watchlist holds
                                        // the whole list. A failed watchlist is still added,
                                        // marked invalid, so later phases skip it while it stays
                                        // in the saved folder list.
                                        if (needToConvertFolder == false)
                                        {
                                            GenericExportFolderControl buildfolder = new GenericExportFolderControl();
                                            buildfolder.DataType = FolderDataType.Watchlist;
                                            buildfolder.FolderName = watchlist;
                                            buildfolder.ParentSourceName = watchlist;
                                            string expectedPath = Path.Combine(exportTask.DestinationFolder, buildfolder.FolderName);
                                            buildfolder.Path = expectedPath;
                                            buildfolder.ExpectedSubfolderAssetidCodes = retVal;
                                            buildfolder.HasBeenChecked = FolderCheckState.Checked;
                                            buildfolder.ValidFolder = !watchlistFailed;

                                            exportTask.DataFolders.Add(buildfolder);
                                        }
                                        else
                                        {
                                            // convertFlatAssetListIntoAZ sorts retVal in place and
                                            // splits it into 0-9, A, B, ... folders under the
                                            // watchlist folder. Every subfolder passes the 6000
                                            // check before any of them is appended.
                                            List<GenericExportFolderControl> retFolders = convertFlatAssetListIntoAZ(retVal, expectedPathToConvert, watchlist);

                                            foreach (GenericExportFolderControl bf in retFolders)
                                            {
                                                bf.ValidFolder = !watchlistFailed;
                                                if (bf.ExpectedSubfolderAssetidCodes.Count > 6000)
                                                {
                                                    addToAllLogs(@"Watchlist folder " + watchlist + @" tried to export too many (> 6000) files " + bf.ExpectedSubfolderAssetidCodes.Count + @" in the folder " + bf.FolderName);
                                                    return ExportOperationResult.ExceptionProcessingTask;
                                                }
                                            }
                                            foreach (GenericExportFolderControl bf in retFolders)
                                            {
                                                exportTask.DataFolders.Add(bf);
                                            }
                                        }
                                        // Ends the search at the first successful match, so later
                                        // entries in wlists are not examined.
                                        break;
                                    }
                                    else if (wlresult == EllaRel.DataAccess.OperationResult.ErrorAccessingItem)
                                    {
                                        // Inaccessible watchlist. Its previous folders are failed
                                        // by name and type, and the watchlist is counted and
                                        // recorded as inaccessible.
                                        failPreviousExportFolder(ref existingDataFolders, watchlist, FolderDataType.Watchlist);

                                        AddToExporterLog("Watchlist " + watchlist + " could not be accessed");
                                        if (!thereWerecannotBeAccessedWatchlists)
                                        {
                                            thereWerecannotBeAccessedWatchlists = true;
                                        }
                                        addInaccessableWatchlist(watchlist);
                                        howManyWatchlistsFailed++;
                                    }
                                    else
                                    {

                                        // Any result other than Success or ErrorAccessingItem is
                                        // reported as an empty watchlist.
                                        failPreviousExportFolder(ref existingDataFolders, watchlist, FolderDataType.Watchlist);

                                        AddToExporterLog("Watchlist " + watchlist + " was found to be empty");
                                        if (!thereWerecannotBeAccessedWatchlists)
                                        {
                                            thereWerecannotBeAccessedWatchlists = true;
                                        }
                                        addEmptyWatchlists(watchlist);
                                        howManyWatchlistsFailed++;
                                    }
                                }
                            }
                            // No watchlist of that name exists. Its previous folders are failed,
                            // and it is counted and recorded as missing.
                            if (!watchlistfound)
                            {
                                failPreviousExportFolder(ref existingDataFolders, watchlist, FolderDataType.Watchlist);

                                AddToExporterLog("Watchlist " + watchlist + " could not be found");
                                if (!thereWereUnknownWatchlists)
                                {
                                    thereWereUnknownWatchlists = true;
                                }
                                addMissingWatchlist(watchlist);
                                howManyWatchlistsFailed++;
                            }
                            else
                            {
                                // The watchlist was found, even if it was empty or inaccessible.
                                // Its previous folders are re-validated by name, after any fail
                                // call above.
                                enablePreviousExportFolder(ref existingDataFolders, watchlist, FolderDataType.Watchlist);
                            }
                        }
                    }
                    else
                    {
                        // In this branch every task watchlist is recorded with
                        // addMissingWatchlist, although the log line says it could not be
                        // accessed.
                        addToErrorLog("Unable to open watchlist control");
                        foreach (string watchlist in exportTask.WatchlistNameList)
                        {
                            failPreviousExportFolder(ref existingDataFolders, watchlist, FolderDataType.Watchlist);

                            AddToExporterLog("Watchlist " + watchlist + " could not be accessed");
                            if (!thereWerecannotBeAccessedWatchlists)
                            {
                                thereWerecannotBeAccessedWatchlists = true;
                            }
                            addMissingWatchlist(watchlist);
                            howManyWatchlistsFailed++;
                        }
                    }

                    // totalAssets is the denominator for write-phase progress. It counts
                    // securities in every target folder, including folders already marked invalid
                    // that the write loop will skip.
                    foreach (GenericExportFolderControl etask in exportTask.DataFolders)
                    {
                        foreach (AssetIdSymbolPair assetItem in etask.ExpectedSubfolderAssetidCodes)
                        {
                            totalAssets++;
                        }
                    }
                    // Time spent building the folder list, used for the preprocessing rate.
                    var ts1 = (DateTime.Now - swi);

                    // Builds a comma-separated summary; strformat becomes ", " after the first
                    // part. For example, 2 databases and 3 watchlists give "Found 2 databases, 3
                    // watchlists in the task to process". A task with no sources logs an empty
                    // line.
                    string databaseinfo = "";
                    string strformat = "";
                    if (exportTask.DatabaseNameList.Count > 0)
                    {
                        databaseinfo += strformat + exportTask.DatabaseNameList.Count + " databases";
                        strformat = ", ";
                    }
                    if (exportTask.PackageNameList.Count > 0)
                    {
                        databaseinfo += strformat + exportTask.PackageNameList.Count + " packages";
                        strformat = ", ";
                    }
                    if (exportTask.WatchlistNameList.Count > 0)
                    {
                        databaseinfo += strformat + exportTask.WatchlistNameList.Count + " watchlists";
                        strformat = ", ";
                    }
                    if (databaseinfo.Trim().Length > 0)
                    {
                        databaseinfo = "Found " + databaseinfo + " in the task to process";
                    }
                    addToErrorLog(databaseinfo);

                    // The rate is securities over seconds in double arithmetic. Zero elapsed
                    // seconds logs Infinity, or NaN when there are also no securities.
                    addToErrorLog("Export preprocessing : Time taken for initial data collection : " + Math.Round(ts1.TotalSeconds, 1) + " seconds | Securities to be exported: " + totalAssets + " | Rate: " + Math.Round(totalAssets / ts1.TotalSeconds, 1) + " securities/second");

                    Set_Progress_SubTotal(15); initialTotalProgressPadding += step; Set_Progress_Total(minTotalProgress + initialTotalProgressPadding);

                    Set_Message("Exporting data " + NGTask.Name + " (Metastock)");
                    #region logging

                    // With no target folders at all, a positive write-lock or Metastock-lock count
                    // from earlier checks marks the whole run as locked. Write locks are tested
                    // first.
                    if (fileWasLockedForWrite > 0 && exportTask.DataFolders.Count <= 0)
                    {
                        this.allFilesWereLocked = true;
                    }
                    else if (metastockLockedForWrite > 0 && exportTask.DataFolders.Count <= 0)
                    {
                        allFilesWereLockedDueToMetastock = true;
                    }

                    #endregion
                }
                #endregion

                // Do data scan
                #region Scan Folders

                bool countedLockedMSFiles = false;
                // These flags keep the hint lines from being logged for every folder.
                // haveFoundLockedFolder is reset for each folder in several loops below, so its
                // message can repeat. countedLockedMSFiles stays set for the rest of the run.
                haveFoundLockedFolder = false;
                haveFoundDatabasecannotBeAccessed = false;
                haveFoundWatchlistCannotBeAccessed = false;

                // Folder Scan
                #region set folder validity
                if (!abortedFlipRequestedButFolderFilesWereLocked && exportTask.DataFolders != null && exportTask.DataFolders.Count > 0)
                {
                    addToErrorLog("Checking status of previous or existing files and folders export structure");
                    // First pass, over last run's folders that are still valid. A folder present
                    // on disk is checked for locks, and both a Metastock lock and any other lock
                    // invalidate it. If addLockedFolderOfType returns FlipLocked, every expected
                    // and previous folder of that source is failed; otherwise only the folder at
                    // this path is failed.
                    foreach (GenericExportFolderControl folder in existingDataFolders)
                    {
                        if (folder.ValidFolder)
                        {
                            try
                            {
                                if (Cancelled)
                                {
                                    return ExportOperationResult.Cancelled;
                                }
                                if (Directory.Exists(folder.Path))
                                {
                                    haveFoundLockedFolder = false;
                                    LockedFileState filestate = IsFolderLocked(folder.Path, TargetLockCheck.Metastock,true);
                                    if (filestate != LockedFileState.Unlocked)
                                    {
                                        if (filestate == LockedFileState.MetastockLocked)
                                        {
                                            this.metastockLockedForWrite++;
                                            folder.ValidFolder = false;
                                            // Only the first Metastock-locked folder of the run
                                            // logs the hint and adds to a failure counter for its
                                            // data type. Later ones are still invalidated and
                                            // recorded through addLockedFolderOfType, but not
                                            // counted here.
                                            if (!countedLockedMSFiles)
                                            {
                                                addToAllLogs(@"Locked folder: " + folder.Path);
                                                countedLockedMSFiles = true;
                                                if (folder.DataType == FolderDataType.Database)
                                                {
                                                    howManyDatabasesFailed++;
                                                }
                                                else if (folder.DataType == FolderDataType.Package)
                                                {
                                                    howManyPackagesFailed++;
                                                }
                                                else
                                                {
                                                    howManyWatchlistsFailed++;
                                                }
                                                addToAllLogs("An existing output folder could not be accessed and was skipped.");
                                                addToAllLogs("Hint: A data folder is locked if currently being accessed by a charting/analysis application.");

                                            }
                                            if (addLockedFolderOfType(folder.DataType, (folder.ParentSourceName)) == LockDatabaseStateResult.FlipLocked)
                                            {
                                                failExpectedExportFolder(ref exportTask.DataFolders, folder.ParentSourceName, folder.DataType);
                                                failPreviousExportFolder(ref existingDataFolders, folder.ParentSourceName, folder.DataType);
                                            }
                                            else
                                            {
                                                failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                            }
                                        }
                                        else
                                        {
                                            // Any other lock state counts as a file write lock.
                                            // The data-type counter moves once per folder because
                                            // haveFoundLockedFolder was reset for this folder
                                            // above.
                                            this.fileWasLockedForWrite++;
                                            if (!haveFoundLockedFolder)
                                            {
                                                haveFoundLockedFolder = true;
                                                addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                                if (folder.DataType == FolderDataType.Database)
                                                {
                                                    howManyDatabasesFailed++;
                                                }
                                                else if (folder.DataType == FolderDataType.Package)
                                                {
                                                    howManyPackagesFailed++;
                                                }
                                                else
                                                {
                                                    howManyWatchlistsFailed++;
                                                }
                                            }

                                            if (addLockedFolderOfType(folder.DataType, (folder.ParentSourceName)) == LockDatabaseStateResult.FlipLocked)
                                            {
                                                failExpectedExportFolder(ref exportTask.DataFolders, folder.ParentSourceName, folder.DataType);
                                                failPreviousExportFolder(ref existingDataFolders, folder.ParentSourceName, folder.DataType);
                                            }
                                            else
                                            {
                                                failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                            }
                                            folder.ValidFolder = false;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Any exception while testing the folder is treated as a write
                                // lock. The folder is invalidated and its source is failed the
                                // same way.
                                addToErrorLog(e.ToString());
                                addToAllLogs(@"Exception checking for locked files: " + folder.Path);
                                if (!haveFoundLockedFolder)
                                {
                                    haveFoundLockedFolder = true;
                                    addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                }
                                this.fileWasLockedForWrite++;
                                folder.ValidFolder = false;
                                if (addLockedFolderOfType(folder.DataType, (folder.ParentSourceName)) == LockDatabaseStateResult.FlipLocked)
                                {
                                    failExpectedExportFolder(ref exportTask.DataFolders, folder.ParentSourceName, folder.DataType);
                                    failPreviousExportFolder(ref existingDataFolders, folder.ParentSourceName, folder.DataType);
                                }
                                else
                                {
                                    failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                }
                            }
                        }
                    }

                    // Second pass, over the new target folders, with the same lock checks. In its
                    // Metastock-locked branch only this folder is invalidated, and the FlipLocked
                    // result isn't used to fail the rest of the source.
                    addToErrorLog("Checking status of new files and folders export structure");
                    foreach (GenericExportFolderControl folder in exportTask.DataFolders)
                    {
                        if (folder.ValidFolder)
                        {
                            try
                            {
                                if (Cancelled)
                                {
                                    return ExportOperationResult.Cancelled;
                                }
                                if (Directory.Exists(folder.Path))
                                {
                                    haveFoundLockedFolder = false;
                                    LockedFileState fileLockedState = IsFolderLocked(folder.Path, TargetLockCheck.Metastock,true);
                                    if (fileLockedState != LockedFileState.Unlocked)
                                    {
                                        if (fileLockedState == LockedFileState.MetastockLocked)
                                        {
                                            this.metastockLockedForWrite++;
                                            folder.ValidFolder = false;
                                            addLockedFolderOfType(folder.DataType, (folder.ParentSourceName));
                                            addToAllLogs(@"Locked folder: " + folder.Path);
                                            if (!countedLockedMSFiles)
                                            {
                                                countedLockedMSFiles = true;
                                                if (folder.DataType == FolderDataType.Database)
                                                {
                                                    howManyDatabasesFailed++;
                                                }
                                                else if (folder.DataType == FolderDataType.Package)
                                                {
                                                    howManyPackagesFailed++;
                                                }
                                                else
                                                {
                                                    howManyWatchlistsFailed++;
                                                }
                                                addToAllLogs("An existing output folder could not be accessed and was skipped.");
                                                addToAllLogs("Hint: A data folder is locked if currently being accessed by a charting/analysis application.");
                                            }
                                        }
                                        else
                                        {
                                            // A non-Metastock lock fails this folder before
                                            // marking it invalid, or the whole source in both
                                            // lists when FlipLocked is returned.
                                            this.fileWasLockedForWrite++;
                                            if (addLockedFolderOfType(folder.DataType, (folder.ParentSourceName)) == LockDatabaseStateResult.FlipLocked)
                                            {
                                                failExpectedExportFolder(ref exportTask.DataFolders, folder.ParentSourceName, folder.DataType);
                                                failPreviousExportFolder(ref existingDataFolders, folder.ParentSourceName, folder.DataType);
                                            }
                                            else
                                            {
                                                failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                            }
                                            folder.ValidFolder = false;
                                            if (!haveFoundLockedFolder)
                                            {
                                                haveFoundLockedFolder = true;
                                                addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                                if (folder.DataType == FolderDataType.Database)
                                                {
                                                    howManyDatabasesFailed++;
                                                }
                                                else if (folder.DataType == FolderDataType.Package)
                                                {
                                                    howManyPackagesFailed++;
                                                }
                                                else
                                                {
                                                    howManyWatchlistsFailed++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                addToErrorLog(e.ToString());
                                addToAllLogs(@"Exception checking for locked files: " + folder.Path);
                                if (!haveFoundLockedFolder)
                                {
                                    haveFoundLockedFolder = true;
                                    addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                }
                                this.fileWasLockedForWrite++;
                                if (addLockedFolderOfType(folder.DataType, (folder.ParentSourceName)) == LockDatabaseStateResult.FlipLocked)
                                {
                                    failExpectedExportFolder(ref exportTask.DataFolders, folder.ParentSourceName, folder.DataType);
                                    failPreviousExportFolder(ref existingDataFolders, folder.ParentSourceName, folder.DataType);
                                    addToAllLogs(@"A folder re-structure was requested for " + folder.ParentSourceName + " but could not be processed");
                                }
                                else
                                {
                                    failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                }
                                folder.ValidFolder = false;
                            }
                        }
                    }
                    // Backup phase. For every previous folder still valid, the .mws files are
                    // moved out to temp before the folder is cleared. PutMWSFiles hands them back
                    // once each security's new data file has an index number.
                    addToErrorLog("Backing up Metastock Smart Charts Files.");
                    int numMWSFiles = 0;
                    // A fresh collection for each run, so PutMWSFiles only sees files moved in
                    // this run.
                    temporaryMWSFiles = new MWSCollection();
                    foreach (GenericExportFolderControl folder in existingDataFolders)
                    {
                        if (Cancelled)
                        {
                            return ExportOperationResult.Cancelled;
                        }
                        if (folder.ValidFolder)
                        {
                            bool fail_filesorlockedchecks;
                            if (Directory.Exists(folder.Path))
                            {
                                try
                                {
                                    // Opening the MsDir index gives GetMWSFile the existing
                                    // folder's entries, which it uses to map each C-prefixed .mws
                                    // file number to a symbol. A failed open counts as a Metastock
                                    // lock.
                                    MsDir msDirectory = new MsDir(folder.Path, false);
                                    if (msDirectory != null && !msDirectory.OpenOK)
                                    {
                                        metastockLockedForWrite++;
                                        folder.ValidFolder = false;
                                        addLockedFolderOfType(folder.DataType, (folder.ParentSourceName));
                                        addToAllLogs(@"Locked folder: " + folder.Path);
                                        if (!countedLockedMSFiles)
                                        {
                                            countedLockedMSFiles = true;
                                            addToAllLogs("One (or more) output folder(s) could not be accessed and were skipped");
                                            addToAllLogs("Hint: A Metastock folder can be inaccessible if it is currently open in a charting/analysis application or has other permissions errors.");
                                        }
                                        if (addLockedFolderOfType(folder.DataType, (folder.ParentSourceName)) == LockDatabaseStateResult.FlipLocked)
                                        {
                                            failExpectedExportFolder(ref exportTask.DataFolders, folder.ParentSourceName, folder.DataType);
                                            failPreviousExportFolder(ref existingDataFolders, folder.ParentSourceName, folder.DataType);
                                        }
                                        else
                                        {
                                            failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                        }
                                    }
                                    else
                                    {
                                        haveFoundLockedFolder = false;
                                        (bool result_getmwsFiles, int result_getmwsFiles_ok) = GetMWSFile(folder.ParentSourceName, msDirectory, folder.Path,!haveFoundLockedFolder);
                                        // A false first value means at least one .mws file
                                        // couldn't be moved, so the folder is treated as
                                        // write-locked and failed. Files already moved stay in the
                                        // collection.
                                        fail_filesorlockedchecks = result_getmwsFiles;
                                        if (!fail_filesorlockedchecks)
                                        {
                                            this.fileWasLockedForWrite++;
                                            if (!haveFoundLockedFolder)
                                            {
                                                haveFoundLockedFolder = true;
                                                addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                            }
                                            folder.ValidFolder = false;
                                            if (addLockedFolderOfType(folder.DataType, (folder.ParentSourceName)) == LockDatabaseStateResult.FlipLocked)
                                            {
                                                failExpectedExportFolder(ref exportTask.DataFolders, folder.ParentSourceName, folder.DataType);
                                                failPreviousExportFolder(ref existingDataFolders, folder.ParentSourceName, folder.DataType);
                                            }
                                            else
                                            {
                                                failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                            }
                                        }
                                        else
                                        {
                                            // On success the count is added to the run total and
                                            // the index is closed before the clearing phase.
                                            if (result_getmwsFiles_ok > 0)
                                            {
                                                AddToExporterLog("  Smart Charts files found: " + result_getmwsFiles_ok + " in " + folder.Path);
                                                numMWSFiles += result_getmwsFiles_ok;
                                            }
                                            msDirectory.Close();
                                        }
                                    }
                                }
                                catch (Exception e) 
                                {
                                    addToErrorLog(e.ToString());
                                    addToErrorLog("Locked MWS Smart Charts Files : " + folder.Path);
                                    this.fileWasLockedForWrite++;
                                    folder.ValidFolder = false;
                                    if (addLockedFolderOfType(folder.DataType, (folder.ParentSourceName)) == LockDatabaseStateResult.FlipLocked)
                                    {
                                        failExpectedExportFolder(ref exportTask.DataFolders, folder.ParentSourceName, folder.DataType);
                                        failPreviousExportFolder(ref existingDataFolders, folder.ParentSourceName, folder.DataType);
                                    }
                                    else
                                    {
                                        failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                    }

                                    addToAllLogs(@"Locked folder: " + folder.Path);
                                    if (!haveFoundLockedFolder)
                                    {
                                        haveFoundLockedFolder = true;
                                        addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                    }
                                }
                            }
                        }
                    }
                    if (numMWSFiles > 0)
                    {
                        addToErrorLog("Backed up " + numMWSFiles + " Metastock Smart Charts files.");
                    }
                    else
                    {
                        addToErrorLog("No Metastock Smart Charts files found to backup.");
                    }

                    // Clears previous folders that are still valid. Directory.CreateDirectory on
                    // an existing path just returns its DirectoryInfo for
                    // deleteFolderContents_Metastock. A false return is treated as a lock and
                    // fails only the folder at this path.
                    addToErrorLog("Starting clearing of previous export folders and files (as required)");
                    foreach (GenericExportFolderControl folder in existingDataFolders)
                    {
                        if (folder.ValidFolder)
                        {
                            try
                            {
                                if (Cancelled)
                                {
                                    return ExportOperationResult.Cancelled;
                                }

                                if (Directory.Exists(folder.Path))
                                {
                                    if (!deleteFolderContents_Metastock(Directory.CreateDirectory(folder.Path)))
                                    {
                                        this.fileWasLockedForWrite++;
                                        addToAllLogs(@"Locked folder: " + folder.Path);
                                        if (!haveFoundLockedFolder)
                                        {
                                            haveFoundLockedFolder = true;
                                            addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                        }
                                        folder.ValidFolder = false;
                                        addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
                                        failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                addToErrorLog(e.ToString());
                                addToAllLogs(@"Exception when clearing folder: " + folder.Path);
                                if (!haveFoundLockedFolder)
                                {
                                    haveFoundLockedFolder = true;
                                    addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                }
                                this.fileWasLockedForWrite++;
                                folder.ValidFolder = false;
                                addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
                                failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                            }
                        }
                    }
                    // Clears new folders that weren't already handled as previous ones, matched by
                    // name and path with inPreviousFolderList. A folder that doesn't exist yet
                    // takes the else branch, so numFoldersCleared also counts folders still to be
                    // created.
                    int numFoldersCleared = 0;
                    addToErrorLog("Starting clearing of new export folders and files");
                    foreach (GenericExportFolderControl folder in exportTask.DataFolders)
                    {
                        if (folder.ValidFolder && !inPreviousFolderList(folder, existingDataFolders))
                        {
                            try
                            {
                                if (Cancelled)
                                {
                                    return ExportOperationResult.Cancelled;
                                }
                                if (Directory.Exists(folder.Path) && !deleteFolderContents_Metastock(Directory.CreateDirectory(folder.Path)))
                                {
                                    this.fileWasLockedForWrite++;
                                    folder.ValidFolder = false;
                                    addToAllLogs(@"Locked folder: " + folder.Path);
                                    if (!haveFoundLockedFolder)
                                    {
                                        haveFoundLockedFolder = true;
                                        addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                    }
                                    addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
                                }
                                else
                                {
                                    numFoldersCleared++;
                                }
                            }
                            catch (Exception e)
                            {
                                addToErrorLog(e.ToString());
                                addToAllLogs(@"Exception when clearing folder: " + folder.Path);
                                if (!haveFoundLockedFolder)
                                {
                                    haveFoundLockedFolder = true;
                                    addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                }
                                this.fileWasLockedForWrite++;
                                failExpectedExportFolder(ref exportTask.DataFolders, folder.Path);
                                folder.ValidFolder = false;
                                addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
                            }

                        }
                    }
                    if (numFoldersCleared > 0)
                    {
                        addToErrorLog("Cleared " + numFoldersCleared + " export folders.");
                    }
                    else
                    {
                        addToErrorLog("All folders already cleared.");
                    }
                }
                #endregion


                #endregion


                #region Goes down the Valid Folder List and Exports Files
                // Write phase. Every target folder is logged, but only valid ones are written.
                // Each is checked again for locks, created if missing, cleared once more and
                // opened as an MsDir index before its securities are written in parallel.
                foreach (GenericExportFolderControl folder in exportTask.DataFolders)
                {
                    AddToExporterLog("Starting export to " + folder.Path);
                    if (folder.ValidFolder && !abortedFlipRequestedButFolderFilesWereLocked)
                    {
                        if (Cancelled)
                        {
                            return ExportOperationResult.Cancelled;
                        }
                        // The list receives one entry per security written, added by the parallel
                        // workers.
                        if (folder.ExportedAssets == null) { folder.ExportedAssets = new List<GenericExportFileControl>(); }
                        if (System.IO.Directory.Exists(folder.Path))
                        {
                            #region Checks for 
                            // Folder already exists, if file doesn't exist, then there is no harm in continuing, if it does exist then the folder is locked
                            LockedFileState fileLockedState = IsFolderLocked(folder.Path, TargetLockCheck.Metastock, false);
                            // The folder already existed, so locks are checked again just before
                            // writing. A locked folder is invalidated and skipped with continue,
                            // so nothing is written into it.
                            if (fileLockedState != LockedFileState.Unlocked)
                            {
                                if (fileLockedState == LockedFileState.MetastockLocked)
                                {
                                    this.metastockLockedForWrite++;
                                    folder.ValidFolder = false;
                                    addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
                                    addToAllLogs(@"Locked folder: " + folder.Path);
                                    if (countedLockedMSFiles == false)
                                    {
                                        countedLockedMSFiles = true;
                                        addToAllLogs("One (or more) output folder(s) could not be accessed and were skipped");
                                        addToAllLogs("Hint: An output folder is inaccessible if it is currently open in a charting/analysis application.");
                                    }
                                    continue;
                                }
                                else
                                {
                                    this.fileWasLockedForWrite++;
                                    folder.ValidFolder = false;
                                    addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
                                    addToErrorLog("Locked data file found in: " + folder.Path);
                                    if (!haveFoundLockedFolder)
                                    {
                                        haveFoundLockedFolder = true;
                                        addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                    }
                                    continue;
                                }
                            }
                            #endregion

                        }
                        else
                        {
                            // The folder doesn't exist, so it is created, and each failure kind
                            // gets its own hint. All three failure kinds fail the source and skip
                            // the folder, but ValidFolder keeps its value.
                            if (folder.ExportedAssets == null) { folder.ExportedAssets = new List<GenericExportFileControl>(); }
                            try
                            {
                                Directory.CreateDirectory(folder.Path);
                            }
                            catch (System.UnauthorizedAccessException un)
                            {
                                AddToExporterLog(un.ToString());
                                addToAllLogs(@"The drive specified for the Destination Folder could not be accessed.");
                                addToAllLogs(@"Destination Folder path: " + folder.Path);
                                addToAllLogs(@"Hint: The folder may not have Read and/or Write permission.");
                                if (folder.DataType == FolderDataType.Database)
                                {
                                    howManyDatabasesFailed++;
                                    addLockedDatabase(folder.ParentSourceName);
                                }
                                else if (folder.DataType == FolderDataType.Package)
                                {
                                    howManyPackagesFailed++;
                                    addLockedDatabase(folder.ParentSourceName);
                                }
                                else
                                {
                                    howManyWatchlistsFailed++;
                                    addLockedWatchlist(folder.ParentSourceName);
                                }
                                continue;
                            }
                            catch (System.IO.DirectoryNotFoundException dnf)
                            {
                                AddToExporterLog(dnf.ToString());
                                addToAllLogs(@"The drive specified for the Destination Folder could not be accessed.");
                                addToAllLogs(@"Destination Folder path: " + folder.Path);
                                addToAllLogs(@"Hint: The specified drive may have been removed.");
                                if (folder.DataType == FolderDataType.Database)
                                {
                                    howManyDatabasesFailed++;
                                    addLockedDatabase(folder.ParentSourceName);
                                }
                                else if (folder.DataType == FolderDataType.Package)
                                {
                                    howManyPackagesFailed++;
                                    addLockedDatabase(folder.ParentSourceName);
                                }
                                else
                                {
                                    howManyWatchlistsFailed++;
                                    addLockedWatchlist(folder.ParentSourceName);
                                }
                                continue;
                            }
                            catch (Exception e)
                            {
                                AddToExporterLog(e.ToString());
                                addToAllLogs(@"The drive specified for the Destination Folder could not be accessed.");
                                addToAllLogs(@"Destination Folder path: " + folder.Path);
                                addToAllLogs(@"Hint: Check to see if the path and drive can be accessed.");
                                if (folder.DataType == FolderDataType.Database)
                                {
                                    howManyDatabasesFailed++;
                                    addLockedDatabase(folder.ParentSourceName);
                                }
                                else if (folder.DataType == FolderDataType.Package)
                                {
                                    howManyPackagesFailed++;
                                    addLockedDatabase(folder.ParentSourceName);
                                }
                                else
                                {
                                    howManyWatchlistsFailed++;
                                    addLockedWatchlist(folder.ParentSourceName);
                                }
                                continue;
                            }

                        }

                        // An existing mssmart subfolder is checked with the MSSMart lock target.
                        // haveFoundLockedFolder is reset just before, so the call always gets true
                        // as its last argument.
                        if (Directory.Exists(Path.Combine(folder.Path, "mssmart")))
                        {
                            haveFoundLockedFolder = false;
                            if (IsFolderLocked(Path.Combine(folder.Path,"mssmart"), TargetLockCheck.MSSMart, !haveFoundLockedFolder)!= LockedFileState.Unlocked)
                            {
                                this.fileWasLockedForWrite++;
                                folder.ValidFolder = false;
                                addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
                                addToErrorLog("Locked MSSMART data file found in: " + Path.Combine(folder.Path, "mssmart"));
                                addToAllLogs(@"Locked folder: " + folder.Path);
                                if (!haveFoundLockedFolder)
                                {
                                    haveFoundLockedFolder = true;
                                    addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                }
                                continue;
                            }
                        }
                        // Clears the folder again right before writing, and CreateDirectory makes
                        // sure it exists. A false return means something inside is locked, and the
                        // folder is skipped.
                        if (!deleteFolderContents_Metastock(Directory.CreateDirectory(folder.Path)))
                        {
                            this.fileWasLockedForWrite++;
                            addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
                            folder.ValidFolder = false;
                            addToAllLogs(@"Locked folder: " + folder.Path);
                            if (!haveFoundLockedFolder)
                            {
                                haveFoundLockedFolder = true;
                                addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                            }
                            continue;
                        }
                        // Opens the folder's MsDir index, which every worker below adds its symbol
                        // to. A failed open counts as a Metastock lock.
                        MsDir msDirectory = new MsDir(folder.Path, false);
                        if (!msDirectory.OpenOK)
                        {
                            metastockLockedForWrite++;
                            folder.ValidFolder = false;
                            addLockedFolderOfType(folder.DataType, folder.ParentSourceName);
                            addToAllLogs(@"Locked folder: " + folder.Path);
                            if (!countedLockedMSFiles)
                            {
                                countedLockedMSFiles = true;
                                addToAllLogs("One (or more) output folder(s) could not be accessed and were skipped");
                                addToAllLogs("Hint: A Metastock folder can be inaccessible if it is currently open in a charting/analysis application or has other permissions errors.");
                            }
                            continue;
                        }

                        var po = new ParallelOptions();
                        po.CancellationToken = cts.Token;
                        // Securities within one folder are written in parallel, at most one per
                        // processor. Cancelling the token makes Parallel.ForEach throw
                        // OperationCanceledException; it is caught, so the index of the securities
                        // already written is still saved, and the run then returns Cancelled.
                        po.MaxDegreeOfParallelism = System.Environment.ProcessorCount;
                        // Logs the planned count. The index isn't saved until the whole folder is
                        // done.
                        AddToExporterLog("  Exporting " +  folder.ExpectedSubfolderAssetidCodes.Count + " securities' price data to " + folder.Path);
                        // The body fetches, converts and writes each security as its own data
                        // file. Only OperationCanceledException is caught here. An exception
                        // thrown from the body comes out of Parallel.ForEach wrapped in
                        // AggregateException and leaves Export.
                        try { Parallel.ForEach(folder.ExpectedSubfolderAssetidCodes, po, (assetPair) =>
                        {
                            // Stays empty unless the data file is written.
                            string filename = "";

                            // Stops this security before any work once cancellation is requested.
                            // Securities already started run to completion.
                            po.CancellationToken.ThrowIfCancellationRequested();

                            bool proceed_with_file_creation = false;


                            // The subtotal runs from 15 to 100 over the securities. For asset 50
                            // of 200, 0.25 × 100 × 0.85 = 21.25, which casts to 21, plus 15 gives
                            // 36. Set_Progress_SubTotal is called only when the integer part
                            // changes.
                            currentAsset++; float doubleper = (int)(((currentAsset / totalAssets) * 100f) * 0.85) + 15; if ((int)(Math.Truncate(doubleper)) != (int)Math.Truncate(currentPercent)) { currentPercent = doubleper; Set_Progress_SubTotal((int)(Math.Truncate(currentPercent))); }
                            // Total progress spreads what is left of the range after the padding.
                            // With min 0, max 100 and step 5, the padding is 15 and the multiplier
                            // 0.85. At 25% done that gives 15 + (int)(25 × 0.85) = 36.
                            float multiplier = (maxTotalProgress - (minTotalProgress + initialTotalProgressPadding)) / 100f;
                            float produceDoubleper = ((currentAsset / totalAssets) * 100f);
                            float producePer = (minTotalProgress + initialTotalProgressPadding) + ((int)(produceDoubleper * multiplier));
                            if ((int)(Math.Truncate(producePer)) != (int)Math.Truncate(currentTotalPercent)) { currentTotalPercent = producePer; Set_Progress_Total((int)(Math.Truncate(currentTotalPercent))); }


                            // Passed as dataType to every GetData call below, so the same profile
                            // is requested for every security.
                            string profileType = "D";

                            // Chooses the record range. AllRecords fetches everything, DateRange
                            // fetches StartDate to EndDate, and DateFrom fetches StartDate to now.
                            // Any other setting fetches the last LastRecordsCount records. Padding
                            // and price/volume adjustment come from the task in every case.
                            var (retVal, resultset) = exportTask.ExportRecordRange == AlvolixExportRecordRange.AllRecords
                                ? EllaRel.DataAccess.Api.GetData(assetPair.AssetId, paddingType: exportTask.DatePadding, adjustmentType: exportTask.PriceVolAdj, dataType: profileType)
                                : exportTask.ExportRecordRange == AlvolixExportRecordRange.DateRange
                                ? EllaRel.DataAccess.Api.GetData(assetPair.AssetId, exportTask.StartDate, exportTask.EndDate, exportTask.DatePadding, exportTask.PriceVolAdj, dataType: profileType)
                                : exportTask.ExportRecordRange == AlvolixExportRecordRange.DateFrom
                                ? EllaRel.DataAccess.Api.GetData(assetPair.AssetId, exportTask.StartDate, DateTime.Now, exportTask.DatePadding, exportTask.PriceVolAdj, dataType: profileType)
                                : EllaRel.DataAccess.Api.GetData(assetPair.AssetId, paddingType: exportTask.DatePadding, adjustmentType: exportTask.PriceVolAdj, records: exportTask.LastRecordsCount, dataType: profileType);

                            if (retVal.IsSuccess())
                            {

                                // The field descriptions say which aux fields are in use for this
                                // security. getCorrectAUXField uses them to pick the value for the
                                // i field.
                                EllaRel.DataAccess.FieldnameDescriptionList fields = EllaRel.DataAccess.Api.FieldnameDescriptions(assetPair.AssetId);

                                var fldAux1 = fields.GetAuxFieldInfo("aux1");
                                var fldAux2 = fields.GetAuxFieldInfo("aux2");
                                var fldAux3 = fields.GetAuxFieldInfo("aux3");

                                // Sized to the row count, then filled with one converted row per
                                // record, in the order returned.
                                MetaStockOHLCRecords msDataRows = new MetaStockOHLCRecords(resultset.Count);
                                foreach (EllaRel.DataAccess.RecOHLC rec in resultset)
                                {
                                    MetastockOhlcRecord newMSRow = new MetastockOhlcRecord();
                                    // Dates go in as whole OLE Automation day numbers. The cast
                                    // drops the time of day, e.g. 45293.75 becomes 45293.
                                    newMSRow.dtd.d = (int)(rec.Date.ToOADate());
                                    // Each price goes through Convert.ToSingle(object), which
                                    // converts a null value to 0 rather than throwing.
                                    newMSRow.dtd.o = Convert.ToSingle((object)rec.Open);
                                    newMSRow.dtd.h = Convert.ToSingle((object)rec.High);
                                    newMSRow.dtd.l = Convert.ToSingle((object)rec.Low);
                                    newMSRow.dtd.c = Convert.ToSingle((object)rec.Close);
                                    newMSRow.dtd.v = Convert.ToSingle((object)rec.Volume);
                                    // The i field takes whichever aux value getCorrectAUXField
                                    // picks. A null value gives 0.
                                    newMSRow.dtd.i = Convert.ToSingle(
                                        getCorrectAUXField(fields, rec.Aux1, rec.Aux2, rec.Aux3, fldAux1, fldAux2, fldAux3)
                                        );
                                    newMSRow.makeMsd();
                                    msDataRows.Append(ref newMSRow);
                                }


                                #region Symbol creation
                                string fullname;
                                string tempsymbol;
                                MsMkt tempData;
                                // Adding the symbol to the shared index and binding an MsMkt to it
                                // happen under metastockfolderlock. The bulk load and Save after
                                // it run outside the lock, so data files are written in parallel.
                                lock (metastockfolderlock)
                                {
                                    fullname = assetPair.AbbrSecurityName;
                                    // Symbols longer than 14 characters are cut to 14 and trailing
                                    // dots are trimmed. ABCDEFGHIJKLM.XYZ becomes "ABCDEFGHIJKLM."
                                    // and then "ABCDEFGHIJKLM". The same truncated symbol is later
                                    // passed to PutMWSFiles to find this security's .mws backup.
                                    if (assetPair.Symbol.Length <= 14)
                                    {
                                        tempsymbol = assetPair.Symbol;
                                    }
                                    else
                                    {
                                        tempsymbol = assetPair.Symbol.Substring(0, 14);
                                        tempsymbol = tempsymbol.TrimEnd('.');
                                    }
                                    msDirectory.Add(tempsymbol, fullname);
                                    tempData = new MsMkt(ref msDirectory, 0);
                                }
                                tempData.BulkLoad(msDataRows);
                                tempData.Save();
                                #endregion

                                #region File creation
                                // The path of the data file just saved, recorded for this security
                                // below.
                                filename = tempData.datFilePath;


                                numberOutputFiles++;

                                // Hands back the .mws backup matching this symbol and source,
                                // renamed to the new file's index number. A failure records the
                                // source as locked and inaccessible. The security still counts as
                                // exported, because proceed_with_file_creation is set either way.
                                bool MWSFilesAreOK = PutMWSFiles(folder.ParentSourceName, tempsymbol, tempData.IndexNumber, folder.Path, !haveFoundLockedFolder);
                                if (!MWSFilesAreOK)
                                {
                                    addToErrorLog("Error replacing old MSSmart files " + folder.FolderName);
                                    if (!haveFoundLockedFolder)
                                    {
                                        haveFoundLockedFolder = true;
                                        addToAllLogs(@"At least one locked file was found under an existing output folder and the folder was skipped.");
                                    }
                                    this.fileWasLockedForWrite++;
                                    if (folder.DataType == FolderDataType.Database)
                                    {
                                        if (!haveFoundDatabasecannotBeAccessed)
                                        {
                                            haveFoundDatabasecannotBeAccessed = true;
                                            AddToExporterLog("Database could not be accessed: " + folder.ParentSourceName);
                                        }
                                        addLockedDatabase(folder.ParentSourceName);
                                        // The failure counter moves only when
                                        // addInaccessableDatabase returns true.
                                        if (addInaccessableDatabase(folder.ParentSourceName))
                                        {
                                            howManyDatabasesFailed++;
                                        }
                                    }
                                    else if (folder.DataType == FolderDataType.Package)
                                    {
                                        if (!haveFoundDatabasecannotBeAccessed)
                                        {
                                            haveFoundDatabasecannotBeAccessed = true;
                                            AddToExporterLog("Database could not be accessed: " + folder.ParentSourceName);
                                        }
                                        addLockedDatabase(folder.ParentSourceName);

                                        if (addInaccessableDatabase(folder.ParentSourceName))
                                        {
                                            howManyPackagesFailed++;
                                        }
                                    }
                                    else
                                    {
                                        if (!haveFoundWatchlistCannotBeAccessed)
                                        {
                                            haveFoundWatchlistCannotBeAccessed = true;
                                            AddToExporterLog("Watchlist could not be accessed: " + folder.ParentSourceName);
                                        }
                                        addLockedWatchlist(folder.ParentSourceName);

                                        if (addInaccessableWatchlist(folder.ParentSourceName))
                                        {
                                            howManyWatchlistsFailed++;
                                        }
                                    }
                                }
                                proceed_with_file_creation = true;
                                #endregion


                            }
                            else
                            {
                                // GetData failed and the details go to the console. The source is
                                // recorded as locked and inaccessible, or as empty for a
                                // watchlist, and the failure counter moves only when the add call
                                // returns true. Nothing is recorded in ExportedAssets for this
                                // security.
                                Console.WriteLine("**FAIL** " + retVal.ErrorMessage + " " + retVal.GetErrorCode() + " " + retVal.IsSuccess());
                                if (folder.DataType == FolderDataType.Database)
                                {
                                    if (!haveFoundDatabasecannotBeAccessed)
                                    {
                                        haveFoundDatabasecannotBeAccessed = true;
                                        AddToExporterLog("Database could not be accessed: " + folder.ParentSourceName);
                                    }
                                    addLockedDatabase(folder.ParentSourceName);

                                    if (addInaccessableDatabase(folder.ParentSourceName))
                                    {
                                        howManyDatabasesFailed++;
                                    }

                                }
                                else if (folder.DataType == FolderDataType.Package)
                                {
                                    if (!haveFoundDatabasecannotBeAccessed)
                                    {
                                        haveFoundDatabasecannotBeAccessed = true;
                                        AddToExporterLog("Database could not be accessed: " + folder.ParentSourceName);
                                    }
                                    addLockedDatabase(folder.ParentSourceName);

                                    if (addInaccessableDatabase(folder.ParentSourceName))
                                    {
                                        howManyPackagesFailed++;
                                    }
                                }
                                else
                                {
                                    if (!haveFoundWatchlistCannotBeAccessed)
                                    {
                                        haveFoundWatchlistCannotBeAccessed = true;
                                        AddToExporterLog("Watchlist " + folder.ParentSourceName + " was found to be empty");
                                    }
                                    addLockedWatchlist(folder.ParentSourceName);

                                    if (addEmptyWatchlists(folder.ParentSourceName))
                                    {
                                        howManyWatchlistsFailed++;
                                    }
                                }
                            }

                            // Records the written security with its file name and time. The Add is
                            // locked because the workers run concurrently.
                            if (proceed_with_file_creation)
                            {
                                GenericExportFileControl buildexportedasset = new GenericExportFileControl();
                                buildexportedasset.Filename = filename;
                                buildexportedasset.SecurityName = assetPair.LongSecurityName;
                                buildexportedasset.Symbol = assetPair.Symbol;
                                buildexportedasset.LastUpdateTime = DateTime.Now;
                                buildexportedasset.AssetId = assetPair.AssetId;
                                lock (genericexportfoldercontrollock)
                                {
                                    folder.ExportedAssets.Add(buildexportedasset);
                                }
                            }
                        }); }
                        catch (OperationCanceledException) { }
                        // The directory index is saved once, after every security in the folder
                        // has been added or the run was cancelled.
                        lock (metastockfolderlock)
                        {
                            msDirectory.Save();
                        }

                    }


                } //end folder for statement
                #endregion

                // After writing, when the write-lock count reaches the folder count, the run is
                // flagged as all locked unless some folder is still valid. For example, 3 folders
                // with 3 lock hits and one folder still valid leave the flag false. The
                // Metastock-lock count is checked only when the first test fails.
                if (fileWasLockedForWrite >= exportTask.DataFolders.Count)
                {
                    this.allFilesWereLocked = true;
                    foreach (GenericExportFolderControl folder in exportTask.DataFolders)
                    {
                        if (folder.ValidFolder)
                        {
                            this.allFilesWereLocked = false;
                            break;
                        }
                    }
                }
                else if (metastockLockedForWrite >= exportTask.DataFolders.Count)
                {
                    this.allFilesWereLockedDueToMetastock = true;
                    foreach (GenericExportFolderControl folder in exportTask.DataFolders)
                    {
                        if (folder.ValidFolder)
                        {
                            this.allFilesWereLockedDueToMetastock = false;
                            break;
                        }
                    }
                }


                // Logs the clearing message once if any valid folder exists on disk.
                foreach (GenericExportFolderControl folder in exportTask.DataFolders)
                {
                    if (folder.ValidFolder && Directory.Exists(folder.Path))
                    {
                        addToAllLogs("Clearing empty folders");
                        break;
                    }
                }
                // DeleteDirectoryEmptyMetastockDirectory is given the destination root rather than
                // the folder, and is called once for each valid folder. Each false return adds to
                // folderWasLockedForWrite.
                foreach (GenericExportFolderControl folder in exportTask.DataFolders)
                {
                    if (folder.ValidFolder)
                    {
                        if (!DeleteDirectoryEmptyMetastockDirectory(exportTask.DestinationFolder))
                        {
                            this.folderWasLockedForWrite++;
                            addToAllLogs("Error cleaning empty folders");
                        }

                    }
                }

                // A cancel raised after the write loop still returns Cancelled, before LastRun and
                // the task file are updated.
                if (Cancelled)
                {
                    return ExportOperationResult.Cancelled;
                }


                Set_Progress_Total(maxTotalProgress);


                // Marks the task as run and unchanged before the save below.
                exportTask.LastRun = DateTime.Now;
                exportTask.IsDirty = false;

                // Runs only when a recorded FLIP_ value differs from the current equity A–Z
                // setting or futures layout setting.
                if (NGTask.FLIP_DivideEquitiesIntoAZSubFolders != NGTask.DivideEquitiesIntoAZSubFolders || NGTask.FLIP_FutureMarketFolderStructureTypes != NGTask.FutureMarketFolderStructureTypes)
                {
                    if (abortedFlipRequestedButFolderFilesWereLocked || flipWasRequestedButFolderWasLocked)
                    {
                        //remove all valid folder entries and then reinstate the old ones.
                        for (int folderst = exportTask.DataFolders.Count - 1; folderst >= 0; folderst--)
                        {
                            // If the layout change was blocked by locks, entries with ValidFolder
                            // false are dropped. The loop walks backwards so RemoveAt doesn't
                            // shift indexes not yet visited. The previous folders that are still
                            // invalid are then appended in their place.
                            if (!exportTask.DataFolders[folderst].ValidFolder)
                            {
                                exportTask.DataFolders.RemoveAt(folderst);
                            }
                        }
                        foreach (GenericExportFolderControl previousfolder in existingDataFolders)
                        {
                            if (!previousfolder.ValidFolder)
                            {
                                exportTask.DataFolders.Add(previousfolder);
                            }
                        }

                    }
                    else
                    {
                        // The layout change went through, so UserFlippedFolderSettings is cleared.
                        exportTask.UserFlippedFolderSettings = false;
                    }
                    // Each FLIP_ value catches up with its setting unless its own failure flag is
                    // set. A blocked change is therefore compared again on the next run.
                    if (!failedToFlipEQUITIES)
                    {
                        exportTask.FLIP_DivideEquitiesIntoAZSubFolders = exportTask.DivideEquitiesIntoAZSubFolders;

                    }
                    if (!failedToFlipFUTURES)
                    {
                        exportTask.FLIP_FutureMarketFolderStructureTypes = exportTask.FutureMarketFolderStructureTypes;
                    }
                }




                // Saves the task with its rebuilt DataFolders, LastRun and FLIP_ values. The next
                // run's snapshot of previous folders is taken from exportTask.DataFolders.
                SaveCurrentTaskToFile(exportTask);


            }
            // Runs whether or not the export body ran, so a failed destination check is reported
            // too.
            writeInaccessableMissingToLogs();
            var exportResult = getFailureState();
            var exportperiod = DateTime.Now - sw;
            addToErrorLog("Time taken for export output : " + Math.Round(exportperiod.TotalSeconds, 1) + " seconds | Securities exported: " + totalAssets + " | Number of output files: " + numberOutputFiles + " | Rate: " + Math.Round(totalAssets / exportperiod.TotalSeconds, 1) + " securities/second");
            // Formats the run time as two-digit hours, minutes and seconds, e.g. 1 h 2 min 5 s
            // gives 01:02:05. TimeSpan.Hours leaves out whole days.
            string sOutputDuration = String.Format("{0:D2}:{1:D2}:{2:D2}", exportperiod.Hours, exportperiod.Minutes, exportperiod.Seconds);
            addToAllLogs("Run time = " + sOutputDuration);

            return exportResult;
        }

        /// <summary>
        /// Picks the value for the record's i field. It returns aux2 when aux2 is in use and named
        /// Open Interest, otherwise the first of aux1, aux2, aux3 that is in use, and aux1 when
        /// none is. For example, aux1 and aux2 both in use with aux2 named Open Interest gives
        /// aux2. The name test is exact and case-sensitive.
        /// </summary>
        private object getCorrectAUXField(EllaRel.DataAccess.FieldnameDescriptionList flds, float? aux1, float? aux2, float? aux3, EllaRel.DataAccess.FieldnameControlClass fldAux1, EllaRel.DataAccess.FieldnameControlClass fldAux2, EllaRel.DataAccess.FieldnameControlClass fldAux3)
        {
            if (fldAux2.DescriptiveName == "Open Interest" && fldAux2.IsUsed)
                    return aux2;
            else if (fldAux1.IsUsed)
                return aux1;
            else if (fldAux2.IsUsed)
                return aux2;
            else if (fldAux3.IsUsed)
                return aux3;
            else return aux1;
        }

        /// <summary>
        /// True when a previous folder has the same FolderName and Path, both compared exactly and
        /// case-sensitively, so C:\X and c:\x count as different. An empty list gives false.
        /// </summary>
        private bool inPreviousFolderList(GenericExportFolderControl folder, List<GenericExportFolderControl> existingDataFolders)
        {
            bool retVal = false;
            foreach (GenericExportFolderControl exfolder in existingDataFolders)
            {
                if (exfolder.FolderName == folder.FolderName && exfolder.Path == folder.Path)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }


        /// <summary>
        /// Splits a flat list into A–Z watchlist folders under folderPathToUse. Symbols are
        /// stripped of every character except letters, digits, _ and ., then sorted by that form
        /// and walked in order. Each symbol joins the current subset folder, starting with 0-9, or
        /// moves the subset forward with incrementCurrentLetter until it fits. The caller's list is
        /// sorted in place and its CleanedSymbol values are overwritten.
        /// </summary>
        List<GenericExportFolderControl> convertFlatAssetListIntoAZ(List<AssetIdSymbolPair> tempExpectedSubFolderAssetIDSListDB, string folderPathToUse, string packageNameToUse)
        {
            List<GenericExportFolderControl> retVal = new List<GenericExportFolderControl>();

            foreach (AssetIdSymbolPair aipair in tempExpectedSubFolderAssetIDSListDB)
            {
                // For example, ^ABC-X becomes ABCX. A symbol with nothing left becomes an empty
                // string and sorts first.
                aipair.CleanedSymbol = Regex.Replace(aipair.Symbol, "[^a-zA-Z0-9_.]+", "", RegexOptions.Compiled);
            }
            // string.CompareTo is culture-sensitive, while folder membership is tested on the
            // upper-cased form.
            tempExpectedSubFolderAssetIDSListDB.Sort((p1, p2) => p1.CleanedSymbol.CompareTo(p2.CleanedSymbol));

            string strSubset = "0-9";
            GenericExportFolderControl buildfolder = new GenericExportFolderControl();
            foreach (AssetIdSymbolPair aipair in tempExpectedSubFolderAssetIDSListDB)
            {
                if (isInCurrentFolder(strSubset, aipair.CleanedSymbol.ToUpper()))
                {
                    buildfolder.DataType = FolderDataType.Watchlist;
                    buildfolder.FolderName = strSubset;
                    buildfolder.ParentSourceName = packageNameToUse;
                    buildfolder.Path = System.IO.Path.Combine(folderPathToUse, strSubset);
                    if (buildfolder.ExpectedSubfolderAssetidCodes == null)
                    {
                        buildfolder.ExpectedSubfolderAssetidCodes = new List<AssetIdSymbolPair>();
                    }
                    buildfolder.ExpectedSubfolderAssetidCodes.Add(aipair);
                    buildfolder.HasBeenChecked = FolderCheckState.Checked;
                }
                else
                {
                    // The symbol left the current subset. A filled folder is kept and an empty one
                    // dropped, and the subset advances until isInCurrentFolder accepts the symbol.
                    if (buildfolder.ExpectedSubfolderAssetidCodes != null && buildfolder.ExpectedSubfolderAssetidCodes.Count > 0)
                    {
                        retVal.Add(buildfolder);
                    }
                    buildfolder = new GenericExportFolderControl();
                    while (!isInCurrentFolder(strSubset, aipair.CleanedSymbol.ToUpper()) && strSubset != "")
                    {
                        strSubset = incrementCurrentLetter(strSubset);
                    }
                    // An empty subset means incrementCurrentLetter ran past the last folder. The
                    // loop ends, and this symbol and all later ones are left out of every folder.
                    if (strSubset == "")
                    {
                        break;
                    }
                    buildfolder.DataType = FolderDataType.Watchlist;
                    buildfolder.FolderName = strSubset;
                    buildfolder.ParentSourceName = packageNameToUse;
                    buildfolder.Path = System.IO.Path.Combine(folderPathToUse, strSubset);
                    if (buildfolder.ExpectedSubfolderAssetidCodes == null)
                    {
                        buildfolder.ExpectedSubfolderAssetidCodes = new List<AssetIdSymbolPair>();
                    }
                    buildfolder.ExpectedSubfolderAssetidCodes.Add(aipair);
                    buildfolder.HasBeenChecked = FolderCheckState.Checked;
                }
            }
            // The last open folder is appended once the loop ends.
            if (buildfolder.ExpectedSubfolderAssetidCodes != null && buildfolder.ExpectedSubfolderAssetidCodes.Count > 0)
            {
                retVal.Add(buildfolder);
            }

            return retVal;
        }


        /// <summary>
        /// Builds the target folders for one database. Extended databases are mapped to their base
        /// database for the asset lookup, with isExtendedDB passed along. Equity-like databases are
        /// split into A–Z or exchange folders under DestinationFolder\database when the task asks
        /// for it. Commodity databases are split by futures, commodity or exchange name. Anything
        /// else gets one folder named after the database holding every security. A failed lookup
        /// returns its result with an empty list.
        /// </summary>
        EllaRel.DataAccess.OperationResult generateSplitFolders(string sDatabaseName, AlvolixTaskClass exportTask, out List<GenericExportFolderControl> results)
        {
            var dbtype = getDatabaseFromName(sDatabaseName);
            var isExtendedDB = false;
            if (dbtype == EllaRel.DataAccess.Database.SecuritiesExtendedHistory) { isExtendedDB = true; dbtype = EllaRel.DataAccess.Database.SecuritiesHistory; }
            else if (dbtype == EllaRel.DataAccess.Database.EquityCFDHistory) { isExtendedDB = true; dbtype = EllaRel.DataAccess.Database.NordicNoCFDsHistory; }

            results = new List<GenericExportFolderControl>();
            bool sortLeftOver = false;
            GenericExportFolderControl buildfolder;
            List<AssetIdSymbolPair> tempExpectedSubFolderAssetIDSListDB;
            var checkdblims = ExpectedSubfolderAssetidCode(dbtype, isExtendedDB, out tempExpectedSubFolderAssetIDSListDB);
            if (checkdblims != EllaRel.DataAccess.OperationResult.Success)
            {
                return checkdblims;
            }
            switch (dbtype)
            {
                case EllaRel.DataAccess.Database.SecuritiesHistory:
                case EllaRel.DataAccess.Database.NordicNoCFDsHistory:
                case EllaRel.DataAccess.Database.Indices:
                case EllaRel.DataAccess.Database.FundamentalsEquities:
                case EllaRel.DataAccess.Database.SecuritiesExtendedHistory:
                case EllaRel.DataAccess.Database.EquityCFDHistory:
                case EllaRel.DataAccess.Database.IndicesCFDs:
                    if (exportTask.DivideEquitiesIntoAZSubFolders)
                    {
                        // Sorted by the raw symbol; the subset moves forward until the symbol fits.
                        tempExpectedSubFolderAssetIDSListDB.Sort((p1, p2) => p1.Symbol.CompareTo(p2.Symbol));
                        // sortLeftOver records that a split was built, so the single-folder
                        // fallback below is skipped.
                        sortLeftOver = true;

                        string strSubset = "0-9";
                        buildfolder = new GenericExportFolderControl();
                        foreach (AssetIdSymbolPair aipair in tempExpectedSubFolderAssetIDSListDB)
                        {
                            if (isInCurrentFolder(strSubset, aipair.Symbol.ToUpper()))
                            {
                                // Unlike convertFlatAssetListIntoAZ, symbols are not stripped
                                // here. The raw upper-cased symbol decides the folder, and the
                                // paths sit under DestinationFolder\database.
                                buildfolder.DataType = FolderDataType.Database;
                                buildfolder.FolderName = strSubset;
                                buildfolder.Path = Path.Combine(exportTask.DestinationFolder, sDatabaseName, strSubset);
                                if (buildfolder.ExpectedSubfolderAssetidCodes == null)
                                {
                                    buildfolder.ExpectedSubfolderAssetidCodes = new List<AssetIdSymbolPair>();
                                }
                                buildfolder.ExpectedSubfolderAssetidCodes.Add(aipair);
                                buildfolder.HasBeenChecked = FolderCheckState.Checked;
                            }
                            else
                            {
                                if (buildfolder.ExpectedSubfolderAssetidCodes != null && buildfolder.ExpectedSubfolderAssetidCodes.Count > 0)
                                {
                                    results.Add(buildfolder);
                                }
                                buildfolder = new GenericExportFolderControl();
                                while (!isInCurrentFolder(strSubset, aipair.Symbol.ToUpper()) && strSubset != "")
                                    strSubset = incrementCurrentLetter(strSubset);
                                // The same end rule as in convertFlatAssetListIntoAZ applies: once
                                // the subsets run out, the remaining securities get no folder.
                                if (strSubset == "")
                                {
                                    break;
                                }
                                buildfolder.DataType = FolderDataType.Database;
                                buildfolder.FolderName = strSubset;
                                buildfolder.Path = Path.Combine(exportTask.DestinationFolder, sDatabaseName, strSubset);
                                if (buildfolder.ExpectedSubfolderAssetidCodes == null)
                                {
                                    buildfolder.ExpectedSubfolderAssetidCodes = new List<AssetIdSymbolPair>();
                                }
                                buildfolder.ExpectedSubfolderAssetidCodes.Add(aipair);
                                buildfolder.HasBeenChecked = FolderCheckState.Checked;
                            }
                        }
                        if (buildfolder.ExpectedSubfolderAssetidCodes != null && buildfolder.ExpectedSubfolderAssetidCodes.Count > 0)
                        {
                            results.Add(buildfolder);
                        }
                    }
                    else if (exportTask.DivideEquitiesIntoExchangeFolders)
                    {
                        sortLeftOver = true;
                        // Sorted by exchange so addAiPairToFolder sees each exchange as one run
                        // and starts a new folder when the name changes. The last folder is
                        // appended after the loop.
                        tempExpectedSubFolderAssetIDSListDB.Sort((p1, p2) => p1.ExchangeName.CompareTo(p2.ExchangeName));
                        string strCurrentfolderName = "";
                        sortLeftOver = true;
                        GenericExportFolderControl workfolder = new GenericExportFolderControl();
                        foreach (AssetIdSymbolPair aipair in tempExpectedSubFolderAssetIDSListDB)
                        {
                            addAiPairToFolder(exportTask, sDatabaseName, ref strCurrentfolderName, ref workfolder, aipair, aipair.ExchangeName, ref results);
                        }
                        if (workfolder.ExpectedSubfolderAssetidCodes != null && workfolder.ExpectedSubfolderAssetidCodes.Count > 0)
                        {
                            results.Add(workfolder);
                        }
                    }
                    break;

                case EllaRel.DataAccess.Database.CommodityCashHistory:
                    // Futures folders group runs of equal FuturesName in the order the list
                    // arrived, since this branch has no sort. A name that appears in two separate
                    // runs yields two folders with the same path.
                    if (exportTask.FutureMarketFolderStructureTypes == FutureMarketFolderStructureTypes.FutureFolders)
                    {
                        string strCurrentfolderName = "";
                        sortLeftOver = true;
                        GenericExportFolderControl workfolder = new GenericExportFolderControl();
                        foreach (AssetIdSymbolPair aipair in tempExpectedSubFolderAssetIDSListDB)
                        {
                            addAiPairToFolder(exportTask, sDatabaseName, ref strCurrentfolderName, ref workfolder, aipair, aipair.FuturesName, ref results);
                        }
                        if (workfolder.ExpectedSubfolderAssetidCodes != null && workfolder.ExpectedSubfolderAssetidCodes.Count > 0)
                        {
                            results.Add(workfolder);
                        }
                    }
                    else if (exportTask.FutureMarketFolderStructureTypes == FutureMarketFolderStructureTypes.CommodityLikeFolders)
                    {
                        // The commodity-name and exchange modes sort first, so each name forms a
                        // single folder.
                        tempExpectedSubFolderAssetIDSListDB.Sort((p1, p2) => p1.CommodityName.CompareTo(p2.CommodityName));
                        string strCurrentfolderName = "";
                        sortLeftOver = true;
                        GenericExportFolderControl workfolder = new GenericExportFolderControl();
                        foreach (AssetIdSymbolPair aipair in tempExpectedSubFolderAssetIDSListDB)
                        {
                            addAiPairToFolder(exportTask, sDatabaseName, ref strCurrentfolderName, ref workfolder, aipair, aipair.CommodityName, ref results);
                        }
                        if (workfolder.ExpectedSubfolderAssetidCodes != null && workfolder.ExpectedSubfolderAssetidCodes.Count > 0)
                        {
                            results.Add(workfolder);
                        }

                    }
                    else if (exportTask.FutureMarketFolderStructureTypes == FutureMarketFolderStructureTypes.ExchangeFolders)
                    {
                        tempExpectedSubFolderAssetIDSListDB.Sort((p1, p2) => p1.ExchangeName.CompareTo(p2.ExchangeName));
                        string strCurrentfolderName = "";
                        sortLeftOver = true;
                        GenericExportFolderControl workfolder = new GenericExportFolderControl();
                        foreach (AssetIdSymbolPair aipair in tempExpectedSubFolderAssetIDSListDB)
                        {
                            addAiPairToFolder(exportTask, sDatabaseName, ref strCurrentfolderName, ref workfolder, aipair, aipair.ExchangeName, ref results);
                        }
                        if (workfolder.ExpectedSubfolderAssetidCodes != null && workfolder.ExpectedSubfolderAssetidCodes.Count > 0)
                        {
                            results.Add(workfolder);
                        }
                    }
                    break;
            }

            // No split was built, for example an equity database with both split options off, or a
            // futures layout none of the branches matched. One folder, DestinationFolder\database,
            // gets the whole list.
            if (sortLeftOver == false)
            {
                GenericExportFolderControl buildlargefolder = new GenericExportFolderControl();
                buildlargefolder.DataType = FolderDataType.Database;
                buildlargefolder.FolderName = sDatabaseName;
                string expectedPath = Path.Combine(exportTask.DestinationFolder, buildlargefolder.FolderName);
                buildlargefolder.Path = expectedPath;
                buildlargefolder.ExpectedSubfolderAssetidCodes = tempExpectedSubFolderAssetIDSListDB;
                buildlargefolder.HasBeenChecked = FolderCheckState.Checked;
                results.Add(buildlargefolder);
            }


            return checkdblims;

        }

        /// <summary>
        /// Groups a sorted stream into folders by name. The first call adopts the name, and equal
        /// names join workfolder. A new name pushes workfolder into results if it holds securities
        /// and starts a fresh one. For example, exchanges X, X, Y push folder X with 2 securities
        /// when Y arrives and leave Y in workfolder for the caller to append. An empty name matches
        /// the empty start value, so it lands in DestinationFolder\database itself.
        /// </summary>
        private void addAiPairToFolder(AlvolixTaskClass exportTask, string sDatabaseName, ref string currentFolderName, ref GenericExportFolderControl workfolder, AssetIdSymbolPair aipair, string folderNameToCompare, ref List<GenericExportFolderControl> results)
        {
            if (currentFolderName == "") { currentFolderName = folderNameToCompare; }
            if (currentFolderName == folderNameToCompare)
            {
                workfolder.DataType = FolderDataType.Database;
                workfolder.FolderName = currentFolderName;
                workfolder.Path = Path.Combine(exportTask.DestinationFolder, sDatabaseName, currentFolderName);
                if (workfolder.ExpectedSubfolderAssetidCodes == null)
                {
                    workfolder.ExpectedSubfolderAssetidCodes = new List<AssetIdSymbolPair>();
                }
                workfolder.ExpectedSubfolderAssetidCodes.Add(aipair);
                workfolder.HasBeenChecked = FolderCheckState.Checked;
            }
            else
            {
                if (workfolder.ExpectedSubfolderAssetidCodes != null && workfolder.ExpectedSubfolderAssetidCodes.Count > 0)
                {
                    results.Add(workfolder);
                }
                workfolder = new GenericExportFolderControl();
                currentFolderName = folderNameToCompare;
                workfolder.DataType = FolderDataType.Database;
                workfolder.FolderName = currentFolderName;
                workfolder.Path = Path.Combine(exportTask.DestinationFolder, sDatabaseName, currentFolderName);
                if (workfolder.ExpectedSubfolderAssetidCodes == null)
                {
                    workfolder.ExpectedSubfolderAssetidCodes = new List<AssetIdSymbolPair>();
                }
                workfolder.ExpectedSubfolderAssetidCodes.Add(aipair);
                workfolder.HasBeenChecked = FolderCheckState.Checked;
            }
        }
        /// <summary>
        /// Same grouping as addAiPairToFolder, but folder paths are built directly under folderPath
        /// with no database level. Folders are still tagged as Database.
        /// </summary>
        private void addAiPairToWLFolder(AlvolixTaskClass exportTask, string folderPath, ref string currentFolderName, ref GenericExportFolderControl workfolder, AssetIdSymbolPair aipair, string folderNameToCompare, ref List<GenericExportFolderControl> results)
        {
            if (currentFolderName == "") { currentFolderName = folderNameToCompare; }
            if (currentFolderName == folderNameToCompare)
            {
                workfolder.DataType = FolderDataType.Database;
                workfolder.FolderName = currentFolderName;
                workfolder.Path = Path.Combine(folderPath, currentFolderName);
                if (workfolder.ExpectedSubfolderAssetidCodes == null)
                {
                    workfolder.ExpectedSubfolderAssetidCodes = new List<AssetIdSymbolPair>();
                }
                workfolder.ExpectedSubfolderAssetidCodes.Add(aipair);
                workfolder.HasBeenChecked = FolderCheckState.Checked;
            }
            else
            {
                if (workfolder.ExpectedSubfolderAssetidCodes != null && workfolder.ExpectedSubfolderAssetidCodes.Count > 0)
                {
                    results.Add(workfolder);
                }
                workfolder = new GenericExportFolderControl();
                currentFolderName = folderNameToCompare;
                workfolder.DataType = FolderDataType.Database;
                workfolder.FolderName = currentFolderName;
                workfolder.Path = Path.Combine(folderPath, currentFolderName);
                if (workfolder.ExpectedSubfolderAssetidCodes == null)
                {
                    workfolder.ExpectedSubfolderAssetidCodes = new List<AssetIdSymbolPair>();
                }
                workfolder.ExpectedSubfolderAssetidCodes.Add(aipair);
                workfolder.HasBeenChecked = FolderCheckState.Checked;
            }
        }

        /// <summary>
        /// Flags folders and files of an earlier export for a complete update. A folder missing
        /// master or emaster, or with more than 255 exported securities but no xmaster, is flagged
        /// as a whole. Otherwise each recorded data file is flagged if it is missing or was written
        /// after its LastUpdateTime. Folders not on disk are left as they are, and the result is
        /// always true.
        /// </summary>
        public bool PerformIntegrityCheck(AlvolixTaskClass etask)
        {
            foreach (GenericExportFolderControl folder in etask.DataFolders)
            {
                string tempstr = folder.Path;
                if (Directory.Exists(tempstr))
                {
                    string mastername = Path.Combine(tempstr, @"master");
                    string emastername = Path.Combine(tempstr, @"emaster");
                    if (!File.Exists(mastername) || !File.Exists(emastername))
                    {
                        folder.DoCompleteUpdate = true;
                    }
                    else
                    {
                        string xmastername = Path.Combine(tempstr, @"xmaster");
                        if (folder.ExportedAssets.Count > 255 && !File.Exists(xmastername))
                        {
                            folder.DoCompleteUpdate = true;
                        }
                        else
                        {
                            foreach (GenericExportFileControl asset in folder.ExportedAssets)
                            {
                                string assetPath = Path.Combine(tempstr, asset.Filename);
                                if (!File.Exists(assetPath))
                                {
                                    asset.DoCompleteUpdate = true;
                                }
                                else
                                {
                                    FileInfo f = new FileInfo(assetPath);
                                    var g = f.LastWriteTime;
                                    // LastWriteTime is local time, like the DateTime.Now that
                                    // Export stores as LastUpdateTime.
                                    if (asset.LastUpdateTime < g)
                                    {
                                        asset.DoCompleteUpdate = true;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return true;
        }



        /// <summary>
        /// Moves the .mws files in targetfolder\mssmart whose file number still has an entry in the
        /// opened index into unique temp files. Each is recorded with its source name and the
        /// entry's symbol. Returns (true, 0) when there is no mssmart folder, no .mws file, or
        /// GotoStart fails, and (false, -999) when listing fails. Otherwise it returns whether
        /// every move worked and how many did. A file whose move fails stays in place, and the rest
        /// are still tried.
        /// </summary>
        internal (bool, int) GetMWSFile(string parentSource, MsDir msdirectory, string targetfolder, bool errorToLogs)
        {
            int returnvalue = 0;
            bool returnvalueOK = true;
            string backupdirectory = Path.Combine(targetfolder, "mssmart");
            if (!Directory.Exists(backupdirectory))
            {
                return (true, 0);
            }
            string[] sfiles = null;
            try
            {
                sfiles = Directory.GetFiles(backupdirectory, "*" + ".mws");
            }
            catch (Exception e)
            {
                AddToExporterLog("Error searching for MSSMART files");
                AddToExporterLog(e.ToString());
                addToAllLogs("Error searching for MSSMART files");
                return (false, -999);
            }
            if (sfiles == null) { return (true,0); }
            if (sfiles.Length == 0) { return (true, 0); }
            if (!msdirectory.GotoStart())
            {
                return (true, 0);
            }
            foreach (string sfile in sfiles)
            {
                int intTest;
                string fileindex = Path.GetFileName(sfile);
                // Takes the file number from the name: C12.mws becomes C12.MWS, then 12.MWS, then
                // 12. TrimStart removes every leading C. A name that doesn't parse as an integer
                // is logged and skipped.
                fileindex = fileindex.ToUpper().TrimStart('C').Replace(".MWS", "");
                if (int.TryParse(fileindex, out intTest))
                {
                    // A number with no entry in the index is an orphan and stays where it is.
                    // After a successful FindFileNr, Entry.Sym01 is recorded as the symbol key
                    // that PutMWSFiles looks up.
                    if (msdirectory.FindFileNr(intTest))
                    {
                        // A new GUID for each file keeps temp names unique, so moves from
                        // different folders never collide.
                        string destFile = Path.GetTempPath() + Guid.NewGuid().ToString() + ".tmp.mws";
                        try
                        {
                            System.IO.File.Move(sfile, destFile);
                            this.temporaryMWSFiles.Add(new MWSClass(parentSource, msdirectory.Entry.Sym01, destFile));
                            returnvalue++;
                        }
                        catch (Exception e)
                        {
                            AddToExporterLog(e.ToString());
                            AddToExporterLog("Error moving MWS file " + sfile + " to temp location " + destFile);
                            if (errorToLogs)
                            {
                                addToAllLogs("Locked file: " + sfile);
                            }
                            returnvalueOK = false;
                        }
                    }
                    else
                    {
                        AddToExporterLog("Found Orphaned MWS file for File ID " + intTest + " but no Metastock Data file could be matched (Ignored)");
                    }
                }
                else
                {
                    AddToExporterLog("Error parsing FileID from identifier (" + fileindex + " ) from full path" + sfile);
                }
            }
            return (returnvalueOK, returnvalue);
        }




        /// <summary>
        /// Puts back the first backup whose symbol and source match into targetPath\MSSmart,
        /// creating that folder if needed. The file is named C followed by the new index number,
        /// e.g. fileIndex 12 gives C12.MWS. On a case-insensitive Windows file system this is the
        /// same mssmart folder GetMWSFile read. No match, or a temp file that's gone, returns true;
        /// only a failed move returns false. Entries aren't removed, so a second security with the
        /// same symbol and source finds the file gone.
        /// </summary>
        internal bool PutMWSFiles(string parentSource, string symbol, int fileIndex, string targetPath, bool errorToLogs)
        {
            bool retVal = true;
            foreach (MWSClass bkFile in temporaryMWSFiles)
            {
                if (bkFile.Symbol == symbol && bkFile.SourceName == parentSource)
                {
                    if (System.IO.File.Exists(bkFile.TempBackupLocation))
                    {
                        string smartTransportDir = System.IO.Path.Combine(targetPath, "MSSmart");
                        try
                        {
                            if (!System.IO.Directory.Exists(smartTransportDir))
                            {
                                System.IO.Directory.CreateDirectory(smartTransportDir);
                            }

                            smartTransportDir = System.IO.Path.Combine(smartTransportDir, "C" + fileIndex + ".MWS");
                            System.IO.File.Move(bkFile.TempBackupLocation, smartTransportDir);
                            break;
                        }
                        catch (Exception e)
                        {
                            AddToExporterLog(e.ToString());
                            AddToExporterLog("Error moving MWS file " + bkFile.TempBackupLocation + " to new location " + smartTransportDir);
                            if (errorToLogs)
                            {
                                if (errorToLogs)
                                {
                                    addToAllLogs("Locked file: " + smartTransportDir);
                                }
                            }
                            retVal = false;
                            break;
                        }
                    }
                    else
                    {
                        AddToExporterLog("Could not find temporary file " + bkFile.TempBackupLocation + " to return to mssmart folder.");
                    }
                    // The search stops at the first match whatever happened, so at most one file
                    // is put back per call.
                    break;
                }
            }
            return retVal;
        }

    }
}
