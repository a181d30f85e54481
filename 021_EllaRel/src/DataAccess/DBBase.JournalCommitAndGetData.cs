/*
 * Moves buffered price, ICH and dilution records from in-memory journal lists into the
 * fixed-layout data files and also serves price-bar queries. The Write*JournalToDisk methods sort
 * a journal list and serialize it, plus the shared transaction control file, into ".journal"
 * files. The Commit*Data methods reload those files when memory is empty, append any new blocks,
 * write each record at its computed byte position in the open data stream, flush, then delete the
 * journal files. TotalRecords seeds the shared progress counters that every commit advances. The
 * GetData family wraps GetCobraPriceData and can regroup daily bars into weekly or monthly ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// Saves the ICH index and ICH block index to their main files beside the database, first
        /// marking the three ICH files as not content indexed. It returns true with nothing saved
        /// when the ICH journal is empty. It returns false when ICHIdx is null, or when ICHBlockIdx
        /// is null after ICHIdx has already been saved.
        /// </summary>
        internal bool CommitICHIndex()
        {
            if (TotalICHRecords() == 0L)
            {
                return true;
            }
            string basePath = Path.Combine(NgdbPath, DbName);
            // Each attribute change sits in its own empty catch, so a missing or locked file is
            // ignored and neither stops the other two nor stops the index save.
            try
            {
                File.SetAttributes(basePath + ".ich.index.cobra", File.GetAttributes(basePath + ".ich.index.cobra") | FileAttributes.NotContentIndexed);
            }
            catch
            {
            }
            try
            {
                File.SetAttributes(basePath + ".ich.bloxindex.cobra", File.GetAttributes(basePath + ".ich.bloxindex.cobra") | FileAttributes.NotContentIndexed);
            }
            catch
            {
            }
            try
            {
                File.SetAttributes(basePath + ".ich.data.cobra", File.GetAttributes(basePath + ".ich.data.cobra") | FileAttributes.NotContentIndexed);
            }
            catch
            {
            }
            if (ICHIdx == null)
            {
                return false;
            }
            // The progress handler is attached only while Save runs, so repeated commits do not
            // stack handlers on the same index object.
            ICHIdx.ProgressIncremented += SaveIndex_ProgressIncremented;
            ICHIdx.Save(basePath);
            ICHIdx.ProgressIncremented -= SaveIndex_ProgressIncremented;
            if (ICHBlockIdx == null)
            {
                return false;
            }
            ICHBlockIdx.ProgressIncremented += SaveIndex_ProgressIncremented;
            ICHBlockIdx.Save(basePath);
            ICHBlockIdx.ProgressIncremented -= SaveIndex_ProgressIncremented;
            return true;
        }

        /// <summary>
        /// Same null checks and early return as CommitICHIndex, but both indexes are saved with the
        /// ".journal" suffix, no attributes change and no progress events are wired.
        /// </summary>
        internal bool FlushICHIndexToJournal()
        {
            if (TotalICHRecords() == 0L)
            {
                return true;
            }
            string basePath = Path.Combine(NgdbPath, DbName);
            if (ICHIdx == null)
            {
                return false;
            }
            ICHIdx.Save(basePath, ".journal");
            if (ICHBlockIdx == null)
            {
                return false;
            }
            ICHBlockIdx.Save(basePath, ".journal");
            return true;
        }

        /// <summary>
        /// Returns 0 when there are no dilution records, -1 when an IOException occurs during
        /// either write, and otherwise the number of records written.
        /// </summary>
        internal int WriteDilutionJournalToDisk()
        {
            int written = 0;
            if (TotalDilutionRecords() == 0L)
            {
                return written;
            }
            if (journalDilutionList != null && journalDilutionList.Count > 0)
            {
                // Orders records by block, then offset, then last update time, so records for the
                // same slot stay in update order and the one updated last is written last during
                // commit and ends up on disk.
                journalDilutionList.Sort((first, second) =>
                {
                    int order = first.BlockNr.CompareTo(second.BlockNr);
                    if (order == 0)
                    {
                        order = first.Offset.CompareTo(second.Offset);
                        if (order == 0)
                        {
                            return first.Lastupdated.CompareTo(second.Lastupdated);
                        }
                    }
                    return order;
                });
                try
                {
                    // FileMode.Create truncates any older journal, so the file always holds
                    // exactly the current list.
                    using (Stream stream = File.Open(NgdbPath + DbName + ".dilutions.data.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(stream, journalDilutionList);
                    }
                    written = journalDilutionList.Count;
                }
                catch (IOException)
                {
                    written = -1;
                }
            }
            else
            {
                written = -1;
            }
            // The transaction control file is written only after the data journal succeeded; if
            // this second write fails the result becomes -1 even though the data journal already
            // exists.
            if (written > 0 && journalControlFile != null)
            {
                try
                {
                    // Price, ICH and dilution writes all target this same transaction path, and
                    // each rewrites the whole control object.
                    using (Stream stream = File.Open(NgdbPath + DbName + ".transaction.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(stream, journalControlFile);
                    }
                    written = journalDilutionList.Count;
                }
                catch (IOException)
                {
                    written = -1;
                }
            }
            return written;
        }

        /// <summary>
        /// ICH counterpart of WriteDilutionJournalToDisk, with the same 0, -1 and record-count
        /// results and the same sort order.
        /// </summary>
        internal int WriteICHJournalToDisk()
        {
            int written = 0;
            if (TotalICHRecords() == 0L)
            {
                return written;
            }
            if (journalICHList != null && journalICHList.Count > 0)
            {
                journalICHList.Sort((first, second) =>
                {
                    int order = first.BlockNr.CompareTo(second.BlockNr);
                    if (order == 0)
                    {
                        order = first.Offset.CompareTo(second.Offset);
                        if (order == 0)
                        {
                            return first.Lastupdated.CompareTo(second.Lastupdated);
                        }
                    }
                    return order;
                });
                try
                {
                    // FileMode.Create replaces any earlier ICH journal with the full current list.
                    using (Stream stream = File.Open(NgdbPath + DbName + ".ich.data.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(stream, journalICHList);
                    }
                    written = journalICHList.Count;
                }
                catch (IOException)
                {
                    written = -1;
                }
            }
            else
            {
                written = -1;
            }
            // The control file is written only when the ICH journal was saved; an IOException here
            // turns the result into -1.
            if (written > 0 && journalControlFile != null)
            {
                try
                {
                    using (Stream stream = File.Open(NgdbPath + DbName + ".transaction.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(stream, journalControlFile);
                    }
                    written = journalICHList.Count;
                }
                catch (IOException)
                {
                    written = -1;
                }
            }
            return written;
        }

        /// <summary>
        /// Each Total*Records counter reports 0 for a list that has not been created instead of
        /// failing.
        /// </summary>
        internal long TotalPriceRecords()
        {
            if (journalPriceList != null)
            {
                return journalPriceList.Count;
            }
            return 0L;
        }

        internal long TotalICHRecords()
        {
            if (journalICHList != null)
            {
                return journalICHList.Count;
            }
            return 0L;
        }

        internal long TotalDilutionRecords()
        {
            if (journalDilutionList != null)
            {
                return journalDilutionList.Count;
            }
            return 0L;
        }

        /// <summary>
        /// Counts journal records and index entries for a progress run and resets the shared
        /// counters that the Commit*Data methods advance.
        /// </summary>
        internal long TotalRecords()
        {
            long total = 0L;
            if (journalPriceList != null)
            {
                total += journalPriceList.Count;
            }
            if (journalDilutionList != null)
            {
                total += journalDilutionList.Count;
            }
            if (journalICHList != null)
            {
                total += journalICHList.Count;
            }
            // numRecsCurrentlyBeingDistributed keeps the journal-only total, taken before index
            // counts are added.
            numRecsCurrentlyBeingDistributed = total;
            if (assetIdx != null)
            {
                total += assetIdx.Count;
            }
            if (assetBlockIdx != null)
            {
                total += assetBlockIdx.Count;
            }
            if (ICHIdx != null)
            {
                total += ICHIdx.Count;
            }
            if (ICHBlockIdx != null)
            {
                total += ICHBlockIdx.Count;
            }
            if (dilutionIdx != null)
            {
                total += dilutionIdx.Count;
            }
            if (dilutionBlockIdx != null)
            {
                total += dilutionBlockIdx.Count;
            }
            // The percent denominator also includes index entries, e.g. 50 price, 30 ICH and 20
            // dilution records plus 100 index entries give 200, so committing all 100 journal
            // records brings progress to 50 percent.
            numRecsCurrentlyBeingDistributed_PercentTotal = total;
            // Commits increment this counter, so one progress scale runs across every commit that
            // follows.
            currentRecsCurrentlyBeingDistributed = 0L;
            return total;
        }

        /// <summary>
        /// Same journal sum as the start of TotalRecords, without touching any progress counters.
        /// </summary>
        internal long TotalPriceICHDilutionRecords()
        {
            long total = 0L;
            if (journalPriceList != null)
            {
                total += journalPriceList.Count;
            }
            if (journalDilutionList != null)
            {
                total += journalDilutionList.Count;
            }
            if (journalICHList != null)
            {
                total += journalICHList.Count;
            }
            return total;
        }

        /// <summary>
        /// Reads Count on all three lists directly, so each list must already exist.
        /// </summary>
        internal string TotalRecordsString()
        {
            return "Price records " + journalPriceList.Count.ToString() + " Dilution records: " + journalDilutionList.Count.ToString() + " ICH records: " + journalICHList.Count.ToString();
        }

        /// <summary>
        /// Price counterpart of the other journal writers, sorting by block number, then record
        /// date, then last update time.
        /// </summary>
        internal int WritePriceJournalToDisk()
        {
            int written = 0;
            if (TotalPriceRecords() == 0L)
            {
                return written;
            }
            if (journalPriceList != null && journalPriceList.Count > 0)
            {
                journalPriceList.Sort((first, second) =>
                {
                    int order = first.Blocknumber.CompareTo(second.Blocknumber);
                    if (order == 0)
                    {
                        order = first.BaseRec.Jd.CompareTo(second.BaseRec.Jd);
                        if (order == 0)
                        {
                            order = first.Lastupdated.CompareTo(second.Lastupdated);
                        }
                    }
                    return order;
                });
                try
                {
                    using (Stream stream = File.Open(NgdbPath + DbName + ".price.data.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(stream, journalPriceList);
                        // The explicit Flush pushes the serialized bytes to the file before the
                        // using block disposes the stream.
                        stream.Flush();
                    }
                    written = journalPriceList.Count;
                }
                catch (IOException)
                {
                    written = -1;
                }
            }
            else
            {
                written = -1;
            }
            // The control file is written only after the price journal succeeded; an IOException
            // here makes the result -1.
            if (written > 0 && journalControlFile != null)
            {
                try
                {
                    using (Stream stream = File.Open(NgdbPath + DbName + ".transaction.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(stream, journalControlFile);
                    }
                    written = journalPriceList.Count;
                }
                catch (IOException)
                {
                    written = -1;
                }
            }
            return written;
        }

        /// <summary>
        /// Writes ICH journal records into the open ICH data stream. Returns empty when no records
        /// exist in memory or on disk, failed when the journal files cannot be deleted, otherwise
        /// ok.
        /// </summary>
        internal CommitResult CommitICHData(ref FileStream cobraICHFs)
        {
            CommitResult result = CommitResult.ok;
            if (journalICHList == null)
            {
                journalICHList = new List<RecICHByAssetID>();
            }
            string journalPath = NgdbPath + DbName + ".ich.data.cobra.journal";
            string transactionPath = NgdbPath + DbName + ".transaction.cobra.journal";
            // An empty in-memory list together with an existing journal file means journaled
            // records were never committed, so they are reloaded and replayed.
            if (journalICHList.Count == 0 && File.Exists(journalPath))
            {
                using (Stream stream = File.Open(journalPath, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The binder limits the types the formatter will build from the file to those
                    // JournalSerializationBinder allows.
                    formatter.Binder = new JournalSerializationBinder();
                    journalICHList = (List<RecICHByAssetID>)formatter.Deserialize(stream);
                }
            }
            if (journalICHList.Count == 0)
            {
                return CommitResult.empty;
            }
            // The control file is reloaded only when none is held in memory; the code after this
            // reads journalControlFile.ICHBlocks without a null check.
            if (journalControlFile == null && File.Exists(transactionPath))
            {
                using (Stream stream = File.Open(transactionPath, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new JournalSerializationBinder();
                    journalControlFile = (JournalDBControlFile)formatter.Deserialize(stream);
                }
            }
            long currentId = -1L;
            RecICHIndex ichIndex = null;
            if (journalControlFile.ICHBlocks.Count > 0)
            {
                foreach (JournalBlockToAdd blockToAdd in journalControlFile.ICHBlocks)
                {
                    // Index lookup happens once per run of equal IDs; consecutive block entries
                    // for the same ID reuse the found object and share the reset
                    // lastBlockIndexPointer.
                    if (currentId != blockToAdd.ID)
                    {
                        currentId = blockToAdd.ID;
                        ichIndex = ICHIdx.FindICHObject(new RecICHIndex((int)currentId));
                        lastAssetid = currentId;
                        lastBlockIndexPointer = 0;
                    }
                    if (ichIndex != null)
                    {
                        // The new block is seeded with a default record carrying only the block's
                        // start date.
                        RecICH firstRecord = default(RecICH);
                        firstRecord.StartDate = blockToAdd.StartDate;
                        workingblock = addBlockToEndOfICHBlockList(firstRecord, ichIndex);
                    }
                    else if (LogLine != null)
                    {
                        LogLine.Invoke("No asset found CommitICHData (adding new price blocks) : " + currentId.ToString());
                    }
                }
            }
            string dataPath = NgdbPath + DbName + ".ich.data.cobra";
            try
            {
                File.SetAttributes(dataPath, File.GetAttributes(dataPath) | FileAttributes.NotContentIndexed);
            }
            catch
            {
            }
            // lastPosition is -1 so the first record always seeks.
            long lastPosition = -1L;
            foreach (RecICHByAssetID entry in journalICHList)
            {
                currentRecsCurrentlyBeingDistributed++;
                // Uses the denominator set by TotalRecords, e.g. 30 of 200 gives 15; the event
                // fires only when the integer percent changes.
                int percent = (int)(currentRecsCurrentlyBeingDistributed * 100L / numRecsCurrentlyBeingDistributed_PercentTotal);
                if (lastpercent != percent)
                {
                    lastpercent = percent;
                    if (ProgressChanged != null)
                    {
                        ProgressChanged.Invoke(0, percent);
                    }
                }
                // Byte offset is block number times block size plus the offset inside the block,
                // e.g. block 2, offset 96 and a block size of 1000 give byte 2096.
                long position = (long)entry.BlockNr * (long)globs.ICHBlockSize + entry.Offset;
                // The buffer is exactly one record long, so ICHRecSize must be at least the
                // marshalled size of RecICH for StructureToPtr to fit.
                byte[] buffer = new byte[globs.ICHRecSize];
                // Pinning keeps the array from moving while StructureToPtr writes into its
                // address; the handle is freed after the write.
                GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                Marshal.StructureToPtr<RecICH>(entry.BaseRec, handle.AddrOfPinnedObject(), true);
                // Sorted records that lie back to back need no seek, because the stream already
                // stands where the previous write ended.
                if (position != lastPosition)
                {
                    cobraICHFs.Seek(position, SeekOrigin.Begin);
                }
                cobraICHFs.Write(buffer, 0, globs.ICHRecSize);
                lastPosition = cobraICHFs.Position;
                handle.Free();
            }
            // Data is flushed before the journals are deleted, so if the process stops earlier the
            // journal stays on disk and the next call replays it.
            cobraICHFs.Flush();
            try
            {
                // This also removes the transaction file shared with the price and dilution
                // journals.
                File.Delete(journalPath);
                File.Delete(transactionPath);
            }
            catch (Exception ex)
            {
                if (LogLine != null)
                {
                    LogLine.Invoke(ex.ToString());
                }
                if (LogLine != null)
                {
                    LogLine.Invoke("Error deleting ICH journal files");
                }
                // A failed delete marks the result failed even though the data is already written
                // and flushed.
                result = CommitResult.failed;
            }
            // The in-memory journal state is reset even on failure, so a later call with the
            // journal files still present reloads and rewrites the same records.
            journalControlFile.ICHBlocks = new List<JournalBlockToAdd>();
            journalICHList = new List<RecICHByAssetID>();
            journalIchIdDict.Clear();
            return result;
        }

        /// <summary>
        /// Writes price journal records into the open price data stream, placing each one by its
        /// asset's blocks and its date rather than by a stored offset.
        /// </summary>
        internal CommitResult CommitPriceData(ref FileStream cobraPriceFs)
        {
            CommitResult result = CommitResult.ok;
            if (journalPriceList == null)
            {
                journalPriceList = new List<RecPriceByAssetID>();
            }
            string journalPath = NgdbPath + DbName + ".price.data.cobra.journal";
            string transactionPath = NgdbPath + DbName + ".transaction.cobra.journal";
            // As for ICH, an empty list with a leftover journal file is reloaded so uncommitted
            // prices are replayed.
            if (journalPriceList.Count == 0 && File.Exists(journalPath))
            {
                using (Stream stream = File.Open(journalPath, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new JournalSerializationBinder();
                    journalPriceList = (List<RecPriceByAssetID>)formatter.Deserialize(stream);
                }
            }
            // Nothing to commit; the data stream and any journal files are left as they are.
            if (journalPriceList.Count == 0)
            {
                return CommitResult.empty;
            }
            if (journalControlFile == null && File.Exists(transactionPath))
            {
                using (Stream stream = File.Open(transactionPath, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new JournalSerializationBinder();
                    journalControlFile = (JournalDBControlFile)formatter.Deserialize(stream);
                }
            }
            long currentAssetId = -1L;
            RecAssetIndex asset = null;
            string dataPath = NgdbPath + DbName + ".price.data.cobra";
            try
            {
                File.SetAttributes(dataPath, File.GetAttributes(dataPath) | FileAttributes.NotContentIndexed);
            }
            catch
            {
            }
            foreach (RecPriceByAssetID entry in journalPriceList)
            {
                currentRecsCurrentlyBeingDistributed++;
                int percent = (int)(currentRecsCurrentlyBeingDistributed * 100L / numRecsCurrentlyBeingDistributed_PercentTotal);
                if (lastpercent != percent)
                {
                    lastpercent = percent;
                    if (ProgressChanged != null)
                    {
                        ProgressChanged.Invoke(0, percent);
                    }
                }
                // Asset lookup is repeated only when the asset ID changes; sorted input keeps an
                // asset's records together, so most records reuse the cached asset.
                if (currentAssetId != entry.AssetID)
                {
                    currentAssetId = entry.AssetID;
                    int assetPosition = assetIdx.FindAssetIndex(new RecAssetIndex((int)currentAssetId));
                    asset = null;
                    // A position outside the index means the asset is unknown; its records are
                    // then skipped without logging.
                    if (assetPosition >= 0 && assetPosition < assetIdx.Count)
                    {
                        asset = assetIdx[assetPosition];
                    }
                }
                if (asset != null)
                {
                    CobraDateTimeRecordstatus recordDate = entry.BaseRec.Jd;
                    // Scans the asset's blocks for one whose first and last dates enclose the
                    // record date; a record that fits no block is not written.
                    for (int blockIndex = 0; blockIndex < asset.Blox.Count; blockIndex++)
                    {
                        if (asset.Blox[blockIndex].Fjd <= recordDate && asset.Blox[blockIndex].Ljd >= recordDate)
                        {
                            long blockStart = (long)asset.Blox[blockIndex].BlockNr * (long)globs.PriceBlockSize;
                            CobraDateTimeRecordstatus blockFirstDate = asset.Blox[blockIndex].Fjd;
                            // The record slot is the weekday count from the block's first date, so
                            // weekends take no space, e.g. a block starting Monday puts Wednesday
                            // at index 2.
                            long recordOffset = (long)Weekdays(blockFirstDate.DateTime, entry.BaseRec.Jd.DateTime) * (long)globs.PriceRecSize;
                            long position = blockStart + recordOffset;
                            byte[] buffer = new byte[globs.PriceRecSize];
                            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                            Marshal.StructureToPtr<RecPrice>(entry.BaseRec, handle.AddrOfPinnedObject(), true);
                            // Unlike the ICH and dilution commits, every price record seeks, since
                            // date-derived slots need not follow the previous write.
                            cobraPriceFs.Seek(position, SeekOrigin.Begin);
                            cobraPriceFs.Write(buffer, 0, globs.PriceRecSize);
                            handle.Free();
                            // Only the first matching block receives the record.
                            break;
                        }
                    }
                }
            }
            if (LogLine != null)
            {
                LogLine.Invoke("Flushing Cobra DB");
            }
            // As with the other commits, the flush comes before journal deletion so an interrupted
            // commit leaves the journal for replay.
            cobraPriceFs.Flush();
            try
            {
                File.Delete(journalPath);
                File.Delete(transactionPath);
            }
            catch (Exception ex)
            {
                if (LogLine != null)
                {
                    LogLine.Invoke(ex.ToString());
                }
                if (LogLine != null)
                {
                    LogLine.Invoke("Error deleting price jourmal files");
                }
                result = CommitResult.failed;
            }
            // Only the price block list is cleared; ICH and dilution entries in the shared control
            // object are left alone.
            journalControlFile.PriceBlocks = new List<JournalBlockToAdd>();
            journalPriceList = new List<RecPriceByAssetID>();
            return result;
        }

        /// <summary>
        /// Returns the zero-based weekday index of dtmEnd counted from dtmStart, skipping Saturdays
        /// and Sundays.
        /// </summary>
        internal static int Weekdays(DateTime dtmStart, DateTime dtmEnd)
        {
            // Sunday is renumbered 7 so days run Monday 1 to Sunday 7, which the Math.Min(…, 6)
            // clamps below depend on.
            int startDay = dtmStart.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dtmStart.DayOfWeek;
            int endDay = dtmEnd.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dtmEnd.DayOfWeek;
            TimeSpan span = dtmEnd - dtmStart;
            if (startDay <= endDay)
            {
                // Same-or-later weekday: full weeks give 5 each, plus the days between, e.g.
                // Monday to Wednesday gives 0 + 3 - 1 = 2, and Monday to the next Monday gives 5 +
                // 1 - 1 = 5.
                return span.Days / 7 * 5 + Math.Max(Math.Min(endDay + 1, 6) - startDay, 0) - 1;
            }
            // End weekday falls earlier than start, so the week wraps, e.g. Friday to the
            // following Monday gives 0 + min(1 + 6 - 5, 5) - 1 = 1.
            return span.Days / 7 * 5 + Math.Min(endDay + 6 - Math.Min(startDay, 6), 5) - 1;
        }

        /// <summary>
        /// Dilution counterpart of CommitICHData, with the same reload, block appending, sequential
        /// write, flush and delete order and the same empty, failed and ok results.
        /// </summary>
        internal CommitResult CommitDilutionsData(ref FileStream cobraDilFs)
        {
            CommitResult result = CommitResult.ok;
            if (journalDilutionList == null)
            {
                journalDilutionList = new List<RecDilutionByAssetID>();
            }
            string journalPath = NgdbPath + DbName + ".dilutions.data.cobra.journal";
            string transactionPath = NgdbPath + DbName + ".transaction.cobra.journal";
            if (journalDilutionList.Count == 0 && File.Exists(journalPath))
            {
                using (Stream stream = File.Open(journalPath, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new JournalSerializationBinder();
                    journalDilutionList = (List<RecDilutionByAssetID>)formatter.Deserialize(stream);
                }
            }
            if (journalDilutionList.Count == 0)
            {
                return CommitResult.empty;
            }
            if (journalControlFile == null && File.Exists(transactionPath))
            {
                using (Stream stream = File.Open(transactionPath, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new JournalSerializationBinder();
                    journalControlFile = (JournalDBControlFile)formatter.Deserialize(stream);
                }
            }
            long currentId = -1L;
            RecDilutionIndex dilutionIndex = null;
            // Control file entries for dilution blocks add one empty block to the end of that ID's
            // block list for each entry.
            if (journalControlFile.DilutionBlocks.Count > 0)
            {
                foreach (JournalBlockToAdd blockToAdd in journalControlFile.DilutionBlocks)
                {
                    if (currentId != blockToAdd.ID)
                    {
                        currentId = blockToAdd.ID;
                        // An index position outside the list leaves dilutionIndex null, and the
                        // block is only logged.
                        int indexPosition = dilutionIdx.FindDilutionIndex(new RecDilutionIndex((int)currentId));
                        dilutionIndex = null;
                        if (indexPosition >= 0 && indexPosition < dilutionIdx.Count)
                        {
                            dilutionIndex = dilutionIdx[indexPosition];
                        }
                        lastAssetid = currentId;
                        lastBlockIndexPointer = 0;
                    }
                    if (dilutionIndex != null)
                    {
                        workingblock = addEmptyBlockToEndOfDilutionBlockList(dilutionIndex);
                    }
                    else if (LogLine != null)
                    {
                        LogLine.Invoke("No asset found CommitDilutionData (adding new price blocks) : " + currentId.ToString());
                    }
                }
            }
            string dataPath = NgdbPath + DbName + ".dilutions.data.cobra";
            try
            {
                File.SetAttributes(dataPath, File.GetAttributes(dataPath) | FileAttributes.NotContentIndexed);
            }
            catch
            {
            }
            long lastPosition = -1L;
            foreach (RecDilutionByAssetID entry in journalDilutionList)
            {
                currentRecsCurrentlyBeingDistributed++;
                int percent = (int)(currentRecsCurrentlyBeingDistributed * 100L / numRecsCurrentlyBeingDistributed_PercentTotal);
                if (lastpercent != percent)
                {
                    lastpercent = percent;
                    if (ProgressChanged != null)
                    {
                        ProgressChanged.Invoke(0, percent);
                    }
                }
                // Same offset arithmetic as ICH, using the dilution block and record sizes.
                long position = (long)entry.BlockNr * (long)globs.DilutionBlockSize + entry.Offset;
                byte[] buffer = new byte[globs.DilutionRecSize];
                GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                Marshal.StructureToPtr<RecDilution>(entry.BaseRec, handle.AddrOfPinnedObject(), true);
                // Sorted records that lie back to back skip the seek, as in the ICH commit.
                if (position != lastPosition)
                {
                    cobraDilFs.Seek(position, SeekOrigin.Begin);
                }
                cobraDilFs.Write(buffer, 0, globs.DilutionRecSize);
                lastPosition = cobraDilFs.Position;
                handle.Free();
            }
            cobraDilFs.Flush();
            try
            {
                File.Delete(journalPath);
                File.Delete(transactionPath);
            }
            catch (Exception ex)
            {
                if (LogLine != null)
                {
                    LogLine.Invoke(ex.ToString());
                }
                if (LogLine != null)
                {
                    LogLine.Invoke("Error deleting dilution journal files");
                }
                result = CommitResult.failed;
            }
            // Resets dilution state even when deleting the journals failed.
            journalControlFile.DilutionBlocks = new List<JournalBlockToAdd>();
            journalDilutionList = new List<RecDilutionByAssetID>();
            journalDilIdDict.Clear();
            return result;
        }

        /// <summary>
        /// Full-range overload: MinValue and MaxValue bounds ask for every stored bar of the asset.
        /// </summary>
        internal OperationResult GetData(int assetID, out List<RecOHLC> result, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            return GetData(assetID, out result, DateTime.MinValue, DateTime.MaxValue, paddingSetting, stockPriceVolumeAdjustmentSetting, limit);
        }

        internal OperationResult GetData(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            // The default limit of -1 is passed on as a long to GetCobraPriceData.
            return GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), (long)limit, paddingSetting, stockPriceVolumeAdjustmentSetting, out result);
        }

        /// <summary>
        /// Task-based form with the same arguments; it unpacks and returns the result and bar list
        /// from GetCobraPriceData unchanged.
        /// </summary>
        internal async Task<ValueTuple<OperationResult, List<RecOHLC>>> GetData(int assetID, DateTime fromdate, DateTime todate, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            ValueTuple<OperationResult, List<RecOHLC>> data = await GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), (long)limit, paddingSetting, stockPriceVolumeAdjustmentSetting);
            OperationResult operationResult = data.Item1;
            List<RecOHLC> bars = data.Item2;
            return new ValueTuple<OperationResult, List<RecOHLC>>(operationResult, bars);
        }

        internal OperationResult GetDataW(int assetID, out List<RecOHLC> result, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            return GetDataW(assetID, out result, DateTime.MinValue, DateTime.MaxValue, paddingSetting, stockPriceVolumeAdjustmentSetting, limit);
        }

        /// <summary>
        /// Reads daily bars for the range and, on success, returns them regrouped by
        /// processTableWeekly; the limit applies to the daily read.
        /// </summary>
        internal OperationResult GetDataW(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            List<RecOHLC> daily;
            OperationResult operationResult = GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), (long)limit, paddingSetting, stockPriceVolumeAdjustmentSetting, out daily);
            if (operationResult.IsSuccess())
            {
                result = processTableWeekly(daily);
                return operationResult;
            }
            // On failure the caller receives an empty list rather than null, together with the
            // failing result.
            result = new List<RecOHLC>();
            return operationResult;
        }

        internal OperationResult GetDataM(int assetID, out List<RecOHLC> result, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            return GetDataM(assetID, out result, DateTime.MinValue, DateTime.MaxValue, paddingSetting, stockPriceVolumeAdjustmentSetting, limit);
        }

        /// <summary>
        /// Monthly counterpart of GetDataW, regrouping the daily bars with processTableMonthly.
        /// </summary>
        internal OperationResult GetDataM(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            List<RecOHLC> daily;
            OperationResult operationResult = GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), (long)limit, paddingSetting, stockPriceVolumeAdjustmentSetting, out daily);
            if (operationResult.IsSuccess())
            {
                result = processTableMonthly(daily);
                return operationResult;
            }
            result = new List<RecOHLC>();
            return operationResult;
        }

        /// <summary>
        /// The obsolete overloads call a GetCobraPriceData form that takes no padding or adjustment
        /// arguments.
        /// </summary>
        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead", false)]
        internal OperationResult GetData(int assetID, out List<RecOHLC> result, int limit = -1)
        {
            return GetData(assetID, out result, DateTime.MinValue, DateTime.MaxValue, limit);
        }

        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead", false)]
        internal OperationResult GetData(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, int limit = -1)
        {
            return GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), (long)limit, out result);
        }

        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead", false)]
        internal OperationResult GetDataW(int assetID, out List<RecOHLC> result, int limit = -1)
        {
            return GetDataW(assetID, out result, DateTime.MinValue, DateTime.MaxValue, limit);
        }

        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead", false)]
        internal OperationResult GetDataW(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, int limit = -1)
        {
            List<RecOHLC> daily;
            OperationResult operationResult = GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), (long)limit, out daily);
            if (operationResult.IsSuccess())
            {
                result = processTableWeekly(daily);
                return operationResult;
            }
            result = new List<RecOHLC>();
            return operationResult;
        }

        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead", false)]
        internal OperationResult GetDataM(int assetID, out List<RecOHLC> result, int limit = -1)
        {
            return GetDataM(assetID, out result, DateTime.MinValue, DateTime.MaxValue, limit);
        }

        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead", false)]
        internal OperationResult GetDataM(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, int limit = -1)
        {
            List<RecOHLC> daily;
            OperationResult operationResult = GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), (long)limit, out daily);
            if (operationResult.IsSuccess())
            {
                result = processTableMonthly(daily);
                return operationResult;
            }
            result = new List<RecOHLC>();
            return operationResult;
        }

        /// <summary>
        /// Passes -1 as the second argument of the two-argument processTableMonthly overload.
        /// </summary>
        private List<RecOHLC> processTableMonthly(List<RecOHLC> interimDaily)
        {
            return processTableMonthly(interimDaily, -1);
        }

        /// <summary>
        /// Restricts which types BinaryFormatter may build when journal files are read back; any
        /// other type stops deserialization with a SerializationException.
        /// </summary>
        private sealed class JournalSerializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false an unresolvable name yields null, which is reported the
                // same way as a type that is not allowed.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Unexpected type in journal file: " + typeName);
                }
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // Arrays are judged by their element type, so RecICHByAssetID[] passes exactly
                // when RecICHByAssetID does.
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                // Closed generics need every type argument allowed and then the open definition
                // too, e.g. List<RecPriceByAssetID> checks RecPriceByAssetID and then List<>.
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                        {
                            return false;
                        }
                    }
                    type = type.GetGenericTypeDefinition();
                }
                // Any type from this assembly or the one defining CobraDateTimeRecordstatus is
                // accepted.
                if (type.Assembly == typeof(DBBase).Assembly || type.Assembly == typeof(CobraDateTimeRecordstatus).Assembly)
                {
                    return true;
                }
                // Outside those two assemblies only types from the core library can pass.
                if (type.Assembly != typeof(object).Assembly)
                {
                    return false;
                }
                // Core library types are limited to primitives, enums, string, DateTime, decimal,
                // TimeSpan, Guid and types in System.Collections.Generic such as the list and its
                // comparers.
                return type.IsPrimitive
                    || type.IsEnum
                    || type == typeof(string)
                    || type == typeof(DateTime)
                    || type == typeof(decimal)
                    || type == typeof(TimeSpan)
                    || type == typeof(Guid)
                    || type.Namespace == "System.Collections.Generic";
            }
        }
    }
}
