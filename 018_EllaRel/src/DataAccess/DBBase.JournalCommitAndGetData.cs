/*
 * Moves journaled ICH, dilution and price records into the fixed-size record files of the Cobra
 * store, and reads price series back out. During normal work the records collect in the in-memory
 * journal lists. The Write*JournalToDisk methods sort those lists and serialize them, together
 * with the shared journal control object, to ".journal" files so the work can be recovered after a
 * crash. Each Commit*Data method uses the in-memory list when it has records and otherwise reloads
 * the journal files through a type-restricting binder. It then writes every record at its computed
 * byte offset, deletes the journal files and resets the in-memory state. TotalRecords must run
 * before any commit, because it sets the counters the commit loops use to report progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        #region Save full indexes methods
        /// <summary>
        /// Saves both full ICH indexes (the per-asset index and the block index) under the database
        /// path. Returns true without writing anything when the ICH journal is empty. Returns false
        /// when either index object is null. If ICHBlockIdx is the null one, ICHIdx has already
        /// been saved by the time false is returned.
        /// </summary>
        internal bool CommitICHIndex()
        {
            if (this.TotalICHRecords() == 0) return true; //return if there are no ICH records at all

            // The base path has no extension; each index's Save and the attribute calls below add
            // their own suffixes to it.
            string dbPath = Path.Combine(this.NgdbPath, this.DbName); ;

            //modify attributes, so NTFS IndexService won't screw around all the time with our data (takes it't time).        
            try { File.SetAttributes(dbPath + ".ich.index.cobra", File.GetAttributes(dbPath + ".ich.index.cobra") | FileAttributes.NotContentIndexed); }
            catch { /*nothing can be done here*/ }
            // Each attribute change has its own try block, so a missing or locked file does not
            // stop the other two from being marked.
            try { File.SetAttributes(dbPath + ".ich.bloxindex.cobra", File.GetAttributes(dbPath + ".ich.bloxindex.cobra") | FileAttributes.NotContentIndexed); }
            catch { /*nothing can be done here*/ }
            try { File.SetAttributes(dbPath + ".ich.data.cobra", File.GetAttributes(dbPath + ".ich.data.cobra") | FileAttributes.NotContentIndexed); }
            catch { /*nothing can be done here*/ }

            // This check comes after the attribute changes, so the files are marked even when the
            // method then returns false.
            if (this.ICHIdx == null) return false;
            // The handler is attached only for the duration of Save, so progress events raised
            // during the save reach SaveIndex_ProgressIncremented.
            this.ICHIdx.ProgressIncremented += new ListICHIndex.ProgressIncrementedEventHandler(this.SaveIndex_ProgressIncremented);
            this.ICHIdx.Save(dbPath);
            // Removing works with a newly built delegate because delegates compare equal when
            // their target and method match, so no handler is left attached after the save.
            this.ICHIdx.ProgressIncremented -= new ListICHIndex.ProgressIncrementedEventHandler(this.SaveIndex_ProgressIncremented);

            // ICHIdx has already been written at this point, so a false result here means the
            // block index alone was not saved.
            if (this.ICHBlockIdx == null) return false;
            this.ICHBlockIdx.ProgressIncremented += new ListBlockIndex.ProgressIncrementedEventHandler(this.SaveIndex_ProgressIncremented);
            this.ICHBlockIdx.Save(dbPath);
            this.ICHBlockIdx.ProgressIncremented -= new ListBlockIndex.ProgressIncrementedEventHandler(this.SaveIndex_ProgressIncremented);
            return true;
        }

        /// <summary>
        /// Writes both ICH indexes with ".journal" passed as the second Save argument, without
        /// progress reporting or attribute changes. The return rules are the same as in
        /// CommitICHIndex: true when there are no ICH journal records, false when an index is null.
        /// </summary>
        internal bool FlushICHIndexToJournal()
        {
            if (this.TotalICHRecords() == 0) return true; //return if there are no ICH records at all

            string dbPath = Path.Combine(this.NgdbPath, this.DbName); ;

            if (this.ICHIdx == null) return false;
            this.ICHIdx.Save(dbPath, ".journal");

            if (this.ICHBlockIdx == null) return false;
            this.ICHBlockIdx.Save(dbPath, ".journal");
            return true;
        }
        #endregion

        #region write journal methods (for CRASH RECOVERY) 
         
        // dilution list      
        internal int WriteDilutionJournalToDisk()
        {
            // Sorts the dilution journal and serializes it to the dilution journal file, then
            // serializes journalControlFile to the shared transaction journal. Returns 0 when
            // there are no dilution records, the record count on success, and -1 when an
            // IOException occurs on either write. Exceptions other than IOException propagate to
            // the caller.
            int result = 0;
            if (this.TotalDilutionRecords() == 0) return result; //return if there are no dilution records at all
            else if (this.journalDilutionList != null && this.journalDilutionList.Count > 0)
            {
                // The order is BlockNr, then Offset, then Lastupdated. Records that land on the
                // same slot end up oldest first, so when the commit writes them in list order the
                // newest value is written last and remains. Sorting by block and offset also lets
                // the commit loop skip seeks between adjacent slots.
                this.journalDilutionList.Sort((a, b) =>
                {
                    int t = a.BlockNr.CompareTo(b.BlockNr);
                    if (t == 0)
                    {
                        t = a.Offset.CompareTo(b.Offset);
                        if (t == 0)
                            return a.Lastupdated.CompareTo(b.Lastupdated);
                    }
                    return t;
                });

                try
                {
                    // FileMode.Create truncates any journal left by an earlier run, so the file
                    // only ever holds the current list.
                    using (Stream fs = File.Open(this.NgdbPath + this.DbName + ".dilutions.data.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(fs, this.journalDilutionList);
                    }
                    // A positive count is what allows the control file to be written in the next
                    // block.
                    result = journalDilutionList.Count;
                }
                catch (IOException)
                {
                    // Returning -1 also skips the control file, so a failed data write never
                    // leaves a fresh transaction journal without matching data.
                    result = -1;
                }
            }
            else result = -1;

            //write control file for journal
            if (result > 0 && this.journalControlFile != null)
            {
                // The dilution, ICH and price writers all overwrite this same transaction file,
                // each time with the full current journalControlFile.
                try
                {
                    using (Stream fs = File.Open(this.NgdbPath + this.DbName + ".transaction.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(fs, this.journalControlFile);
                    }
                    // On success this is the same count that was set before, so a successful
                    // control write does not change the return value.
                    result = journalDilutionList.Count;
                }
                catch (IOException)
                {
                    result = -1;
                }
            }
            return result;

        }

        // ich 
        internal int WriteICHJournalToDisk()
        {
            // Writes the ICH journal in the same way as the dilution writer: sort, serialize the
            // list, then serialize the shared control object. The return values are the same: 0
            // when there are no records, the count on success, and -1 on an IOException.
            int result = 0;
            if (this.TotalICHRecords() == 0) return result; //return if there are no ICH records at all
            else if (this.journalICHList != null && this.journalICHList.Count > 0)
            {
                // The ordering rules match the dilution sort, giving ascending BlockNr and Offset
                // with ties broken oldest first. This lets CommitICHData write consecutive slots
                // without seeking and ensures the newest duplicate is written last.
                this.journalICHList.Sort((a, b) =>
                {
                    int t = a.BlockNr.CompareTo(b.BlockNr);
                    if (t == 0)
                    {
                        t = a.Offset.CompareTo(b.Offset);
                        if (t == 0)
                            return a.Lastupdated.CompareTo(b.Lastupdated);
                    }
                    return t;
                });

                try
                {
                    // The file is created fresh on each call. CommitICHData reads this same path
                    // back when its in-memory list is empty.
                    using (Stream fs = File.Open(this.NgdbPath + this.DbName + ".ich.data.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(fs, this.journalICHList);
                    }
                    result = journalICHList.Count;
                }
                catch (IOException)
                {
                    // On an IOException the transaction journal is left untouched, because the
                    // control write below requires a positive result.
                    result = -1;
                }
            }
            else result = -1;

            //write control file for journal
            if (result > 0 && this.journalControlFile != null)
            {
                try
                {
                    // This is the same shared transaction path used by the price and dilution
                    // writers. Whichever writer runs last leaves its snapshot of
                    // journalControlFile.
                    using (Stream fs = File.Open(this.NgdbPath + this.DbName + ".transaction.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(fs, this.journalControlFile);
                    }
                    result = journalICHList.Count;
                }
                catch (IOException)
                {
                    result = -1;
                }
            }
            return result;
        }

        // price list 
        internal Int64 TotalPriceRecords()
        {
            if (this.journalPriceList != null)
                return this.journalPriceList.Count;
            else return 0;
        }

        internal Int64 TotalICHRecords()
        {
            if (this.journalICHList != null)
                return this.journalICHList.Count;
            else return 0;
        }

        internal Int64 TotalDilutionRecords()
        {
            if (this.journalDilutionList != null)
                return this.journalDilutionList.Count;
            else return 0;
        }

        /// <summary>
        /// Sums the journal records and the entries of all six index objects, skipping any that are
        /// null. It also sets three progress fields as a side effect.
        /// numRecsCurrentlyBeingDistributed holds only the journal records. The percentage
        /// denominator holds the grand total, and the running counter is reset to 0. For example,
        /// 100 journal records plus 300 index entries give a denominator of 400.
        /// </summary>
        internal Int64 TotalRecords()
        {
            Int64 val = 0;

            if( this.journalPriceList != null)
                val += this.journalPriceList.Count;

            if( this.journalDilutionList != null)
                val += this.journalDilutionList.Count;

            if( this.journalICHList != null)
                val += this.journalICHList.Count;

            // This value is captured before the index counts are added, so it counts only records
            // waiting in the three journals.
            this.numRecsCurrentlyBeingDistributed = val;

            if (this.assetIdx != null)
                val += this.assetIdx.Count;

            if (this.assetBlockIdx != null)
                val += this.assetBlockIdx.Count;

            if (this.ICHIdx != null)
                val += this.ICHIdx.Count;

            if (this.ICHBlockIdx != null)
                val += this.ICHBlockIdx.Count;

            if (this.dilutionIdx != null)
                val += this.dilutionIdx.Count;

            if (this.dilutionBlockIdx != null)
                val += this.dilutionBlockIdx.Count;

            // The commit loops divide by this value when computing the progress percentage. If it
            // is left at 0 because TotalRecords was not called, that Int64 division throws.
            this.numRecsCurrentlyBeingDistributed_PercentTotal = val;

            // Each commit loop increments this counter, so resetting it here starts the percentage
            // at 0 for the next round.
            this.currentRecsCurrentlyBeingDistributed = 0;
            return val;
        }

        /// <summary>
        /// Returns the same journal-only sum as the first half of TotalRecords, but changes no
        /// progress fields.
        /// </summary>
        internal Int64 TotalPriceICHDilutionRecords()
        {
            Int64 total = 0;
            if (journalPriceList != null)
                total += journalPriceList.Count;
            if (journalDilutionList != null)
                total += journalDilutionList.Count;
            if (journalICHList != null)
                total += journalICHList.Count;
            return total;
        }

        /// <summary>
        /// Unlike the Total* counters, this reads Count on all three lists directly. It therefore
        /// requires every journal list to be non-null.
        /// </summary>
        internal string TotalRecordsString()
        {
            return "Price records " + this.journalPriceList.Count.ToString() +
                " Dilution records: " + this.journalDilutionList.Count.ToString() +
               " ICH records: " + this.journalICHList.Count.ToString();
        }

        /// <summary>
        /// Writes the price journal with the same return rules as the other journal writers. Here
        /// the sort uses Blocknumber and the record date (BaseRec.Jd), because price slot positions
        /// come from dates rather than stored offsets. The stream is also flushed explicitly before
        /// it is closed.
        /// </summary>
        internal int WritePriceJournalToDisk()
        {
            int result = 0;
            if (this.TotalPriceRecords() == 0) return result; //return if there are no price records at all
            else if (this.journalPriceList != null && this.journalPriceList.Count > 0)
            {
                //sort it
                this.journalPriceList.Sort((a, b) =>
                            {
                                // Ordering by block and then by date puts records in the order
                                // they sit on disk. Ties on the same date are broken by
                                // Lastupdated, so the newest update is written last by
                                // CommitPriceData.
                                int t = a.Blocknumber.CompareTo(b.Blocknumber);
                                if (t == 0)
                                {
                                    t = a.BaseRec.Jd.CompareTo(b.BaseRec.Jd);
                                    if (t == 0)
                                        return a.Lastupdated.CompareTo(b.Lastupdated);
                                }
                                return t;
                            });

                //write it
                try
                {
                    // The price journal file is truncated and rewritten on every call.
                    using (Stream fs = File.Open(this.NgdbPath + this.DbName + ".price.data.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(fs, this.journalPriceList);
                        // Closing the stream at the end of the using block also flushes it, so
                        // this call only moves the flush earlier.
                        fs.Flush();

                    }
                    result = journalPriceList.Count;
                }
                catch (IOException)
                {
                    result = -1;
                }
            }
            else result = -1;

            //write control file for journal
            if (result > 0 && this.journalControlFile != null)
            {
                try
                {
                    // The shared transaction journal is overwritten here as it is by the ICH and
                    // dilution writers.
                    using (Stream fs = File.Open(this.NgdbPath + this.DbName + ".transaction.cobra.journal", FileMode.Create))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(fs, this.journalControlFile);
                    }
                    result = journalPriceList.Count;
                }
                catch (IOException)
                {
                    result = -1;
                }
            }

            return result;
        }

        //restricts what journal files may contain when they are read back
        private sealed class JournalTypeBinder : SerializationBinder
        {
            /// <summary>
            /// Called by BinaryFormatter for each type named in the stream. Type.GetType is called
            /// with throwOnError false, so an unknown name returns null and is rejected here along
            /// with disallowed types. Either case aborts the deserialization with a
            /// SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowedType(type))
                    throw new SerializationException("Unexpected type in journal file: " + typeName);
                return type;
            }

            /// <summary>
            /// Checks a type recursively. An array is judged by its element type. A generic type
            /// must be List&lt;&gt; or Nullable&lt;&gt;, and all of its type arguments must pass
            /// too. For example, List&lt;RecICHByAssetID&gt; passes if RecICHByAssetID is from this
            /// assembly, while any Dictionary&lt;,&gt; is rejected at the generic-definition check.
            /// </summary>
            private static bool IsAllowedType(Type type)
            {
                if (type.IsArray)
                    return IsAllowedType(type.GetElementType());
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    if (definition != typeof(List<>) && definition != typeof(Nullable<>))
                        return false;
                    return type.GetGenericArguments().All(IsAllowedType);
                }
                string asmName = type.Assembly.GetName().Name;
                // Types from this assembly are accepted, as are types from assemblies whose name
                // starts with "alvolix.", primitives, enums and a few basic value types.
                return type.Assembly == typeof(DBBase).Assembly
                    || asmName.StartsWith("alvolix.", StringComparison.OrdinalIgnoreCase)
                    || type.IsPrimitive || type.IsEnum
                    || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal) || type == typeof(TimeSpan);
            }
        }

        #endregion

        #region COMMIT data

        /// <summary>
        /// Commits the ICH journal to the open ICH data file in three phases. First it reloads the
        /// journal and control files when the in-memory list is empty. Next it appends the new
        /// blocks listed in the control object's ICHBlocks. Finally it writes each record at
        /// BlockNr * ICHBlockSize + Offset, deletes both journal files and clears the in-memory
        /// journal. It returns empty when there is nothing to commit, failed when deleting the
        /// journal files fails, and ok otherwise.
        /// </summary>
        internal CommitResult CommitICHData(ref FileStream cobraICHFs)
        {
            CommitResult result = CommitResult.ok;
            // A null list is replaced with an empty one, so the Count checks below need no null
            // test.
            if (this.journalICHList == null) this.journalICHList = new List<RecICHByAssetID>();

            string journalsPath = this.NgdbPath + this.DbName + ".ich.data.cobra.journal";
            string cobraJournalsPath = this.NgdbPath + this.DbName + ".transaction.cobra.journal";

            //************** LOAD FROM JOURNAL FILES IF NECESSARY ****************//
            if (this.journalICHList.Count == 0 && File.Exists(journalsPath))
            {
                // The file is read back only when memory holds nothing. After a crash this is how
                // the records written by WriteICHJournalToDisk are recovered. The binder restricts
                // which types the file may produce.
                using (Stream fs = File.Open(journalsPath, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new JournalTypeBinder();
                    this.journalICHList = (List<RecICHByAssetID>)bf.Deserialize(fs);
                }
            }
            // Returning here leaves the ICH data file, the journal files and journalControlFile
            // untouched.
            if (this.journalICHList.Count == 0) return CommitResult.empty;
            // The control object is reloaded only when none is in memory. After this point it is
            // dereferenced without a null check, so a missing in-memory object needs the
            // transaction journal file to exist.
            if (this.journalControlFile == null && File.Exists(cobraJournalsPath))
            {
                using (Stream fs = File.Open(cobraJournalsPath, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new JournalTypeBinder();
                    this.journalControlFile = (JournalDBControlFile)bf.Deserialize(fs);
                }
            }

            //*********************************************************************//

            //****** CREATE NEW DATA BLOCKS AS PER JOURNALCONTROL ********//
            Int64 CurrentAssetIdx = -1;
            RecICHIndex ICH = null;

            // Each ICHBlocks entry appends one new block to its asset's block list. Entries are
            // processed in list order, so blocks for an asset are added in the order the control
            // object holds them.
            if (this.journalControlFile.ICHBlocks.Count > 0)
            {
                foreach (JournalBlockToAdd _blocktoadd in this.journalControlFile.ICHBlocks)
                {
                    // The index lookup and the reset of lastAssetid and lastBlockIndexPointer
                    // happen only when the ID changes. A run of entries with the same ID therefore
                    // shares one lookup. With IDs 5, 5, 7, for example, the lookup runs twice.
                    if (CurrentAssetIdx != _blocktoadd.ID)
                    {
                        CurrentAssetIdx = _blocktoadd.ID;

                        ICH = this.ICHIdx.FindICHObject(new RecICHIndex((int)CurrentAssetIdx));

                        this.lastAssetid = CurrentAssetIdx;
                        this.lastBlockIndexPointer = 0;
                    }

                    // When no index entry matches, every entry in that run of the same ID is
                    // logged and skipped.
                    if (ICH != null)
                    {
                        //write the block 
                        //**************************************                    
                        RecICH rec = new RecICH();

                        rec.StartDate = _blocktoadd.StartDate;

                        // The new block carries the entry's StartDate. The block returned by the
                        // helper becomes workingblock.
                        this.workingblock = this.addBlockToEndOfICHBlockList(rec, ICH);

                    }
                    else
                    {
                        if (this.LogLine != null) this.LogLine("No asset found CommitICHData (adding new price blocks) : " + CurrentAssetIdx.ToString());
                    }

                }
            }

            //*********************************************************//
            CurrentAssetIdx = -1;
            ICH = null;


            //******* NOW COMMIT TO COBRA ********//
            string fp = this.NgdbPath + this.DbName + ".ich.data.cobra";
            // The mark is best effort; a failure is ignored and the commit continues.
            try { File.SetAttributes(fp, File.GetAttributes(fp) | FileAttributes.NotContentIndexed); }
            catch { }

            Int64 lastPos = -1;
            Int64 fileOffset = cobraICHFs.Length;
            foreach (RecICHByAssetID _ICHrec in this.journalICHList)
            {
                //just a small progress bar thingy
                this.currentRecsCurrentlyBeingDistributed++;
                // This is integer percent of the grand total set by TotalRecords. For example,
                // record 50 of 200 gives 25. The event fires only when the whole-number percent
                // changes, so it fires at most about 100 times.
                int percent = (int)((currentRecsCurrentlyBeingDistributed * 100) / this.numRecsCurrentlyBeingDistributed_PercentTotal);
                if (this.lastpercent != (int)percent)
                {
                    this.lastpercent = (int)percent;
                    if (ProgressChanged != null)
                        this.ProgressChanged(0, (int)percent);
                }

                // Both operands are widened to Int64 before multiplying, so large block numbers do
                // not overflow int. For example, with a block size of 4096, BlockNr 3 and Offset
                // 128 give byte position 12416.
                Int64 writepos = (((Int64)_ICHrec.BlockNr) * ((Int64)globs.ICHBlockSize)) + _ICHrec.Offset;
                byte[] output = new byte[globs.ICHRecSize];
                // The buffer is pinned so Marshal.StructureToPtr can write the record's unmanaged
                // layout into it. The handle is freed after the write.
                GCHandle pinnedOutputArray = GCHandle.Alloc(output, GCHandleType.Pinned);
                Marshal.StructureToPtr(_ICHrec.BaseRec, pinnedOutputArray.AddrOfPinnedObject(), true);
                // After each write, lastPos is the stream position. The next record in the same
                // block whose offset follows immediately has writepos equal to lastPos, so no seek
                // is needed.
                if (writepos != lastPos)
                    cobraICHFs.Seek(writepos, SeekOrigin.Begin);
                cobraICHFs.Write(output, 0, this.globs.ICHRecSize);
                lastPos = cobraICHFs.Position;
                pinnedOutputArray.Free();
            }

            // The data is flushed before the journal files are deleted, so the journals are
            // removed only after the records have been handed to the file.
            cobraICHFs.Flush();

            try
            {
                File.Delete(journalsPath);
                // The shared transaction journal is deleted here as well. Price and dilution
                // commits that run later rely on journalControlFile still being in memory.
                File.Delete(cobraJournalsPath);
            }
            catch (Exception e)
            {
                if (this.LogLine != null) this.LogLine(e.ToString());
                if (this.LogLine != null) this.LogLine("Error deleting ICH journal files");
                // The in-memory journal is still cleared below even when deletion fails, so the
                // records remain only in the journal files left on disk.
                result = CommitResult.failed;
            }

            // Only ICHBlocks is reset. The price and dilution block lists in the control object
            // are kept for their own commits.
            this.journalControlFile.ICHBlocks = new List<JournalBlockToAdd>();
            this.journalICHList = new List<RecICHByAssetID>();
            this.journalIchIdDict.Clear();
            return result;
        }

        /// <summary>
        /// Commits the price journal to the open price data file. It has no block-creation phase.
        /// Instead, each record's slot comes from the asset's block whose date range covers the
        /// record date. A record is skipped without logging when its asset is not found or when no
        /// block covers its date. The reload, empty return, journal deletion and result values
        /// follow CommitICHData.
        /// </summary>
        internal CommitResult CommitPriceData(ref FileStream cobraPriceFs)
        {
            CommitResult result = CommitResult.ok;
            if (this.journalPriceList == null) this.journalPriceList = new List<RecPriceByAssetID>();

            string journalsPath = this.NgdbPath + this.DbName + ".price.data.cobra.journal";
            string cobraJournalsPath = this.NgdbPath + this.DbName + ".transaction.cobra.journal";

            //************** LOAD FROM JOURNAL FILES IF NECESSARY ****************//
            if (this.journalPriceList.Count == 0 && File.Exists(journalsPath))
            {
                using (Stream fs = File.Open(journalsPath, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new JournalTypeBinder();
                    this.journalPriceList = (List<RecPriceByAssetID>)bf.Deserialize(fs);
                }
            }
            if (this.journalPriceList.Count == 0) return CommitResult.empty;
            // As in the ICH commit, the control object is loaded only if absent. It must exist by
            // the end of the method because PriceBlocks is reset on it.
            if (this.journalControlFile == null && File.Exists(cobraJournalsPath))
            {
                using (Stream fs = File.Open(cobraJournalsPath, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new JournalTypeBinder();
                    this.journalControlFile = (JournalDBControlFile)bf.Deserialize(fs);
                }
            }

            //*********************************************************************//

            Int64 CurrentAssetIdx = -1;
            RecAssetIndex asset = null;

            string fp = this.NgdbPath + this.DbName + ".price.data.cobra";

            try { File.SetAttributes(fp, File.GetAttributes(fp) | FileAttributes.NotContentIndexed); }
            catch { }

            //******* NOW COMMIT TO COBRA ********//
            Int64 fileOffset = cobraPriceFs.Length;
            // Here lastPos only counts records; the seek below is made for every record.
            Int64 lastPos = 0;
            foreach (RecPriceByAssetID _PriceRec in this.journalPriceList)
            {
                lastPos++;
                //just a small progress bar thingy
                this.currentRecsCurrentlyBeingDistributed++;
                int percent = (int)((currentRecsCurrentlyBeingDistributed * 100) / this.numRecsCurrentlyBeingDistributed_PercentTotal);
                if (this.lastpercent != (int)percent)
                {
                    this.lastpercent = (int)percent;
                    if (ProgressChanged != null)
                        this.ProgressChanged(0, (int)percent);
                }

                //get the correct asset object
                if (CurrentAssetIdx != _PriceRec.AssetID)
                {
                    CurrentAssetIdx = _PriceRec.AssetID;
                    int index = assetIdx.FindAssetIndex(new RecAssetIndex((int)CurrentAssetIdx));
                    asset = null;
                    if (index >= 0 && index < assetIdx.Count)
                        asset = assetIdx[index];
                }

                if (asset != null)
                {
                    //identify the blocknumber to write to
                    CobraDateTimeRecordstatus priceRecordDate = _PriceRec.BaseRec.Jd;

                    // The first block whose Fjd..Ljd range contains the date is used, and the
                    // break stops the search after one write.
                    for (int j = 0; j < asset.Blox.Count; j++)
                    {
                        if (asset.Blox[j].Fjd <= priceRecordDate && asset.Blox[j].Ljd >= priceRecordDate)
                        {
                            long blockStart = ((Int64)(asset.Blox[j].BlockNr)) * ((Int64)(this.globs.PriceBlockSize));
                            CobraDateTimeRecordstatus first = asset.Blox[j].Fjd;
                            // The slot index counts weekdays from the block's first date, so a
                            // block holds only Monday to Friday slots. For example, with the block
                            // starting on a Monday and a record date on the following Tuesday,
                            // Weekdays returns 6, and with a record size of 40 the write goes 240
                            // bytes into the block.
                            long daysInbetweenClipped = (Int64)(DBBase.Weekdays(first.DateTime, priceRecordDate.DateTime)) * ((Int64)this.globs.PriceRecSize);
                            long writepos = blockStart + daysInbetweenClipped;

                            byte[] output = new byte[globs.PriceRecSize];
                            GCHandle pinnedOutputArray = GCHandle.Alloc(output, GCHandleType.Pinned);
                            Marshal.StructureToPtr(_PriceRec.BaseRec, pinnedOutputArray.AddrOfPinnedObject(), true);
                            cobraPriceFs.Seek(writepos, SeekOrigin.Begin);
                            cobraPriceFs.Write(output, 0, this.globs.PriceRecSize);
                            pinnedOutputArray.Free();
                            break;
                        }
                    }
                }

            }

            if (this.LogLine != null) this.LogLine("Flushing Cobra DB");
            // The flush happens before the journal files are deleted, so the records reach the
            // file before the journals are removed.
            cobraPriceFs.Flush();

            try
            {
                File.Delete(journalsPath);
                File.Delete(cobraJournalsPath);
            }
            catch (Exception e)
            {
                if (this.LogLine != null) this.LogLine(e.ToString());
                if (this.LogLine != null) this.LogLine("Error deleting price jourmal files");
                result = CommitResult.failed;
            }

            // PriceBlocks is reset even though this method never reads it. The other two block
            // lists are kept.
            this.journalControlFile.PriceBlocks = new List<JournalBlockToAdd>();
            this.journalPriceList = new List<RecPriceByAssetID>();
            return result;
        }

        /// <summary>
        /// Returns the number of weekdays from dtmStart up to dtmEnd, counting start as 0, which is
        /// the zero-based weekday slot of dtmEnd. Sunday is remapped from 0 to 7 so that Monday
        /// through Sunday become 1 through 7. Whole weeks add 5 each, and the partial week is
        /// clipped to Friday. For example, Monday to Friday of the same week gives 0 + (6-1) - 1 =
        /// 4, and Friday to the next Monday gives 0 + min(1+6-5,5) - 1 = 1.
        /// </summary>
        internal static int Weekdays(DateTime dtmStart, DateTime dtmEnd)
        {
            int startDayOfWeek = ((int)dtmStart.DayOfWeek == 0 ? 7 : (int)dtmStart.DayOfWeek);
            int endDayOfWeek = ((int)dtmEnd.DayOfWeek == 0 ? 7 : (int)dtmEnd.DayOfWeek);

            TimeSpan duration = dtmEnd - dtmStart;

            // This branch handles the case where the end's weekday is not before the start's
            // within the week. A Saturday or Sunday end is clipped to Friday by Math.Min(end+1,
            // 6): Monday to Saturday gives (6-1) - 1 = 4, the same slot as Friday.
            if (startDayOfWeek <= endDayOfWeek)
                return (duration.Days / 7 * 5) + (Math.Max(Math.Min(endDayOfWeek + 1, 6) - startDayOfWeek, 0)) - 1;
            else
                return (duration.Days / 7 * 5) + (Math.Min(endDayOfWeek + 6 - Math.Min(startDayOfWeek, 6), 5)) - 1;
        }

        /// <summary>
        /// Commits the dilution journal to the open dilution data file in the same three phases as
        /// CommitICHData. It reloads the journal when empty, appends the blocks listed in
        /// DilutionBlocks, and writes each record at BlockNr * DilutionBlockSize + Offset. It then
        /// deletes the dilution and transaction journal files and clears the in-memory journal and
        /// journalDilIdDict.
        /// </summary>
        internal CommitResult CommitDilutionsData(ref FileStream cobraDilFs)
        {
            CommitResult result = CommitResult.ok;
            if (this.journalDilutionList == null) this.journalDilutionList = new List<RecDilutionByAssetID>();

            string journalsPath = this.NgdbPath + this.DbName + ".dilutions.data.cobra.journal";
            string cobraJournalsPath = this.NgdbPath + this.DbName + ".transaction.cobra.journal";

            //************** LOAD FROM JOURNAL FILES IF NECESSARY ****************//
            if (this.journalDilutionList.Count == 0 && File.Exists(journalsPath))
            {
                using (Stream fs = File.Open(journalsPath, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new JournalTypeBinder();
                    this.journalDilutionList = (List<RecDilutionByAssetID>)bf.Deserialize(fs);
                }
            }
            // An empty journal returns before the control file is read or any file is changed.
            if (this.journalDilutionList.Count == 0) return CommitResult.empty;
            if (this.journalControlFile == null && File.Exists(cobraJournalsPath))
            {
                using (Stream fs = File.Open(cobraJournalsPath, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new JournalTypeBinder();
                    this.journalControlFile = (JournalDBControlFile)bf.Deserialize(fs);
                }
            }
            //*********************************************************************//

            //****** CREATE NEW DATA BLOCKS AS PER JOURNALCONTROL ********//
            Int64 CurrentAssetIdx = -1;
            RecDilutionIndex dil = null;
            // Each DilutionBlocks entry appends one empty block to the matching dilution index
            // entry, in list order.
            if (this.journalControlFile.DilutionBlocks.Count > 0)
            {
                foreach (JournalBlockToAdd _blocktoadd in this.journalControlFile.DilutionBlocks)
                {

                    // The lookup runs once per run of equal IDs. An index outside the valid range
                    // leaves dil null, and each entry in that run is then logged and skipped.
                    if (CurrentAssetIdx != _blocktoadd.ID)
                    {
                        CurrentAssetIdx = _blocktoadd.ID;

                        int index = dilutionIdx.FindDilutionIndex(new RecDilutionIndex((int)CurrentAssetIdx));
                        dil = null;
                        if (index >= 0 && index < dilutionIdx.Count)
                            dil = dilutionIdx[index];

                        this.lastAssetid = CurrentAssetIdx;
                        this.lastBlockIndexPointer = 0;
                    }

                    if (dil != null)
                    {
                        //write the block 
                        //**************************************                    
                        RecDilution rec = new RecDilution();

                        rec.Exdate = _blocktoadd.StartDate;

                        // The block is added empty through the helper, which takes only the index
                        // entry, and the returned block becomes workingblock.
                        this.workingblock = this.addEmptyBlockToEndOfDilutionBlockList(dil);

                    }
                    else
                    {
                        if (this.LogLine != null) this.LogLine("No asset found CommitDilutionData (adding new price blocks) : " + CurrentAssetIdx.ToString());
                    }
                }
            }

            //*********************************************************//
            CurrentAssetIdx = -1;
            dil = null;


            //******* NOW COMMIT TO COBRA ********//

            string fp = this.NgdbPath + this.DbName + ".dilutions.data.cobra";
            try { File.SetAttributes(fp, File.GetAttributes(fp) | FileAttributes.NotContentIndexed); }
            catch { }

            Int64 lastPos = -1;
            Int64 fileOffset = cobraDilFs.Length;
            foreach (RecDilutionByAssetID _dilrec in this.journalDilutionList)
            {
                //just a small progress bar thingy
                this.currentRecsCurrentlyBeingDistributed++;
                int percent = (int)((currentRecsCurrentlyBeingDistributed * 100) / this.numRecsCurrentlyBeingDistributed_PercentTotal);
                if (this.lastpercent != (int)percent)
                {
                    this.lastpercent = (int)percent;
                    if (ProgressChanged != null)
                        this.ProgressChanged(0, (int)percent);
                }

                // The calculation is widened to Int64 the same way as in the ICH commit. Sorting
                // by block and offset lets adjacent records skip the seek below.
                Int64 writepos = (((Int64)_dilrec.BlockNr) * ((Int64)globs.DilutionBlockSize)) + _dilrec.Offset;
                byte[] output = new byte[globs.DilutionRecSize];
                GCHandle pinnedOutputArray = GCHandle.Alloc(output, GCHandleType.Pinned);
                Marshal.StructureToPtr(_dilrec.BaseRec, pinnedOutputArray.AddrOfPinnedObject(), true);
                if (writepos != lastPos)
                    cobraDilFs.Seek(writepos, SeekOrigin.Begin);
                cobraDilFs.Write(output, 0, this.globs.DilutionRecSize);
                lastPos = cobraDilFs.Position;
                pinnedOutputArray.Free();
            }

            // The records are flushed before the journals are deleted, in the same order as the
            // other commits.
            cobraDilFs.Flush();

            try
            {
                File.Delete(journalsPath);
                File.Delete(cobraJournalsPath);
            }
            catch (Exception e)
            {
                if (this.LogLine != null) this.LogLine(e.ToString());
                if (this.LogLine != null) this.LogLine("Error deleting dilution journal files");
                result = CommitResult.failed;
            }

            // Only DilutionBlocks is reset, leaving the ICH and price entries in the shared
            // control object.
            this.journalControlFile.DilutionBlocks = new List<JournalBlockToAdd>();
            this.journalDilutionList = new List<RecDilutionByAssetID>();
            this.journalDilIdDict.Clear();
            return result;
        }
        #endregion

        #region GetData methods
        /// <summary>
        /// Without a date range, this overload asks for the whole span from DateTime.MinValue to
        /// DateTime.MaxValue and passes the padding, adjustment and limit settings through
        /// unchanged.
        /// </summary>
        internal OperationResult GetData(int assetID, out List<RecOHLC> result, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            return GetData(assetID, out result, DateTime.MinValue, DateTime.MaxValue, paddingSetting, stockPriceVolumeAdjustmentSetting, limit);
        }
        internal OperationResult GetData(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            return GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), limit, paddingSetting, stockPriceVolumeAdjustmentSetting, out result);
        }

        internal OperationResult GetDataW(int assetID, out List<RecOHLC> result, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            return GetDataW(assetID, out result, DateTime.MinValue, DateTime.MaxValue, paddingSetting, stockPriceVolumeAdjustmentSetting, limit);
        }
        /// <summary>
        /// Weekly bars are built from the daily rows by processTableWeekly, and only on success. On
        /// failure the out list is an empty list rather than null, and the original OperationResult
        /// is still returned.
        /// </summary>
        internal OperationResult GetDataW(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            List<RecOHLC> interimresult;
            OperationResult opresult = GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), limit, paddingSetting, stockPriceVolumeAdjustmentSetting, out interimresult);
            if (opresult.IsSuccess())
            {
                result = processTableWeekly(interimresult);
                return opresult;
            }
            else
            {
                result = new List<RecOHLC>();
                return opresult;
            }
        }

        internal OperationResult GetDataM(int assetID, out List<RecOHLC> result, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            return GetDataM(assetID, out result, DateTime.MinValue, DateTime.MaxValue, paddingSetting, stockPriceVolumeAdjustmentSetting, limit);
        }
        /// <summary>
        /// This overload works the same way as the weekly one but aggregates with
        /// processTableMonthly. A failed read returns its result with an empty list.
        /// </summary>
        internal OperationResult GetDataM(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting, int limit = -1)
        {
            List<RecOHLC> interimresult;
            OperationResult opresult = GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), limit, paddingSetting, stockPriceVolumeAdjustmentSetting, out interimresult);
            if (opresult.IsSuccess())
            {
                result = processTableMonthly(interimresult);
                return opresult;
            }
            else
            {
                result = new List<RecOHLC>();
                return opresult;
            }
        }


        //Deprecated GetData methods
        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead")]
        internal OperationResult GetData(int assetID, out List<RecOHLC> result, int limit = -1)
        {
            return GetData(assetID, out result, DateTime.MinValue, DateTime.MaxValue, limit);
        }
        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead")]
        internal OperationResult GetData(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, int limit = -1)
        {
            return GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), limit, out result);
        }

        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead")]
        internal OperationResult GetDataW(int assetID, out List<RecOHLC> result, int limit = -1)
        {
            return GetDataW(assetID, out result, DateTime.MinValue, DateTime.MaxValue, limit);
        }
        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead")]
        internal OperationResult GetDataW(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, int limit = -1)
        {
            List<RecOHLC> interimresult;
            OperationResult opresult = GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), limit, out interimresult);
            if (opresult.IsSuccess())
            {
                result = processTableWeekly(interimresult);
                return opresult;
            }
            else
            {
                result = new List<RecOHLC>();
                return opresult;
            }
        }

        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead")]
        internal OperationResult GetDataM(int assetID, out List<RecOHLC> result, int limit = -1)
        {
            return GetDataM(assetID, out result, DateTime.MinValue, DateTime.MaxValue, limit);
        }
        [Obsolete("Use GetData method with explicit Padding and Adjustment Settings instead")]
        internal OperationResult GetDataM(int assetID, out List<RecOHLC> result, DateTime fromdate, DateTime todate, int limit = -1)
        {
            List<RecOHLC> interimresult;
            OperationResult opresult = GetCobraPriceData(assetID, new CobraDateTimeRecordstatus(fromdate), new CobraDateTimeRecordstatus(todate), limit, out interimresult);
            if (opresult.IsSuccess())
            {
                result = processTableMonthly(interimresult);
                return opresult;
            }
            else
            {
                result = new List<RecOHLC>();
                return opresult;
            }
        }
        #endregion

        #region Obsolete Functions
        /// <summary>
        /// Forwards to the two-argument processTableMonthly overload with -1 as the second
        /// argument.
        /// </summary>
        private List<RecOHLC> processTableMonthly(List<RecOHLC> interimDaily)
        {
            return processTableMonthly(interimDaily, -1);
        }
        #endregion
    }
}
