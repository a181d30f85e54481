/*
 * Defines the in-memory records and lists for a block-based store of prices, dilutions and ICH
 * entries, and the binary index files behind them. A price bar is held either as a fixed
 * explicit-layout struct or as a packed form. The packed form stores each value as a 30-bit
 * mantissa with sign and exponent flags, and keeps each field's exponent as a 4-bit slot in one
 * shared word. Per-asset record lists offer lookup, replace-by-append and sorting. Block index
 * lists map assets to numbered storage blocks, allocate new blocks when an asset outgrows its
 * current ones, and save and load by marshaling each block record to raw bytes. Asset, dilution
 * and ICH index lists nest those block lists under each asset, write them with a count-prefixed
 * layout, and find assets by binary search on AssetID, which needs the list sorted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Linq;
using System.IO;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// Price Record.  Used when updating price databases.  Very important to move data quickly and efficiently
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Explicit, Pack = 1)]

        internal struct RecPrice
        {
            /// <summary>
            /// The seven floats follow Jd at four-byte steps, so the struct is 36 bytes with no
            /// gaps; changing any offset changes the byte layout of every RecPrice.
            /// </summary>
            [FieldOffset(0)]
            public CobraDateTimeRecordstatus Jd;          // 8 bytes
            [FieldOffset(8)]
            public float Op;
            [FieldOffset(12)]
            public float Hi;
            [FieldOffset(16)]
            public float Lo;
            [FieldOffset(20)]
            public float Cl;
            [FieldOffset(24)]
            public float Vo;
            [FieldOffset(28)]
            public float A1;
            [FieldOffset(32)]
            public float A2;
            /// <summary>
            /// Copies every field of cloneRec into this instance; because RecPrice is a struct,
            /// calling it on a copy, such as a value read from a list, changes only that copy.
            /// </summary>
            public void Clone(RecPrice cloneRec)
            {
                Jd = cloneRec.Jd; Op = cloneRec.Op; Hi = cloneRec.Hi; Lo = cloneRec.Lo; Cl = cloneRec.Cl; Vo = cloneRec.Vo; A1 = cloneRec.A1; A2 = cloneRec.A2;
            }
        }

        /// <summary>
        /// Packed Decimal stores rawdouble data such that it retains its accuracy upon roundtrip float-float.
        /// </summary>
        internal partial struct RecPricePackedDecimal
        {
            /// <summary>
            /// Encodes one value into rawValue and ORs its exponent into the field's slot of
            /// powersRaw at bit 4 × fieldid. The low 30 bits of rawValue hold the decimal digits,
            /// bit 30 marks a negative value and bit 31 marks a negative exponent, so the value
            /// reads back as digits × 10^±exponent. Values keep at most the nine significant digits
            /// of the E8 format. Because powersRaw is only ORed into, the slot must be zero
            /// beforehand, which the constructor ensures.
            /// </summary>
            private void packField(int fieldid, out uint rawValue, ref double value) // value by REF
            {
                int power = 0;
                bool negpow = false;
                bool needscaling = false;
                if (value < 0) // pull out negs
                {
                    negpow = true;
                }
                // From here on only the magnitude is encoded and the sign survives only in negpow;
                // since value is by ref, the caller's variable is left holding the absolute value.
                value = Math.Abs(value);

                long longval = (long)value;
                // Values below 1 truncate to zero and take the scientific-notation path. Example:
                // 0.05 formats as "5.00000000E-002", newpower is -2, the mantissa trims to "5." of
                // length 2, rawValue is 5 and power is -2 + 2 - 2 = -2, read back as 5 × 10^-2.
                // Zero gives "0.", rawValue 0 and power 0.
                if (longval==0)
                {
                    // The en-US culture fixes "." as the decimal separator that Replace strips
                    // below. E8 gives one leading digit, eight decimals and an exponent that is
                    // always a sign plus three digits. So the last four characters are the
                    // exponent, and the last five include the 'E'.
                    string strval = string.Format(CultureInfo.GetCultureInfo("en-US"), "{0:E8}", value);
                    int newpower;
                    newpower = int.Parse(strval.Substring(strval.Length - 4));
                    strval = strval.Remove(strval.Length - 5);
                    strval = strval.TrimEnd('0');
                    rawValue = uint.Parse(strval.Replace(".", ""));
                    // Length minus 2 counts the kept fraction digits, with the leading digit and
                    // the point set aside, so subtracting it from the exponent gives the power
                    // that applies to the integer mantissa.
                    power = (newpower + 2 - strval.Length);
                }
                else
                {
                    needscaling = true;
                    int howmanydigits;
                    // Ceiling of log10 gives the digit count for most values, but gives 0 for 1
                    // and one less than the digit count for exact powers of ten, so 100 gives 2;
                    // those values still take the string path, which does not rely on this count.
                    howmanydigits = (int)Math.Ceiling(Math.Log10(longval));
                    // Above 10^9 the digits may exceed the 30-bit mantissa limit of 1,073,741,823,
                    // so the value is cut to nine significant digits with a positive power.
                    // Example: 2,500,000,000 becomes "2.5", rawValue 25 and power 9 + 2 - 3 = 8.
                    if (howmanydigits > 9)
                    {
                        string strval = string.Format(CultureInfo.GetCultureInfo("en-US"), "{0:E8}", value);
                        int newpower;
                        newpower = int.Parse(strval.Substring(strval.Length - 4));
                        strval = strval.Remove(strval.Length - 5);
                        strval = strval.TrimEnd('0');
                        power = (newpower + 2 - strval.Length);
                        rawValue = uint.Parse(strval.Replace(".", ""));
                    }
                    else if (howmanydigits == 9)
                    {
                        power = 0;
                        // Values above 10^8 up to 10^9 are stored as the rounded integer with
                        // power 0, so any fraction is dropped; Math.Round here rounds halves to
                        // even, and 10^9 itself still fits in 30 bits.
                        rawValue = (uint)Math.Round(value,0);
                    }
                    else
                    {
                        // Example: 123.45 formats as "1.23450000E+002". newpower is 2, the
                        // mantissa trims to "1.2345", rawValue is 12345 and power is 2 + 2 - 6 =
                        // -2. It is stored as 2 with the scaling bit, which reads back as 12345 ×
                        // 10^-2 = 123.45.
                        string strval = string.Format(CultureInfo.GetCultureInfo("en-US"), "{0:E8}", value);
                        int newpower;
                        newpower = int.Parse(strval.Substring(strval.Length - 4));
                        strval = strval.Remove(strval.Length - 5);
                        strval = strval.TrimEnd('0');
                        rawValue = uint.Parse(strval.Replace(".", ""));
                        power = (newpower + 2 - strval.Length);
                    }
                }
                // The scaling bit depends only on the sign of the final power and replaces
                // whatever the branches set; positive powers, from values above 10^9, are stored
                // without it.
                needscaling = power < 0;
                power = Math.Abs(power);
                // Each field owns one nibble: open at bits 0–3, high at 4–7 and so on up to a1 at
                // bits 20–23. The reader masks with 0x0F, so only powers 0 to 15 read back.
                powersRaw |= (uint)power << (4 * fieldid);
                if (negpow) rawValue |= 0x40000000;
                if (needscaling) rawValue |= 0x80000000;
            }

            /// <summary>
            /// Builds a packed bar from doubles; the fieldid passed for each value must match the
            /// one its getter reads, from open 0 through a1 5.
            /// </summary>
            public RecPricePackedDecimal(DateTime date, double open, double high, double low, double close,
                            double volume, double a1, int recordstatus)
            {
                Jd = new CobraDateTimeRecordstatus(date, recordstatus);
                // Every raw field and powersRaw must be zero before packField ORs bits into them;
                // the struct constructor also has to assign all fields before it can call an
                // instance method.
                openRaw = highRaw = lowRaw = closeRaw = volumeRaw = a1Raw = powersRaw = 0;
                packField(0, out openRaw, ref open);
                packField(1, out highRaw, ref high);
                packField(2, out lowRaw, ref low);
                packField(3, out closeRaw, ref close);
                packField(4, out volumeRaw, ref volume);
                packField(5, out a1Raw, ref a1);
            }

            private float floatField(ref uint rawField, int fieldid)
            {
                return (float)doubleField(ref rawField, fieldid);
            }

            /// <summary>
            /// Reverses packField: bit 30 gives the sign, bit 31 the sign of the exponent, and the
            /// field's nibble in powersRaw its size. Example: 0x80000000 | 12345 with nibble 2
            /// gives 12345 × 10^-2 = 123.45, and 0x40000000 | 7 with nibble 0 gives -7. rawField is
            /// passed by ref but not changed.
            /// </summary>
            private double doubleField(ref uint rawField, int fieldid)
            {
                double raw, scale, power;

                scale = 1.0;
                if ((rawField & 0x40000000) > 0) scale = -1.0;
                power = 1.0;
                if ((rawField & 0x80000000) > 0) power = -1.0;

                power *= (powersRaw >> (4 * fieldid)) & 0x000F;

                // The two flag bits are masked off first, leaving the 30-bit mantissa to be signed
                // and scaled.
                raw = ((double)(rawField & 0x3FFFFFFF)) * scale * Math.Pow(10.0, power);

                return raw;
            }

            /// <summary>
            /// Converts the double result, so the decimal passes through double arithmetic first
            /// rather than being built from the stored digits.
            /// </summary>
            private decimal deciamalField(ref uint rawField, int fieldid)
            {
                return (decimal)doubleField(ref rawField, fieldid);
            }
            /// <summary>
            /// Truncates the double toward zero before widening to decimal, so 1234.7 yields 1234
            /// and -3.9 yields -3.
            /// </summary>
            private decimal longField(ref uint rawField, int fieldid)
            {
                return (decimal)((long)(doubleField(ref rawField, fieldid)));
            }

            /// <summary>
            /// Each getter pairs a raw field with the nibble index packField used for it; the float
            /// variants narrow the double and can lose digits beyond about seven significant ones.
            /// </summary>
            public float OpenFloat
            {
                get
                {
                    return floatField(ref openRaw, 0);
                }
            }
            public double OpenDouble
            {
                get
                {
                    return doubleField(ref openRaw, 0);
                }
            }
            public decimal OpenDecimal
            {
                get
                {
                    return deciamalField(ref openRaw, 0);
                }
            }
            public float HighFloat
            {
                get
                {
                    return floatField(ref highRaw, 1);
                }
            }
            public double HighDouble
            {
                get
                {
                    return doubleField(ref highRaw, 1);
                }
            }
            public decimal HighDecimal
            {
                get
                {
                    return deciamalField(ref highRaw, 1);
                }
            }
            public float LowFloat
            {
                get
                {
                    return floatField(ref lowRaw, 2);
                }
            }
            public double LowDouble
            {
                get
                {
                    return doubleField(ref lowRaw, 2);
                }
            }
            public decimal LowDecimal
            {
                get
                {
                    return deciamalField(ref lowRaw, 2);
                }
            }
            public float CloseFloat
            {
                get
                {
                    return floatField(ref closeRaw, 3);
                }
            }
            public double CloseDouble
            {
                get
                {
                    return doubleField(ref closeRaw, 3);
                }
            }
            public decimal CloseDecimal
            {
                get
                {
                    return deciamalField(ref closeRaw, 3);
                }
            }
            public float VolumeFloat
            {
                get
                {
                    return floatField(ref volumeRaw, 4);
                }
            }
            public double VolumeDouble
            {
                get
                {
                    return doubleField(ref volumeRaw, 4);
                }
            }
            public decimal VolumeDecimal
            {
                get
                {
                    return deciamalField(ref volumeRaw, 4);
                }
            }
            /// <summary>
            /// VolumeLong and A1Long return whole numbers typed as decimal, with any fraction
            /// truncated.
            /// </summary>
            public decimal VolumeLong
            {
                get
                {
                    return longField(ref volumeRaw, 4);
                }
            }
            public float A1Float
            {
                get
                {
                    return floatField(ref a1Raw, 5);
                }
            }
            public double A1Double
            {
                get
                {
                    return doubleField(ref a1Raw, 5);
                }
            }
            public decimal A1Decimal
            {
                get
                {
                    return deciamalField(ref a1Raw, 5);
                }
            }
            public decimal A1Long
            {
                get
                {
                    return longField(ref a1Raw, 5);
                }
            }
        }

        /// <summary>
        /// Holds one asset's price records in list order; lookups are linear scans, and records are
        /// in date order only after SortOnDate.
        /// </summary>
        internal class ListPrice : List<RecPrice>
        {
            public int AssetID;

            public ListPrice(int assetID, int capacity)
            {
                AssetID = assetID;
                // A zero or negative capacity keeps the default, since a negative value assigned
                // to Capacity would throw.
                if (capacity > 0)
                    this.Capacity = capacity;
            }

            public RecPrice GetRec(CobraDateTimeRecordstatus jd)
            {
                // Returns the first record whose Jd equals jd; with no match, Find yields
                // default(RecPrice), an all-zero struct rather than null, so a miss is not
                // signalled separately.
                return base.Find(delegate(RecPrice r) { return r.Jd.Equals(jd); });
            }

            public void AddRec(RecPrice rec)
            {
                // Remove drops only the first element that the type's default equality treats as
                // equal, then rec is appended at the end, so the list is not date-ordered until
                // SortOnDate runs again.
                this.Remove(rec);
                this.Add(rec);
            }

            public void SortOnDate()
            {
                // Orders by Jd through its CompareTo; List.Sort is unstable, so records with equal
                // Jd may swap places.
                this.Sort(delegate(RecPrice r1, RecPrice r2) { return r1.Jd.CompareTo(r2.Jd); });
            }
        }

        /// <summary>
        /// Follows the ListPrice pattern for dilution records, matched and sorted by Exdate.
        /// </summary>
        internal class ListDilution : List<RecDilution>
        {
            public int AssetID;

            public ListDilution(int assetID, int capacity)
            {
                AssetID = assetID;
                if (capacity > 0)
                    this.Capacity = capacity;
            }

            public RecDilution GetRec(CobraDateTimeRecordstatus jd)
            {
                // Matches on Exdate; on a miss, Find returns the default value of RecDilution.
                return base.Find(delegate(RecDilution r) { return r.Exdate.Equals(jd); });
            }

            public void AddRec(RecDilution rec)
            {
                this.Remove(rec);
                this.Add(rec);
            }

            public void SortOnDate()
            {
                this.Sort(delegate(RecDilution r1, RecDilution r2) { return r1.Exdate.CompareTo(r2.Exdate); });
            }
        }

        /// <summary>
        /// Follows the same pattern keyed by IchId; SortOnDate here orders by IchId, not by any
        /// date.
        /// </summary>
        internal class ListICH : List<RecICH>
        {
            public int AssetID;

            public ListICH(int assetID, int capacity)
            {
                AssetID = assetID;
                if (capacity > 0)
                    this.Capacity = capacity;
            }

            public RecICH GetRec(int ichid)
            {
                return base.Find(delegate(RecICH r) { return r.IchId.Equals(ichid); });
            }

            public void AddRec(RecICH rec)
            {
                this.Remove(rec);
                this.Add(rec);
            }

            public void SortOnDate()
            {
                this.Sort(delegate(RecICH r1, RecICH r2) { return r1.IchId.CompareTo(r2.IchId); });
            }
        }

        /// <summary>
        /// Marshaled byte for byte to block index files with no padding, so field order and types
        /// fix the stored record, and Marshal.SizeOf of this class is the record length every
        /// loader and saver uses. Fjd and Ljd are the range that BloxSubList tests for overlap.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal class RecBlockIndex
        {
            public int BlockNr; // sequential: local[0]-blocksize, etc
            public int AssetID; // if zero, this block is unallocated
            public CobraDateTimeRecordstatus Fjd;
            public CobraDateTimeRecordstatus Ljd;
            public int RecCount;
            public double LastUpdated;
            public int reserved1;

            public RecBlockIndex()
            {
            }

            /// <summary>
            /// Creates a block owned by assetID with default dates and counts, as appended by the
            /// Get…BloxList4Writing methods.
            /// </summary>
            public RecBlockIndex(int blockNr, int assetID)
            {
                BlockNr = blockNr;
                AssetID = assetID;
            }
        }

        /// <summary>
        /// Block table for one database kind; the kind picks the file extension and is passed on to
        /// the sub-lists built from this list.
        /// </summary>
        internal class ListBlockIndex : List<RecBlockIndex>
        {
            public delegate void ProgressIncrementedEventHandler();

            public event ProgressIncrementedEventHandler ProgressIncremented;

            private string fileextension = ".bloxindex.cobra";
            private DbNameList bloxdbname = DbNameList.Price;

            public ListBlockIndex(DbNameList dbname)
            {
                // Dilutions gives ".dilutions.bloxindex.cobra", ICH gives ".ich.bloxindex.cobra",
                // and every other kind falls back to ".price.bloxindex.cobra".
                if (dbname == DbNameList.Dilutions)
                {
                    this.bloxdbname = DbNameList.Dilutions;
                    this.fileextension = ".dilutions" + this.fileextension;
                }
                else if (dbname == DbNameList.ICH)
                {
                    this.bloxdbname = DbNameList.ICH;
                    this.fileextension = ".ich" + this.fileextension;
                }
                else
                {
                    this.bloxdbname = DbNameList.Price;
                    this.fileextension = ".price" + this.fileextension;
                }
            }

            /// <summary>
            /// Replaces the list with the records stored at path plus the extension. The record
            /// count is the file length divided by the record size, so a trailing partial record is
            /// ignored; one pinned buffer is reused, and each record is unmarshaled into a new
            /// object.
            /// </summary>
            public void Load(string path)
            {
                path += fileextension;
                using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The list is cleared only after the file has opened, so a missing file throws
                    // and leaves the current contents in place.
                    this.Clear();
                    int filelen = (int)(new FileInfo(path)).Length;
                    int structLen = Marshal.SizeOf(typeof(RecBlockIndex));
                    int recs = filelen / structLen;
                    Byte[] data = new Byte[structLen];
                    GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
                    for (int i = 0; i < recs; ++i)
                    {
                        RecBlockIndex newRec = new RecBlockIndex();
                        f.Read(data, 0, structLen);
                        Marshal.PtrToStructure(h.AddrOfPinnedObject(), newRec);
                        this.Add(newRec);
                    }
                    h.Free();
                }
            }

            public void Save(string path)
            {
                // Writes to the main file name, with no journal suffix.
                Save(path, "");
            }

            public void Save(string path, string journalName)
            {
                // journalName comes after the extension, so a non-empty name writes a separate
                // file beside the main one.
                path = path + fileextension + journalName;
                // FileMode.Create truncates any existing file, so every save rewrites it whole;
                // WriteThrough asks the OS not to hold the writes in its cache.
                using (FileStream f = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, 65535, FileOptions.WriteThrough))
                {
                    int structLen = Marshal.SizeOf(typeof(RecBlockIndex));
                    Byte[] data = new Byte[structLen];
                    GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
                    foreach (RecBlockIndex t in this)
                    {
                        Marshal.StructureToPtr(t, h.AddrOfPinnedObject(), true);
                        f.Write(data, 0, structLen);
                        // ProgressIncremented fires once per block record written.
                        if (this.ProgressIncremented != null)
                            this.ProgressIncremented();
                    }
                    f.Flush();
                    h.Free();
                }
            }

            public void SortOnBlockIndex()
            {
                this.Sort(delegate(RecBlockIndex r1, RecBlockIndex r2) { return r1.BlockNr.CompareTo(r2.BlockNr); });
            }
            public void SortOnFjd()
            {
                this.Sort(delegate(RecBlockIndex r1, RecBlockIndex r2) { return r1.Fjd.CompareTo(r2.Fjd); });
            }

            public ListBlockIndex BloxSubList(int assetID)
            {
                // Takes all of the asset's blocks, because the bounds 0 and ulong.MaxValue pass
                // the date test for any block whose Fjd is below the maximum.
                return BloxSubList(assetID, new CobraDateTimeRecordstatus(0), new CobraDateTimeRecordstatus(ulong.MaxValue));
            }

            /// <summary>
            /// Selects the asset's blocks whose range overlaps fjd–ljd: Fjd before ljd, and either
            /// Ljd after fjd or Ljd raw 0, which counts as open-ended. The new list holds the same
            /// RecBlockIndex objects, so changes made through it show in this list, which the
            /// Get…BloxList4Writing methods rely on.
            /// </summary>
            public ListBlockIndex BloxSubList(int assetID, CobraDateTimeRecordstatus fjd, CobraDateTimeRecordstatus ljd)
            {
                List<RecBlockIndex> allAssetidRecs =
                    base.FindAll(delegate(RecBlockIndex r) { return (r.AssetID.Equals(assetID) && r.Fjd < ljd && (r.Ljd > fjd || r.Ljd.raw == 0)); });
                ListBlockIndex bloxList = new ListBlockIndex(bloxdbname);
                foreach (RecBlockIndex rec in allAssetidRecs)
                {
                    bloxList.Add(rec);
                }
                return bloxList;
            }

            public ListBlockIndex GetDilutionsBloxList4Writing(int assetID, int rexNeeded, Globs globs)
            {
                ListBlockIndex localBlox = BloxSubList(assetID);
                // Rounds up to whole blocks, so 250 records at 100 per block need 3.
                int bloxNeeded = (int)Math.Ceiling((double)rexNeeded / 1.0 / (double)globs.DilutionRexPerBlock);
                // If the asset already has enough blocks, nothing changes and all of them are
                // returned, even more than needed. Otherwise each current block is released by
                // zeroing its AssetID through the shared objects, and a full new set is appended,
                // numbered upward from the current Count; released blocks stay in the list.
                if (bloxNeeded > localBlox.Count)
                {
                    foreach (RecBlockIndex r in localBlox)
                    {
                        r.AssetID = 0;
                    }
                    int count = this.Count;
                    int high = count + bloxNeeded;
                    for (int i = count; i < high; ++i)
                    {
                        this.Add(new RecBlockIndex(i, assetID));
                    }
                }
                // Rebuilt from this list, so the result holds the newly appended blocks and not
                // the released ones.
                return BloxSubList(assetID);
            }

            /// <summary>
            /// Allocates in the same way as the dilution version, sized by ICHRexPerBlock.
            /// </summary>
            public ListBlockIndex GetICHBloxList4Writing(int assetID, int rexNeeded, Globs globs)
            {
                ListBlockIndex localBlox = BloxSubList(assetID);
                int bloxNeeded = (int)Math.Ceiling((double)rexNeeded / 1.0 / (double)globs.ICHRexPerBlock);
                if (bloxNeeded > localBlox.Count)
                {
                    foreach (RecBlockIndex r in localBlox)
                    {
                        r.AssetID = 0;
                    }
                    int count = this.Count;
                    int high = count + bloxNeeded;
                    for (int i = count; i < high; ++i)
                    {
                        this.Add(new RecBlockIndex(i, assetID));
                    }
                }
                return BloxSubList(assetID);
            }

            /// <summary>
            /// Allocates in the same way, sized by PriceRexPerBlock.
            /// </summary>
            public ListBlockIndex GetPriceBloxList4Writing(int assetID, int rexNeeded, Globs globs)
            {
                ListBlockIndex localBlox = BloxSubList(assetID);
                int bloxNeeded = (int)Math.Ceiling((double)rexNeeded / (double)globs.PriceRexPerBlock);
                if (bloxNeeded > localBlox.Count)
                {
                    foreach (RecBlockIndex r in localBlox)
                    {
                        r.AssetID = 0;
                    }
                    int count = this.Count;
                    int high = count + bloxNeeded;
                    for (int i = count; i < high; ++i)
                    {
                        this.Add(new RecBlockIndex(i, assetID));
                    }
                }
                return BloxSubList(assetID);
            }

            /// <summary>
            /// Returns Ljd of the asset's last block in the current list order, so the list needs
            /// ordering first, for example by SortOnFjd. An asset with no blocks makes the index
            /// -1, and the indexer throws ArgumentOutOfRangeException.
            /// </summary>
            public CobraDateTimeRecordstatus GetLjd(int assetID)
            {
                ListBlockIndex localBlox = BloxSubList(assetID);
                return localBlox[localBlox.Count - 1].Ljd;
            }

            /// <summary>
            /// Returns the asset's block numbers in the current list order.
            /// </summary>
            public List<int> getBlockNrs(int assetID)
            {
                ListBlockIndex localBlox = BloxSubList(assetID);
                List<int> retVal = new List<int>();
                foreach (RecBlockIndex r in localBlox)
                {
                    retVal.Add(r.BlockNr);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Price index entry for one asset; despite the layout attribute, ListAssetIndex writes it
        /// field by field, followed by the marshaled records of its nested Blox list, which starts
        /// empty.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal class RecAssetIndex
        {
            public int AssetID;
            public int RexNoPadding;
            public DateTime LastUpdated;            // DateTime
            public CobraDateTimeRecordstatus UnusedEightByteField; //unused in code but stored
            public int RexNoVol;
            public int RexPopulated;
            public ListBlockIndex Blox = new ListBlockIndex(DbNameList.Price);

            public RecAssetIndex()
            {
            }

            public RecAssetIndex(int aid)
            {
                this.AssetID = aid;
            }
        }
        /// <summary>
        /// Price index keyed by AssetID. The BinarySearch lookups are correct only while the list
        /// is sorted by AssetID; Save sorts it, and Load keeps the order found in the file.
        /// </summary>
        internal class ListAssetIndex : List<RecAssetIndex>
        {
            internal delegate void ProgressIncrementedEventHandler();

            internal event ProgressIncrementedEventHandler ProgressIncremented;

            private AssetComparer ac = new AssetComparer();

            private class AssetComparer : IComparer<RecAssetIndex>
            {
                #region IComparer<RecAssetIndex> Members

                /// <summary>
                /// Orders by AssetID and places null before any record, giving List.BinarySearch
                /// the total order it needs.
                /// </summary>
                public int Compare(RecAssetIndex x, RecAssetIndex y)
                {
                    if (x == null)
                    {
                        if (y == null)
                        {
                            return 0;
                        }
                        return -1;
                    }
                    else if (y == null)
                        return 1;
                    else
                        return (x.AssetID.CompareTo(y.AssetID));
                }

                #endregion
            }

            /// <summary>
            /// Returns the position of the record with the same AssetID, or a negative number whose
            /// bitwise complement is the insertion point.
            /// </summary>
            public int FindAssetIndex(RecAssetIndex findRec)
            {
                return this.BinarySearch(findRec, ac);
            }

            public RecAssetIndex FindAssetObject(RecAssetIndex findrec)
            {
                int idx = this.BinarySearch(findrec, ac);
                if (idx < 0) return null;
                return this[idx];
            }

            public void SortOnAssetid()
            {
                this.Sort(delegate(RecAssetIndex r1, RecAssetIndex r2) { return r1.AssetID.CompareTo(r2.AssetID); });
            }

            private string fileextension = ".price.index.cobra";

            /// <summary>
            /// Reads the layout Save writes: an Int32 asset count, then for each asset its AssetID,
            /// RexNoPadding, LastUpdated as DateTime.ToBinary, eight raw bytes, RexNoVol,
            /// RexPopulated, a block count and that many marshaled block records. A file that ends
            /// early makes the fixed-size reads throw EndOfStreamException.
            /// </summary>
            public void Load(string path)
            {
                path += fileextension;
                using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (BinaryReader r = new BinaryReader(f))
                    {
                        int structLen = Marshal.SizeOf(typeof(RecBlockIndex));
                        GCHandle h;
                        int assetidxlen = r.ReadInt32();
                        // The list is cleared only after the count is read, so an unreadable
                        // header leaves the earlier contents.
                        this.Clear();
                        for (int i = 0; i < assetidxlen; ++i)
                        {
                            RecAssetIndex newRec = new RecAssetIndex();
                            newRec.AssetID = r.ReadInt32();
                            newRec.RexNoPadding = r.ReadInt32();
                            Int64 ld = r.ReadInt64();
                            // A ToBinary value keeps the ticks in its low 62 bits and the kind in
                            // the top two; if the ticks are out of range or FromBinary rejects the
                            // value, LastUpdated falls back to the current UTC time instead of
                            // failing the load.
                            if ((ld & 0x3FFFFFFFFFFFFFFF) >= DateTime.MinValue.Ticks && (ld & 0x3FFFFFFFFFFFFFFF) <= DateTime.MaxValue.Ticks)
                            {
                                try
                                {
                                    newRec.LastUpdated = DateTime.FromBinary(ld);
                                }
                                catch
                                {
                                    newRec.LastUpdated = DateTime.UtcNow;
                                }
                            }
                            else
                            {
                                newRec.LastUpdated = DateTime.UtcNow;
                            }
                            newRec.UnusedEightByteField.raw = r.ReadUInt64();
                            newRec.RexNoVol = r.ReadInt32();
                            newRec.RexPopulated = r.ReadInt32();
                            int bloxlen = r.ReadInt32();
                            for (int q = 0; q < bloxlen; ++q)
                            {
                                RecBlockIndex newBlox = new RecBlockIndex();
                                // Each block gets its own array from ReadBytes, pinned only long
                                // enough to unmarshal it.
                                h = GCHandle.Alloc(r.ReadBytes(structLen), GCHandleType.Pinned);
                                Marshal.PtrToStructure(h.AddrOfPinnedObject(), newBlox);
                                h.Free();
                                newRec.Blox.Add(newBlox);
                            }
                            this.Add(newRec);
                        }
                    }
                }
            }

            public void Save(string path)
            {
                Save(path, "");
            }

            /// <summary>
            /// Sorts the list in place by AssetID before writing, which changes its order for
            /// callers and keeps the file sorted for BinarySearch after a later Load. One pinned
            /// buffer is reused for every block record.
            /// </summary>
            public void Save(string path, string journalName)
            {
                this.SortOnAssetid();
                int structLen = Marshal.SizeOf(typeof(RecBlockIndex));
                Byte[] data = new Byte[structLen];
                GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
                path = path + fileextension + journalName;
                using (FileStream f = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, 65535, FileOptions.WriteThrough))
                {
                    using (BinaryWriter w = new BinaryWriter(f))
                    {
                        w.Write(this.Count);
                        foreach (RecAssetIndex r in this)
                        {
                            w.Write(r.AssetID);
                            w.Write(r.RexNoPadding);
                            w.Write(r.LastUpdated.ToBinary());
                            w.Write(r.UnusedEightByteField.raw);
                            w.Write(r.RexNoVol);
                            w.Write(r.RexPopulated);
                            w.Write(r.Blox.Count);
                            // Progress fires once per asset, after its header and before its
                            // blocks.
                            if (this.ProgressIncremented != null)
                                this.ProgressIncremented();
                            foreach (RecBlockIndex s in r.Blox)
                            {
                                Marshal.StructureToPtr(s, h.AddrOfPinnedObject(), true);
                                w.Write(data);
                            }
                        }
                        w.Flush();
                        f.Flush();
                    }
                }
                h.Free();

            }

            /// <summary>
            /// Returns RexPopulated, or -1 when the asset is absent, so a missing asset and an
            /// empty one stay distinct.
            /// </summary>
            public int TotalRex(int assetID)
            {
                int result = -1;
                RecAssetIndex r = this.GetAidRec(assetID);
                if (r != null) result = r.RexPopulated;
                return result;
            }

            /// <summary>
            /// Searches with a temporary key record and returns null on a miss; the upper-bound
            /// test always holds for a non-negative BinarySearch result.
            /// </summary>
            public RecAssetIndex GetAidRec(int assetID)
            {
                RecAssetIndex keyobj = new RecAssetIndex(assetID);
                int objindex = this.BinarySearch(keyobj, ac);
                RecAssetIndex result = null;
                if (objindex >= 0 && objindex < this.Count)
                {
                    result = this[objindex];
                }
                return result;
            }
        }

        /// <summary>
        /// Dilution index entry for one asset, holding the count of dilutions and the asset's
        /// dilution block list.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal class RecDilutionIndex
        {
            public int AssetID;
            public int DilutionsPopulated;
            public ListBlockIndex Blox = new ListBlockIndex(DbNameList.Dilutions);

            public RecDilutionIndex()
            {
            }

            public RecDilutionIndex(int aid)
            {
                this.AssetID = aid;
            }
        }
        /// <summary>
        /// Field initializers give a new instance ids of -1, ExDate at DateTime.MinValue, both
        /// factors 1, distributions 0, empty reasons, and DilType and Recordstatus 1.
        /// </summary>
        [Serializable]
        internal class RecDilutionEx
        {
            public int DilId = -1;
            public int AssetId = -1;
            public DateTime ExDate = DateTime.MinValue;
            public int DilType = 1;
            public double DilFact = 1;
            public double TrDilFact = 1;
            public string Reason = "";
            public string TrReason = "";
            public double SpecialDistribution = 0;
            public double TotalDistribution = 0;
            public int Recordstatus = 1;
        }
        /// <summary>
        /// Dilution index keyed by AssetID; it mirrors ListAssetIndex with a shorter per-asset
        /// header.
        /// </summary>
        internal class ListDilutionIndex : List<RecDilutionIndex>
        {
            public delegate void ProgressIncrementedEventHandler();

            public event ProgressIncrementedEventHandler ProgressIncremented;

            private DilutionComparer dc = new DilutionComparer();

            private class DilutionComparer : IComparer<RecDilutionIndex>
            {
                #region IComparer<RecDilutionIndex> Members

                public int Compare(RecDilutionIndex x, RecDilutionIndex y)
                {
                    if (x == null)
                    {
                        if (y == null)
                        {
                            return 0;
                        }
                        return -1;
                    }
                    else if (y == null)
                        return 1;
                    else
                        return (x.AssetID.CompareTo(y.AssetID));
                }

                #endregion
            }

            /// <summary>
            /// Binary search with dc; Load and Save leave the list sorted by AssetID, but records
            /// added between them need SortOnAssetid before searching.
            /// </summary>
            public RecDilutionIndex FindDilutionObject(RecDilutionIndex findRec)
            {
                int idx = this.BinarySearch(findRec, dc);
                if (idx < 0) return null;
                return this[idx];
            }

            public int FindDilutionIndex(RecDilutionIndex findRec)
            {
                return this.BinarySearch(findRec, dc);
            }

            public void SortOnAssetid()
            {
                this.Sort(delegate(RecDilutionIndex r1, RecDilutionIndex r2) { return r1.AssetID.CompareTo(r2.AssetID); });
            }


            private string fileextension = ".dilutions.index.cobra";

            /// <summary>
            /// File layout: an Int32 count, then for each asset its AssetID, DilutionsPopulated, a
            /// block count and the marshaled block records.
            /// </summary>
            public void Load(string path)
            {
                path += fileextension;
                using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (BinaryReader r = new BinaryReader(f))
                    {
                        int structLen = Marshal.SizeOf(typeof(RecBlockIndex));
                        GCHandle h;
                        int assetidxlen = r.ReadInt32();
                        this.Clear();
                        for (int i = 0; i < assetidxlen; ++i)
                        {
                            RecDilutionIndex newRec = new RecDilutionIndex();
                            newRec.AssetID = r.ReadInt32();
                            newRec.DilutionsPopulated = r.ReadInt32();
                            int bloxlen = r.ReadInt32();
                            for (int q = 0; q < bloxlen; ++q)
                            {
                                RecBlockIndex newBlox = new RecBlockIndex();
                                h = GCHandle.Alloc(r.ReadBytes(structLen), GCHandleType.Pinned);
                                Marshal.PtrToStructure(h.AddrOfPinnedObject(), newBlox);
                                h.Free();
                                newRec.Blox.Add(newBlox);
                            }
                            this.Add(newRec);
                        }
                    }
                }
                // Unlike ListAssetIndex.Load, this sorts after reading, so binary searches work
                // even on an unsorted file.
                this.Sort(delegate(RecDilutionIndex p1, RecDilutionIndex p2) { return p1.AssetID.CompareTo(p2.AssetID); });
            }

            public void Save(string path)
            {
                Save(path, "");
            }
            public void Save(string path, string journalName)
            {
                this.SortOnAssetid();
                int structLen = Marshal.SizeOf(typeof(RecBlockIndex));
                Byte[] data = new Byte[structLen];
                GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
                path = path + fileextension + journalName;
                using (FileStream f = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, 65535, FileOptions.WriteThrough))
                {
                    using (BinaryWriter w = new BinaryWriter(f))
                    {
                        w.Write(this.Count);
                        foreach (RecDilutionIndex r in this)
                        {
                            w.Write(r.AssetID);
                            w.Write(r.DilutionsPopulated);
                            // Here progress fires before the block count is written; the bytes in
                            // the file are the same either way.
                            if (this.ProgressIncremented != null)
                                this.ProgressIncremented();
                            w.Write(r.Blox.Count);
                            foreach (RecBlockIndex s in r.Blox)
                            {
                                Marshal.StructureToPtr(s, h.AddrOfPinnedObject(), true);
                                w.Write(data);
                            }
                        }
                        w.Flush();
                        f.Flush();
                    }
                }
                h.Free();

            }
            /// <summary>
            /// Returns DilutionsPopulated, or -1 when the asset has no entry.
            /// </summary>
            public int TotalRex(int assetID)
            {
                int result = -1;
                RecDilutionIndex r = this.GetAidRec(assetID);
                if (r != null) result = r.DilutionsPopulated;
                return result;
            }

            /// <summary>
            /// A linear Find, so it works in any list order; it returns null when the asset is
            /// absent.
            /// </summary>
            public RecDilutionIndex GetAidRec(int assetID)
            {
                return this.Find(delegate(RecDilutionIndex r) { return r.AssetID == assetID; });
            }
        }

        /// <summary>
        /// ICH index entry for one asset, holding the count of ICH records and the asset's ICH
        /// block list.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal class RecICHIndex
        {
            public int AssetID;
            public int IchPopulated;
            public ListBlockIndex Blox = new ListBlockIndex(DbNameList.ICH);

            public RecICHIndex()
            {
            }

            public RecICHIndex(int aid)
            {
                this.AssetID = aid;
            }
        }
        /// <summary>
        /// ICH record with start and end dates and a status; there are no initializers, so a new
        /// instance starts with zero ids and status.
        /// </summary>
        [Serializable]
        internal class RecICHEx
        {
            public int IchId;
            public int IndexAssetId;
            public int AssetId;
            public CobraDateTimeRecordstatus StartDate;
            public CobraDateTimeRecordstatus EndDate;
            public int RecordStatus;
        }
        internal partial class ListICHIndex : List<RecICHIndex>
        {
            public event ProgressIncrementedEventHandler ProgressIncremented;

            /// <summary>
            /// Binary search with ichc; the result is meaningful only while the list is ordered as
            /// ichc compares, and SortOnAssetid orders it by AssetID. Returns null on a miss.
            /// </summary>
            public RecICHIndex FindICHObject(RecICHIndex findRec)
            {
                int idx = this.BinarySearch(findRec, ichc);
                if (idx < 0) return null;
                return this[idx];
            }

            public int FindICHIndex(RecICHIndex findRec)
            {
                // Returns the matching position, or a negative number whose bitwise complement is
                // the insertion point.
                return this.BinarySearch(findRec, ichc);
            }

            public void SortOnAssetid()
            {
                this.Sort(delegate(RecICHIndex r1, RecICHIndex r2) { return r1.AssetID.CompareTo(r2.AssetID); });
            }
        }
    }
}
