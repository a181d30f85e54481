/*
 * Reads asset detail rows and on-disk index data for one database, and coordinates readers through
 * a small shared lock file. getASharedLock reads and writes the lock file's bytes: a reader
 * counter, pending and exclusive flags, a revision byte and a 4-byte PID. When neither flag is set
 * it increments the counter, and if the stored revision differs from the last loaded one it sets
 * databaseIsDirty, so loadCobraAllIndexes rebuilds every in-memory index. PopulateAssetInfoEx
 * fills an AssetInfoEx from the asset, issuer and exchange tables, then calls one of three detail
 * readers chosen by the asset type's detailtable name. Padding and adjustment settings are not
 * stored here; they are read and written through event handlers, which the price-data wrappers
 * consult on every call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EllaRel.DataAccess
{
    using Nis.Data;
    using Nis.Tools;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Diagnostics;

    public partial class DBBase
    {
        /// <summary>
        /// Returns true only if the reader counter was incremented. After up to MAX_ATTEMPTS polls
        /// it gives up and returns false. The indexes may be reloaded on either path, and the lock
        /// file is closed before returning.
        /// </summary>
        internal bool getASharedLock()
        {
            // With a 50 ms wait per failed poll, 3000 attempts add up to roughly 150 seconds of
            // waiting before giving up.
            const int MAX_ATTEMPTS = 3000;
            int attempts = 0;
            FileStream lockFS = null;
            bool re = false;

            // Strips the price_ and core_ prefixes so both kinds of database share one lock file
            // name; for example, price_abc and core_abc both map to abc.
            var strDB = DB.ToString().Replace("price_", "").Replace("core_", "");

            // Setting loadedRevisionID to -1 means no later revision byte (0 to 255) can match it,
            // so the next successful lock always marks the database dirty.
            if (!File.Exists(this.NgdbPath + strDB + ".databaseinfo.cobra"))
            {
                // Database has been deleted
                this.loadedRevisionID = -1;
                return false;
            }

            try
            {
                // FileShare.ReadWrite lets every process open the file at once; exclusion depends
                // only on the byte values, not on an OS file lock.
                lockFS = File.Open(this.NgdbPath + strDB + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

                // what do we write
                // a counter of the number of readers
                // current pending lock
                // exclusive lock if being used by a writer
                // a counter which increments on each commit

                if (lockFS.Length < 3)
                {
                    // A file shorter than 3 bytes is rewritten as 8 bytes: counter 0, pending 0,
                    // exclusive 0, revision 1 and a zero PID.
                    lockFS.Position = 0;
                    lockFS.WriteByte(0);
                    lockFS.WriteByte(0);
                    lockFS.WriteByte(0);
                    lockFS.WriteByte(1);
                    lockFS.WriteByte(0);
                    lockFS.WriteByte(0);
                    lockFS.WriteByte(0);
                    lockFS.WriteByte(0);
                    lockFS.Flush();

                    // Setting loadedRevisionID to 0 against the stored revision of 1 makes the
                    // comparison below mark the database dirty as well.
                    this.loadedRevisionID = 0;
                    this.databaseIsDirty = true;
                }
                else if (lockFS.Length < 4)
                {
                    // A 3-byte file keeps its first three bytes; the revision is set to 1 and the
                    // PID bytes are zeroed.
                    lockFS.Position = 3;
                    lockFS.WriteByte(1);
                    lockFS.WriteByte(0);
                    lockFS.WriteByte(0);
                    lockFS.WriteByte(0);
                    lockFS.WriteByte(0);
                    lockFS.Flush();

                    this.loadedRevisionID = 0;
                    this.databaseIsDirty = true;
                }

                while (attempts < MAX_ATTEMPTS)
                {
                    // check pending and exclusive lock bytes.
                    lockFS.Position = 1;
                    // This reads byte 1 (pending) and then byte 2 (exclusive); the second read is
                    // skipped when the first is positive. ReadByte returns -1 past the end of the
                    // file, and -1 also counts as no lock.
                    if (lockFS.ReadByte() <= 0 && lockFS.ReadByte() <= 0)
                    {
                        // is no exclusive lock - get a shared lock.
                        lockFS.Position = 0;
                        // Byte 0 is the reader counter. It is incremented here but written back
                        // only after the revision checks.
                        int counter = lockFS.ReadByte();
                        counter++;

                        lockFS.Position = 3;
                        // The revision is a single byte, so only values 0 to 255 can be stored.
                        int revisionID = lockFS.ReadByte();
                        
                        // check revisionID against previously loaded revisionID
                        // and if differ set databaseIsDirty so that we reload the indexes.
                        if (revisionID != this.loadedRevisionID)
                        {
                            databaseIsDirty = true;
                        }

                        if (revisionID == 0)
                        {
                            // there is something wrong with the control file - it should be at least 1

                            // To recover, first induce that the DB has been updated.
                            databaseIsDirty = true;
                            // Then set the revision to the higher value.
                            revisionID = 1;
                            // Then save it.
                            lockFS.Position = 3;
                            lockFS.WriteByte((byte)revisionID);
                        }

                        // This runs after the zero repair, so a stored 0 is recorded as loaded
                        // revision 1.
                        this.loadedRevisionID = revisionID;

                        lockFS.Position = 0;
                        // The reader counter is written last, and Flush makes it visible to other
                        // processes before the loop exits.
                        lockFS.WriteByte((byte)counter);
                        lockFS.Flush();

                        re = true;

                        break;
                    }
                    else
                    {
                        // got pending or exclusive lock waiting
                        attempts++;
                        // Either flag is set, so the method waits and polls again.
                        waitMilliseconds(50);
                    }
                }

                // This point is reached only when every attempt saw a flag set; the PID stored at
                // bytes 4 to 7 is then used to decide whether the lock is stale.
                if (attempts == MAX_ATTEMPTS && re == false && lockFS != null)
                {
                    if (lockFS != null && lockFS.Length >= 8)
                    {
                        // Read PID of previous locker
                        lockFS.Position = 4;

                        byte[] iBuf = new byte[4];
                        // BitConverter reads the four bytes in the machine's byte order, the same
                        // order a writer using BitConverter on the same machine would produce.
                        lockFS.Read(iBuf, 0, 4);
                        int iPID = BitConverter.ToInt32(iBuf, 0);
                        // p is the current process, looked up by its own ID only so it can be
                        // logged.
                        var p = System.Diagnostics.Process.GetProcessById(Process.GetCurrentProcess().Id);

                        AppendToDBLog("Attempted to get reader lock on " + strDB + " but failed after " + attempts.ToString() + " attempts");

                        AppendToDBLog("This PID is " + p.Id.ToString());
                        AppendToDBLog("Previous PID of locker was " + iPID.ToString());

                        try
                        {
                            // GetProcessById throws when no process with that ID is running, so
                            // the catch branch below is the case of a dead locker.
                            Process prevLocker = System.Diagnostics.Process.GetProcessById(iPID);

                            // A live locker is only logged, and the flags are left as they are.
                            if (prevLocker.Id > 0)
                            {
                                AppendToDBLog("Process is still running: " + prevLocker.ProcessName + " ... this should NOT happen with a single writer...");
                            }
                        }
                        catch
                        {
                            // The pending flag, the exclusive flag and the PID are cleared for
                            // later callers, but this call still returns false without trying
                            // again.
                            AppendToDBLog("Process is no longer running - zeroing pendinglock & exclusive log & PID");

                            // Process is no longer running, so clear down the lock bytes and the PID
                            lockFS.Position = 1;
                            lockFS.WriteByte(0);
                            lockFS.WriteByte(0);
                            lockFS.Position = 4;
                            lockFS.WriteByte(0);
                            lockFS.WriteByte(0);
                            lockFS.WriteByte(0);
                            lockFS.WriteByte(0);

                            lockFS.Flush();
                        }
                    }
                }
            }
            catch
            {
                // Any failure opening, reading or writing the lock file ends up here and reports
                // that no shared lock was obtained.
                re = false;
            }

            try
            {
                if (lockFS != null)
                {
                    // Closing releases the handle on every path; the reader counter stays as
                    // written.
                    lockFS.Close();
                }
            }
            catch (Exception ex)
            {
                AppendToDBLog("Exception closing lock file");
                AppendToDBLog(ex.ToString());

                // A failure while closing also reports failure, even if the counter was already
                // incremented.
                re = false;
            }

            // Runs after the lock file is closed, whether or not the shared lock was obtained.
            // The flag is cleared only when the reload succeeds; after a failure the next call
            // tries again.
            if (databaseIsDirty)
            {
                // Reaching this point means the revision changed, the lock file was newly created
                // or repaired, or an earlier reload failed.
                AppendToDBLog("Database " + DbName + " is dirty... reloading indexes");

                if (this.loadCobraAllIndexes())
                {
                    databaseIsDirty = false;
                }
            }

            alreadyHasALock = true;
            return re;
        }

        /// <summary>
        /// Fills only the equity fields of result from the first row for assetid. When there is no
        /// row, result is left unchanged.
        /// </summary>
        internal void GetAssetEquityDetail(int assetid, ref AssetInfoEx result)
        {
            NisDBCommand detailCommand = null;

            // The query runs on dbCoreCon, the core connection shared by the other detail readers.
            detailCommand = new NisDBCommand("SELECT issue,assetbacking,divrate,eps,frankedpct,shortsell FROM assetequitydetail WHERE assetid=?", dbCoreCon);
            detailCommand.Parameters.Add(new NisDBParameter(DbType.Int64));

            try
            {
                detailCommand.Parameters[0].Value = assetid;

                var detailTable = new NGTable(detailCommand);

                if (!detailTable.EOF)
                {
                    // Null columns become 0 through getSafeD and getSafeN. The issue count is
                    // stored as a double and truncated to long; for example, 1500000.0 becomes
                    // 1500000.
                    result.Issue = (long)getSafeD(detailTable.FieldNAsDouble(0));
                    result.AssetBacking = getSafeD(detailTable.FieldNAsDouble(1));
                    result.DivRate = getSafeD(detailTable.FieldNAsDouble(2));
                    result.EPS = getSafeD(detailTable.FieldNAsDouble(3));
                    result.FrankedPct = getSafeD(detailTable.FieldNAsDouble(4));
                    result.ShortSell = getSafeN(detailTable.FieldNAsInteger(5));
                }

                detailTable.Close();
            }
            catch (Exception ex)
            {
                // An exception is only written to the console; any fields already assigned stay
                // set, and the caller gets no signal.
                Console.WriteLine("GetAssetEquityDetail for DB " + DB.ToString() + " Exception {" + ex.Message + "}");
            }

            // The command is disposed outside the try, so it runs whether or not the query failed.
            detailCommand.Dispose();
            detailCommand = null;
        }

        /// <summary>
        /// Maps a null integer column to 0. A stored 0 and a missing value therefore look the same
        /// to callers.
        /// </summary>
        private int getSafeN(int? cVal)
        {
            // return the value if one is there - otherwise 0.
            if (cVal.HasValue)
            {
                return cVal.Value;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The double counterpart of getSafeN: null becomes 0.0.
        /// </summary>
        private double getSafeD(double? cVal)
        {
            // return the value if one is there - otherwise 0.
            if (cVal.HasValue)
            {
                return cVal.Value;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Unlike the equity reader, this one uses the non-nullable FieldAs accessors, so nulls are
        /// not mapped to 0 here.
        /// </summary>
        internal void GetAssetOptionDetail(int assetid, ref AssetInfoEx result)
        {
            NisDBCommand detailCommand = null;

            detailCommand = new NisDBCommand("SELECT issue,expirydate,exerciseprice,exercisetype,sharespercontract FROM assetoptiondetail WHERE assetid=?", dbCoreCon);
            detailCommand.Parameters.Add(new NisDBParameter(DbType.Int64));

            try
            {
                detailCommand.Parameters[0].Value = assetid;

                var detailTable = new NGTable(detailCommand);

                if (!detailTable.EOF)
                {
                    result.Issue = (long)detailTable.FieldAsDouble(0);
                    result.ExpiryDate = detailTable.FieldAsDateTime(1);
                    result.ExercisePrice = detailTable.FieldAsDouble(2);
                    result.ExerciseType = detailTable.FieldAsString(3);
                    result.SharesPerContract = detailTable.FieldAsInteger(4);
                }

                detailTable.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetAssetOptionDetail for DB " + DB.ToString() + " Exception {" + ex.Message + "}");
            }

            detailCommand.Dispose();
            detailCommand = null;
        }

        /// <summary>
        /// Fills Issue, FaceValue and InterestRate from the first assetinterestbearingdetail row
        /// for assetid; errors are written to the console as in the other detail readers.
        /// </summary>
        internal void GetAssetInterestBearingDetail(int assetid, ref AssetInfoEx result)
        {
            NisDBCommand detailCommand = null;

            detailCommand = new NisDBCommand("SELECT issue,facevalue,interestrate FROM assetinterestbearingdetail WHERE assetid=?", dbCoreCon);
            detailCommand.Parameters.Add(new NisDBParameter(DbType.Int64));

            try
            {
                detailCommand.Parameters[0].Value = assetid;

                var detailTable = new NGTable(detailCommand);

                if (!detailTable.EOF)
                {
                    result.Issue = (long)detailTable.FieldAsDouble(0);
                    result.FaceValue = detailTable.FieldAsDouble(1);
                    result.InterestRate = detailTable.FieldAsDouble(2);
                }

                detailTable.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetAssetInterestBearingDetail for DB " + DB.ToString() + " Exception {" + ex.Message + "}");
            }

            detailCommand.Dispose();
            detailCommand = null;
        }

        /// <summary>
        /// Requires result.AssetID and result.AssetTypeID to be set already. An AssetTypeID of 0
        /// returns at once and leaves every other field unset.
        /// </summary>
        internal void PopulateAssetInfoEx(ref AssetInfoEx result)
        {
            if (result.AssetTypeID == 0)
                return;

            // set some information
            NisDBCommand infoCommand = new NisDBCommand(" SELECT E1.institutionname, A1.currency, A1.abbrdesc, I1.issuerabbrname  " +
                                                        " FROM asset A1 " +
                                                        " JOIN issuer I1 ON A1.issuerid=I1.issuerid " +
                                                        " JOIN exchange E1 ON E1.exchid=A1.exchid " +
                                                        " WHERE A1.statuscodeid>0 " +
                                                        " AND A1.assetid=? " +
                                                        " LIMIT 1", dbCoreCon);
            // The asset ID is bound as the only parameter; with LIMIT 1, at most one row is read.
            infoCommand.Parameters.Add(new NisDBParameter(DbType.String));
            NGTable infoTable = null;

            try
            {
                infoCommand.Parameters[0].Value = result.AssetID;

                infoTable = new NGTable(infoCommand);

                // When no active asset matches (statuscodeid > 0), the four name fields keep their
                // previous values. By the column order, NameAbbr gets asset.abbrdesc and
                // DescriptionAbbr gets issuer.issuerabbrname.
                if (!infoTable.EOF)
                {
                    result.ExchangeName = infoTable.FieldNAsString(0);
                    result.Currency = infoTable.FieldNAsString(1);
                    result.NameAbbr = infoTable.FieldNAsString(2);
                    result.DescriptionAbbr = infoTable.FieldNAsString(3);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            if (infoTable != null)
            {
                infoTable.Close(); // just in case an exception occurred.
            }

            infoCommand.Dispose();
            infoCommand = null;

            // This second query is not inside a try, so a failure here goes to the caller, unlike
            // the detail readers.
            var detailCommand = new NisDBCommand("SELECT detailtable FROM assettype WHERE assettypeid=?", dbCoreCon);
            detailCommand.Parameters.Add(new NisDBParameter(DbType.Int64));

            string strDetailTable = "";

            detailCommand.Parameters[0].Value = result.AssetTypeID;

            var rdrDetailType = detailCommand.ExecuteReader();
            // A missing row or a null detailtable leaves strDetailTable empty, which falls through
            // to Unknown.
            if (rdrDetailType.Read() && !rdrDetailType.IsDBNull(0))
                strDetailTable = rdrDetailType.GetString(0);

            rdrDetailType.Close();

            detailCommand.Dispose();

            // The comparison is exact and case-sensitive, so only these three lowercase table
            // names select a detail reader.
            if (strDetailTable == "assetequitydetail")
            {
                result.DetailTable = AssetDetailType.AssetEquityDetail;
                GetAssetEquityDetail(result.AssetID, ref result);
            }
            else if (strDetailTable == "assetoptiondetail")
            {
                result.DetailTable = AssetDetailType.AssetOptionDetail;
                GetAssetOptionDetail(result.AssetID, ref result);
            }
            else if (strDetailTable == "assetinterestbearingdetail")
            {
                result.DetailTable = AssetDetailType.AssetInterestBearingetail;
                GetAssetInterestBearingDetail(result.AssetID, ref result);
            }
            else
            {
                result.DetailTable = AssetDetailType.Unknown;
            }
        }

        /// <summary>
        /// Fetches the full unadjusted record list and returns its count, or -1 when GetData
        /// reports failure. The cost is a whole data read, not a count query.
        /// </summary>
        internal int GetRecordCount(int assetID, PaddingType paddingSetting)
        {
            List<RecOHLC> theData = null;
            OperationResult result = GetData(assetID, out theData, paddingSetting, AdjustmentType.None, -1);

            if (result.IsSuccess())
                return theData.Count;
            else
                return -1;
        }

        /// <summary>
        /// Same as the overload above, but limited to the fromDate to toDate range passed to
        /// GetData.
        /// </summary>
        internal int GetRecordCount(int assetID, DateTime fromDate, DateTime toDate, PaddingType paddingSetting)
        {
            List<RecOHLC> theData = null;
            OperationResult result = GetData(assetID, out theData, fromDate, toDate, paddingSetting, AdjustmentType.None, -1);

            if (result.IsSuccess())
                return theData.Count;
            else
                return -1;
        }

        /// <summary>
        /// Uses the GetData overload that takes no padding or adjustment argument.
        /// </summary>
        [Obsolete("Do not use this - you should specify padding setting")]
        internal int GetRecordCount(int assetID)
        {
            List<RecOHLC> theData = null;
            OperationResult result = GetData(assetID, out theData, -1);

            if (result.IsSuccess())
                return theData.Count;
            else
                return -1;
        }

        [Obsolete("Do not use this - you should specify padding setting")]
        internal int GetRecordCount(int assetID, DateTime fromDate, DateTime toDate)
        {
            List<RecOHLC> theData = null;
            OperationResult result = GetData(assetID, out theData, fromDate, toDate, -1);

            if (result.IsSuccess())
                return theData.Count;
            else
                return -1;
        }

        /// <summary>
        /// Runs getAssetIssueListSQL once per detail table, in the order equity, interest-bearing,
        /// option, and appends all pairs to one list. An asset found in more than one table appears
        /// once for each.
        /// </summary>
        internal List<AssetIssuePair> GetAssetIssuePairList()
        {
            var result = new List<AssetIssuePair>();
            var workSQL = string.Format(getAssetIssueListSQL, "assetequitydetail");

            getAssetIdIssuePairFrom(ref result, workSQL, AssetDetailType.AssetEquityDetail);

            workSQL = string.Format(getAssetIssueListSQL, "assetinterestbearingdetail");

            getAssetIdIssuePairFrom(ref result, workSQL, AssetDetailType.AssetInterestBearingetail);

            workSQL = string.Format(getAssetIssueListSQL, "assetoptiondetail");

            getAssetIdIssuePairFrom(ref result, workSQL, AssetDetailType.AssetOptionDetail);

            return result;
        }

        /// <summary>
        /// Reads column 0 as the asset ID and column 1 as the issue count. Rows with a null issue
        /// are skipped, and each issue is truncated to long.
        /// </summary>
        private void getAssetIdIssuePairFrom(ref List<AssetIssuePair> result, string workSQL, AssetDetailType assetDetailType)
        {
            var dtb = new NGTable(new NisDBCommand(workSQL, dbCoreCon));

            try
            {
                while (!dtb.EOF)
                {
                    double? issue = dtb.FieldNAsDouble(1);

                    if (issue != null)
                    {
                        var rec = new AssetIssuePair(dtb.FieldAsInteger(0), (long)issue, assetDetailType);
                        result.Add(rec);
                    }

                    dtb.Next();
                }

                return;
            }
            catch (Exception ex)
            {
                // On an error the pairs already added stay in result, and GetAssetIssuePairList
                // goes on to the next table.
                Console.WriteLine("getAssetIdIssuePairFrom for " + assetDetailType.ToString() + " with Exception {" + ex.Message + "}");
                return;
            }
            finally
            {
                // The table is closed in finally on both the normal and the exception path.
                if (this != null)
                    dtb.Close();
            }
        }

        /// <summary>
        /// Returns the DescriptionAttribute text of an enum member, or the member name when no such
        /// attribute exists. e must be a single named member, because the field is looked up by
        /// e.ToString().
        /// </summary>
        private  string getEnumDesc(Enum e)
        {
            var fi = e.GetType().GetField(e.ToString());
            var att = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (att.Length > 0)
                return att[0].Description;
            else
                return e.ToString();
        }

        internal delegate void OnSetPaddingTypeEvent(PaddingType p);
        internal event OnSetPaddingTypeEvent OnSetPaddingType;

        /// <summary>
        /// The getter asks the OnRequestPaddingType handler for the current value, and the setter
        /// raises OnSetPaddingType to every subscriber. Both throw if no handler is attached.
        /// </summary>
        internal PaddingType SetPaddingType
        {
            get
            {
                if (OnRequestPaddingType == null)
                    throw new Exception("OnRequestPaddingType handler is not assigned");
                return OnRequestPaddingType();
            }
            set
            {
                if (OnSetPaddingType == null)
                    throw new Exception("OnSetPaddingType handler is not assigned");
                OnSetPaddingType(value); 
            }
        }

        internal delegate void OnSetAdjustmentTypeEvent(AdjustmentType a);
        internal event OnSetAdjustmentTypeEvent OnSetAdjustmentType;

        /// <summary>
        /// Works like SetPaddingType, but through the adjustment-type request delegate and the
        /// OnSetAdjustmentType event.
        /// </summary>
        internal AdjustmentType StockPriceVolumeAdjustmentSetting
        {
            get
            {
                if (OnRequestAdjustmentType == null)
                    throw new Exception("OnRequestAdjustmentType handler is not assigned");
                return OnRequestAdjustmentType();
            }
            set 
            {
                if (OnSetAdjustmentType == null)
                    throw new Exception("OnSetAdjustmentType handler is not assigned");
                OnSetAdjustmentType(value);
            }
        }

        /// <summary>
        /// Always reports OK without inspecting any file.
        /// </summary>
        private CobraLockState checkCobraLockState()
        {
            return CobraLockState.OK;
        }

        internal bool loadCobraAllIndexes()
        {
            // Not read-only, so the three block indexes are loaded too.
            return loadCobraAllIndexes(false);
        }

        /// <summary>
        /// Stamps each asset index entry with the current UTC time and saves the index. NgdbPath +
        /// DbName is plain concatenation, so NgdbPath is expected to end with a separator, as
        /// getASharedLock also assumes.
        /// </summary>
        internal void UpdateAILastUpdatedToNow()
        {
            foreach (RecAssetIndex iab in assetIdx)
            {
                iab.LastUpdated = DateTime.UtcNow;
            }

            assetIdx.Save(NgdbPath + this.DbName);
        }

        /// <summary>
        /// Returns true only if the asset, dilution and ICH indexes all load, plus the block
        /// indexes when dbReadOnly is false. Each failure is logged and ends the method early.
        /// </summary>
        internal bool loadCobraAllIndexes(bool dbReadOnly)
        {
            var re = true;
            var sw = Stopwatch.StartNew();

            if (globs == null)
            {
                // globs is created once and kept across reloads.
                globs = new Globs(CobraBlockSize.small);
            }

            // Get the database directory
            String cobraDBPath = Path.Combine(NgdbPath, DbName);

            // now calculate the complete paths to the components.
            cobraPriceDBPath = Path.Combine(NgdbPath, DbName + pricefileextension);
            // The component paths are stored in fields so later reads use the paths of the last
            // load.
            cobraDilutionsDBPath = Path.Combine(NgdbPath, DbName + dilutionfileextension);
            cobraICHDBPath = Path.Combine(NgdbPath, DbName + ichfileextension);
            cobraControlPath = Path.Combine(NgdbPath, DbName + ".control.cobra");

            // instantiate the indexes.
            assetIdx = new ListAssetIndex();
            // The indexes are replaced with empty instances before any file check, so after a
            // false return this object holds empty or partly loaded indexes, not the previous
            // ones.
            dilutionIdx = new ListDilutionIndex();
            ICHIdx = new ListICHIndex();
            assetBlockIdx = new ListBlockIndex(DbNameList.Price);
            dilutionBlockIdx = new ListBlockIndex(DbNameList.Dilutions);
            ICHBlockIdx = new ListBlockIndex(DbNameList.ICH);

            // All three component files must exist before any index is loaded.
            if (!File.Exists(cobraPriceDBPath))
            {
                AppendToDBLog(cobraPriceDBPath + " does not exist");
                return false;
            }

            if (!File.Exists(cobraDilutionsDBPath))
            {
                AppendToDBLog(cobraDilutionsDBPath + " does not exist");
                return false;
            }

            if (!File.Exists(cobraICHDBPath))
            {
                AppendToDBLog(cobraICHDBPath + " does not exist");
                return false;
            }

            try
            {
                // Each index loads from the same base path, cobraDBPath.
                this.assetIdx.Load(cobraDBPath);
            }
            catch (Exception ex)
            {
                AppendToDBLog("Problem loading asset index " + ex.Message);
                return false;
            }

            try
            {
                this.dilutionIdx.Load(cobraDBPath);
            }
            catch (Exception ex)
            {
                AppendToDBLog("Problem loading dilution index " + ex.Message);
                return false;
            }

            try
            {
                ICHIdx.Load(cobraDBPath);
            }
            catch (Exception ex)
            {
                AppendToDBLog("Problem loading ICH index " + ex.Message);
                return false;
            }

            // In read-only mode the three block indexes keep the empty instances created above.
            if (!dbReadOnly)
            {
                try
                {
                    assetBlockIdx.Load(cobraDBPath);
                    dilutionBlockIdx.Load(cobraDBPath);
                    ICHBlockIdx.Load(cobraDBPath);
                }
                catch (Exception ex)
                {
                    AppendToDBLog("Problem loading asset/dilution/ICH block indexes " + ex.Message);
                    return false;
                }
            }

            // The timing is logged only when every load succeeded.
            sw.Stop();
            AppendToDBLog("Index loading of " + DbName + " took " + sw.ElapsedMilliseconds.ToString() + "ms");

            // re is never changed after it is set to true, so this returns true.
            return re;
        }

        internal OperationResult GetCobraPriceData(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd, long limit, out List<RecOHLC> result)
        {
            // Reads the current padding and adjustment settings through the event-backed
            // properties, which throw if their handlers are unassigned.
            return GetCobraPriceData(assetid, fjd, ljd, limit, SetPaddingType, StockPriceVolumeAdjustmentSetting, out result);
        }

        internal async Task<(OperationResult, List<RecOHLC>)> GetCobraPriceData(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd, long limit)
        {
            // The async version reads the same two settings and returns the awaited tuple
            // unchanged.
            var (dOHLC_results, outList) = await GetCobraPriceData(assetid, fjd, ljd, limit, SetPaddingType, StockPriceVolumeAdjustmentSetting);
            return (dOHLC_results, outList);
        }
    }
}
