/*
 * Defines the record shapes and per-asset lists that DBBase uses for price, dilution and ICH data.
 * Each per-asset list holds the records of one AssetId, replaces a matching record when one is
 * added, finds records by date or id and sorts them. Each asset index record carries a
 * ListBlockIndex whose file suffix follows the data kind. That list reads and writes its
 * RecBlockIndex entries as fixed-size marshalled blocks, and Load can only read back what Save
 * wrote for the same kind, because both build the file name and record size the same way.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

// Manager for prices, dilutions, further data items.

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// Holds the price records of one asset; AssetId tags the list, and a positive capacity
        /// presizes it while zero or a negative value keeps the default.
        /// </summary>
        internal class ListPrice : List<RecPrice>
    {
        public int AssetId;
        public ListPrice(int assetId, int capacity)
        {
            AssetId = assetId;
            if(capacity>0) Capacity=capacity;
        }

        /// <summary>
        /// Returns the first record whose Jd equals jd; because RecPrice is a struct, a miss yields
        /// a zeroed record rather than null.
        /// </summary>
        public RecPrice GetRec(CobraDateTimeRecordstatus jd)
        {
            return Find(r=>r.Jd.Equals(jd));
        }
        /// <summary>
        /// Remove matches by Equals over all struct fields, not by Jd alone, and drops at most one
        /// element before the new record is appended at the end.
        /// </summary>
        public void AddRec(RecPrice rec)
        {
            Remove(rec); // necessary to avoid duplicates.This should never be necessary
            Add(rec);
        }
        public void SortOnDate()
        {
            // Sorts ascending by Jd; List.Sort is unstable, so records with equal dates may change
            // order.
            Sort((r1, r2) => r1.Jd.CompareTo(r2.Jd));
        }
    }

        /// <summary>
        /// Follows the same pattern as ListPrice for dilution records, which are keyed and ordered
        /// by Exdate.
        /// </summary>
        internal class ListDilution : List<RecDilution>
        {
            public int AssetId;
            public ListDilution(int assetId, int capacity)
            {
                AssetId = assetId;
                if (capacity > 0) Capacity = capacity;
            }
            public RecDilution GetRec(CobraDateTimeRecordstatus jd)
            {
                return Find(r => r.Exdate.Equals(jd));
            }
            public void AddRec(RecDilution rec)
            {
                Remove(rec); // necessary to avoid duplicates.This should never be necessary
                Add(rec);
            }
            public void SortOnDate()
            {
                Sort((r1, r2) => r1.Exdate.CompareTo(r2.Exdate));
            }
        }

        /// <summary>
        /// ICH records are looked up and ordered by IchId rather than by a date.
        /// </summary>
        internal class ListICH : List<RecICH>
        {
            public int AssetId;
            public ListICH(int assetId, int capacity)
            {
                AssetId = assetId;
                if (capacity > 0) Capacity = capacity;
            }

            public RecICH GetRec(int ichid)
            {
                return Find(r => r.IchId.Equals(ichid));
            }
            public void AddRec(RecICH rec)
            {
                Remove(rec); // necessary to avoid duplicates.This should never be necessary
                Add(rec);
            }
            /// <summary>
            /// Despite its name, this sorts ascending by IchId.
            /// </summary>
            public void SortOnDate()
            {
                Sort((r1, r2) => r1.IchId.CompareTo(r2.IchId));
            }
        }

        /*
         * Index file
         */
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        internal class RecAssetIndex
        {
            public int AssetId;
            public int RexNoPadding;
            public DateTime LastUpdated;
            public DateTime LastUpdatedHistoryOrDilution;
            public int RexNoVol;
            public int RexPopulated;
            /// <summary>
            /// Each asset index starts with an empty price block list, so its block file suffix is
            /// .price.bloxindex.cobra.
            /// </summary>
            public ListBlockIndex Blox = new ListBlockIndex(DbNameList.Price);

            public RecAssetIndex() { }

            public RecAssetIndex(int aid)
            {
                AssetId = aid;
            }
        }

        /*
         * Dilution index
         */
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        internal class RecDilutionIndex
        {
            public int assetId;
            public int DilutionsPopulated; 
            /// <summary>
            /// The block list is built for the Dilutions kind, which gives the file suffix
            /// .dilutions.bloxindex.cobra.
            /// </summary>
            public ListBlockIndex Blox = new ListBlockIndex(DbNameList.Dilutions);

            public RecDilutionIndex() { }
            public RecDilutionIndex(int aid)
            {
                assetId = aid; 
            }
        }

        /*
         * ICH index
         */
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        internal class RecICHIndex
        {
            public int assetId;
            public int IchPopulated;
            /// <summary>
            /// The block list is built for the ICH kind, which gives the file suffix
            /// .ich.bloxindex.cobra.
            /// </summary>
            public ListBlockIndex Blox = new ListBlockIndex(DbNameList.ICH);

            public RecICHIndex() { }
            public RecICHIndex(int aid)
            {
                assetId = aid; 
            }
        }

        /*
        * ICH record with start and end dates retrieved from the group file
        */
        [Serializable]
        internal class RecICHEx
        {
            public int IchId;
            public int IndexassetId;
            public int AssetId;
            public CobraDateTimeRecordstatus StartDate;
            public CobraDateTimeRecordstatus EndDate;
            public int RecordStatus;
        }

        /*
        * Dilution record with extra information from sqlite
        */
        [Serializable]
        internal class RecDilutionEx
        {
            /// <summary>
            /// These defaults mark an unset record: ids of -1, ExDate at DateTime.MinValue, neutral
            /// factors of 1.0 and zero distributions.
            /// </summary>
            public int DilId = -1;
            public int AssetId = -1;
            public DateTime ExDate = DateTime.MinValue;
            public int DilType = 1;

            public double DilFact = 1.0;
            public double TrDilFact = 1.0;
            public double SpecialDistribution = 0.0;
            public double TotalDistribution = 0.0;

            public string Reason = "";
            public string TrReason = "";
            public int Recordstatus = 1;
        }
       
        /*
         * Price Datarecord
         */
        [Serializable]
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        internal struct RecPrice
        {
            /// <summary>
            /// Op starts at offset 8 after Jd, and the seven floats follow at 4-byte steps, so A2
            /// ends at byte 36.
            /// </summary>
            [FieldOffset(0)]public CobraDateTimeRecordstatus Jd; // this has a custom Marhsaller - not to be confused with a normal int
            [FieldOffset(8)]public float Op;
            [FieldOffset(12)]public float Hi;
            [FieldOffset(16)]public float Lo;
            [FieldOffset(20)]public float Cl;
            [FieldOffset(24)]public float Vo;
            [FieldOffset(28)]public float A1;
            [FieldOffset(32)]public float A2;
            /// <summary>
            /// Copies every field of cloneRec into this instance; because RecPrice is a value type,
            /// calling it on a copy taken from a list leaves the stored element unchanged.
            /// </summary>
            public void Clone(RecPrice cloneRec)
            {
                Jd = cloneRec.Jd; Op = cloneRec.Op;
                Hi = cloneRec.Hi; Lo = cloneRec.Lo;
                Cl = cloneRec.Cl; Vo = cloneRec.Vo;
                A1 = cloneRec.A1; A2 = cloneRec.A2;
            }
        }

        /*
  * Block index record
  */
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        internal class RecBlockIndex
        {
            /// <summary>
            /// Field order and Pack = 1 fix the layout that Marshal.SizeOf measures, and Load and
            /// Save use that size as the record length in the block index file, so reordering or
            /// adding fields changes the file format.
            /// </summary>
            public int BlockNr;
            public int assetId;
            public CobraDateTimeRecordstatus Fjd;
            public CobraDateTimeRecordstatus Ljd;
            public int RecCount;
            public double LastUpdated;
            public int reserved1;

            public RecBlockIndex()
            { }

            public RecBlockIndex(int blockNr, int assetIdToSet)
            {
                BlockNr = blockNr;
                assetId = assetIdToSet;
            }
        } 

        /*
     * Blockindex List Class
     */
        internal partial class ListBlockIndex : List<RecBlockIndex>
        {
            /// <summary>
            /// The constructor overwrites this by putting the kind in front, so Dilutions, for
            /// example, gives .dilutions.bloxindex.cobra.
            /// </summary>
            private string fileextension = ".bloxindex.cobra"; // price
            private DbNameList bloxdbname = DbNameList.Price;
            /// <summary>
            /// Save raises this once for each record it writes.
            /// </summary>
            public event ProgressIncrementedEventHandler ProgressIncremented;

            /// <summary>
            /// Any kind other than Dilutions or ICH falls back to price.
            /// </summary>
            public ListBlockIndex(DbNameList dbname)
            {
                if (dbname == DbNameList.Dilutions)
                {
                    bloxdbname = DbNameList.Dilutions;
                    fileextension = ".dilutions" + fileextension;
                }
                else if (dbname == DbNameList.ICH)
                {
                    bloxdbname = DbNameList.ICH; // ich
                    fileextension = ".ich" + fileextension;
                }
                else
                {
                    bloxdbname = DbNameList.Price;
                    fileextension = ".price" + fileextension;
                }
            }

            public void Load(string path)
            {
                path += fileextension;
                // The file is opened before Clear, so a missing file throws and the current
                // entries stay in place.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Clear();// remove prior contents
                    int fileSize = (int)(new FileInfo(path).Length); // get the size of what we are loading
                    int structSize = Marshal.SizeOf(typeof(RecBlockIndex));
                    // Integer division drops a trailing partial record; a 100-byte file with a
                    // 40-byte record gives 2 records and ignores the last 20 bytes.
                    int nrRecs = fileSize / structSize;

                    byte[] bytes = new byte[structSize];
                    // One pinned buffer is reused for every record, so PtrToStructure always reads
                    // from a fixed address, and each pass fills a new RecBlockIndex object.
                    GCHandle h = GCHandle.Alloc(bytes, GCHandleType.Pinned);

                    for (int i = 0; i < nrRecs; i++)
                    {
                        RecBlockIndex rec = new RecBlockIndex();
                        fs.Read(bytes, 0, structSize);
                        Marshal.PtrToStructure(h.AddrOfPinnedObject(), rec);
                        Add(rec);
                    }
                    h.Free();
                }
            }

            public void Save(string path)
            {
                Save(path, "");
            }

            /// <summary>
            /// The journal name is appended after the suffix, so a non-empty name writes a separate
            /// file; the one-argument Save passes an empty name and writes the main file.
            /// </summary>
            public void Save(string path, string journalName)
            {
                path = path + fileextension + journalName;
                // FileMode.Create replaces any existing file, so an empty list leaves a
                // zero-length file; WriteThrough asks the OS to send writes straight to disk.
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, 65535, FileOptions.WriteThrough))
                {
                    int structSize = Marshal.SizeOf(typeof(RecBlockIndex));
                    byte[] bytes = new byte[structSize];
                    GCHandle h = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                    foreach (RecBlockIndex rec in this)
                    {
                        // The true argument frees any marshalled contents left in the buffer from
                        // the previous record before they are overwritten.
                        Marshal.StructureToPtr(rec, h.AddrOfPinnedObject(), true);
                        fs.Write(bytes, 0, structSize);
                        ProgressIncremented?.Invoke();
                    }
                    fs.Flush();
                    h.Free();
                }
            }

            /*
   * Arrange infos by BlockIndex.
   * This is done to speed up information to retrieve. Required infos are sorted per BlockIndex to reduce nunmer of file open()/close
   **/
            public void SortOnBlockIndex()
            {
                // Sorts ascending by BlockNr; entries with equal block numbers may change order,
                // because List.Sort is unstable.
                Sort((r1, r2) => r1.BlockNr.CompareTo(r2.BlockNr));
            }
        } //ListBlockIndex 

    }//DBBase
}
