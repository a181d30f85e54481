using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        #region Internal Functions
        /// <summary>
        /// Committing means deleting this table's pending .bloc and .control cache files, the data
        /// file first. If the first delete fails, the control file is left in place and false is
        /// returned. Files that are already gone count as success.
        /// </summary>
        private bool commitWorkingDataBlock(RecAssetIndex ai, String tablename)
        {
            String cachelocation = String.Format("{0}_cache\\", NgdbPath);
            String path = Path.Combine(cachelocation, "_cache." + DbName + "." + tablename + ".bloc");
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            {
                Console.WriteLine("Unable to commit (delete) " + DbName + "(" + tablename + ") Bloc Data file");
                return false;                
            }
            path = Path.Combine(cachelocation, "_cache." + DbName + "." + tablename + ".control");
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            {
                Console.WriteLine("Unable to commit (delete) " + DbName + "(" + tablename + ") block control file file");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns, for every asset in the dilution index, the last record read from its blocks,
        /// keyed by asset id. Assets whose blocks yield nothing are left out. All assets share one
        /// open file stream.
        /// </summary>
        private SortedList<int, RecDilDividendFactor> getRawCobraLastDilutionsAdded()
        {
            SortedList<int, RecDilDividendFactor> balancer = new SortedList<int, RecDilDividendFactor>();
            if (dilutionIdx == null)
            {
                return balancer;
            }

            ListDilution baseDilutionList;

            FileStream cobraDilutionFs;
            using (cobraDilutionFs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                foreach (RecDilutionIndex dliRec in dilutionIdx)
                {
                    // The list is created before the null check, so dliRec.AssetID is read first;
                    // the null test below does not guard that read.
                    baseDilutionList = new ListDilution(dliRec.AssetID, -1);
                    if (dliRec != null && dliRec.Blox.Count > 0)
                    {
                        int dilbloxcount = dliRec.Blox.Count;
                        for (int counterbr = 0; counterbr < dilbloxcount; counterbr++)
                        {
                            RecBlockIndex br = dliRec.Blox[counterbr];
                            readDilutionBlockUnsafe(br, ref baseDilutionList, ref cobraDilutionFs);
                        }
                        if (baseDilutionList.Count > 0)
                        {
                            RecDilDividendFactor balanceritem = new RecDilDividendFactor
                            {
                                Assetid = dliRec.AssetID,
                                dilFactorPrice = baseDilutionList[baseDilutionList.Count - 1].DilFact,
                                exDate = baseDilutionList[baseDilutionList.Count - 1].Exdate.DateTime,
                                SpecialDistribution = baseDilutionList[baseDilutionList.Count - 1].SpecialDistribution,
                                TotalDistribution = baseDilutionList[baseDilutionList.Count - 1].TotalDistribution,
                            };
                            balancer.Add(balanceritem.Assetid, balanceritem);
                        }
                    }
                }
            }
            return balancer;
        }

        /// <summary>
        /// Builds per-ex-date adjustment factors for one asset from every dilution block listed in
        /// its index entry. Returns an empty list when there is no dilution index or the asset has
        /// no entry in it.
        /// </summary>
        private SortedList<DateTime, RecDilDividendFactor> getCobraDilutionDividendList(int assetID, AdjustmentType AdjType)
        {
            SortedList<DateTime, RecDilDividendFactor> balancer = new SortedList<DateTime, RecDilDividendFactor>();
            if (dilutionIdx == null)
            {
                return balancer;
            }
            ListDilution baseDilutionList;
            RecDilutionIndex dliRec = dilutionIdx.FindDilutionObject(new RecDilutionIndex(assetID));
            if (dliRec == null)
            {
                return balancer;
            }

            baseDilutionList = new ListDilution(assetID, -1);

            FileStream cobraDilutionFs;
            using (cobraDilutionFs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (dliRec != null && dliRec.Blox.Count > 0)
                {
                    int dilbloxcount = dliRec.Blox.Count;
                    for (int counterbr = 0; counterbr < dilbloxcount; counterbr++)
                    {
                        RecBlockIndex br = dliRec.Blox[counterbr];
                        readDilutionBlockUnsafe(br, ref baseDilutionList, ref cobraDilutionFs);
                    }
                }
            }

            foreach (RecDilution dil in baseDilutionList)
            {
                RecDilDividendFactor balanceritem;
                // Ex-dates before minStartDate are dropped here. Their factors therefore never
                // enter the cumulative products computed below.
                if (dil.Exdate.DateTime >= minStartDate)
                {
                    if (dil.Exdate.RecordStatus == 1)
                    {
                        // Records with a zero factor in either field are skipped. Multiplying by
                        // zero would set every cumulative factor from this date backwards to zero.
                        if (dil.DilFact != 0 && dil.TrDilFact != 0)
                        {
                            // Several dilution records can share one ex-date. Their factors are
                            // multiplied into a single entry, so two 0.5 splits on the same day
                            // give a price factor of 0.25.
                            if (balancer.ContainsKey(dil.Exdate.DateTime))
                            {
                                balanceritem = balancer[dil.Exdate.DateTime];
                            }
                            else
                            {
                                balanceritem = new RecDilDividendFactor
                                {
                                    exDate = dil.Exdate.DateTime,
                                    entitleDate = dil.Entitledate.DateTime,
                                    dilFactorPrice = 1,
                                    dilFactorVolume = 1,
                                    cumdilFactorPrice = 1,
                                    cumdilFactorVolume = 1,
                                    TotalDistribution = 0,
                                    SpecialDistribution = 0
                                };
                            }
                            // Distribution amounts are taken only from special-distribution
                            // records whose total-return factor is not 1. A later record on the
                            // same date overwrites the earlier amounts; they are not added
                            // together. The ordinary part is the total minus the special.
                            if (dil.DilType == (Byte)DilutionType.tSpecialDistribution && dil.TrDilFact != 1)
                            {
                                balanceritem.SpecialDistribution = dil.SpecialDistribution;
                                balanceritem.TotalDistribution = dil.TotalDistribution;
                                balanceritem.OrdinaryDistribution = balanceritem.TotalDistribution - balanceritem.SpecialDistribution;
                            }
                            // Accounting factors always adjust the price factor, whatever
                            // adjustment type is asked for, and they never touch the volume
                            // factor.
                            if (dil.DilType == (Byte)DilutionType.tAccountingFactor)
                            {
                                balanceritem.dilFactorPrice *= dil.DilFact;
                            }
                            else
                            {
                                // The adjustment types differ only in which dilution types they
                                // apply and which factor they use. Capital applies only types
                                // below special distribution. CapitalSpecial also applies special
                                // distributions. TotalReturn applies the same types using
                                // TrDilFact. None leaves the factors at 1.
                                switch (AdjType)
                                {
                                    case AdjustmentType.None:
                                        break;
                                    case AdjustmentType.Capital:
                                        if (dil.DilType < (Byte)DilutionType.tSpecialDistribution)
                                        {
                                            balanceritem.dilFactorPrice *= dil.DilFact;
                                            balanceritem.dilFactorVolume *= dil.DilFact;
                                        }
                                        break;
                                    case AdjustmentType.CapitalSpecial:
                                        if (dil.DilType <= (Byte)DilutionType.tSpecialDistribution)
                                        {
                                            balanceritem.dilFactorPrice *= dil.DilFact;
                                            balanceritem.dilFactorVolume *= dil.DilFact;
                                        }
                                        break;
                                    case AdjustmentType.TotalReturn:
                                        if (dil.DilType <= (Byte)DilutionType.tSpecialDistribution)
                                        {
                                            balanceritem.dilFactorPrice *= dil.TrDilFact;
                                            balanceritem.dilFactorVolume *= dil.TrDilFact;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // Stores the entry again under its ex-date. This adds it the first
                            // time a date is seen; for a date already present it writes back the
                            // same entry.
                            balancer[balanceritem.exDate] = balanceritem;
                        }
                    }
                }
            }
            if (balancer.Count > 0)
            {
                double dilfactorIter = (double)1;
                double dilVolumefactorIter = (double)1;
                int valuesLength = balancer.Count - 1;
                // Walks from the latest ex-date back to the earliest, so each entry's cumulative
                // factor is the product of its own factor and every later one. With factors 0.5
                // and 0.8 on two dates, the later date gets 0.8 and the earlier gets 0.5 × 0.8 =
                // 0.4.
                for (int counter = valuesLength; counter >= 0; counter--)
                {
                    dilfactorIter *= balancer.Values[counter].dilFactorPrice;
                    dilVolumefactorIter *= balancer.Values[counter].dilFactorPrice;

                    // These writes reach the stored objects because SortedList.Values returns the
                    // entries themselves, and RecDilDividendFactor is built with an object
                    // initializer and kept by reference in the list.
                    balancer.Values[counter].cumdilFactorPrice = dilfactorIter;
                    balancer.Values[counter].cumdilFactorVolume = dilVolumefactorIter;


                    // Distributions are rescaled by the cumulative factor at their own ex-date,
                    // which already includes that date's factor. A distribution of 2.0 on the date
                    // whose cumulative factor is 0.4 becomes 0.8.
                    balancer.Values[counter].TotalDistribution *= balancer.Values[counter].cumdilFactorPrice;
                    balancer.Values[counter].SpecialDistribution *= balancer.Values[counter].cumdilFactorPrice;
                    balancer.Values[counter].OrdinaryDistribution *= balancer.Values[counter].cumdilFactorPrice;
                }
            }
            return balancer;
        }
        /// <summary>
        /// Returns each distinct index asset id that has an active membership record for this
        /// asset, in the order first seen. The result is empty if the asset has no entry.
        /// </summary>
        private List<int> getCobraICHindexassetids(int assetID)
        {
            List<int> indexassetids = new List<int>();
            RecICHIndex ichRec = ICHIdx.FindICHObject(new RecICHIndex(assetID));

            ListICH baseICHList;

            baseICHList = new ListICH(assetID, -1);

            FileStream cobraICHFs;
            using (cobraICHFs = new FileStream(cobraICHDBPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (ichRec != null && ichRec.Blox.Count > 0)
                {
                    int bloxcount = ichRec.Blox.Count;
                    for (int counterbr = 0; counterbr < bloxcount; counterbr++)
                    {
                        RecBlockIndex br = ichRec.Blox[counterbr];
                        readICHBlockUnsafe(br, ref baseICHList, ref cobraICHFs);
                    }
                }
            }

            foreach (RecICH ich in baseICHList)
            {
                if (ich.StartDate.RecordStatus == 1 && !indexassetids.Contains(ich.IndexAssetId))
                {
                    indexassetids.Add(ich.IndexAssetId);
                }
            }
            return indexassetids;
        }
        /// <summary>
        /// The caller checks that the asset is in the membership index before calling. ICHIdx is
        /// used here without a null check.
        /// </summary>
        private SortedList<DateTime, RecICH> getCobraICHList(int assetID, int indexassetid)
        {
            SortedList<DateTime, RecICH> balancer = new SortedList<DateTime, RecICH>();
            RecICHIndex ichRec = ICHIdx.FindICHObject(new RecICHIndex(assetID));

            ListICH baseICHList;

            baseICHList = new ListICH(assetID, -1);

            FileStream cobraICHFs;
            using (cobraICHFs = new FileStream(cobraICHDBPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (ichRec != null && ichRec.Blox.Count > 0)
                {
                    int bloxcount = ichRec.Blox.Count;
                    for (int counterbr = 0; counterbr < bloxcount; counterbr++)
                    {
                        RecBlockIndex br = ichRec.Blox[counterbr];
                        readICHBlockUnsafe(br, ref baseICHList, ref cobraICHFs);
                    }
                }
            }

            foreach (RecICH ich in baseICHList)
            {
                // Only active records (status 1) for the requested index asset are kept. Because
                // the list is keyed by start date, periods come out in ascending start order,
                // which the walk in processCobraICHTable relies on.
                if (ich.StartDate.RecordStatus == 1 && ich.IndexAssetId == indexassetid)
                {
                    if (!balancer.ContainsKey(ich.StartDate.DateTime))
                    {
                        balancer[ich.StartDate.DateTime] = ich;
                    }
                    else
                    {
                        // When two periods start on the same date, the one with the later end date
                        // is kept, so one start date maps to one period.
                        if (balancer[ich.StartDate.DateTime].EndDate < ich.EndDate)
                        {
                            balancer[ich.StartDate.DateTime] = ich;
                        }
                    }

                }
            }
            return balancer;
        }

        /// <summary>
        /// Returns false when the block holds no valid record on or before fjd. In that case
        /// lastClose stays 0 and haveValidLastClose stays false. The block read is appended to
        /// basePriceList as a side effect.
        /// </summary>
        private bool findFirstValidPriceRecord(out Double lastClose, CobraDateTimeRecordstatus fjd, int blockIndexPointer, ListBlockIndex aiblox, out bool haveValidLastClose, ref ListPrice basePriceList, ref FileStream cobraPriceFs, PaddingType? padding = null)
        {

            RecBlockIndex br = aiblox[blockIndexPointer];
            readPriceBlockUnsafe(br, ref basePriceList, ref cobraPriceFs, padding);
            bool gotValidData = false;
            haveValidLastClose = false;
            lastClose = 0;
            if (basePriceList.Count > 0)
            {
                // Scans the block from its last record backwards. A valid record exactly on fjd
                // means no earlier close is needed. The first valid record before fjd supplies the
                // close carried into the range. Valid here means status from 1 to 17.
                for (int pricecounter = basePriceList.Count - 1; pricecounter >= 0; pricecounter--)
                {
                    if (basePriceList[pricecounter].Jd == fjd && basePriceList[pricecounter].Jd.RecordStatus > 0 && basePriceList[pricecounter].Jd.RecordStatus < 18)
                    {
                        gotValidData = true;
                        haveValidLastClose = false;
                        break;
                    }
                    if (basePriceList[pricecounter].Jd < fjd && basePriceList[pricecounter].Jd.RecordStatus > 0 && basePriceList[pricecounter].Jd.RecordStatus < 18)
                    {
                        gotValidData = true;
                        haveValidLastClose = true;
                        lastClose = basePriceList[pricecounter].Cl;
                        break;
                    }
                }
            }
            return gotValidData;
        }

        #endregion
        #region Marshalers
        /// <summary>
        /// Reinterprets each recSize-byte slice of the buffer as one RecPrice. The buffer must hold
        /// at least count × recSize bytes, and recSize must be at least the struct's size, or the
        /// read runs past the slice.
        /// </summary>
        private static RecPrice[] GetMyPriceStruct(ref byte[] buffer, int count, int recSize)
        {
            RecPrice[] result = new RecPrice[count];
            unsafe
            {
                fixed (byte* ptr = &buffer[0])
                {
                    for (int i = 0; i < count; i++)
                    {
                        RecPrice* p = (RecPrice*)(ptr + (recSize * i));
                        result[i] = new RecPrice();
                        result[i] = *p;
                    }
                }
            }
            return result;
        }

        private static RecDilution[] GetMyDilutionStruct(ref byte[] buffer, int count, int recSize)
        {
            RecDilution[] result = new RecDilution[count];
            unsafe
            {
                // Records are read from a fresh copy of the buffer, so the caller's array is not
                // pinned while the struct copies are made.
                byte[] localcopy = new byte[buffer.Length];
                fixed (byte* lcptr = &localcopy[0])
                {
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        lcptr[i] = buffer[i];
                    }
                    for (int i = 0; i < count; i++)
                    {
                        RecDilution* p = (RecDilution*)(lcptr + (recSize * i));
                        result[i] = new RecDilution();
                        result[i] = *p;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// On a match, blockoffset receives the byte offset of the record inside the block; for
        /// example, record 5 with 64-byte records gives 320. Otherwise it is left unchanged and the
        /// method returns false.
        /// </summary>
        private static bool FindDilutionIdBlockOffset(ref byte[] buffer, int count, int recSize, int dilutionid, ref int blockoffset)
        {
            bool rc = false;
            unsafe
            {
                byte[] localcopy = new byte[buffer.Length];
                fixed (byte* lcptr = &localcopy[0])
                {
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        lcptr[i] = buffer[i];
                    }
                    for (int i = 0; i < count; i++)
                    {
                        RecDilution* p = (RecDilution*)(lcptr + (recSize * i));
                        if (p->DilId == dilutionid)
                        {
                            blockoffset = (recSize * i);
                            rc = true;
                            break;
                        }
                    }
                }
            }
            return rc;
        }
        private static RecICH[] GetMyICHStruct(ref byte[] buffer, int count, int recSize)
        {
            RecICH[] result = new RecICH[count];
            unsafe
            {
                byte[] localcopy = new byte[buffer.Length];
                fixed (byte* lcptr = &localcopy[0])
                {
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        lcptr[i] = buffer[i];
                    }
                    for (int i = 0; i < count; i++)
                    {
                        RecICH* p = (RecICH*)(lcptr + (recSize * i));
                        result[i] = new RecICH();
                        result[i] = *p;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same search as FindDilutionIdBlockOffset, matched on IchId in membership records.
        /// </summary>
        private static bool FindIchIdBlockOffset(ref byte[] buffer, int count, int recSize, int ichid, ref int blockoffset)
        {
            bool rc = false;
            unsafe
            {
                byte[] localcopy = new byte[buffer.Length];
                fixed (byte* lcptr = &localcopy[0])
                {
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        lcptr[i] = buffer[i];
                    }
                    for (int i = 0; i < count; i++)
                    {
                        RecICH* p = (RecICH*)(lcptr + (recSize * i));
                        if (p->IchId == ichid)
                        {
                            blockoffset = (recSize * i);
                            rc = true;
                            break;
                        }
                    }
                }
            }
            return rc;
        }
        #endregion
        #region Read 
        private void readPriceBlockUnsafe(RecBlockIndex br, ref ListPrice basePriceList, ref FileStream cobraPriceFs, PaddingType? padding = null)
        {

            // Blocks sit at fixed positions: block number times the block size. The cast to Int64
            // comes before the multiply so offsets past 2 GB do not overflow. Block 3 with a
            // 4096-byte block starts at 12288.
            Int64 cobraTableOffset = (Int64)br.BlockNr * (Int64)globs.PriceBlockSize;
            // Reads only the record area, records per block × record size, which can be shorter
            // than the spacing between blocks used for the offset.
            int priceBlockSize = globs.PriceRexPerBlock * globs.PriceRecSize;
            cobraPriceFs.Seek(cobraTableOffset, System.IO.SeekOrigin.Begin);
            byte[] buffer = new byte[priceBlockSize];
            cobraPriceFs.Read(buffer, 0, priceBlockSize);
            // Only records that pass addValidRange are kept. The _ALL variant below keeps every
            // slot, including empty ones.
            addValidRange(ref basePriceList, GetMyPriceStruct(ref buffer, globs.PriceRexPerBlock, globs.PriceRecSize).ToList<RecPrice>(), padding);
        }
        private void readPriceBlockUnsafe_ALL(RecBlockIndex br, ref ListPrice basePriceList, ref FileStream cobraPriceFs)
        {

            Int64 cobraTableOffset = (Int64)br.BlockNr * (Int64)globs.PriceBlockSize;
            int priceBlockSize = globs.PriceRexPerBlock * globs.PriceRecSize;
            cobraPriceFs.Seek(cobraTableOffset, System.IO.SeekOrigin.Begin);
            byte[] buffer = new byte[priceBlockSize];
            cobraPriceFs.Read(buffer, 0, priceBlockSize);
            addEntirePriceRange(ref basePriceList, GetMyPriceStruct(ref buffer, globs.PriceRexPerBlock, globs.PriceRecSize).ToList<RecPrice>());

        }
        /// <summary>
        /// Appends every slot of the buffer as a RecPrice, with no status filter. Indexing from the
        /// starting count writes each record into the slot just added for it.
        /// </summary>
        private unsafe void addEntirePriceRangeDirectly(ref ListPrice basePriceList, byte[] buffer, int count, int recSize)
        {
            int basePriceListCount = basePriceList.Count;
            fixed (byte* ptr = &buffer[0])
            {
                for (int i = 0; i < count; i++)
                {
                    RecPrice* p = (RecPrice*)(ptr + (recSize * i));
                    basePriceList.Add(new RecPrice());
                    basePriceList[basePriceListCount + i] = *p;
                }
            }
        }

        private void readDilutionBlockUnsafe_ALL(RecBlockIndex br, ref ListDilution baseDilutionList, ref FileStream cobraDilFs)
        {
            Int64 cobraTableOffset = (Int64)br.BlockNr * (Int64)globs.DilutionBlockSize;
            int dilutionBlockSize = globs.DilutionRexPerBlock * globs.DilutionRecSize;
            cobraDilFs.Seek(cobraTableOffset, System.IO.SeekOrigin.Begin);
            byte[] buffer = new byte[dilutionBlockSize];
            cobraDilFs.Read(buffer, 0, dilutionBlockSize);
            addEntireDilutionRange(ref baseDilutionList, GetMyDilutionStruct(ref buffer, globs.DilutionRexPerBlock, globs.DilutionRecSize).ToList<RecDilution>());
        }
        private void readICHBlockUnsafe_ALL(RecBlockIndex br, ref ListICH baseICHList, ref FileStream cobraICHFs)
        {
            Int64 cobraTableOffset = (Int64)br.BlockNr * (Int64)globs.ICHBlockSize;
            int ICHBlockSize = globs.ICHRexPerBlock * globs.ICHRecSize;
            cobraICHFs.Seek(cobraTableOffset, System.IO.SeekOrigin.Begin);
            byte[] buffer = new byte[ICHBlockSize];
            cobraICHFs.Read(buffer, 0, ICHBlockSize);
            addEntireICHRange(ref baseICHList, GetMyICHStruct(ref buffer, globs.ICHRexPerBlock, globs.ICHRecSize).ToList<RecICH>());
        }

        private void addEntirePriceRange(ref ListPrice basePrList, List<RecPrice> newrecordslist)
        {
            foreach (var newrecord in newrecordslist)
            {
                basePrList.Add(newrecord);
            }
        }
        private void addEntireDilutionRange(ref ListDilution baseDilList, List<RecDilution> newrecordslist)
        {
            foreach (var newrecord in newrecordslist)
            {
                baseDilList.Add(newrecord);
            }
        }
        private void addEntireICHRange(ref ListICH baseICHList, List<RecICH> newrecordslist)
        {
            foreach (var newrecord in newrecordslist)
            {
                baseICHList.Add(newrecord);
            }
        }
        private void addValidRange(ref ListPrice basePriceList, List<RecPrice> newrecordslist, PaddingType? padding = null)
        {
            int minimumValid, maximumValid;
            minimumValid = 1;
            maximumValid = (int)PriceRecordStatus.tAssetInit;
            PaddingType SetDilutionPaddingType = padding ?? this.SetPaddingType;

            // Only no padding narrows the accepted statuses, to tLastPriceRecord. Every other
            // padding type accepts statuses up to tAssetInit.
            switch (SetDilutionPaddingType)
            {
                case PaddingType.None:
                    maximumValid = (int)PriceRecordStatus.tLastPriceRecord;
                    break;
                default:
                    break;
            }

            foreach (RecPrice pr in newrecordslist)
            {
                RecPrice record = pr;
                // A raw date of 0 marks an unused slot in the fixed-size block, so it is skipped.
                // The status must lie between 1 and the upper bound chosen above, both ends
                // included.
                if ((record.Jd.raw != 0) && (record.Jd.RecordStatus >= minimumValid) && (record.Jd.RecordStatus <= maximumValid))
                {
                    if (DbName == "us" && record.Vo > 0) // Bad data
                    {
                        // For the "us" database, a record with volume whose A1 is not positive, or
                        // lies outside the range from low × volume to high × volume, has A1
                        // replaced by close × volume. With close 10 and volume 100, A1 becomes
                        // 1000. Only the added copy is changed.
                        if (record.A1 <= 0 || (record.A1 > record.Hi * record.Vo || record.A1 < record.Lo * record.Vo)) // Bad data
                        {
                            RecPrice replcrec = record;
                            replcrec.A1 = record.Cl * record.Vo;
                            basePriceList.Add(replcrec);
                            continue;
                        }
                    }
                    basePriceList.Add(record);
                }
            }
        }
        /// <summary>
        /// Keeps only dilution records whose ex-date status is 1.
        /// </summary>
        private void addDilutionValidRange(ref ListDilution baseDilutionList, List<RecDilution> newrecordslist)
        {
            foreach (RecDilution record in newrecordslist)
            {
                if (record.Exdate.RecordStatus == 1)
                {
                    baseDilutionList.Add(record);
                }
            }
        }
        /// <summary>
        /// Keeps only membership records whose start-date status is 1.
        /// </summary>
        private void addICHValidRange(ref ListICH baseICHList, List<RecICH> newrecordslist)
        {
            foreach (RecICH record in newrecordslist)
            {
                if (record.StartDate.RecordStatus == 1)
                {
                    baseICHList.Add(record);
                }
            }
        }
        #endregion
    }
}
