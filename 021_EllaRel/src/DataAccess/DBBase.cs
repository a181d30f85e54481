/*
 * Records price, dilution and ICH rows for assets into in-memory journals and keeps the asset,
 * dilution and ICH indexes and their block lists in step, so that each journaled row carries a
 * block number and, for dilutions and ICH, a byte offset. Price blocks are runs of weekday
 * placeholder records built forward or backward from the asset's existing blocks. Dilution and ICH
 * blocks start empty and fill one record slot at a time. The shared fields (working block, last
 * block pointer, progress counters) are updated by several write paths, so calls on one instance
 * should not overlap. The Commit methods save the indexes next to the data files and the Flush
 * methods save them with a ".journal" suffix.
 */
using Nis.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;



namespace EllaRel.DataAccess
{
	public partial class DBBase
	{
		#region Members

		/// <summary>
		/// Price block and asset entry most recently touched by WritePriceRecToJournal; the price
		/// write stamps this block's LastUpdated after choosing it.
		/// </summary>
		private RecBlockIndex workingblock;
		private RecAssetIndex workingai;
		private RecDilutionIndex workingdi;
		private RecICHIndex workingichi;

		/// <summary>
		/// Pending rows per kind. The lists get one entry per write, repeats included, while each
		/// Id dictionary keeps only the latest row per dilution or ICH id, which later writes use
		/// to reuse that row's block and offset.
		/// </summary>
		private List<RecPriceByAssetID> journalPriceList;
		private List<RecDilutionByAssetID> journalDilutionList;
		private Dictionary<int, RecDilutionByAssetID> journalDilIdDict;
		private List<RecICHByAssetID> journalICHList;
		private Dictionary<int, RecICHByAssetID> journalIchIdDict;

		/// <summary>
		/// Position within an asset's block list last chosen by any of the three write paths, not
		/// only by price writes.
		/// </summary>
		private int lastBlockIndexPointer = -1;
		private Int64 lastAssetid = -1;

		private JournalDBControlFile journalControlFile = new JournalDBControlFile();

		/// <summary>
		/// Progress state for index saves: current is advanced by SaveIndex_ProgressIncremented and
		/// divided by the PercentTotal value to get a percentage, and lastpercent stops repeat
		/// notifications.
		/// </summary>
		private Int64 numRecsCurrentlyBeingDistributed = 0;
		private Int64 numRecsCurrentlyBeingDistributed_PercentTotal = 0;
		private Int64 currentRecsCurrentlyBeingDistributed = 0;
		private int lastpercent;

		private NisDBCommand getfundamentalsdatestmt;

		internal bool databaseIsValid = true;
		private bool alreadyHasALock;

		private int intflavour;

		private DateTime nextEdition = DateTime.MinValue;
		internal DateTime NextTimeEditionInfoWasLoaded = DateTime.MinValue;

		internal string DbName = "";
		internal string NgdbPath = "";
		private string logpath = "";
		internal Func<WeeklyChartType> OnRequestWeeklyChartType;
		internal Func<MonthlyChartType> OnRequestMonthlyChartType;

		internal event AddLogLineEventHandler LogLine;
		internal event ErrorThrownEventHandler ErrorThrown;
		internal event ProgressChangedEventHandler ProgressChanged;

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
		private bool databaseIsDirty = false;
		string priceCountSQL = "";
		string priceCountInDateRangeSQL = "";
		string getPriceDataSQL = "";
		string getPriceDataWithLimitSQL = "";
		string getPriceDataInDateRangeSQL = "";
		string getPriceDataLimitToDateSQL = "";
		string getDividendInfo = "";
		string getAggregatedDividendInfo = "";
		string getDividendInfoWithLimit = "";
		string getDividendInfoByDate = "";
		string getDividendInfoByDateAllAssets = "";
		string getAssetIssueListSQL = "";
		internal Func<PaddingType> OnRequestPaddingType;
		internal Func<AdjustmentType> OnRequestAdjustmentType;

		private Globs globs;
		#endregion

		private string lastSubsRaw = "";

		internal DateTime minStartDate = DateTime.MinValue;

		//Indexes
		ListAssetIndex assetIdx;
		/// <summary>
		/// Global block lists; a new block's BlockNr is the list's Count before the block is added,
		/// so numbers run 0, 1, 2 in order of creation.
		/// </summary>
		ListBlockIndex assetBlockIdx;
		ListDilutionIndex dilutionIdx;
		ListBlockIndex dilutionBlockIdx;
		ListICHIndex ICHIdx;
		ListBlockIndex ICHBlockIdx;

		string cobraPriceDBPath = "";
		string cobraDilutionsDBPath = "";
		string cobraICHDBPath = "";
		string cobraControlPath = "";
		/// <summary>
		/// Appended to NgdbPath/DbName to get each data file; the Commit methods swap "data" for
		/// "index" or "bloxindex" to reach the matching index files.
		/// </summary>
		string pricefileextension = ".price.data.cobra";
		string dilutionfileextension = ".dilutions.data.cobra";
		string ichfileextension = ".ich.data.cobra";

		#region events
		internal DBBase(string ngdbPath, string dbname)
		{
			// Log folder sits under the user's local application data. Indexes, globs and file
			// paths are not set here, so the write and commit methods need them assigned before
			// use.
			logpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NDU\\alvolix");

			DbName = dbname;
			NgdbPath = ngdbPath;


			journalPriceList = new List<RecPriceByAssetID>();
			journalDilutionList = new List<RecDilutionByAssetID>();
			journalDilIdDict = new Dictionary<int, RecDilutionByAssetID>();
			journalICHList = new List<RecICHByAssetID>();
			journalIchIdDict = new Dictionary<int, RecICHByAssetID>();
		}
		#endregion

		#region METHODS

		#region Publics

		/// <summary>
		/// Counts records in the inclusive range fRec..lRec whose status is 1 to 14; status 0 and
		/// status 15 or higher are skipped. For example, statuses 0, 3, 15, 7 give 2.
		/// </summary>
		private int getUnpaddedRecCount(int fRec, int lRec, ref ListPrice basePriceList)
		{
			int unpaddedRecCount = 0;
			for (int i = fRec; i <= lRec; i++)
			{
				if (basePriceList[i].Jd.RecordStatus > 0)
				{
					if (basePriceList[i].Jd.RecordStatus < 15)
					{//padding records are normally 15
						unpaddedRecCount++;
					}
				}
			}
			return unpaddedRecCount;
		}

		/// <summary>
		/// Journals one dilution row, placing it in a slot of one of the asset's dilution blocks
		/// and recording that block number and byte offset with the row. Returns false when no
		/// block list or block can be had.
		/// </summary>
		internal bool WriteDilutionRecToJournal(Int64 AssetID, RecDilution rec, Int64 lastupdated)
		{
			// The asset index entry, if present, is only stamped as updated; a missing asset entry
			// does not stop the dilution write.
			int assetIndexPointer = assetIdx.FindAssetIndex(new RecAssetIndex((int)AssetID));
			if (assetIndexPointer >= 0 && assetIndexPointer < assetIdx.Count)
			{
				assetIdx[assetIndexPointer].LastUpdated = DateTime.UtcNow;
			}

			RecDilutionIndex qry = new RecDilutionIndex((int)AssetID);
			// A negative pointer is used as the bitwise complement of the insertion point, as
			// List.BinarySearch returns, so ~pointer inserts the new entry in sorted place. For
			// example, -3 inserts at position 2.
			int dilutionIndexPointer = dilutionIdx.FindDilutionIndex(qry);
			int blockoffset = 0;
			int blockNr = -1;
			RecDilutionIndex di = null;
			if (dilutionIndexPointer >= 0 && dilutionIndexPointer < dilutionIdx.Count)
			{
				di = dilutionIdx[dilutionIndexPointer];
			}
			if (di == null)
			{
				di = new RecDilutionIndex();
				di.AssetID = (int)AssetID;
				di.DilutionsPopulated = 1;
				dilutionIdx.Insert(~dilutionIndexPointer, di);
			}

			if (di.Blox == null)
			{
				AppendToDBLog("*** Couldn't generate Dilution Index Block (NULL)");
				if (ErrorThrown != null)
				{
					ErrorThrown(100, "Generating Dilution Index block (NULL)");
				}
				return false;
			}

			bool foundBlock = false;
			RecBlockIndex blox = null;
			// First dilution for this asset: a fresh empty block takes slot 0, and RecCount goes
			// to 1 to claim it.
			if (di.Blox.Count == 0)
			{
				blox = addEmptyBlockToEndOfDilutionBlockList(di);
				blox.LastUpdated = DateTime.UtcNow.ToOADate();
				blox.RecCount++;
				di.Blox.Add(blox);
				dilutionBlockIdx.Add(blox);
				lastBlockIndexPointer = 0;
				blockoffset = 0;
				blockNr = blox.BlockNr;
				foundBlock = true;
			}
			else
			{
				blox = null;
				//Check journal first
				if (journalDilIdDict.ContainsKey(rec.DilId))
				{
					foundBlock = true;
					blockNr = journalDilIdDict[rec.DilId].BlockNr;
					blockoffset = journalDilIdDict[rec.DilId].Offset;
				}
				if (!foundBlock)
				{
					foundBlock = FindBlockForDilution(ref blockoffset, rec.DilId, ref di, ref blox, ref blockNr);
					if (foundBlock)
					{
						blox.LastUpdated = DateTime.UtcNow.ToOADate();
					}
				}
				// Every existing block is full and none holds this id, so a new block is appended
				// and the row takes offset 0.
				if (!foundBlock)
				{
					blox = addEmptyBlockToEndOfDilutionBlockList(di);
					blox.LastUpdated = DateTime.UtcNow.ToOADate();
					blox.RecCount++;
					di.Blox.Add(blox);
					dilutionBlockIdx.Add(blox);
					lastBlockIndexPointer = di.Blox.Count - 1;
					blockoffset = 0;
					blockNr = blox.BlockNr;
					foundBlock = true;
				}
			}

			if (!foundBlock)
			{
				AppendToDBLog("*** Unable to create a block for dilutionid " + rec.DilId + " for assetid " + AssetID);
				ErrorThrown(100, "No Dilution block created (NULL)");
				return false;
			}

			// Two separate row objects are created with the same values, one for the ordered list
			// and one for the per-id lookup.
			journalDilutionList.Add(new RecDilutionByAssetID(AssetID, blockNr, rec, blockoffset, lastupdated));
			journalDilIdDict[rec.DilId] = new RecDilutionByAssetID(AssetID, blockNr, rec, blockoffset, lastupdated);
			return true;
		}

		/// <summary>
		/// First asks each block whether it already holds this dilution id and takes that offset.
		/// Otherwise it takes the first block below DilutionRexPerBlock records, with offset
		/// RecCount × DilutionRecSize. For example, RecCount 3 and record size 40 give offset 120,
		/// and RecCount becomes 4. Returns false when every block is full.
		/// </summary>
		private bool FindBlockForDilution(ref int blockoffset, int dilutionid, ref RecDilutionIndex di, ref RecBlockIndex block, ref int blockNr)
		{
			bool found = false;
			for (int i = 0; i < di.Blox.Count; i++)
			{
				found = FindOffsetForDilutionidInDilutionBlockUnsafe(di.Blox[i], ref blockoffset, dilutionid, ref block);
				if (found)
				{
					blockNr = di.Blox[i].BlockNr;
					break;
				}
			}

			if (!found)
			{
				for (int i = 0; i < di.Blox.Count; i++)
				{
					if (!found && di.Blox[i].RecCount < globs.DilutionRexPerBlock)
					{
						lastBlockIndexPointer = i;
						blockoffset = di.Blox[i].RecCount * globs.DilutionRecSize;
						di.Blox[i].RecCount++;
						block = di.Blox[i];
						blockNr = di.Blox[i].BlockNr;
						found = true;
						break;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Same two-pass search as FindBlockForDilution, using the ICH per-block limit and ICH
		/// record size.
		/// </summary>
		private bool FindBlockForICH(ref int blockoffset, int ichid, ref RecICHIndex di, ref RecBlockIndex block, ref int blockNr)
		{
			bool found = false;
			for (int i = 0; i < di.Blox.Count; i++)
			{
				found = FindOffsetForIchidInICHBlockUnsafe(di.Blox[i], ref blockoffset, ichid, ref block);
				if (found)
				{
					blockNr = di.Blox[i].BlockNr;
					break;
				}
			}

			if (!found)
			{
				for (int i = 0; i < di.Blox.Count; i++)
				{
					if (!found && di.Blox[i].RecCount < globs.ICHRexPerBlock)
					{//ICH flow
						lastBlockIndexPointer = i;
						blockoffset = di.Blox[i].RecCount * globs.ICHRecSize;
						di.Blox[i].RecCount++;
						block = di.Blox[i];
						blockNr = di.Blox[i].BlockNr;
						found = true;
						break;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Journals one ICH row by the same steps as WriteDilutionRecToJournal, except that the
		/// asset index is not stamped and a missing block list is not logged.
		/// </summary>
		internal bool WriteICHRecToJournal(Int64 AssetID, RecICH rec, Int64 lastupdated)
		{
			RecICHIndex qry = new RecICHIndex((int)AssetID);
			int ichIndexPointer = ICHIdx.FindICHIndex(qry);
			int blockoffset = 0;
			int blockNr = -1;
			RecICHIndex di = null;
			if (ichIndexPointer >= 0 && ichIndexPointer < ICHIdx.Count)
			{
				di = ICHIdx[ichIndexPointer];
			}
			if (di == null)
			{
				di = new RecICHIndex();
				di.AssetID = (int)AssetID;
				di.IchPopulated = 1;
				ICHIdx.Insert(~ichIndexPointer, di);
			}

			if (di.Blox == null)
			{
				if (ErrorThrown != null)
				{
					ErrorThrown(100, "Generating ICH Index block (NULL)");
				}
				return false;
			}

			bool foundBlock = false;
			RecBlockIndex blox = null;
			if (di.Blox.Count == 0)
			{
				blox = addBlockToEndOfICHBlockList(rec, di);
				blox.LastUpdated = DateTime.UtcNow.ToOADate();
				blox.RecCount++;
				di.Blox.Add(blox);
				ICHBlockIdx.Add(blox);
				lastBlockIndexPointer = 0;
				blockoffset = 0;
				blockNr = blox.BlockNr;
				foundBlock = true;
			}
			else
			{
				blox = null;
				//Check journal first
				if (journalIchIdDict.ContainsKey(rec.IchId))
				{
					foundBlock = true;
					blockNr = journalIchIdDict[rec.IchId].BlockNr;
					blockoffset = journalIchIdDict[rec.IchId].Offset;
				}
				if (!foundBlock)
				{
					foundBlock = FindBlockForICH(ref blockoffset, rec.IchId, ref di, ref blox, ref blockNr);
					if (foundBlock)
					{
						blox.LastUpdated = DateTime.UtcNow.ToOADate();
					}
				}
				if (!foundBlock)
				{
					blox = addBlockToEndOfICHBlockList(rec, di);
					blox.LastUpdated = DateTime.UtcNow.ToOADate();
					blox.RecCount++;
					di.Blox.Add(blox);
					ICHBlockIdx.Add(blox);
					blockNr = blox.BlockNr;
					lastBlockIndexPointer = di.Blox.Count - 1;
					blockoffset = 0;
					foundBlock = true;
				}
			}

			if (!foundBlock)
			{
				AppendToDBLog("*** Unable to create a block for ichid " + rec.IchId);
				ErrorThrown(100, "No ICH block created (NULL)");
				return false;
			}

			journalICHList.Add(new RecICHByAssetID(AssetID, blockNr, rec, blockoffset, lastupdated));
			journalIchIdDict[rec.IchId] = new RecICHByAssetID(AssetID, blockNr, rec, blockoffset, lastupdated);
			return true;
		}

		/// <summary>
		/// Journals one price row under the block whose date range covers the row's date, adding
		/// blocks until one does. Rows dated Saturday or Sunday are dropped but still reported as
		/// success.
		/// </summary>
		internal bool WritePriceRecToJournal(Int64 AssetID, RecPrice rec, Int64 lastupdated)
		{
			DayOfWeek dayname = rec.Jd.DateTime.DayOfWeek;
			if (dayname == DayOfWeek.Saturday || dayname == DayOfWeek.Sunday)
			{
				return true;//weekend records are not stored
			}

			int assetIndexPointer = assetIdx.FindAssetIndex(new RecAssetIndex((int)AssetID));
			int blockNr = -1;
			RecAssetIndex ai = null;
			RecBlockIndex blox = null;

			if (assetIndexPointer >= 0 && assetIndexPointer < assetIdx.Count)
			{
				ai = assetIdx[assetIndexPointer];
			}
			// New asset entry: the padding, volume and populated counters are seeded from this
			// first record only, e.g. a record with volume 0 and status 3 sets RexNoVol,
			// RexPopulated and RexNoPadding to 1 each.
			if (ai == null)
			{
				ai = new RecAssetIndex();
				ai.AssetID = (int)AssetID;
				ai.LastUpdated = DateTime.UtcNow;
				ai.UnusedEightByteField = rec.Jd;
				ai.RexNoPadding = 0;
				ai.RexNoVol = 0;
				ai.RexPopulated = 0;
				if (rec.Vo == 0.0)
				{
					ai.RexNoVol++;
				}
				if (rec.Jd.RecordStatus > 0)
				{
					ai.RexPopulated++;
				}
				if (rec.Jd.RecordStatus > 0 && rec.Jd.RecordStatus < 15)
				{
					ai.RexNoPadding++;
				}
				assetIdx.Add(ai);
				// Re-sorting right after Add keeps the list ordered by asset id for the lookup at
				// the start of later writes.
				assetIdx.SortOnAssetid();
			}
			int blockIndexPointer = -1;



			if (ai.Blox == null)
			{
				if (ErrorThrown != null)
				{
					ErrorThrown(100, "Error generating Asset Index block (NULL)");
				}
				return false;
			}
			// A block covers the row when Fjd <= Jd <= Ljd.
			blockIndexPointer = ai.Blox.FindIndex(ps => ps.Fjd <= rec.Jd && ps.Ljd >= rec.Jd);
			if (blockIndexPointer < 0)
			{//new block
				workingai = ai;
				// Repeats until a block covers the date, so a date far outside the current range
				// can add several blocks in one call. Dates before the first block grow the list
				// backward; all others grow it forward from the last block. Only forward blocks
				// are reported to the journal control file.
				do
				{
					if (ai.Blox.Count > 0 && rec.Jd < ai.Blox[0].Fjd)
						blox = addBlockToStartOfPriceBlockList(rec, ai);
					else
					{
						if (journalControlFile == null)
							journalControlFile = new JournalDBControlFile();
						journalControlFile.AddPriceBlock(AssetID, rec.Jd);
						blox = addBlockToEndOfBlockList(rec, ai);
					}
					ai.Blox.Add(blox);
					assetBlockIdx.Add(blox);
					// Re-sorting keeps Blox[0] the earliest block and the last one the latest,
					// which the start and end builders rely on.
					ai.Blox.SortOnFjd();
					assetBlockIdx.SortOnBlockIndex();
					workingblock = blox;
					blockNr = blox.BlockNr;
					blockIndexPointer = ai.Blox.FindIndex(ps => ps.Fjd <= rec.Jd && ps.Ljd >= rec.Jd);
				} while (blockIndexPointer < 0);

				
			}
			else if (blockIndexPointer >= 0)
			{
				workingai = ai;
				lastBlockIndexPointer = blockIndexPointer;
				lastAssetid = AssetID;
				workingblock = ai.Blox[blockIndexPointer];
				blockNr = ai.Blox[blockIndexPointer].BlockNr;
			}

			// workingblock is set on both branches above, so it always refers to the block chosen
			// for this row.
			workingblock.LastUpdated = DateTime.UtcNow.ToOADate();
			ai.LastUpdated = DateTime.UtcNow;
			journalPriceList.Add(new RecPriceByAssetID(AssetID, rec, blockNr, lastupdated));
			return true;
		}

		/// <summary>
		/// Builds a block of PriceRexPerBlock weekday placeholder records that starts the day after
		/// the last block's Ljd, or at the row's own date when the asset has no blocks. It returns
		/// only the index entry: Fjd and Ljd come from the first and last placeholders, and
		/// RecCount starts at 0.
		/// </summary>
		private RecBlockIndex addBlockToEndOfBlockList(RecPrice rec, RecAssetIndex ai)
		{
			//append block for asset id To price data,
			//make a block of empty records,
			ListPrice basePriceList = null;
			if (basePriceList == null)
			{
				basePriceList = new ListPrice(ai.AssetID, 0);
			}
			basePriceList.Clear();
			CobraDateTimeRecordstatus dtr = rec.Jd;
			//get the last known date
			if (ai.Blox.Count > 0)
			{
				dtr = ai.Blox[ai.Blox.Count - 1].Ljd;
				dtr = new CobraDateTimeRecordstatus(dtr.DateTime.AddDays(1), true, 1);
			}
			addBlockOfPriceRex(dtr, ref basePriceList);



			////Update Index
			RecBlockIndex bi = new RecBlockIndex();
			bi.AssetID = ai.AssetID;
			// The shift pair clears the low six bits of the packed value; for example, raw 1000
			// becomes 960.
			bi.Fjd.raw = (basePriceList[0].Jd.raw >> 6) << 6;
			bi.Ljd.raw = (basePriceList[basePriceList.Count - 1].Jd.raw >> 6) << 6;
			bi.LastUpdated = DateTime.UtcNow.ToOADate();
			bi.RecCount = 0;
			bi.BlockNr = assetBlockIdx.Count;
			return bi;
		}

		/// <summary>
		/// Dilution blocks carry no date range: Fjd and Ljd stay 0 and slots are given out by
		/// count.
		/// </summary>
		private RecBlockIndex addEmptyBlockToEndOfDilutionBlockList(RecDilutionIndex di)
		{
			RecBlockIndex bi = new RecBlockIndex();
			bi.AssetID = di.AssetID;
			bi.Fjd.raw = 0;
			bi.Ljd.raw = 0;
			bi.LastUpdated = DateTime.UtcNow.ToOADate();
			bi.RecCount = 0;
			bi.BlockNr = dilutionBlockIdx.Count;
			return bi;
		}

		/// <summary>
		/// Like the dilution builder; the rec argument is not read.
		/// </summary>
		private RecBlockIndex addBlockToEndOfICHBlockList(RecICH rec, RecICHIndex di)
		{
			RecBlockIndex bi = new RecBlockIndex();
			bi.AssetID = di.AssetID;
			bi.Fjd.raw = 0;
			bi.Ljd.raw = 0;
			bi.LastUpdated = DateTime.UtcNow.ToOADate();
			bi.RecCount = 0;
			bi.BlockNr = ICHBlockIdx.Count;
			return bi;
		}

		/// <summary>
		/// Builds the block that ends on the weekday before the earliest existing Fjd. From a
		/// Monday with 2 records per block, the walk back skips Sunday and Saturday and stops on
		/// Thursday, so the block holds Thursday and Friday. RecCount starts at the full
		/// PriceRexPerBlock.
		/// </summary>
		private RecBlockIndex addBlockToStartOfPriceBlockList(RecPrice rec, RecAssetIndex ai)
		{
			//append block for asset id To price data,
			CobraDateTimeRecordstatus dtr = rec.Jd;
			if (ai.Blox.Count > 0)
			{
				dtr = ai.Blox[0].Fjd;
				for (int i = 0; i < ai.Blox.Count; i++)
				{
					if (ai.Blox[i].Fjd < dtr)
					{
						dtr = ai.Blox[i].Fjd;
					}
				}
			}

			int noOfRexToAdd = globs.PriceRexPerBlock;
			while (noOfRexToAdd > 0)
			{
				// The step back happens before the weekend test, so weekend days are passed over
				// without being counted.
				dtr = new CobraDateTimeRecordstatus(dtr.DateTime.AddDays(-1), true, 1);
				DateTime td = dtr.DateTime;
				if (td.DayOfWeek == DayOfWeek.Saturday || td.DayOfWeek == DayOfWeek.Sunday)
				{
					continue;
				}
				noOfRexToAdd--;
			}

			//make a block of empty records,
			ListPrice basePriceList = null;
			if (basePriceList == null)
			{
				basePriceList = new ListPrice(ai.AssetID, 0);
			}
			basePriceList.Clear();

			addBlockOfPriceRex(dtr, ref basePriceList);

			////Update Index
			RecBlockIndex bi = new RecBlockIndex();
			bi.AssetID = ai.AssetID;
			bi.Fjd.raw = (basePriceList[0].Jd.raw >> 6) << 6;
			bi.Ljd.raw = (basePriceList[basePriceList.Count - 1].Jd.raw >> 6) << 6;
			bi.LastUpdated = DateTime.UtcNow.ToOADate();
			bi.RecCount = globs.PriceRexPerBlock;
			bi.BlockNr = assetBlockIdx.Count;
			return bi;
		}


		/// <summary>
		/// Appends PriceRexPerBlock placeholders on consecutive weekdays starting at pLastDate,
		/// skipping weekends. It returns the day after the last one. For example, from a Friday
		/// with 5 records, it adds Friday and Monday to Thursday, then returns the next Friday. The
		/// first record keeps the status passed in, and later ones get status 0.
		/// </summary>
		private CobraDateTimeRecordstatus addBlockOfPriceRex(CobraDateTimeRecordstatus pLastDate, ref ListPrice basePriceList)
		{
			int noOfRexToAdd = globs.PriceRexPerBlock;

			while (noOfRexToAdd > 0)
			{
				DateTime dtt = pLastDate.DateTime;
				if (!(dtt.DayOfWeek == DayOfWeek.Saturday || dtt.DayOfWeek == DayOfWeek.Sunday))
				{
					addEmptyPriceRecord(pLastDate, ref basePriceList);
					noOfRexToAdd--;
				}
				pLastDate = new CobraDateTimeRecordstatus(pLastDate.DateTime.AddDays(1), true, 0);
			}
			return pLastDate;
		}

		/// <summary>
		/// Same weekday walk as addBlockOfPriceRex, with dilution placeholders and
		/// DilutionRexPerBlock.
		/// </summary>
		private CobraDateTimeRecordstatus addBlockOfDilutionRex(CobraDateTimeRecordstatus pLastDate, ref ListDilution baseDilutionList)
		{
			int noOfRexToAdd = globs.DilutionRexPerBlock;

			while (noOfRexToAdd > 0)
			{
				DateTime dtt = pLastDate.DateTime;
				if (!(dtt.DayOfWeek == DayOfWeek.Saturday || dtt.DayOfWeek == DayOfWeek.Sunday))
				{
					addEmptyDilRecord(pLastDate, ref baseDilutionList);
					noOfRexToAdd--;
				}
				pLastDate = new CobraDateTimeRecordstatus(pLastDate.DateTime.AddDays(1), true, 0);
			}
			return pLastDate;
		}

		private void addEmptyDilRecord(CobraDateTimeRecordstatus pLastDate, ref ListDilution baseDilutionList)
		{
			RecDilution baseDilutionRecord = new RecDilution();
			baseDilutionRecord.Exdate = pLastDate;
			baseDilutionRecord.DilFact = 0.0;
			baseDilutionRecord.DilId = 0;
			baseDilutionRecord.DilType = 0;
			baseDilutionRecord.TrDilFact = 0.0;
			baseDilutionList.Add(baseDilutionRecord);
		}

		private void addEmptyPriceRecord(CobraDateTimeRecordstatus pLastDate, ref ListPrice basePriceList)
		{
			RecPrice basePriceRecord = new RecPrice();
			basePriceRecord.Jd = pLastDate;
			basePriceRecord.Op = 0.0f;
			basePriceRecord.Hi = 0.0f;
			basePriceRecord.Lo = 0.0f;
			basePriceRecord.Cl = 0.0f;
			basePriceRecord.Vo = 0.0f;
			basePriceRecord.A1 = 0.0f;
			basePriceList.Add(basePriceRecord);
		}

		private void addEmptyDilutionRecord(CobraDateTimeRecordstatus pLastDate, ref ListDilution baseDilutionList)
		{
			RecDilution baseDilutionRecord = new RecDilution();
			baseDilutionRecord.Exdate = pLastDate;
			baseDilutionRecord.DilFact = 0.0;
			baseDilutionRecord.DilId = 0;
			baseDilutionRecord.DilType = 0;
			baseDilutionRecord.TrDilFact = 0.0;
			baseDilutionList.Add(baseDilutionRecord);
		}

		private void addEmptyICHRecord(int ichId)
		{
			RecICH baseRecord = new RecICH();
			baseRecord.IchId = ichId;
		}

		/// <summary>
		/// Open the Price Data file in given access and share mode
		/// </summary>
		internal void OpenPriceDatabase(FileAccess openAs, ref FileStream cobraPriceFs)
		{
			int bufferSize = 65536;//64KB buffer
			if (openAs == FileAccess.Read)
			{
				cobraPriceFs = new FileStream(cobraPriceDBPath, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize);
			}
			else if (openAs == FileAccess.Write)
			{
				cobraPriceFs = new FileStream(cobraPriceDBPath, FileMode.Open, FileAccess.Write, FileShare.None, bufferSize);
			}
			else if (openAs == FileAccess.ReadWrite)
			{
				cobraPriceFs = new FileStream(cobraPriceDBPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, bufferSize);
			}
		}

		/// <summary>
		/// Open the dilutions Data file in given access and share mode
		/// Will not open if no dilution records exist
		/// </summary>
		internal void OpenDilutionDatabase(FileAccess openAs, ref FileStream cobraDilFs)
		{
			// With no dilution records the stream stays as passed in, possibly null, so callers
			// check it before use; the Close methods accept null.
			if (TotalDilutionRecords() == 0)
			{
				return;
			}

			if (openAs == FileAccess.Read)
			{
				cobraDilFs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.Read, FileShare.Read);
			}
			else if (openAs == FileAccess.Write)
			{
				cobraDilFs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.Write, FileShare.None);
			}
			else if (openAs == FileAccess.ReadWrite)
			{
				cobraDilFs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
			}
		}

		/// <summary>
		/// Open the ICH Data file in given access and share mode
		/// Will not open if no ICH records exist
		/// </summary>
		internal void OpenICHDatabase(FileAccess openAs, ref FileStream cobraICHFs)
		{
			if (TotalICHRecords() == 0)
			{
				return;
			}

			if (openAs == FileAccess.Read)
			{
				cobraICHFs = new FileStream(cobraICHDBPath, FileMode.Open, FileAccess.Read, FileShare.Read);
			}
			else if (openAs == FileAccess.Write)
			{
				cobraICHFs = new FileStream(cobraICHDBPath, FileMode.Open, FileAccess.Write, FileShare.None);
			}
			else if (openAs == FileAccess.ReadWrite)
			{
				cobraICHFs = new FileStream(cobraICHDBPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
			}
		}

		internal void ClosePriceDatabase(ref FileStream cobraPriceFs)
		{
			if (cobraPriceFs != null)
			{
				cobraPriceFs.Close();
			}
		}

		internal void CloseDilutionDatabase(ref FileStream cobraDilFs)
		{
			if (cobraDilFs != null)
			{
				cobraDilFs.Close();
			}
		}

		internal void CloseICHDatabase(ref FileStream cobraICHFs)
		{
			if (cobraICHFs != null)
			{
				cobraICHFs.Close();
			}
		}

		/// <summary>
		/// A missing value comes back as -1.
		/// </summary>
		float convertNullableToFloat(double? nullable)
		{
			if (nullable.HasValue)
			{
				return (float)nullable.Value;
			}
			return -1;
		}

		internal void UpdateBlockIndexWithCurrentUTCTimestamp()
		{
			if (assetBlockIdx == null)
			{
				return;
			}
			for (int i = 0; i < assetBlockIdx.Count; i++)
			{
				// UtcNow is read on each pass, so blocks can get slightly different stamps.
				assetBlockIdx[i].LastUpdated = DateTime.UtcNow.ToOADate();
			}
		}

		internal void UpdateBlockIndexWithReserved1()
		{
			if (assetBlockIdx == null)
			{
				return;
			}
			for (int i = 0; i < assetBlockIdx.Count; i++)
			{
				assetBlockIdx[i].reserved1 = 0;
			}
		} 

		/// <summary>
		/// Writes the asset index and price block index beside the price data. It returns true
		/// without writing when there are no price records, and false if either index is missing,
		/// in which case the asset index may already have been saved.
		/// </summary>
		internal bool CommitPriceIndex()
		{
			if (TotalPriceRecords() == 0)
			{
				return true;
			}
			string targetdbPath = Path.Combine(NgdbPath, DbName);
			try
			{
				File.SetAttributes(targetdbPath + pricefileextension.Replace("data", "index"), File.GetAttributes(targetdbPath + pricefileextension.Replace("data", "index")) | FileAttributes.NotContentIndexed);
			}
			catch { }
			try
			{
				File.SetAttributes(targetdbPath + pricefileextension.Replace("data", "bloxindex"), File.GetAttributes(targetdbPath + pricefileextension.Replace("data", "bloxindex")) | FileAttributes.NotContentIndexed);
			}
			catch { }
			try
			{
				File.SetAttributes(targetdbPath + pricefileextension, File.GetAttributes(targetdbPath + pricefileextension) | FileAttributes.NotContentIndexed);
			}
			catch { }

			if (assetIdx == null)
			{
				return false;
			}
			// Attaching the handler only for the duration of each Save keeps it from firing on
			// later saves. The progress counter is not reset between the two saves, so their
			// counts add up.
			assetIdx.ProgressIncremented += SaveIndex_ProgressIncremented;
			assetIdx.Save(targetdbPath);
			assetIdx.ProgressIncremented -= SaveIndex_ProgressIncremented;
			if (assetBlockIdx == null)
			{
				return false;
			}
			assetBlockIdx.ProgressIncremented += SaveIndex_ProgressIncremented;
			assetBlockIdx.Save(targetdbPath);
			assetBlockIdx.ProgressIncremented -= SaveIndex_ProgressIncremented;
			return true;
		}

		/// <summary>
		/// Percentage is current × 100 / PercentTotal, truncated; for example, 250 of 1000 gives
		/// 25. ProgressChanged fires only when that value changes.
		/// </summary>
		void SaveIndex_ProgressIncremented()
		{
			currentRecsCurrentlyBeingDistributed++;
			var newpct = (int)(currentRecsCurrentlyBeingDistributed * 100 / numRecsCurrentlyBeingDistributed_PercentTotal);
			if (lastpercent != newpct)
			{
				lastpercent = newpct;
				if (ProgressChanged != null)
				{
					ProgressChanged(0, newpct);
				}
			}
		}
		/// <summary>
		/// Save the price indexes to the journal files
		/// </summary>
		///
		internal bool FlushPriceIndexToJournal()
		{
			if (TotalPriceRecords() == 0)
			{
				return true;
			}

			var targetdbPath = Path.Combine(NgdbPath, DbName);

			if (assetIdx == null)
			{
				return false;
			}
			assetIdx.Save(targetdbPath, ".journal");
			if (assetBlockIdx == null)
			{
				return false;
			}
			assetBlockIdx.Save(targetdbPath, ".journal");

			return true;
		}

		/// <summary>
		/// Dilution counterpart of CommitPriceIndex, with the same empty, attribute and progress
		/// handling.
		/// </summary>
		internal bool CommitDilutionIndex()
		{
			if (TotalDilutionRecords() == 0)
			{
				return true;
			}

			var targetdbPath = Path.Combine(NgdbPath, DbName);
			try
			{
				File.SetAttributes(targetdbPath + dilutionfileextension.Replace("data", "index"), File.GetAttributes(targetdbPath + dilutionfileextension.Replace("data", "index")) | FileAttributes.NotContentIndexed);
			}
			catch { }
			try
			{
				File.SetAttributes(targetdbPath + dilutionfileextension.Replace("data", "bloxindex"), File.GetAttributes(targetdbPath + dilutionfileextension.Replace("data", "bloxindex")) | FileAttributes.NotContentIndexed);
			}
			catch { }
			try
			{
				File.SetAttributes(targetdbPath + dilutionfileextension, File.GetAttributes(targetdbPath + dilutionfileextension) | FileAttributes.NotContentIndexed);
			}
			catch { }
			if (dilutionIdx == null)
			{
				return false;
			}
			dilutionIdx.ProgressIncremented += SaveIndex_ProgressIncremented;
			dilutionIdx.Save(targetdbPath);
			dilutionIdx.ProgressIncremented -= SaveIndex_ProgressIncremented;
			if (dilutionBlockIdx == null)
			{
				return false;
			}
			dilutionBlockIdx.ProgressIncremented += SaveIndex_ProgressIncremented;
			dilutionBlockIdx.Save(targetdbPath);
			dilutionBlockIdx.ProgressIncremented -= SaveIndex_ProgressIncremented;
			return true;
		}

		/// <summary>
		/// Dilution counterpart of FlushPriceIndexToJournal.
		/// </summary>
		internal bool FlushDilutionIndexToJournal() {
			if (TotalDilutionRecords() == 0) {
				return true;
			}

			var targetdbPath = Path.Combine(NgdbPath, DbName);

			if (dilutionIdx == null) {
				return false;
			}
			dilutionIdx.Save(targetdbPath, ".journal");
			if (dilutionBlockIdx == null) {
				return false;
			}
			dilutionBlockIdx.Save(targetdbPath, ".journal");

			return true;
		}
		#endregion

		#endregion
	}
}
