/*
 * Classifies, lists and deletes the on-disk files that make up each named database under
 * G.Cfg.DataPth, and turns update outcomes into status text for the user. A database prefix owns
 * one core_<prefix>.ngdb file plus a fixed set of .cobra files for price, dilutions and ich data,
 * and most entry points first remove the substrings price_ and core_ from the name they are given.
 * Status checks only test whether files and marker files exist. The delete routines probe every
 * file for an exclusive open before removing any of them. Paths, logging and the database lists
 * all come from the shared G.Cfg object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using Alvolix;
using EllaRel.DataAccess;

namespace Alvolix
{
    /// <summary>
    /// Stateless helpers that read and change files in the configured data folders. Results depend
    /// on what is on disk at the moment of each call, so two calls can disagree if files change in
    /// between.
    /// </summary>
    public static class CobraExtraTools
    {
        /// <summary>
        /// Deleted is given the same underlying value as Missing, so a Deleted result compares
        /// equal to Missing and the two cannot be told apart. CoreMissing means the .cobra files
        /// are complete but the core_&lt;prefix&gt;.ngdb file is absent.
        /// </summary>
        public enum CobraDBDiskState { Missing, Corrupt, OK, CoreMissing, Deleted = Missing };

        #region Validation Tools
        /// <summary>
        /// Delegates straight to DBPairStatus, so the name "core" reports the state of the shared
        /// core.ngdb file rather than a price set.
        /// </summary>
        public static CobraDBDiskState IsValidCobraDatabase(string dbprefix)
        {
            return DBPairStatus(dbprefix);
        }

        /// <summary>
        /// Changes the caller's message and image only when core.ngdb is absent. When that file
        /// exists, both ref arguments come back exactly as they were passed in.
        /// </summary>
        public static void AdjustAlvolixMessageToHandleCorruptDatabases(Flags.UpdateStateType stateType, ref string message, ref Bitmap currentImage)
        {
            if (CriticalCoreDatabaseState() != CobraDBDiskState.OK)
            {
                currentImage = Alvolix.Properties.Resources.red_button;
                message = "A critical database file could not be accessed. The next update attempt should provide a replacement for the file.";
            }
        }
        /// <summary>
        /// Only active entries in ValidHistoryDBs are examined. The loop stops at the first one
        /// that G.IsDBCorrupt flags or whose file pair is not OK, and CoreMissing and Missing both
        /// count here. An empty or all-inactive list returns false.
        /// </summary>
        public static bool CheckForCorruptValidDatabases()
        {
            bool isCorrupt = false;
            foreach (ValidDBClass vf in G.Cfg.PS.ValidHistoryDBs)
            {
                if (vf.Active)
                {
                    if (G.IsDBCorrupt(vf.DBName) || DBPairStatus(vf.DBName) != CobraDBDiskState.OK)
                    {
                        isCorrupt = true;
                        break;
                    }
                }
            }
            return isCorrupt;
        }
        /// <summary>
        /// Combines the core file check with the .cobra set check. Core absent: price OK gives
        /// CoreMissing, price Missing gives Missing, price Corrupt gives Corrupt. Core present:
        /// price OK gives OK, while both Missing and Corrupt give Corrupt. So a lone core file with
        /// no .cobra files is reported as Corrupt, not Missing.
        /// </summary>
        public static CobraDBDiskState DBPairStatus(string dbname)
        {
            // The exact name "core" bypasses the pair logic and only checks for core.ngdb.
            if (dbname == "core") { return CriticalCoreDatabaseState(); }
            // String.Replace removes every occurrence, not only a leading one. For example,
            // price_abc becomes abc, and the core file checked is then core_abc.ngdb.
            string wName = dbname.Replace("price_", "").Replace("core_","");
            // The data path is concatenated directly here rather than joined with Path.Combine, so
            // DataPth must already end in a separator for this to point inside the folder.
            bool miscoreCorrupt = !File.Exists(G.Cfg.DataPth + "core_" + wName + ".ngdb");
            CobraDBDiskState cdbm = IsValidCobraPriceDatabase(wName);
            if (miscoreCorrupt) 
            {
                if (cdbm == CobraDBDiskState.OK) { return CobraDBDiskState.CoreMissing; }
                if (cdbm == CobraDBDiskState.Missing) { return CobraDBDiskState.Missing; }
                { return CobraDBDiskState.Corrupt;}
            }
            if (cdbm == CobraDBDiskState.OK) { return CobraDBDiskState.OK; }
            return CobraDBDiskState.Corrupt;
        }
        /// <summary>
        /// Only tests whether the file exists, so this returns either Missing or OK and never
        /// Corrupt.
        /// </summary>
        static CobraDBDiskState CriticalCoreDatabaseState()
        {
            bool miscoreCorrupt = !System.IO.File.Exists(G.Cfg.DataPth + "core.ngdb");
            return (miscoreCorrupt) ? CobraDBDiskState.Missing : CobraDBDiskState.OK;
        }
        /// <summary>
        /// Checks the ten .cobra files, databaseinfo included. Any missing file makes the result
        /// Corrupt, all ten missing makes it Missing, and a &lt;prefix&gt;.price.corrupt marker
        /// file forces Corrupt whatever the count. Example: 3 of 10 missing gives Corrupt; 10 of 10
        /// missing gives Missing, or Corrupt if the marker exists.
        /// </summary>
        public static CobraDBDiskState IsValidCobraPriceDatabase(string dbprefix)
        {
            CobraDBDiskState state = CobraDBDiskState.OK;
            int fileCount = 0;
            dbprefix = dbprefix.Replace("price_", "").Replace("core_","");
            List<string> filelist = GetListOfCobraFilesWithPath(dbprefix, true);
            foreach (string f in filelist)
            {
               if (!File.Exists(f))
               {
                   fileCount++;
                   state = CobraDBDiskState.Corrupt;
               }
            }
            // The list always holds ten paths, so this matches only when every file is absent; it
            // overrides the Corrupt set inside the loop.
            if (fileCount == filelist.Count) { state = CobraDBDiskState.Missing; }
            // The marker check comes last so that it wins over both OK and Missing.
            if (File.Exists(Path.Combine(G.Cfg.DataPth, dbprefix + ".price.corrupt")))
            {
                { return CobraDBDiskState.Corrupt; }
            }
            return state;
        }
        #endregion
        #region getListOfCobraFilesWithPath
        /// <summary>
        /// Full paths under DataPth. Unlike the status and delete methods, the prefix is used
        /// exactly as given, with no price_ or core_ removal.
        /// </summary>
        public static List<string> GetListOfCobraFilesWithPath(string dbprefix, bool includeDbInfo)
        {
            return getListOfCobraFiles(dbprefix, G.Cfg.DataPth, includeDbInfo);
        }
        /// <summary>
        /// Bare file names with no folder, always including the databaseinfo file.
        /// </summary>
        public static List<string> GetListOfCobraFilesWithoutPath(string dbprefix)
        {
            return getListOfCobraFiles(dbprefix, "", true);
        }
        /// <summary>
        /// Returns paths in a fixed order: the optional databaseinfo file first, then index, data
        /// and bloxindex for price, dilutions and ich, giving 10 entries or 9 without databaseinfo.
        /// </summary>
        private static List<string> getListOfCobraFiles(string dbprefix, string pathprefix, bool includeDbInfo)
        {
            List<string> filelist = new List<string>();
            // A backslash is appended only to a non-empty path that lacks one; an empty path
            // leaves the names bare.
            if (pathprefix.Length > 0 && !pathprefix.EndsWith("\\")) { pathprefix += "\\"; }
            if (includeDbInfo) { filelist.Add(pathprefix + dbprefix + ".databaseinfo.cobra"); }
            filelist.Add(pathprefix + dbprefix + ".price.index.cobra");
            filelist.Add(pathprefix + dbprefix + ".price.data.cobra");
            filelist.Add(pathprefix + dbprefix + ".price.bloxindex.cobra");
            filelist.Add(pathprefix + dbprefix + ".dilutions.index.cobra");
            filelist.Add(pathprefix + dbprefix + ".dilutions.data.cobra");
            filelist.Add(pathprefix + dbprefix + ".dilutions.bloxindex.cobra");
            filelist.Add(pathprefix + dbprefix + ".ich.index.cobra");
            filelist.Add(pathprefix + dbprefix + ".ich.data.cobra");
            filelist.Add(pathprefix + dbprefix + ".ich.bloxindex.cobra");
            return filelist;
        }
        /// <summary>
        /// Returns the subset of getListOfCobraFiles paths that do not exist, in the same order. An
        /// empty result means the whole set is present.
        /// </summary>
        public static List<string> getListOfMissingCobrFiles(string dbprefix, string pathprefix, bool includeDbInfo)
        {
            List<string> missingFilelist = new List<string>();
            List<string> filelist = getListOfCobraFiles(dbprefix, pathprefix, includeDbInfo);
            if (filelist.Count > 0)
            {
                foreach (string f in filelist)
                {
                    if (!File.Exists(f))
                    {
                        missingFilelist.Add(f);
                    }
                }
            }
            return missingFilelist;
        }
        #endregion

        #region Delete Tools
        /// <summary>
        /// Removes only the core_&lt;name&gt; files and their .bak2, .bad, .corrupt, -wal and -shm
        /// companions; the .cobra files are left in place. File.Delete does not throw for a file
        /// that is merely absent, so the result reports only real failures.
        /// </summary>
        public static bool DeletePriceDatabase(string dbprefix)
        {
            bool ok = true;
            string wName = dbprefix.Replace("price_", "").Replace("core_",""); 

            // All deletes share one try block, so the first failure skips every remaining file in
            // the list. The result is false even though earlier files may already be gone.
            try
            {
                File.Delete(Path.Combine(G.Cfg.DataPth, "core_" + wName + ".ngdb"));
                File.Delete(Path.Combine(G.Cfg.DataPth, "core_" + wName + ".ngdb.bak2"));
                File.Delete(Path.Combine(G.Cfg.DataPth, "core_" + wName + ".ngdb.bad"));
                File.Delete(Path.Combine(G.Cfg.DataPth, "core_" + wName + ".corrupt"));
                File.Delete(Path.Combine(G.Cfg.DataPth, "core_" + wName + ".corrupt"));
                File.Delete(Path.Combine(G.Cfg.DataPth, "core_" + wName + ".ngdb-wal"));
                File.Delete(Path.Combine(G.Cfg.DataPth, "core_" + wName + ".ngdb-shm"));
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Error trying to clear possibly locked CORE database file: core_" + wName + ".ngdb");
                G.Cfg.AddLogLine(ex.Message);
                ok = false;
            }
            return ok;
        }
        /// <summary>
        /// Stops at the first file in the full set that cannot be opened exclusively. Files that do
        /// not exist count as unlocked, so a missing database reports false.
        /// </summary>
        public static bool CheckIfDBIsLocked(string dbprefix)
        {
            bool locked = false;
            List<string> filelist = getListOfDBFiles(dbprefix.Replace("price_", "").Replace("core_", ""));
            foreach (string s in filelist)
            {
                if (isLocked(new FileInfo(s)))
                {
                    locked = true;
                    break;
                }
            }
            return locked;
        }
        /// <summary>
        /// Builds the complete file set for a prefix: the 11 paths from buildListOfCobraPriceFiles,
        /// then the corrupt markers, journal control file, core database and its -wal and -shm
        /// files. Deleting this set removes every file these helpers know about for the database.
        /// </summary>
        private static List<string> getListOfDBFiles(string dbprefix)
        {
            dbprefix = dbprefix.Replace("price_", "").Replace("core_", "");
            List<string> filelist = new List<string>();
            filelist = buildListOfCobraPriceFiles(dbprefix);

            string wPath = Path.Combine(G.Cfg.DataPth, "core_" + dbprefix + ".ngdb.bad");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, "core_" + dbprefix + ".corrupt");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".price.corrupt");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".lock");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".jcontrol");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, "core_" + dbprefix + ".ngdb");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, "core_" + dbprefix + ".ngdb-wal");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, "core_" + dbprefix + ".ngdb-shm");
            filelist.Add(wPath);
            return filelist;
        }
        /// <summary>
        /// The lock probe runs over the whole set before anything is deleted, so a file held open
        /// elsewhere leaves the database untouched. Deletion itself is not all-or-nothing: a later
        /// failure returns false after the earlier files have already been removed.
        /// </summary>
        public static bool DeleteCompleteCobraDatabase(string dbprefix)
        {
            dbprefix = dbprefix.Replace("price_", "").Replace("core_", "");
            // Between this probe and the deletes below another process can still open a file;
            // safeTryDelete then reports that failure.
            if (CheckIfDBIsLocked(dbprefix)) { return false; }
            List<string> filelist = getListOfDBFiles(dbprefix);
            foreach (string s in filelist)
            {
                if (!safeTryDelete(s))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Removes the .cobra files, the .lock file, the .ngdb.bad marker and the .price.corrupt
        /// marker. The core .ngdb file, its -wal and -shm files and the core_ .corrupt marker are
        /// kept, so the core side can survive a price-only replacement.
        /// </summary>
        public static bool DeleteCobraPriceDatabase(string dbprefix)
        {
            dbprefix = dbprefix.Replace("price_", "").Replace("core_", "");
            List<string> filelist = new List<string>();
            filelist = buildListOfCobraPriceFiles(dbprefix);

            string wPath = Path.Combine(G.Cfg.DataPth, "core_" + dbprefix + ".ngdb.bad");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".price.corrupt");
            filelist.Add(wPath);
            // A first pass over all files makes sure none is locked before the second pass deletes
            // any of them.
            foreach (string s in filelist)
            {
                if (isLocked(new FileInfo(s)))
                {
                    return false;
                }
            }
            foreach (string s in filelist)
            {
                if (!safeTryDelete(s))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// An absent file counts as success. Any exception is logged and returned as false instead
        /// of being thrown.
        /// </summary>
        static bool safeTryDelete(string wPath)
        {
            bool passed = true;
            try
            {
                if (File.Exists(wPath)) { File.Delete(wPath); }
            }
            catch { G.Cfg.AddLogLine("Unable to delete file: " + wPath); passed = false; }
            return passed;
        }
        /// <summary>
        /// Opens the file for reading with FileShare.None, which fails with an IOException if any
        /// other handle has it open. A file that does not exist is reported as unlocked. Only
        /// IOException is caught, so errors such as UnauthorizedAccessException reach the caller.
        /// </summary>
        static bool isLocked(FileInfo file)
        {
            bool passed = true;
            try
            {
                if (File.Exists(file.FullName))
                {
                    using (FileStream stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None)) { stream.Close(); }
                }
            }
            catch (IOException)
            {
                G.Cfg.AddLogLine("File appears to be locked: " + file.FullName);
                passed = false;
            }
            return !passed;
        }
        /// <summary>
        /// Returns 11 full paths: the ten .cobra files, with databaseinfo in seventh place rather
        /// than first, followed by the .lock file.
        /// </summary>
        static List<string> buildListOfCobraPriceFiles(string dbprefix)
        {
            List<string> filelist = new List<string>();
            string wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".price.index.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".price.data.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".price.bloxindex.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".dilutions.index.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".dilutions.data.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".dilutions.bloxindex.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".databaseinfo.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".ich.index.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".ich.data.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".ich.bloxindex.cobra");
            filelist.Add(wPath);
            wPath = Path.Combine(G.Cfg.DataPth, dbprefix + ".lock");
            filelist.Add(wPath);
            return filelist;
        }
        #endregion
        #region Database Info Tools
        /// <summary>
        /// Starts the load with a zero retry count.
        /// </summary>
        public static CobraDatabaseInfo GetCobraDatabaseInfo(string dbprefix)
        {
            return GetCobraDatabaseInfo(dbprefix, 0);
        }
        /// <summary>
        /// Deserializes &lt;prefix&gt;.databaseinfo.cobra as XML. It reads from SqlDbPth rather
        /// than DataPth, concatenated without a separator. Returns null when the file is absent or
        /// cannot be read. An absent file is not retried or marked. A read error is retried once,
        /// and a second failure marks the database corrupt.
        /// </summary>
        public static CobraDatabaseInfo GetCobraDatabaseInfo(string dbprefix, int attemptCount)
        {
            bool forceRetryDueToBadType = false;
            CobraDatabaseInfo info = null;
            dbprefix = dbprefix.Replace("price_", "").Replace("core_", "");
            string fName = G.Cfg.SqlDbPth + dbprefix + ".databaseinfo.cobra";
            if (File.Exists(fName))
            {
                try
                {
                    // FileShare.Read lets other readers keep the file open during the read but
                    // fails if a writer has it open; that failure takes the retry path below.
                    using (FileStream fileStream = new FileStream(fName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(CobraDatabaseInfo));
                        info = (CobraDatabaseInfo)serializer.Deserialize(fileStream);
                    }
                }
                catch (Exception ex)
                {
                    G.Cfg.AddDBProblemEvent(dbprefix, fName, "Error loading databaseinfo (Function: GetCobraDatabaseInfo) due to error " + ex.Message);
                    G.Cfg.AddLogLine(ex.ToString());
                    forceRetryDueToBadType = true;
                }
            }
            if (forceRetryDueToBadType)
            {
                // With attemptCount starting at 0, exactly one recursive retry runs, after about
                // 150 ms of sleeps; that call passes 1, so its own failure goes to the else
                // branch.
                if (attemptCount < 1)
                {
                    attemptCount++;
                    System.Threading.Thread.Sleep(100);
                    G.Cfg.AddDBProblemEvent(dbprefix, fName, "Databaseinfo failed to load (Function: GetCobraDatabaseInfo). Retrying.... (" + attemptCount.ToString() + ")");
                    System.Threading.Thread.Sleep(50);
                    return GetCobraDatabaseInfo(dbprefix, attemptCount);
                }
                else
                {
                    try
                    {
                        // For a name that does not start with core_, this yields price_ plus the
                        // prefix; for example, abc becomes price_abc, the form passed to
                        // G.MarkDBAsCorrupt.
                        string wShortName = dbprefix;
                        if (wShortName.StartsWith("core_")) { wShortName.Replace("core_", "price_"); }
                        else { wShortName = "price_" + wShortName; }
                        G.MarkDBAsCorrupt(wShortName, ConfigNDU.NDUErrorArea.Import_Program, "GetCobraDatabaseInfo");
                    }
                    catch (Exception ex)
                    {
                        G.Cfg.AddDBProblemEvent(dbprefix, fName, "Error DELETING databaseinfo file (Function: GetCobraDatabaseInfo). Trying to mark as corrupt.");
                        G.Cfg.AddLogLine(ex.ToString());
                    }
                }
            }
            return info;
        }
        #endregion
        /// <summary>
        /// Fills a status object in two independent steps: alert and system-information text chosen
        /// by updateState, and, when a database entry is given, a state label worked out from the
        /// files on disk.
        /// </summary>
        public static StateInformationStatus GetDisplayData(Flags.UpdateStateType updateState, ValidDBClass dbc = null)
        {
            bool passed = true;
            StateInformationStatus sis = new StateInformationStatus();

            // Each field is reset up front so that any case which does not set AlertMessage leaves
            // it empty; that empty value later decides HasPopupAlert.
            sis.HasPopupAlert = false;
            sis.AlertMessage = "";
            #region STATE ALERT TEXT
            switch (updateState)
            {
                case Flags.UpdateStateType.couldNotConnect_BadHWKey:
                    sis.AlertMessage = "Too many connections using this username/password";
                    break;
                case Flags.UpdateStateType.couldNotConnect_Network:
                    sis.AlertMessage = "Unable to connect to the Internet.";
                    break;
                case Flags.UpdateStateType.couldNotConnect_Server:
                    sis.AlertMessage = "Unable to connect to the Server.";
                    break;
                // The LoginFailReason codes each select their own wording, except -5 and -6, which
                // share one text. Any other code is shown as a number in both messages.
                case Flags.UpdateStateType.failedCouldNotLogin:
                    {
                        if (G.Cfg.LoginFailReason == -3)
                        {
                            // The system-information texts use embedded </br> sequences as line
                            // separators.
                            sis.SysInfoMessage = "You are not enrolled in the Alvolix Data Preview Program." +
                                "</br>This program will not function unless you are an authorized user in this program." +
                                "</br>Please contact " + G.Cfg.Agent.SupportContact + " for further information.";
                            sis.AlertMessage = "You are not enrolled in the Alvolix Data Preview Program.";
                        }
                        else if (G.Cfg.LoginFailReason == -4)
                        {
                            sis.SysInfoMessage = "Your trial has been suspended." +
                                "</br>Please contact support to find out why this has occurred.";
                            sis.AlertMessage = "Your trial has been suspended.";
                        }
                        else if (G.Cfg.LoginFailReason == -5)
                        {
                            sis.SysInfoMessage = "No more hardware keys available for this account." +
                                "</br>The log-in that you used has already registered the maximum number of concurrent installations allowed.";
                            sis.AlertMessage = "Too many unique computers have logged onto the servers using this username!";
                        }
                        else if (G.Cfg.LoginFailReason == -6)
                        {
                            sis.SysInfoMessage = "No more hardware keys available for this account." +
                                "</br>The log-in that you used has already registered the maximum number of concurrent installations allowed.";
                            sis.AlertMessage = "Too many unique computers have logged onto the servers using this username!";
                        }
                        else if (G.Cfg.LoginFailReason == -7)
                        {
                            sis.SysInfoMessage = "You are not currently a subscriber!</br>Please contact " + G.Cfg.Agent.SupportContact + " for further information.";
                            sis.AlertMessage = "You are not currently a subscriber!";
                        }
                        else if (G.Cfg.LoginFailReason == -2)
                        {
                            sis.SysInfoMessage = "Log-in not recognised</br>Make sure that your username & password are entered correcly under Settings > Log-in Detals.";
                            sis.AlertMessage = "Log-in not recognised.";
                        }
                        else
                        {
                            sis.SysInfoMessage = "Log-in failed! (Error: " + G.Cfg.LoginFailReason.ToString() + ")";
                            sis.AlertMessage = "Log-in failed! (Error: " + G.Cfg.LoginFailReason.ToString() + ")";
                        }
                        break;
                    }
                case Flags.UpdateStateType.failedNoSubscription:
                    sis.AlertMessage = "Your subscription may have expired.";
                    break;
                case Flags.UpdateStateType.failedUnableToDownloadDB:
                    sis.AlertMessage = "There was a problem downloading files during the update.";
                    break;
                case Flags.UpdateStateType.downloadFailedNoDiskSpace:
                    sis.AlertMessage = "Hard drive space is too low.";
                    break;
                case Flags.UpdateStateType.downloadFailed:
                    sis.AlertMessage = "There was a problem downloading files during the update.";
                    break;
                case Flags.UpdateStateType.distributionFailed:
                    sis.AlertMessage = "There was a problem distributing the update.";
                    break;
                case Flags.UpdateStateType.prepareFailed:
                    sis.SysInfoMessage = "Last distribution attempt failed during prepare!";
                    sis.AlertMessage = "There was a problem during the data preparation.";
                    break;
                case Flags.UpdateStateType.thirdPartyFailed:
                    sis.SysInfoMessage = "Last distribution failed writing 3rd party data.";
                    sis.AlertMessage = "There was a problem during synchronization.";
                    break;
                case Flags.UpdateStateType.primaryCoreDBCorrupt:
                    sis.AlertMessage = "An error occurred during the update process. See the System Information window in the app for details.";
                    sis.SysInfoMessage = "A critical database file could not be accessed. When the current update attempt has completed, close the Alvolix Data Updater." +
                        " Also, make sure that any app that can access the Alvolix Data database is closed." +
                        "</br>The next update attempt after program restart should replace the critical file.";
                    break;
                case Flags.UpdateStateType.secondaryCoreDBCorrupt:
                    sis.AlertMessage = "An error occurred during the update process. See the System Information window in the app for details.";
                    sis.SysInfoMessage = "A critical database file could not be accessed. When the current update attempt has completed, close the Alvolix Data Updater." +
                        " Also, make sure that any app that can access the Alvolix Data database is closed." +
                        "</br>The next update attempt after program restart should replace the critical file.";
                    break;
                case Flags.UpdateStateType.exportFailed:
                case Flags.UpdateStateType.exportFailed_Full_AbortedDueToFlipLocks:
                case Flags.UpdateStateType.exportFailed_Full_FailedDueToFlipLocks:
                case Flags.UpdateStateType.exportFailed_Full_FileWasLocked:
                case Flags.UpdateStateType.exportFailed_Full_FolderWasLocked:
                case Flags.UpdateStateType.exportFailed_Full_FolderWasLockedByMetastock:
                case Flags.UpdateStateType.exportFailed_Full_MSFolderWasLocked:
                case Flags.UpdateStateType.exportFailed_Full_WithMessage:
                case Flags.UpdateStateType.exportFailed_DatabaseCouldNotBeAccessed:
                    sis.AlertMessage = "There was an error performing an export.";
                    break;
                // Plain success still sets AlertMessage, so it produces a popup like the failure
                // states.
                case Flags.UpdateStateType.success:
                    sis.AlertMessage = "One or more databases have been updated.";
                    break;
                case Flags.UpdateStateType.successButSomePriceDBMissing:
                    sis.AlertMessage = "An error occurred during the update process. See the System Information window in the app for details.";
                    sis.SysInfoMessage = "Last update attempt was successful.</br>However - </br>" +
                        "At least one database has been marked as Corrupt.</br>" +
                        "Click on the Database tab to see information about database states.</br>" +
                        "To replace a database marked as Corrupt, tick the database and click Download.";
                    sis.ActivityLogMessage = "At least one database has been marked as Corrupt. Click on the Database tab to see information about database states.";
                    break;
                // The successNoUpdates and Paused cases set no AlertMessage, so they never raise a
                // popup; their text goes only to system information and the activity log.
                case Flags.UpdateStateType.successNoUpdatesSomePriceDBMissing:
                    sis.SysInfoMessage = "Last update attempt found no updates.</br>" +
                        "At least one database has been marked as Corrupt.</br>" +
                        "Click on the Database tab to see information about database states.</br>" +
                        "To replace a database marked as Corrupt, tick the database and click Download.";
                    sis.ActivityLogMessage = "At least one database has been marked as Corrupt. Click on the Database tab to see information about database states.";
                    break;
                case Flags.UpdateStateType.successButSomeCoreDBMissing:
                    sis.AlertMessage = "An error occurred during the update process. See the System Information window in the app for details.";
                    sis.SysInfoMessage = "Last update attempt was successful.</br>However - </br>" +
                        "At least one core database file could not be accessed.</br>" +
                        "The next update attempt should replace any inaccessible core files";
                    sis.ActivityLogMessage = "At least one core database file could not be accessed. The next update attempt should replace any inaccessible core files";
                    break;
                case Flags.UpdateStateType.successNoUpdatesSomeCoreDBMissing:
                    sis.SysInfoMessage = "Last update attempt found no updates.</br>" +
                        "At least one core database file could not be accessed.</br>" +
                        "The next update attempt should replace any inaccessible core files.";
                    sis.ActivityLogMessage = "At least one core database file could not be accessed. The next update attempt should replace any inaccessible core files";
                    break;
                case Flags.UpdateStateType.successButSomeDBOutOfDate:
                    sis.AlertMessage = "An error occurred during the update process. See the System Information window in the app for details.";
                    sis.SysInfoMessage = "Last update attempt was successful.</br>However - </br>" +
                        "At least one database was found to be out-of-date.</br>" +
                        "Click on the Database tab to see information about database states.</br>" +
                        "To replace a database marked as Out of Date, tick the database and click Download. ";
                    sis.ActivityLogMessage = "At least one database was found to be out-of-date. Click on the Database tab to see information about database states.";
                    break;
                case Flags.UpdateStateType.successNoUpdatesSomeDBOutOfDate:
                    sis.SysInfoMessage = "Last update attempt found no updates.</br>" +
                        "At least one database was found to be out-of-date.</br>" +
                        "Click on the Database tab to see information about database states.</br>" +
                        "To replace a database marked as Out of Date, tick the database and click Download";
                    sis.ActivityLogMessage = "At least one database was found to be out-of-date. Click on the Database tab to see information about database states.";
                    break;
                case Flags.UpdateStateType.successButSomeDBHalted:
                    sis.AlertMessage = "An error occurred during the update process. See the System Information window in the app for details.";
                    sis.SysInfoMessage = "Last update attempt was successful.</br>However - </br>" +
                        "Updates for at least one database are currently halted. Updates for a database are halted if repeat attempts to automatically replace a corrupt or missing database file fail to replace it successfully.</br>" +
                        "Click on the Database tab to see information about database states.</br>" +
                        "To attempt to replace a database marked as Halted, tick the database and click Download. ";
                    sis.ActivityLogMessage = "Updates for at least one database are currently halted. Updates for a database are halted if repeat attempts to automatically replace a corrupt or missing database file fail to replace it successfully.";
                    break;
                case Flags.UpdateStateType.successNoUpdatesSomeDBHalted:
                    sis.SysInfoMessage = "Last update attempt found no updates.</br>" +
                        "Updates for at least one database are currently halted. Updates for a database are halted if repeat attempts to automatically replace a corrupt or missing database file fail to replace it successfully.</br>" +
                        "Click on the Database tab to see information about database states.</br>" +
                        "To attempt to replace a database marked as Halted, tick the database and click Download. ";
                    sis.ActivityLogMessage = "Updates for at least one database are currently halted. Updates for a database are halted if repeat attempts to automatically replace a corrupt or missing database file fail to replace it successfully.";
                    break;
                case Flags.UpdateStateType.successButSomeDBSetToPaused:
                    sis.SysInfoMessage = "Last update attempt was successful.</br>" +
                       "Updates for at least one database are currently Paused.";
                    break;
                case Flags.UpdateStateType.successNoUpdatesSomeDBSetToPaused:
                    sis.SysInfoMessage = "Last update attempt found no updates.</br>" +
                        "Updates for at least one database are currently Paused.";
                    break;

                // Any state not listed above falls here, so an unexpected value always yields a
                // generic error popup.
                default:
                    sis.AlertMessage = "There was an error during the update."; 
                    break;
            }
            #endregion
            // The popup flag is derived from the text rather than set in each case, so giving a
            // case an AlertMessage is enough to turn its popup on.
            sis.HasPopupAlert = sis.AlertMessage != "";
            if (dbc != null)
            {
                // An entry with an empty name or unknown type skips the state work, leaving
                // DatabaseState null and IsDbActive false. This differs from the empty string set
                // when no entry is passed.
                if (dbc.DBName != "" && dbc.TypeOfDB != DBType.Unknown)
                {
                    string friendly = dbc.DBName;
                    bool isActive = dbc.Active;
                    if (friendly.StartsWith("price") || friendly.StartsWith("core"))
                    {
                        friendly = friendly.Replace("price_", "").Replace("core_", "");
                    }
                    else
                    {
                        int i = friendly.IndexOf("_");
                        if (i >= 0) { friendly = friendly.Substring(0, i); }
                    }
                    if (G.Cfg.DbFriendlyNames.ContainsKey(friendly))
                    {
                        G.Cfg.DbFriendlyNames.TryGetValue(friendly, out friendly);
                    }
                    // The Active flag from ValidNgzDBs overrides the one on the passed entry when
                    // a DBName matches exactly; otherwise the entry's own flag stands.
                    foreach (ValidDBClass vf in G.Cfg.PS.ValidNgzDBs)
                    {
                        if (vf.DBName == dbc.DBName)
                        {
                            isActive = vf.Active;
                            break;
                        }
                    }
                    string dbState = "Missing";
                    DateTime ant = DateTime.MinValue;
                    string wName = dbc.DBName.Replace("price_", "").Replace("core_","");
                    // Uses the same ten-file check as DBPairStatus, but the core side is judged
                    // differently just below.
                    CobraDBDiskState state = IsValidCobraPriceDatabase(wName);
                    // The core counts as usable only if core_<name>.ngdb exists and neither the
                    // .corrupt nor the .ngdb.bad marker is present. DBPairStatus ignores those
                    // markers.
                    bool corecor = File.Exists(G.Cfg.DataPth + "core_" + wName + ".ngdb");
                    if (File.Exists(Path.Combine(G.Cfg.DataPth, "core_" + wName + ".corrupt"))){corecor = false;}
                    if (File.Exists(Path.Combine(G.Cfg.DataPth, "core_" + wName + ".ngdb.bad"))) { corecor = false; }
                    // Halted takes priority over everything, including an inactive entry, so a
                    // halted database never shows Paused.
                    if (dbc.Halted)
                    {
                        dbState = "Halted";
                        ant = DateTime.MinValue;
                    }
                    else if (!corecor && state == CobraDBDiskState.Missing)
                    {
                        dbState = "Missing";
                        if (!isActive) { dbState = "Paused"; }
                        ant = DateTime.MinValue;
                    }
                    else if (!corecor && state == CobraDBDiskState.OK)
                    {
                        dbState = "Core file inaccessible";
                        if (!isActive) { dbState = "Paused"; }
                        ant = DateTime.MinValue;
                    }
                    else if (corecor && state == CobraDBDiskState.OK)
                    {
                        if (isActive)
                        {
                            dbState = "Active";
                        }
                        else
                        {
                            dbState = "Paused";
                        }
                    }
                    else
                    {
                        // Every remaining mix lands here. For example, a usable core with 2 of 10
                        // .cobra files missing gives Corrupt, and Paused if inactive.
                        dbState = "Corrupt";
                        ant = DateTime.MinValue;
                        if (!isActive) { dbState = "Paused"; }
                    }
                    sis.DatabaseState = dbState;
                    sis.IsDbActive = isActive;
                }
            }
            else
            {
                sis.DatabaseState = "";
            }
            sis.Success = passed;
            return sis;
        }
    }
    /// <summary>
    /// Plain result holder filled by GetDisplayData. That method leaves AlertTitle and AlertIcon at
    /// null.
    /// </summary>
    public class StateInformationStatus
    {
        /// <summary>
        /// GetDisplayData always sets this to true.
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// One of Halted, Missing, Core file inaccessible, Active, Paused or Corrupt. It is empty
        /// when no entry was given and null when the entry was skipped.
        /// </summary>
        public string DatabaseState { get; set; }
        public bool IsDbActive { get; set; }
        public string SysInfoMessage { get; set; }
        /// <summary>
        /// True exactly when AlertMessage is non-empty.
        /// </summary>
        public bool HasPopupAlert { get; set; }
        public string AlertMessage { get; set; }
        public string AlertTitle { get; set; }
        public string AlertIcon { get; set; }
        public string ActivityLogMessage { get; set; }
    }
}
