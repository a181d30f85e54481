/*
 * Fills extended asset details from the relational core connection, and reads per-asset price
 * series from the block-structured price file through in-memory indexes. PopulateAssetInfoEx reads
 * the exchange, currency and name fields. It then looks up the asset type's detail table name and
 * hands off to the option or interest-bearing reader in this file, or to GetAssetEquityDetail,
 * each of which fills more of the same AssetInfoEx. loadCobraAllIndexes sets the price, dilution
 * and ICH file paths and loads the indexes that GetCobraPriceData later walks, so it has to run
 * before any price read. GetCobraPriceData takes a shared lock, reads the blocks that overlap the
 * date range, applies dilution and dividend factors, pads gaps by the padding setting and trims
 * the result to a record limit. Default padding and adjustment come from handlers behind two
 * properties, which throw when those handlers are unassigned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.ComponentModel;

using Nis.Data;
using Nis.Tools;
using Nis.Tools.NisMath;
using System.IO;
using Nis.System;
using System.Runtime.CompilerServices;

using System.Diagnostics;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        #region delegates
        /// <summary>
        /// Raised by the SetPaddingType setter with the new value; the setter throws if nothing is
        /// subscribed.
        /// </summary>
        internal event OnSetPaddingTypeEvent OnSetPaddingType;
        /// <summary>
        /// Raised by the StockPriceVolumeAdjustmentSetting setter with the new value; the setter
        /// throws if nothing is subscribed.
        /// </summary>
        internal event OnSetAdjustmentTypeEvent OnSetAdjustmentType;
        #endregion

        #region events raised by the database
        /// <summary>
        /// This property stores nothing itself. Reading calls the OnRequestPaddingType handler and
        /// writing raises OnSetPaddingType. Either direction throws a plain Exception when its
        /// handler is unassigned. The short GetCobraPriceData overload reads it as its default
        /// padding.
        /// </summary>
        internal PaddingType SetPaddingType
        {
            get
            {
                if (OnRequestPaddingType == null) throw new Exception("OnRequestPaddingType handler is not assigned");
                return OnRequestPaddingType();
            }
            set
            {
                if (OnSetPaddingType == null) throw new Exception("OnSetPaddingType handler is not assigned");
                OnSetPaddingType(value);
            }
        }
        /// <summary>
        /// Same pattern as SetPaddingType, for the price and volume adjustment: the getter asks
        /// OnRequestAdjustmentType and the setter raises OnSetAdjustmentType, each throwing when
        /// unassigned.
        /// </summary>
        internal AdjustmentType StockPriceVolumeAdjustmentSetting
        {
            get
            {
                if (OnRequestAdjustmentType == null) throw new Exception("OnRequestAdjustmentType handler is not assigned");
                return OnRequestAdjustmentType();
            }
            set
            {
                if (OnSetAdjustmentType == null) throw new Exception("OnSetAdjustmentType handler is not assigned");
                OnSetAdjustmentType(value);
            }
        }
        #endregion

        /// <summary>
        /// A null input and a stored zero both give 0, so callers cannot tell them apart.
        /// </summary>
        private int getSafeN(int? cVal)
        {
            if (cVal != null) return (int)cVal;
            else return 0;
        }

        /// <summary>
        /// Same as getSafeN for doubles: null becomes 0.0.
        /// </summary>
        private double getSafeD(double? cVal)
        {
            if (cVal != null) return (double)cVal;
            else return 0;
        }

        #region extra info

        /// <summary>
        /// Copies the option fields from the first assetoptiondetail row for assetid; with no row,
        /// result is left unchanged. Issue is read as a double and cast to long, so a fractional
        /// value is truncated, e.g. 12.9 becomes 12. Any exception is written to the console and
        /// swallowed. Fields assigned before the failure keep their new values, and the caller gets
        /// no error.
        /// </summary>
        internal void GetAssetOptionDetail(int assetid, ref AssetInfoEx result)
        {
            NisDBCommand nsqlcon = null;

            nsqlcon = new NisDBCommand("SELECT issue,expirydate,exerciseprice,exercisetype,sharespercontract FROM assetoptiondetail WHERE assetid=?", dbCoreCon);
            nsqlcon.Parameters.Add(new NisDBParameter(DbType.Int64));
            try
            {

                nsqlcon.Parameters[0].Value = assetid;

                NGTable tb = new NGTable(nsqlcon);
                // Only the first row is used; further rows for the same asset are ignored.
                if (tb.EOF == false)
                {
                    result.Issue = (long)tb.FieldAsDouble(0);
                    result.ExpiryDate = tb.FieldAsDateTime(1);
                    result.ExercisePrice = tb.FieldAsDouble(2);
                    result.ExerciseType = tb.FieldAsString(3);
                    result.SharesPerContract = tb.FieldAsInteger(4);
                }
                tb.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetAssetOptionDetail for DB " + this.DB.ToString() + " Exception {" + ex.Message + "}");
            }

            // The command is disposed after the try block, so it is released both on success and
            // after a caught exception.
            nsqlcon.Dispose();
            nsqlcon = null;

        }
        /// <summary>
        /// Interest-bearing counterpart of GetAssetOptionDetail. It copies issue, face value and
        /// interest rate from the first matching row, truncates issue to long, and logs and
        /// swallows any exception.
        /// </summary>
        internal void GetAssetInterestBearingDetail(int assetid, ref AssetInfoEx result)
        {
            NisDBCommand nsqlcon = null;

            nsqlcon = new NisDBCommand("SELECT issue,facevalue,interestrate FROM assetinterestbearingdetail WHERE assetid=?", dbCoreCon);
            nsqlcon.Parameters.Add(new NisDBParameter(DbType.Int64));
            try
            {

                nsqlcon.Parameters[0].Value = assetid;

                NGTable tb = new NGTable(nsqlcon);
                if (tb.EOF == false)
                {
                    result.Issue = (long)tb.FieldAsDouble(0);
                    result.FaceValue = tb.FieldAsDouble(1);
                    result.InterestRate = tb.FieldAsDouble(2);
                }
                tb.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetAssetInterestBearingDetail for DB " + this.DB.ToString() + " Exception {" + ex.Message + "}");
            }

            nsqlcon.Dispose();
            nsqlcon = null;
        }

        /// <summary>
        /// Does nothing when AssetTypeID is 0. Otherwise it copies the exchange name, currency and
        /// the two abbreviations from the asset row. It then reads the asset type's detailtable
        /// name and calls the matching detail reader, which fills the remaining fields of the same
        /// result; DetailTable records which branch ran.
        /// </summary>
        internal void PopulateAssetInfoEx(ref AssetInfoEx result)
        {
            if (result.AssetTypeID != 0)
            {
                // Both joins are inner joins and statuscodeid must be positive. An asset with no
                // issuer or exchange row, or with a non-positive status, yields no row, and the
                // four fields keep their previous values.
                NisDBCommand nsqlcon = new NisDBCommand(
                    " SELECT E1.institutionname, A1.currency, A1.abbrdesc, I1.issuerabbrname  " +
                    " FROM asset A1 " +
                    " JOIN issuer I1 ON A1.issuerid=I1.issuerid " +
                    " JOIN exchange E1 ON E1.exchid=A1.exchid " +
                    " WHERE A1.statuscodeid>0 " +
                    " AND A1.assetid=? " +
                    " LIMIT 1", dbCoreCon);
                nsqlcon.Parameters.Add(new NisDBParameter(DbType.String));
                NGTable tb = null;
                try
                {
                    nsqlcon.Parameters[0].Value = result.AssetID;

                    tb = new NGTable(nsqlcon);
                    if (tb.EOF == false)
                    {
                        // Columns map by position, so abbrdesc goes to NameAbbr and issuerabbrname
                        // goes to DescriptionAbbr.
                        result.ExchangeName = tb.FieldNAsString(0);
                        result.Currency = tb.FieldNAsString(1);
                        result.NameAbbr = tb.FieldNAsString(2);
                        result.DescriptionAbbr = tb.FieldNAsString(3);
                    }
                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }
                // tb stays null if the query threw before the table was built, hence the check
                // before closing.
                if (tb != null) tb.Close();
                nsqlcon.Dispose(); ;
                nsqlcon = null;

                //now check the asset type
                NisDBCommand nsqlcon2 = new NisDBCommand("SELECT detailtable FROM assettype WHERE assettypeid=?", dbCoreCon);
                nsqlcon2.Parameters.Add(new NisDBParameter(DbType.Int64));

                // Stays empty when the type has no row or a NULL detailtable. That matches none of
                // the names below and ends as AssetDetailType.Unknown.
                string detailTable = "";

                nsqlcon2.Parameters[0].Value = result.AssetTypeID;

                // Unlike the first query, this read is not inside a try. A database error here
                // reaches the caller after the asset fields above were already filled.
                NisDBDataReader readTable = nsqlcon2.ExecuteReader();
                if (readTable.Read() == true)
                {
                    if (!readTable.IsDBNull(0))
                        detailTable = readTable.GetString(0);
                }
                readTable.Close();
                nsqlcon2.Dispose(); ;


                // Each match sets DetailTable, fills the detail fields and returns, so only one
                // reader runs. The stored name must equal the text exactly, including case.
                if (detailTable == "assetequitydetail")
                {
                    result.DetailTable = AssetDetailType.AssetEquityDetail;
                    GetAssetEquityDetail(result.AssetID, ref result);
                    return;
                }
                if (detailTable == "assetoptiondetail")
                {
                    result.DetailTable = AssetDetailType.AssetOptionDetail;
                    GetAssetOptionDetail(result.AssetID, ref result);
                    return;
                }
                if (detailTable == "assetinterestbearingdetail")
                {
                    result.DetailTable = AssetDetailType.AssetInterestBearingetail;
                    GetAssetInterestBearingDetail(result.AssetID, ref result);
                    return;
                }
                // Reached for an empty or unrecognised table name; no detail fields are filled.
                result.DetailTable = AssetDetailType.Unknown;
            }

        }

        #endregion

        #region getCOBRADatabaseData

        #region getCOBRARecordCounts

        /// <summary>
        /// Returns temp.Count when GetData reports success for the whole history with the given
        /// padding and no adjustment, otherwise -1. Callers must tell -1 apart from an empty series
        /// of 0.
        /// </summary>
        internal int GetRecordCount(int assetID, PaddingType paddingSetting)
        {
            List<RecOHLC> temp;
            if (GetData(assetID, out temp, paddingSetting, AdjustmentType.None, -1).IsSuccess()) return temp.Count;
            else return -1;
        }

        /// <summary>
        /// Same as the overload above, with fromDate and toDate passed on to GetData; still -1 on
        /// failure.
        /// </summary>
        internal int GetRecordCount(int assetID, DateTime fromDate, DateTime toDate, PaddingType paddingSetting)
        {
            List<RecOHLC> temp = null;
            if (GetData(assetID, out temp, fromDate, toDate, paddingSetting, AdjustmentType.None, -1).IsSuccess()) return temp.Count;
            else return -1;
        }

        /// <summary>
        /// Lets GetData choose the padding itself; returns -1 on failure like the other overloads.
        /// </summary>
        [Obsolete("Do not use this - you should specify padding setting")]
        internal int GetRecordCount(int assetID)
        {
            List<RecOHLC> temp;
            if (GetData(assetID, out temp, -1).IsSuccess()) return temp.Count;
            else return -1;
        }

        [Obsolete("Do not use this - you should specify padding setting")]
        internal int GetRecordCount(int assetID, DateTime fromDate, DateTime toDate)
        {
            List<RecOHLC> temp = null;
            if (GetData(assetID, out temp, fromDate, toDate, -1).IsSuccess()) return temp.Count;
            else return -1;
        }

        #endregion

        #region getAssetIssuePairList

        /// <summary>
        /// Builds one list of asset id and issue pairs by filling the getAssetIssueListSQL template
        /// with each detail table name in turn: equity first, then interest-bearing, then option.
        /// Each pair is tagged with its table's AssetDetailType, so an asset found in more than one
        /// table appears once per table.
        /// </summary>
        internal List<AssetIssuePair> GetAssetIssuePairList()
        {
            List<AssetIssuePair> result = new List<AssetIssuePair>();
            string workSQL = string.Format(getAssetIssueListSQL, "assetequitydetail");
            getAssetIdIssuePairFrom(ref result, workSQL, AssetDetailType.AssetEquityDetail);
            workSQL = string.Format(getAssetIssueListSQL, "assetinterestbearingdetail");
            getAssetIdIssuePairFrom(ref result, workSQL, AssetDetailType.AssetInterestBearingetail);
            workSQL = string.Format(getAssetIssueListSQL, "assetoptiondetail");
            getAssetIdIssuePairFrom(ref result, workSQL, AssetDetailType.AssetOptionDetail);
            return result;
        }

        /// <summary>
        /// Runs workSQL and appends a pair for each row whose column 1 is not NULL. Column 0 is the
        /// asset id and column 1 is truncated from double to long. An exception stops the scan and
        /// is logged with the detail type; the rows added so far stay in result, and the table is
        /// closed either way.
        /// </summary>
        private void getAssetIdIssuePairFrom(ref List<AssetIssuePair> result, string workSQL, AssetDetailType assetDetailType)
        {
            NGTable tbl = new NGTable(new NisDBCommand(workSQL, dbCoreCon));
            try
            {
                while (!tbl.EOF)
                {
                    // Read as nullable, so a NULL issue skips the row instead of becoming 0.
                    double? fieldValue = tbl.FieldNAsDouble(1);
                    if (fieldValue != null)
                    {
                        AssetIssuePair valuePair = new AssetIssuePair(tbl.FieldAsInteger(0), (long)fieldValue, assetDetailType);
                        result.Add(valuePair);
                    }
                    // Next runs on every row, including skipped ones, so the loop always advances.
                    tbl.Next();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("getAssetIdIssuePairFrom for " + assetDetailType.ToString() + " with Exception {" + ex.Message + "}");
            }
            finally { tbl.Close(); }

        }

        #endregion

        #region confirm array

        /// <summary>
        /// Returns the text of the member's DescriptionAttribute, or the member name when there is
        /// none. The lookup goes through the field named by ToString, so e must be a single defined
        /// member of its enum.
        /// </summary>
        private string getEnumDesc(Enum e)
        {
            var fi = e.GetType().GetField(e.ToString());

            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
                return attributes[0].Description;
            else
                return e.ToString();
        }

        #endregion
        #endregion

        #region helper function to streamline reading of data

        private CobraLockState checkCobraLockState()
        {
            return CobraLockState.OK;
        }

        #region indexFiles

        /// <summary>
        /// Loads in writable mode, which also loads the three block indexes.
        /// </summary>
        internal bool loadCobraAllIndexes()
        {
            return loadCobraAllIndexes(false);
        }

        /// <summary>
        /// Stamps every asset index entry with the current UTC time and writes the whole index
        /// back. assetIdx must already have been set by loadCobraAllIndexes.
        /// </summary>
        internal void UpdateAILastUpdatedToNow()
        {
            foreach (RecAssetIndex nf in assetIdx)
            {
                nf.LastUpdated = DateTime.UtcNow;
            }
            assetIdx.Save(NgdbPath + DbName);
        }

        /// <summary>
        /// Sets the file paths and reloads each index from the control path NgdbPath/DbName. It
        /// returns false at the first missing data file or load failure, after logging the cause.
        /// The index fields are replaced with new empty lists before any check, so a false return
        /// leaves them empty rather than holding their old contents.
        /// </summary>
        internal bool loadCobraAllIndexes(bool dbReadOnly)
        {
            bool result = true;
            Stopwatch myStopwatch = Stopwatch.StartNew();
            // Globs is created only once and then kept across reloads.
            if (globs == null)
                globs = new Globs(CobraBlockSize.small);

            // The indexes load from this base path, while each data file adds its own extension to
            // the same name.
            string controlPath = System.IO.Path.Combine(NgdbPath, DbName);

            cobraPriceDBPath = System.IO.Path.Combine(NgdbPath, DbName + pricefileextension);
            cobraDilutionsDBPath = System.IO.Path.Combine(NgdbPath, DbName + dilutionfileextension);
            cobraICHDBPath = System.IO.Path.Combine(NgdbPath, DbName + ichfileextension);
            cobraControlPath = System.IO.Path.Combine(NgdbPath, DbName + ".control.cobra");

            assetIdx = new DBBase.ListAssetIndex();
            dilutionIdx = new DBBase.ListDilutionIndex();
            ICHIdx = new DBBase.ListICHIndex();

            assetBlockIdx = new ListBlockIndex(DbNameList.Price);
            dilutionBlockIdx = new ListBlockIndex(DbNameList.Dilutions);
            ICHBlockIdx = new ListBlockIndex(DbNameList.ICH);

            // All three data files must exist before any index is read; each missing file is
            // logged and ends the load.
            if (!System.IO.File.Exists(cobraPriceDBPath))
            {
                AppendToDBLog(cobraPriceDBPath + " does not exist");
                return false;
            }
            if (!System.IO.File.Exists(cobraDilutionsDBPath))
            {
                AppendToDBLog(cobraDilutionsDBPath + " does not exist");
                return false;
            }
            if (!System.IO.File.Exists(cobraICHDBPath))
            {
                AppendToDBLog(cobraICHDBPath + " does not exist");
                return false;
            }

            // The three indexes read from the same control path in a fixed order. A failure is
            // logged with its index name and stops before the later ones load.
            try { assetIdx.Load(controlPath); }
            catch (Exception ex)
            {
                this.AppendToDBLog("Problem loading asset index " + ex.Message);
                return false;
            }

            try { dilutionIdx.Load(controlPath); }
            catch (Exception ex)
            {
                this.AppendToDBLog("Problem loading dilution index " + ex.Message);
                return false;
            }

            try { ICHIdx.Load(controlPath); }
            catch (Exception ex)
            {
                this.AppendToDBLog("Problem loading ICH index " + ex.Message);
                return false;
            }

            // Block indexes load only for a writable database. One try covers all three, so a
            // failure in one leaves the later ones unloaded and returns false.
            if (!dbReadOnly)
            {
                try {
                    assetBlockIdx.Load(controlPath); 
                    dilutionBlockIdx.Load(controlPath);
                    ICHBlockIdx.Load(controlPath);
                }
                catch (Exception ex)
                {
                    this.AppendToDBLog("Problem loading asset/dilution/ICH block indexes " + ex.Message);
                    return false;
                }
            }
            myStopwatch.Stop();
            // The load time is logged only when every step succeeded.
            AppendToDBLog("Index loading of " + DbName + " took " + myStopwatch.ElapsedMilliseconds.ToString() + "ms");

            return result;
        }

        #endregion

        #region rawgetCOBRAPrice

        /// <summary>
        /// Takes padding and adjustment from SetPaddingType and StockPriceVolumeAdjustmentSetting,
        /// which throw if their handlers are not assigned.
        /// </summary>
        internal OperationResult GetCobraPriceData(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd, long limit, out List<RecOHLC> result)
        {
            return GetCobraPriceData(assetid, fjd, ljd, limit, this.SetPaddingType, this.StockPriceVolumeAdjustmentSetting, out result);
        }

        /// <summary>
        /// Reads price records between fjd and ljd, adjusts them for dilutions and dividends, pads
        /// them by paddingsetting, and keeps the newest limit records when limit is positive. It
        /// returns DatabaseNotAvailable without a shared lock, and Warning with an empty list for
        /// an asset missing from the index. Dates that go backwards give DatabaseCorruption with an
        /// empty list; every other outcome, including no records in range, gives Success. The lock
        /// is released on every return and before a rethrow.
        /// </summary>
        internal OperationResult GetCobraPriceData(int assetid, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd, long limit, PaddingType paddingsetting, AdjustmentType stockPriceVolumeAdjustmentSetting, out List<RecOHLC> result)
        {
            result = new List<RecOHLC>();
            bool firstDateAdjusted = false;
            // A start before minStartDate is raised to minStartDate.
            if (fjd.DateTime < this.minStartDate) fjd = new CobraDateTimeRecordstatus(this.minStartDate);

            if (!getASharedLock())
            {
                AppendToDBLog("GetCobraPriceData: Unable to obtain read lock on database " + this.DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            try
            {
            double cumDilFactor = 0;
            bool startDatePreEntitleDate = false;


            //now, get the index for just the assetid in question
            RecAssetIndex assetInIdx = assetIdx.FindAssetObject(new RecAssetIndex(assetid));

            // An asset missing from the index is treated as a new listing: the lock is released
            // and Warning comes back with the empty list created above.
            if (assetInIdx == null)
            {
                AppendToDBLog("GetCobraPriceData: Unable to find assetindex for assetid " + assetid.ToString() + " on database " + this.DbName + " this is probably a new listing - returning empty list");
                releaseLock();
                return OperationResult.Warning;
            }

            // Sorting blocks by first date lets both read loops stop at the first block that
            // starts after ljd.
            assetInIdx.Blox.SortOnFjd();

            ListPrice priceListForAssetId = new ListPrice(assetInIdx.AssetID, assetInIdx.RexPopulated);

            // Opened read-only with FileShare.Read, so other readers can open the file too; the
            // using block closes it on every exit, including the early returns.
            FileStream fsIn = new FileStream(cobraPriceDBPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            using (fsIn)
            {
                if (assetInIdx.Blox.Count > 0)
                {

                    //short circuit check - if our first block index >= fjd - then just read all the blocks without any further ado
                    if (assetInIdx.Blox[0].Fjd >= fjd)
                    {
                        // When the earliest block already starts at or after fjd, no earlier block
                        // can hold the range start. Every block that overlaps fjd..ljd is
                        // therefore read in order.
                        for (int i = 0; i < assetInIdx.Blox.Count; i++)
                        {
                            RecBlockIndex recBlockIdx = assetInIdx.Blox[i];
                            // Blocks are in Fjd order, so a block starting after ljd ends the
                            // scan, while a block ending before fjd is only skipped.
                            if (recBlockIdx.Fjd > ljd) break;

                            if (recBlockIdx.Ljd < fjd) continue;
                            readPriceBlockUnsafe(recBlockIdx, ref priceListForAssetId, ref fsIn);

                        }
                    }
                    else
                    {
                        //otherwise, look for the first block containing fjd+blocksize
                        int blockStartPointToLookAt = -1;
                        // Finds the first block whose last date reaches fjd. The counter equals
                        // the loop index at the break, or Count - 1 if no block reaches fjd. E.g.
                        // block last dates of days 10, 20 and 30 with fjd day 15 give 1.
                        for (int e = 0; e < assetInIdx.Blox.Count; e++)
                        {
                            blockStartPointToLookAt++;
                            if (assetInIdx.Blox[e].Ljd >= fjd)
                            {
                                break;
                            }
                        }

                        //otherwise, we have a little more work to find the best possible first block - due to 
                        //a quirk in the way the COBRA data is stored
                        if (blockStartPointToLookAt >= 0)
                        {
                            // From that block, findFirstValidPriceRecord is asked whether a usable
                            // first record exists. Each false answer moves one block earlier. A
                            // false answer at block 0 leaves startCtr at -1, which becomes 0
                            // below.
                            int startCtr = blockStartPointToLookAt;

                            bool firstRecordIsGood = false;
                            while (!firstRecordIsGood)
                            {
                                firstRecordIsGood = findFirstValidPriceRecord(out cumDilFactor, fjd, startCtr, assetInIdx.Blox, out startDatePreEntitleDate, ref priceListForAssetId, ref fsIn);
                                if (!firstRecordIsGood)
                                    startCtr--; //ok, look for another block
                                if (startCtr < 0) break; //no dice, we'll read from the first available block.
                            }

                            blockStartPointToLookAt = startCtr;
                        }

                        // The probe received the list by ref and may have filled it, so it is
                        // emptied before the real read.
                        priceListForAssetId.Clear();

                        if (blockStartPointToLookAt == -1) blockStartPointToLookAt = 0; //no good positions found - so just start from the beginning

                        // Reads forward from the chosen block. Blocks ending before fjd are still
                        // skipped by the Ljd check, and the scan stops at the first block starting
                        // after ljd.
                        for (int e = blockStartPointToLookAt; e < assetInIdx.Blox.Count; e++)
                        {
                            RecBlockIndex recBlockIdx = assetInIdx.Blox[e];

                            if (recBlockIdx.Fjd > ljd) break;
                            if (recBlockIdx.Ljd < fjd) continue;
                            readPriceBlockUnsafe(recBlockIdx, ref priceListForAssetId, ref fsIn);

                        }
                    }

                    // With no records read, nothing is added and the method still returns Success
                    // with an empty list.
                    if (priceListForAssetId.Count > 0)
                    {
                        //figure out the dilution time series available for this asset.
			  SortedList<DateTime, RecDilDividendFactor> divCumDilAdjArray = null;
                        bool hasAdjDateFactors = false;
                        // The factor list is ordered by date key. Its values are walked by two
                        // forward-only counters below: divctr by ex-date and divctr2 by
                        // entitlement date.
                        divCumDilAdjArray = getCobraDilutionDividendList(assetInIdx.AssetID, stockPriceVolumeAdjustmentSetting);

                        hasAdjDateFactors = divCumDilAdjArray.Count > 0;
                        // xFjd becomes the index of the first record on or after fjd, and xLID the
                        // index of the last record on or before ljd. E.g. record dates 1, 2, 5, 6
                        // with fjd 3 and ljd 5 give xFjd 2 and xLID 2. If every record is before
                        // fjd, xFjd equals Count, the block below is skipped, and the result stays
                        // empty.
                        int xFjd = 0;
                        int xLID = priceListForAssetId.Count - 1;

                        for (int e = 0; e < priceListForAssetId.Count; e++)
                        {
                            if (priceListForAssetId[e].Jd >= fjd) break;
                            xFjd++;
                        }

                        for (int e = priceListForAssetId.Count - 1; e >= 0; e--)
                        {
                            if (priceListForAssetId[e].Jd <= ljd) break;
                            xLID--;
                        }

                        // This test reads paddingsetting for both calendar days and weekdays.
                        // An open-ended ljd (MaxValue) is pulled in to the
                        // last stored date, so that tail padding stops there and does not run
                        // forever.
                        if (paddingsetting == PaddingType.AllCalendarDays || paddingsetting == PaddingType.AllWeekDays)
                        {
                            if (ljd.DateTime == DateTime.MaxValue)
                            {
                                ljd = priceListForAssetId[priceListForAssetId.Count - 1].Jd;
                            }
                        }

                        if (xFjd >= 0 && xFjd < priceListForAssetId.Count)
                        {
                            int divctr = 0;
                            int divctr2 = 0;
                            if (SetPaddingType == PaddingType.AllCalendarDays || SetPaddingType == PaddingType.AllWeekDays)
                            {
                                // If the first record in range is later than fjd, the record
                                // before it is also processed, so padding has a close to carry
                                // from fjd onward. firstDateAdjusted then removes the output dated
                                // before fjd at the end.
                                CobraDateTimeRecordstatus fx = priceListForAssetId[xFjd].Jd;
                                if (fx > fjd)
                                {
                                    xFjd--;
                                    if (xFjd < 0) xFjd = 0;

                                    firstDateAdjusted = true;
                                }
                            }

                            // Fixed at the first processed record; divctr2 starts from the first
                            // entitlement on or after this date.
                            CobraDateTimeRecordstatus actualPriceDate = priceListForAssetId[xFjd].Jd;

                            for (int e = xFjd; e <= xLID; e++)
                            {

                                #region check first date is not the same as the second (as per COBRA file)

                                // Two consecutive records that both have a positive status must
                                // have strictly increasing dates. An equal or earlier date aborts
                                // the whole read as corruption and empties the result.
                                if (e >= 1)
                                {
                                if (priceListForAssetId[e - 1].Jd.RecordStatus > 0)
                                {
                                    if (priceListForAssetId[e].Jd.RecordStatus > 0)
                                    {
                                        if (priceListForAssetId[e].Jd <= priceListForAssetId[e - 1].Jd)
                                        {
                                            Console.WriteLine("assetid " + assetid.ToString() + " is corrupted - It has out-of-date or duplicated dates - see dbLog");
                                            AppendToDBLog("assetid " + assetid.ToString() + " is corrupted - It has out-of-date or duplicated dates.");
                                            AppendToDBLog("Previous date: " + priceListForAssetId[e - 1].Jd.DateTime.ToString());
                                            AppendToDBLog("Current date: " + priceListForAssetId[e].Jd.DateTime.ToString());
                                            Console.WriteLine("Current date: " + priceListForAssetId[e].Jd.DateTime.ToString());
                                            result.Clear();
                                            releaseLock();
                                            return OperationResult.DatabaseCorruption;

                                        }
                                    }
                                }
                                }
                                #endregion
                                RecPrice recPr = priceListForAssetId[e];
                                // A record with status 15 or more cannot start the output, because
                                // there is no previous close to copy. This also keeps the
                                // result[result.Count - 1] reads below off an empty list.
                                if (recPr.Jd.RecordStatus >= 15 && result.Count == 0)
                                {
                                    //at the moment - we just assume if the first record isn't available - then we are not interested in adding that file
                                    continue;
                                }

                                // Status bands decide what each mode keeps. None keeps only
                                // statuses 1 to 14. AllMarketDays drops 63 and above, and turns 15
                                // to 62 into a flat bar at the previous output close, carrying
                                // Aux2, plus Aux1 for contfuture. The weekday and calendar modes
                                // first insert filler bars for missing dates.
                                switch (paddingsetting)
                                {
                                    case PaddingType.None:
                                        if (recPr.Jd.RecordStatus < 1) continue;
                                        if (recPr.Jd.RecordStatus > 14) continue;
                                        break;
                                    case PaddingType.AllMarketDays:
                                        if (recPr.Jd.RecordStatus >= 63) continue;
                                        if (recPr.Jd.RecordStatus >= 15)
                                        {
                                            recPr.Op = (float)result[result.Count - 1].Close;
                                            recPr.Hi = (float)result[result.Count - 1].Close;
                                            recPr.Lo = (float)result[result.Count - 1].Close;
                                            recPr.Cl = (float)result[result.Count - 1].Close;
                                            recPr.A2 = (float)result[result.Count - 1].Aux2;
                                            if (DB == Database.contfuture)
                                                recPr.A1 = (float)result[result.Count - 1].Aux1;
                                        }
                                        break;
                                    case PaddingType.AllWeekDays:
                                        {
                                            // Inserts a bar for each weekday strictly between the
                                            // last output date and this record's date: flat at the
                                            // previous close, volume 0, status 95, and Aux1
                                            // carried only for contfuture. E.g. a last output of
                                            // Friday and a record on Wednesday add Monday and
                                            // Tuesday.
                                            if (result.Count > 0)
                                            {
                                                DateTime lastDate = result[result.Count - 1].Date;
                                                // Each filler copies result's last entry, which
                                                // after the first insert is the previous filler, so
                                                // all fillers share one close.
                                                while (lastDate < recPr.Jd.DateTime.AddDays(-1))
                                                {
                                                    lastDate = lastDate.AddDays(1);
                                                    //we need to add all the dates from lastdate, up to the minimum of, the last date of the file, and the last date requested
                                                    //add each one in - including last day rules

                                                    if (lastDate.DayOfWeek == DayOfWeek.Saturday || lastDate.DayOfWeek == DayOfWeek.Sunday) continue;

                                                    RecOHLC tr = null;
                                                    if (DB == Database.contfuture)
                                                    {
                                                        tr = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, result[result.Count - 1].Aux1, result[result.Count - 1].Aux2, 0, 95);
                                                    }
                                                    else if (DB == Database.aueto)
                                                    {
                                                        tr = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                                    }
                                                    else if (DB == Database.future)
                                                    {
                                                        tr = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                                    }
                                                    else
                                                    {
                                                        tr = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                                    }

                                                    result.Add(tr);


                                                }
                                            }
                                        }
                                        break;
                                    case PaddingType.AllCalendarDays:
                                        {
                                            // Same gap filling as AllWeekDays with weekends
                                            // included, e.g. Friday to Tuesday adds Saturday,
                                            // Sunday and Monday.
                                            if (result.Count > 0)
                                            {
                                                DateTime lastDate = result[result.Count - 1].Date;
                                                while (lastDate < recPr.Jd.DateTime.AddDays(-1))
                                                {
                                                    lastDate = lastDate.AddDays(1);
                                                    RecOHLC tr = null;

                                                    if (DB == Database.contfuture)
                                                    {
                                                        tr = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, result[result.Count - 1].Aux1, result[result.Count - 1].Aux2, 0, 95);
                                                    }
                                                    else if (DB == Database.aueto)
                                                    {
                                                        tr = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                                    }
                                                    else if (DB == Database.future)
                                                    {
                                                        tr = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                                    }
                                                    else
                                                    {
                                                        tr = new RecOHLC(lastDate, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, result[result.Count - 1].Close, 0, 0, result[result.Count - 1].Aux2, 0, 95);
                                                    }

                                                    result.Add(tr);
                                                }
                                            }
                                        }
                                        break;
                                }

                                // Aux3 starts at 0 and only receives a dividend total below.
                                RecOHLC tempRecOHLC = new RecOHLC(recPr.Jd.DateTime, recPr.Op, recPr.Hi, recPr.Lo, recPr.Cl, recPr.Vo, recPr.A1, recPr.A2, 0, recPr.Jd.RecordStatus);

                                if (hasAdjDateFactors)
                                {
                                    #region move to the next available divCumDilAdjArray < current block date
                                    // Moves past factors whose ex-date is on or before this
                                    // record's date. divctr then points at the first factor with a
                                    // later ex-date; records after the last ex-date get no factor.
                                    while (e < priceListForAssetId.Count && divctr < divCumDilAdjArray.Count && priceListForAssetId[e].Jd.DateTime >= divCumDilAdjArray.Values[divctr].exDate)
                                    {
                                        divctr++;
                                    }
                                    #endregion

                                    #region now move to the divCumDilAdjArray <= previous block date (to correctly cater for entitlements)
                                    // Skips entitlements dated before the first processed record.
                                    // Because actualPriceDate never changes, this only moves on
                                    // the first pass.
                                    while (divctr2 < divCumDilAdjArray.Count && divCumDilAdjArray.Values[divctr2].entitleDate < actualPriceDate.DateTime)
                                    {
                                        divctr2++;
                                    }
                                    #endregion

                                    #region check for a dilution/liquidization on the current date
                                    // Prices are multiplied by the cumulative price factor. Volume
                                    // is divided by the volume factor unless that factor is 1 or
                                    // 0. E.g. a close of 10 with both factors at 0.5 gives a close
                                    // of 5 and doubles the volume.
                                    if (divctr < divCumDilAdjArray.Count)
                                    {
                                        tempRecOHLC.Open = tempRecOHLC.Open * (float)divCumDilAdjArray.Values[divctr].cumdilFactorPrice;
                                        tempRecOHLC.High = tempRecOHLC.High * (float)divCumDilAdjArray.Values[divctr].cumdilFactorPrice;
                                        tempRecOHLC.Low = tempRecOHLC.Low * (float)divCumDilAdjArray.Values[divctr].cumdilFactorPrice;
                                        tempRecOHLC.Close = tempRecOHLC.Close * (float)divCumDilAdjArray.Values[divctr].cumdilFactorPrice;
                                        if (divCumDilAdjArray.Values[divctr].cumdilFactorVolume != 1.0 && divCumDilAdjArray.Values[divctr].cumdilFactorVolume != 0.0)
                                            tempRecOHLC.Volume = tempRecOHLC.Volume / (float)divCumDilAdjArray.Values[divctr].cumdilFactorVolume;
                                    }
                                    #endregion

                                    #region move past dividends already accounted for
                                    double currentDividendTotal = 0;

                                    // Adds each distribution whose entitlement date falls after
                                    // the previous record and on or before this one, or before the
                                    // next record's date. An entitlement inside a gap between
                                    // records is therefore reported on the record before the gap.
                                    // Each counted entry advances divctr2, so it is never added
                                    // twice.
                                    while (divctr2 < divCumDilAdjArray.Count)
                                    {
                                        bool entitledOnCurrentDate = (e == xFjd || priceListForAssetId[e - 1].Jd.DateTime < divCumDilAdjArray.Values[divctr2].entitleDate)
                                            && priceListForAssetId[e].Jd.DateTime >= divCumDilAdjArray.Values[divctr2].entitleDate;
                                        bool entitledBeforeNextDate = e + 1 < priceListForAssetId.Count
                                            && priceListForAssetId[e + 1].Jd.DateTime > divCumDilAdjArray.Values[divctr2].entitleDate;
                                        if (!entitledOnCurrentDate && !entitledBeforeNextDate) break;

                                        // None and Capital add the total distribution,
                                        // CapitalSpecial adds only the ordinary part, and
                                        // TotalReturn resets the running sum to 0, so no dividend
                                        // is reported.
                                        switch (stockPriceVolumeAdjustmentSetting)
                                        {
                                            case AdjustmentType.None:
                                            case AdjustmentType.Capital:
                                                currentDividendTotal += divCumDilAdjArray.Values[divctr2].TotalDistribution;
                                                break;
                                            case AdjustmentType.CapitalSpecial:
                                                currentDividendTotal += divCumDilAdjArray.Values[divctr2].OrdinaryDistribution;
                                                break;
                                            case AdjustmentType.TotalReturn:
                                                currentDividendTotal = 0;
                                                break;
                                        }

                                        divctr2++;
                                    }
                                    #endregion

                                    // Only a positive sum is stored in Aux3, rounded to 5
                                    // significant digits, e.g. 0.1234567 becomes 0.12346.
                                    if (currentDividendTotal > 0)
                                    {
                                        tempRecOHLC.Aux3 = (float)(SignificantDigits.Round(currentDividendTotal, 5));
                                        
                                    }
                                }
                                
                                // A record with status 15 or more after the first one is flattened
                                // to the previous output close. This runs after the factors were
                                // applied, so its adjusted prices are replaced.
                                if (tempRecOHLC.Status >= 15 && e > xFjd && result.Count > 0)
                                {
                                    tempRecOHLC.Close = result[result.Count - 1].Close;
                                    tempRecOHLC.Open = tempRecOHLC.Close;
                                    tempRecOHLC.High = tempRecOHLC.Close;
                                    tempRecOHLC.Low = tempRecOHLC.Close;
                                }

                                // Records dated before minStartDate are left out of the output.
                                if (tempRecOHLC.Date >= this.minStartDate)
                                    result.Add(tempRecOHLC);
                            }

                            // Tail padding runs from the last output date through ljd. Each added
                            // bar copies the last real bar's prices and aux values, with volume 0
                            // and status 95; weekends are skipped for AllWeekDays.
                            if (paddingsetting == PaddingType.AllCalendarDays || paddingsetting == PaddingType.AllWeekDays)
                            {
                                if (result.Count > 0)
                                {
                                    if (result[result.Count - 1].Date < ljd.DateTime)
                                    {
                                        RecOHLC nrzO = result[result.Count - 1];
                                        DateTime lastDate = nrzO.Date;
                                        while (lastDate < ljd.DateTime)
                                        {
                                            lastDate = lastDate.AddDays(1);

                                            //we need to add all the dates from lastdate, up to the minimum of, the last date of the file, and the last date requested
                                            //add each one in - including last day rules

                                            if (paddingsetting == PaddingType.AllWeekDays && (lastDate.DayOfWeek == DayOfWeek.Saturday || lastDate.DayOfWeek == DayOfWeek.Sunday)) continue;

                                            // Only dates inside fjd..ljd are added.
                                            if (lastDate >= fjd.DateTime && lastDate <= ljd.DateTime)
                                            {
                                                RecOHLC tr = new RecOHLC(lastDate, nrzO.Open, nrzO.High, nrzO.Low, nrzO.Close, 0, nrzO.Aux1, nrzO.Aux2, nrzO.Aux3, 95);
                                                result.Add(tr);
                                            }


                                        }

                                    }
                                }
                            }

                            // Drops the leading output kept only to seed padding. E.g. for fjd
                            // Monday with the first stored record on Wednesday, Friday's record
                            // pads Monday and Tuesday and is then removed, along with any weekend
                            // fillers.
                            if (firstDateAdjusted)
                            {
                                while (result.Count > 0 && result[0].Date < fjd.DateTime)
                                    result.RemoveAt(0);
                            }

                            // Keeps only the newest limit records; e.g. 10 records with limit 3
                            // keep indices 7 to 9. A limit of 0 or less keeps everything.
                            if (limit > 0 && result.Count > limit)
                            {
                                List<RecOHLC> temp = new List<RecOHLC>();
                                for (int x = (int)(result.Count - limit); x < result.Count; x++)
                                {
                                    temp.Add(result[x]);
                                }
                                result = temp;
                            }

                        }


                    }

                }
            }
            }
            catch
            {
                // The lock is released before the exception is rethrown, so a failed read does not
                // keep it held.
                releaseLock();
                throw;
            }
            releaseLock();
            return OperationResult.Success;
        }

        #endregion

        #region capitalDistEvents
        /// <summary>
        /// Sets value on each existing indicator in place: 1 when the capital-adjusted dilution
        /// list has an entry keyed on exactly that date with a price factor other than 1, otherwise
        /// 0. The key match uses the full DateTime value, time included. Always returns Success.
        /// </summary>
        internal OperationResult GetCapitalEventTimeSeries(int assetid, ref List<RecIndicator> capitalEventTimeSeries)
        {
            SortedList<DateTime, RecDilDividendFactor> divCumDilAdjArray = null;
            divCumDilAdjArray = getCobraDilutionDividendList(assetid, AdjustmentType.Capital);

            for (int e = 0; e < capitalEventTimeSeries.Count; e++)
            {
                DateTime fD = capitalEventTimeSeries[e].Date;
                if (divCumDilAdjArray.ContainsKey(fD))
                {
                    if (divCumDilAdjArray[fD].dilFactorPrice != 1.0)
                    {
                        capitalEventTimeSeries[e].value = 1;
                    }
                    else
                    {
                        capitalEventTimeSeries[e].value = 0.0;
                    }
                }
                else
                {
                    capitalEventTimeSeries[e].value = 0.0;
                }
            }

            return OperationResult.Success;
        }
        #endregion

        #endregion
    }
}
