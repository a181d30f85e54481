/*
 * Stages new price, dilution and ICH records in in-memory journals and keeps the per-asset indexes
 * that say which fixed-size block each record belongs in. Each Write…ToJournal method finds or
 * creates the asset's index entry and picks a block: price blocks are chosen by date range,
 * dilution and ICH blocks by an existing id or a free slot. It then appends a journal entry that
 * carries the block number and, for dilutions and ICH, a byte offset. Block numbers come from the
 * Count of the shared block index lists, and globs supplies the block sizes. The Commit and Flush
 * methods save the index lists to the database path, either directly or with a ".journal" suffix,
 * and the Open/Close helpers manage the data file streams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EllaRel;
using Nis.Data;
using System.Security.Cryptography;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// Most recent price block and asset index entry that WritePriceRecToJournal worked on; it
        /// stamps LastUpdated on workingblock after picking a block.
        /// </summary>
        private RecBlockIndex workingblock;
        private RecAssetIndex workingai;
        private RecDilutionIndex workingdi;
        private RecICHIndex workingichi;
        /// <summary>
        /// Pending records waiting to be written out, in arrival order; each entry carries the
        /// asset id, block number and, for dilutions and ICH, the byte offset.
        /// </summary>
        private List<RecPriceByAssetID> journalPriceList;
        private List<RecDilutionByAssetID> journalDilutionList;
        /// <summary>
        /// Latest journal entry per DilId; a repeated DilId reuses this entry's block and offset
        /// instead of taking a new slot.
        /// </summary>
        private Dictionary<int, RecDilutionByAssetID> journalDilIdDict;
        private List<RecICHByAssetID> journalICHList;
        /// <summary>
        /// Latest journal entry per IchId, used the same way as journalDilIdDict.
        /// </summary>
        private Dictionary<int, RecICHByAssetID> journalIchIdDict;
        internal event AddLogLineEventHandler LogLine;
        internal event ErrorThrownEventHandler ErrorThrown;
        internal event ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// Progress counter that SaveIndex_ProgressIncremented raises by one on each index save
        /// step; the handler never resets it.
        /// </summary>
        private long currentRecsCurrentlyBeingDistributed;
        /// <summary>
        /// Last percentage reported, so ProgressChanged fires only when the whole-number percent
        /// changes.
        /// </summary>
        private int lastpercent;
        private bool alreadyHasALock;
        private int intflavour;
        internal Func<WeeklyChartType> OnRequestWeeklyChartType;
        internal Func<MonthlyChartType> OnRequestMonthlyChartType;
        private TypeOfPriceDatabase dbLoaded;
        private NisDBConnection dbPriceCon;
        private NisDBConnection dbCoreCon;
        private NisDBConnection dbUserMs;
        private NisDBCommand dbcGetAssetList;
        internal Database DB;
        private string fileVersion;
        private CobraDatabaseInfo dbInfo;
        private SubsInfo lastSubsInfo;
        private int loadedRevisionID;
        private bool databaseIsDirty;
        internal Func<PaddingType> OnRequestPaddingType;
        internal Func<AdjustmentType> OnRequestAdjustmentType;
        private Globs globs;
        private ListAssetIndex assetIdx;
        private ListBlockIndex assetBlockIdx;
        private ListDilutionIndex dilutionIdx;
        private ListBlockIndex dilutionBlockIdx;
        private ListICHIndex ICHIdx;
        private ListBlockIndex ICHBlockIdx;
        private AssetComparer ac = new AssetComparer();
        private DilutionComparer dc = new DilutionComparer();
        /// <summary>
        /// Position within the current asset's Blox list of the block last chosen; every write and
        /// block search overwrites it.
        /// </summary>
        private int lastBlockIndexPointer = -1;
        private long lastAssetid = -1L;
        /// <summary>
        /// Created here, and recreated in WritePriceRecToJournal if it has become null, because
        /// that method records every appended price block in it.
        /// </summary>
        private JournalDBControlFile journalControlFile = new JournalDBControlFile();
        internal bool databaseIsValid = true;
        private DateTime nextEdition = DateTime.MinValue;
        internal DateTime NextTimeEditionInfoWasLoaded = DateTime.MinValue;
        internal string DbName = "";
        internal string NgdbPath = "";
        private string logpath = "";
        private string priceCountSQL = "";
        private string priceCountInDateRangeSQL = "";
        private string getPriceDataSQL = "";
        private string getPriceDataWithLimitSQL = "";
        private string getPriceDataInDateRangeSQL = "";
        private string getPriceDataLimitToDateSQL = "";
        private string getDividendInfo = "";
        private string getAggregatedDividendInfo = "";
        private string getDividendInfoWithLimit = "";
        private string getDividendInfoByDate = "";
        private string getDividendInfoByDateAllAssets = "";
        private string getAssetIssueListSQL = "";
        private string lastSubsRaw = "";
        internal DateTime minStartDate = DateTime.MinValue;
        private string cobraPriceDBPath = "";
        private string cobraDilutionsDBPath = "";
        private string cobraICHDBPath = "";
        private string cobraControlPath = "";
        /// <summary>
        /// File name suffixes for the three data files that go with the index files named in the
        /// Commit methods.
        /// </summary>
        private string pricefileextension = ".price.data.cobra";
        private string dilutionfileextension = ".dilutions.data.cobra";
        private string ichfileextension = ".ich.data.cobra";

        /// <summary>
        /// Sets only names, the log folder and empty journals; globs and the index lists (assetIdx,
        /// dilutionIdx, ICHIdx and their block lists) are not set here, and every write method
        /// dereferences them.
        /// </summary>
        internal DBBase(string ngdbPath, string dbname)
        {
            logpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NDU\\alvolix");

            DbName = dbname;
            NgdbPath = ngdbPath;

            journalPriceList = new List<RecPriceByAssetID>();
            journalDilutionList = new List<RecDilutionByAssetID>();
            journalDilIdDict = new Dictionary<int, RecDilutionByAssetID>();

            journalICHList = new List<RecICHByAssetID>();
            journalIchIdDict = new Dictionary<int, RecICHByAssetID>();
        }

        /// <summary>
        /// Counts records in the inclusive range fRec..lRec whose RecordStatus is 1 to 14; statuses
        /// 0 and 15 or above are not counted. For example, statuses 0, 3, 9 and 15 give 2.
        /// </summary>
        private int getUnpaddedRecCount(int fRec, int lRec, ref ListPrice basePriceList)
        {
            int recCount = 0;

            for (int i = fRec; i <= lRec; i++)
            {
                if (basePriceList[i].Jd.RecordStatus > 0 && basePriceList[i].Jd.RecordStatus < 15)
                    recCount++;
            }

            return recCount;
        }

        internal bool WriteDilutionRecToJournal(long AssetID, RecDilution rec, long lastupdated)
        {
            // Marks the asset's price index entry as touched whenever one of its dilutions is
            // journaled; nothing changes if the asset has no price entry.
            int si = assetIdx.FindAssetIndex(new RecAssetIndex((int)AssetID));
            if (si >= 0 && si < assetIdx.Count)
                assetIdx[si].LastUpdated = DateTime.UtcNow;

            RecDilutionIndex dsearchIdx = new RecDilutionIndex((int)AssetID);
            int index = dilutionIdx.FindDilutionIndex(dsearchIdx);

            RecDilutionIndex diø2 = null;
            int NextIndexNeeded = 0;
            int blockNr = -1;

            // A hit returns the existing entry. On a miss, ~index is used as the insert position,
            // which keeps the list ordered by asset only if the search reports a miss as the
            // complement of its insertion point.
            if (index >= 0 && index < dilutionIdx.Count)
                diø2 = dilutionIdx[index];

            if (diø2 == null)
            {
                diø2 = new RecDilutionIndex();
                diø2.AssetID = (int)AssetID;
                diø2.DilutionsPopulated = 0x01;
                dilutionIdx.Insert((~index), diø2);
            }

            // The new entry's Blox is used without being created here, so a null Blox is reported
            // through the log and ErrorThrown and the record is not journaled.
            if (diø2.Blox == null)
            {
                AppendToDBLog("*** Couldn't generate Dilution Index Block (NULL)");
                if (ErrorThrown != null)
                    ErrorThrown(100, "Generating Dilution Index block (NULL)");

                return false;
            }

            bool createdABlockForThis = false;
            RecBlockIndex block = null;
            // First dilution for this asset: an empty block is added, and RecCount goes from 0 to
            // 1 to reserve slot 0, which is why the offset is 0.
            if (diø2.Blox.Count == 0)
            {
                block = addEmptyBlockToEndOfDilutionBlockList(diø2);
                block.LastUpdated = DateTime.UtcNow.ToOADate();
                block.RecCount += 1;
                diø2.Blox.Add(block);

                // The block goes into the global dilution block list right away, because that
                // list's Count gives the next block its BlockNr.
                dilutionBlockIdx.Add(block);

                lastBlockIndexPointer = 0;
                NextIndexNeeded = 0;
                blockNr = block.BlockNr;
                createdABlockForThis = true;
            }
            else
            {
                block = null;

                // A DilId already in the journal keeps its earlier block and offset, so a rewrite
                // lands in the same slot instead of using a second one.
                if (journalDilIdDict.ContainsKey(rec.DilId))
                {
                    createdABlockForThis = true;
                    blockNr = journalDilIdDict[rec.DilId].BlockNr;
                    NextIndexNeeded = journalDilIdDict[rec.DilId].Offset;
                }

                if (createdABlockForThis == false)
                {
                    // Either finds the block already holding this DilId, or takes the next free
                    // slot in the first block that has room and raises that block's RecCount.
                    createdABlockForThis = FindBlockForDilution(ref NextIndexNeeded, rec.DilId, ref diø2, ref block, ref blockNr);
                    if (createdABlockForThis == true)
                    {
                        block.LastUpdated = DateTime.UtcNow.ToOADate();
                    }
                }

                // Every existing block is full: a fresh block is appended and slot 0 reserved, as
                // in the first-block case.
                if (createdABlockForThis == false)
                {
                    //create a new block

                    block = addEmptyBlockToEndOfDilutionBlockList(diø2);
                    block.LastUpdated = DateTime.UtcNow.ToOADate();
                    block.RecCount += 1;
                    diø2.Blox.Add(block);
                    dilutionBlockIdx.Add(block);

                    lastBlockIndexPointer = diø2.Blox.Count - 1;
                    NextIndexNeeded = 0;
                    blockNr = block.BlockNr;
                    createdABlockForThis = true;
                }
            }

            if (createdABlockForThis == false)
            {
                AppendToDBLog("*** Unable to create a block for dilutionid " + rec.DilId.ToString() + " for assetid " + AssetID.ToString());
                this.ErrorThrown(100, "No Dilution block created (NULL)");
                return false;
            }

            // The list keeps every write in order, while the dictionary keeps only the newest
            // entry per DilId for the reuse check above.
            journalDilutionList.Add(new RecDilutionByAssetID(AssetID, blockNr, rec, NextIndexNeeded, lastupdated));
            journalDilIdDict[rec.DilId] = new RecDilutionByAssetID(AssetID, blockNr, rec, NextIndexNeeded, lastupdated);
            return true;
        }

        /// <summary>
        /// Finds a slot in two passes. The first pass tries each block with
        /// FindOffsetForDilutionidInDilutionBlockUnsafe and stops at the first one that returns
        /// true, and the caller relies on block being set in that case. The second pass takes the
        /// first block with RecCount below DilutionRexPerBlock.
        /// </summary>
        private bool FindBlockForDilution(ref int blockoffset, int dilutionid, ref RecDilutionIndex di, ref RecBlockIndex block, ref int blockNr)
        {
            bool result = false; ;

            //linear search for blocks


            for (int i = 0; i < di.Blox.Count; i++)
            {
                result = FindOffsetForDilutionidInDilutionBlockUnsafe(di.Blox[i], ref blockoffset, dilutionid, ref block);
                if (result)
                {
                    blockNr = di.Blox[i].BlockNr;
                    break;
                }
            }

            if (result == false)
            {
                for (int i = 0; i < di.Blox.Count; i++)
                {
                    if (result == false)
                    {
                        if (di.Blox[i].RecCount < globs.DilutionRexPerBlock)
                        {
                            lastBlockIndexPointer = i;
                            // The offset is in bytes: a block holding 3 records with a record size
                            // of 32 would give the new record offset 96 and raise RecCount to 4.
                            blockoffset = di.Blox[i].RecCount * globs.DilutionRecSize;
                            di.Blox[i].RecCount += 1;
                            block = di.Blox[i];
                            blockNr = di.Blox[i].BlockNr;
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same two-pass search as FindBlockForDilution, using the ICH lookup helper and the ICH
        /// block and record sizes from globs.
        /// </summary>
        private bool FindBlockForICH(ref int blockoffset, int ichid, ref RecICHIndex di, ref RecBlockIndex block, ref int blockNr)
        {

            bool result = false; ;

            //linear search for blocks


            for (int i = 0; i < di.Blox.Count; i++)
            {
                result = FindOffsetForIchidInICHBlockUnsafe(di.Blox[i], ref blockoffset, ichid, ref block);
                if (result)
                {
                    blockNr = di.Blox[i].BlockNr;
                    break;
                }
            }

            if (result == false)
            {
                for (int i = 0; i < di.Blox.Count; i++)
                {
                    if (result == false)
                    {
                        if (di.Blox[i].RecCount < globs.ICHRexPerBlock)
                        {
                            lastBlockIndexPointer = i;
                            blockoffset = di.Blox[i].RecCount * globs.ICHRecSize;
                            di.Blox[i].RecCount += 1;
                            block = di.Blox[i];
                            blockNr = di.Blox[i].BlockNr;
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Follows the same steps as WriteDilutionRecToJournal, keyed on IchId and using ICHIdx and
        /// ICHBlockIdx. Unlike the dilution path, it does not touch the price index entry, and a
        /// null Blox is not written to the log.
        /// </summary>
        internal bool WriteICHRecToJournal(long AssetID, RecICH rec, long lastupdated)
        {
            RecICHIndex dsearchIdx = new RecICHIndex((int)AssetID);
            int index = ICHIdx.FindICHIndex(dsearchIdx);

            RecICHIndex diø2 = null;
            int NextIndexNeeded = 0;
            int blockNr = -1;

            if (index >= 0 && index < ICHIdx.Count)
                diø2 = ICHIdx[index];

            if (diø2 == null)
            {
                diø2 = new RecICHIndex();
                diø2.AssetID = (int)AssetID;
                diø2.IchPopulated = 0x01;
                ICHIdx.Insert((~index), diø2);
            }

            if (diø2.Blox == null)
            {
                if (ErrorThrown != null)
                    ErrorThrown(100, "Generating ICH Index block (NULL)");

                return false;
            }

            bool createdABlockForThis = false;
            RecBlockIndex block = null;
            if (diø2.Blox.Count == 0)
            {
                // The new block's BlockNr is ICHBlockIdx.Count, so adding it to ICHBlockIdx
                // straight after keeps the numbers consecutive.
                block = addBlockToEndOfICHBlockList(rec, diø2);
                block.LastUpdated = DateTime.UtcNow.ToOADate();
                block.RecCount += 1;
                diø2.Blox.Add(block);

                ICHBlockIdx.Add(block);

                lastBlockIndexPointer = 0;
                NextIndexNeeded = 0;
                blockNr = block.BlockNr;
                createdABlockForThis = true;
            }
            else
            {
                block = null;

                // A repeated IchId reuses its earlier block and byte offset from the journal
                // dictionary.
                if (journalIchIdDict.ContainsKey(rec.IchId))
                {
                    createdABlockForThis = true;
                    blockNr = journalIchIdDict[rec.IchId].BlockNr;
                    NextIndexNeeded = journalIchIdDict[rec.IchId].Offset;
                }

                if (createdABlockForThis == false)
                {
                    createdABlockForThis = FindBlockForICH(ref NextIndexNeeded, rec.IchId, ref diø2, ref block, ref blockNr);
                    if (createdABlockForThis == true)
                    {
                        block.LastUpdated = DateTime.UtcNow.ToOADate();
                    }
                }

                // No block had the id or a free slot, so a new block is appended and its slot 0
                // reserved.
                if (createdABlockForThis == false)
                {
                    //create a new block

                    block = addBlockToEndOfICHBlockList(rec, diø2);
                    block.LastUpdated = DateTime.UtcNow.ToOADate();


                    block.RecCount += 1;
                    diø2.Blox.Add(block);
                    ICHBlockIdx.Add(block);
                    blockNr = block.BlockNr;
                    lastBlockIndexPointer = diø2.Blox.Count - 1;
                    NextIndexNeeded = 0;
                    createdABlockForThis = true;
                }
            }

            if (createdABlockForThis == false)
            {
                AppendToDBLog("*** Unable to create a block for ichid " + rec.IchId.ToString());
                this.ErrorThrown(100, "No ICH block created (NULL)");
                return false;
            }

            journalICHList.Add(new RecICHByAssetID(AssetID, blockNr, rec, NextIndexNeeded, lastupdated));
            journalIchIdDict[rec.IchId] = new RecICHByAssetID(AssetID, blockNr, rec, NextIndexNeeded, lastupdated);
            return true;
        }

        /// <summary>
        /// Weekend-dated records are dropped but still reported as success, because price blocks
        /// hold weekday slots only.
        /// </summary>
        internal bool WritePriceRecToJournal(long AssetID, RecPrice rec, long lastupdated)
        {
            var dow = rec.Jd.DateTime.DayOfWeek;

            if (dow == DayOfWeek.Saturday || dow == DayOfWeek.Sunday)
            {
                return true;
            }

            int assetIndex = assetIdx.FindAssetIndex(new RecAssetIndex((int)AssetID));

            int blockNr = -1;
            RecBlockIndex block = null;
            RecAssetIndex aiø2 = null;

            if (assetIndex >= 0 && assetIndex < assetIdx.Count)
                aiø2 = assetIdx[assetIndex];

            // A first record for an unknown asset creates its index entry, with the counters
            // seeded from this record alone. The list is re-sorted after Add, so later lookups by
            // asset id see it in order.
            if (aiø2 == null)
            {
                aiø2 = new RecAssetIndex();
                aiø2.AssetID = (int)AssetID;
                aiø2.LastUpdated = DateTime.UtcNow;
                aiø2.UnusedEightByteField = rec.Jd;
                aiø2.RexNoPadding = 0;
                aiø2.RexNoVol = 0;
                aiø2.RexPopulated = 0;

                // A zero volume counts as no-volume, any status above 0 as populated, and a status
                // of 1 to 14 as unpadded, the same range getUnpaddedRecCount uses.
                if (rec.Vo == 0)
                    aiø2.RexNoVol++;

                if (rec.Jd.RecordStatus > 0)
                    aiø2.RexPopulated++;

                if (rec.Jd.RecordStatus > 0 && rec.Jd.RecordStatus < 15)
                    aiø2.RexNoPadding++;

                assetIdx.Add(aiø2);
                assetIdx.SortOnAssetid();
            }

            int blockIndex = -1;

            // As with dilutions, Blox is expected to exist on the entry, and a null list fails the
            // write.
            if (aiø2.Blox == null)
            {
                if (ErrorThrown != null)
                    ErrorThrown(100, "Error generating Asset Index block (NULL)");

                return false;
            }

            // Looks for a block whose Fjd..Ljd range contains the record date.
            blockIndex = aiø2.Blox.FindIndex(p =>
                                            p.Fjd <= rec.Jd && p.Ljd >= rec.Jd);

            // No block covers the date, so blocks are added until one does. A date before the
            // first block gets a block prepended, and any other date gets a block appended after
            // the last one. Each pass re-sorts the asset's blocks by Fjd and re-runs the search.
            if (blockIndex < 0)
            {
                workingai = aiø2;
                do
                {
                    // Blox[0] is the earliest block because of the SortOnFjd call on every pass. A
                    // date earlier than it grows the list backwards one block at a time.
                    if (aiø2.Blox.Count > 0 && rec.Jd < aiø2.Blox[0].Fjd)
                    {
                        block = addBlockToStartOfPriceBlockList(rec, aiø2);
                    }
                    else
                    {
                        if (journalControlFile == null)
                            journalControlFile = new JournalDBControlFile();

                        // Only appended price blocks are recorded in the journal control file;
                        // prepended ones are not.
                        journalControlFile.AddPriceBlock(AssetID, rec.Jd);

                        block = addBlockToEndOfBlockList(rec, aiø2);
                    }

                    // The block is added to the global block list before any new block is made,
                    // because the next BlockNr is taken from assetBlockIdx.Count.
                    aiø2.Blox.Add(block);
                    assetBlockIdx.Add(block);
                    aiø2.Blox.SortOnFjd();
                    assetBlockIdx.SortOnBlockIndex();
                    workingblock = block;
                    // When the loop ends, blockNr and workingblock belong to the last block
                    // created, the one whose range finally covered the date.
                    blockNr = block.BlockNr;

                    blockIndex = aiø2.Blox.FindIndex(p =>
                        p.Fjd <= rec.Jd && p.Ljd >= rec.Jd);
                } while (blockIndex < 0);
            }
            else if (blockIndex >= 0)
            {
                workingai = aiø2;
                // lastAssetid is updated only when an existing block is found, not when blocks are
                // created.
                lastBlockIndexPointer = blockIndex;
                lastAssetid = AssetID;
                workingblock = aiø2.Blox[blockIndex];
                blockNr = aiø2.Blox[blockIndex].BlockNr;
            }

            // Both the chosen block and the asset entry get the current UTC time before the record
            // is journaled against blockNr.
            workingblock.LastUpdated = DateTime.UtcNow.ToOADate();
            aiø2.LastUpdated = DateTime.UtcNow;

            journalPriceList.Add(new RecPriceByAssetID(AssetID, rec, blockNr, lastupdated));
            return true;
        }

        /// <summary>
        /// Builds an appended price block covering PriceRexPerBlock weekdays. It starts at the
        /// record date for an asset with no blocks, or else the day after the last block's Ljd. For
        /// example, if the last block ends on a Friday, the start is Saturday and the first slot is
        /// the following Monday.
        /// </summary>
        private RecBlockIndex addBlockToEndOfBlockList(RecPrice rec, RecAssetIndex ai)
        {
            ListPrice blockContent = null;
            if (blockContent == null)
                blockContent = new ListPrice(ai.AssetID, 0);

            blockContent.Clear();

            CobraDateTimeRecordstatus lastDate = rec.Jd;
            if (ai.Blox.Count > 0)
            { lastDate = ai.Blox[ai.Blox.Count - 1].Ljd; lastDate = new CobraDateTimeRecordstatus(lastDate.DateTime.AddDays(1), true, 1); }

            // The empty records are built only to take their first and last dates; the list itself
            // is discarded.
            addBlockOfPriceRex(lastDate, ref blockContent);

            RecBlockIndex blOut = new RecBlockIndex() { AssetID = ai.AssetID };

            // The low six bits of the raw value are cleared on both bounds, so Fjd and Ljd keep
            // only the bits above them.
            blOut.Fjd.raw = (blockContent[0].Jd.raw >> 6) << 6;
            blOut.Ljd.raw = (blockContent[blockContent.Count - 1].Jd.raw >> 6) << 6;

            blOut.LastUpdated = DateTime.UtcNow.ToOADate();
            // Appended blocks start with RecCount 0, while prepended blocks are created already
            // counted as full.
            blOut.RecCount = 0;
            blOut.BlockNr = assetBlockIdx.Count;

            return blOut;
        }

        /// <summary>
        /// Dilution blocks carry no date range: Fjd and Ljd stay 0 and slots are handed out by
        /// RecCount. BlockNr is the current size of dilutionBlockIdx.
        /// </summary>
        private RecBlockIndex addEmptyBlockToEndOfDilutionBlockList(RecDilutionIndex di)
        {
            RecBlockIndex blOut = new RecBlockIndex() { AssetID = di.AssetID};

            blOut.Fjd.raw = (0);
            blOut.Ljd.raw = (0);

            blOut.LastUpdated = DateTime.UtcNow.ToOADate();
            blOut.RecCount = 0;
            blOut.BlockNr = dilutionBlockIdx.Count;

            return blOut;
        }
        /// <summary>
        /// Same shape as the dilution block builder, numbered from ICHBlockIdx.Count; the rec
        /// argument is not read.
        /// </summary>
        private RecBlockIndex addBlockToEndOfICHBlockList(RecICH rec, RecICHIndex di)
        {
            RecBlockIndex blOut = new RecBlockIndex() { AssetID = di.AssetID};

            blOut.Fjd.raw = (0);
            blOut.Ljd.raw = (0);

            blOut.LastUpdated = DateTime.UtcNow.ToOADate();
            blOut.RecCount = 0;
            blOut.BlockNr = ICHBlockIdx.Count;

            return blOut;
        }

        private RecBlockIndex addBlockToStartOfPriceBlockList(RecPrice rec, RecAssetIndex ai)
        {
            CobraDateTimeRecordstatus lastDate = rec.Jd;

            // Starts from the earliest Fjd across all blocks, scanned directly rather than relying
            // on the list order.
            if (ai.Blox.Count > 0)
            {
                lastDate = ai.Blox[0].Fjd;

                for (int i = 0; i < ai.Blox.Count; i++)
                {
                    if (ai.Blox[i].Fjd < lastDate)
                        lastDate = ai.Blox[i].Fjd;
                }
            }

            // Steps back day by day until PriceRexPerBlock weekdays have been counted, so the
            // start always lands on a weekday. With 5 per block and an earliest Fjd on a Monday,
            // it passes Sunday and Saturday, then counts Friday down to the previous Monday.
            int recsNeeded = globs.PriceRexPerBlock;
            while (recsNeeded > 0)
            {
                lastDate = new CobraDateTimeRecordstatus(lastDate.DateTime.AddDays(-1), true, 1);
                var date = lastDate.DateTime;

                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                    recsNeeded--;
            }

            ListPrice blockContent = null;
            if (blockContent == null)
                blockContent = new ListPrice(ai.AssetID, 0);

            blockContent.Clear();
            // Filling forward from that start gives PriceRexPerBlock weekdays that end on the last
            // weekday before the old earliest Fjd, so the blocks stay contiguous.
            addBlockOfPriceRex(lastDate, ref blockContent);

            RecBlockIndex blOut = new RecBlockIndex() { AssetID = ai.AssetID };

            blOut.Fjd.raw = (blockContent[0].Jd.raw >> 6) << 6;
            blOut.Ljd.raw = (blockContent[blockContent.Count - 1].Jd.raw >> 6) << 6;

            blOut.LastUpdated = DateTime.UtcNow.ToOADate();
            // The prepended block is marked full with PriceRexPerBlock.
            blOut.RecCount = globs.PriceRexPerBlock;
            blOut.BlockNr = assetBlockIdx.Count;

            return blOut;
        }

        /// <summary>
        /// Adds one empty record per weekday until PriceRexPerBlock records exist. It returns the
        /// day after the last date checked, so a run starting on a Friday with 3 records needed
        /// fills Friday, Monday and Tuesday and returns Wednesday. A weekend start date simply
        /// begins on the next Monday.
        /// </summary>
        private CobraDateTimeRecordstatus addBlockOfPriceRex(CobraDateTimeRecordstatus pLastDate, ref ListPrice basePriceList)
        {
            int recsNeeded = globs.PriceRexPerBlock;
            while (recsNeeded > 0)
            {
                // sat, sunday skippen?
                DateTime date = pLastDate.DateTime;
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                {
                    addEmptyPriceRecord(pLastDate, ref basePriceList);
                    recsNeeded -= 1;
                }

                pLastDate = new CobraDateTimeRecordstatus(pLastDate.DateTime.AddDays(1), true, 0);
            }

            return pLastDate;
        }

        /// <summary>
        /// Same weekday filling as addBlockOfPriceRex, with empty dilution records and the
        /// DilutionRexPerBlock count.
        /// </summary>
        private CobraDateTimeRecordstatus addBlockOfDilutionRex(CobraDateTimeRecordstatus pLastDate, ref ListDilution baseDilutionList)
        {
            int recsNeeded = globs.DilutionRexPerBlock;
            while (recsNeeded > 0)
            {
                // sat, sunday skippen?
                DateTime date = pLastDate.DateTime;
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                {
                    addEmptyDilRecord(pLastDate, ref baseDilutionList);
                    recsNeeded -= 1;
                }

                pLastDate = new CobraDateTimeRecordstatus(pLastDate.DateTime.AddDays(1), true, 0);
            }

            return pLastDate;
        }

        /// <summary>
        /// Appends a dilution record with only its ex-date set and every factor, id and type zero.
        /// </summary>
        private void addEmptyDilRecord(CobraDateTimeRecordstatus pLastDate, ref ListDilution baseDilutionList)
        {
            RecDilution rec;
            rec = new RecDilution();
            rec.Exdate = pLastDate;
            rec.DilFact = 0;
            rec.DilId = 0;
            rec.DilType = 0;
            rec.TrDilFact = 0;
            baseDilutionList.Add(rec);
        }

        /// <summary>
        /// Appends a price record dated pLastDate with every price, volume and A1 field at 0, which
        /// marks a padding slot.
        /// </summary>
        private void addEmptyPriceRecord(CobraDateTimeRecordstatus pLastDate, ref ListPrice basePriceList)
        {
            RecPrice rec;
            rec = new RecPrice();

            rec.Jd = pLastDate;
            rec.Op = 0f;
            rec.Hi = 0f;
            rec.Lo = 0f;
            rec.Cl = 0f;
            rec.Vo = 0f;
            rec.A1 = 0f;
            basePriceList.Add(rec);
        }

        private void addEmptyDilutionRecord(CobraDateTimeRecordstatus pLastDate, ref ListDilution baseDilutionList)
        {
            RecDilution rec;
            rec = new RecDilution();

            rec.Exdate = pLastDate;
            rec.DilFact = 0;
            rec.DilId = 0;
            rec.DilType = 0;
            rec.TrDilFact = 0;

            baseDilutionList.Add(rec);
        }

        private void addEmptyICHRecord(int ichId)
        {
            RecICH rec;
            rec = new RecICH();

            rec.IchId = ichId;
        }

        /// <summary>
        /// Opens the existing price data file, which FileMode.Open requires to be present. Read
        /// shares with other readers, Write allows no sharing, and ReadWrite shares both ways, with
        /// a 64 KB buffer. Any other FileAccess value leaves the ref argument unchanged.
        /// </summary>
        internal void OpenPriceDatabase(FileAccess openAs, ref FileStream cobraPriceFs)
        {
            int bufferSize = 65536;

            if (openAs == FileAccess.Read)
                cobraPriceFs = new FileStream(cobraPriceDBPath, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize);
            else if (openAs == FileAccess.Write)
                cobraPriceFs = new FileStream(cobraPriceDBPath, FileMode.Open, FileAccess.Write, FileShare.None, bufferSize);
            else if (openAs == FileAccess.ReadWrite)
                cobraPriceFs = new FileStream(cobraPriceDBPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, bufferSize);
        }

        internal void OpenDilutionDatabase(FileAccess openAs, ref FileStream cobraDilFs)
        {
            // With no dilution records the file is not opened and the caller's stream is left as
            // it was, possibly null; CloseDilutionDatabase accepts null.
            if (TotalDilutionRecords() == 0) return;

            if (openAs == FileAccess.Read)
                cobraDilFs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            else if (openAs == FileAccess.Write)
                cobraDilFs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.Write, FileShare.None);
            else if (openAs == FileAccess.ReadWrite)
                cobraDilFs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
        }

        internal void OpenICHDatabase(FileAccess openAs, ref FileStream cobraICHFs)
        {
            // As with dilutions, a database without ICH records returns without opening anything.
            if (TotalICHRecords() == 0) return;

            if (openAs == FileAccess.Read)
                cobraICHFs = new FileStream(cobraICHDBPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            else if (openAs == FileAccess.Write)
                cobraICHFs = new FileStream(cobraICHDBPath, FileMode.Open, FileAccess.Write, FileShare.None);
            else if (openAs == FileAccess.ReadWrite)
                cobraICHFs = new FileStream(cobraICHDBPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
        }

        /// <summary>
        /// Close helpers tolerate a null stream, which matches the early returns in the Open
        /// helpers.
        /// </summary>
        internal void ClosePriceDatabase(ref FileStream cobraPriceFs)
        {
            if (cobraPriceFs != null)
                cobraPriceFs.Close();
        }

        internal void CloseDilutionDatabase(ref FileStream cobraDilFs)
        {
            if (cobraDilFs != null)
                cobraDilFs.Close();
        }

        internal void CloseICHDatabase(ref FileStream cobraICHFs)
        {
            if (cobraICHFs != null)
                cobraICHFs.Close();
        }

        /// <summary>
        /// A missing value becomes -1 rather than 0, keeping it apart from a real zero.
        /// </summary>
        private float convertNullableToFloat(double? nullable)
        {
            if (nullable.HasValue)
                return (float)nullable.Value;
            else
                return -1f;
        }

        internal void UpdateBlockIndexWithCurrentUTCTimestamp()
        {
            if (assetBlockIdx == null) return;

            // Calls UtcNow once per block, so stamps in a long list can differ slightly.
            for (int i = 0; i < assetBlockIdx.Count; i++)
            {
                assetBlockIdx[i].LastUpdated = DateTime.UtcNow.ToOADate();
            }
        }

        /// <summary>
        /// Resets reserved1 to 0 on every price block index entry; the dilution and ICH block lists
        /// are not touched.
        /// </summary>
        internal void UpdateBlockIndexWithReserved1()
        {
            if (assetBlockIdx == null) return;

            for (int i = 0; i < assetBlockIdx.Count; i++)
            {
                assetBlockIdx[i].reserved1 = 0;
            }
        }

        /// <summary>
        /// Saves the asset index and then the block index to the database base path, reporting
        /// progress while doing so. An empty price database counts as committed, and a missing
        /// index list returns false. A false from the block index check comes after the asset index
        /// has already been saved.
        /// </summary>
        internal bool CommitPriceIndex()
        {
            if (TotalPriceRecords() == 0) return true;

            var ngdbFile = Path.Combine(NgdbPath, DbName);

            // Each attribute change is tried on its own and any failure, such as a missing file,
            // is ignored, so it never stops the commit.
            try
            {
                File.SetAttributes(ngdbFile + ".price.index.cobra", File.GetAttributes(ngdbFile + ".price.index.cobra") | FileAttributes.NotContentIndexed);
            }
            catch
            { }
            try
            {
                File.SetAttributes(ngdbFile + ".price.bloxindex.cobra", File.GetAttributes(ngdbFile + ".price.bloxindex.cobra") | FileAttributes.NotContentIndexed);
            }
            catch
            { }
            try
            {
                File.SetAttributes(ngdbFile + ".price.data.cobra", File.GetAttributes(ngdbFile + ".price.data.cobra") | FileAttributes.NotContentIndexed);
            }
            catch
            { }

            if (assetIdx == null) return false;

            // The handler is attached only around this save; -= with a new delegate removes it,
            // because delegates with the same target and method compare equal.
            assetIdx.ProgressIncremented += new ListAssetIndex.ProgressIncrementedEventHandler(SaveIndex_ProgressIncremented);


            assetIdx.Save(ngdbFile);

            assetIdx.ProgressIncremented -= new ListAssetIndex.ProgressIncrementedEventHandler(SaveIndex_ProgressIncremented);


            if (assetBlockIdx == null) return false;

            assetBlockIdx.ProgressIncremented += new ListBlockIndex.ProgressIncrementedEventHandler(SaveIndex_ProgressIncremented);
            assetBlockIdx.Save(ngdbFile);

            assetBlockIdx.ProgressIncremented -= new ListBlockIndex.ProgressIncrementedEventHandler(SaveIndex_ProgressIncremented);



            return true;
        }

        /// <summary>
        /// numRecsCurrentlyBeingDistributed_PercentTotal is the divisor for progress percentages;
        /// the handler never sets it.
        /// </summary>
        private long numRecsCurrentlyBeingDistributed, numRecsCurrentlyBeingDistributed_PercentTotal;

        private void SaveIndex_ProgressIncremented()
        {
            currentRecsCurrentlyBeingDistributed++;

            // For example, a total of 200 and a count of 3 give 300 / 200, which is 1 percent in
            // integer division. The count is not reset between saves, so it keeps growing across
            // the asset and block index saves.
            int percentDone = (int)((currentRecsCurrentlyBeingDistributed * 100) / (numRecsCurrentlyBeingDistributed_PercentTotal));

            if (lastpercent != percentDone)
            {
                lastpercent = percentDone;
                if (ProgressChanged != null)
                    ProgressChanged(0, percentDone);
            }
        }

        /// <summary>
        /// Writes the same two price indexes as CommitPriceIndex, but passes the ".journal" suffix
        /// and changes no file attributes or progress handlers.
        /// </summary>
        internal bool FlushPriceIndexToJournal()
        {
            if (TotalPriceRecords() == 0) return true;

            var ngdbFile = Path.Combine(NgdbPath, DbName);

            if (assetIdx == null) return false;
            assetIdx.Save(ngdbFile, ".journal");


            if (assetBlockIdx == null) return false;
            assetBlockIdx.Save(ngdbFile, ".journal");


            return true;
        }

        /// <summary>
        /// Dilution version of CommitPriceIndex: it marks the three dilution files not content
        /// indexed, ignoring errors, then saves the dilution index and its block index with
        /// progress reporting.
        /// </summary>
        internal bool CommitDilutionIndex()
        {
            if (TotalDilutionRecords() == 0) return true;

            var ngdbFile = Path.Combine(NgdbPath, DbName);

            try
            {
                File.SetAttributes(ngdbFile + ".dilutions.index.cobra", File.GetAttributes(ngdbFile + ".dilutions.index.cobra") | FileAttributes.NotContentIndexed);
            }
            catch
            { }
            try
            {
                File.SetAttributes(ngdbFile + ".dilutions.bloxindex.cobra", File.GetAttributes(ngdbFile + ".dilutions.bloxindex.cobra") | FileAttributes.NotContentIndexed);
            }
            catch
            { }
            try
            {
                File.SetAttributes(ngdbFile + ".dilutions.data.cobra", File.GetAttributes(ngdbFile + ".dilutions.data.cobra") | FileAttributes.NotContentIndexed);
            }
            catch
            { }

            // A null dilution index returns false before anything is saved, and a null block index
            // returns false after the dilution index is already saved.
            if (dilutionIdx == null) return false;

            dilutionIdx.ProgressIncremented += new ListDilutionIndex.ProgressIncrementedEventHandler(SaveIndex_ProgressIncremented);
            dilutionIdx.Save(ngdbFile);
            dilutionIdx.ProgressIncremented -= new ListDilutionIndex.ProgressIncrementedEventHandler(SaveIndex_ProgressIncremented);

            if (dilutionBlockIdx == null) return false;

            dilutionBlockIdx.ProgressIncremented += new ListBlockIndex.ProgressIncrementedEventHandler(SaveIndex_ProgressIncremented);
            dilutionBlockIdx.Save(ngdbFile);
            dilutionBlockIdx.ProgressIncremented -= new ListBlockIndex.ProgressIncrementedEventHandler(SaveIndex_ProgressIncremented);

            return true;
        }

        /// <summary>
        /// Saves the dilution index and its block index with the ".journal" suffix, without
        /// touching attributes or progress, and treats a database with no dilution records as
        /// already flushed.
        /// </summary>
        internal bool FlushDilutionIndexToJournal()
        {
            if (TotalDilutionRecords() == 0) return true;

            var ngdbFile = Path.Combine(NgdbPath, DbName);

            if (dilutionIdx == null) return false;

            dilutionIdx.Save(ngdbFile, ".journal");

            if (dilutionBlockIdx == null) return false;

            dilutionBlockIdx.Save(ngdbFile, ".journal");
            return true;
        }
    }
}
