using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Data.OleDb;

using EllaRel;

namespace EllaRel.DataAccess
{
	///<summary> Utility base class for data access</summary>
	public partial class DBBase
	{
		///<summary>Internal</summary>
		internal enum DbNameList:int
		{
			///<summary>Internal</summary>
			Dilutions=0,
			///<summary>Internal</summary>
			Price,
			///<summary>Internal</summary>
			ICH, 			
		}

		///<summary>Internal</summary>
		internal enum DataWriteType:int		
		{
			///<summary>Internal</summary>
			ToDatabase=0,
			///<summary>Internal</summary>
			ToJournal,
		}

		///<summary>Internal</summary>
		internal enum CobraLockState:int
		{
			///<summary>Internal</summary>
			OK=0,
			///<summary>Internal</summary>
			Locked=1,
			///<summary>Internal</summary>
			Error=2,
		}

		///<summary>Internal</summary>
		[StructLayout(LayoutKind.Explicit, Pack=1, CharSet=CharSet.Ansi), Serializable]		
		internal struct	RecPriceDouble
		{
			///<summary>Internal</summary>
			[FieldOffset(0)]	public CobraDateTimeRecordstatus Jd;
			///<summary>Internal</summary>
			[FieldOffset(8)]	public double	Op;
			///<summary>Internal</summary>
			[FieldOffset(16)]	public double	Hi;
			///<summary>Internal</summary>
			[FieldOffset(24)]	public double	Lo;
			///<summary>Internal</summary>
			[FieldOffset(32)]	public double	Cl;
			///<summary>Internal</summary>
			[FieldOffset(40)]	public double	Vo;
			///<summary>Internal</summary>
			[FieldOffset(48)]	public double	A1;
			///<summary>Internal</summary>
			[FieldOffset(56)]	public double	A2;
		}

		///<summary>Internal</summary>
		[StructLayout(LayoutKind.Explicit, Pack=1, CharSet=CharSet.Ansi), Serializable]		
		internal struct RecDilution		
		{            
			///<summary>Internal</summary>
			[FieldOffset(0)]	public int		DilId;
			///<summary>Internal</summary>
			[FieldOffset(4)]	public int		DilType;
			///<summary>Internal</summary>
			[FieldOffset(8)]	public CobraDateTimeRecordstatus	Exdate;
			///<summary>Internal</summary>
			[FieldOffset(16)]	public Double	DilFact;
			///<summary>Internal</summary>
			[FieldOffset(24)]	public Double 	TrDilFact;
            ///<summary>Internal</summary>
            [FieldOffset(32)]	public Double 	SpecialDistribution;
			///<summary>Internal</summary>
			[FieldOffset(40)]	public Double 	TotalDistribution;
			///<summary>Internal</summary>
			[FieldOffset(48)]	public CobraDateTimeRecordstatus	Entitledate;
		}
		
		///<summary>Internal</summary>
		[StructLayout(LayoutKind.Explicit, Pack=1, CharSet=CharSet.Ansi), Serializable]
		internal struct RecICH		
		{
			///<summary>Internal</summary>
			[FieldOffset(0)]	public int		IchId;
			///<summary>Internal</summary>
			[FieldOffset(4)]	public int		IndexAssetId;
			///<summary>Internal</summary>
			[FieldOffset(8)]	public CobraDateTimeRecordstatus	StartDate;
			///<summary>Internal</summary>
			[FieldOffset(16)]	public CobraDateTimeRecordstatus	EndDate;
		}

		///<summary>Internal</summary>
		internal partial class ListICHIndex : List<RecICHIndex>
		{
			/// <summary>
			/// Appended to the base name on both load and save. Save also appends the journal name
			/// after it, so a journal index is the base name + ".ich.index.cobra" + journal name,
			/// and an empty journal name gives the plain index.
			/// </summary>
			string fileextension = ".ich.index.cobra";

			/// <summary>
			/// Replaces the list with the file contents. The layout is an Int32 record count, then
			/// for each record an Int32 AssetID, an Int32 IchPopulated, an Int32 block count and
			/// that many fixed-size RecBlockIndex images. This is the order Save writes. A missing
			/// file makes the FileStream constructor throw.
			/// </summary>
			public void Load(string path)
			{
				path = path + fileextension;
				using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					using (BinaryReader reader = new BinaryReader(fs))
					{
						// Every block entry on disk is exactly this many bytes, so changing the
						// RecBlockIndex layout makes existing index files unreadable.
						int size = Marshal.SizeOf(typeof(RecBlockIndex));
						byte[] read = new byte[size];
						GCHandle handle;

						int recs = reader.ReadInt32();
						this.Clear();
						for (int h=0; h < recs; h++)
						{
							RecICHIndex rec = new RecICHIndex();
							rec.AssetID = reader.ReadInt32();
							rec.IchPopulated = reader.ReadInt32();
							int blocksize = reader.ReadInt32();
							
							for (int i = 0; i < blocksize; i++)
							{
								RecBlockIndex b = new RecBlockIndex();

								read = reader.ReadBytes(size);
								handle = GCHandle.Alloc(read, GCHandleType.Pinned);
								// This overload fills b in place, which needs RecBlockIndex to be
								// a class with a formatted layout. The pin is released after each
								// block, so the buffer is never held across reads.
								Marshal.PtrToStructure(handle.AddrOfPinnedObject(), b);
								handle.Free();
								rec.Blox.Add(b);
							}
							this.Add(rec);
						}
					}
				}
				// Sorted by AssetID whatever order the file holds.
				Sort(delegate(RecICHIndex p1, RecICHIndex p2)
				{
					return p1.AssetID.CompareTo(p2.AssetID);
				});
			}

			///<summary>Called for each index record saved to disk - it allows also for Envoking the GUI</summary>
			public delegate void ProgressIncrementedEventHandler();

			///<summary>Saves the contents of the supplied index to the actual file on disk</summary>
			/// <param name="path">Supply a non-extended database name; the index file extension is appended.</param>
			/// <remarks>This method can take some time to execute because it writres data as it processes.</remarks>
			public void Save(string path)
			{
				Save(path, "");
			}

			///<summary>Saves the contents of the supplied index to the actual file on disk</summary>
			/// <param name="path">Supply a non-extended database name; the index file extension is appended.</param>
			/// <param name="journalName">If a journal, then this is required to specify what journal to save the data and index to</param>
			public void Save(string path, string journalName)
			{
				SortOnAssetid();
				byte[] write = new byte[Marshal.SizeOf(typeof(RecBlockIndex))];
				// One pinned buffer is reused for every block and is released only after the file
				// is closed.
				GCHandle handle = GCHandle.Alloc(write, GCHandleType.Pinned);
				/* journal name = "" in the case there is no journal...
				 * fileextension = ".ich.index.cobra"
				 */
				path= path+fileextension + journalName;
			
				// Create truncates any existing index. WriteThrough and FileShare.None keep other
				// readers out until the whole file is written.
				using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, 65535, FileOptions.WriteThrough))
				{
					using (BinaryWriter writer = new BinaryWriter(fs))
					{
						// The field order written here has to mirror Load exactly.
						writer.Write(this.Count);
						foreach(RecICHIndex rec in this)
						{
							writer.Write(rec.AssetID);
							writer.Write(rec.IchPopulated);
							// Raised once per asset record, before its blocks are written, so a
							// handler gets Count calls in total.
							if (ProgressIncremented != null)
								ProgressIncremented();
							writer.Write(rec.Blox.Count);
							foreach (RecBlockIndex r in rec.Blox)
							{
								Marshal.StructureToPtr(r, handle.AddrOfPinnedObject(), true);
								writer.Write(write);
							}
						}
						writer.Flush();
						fs.Flush();
					}
				}
				handle.Free();
			}

			/// <summary>
			/// Orders nulls before any record, then records by AssetID.
			/// </summary>
			private class ICHComparer : IComparer<RecICHIndex>  
			{
				public int Compare(RecICHIndex x, RecICHIndex y)  
				{
					if (x == null)  
					{
						if (y == null)
							return 0;
						else return -1;
					}  
					else  
					{
						if (y == null)
							return 1;
						else  
						{
							return x.AssetID.CompareTo(y.AssetID);
						}
					}
				}  
			}  

			ICHComparer ichc = new ICHComparer();

			///<summary>Looks up the record for the indicator specified by assetID and returns its IchPopulated, or -1 when absent</summary>
			public int TotalRex(int assetID)
			{
				int result = -1;
				RecICHIndex rici = GetAidRec(assetID);
				if (rici != null) result = rici.IchPopulated;
				return result;
			}

			///<summary>Returns a pointer to the RecICHIndex record corresponding to supplied AssetID, returns null otherwise</summary>
			public RecICHIndex GetAidRec(int assetID) { return Find(delegate(RecICHIndex r) { return r.AssetID == assetID; }); }


		}

		///<summary>Internal</summary>
		internal class Globs 
		{	// initializationm order !!!
			///<summary>Internal</summary>
			public int PriceBlockSize;
            ///<summary>Internal</summary>
			public int DilutionBlockSize;
			///<summary>Internal</summary>
            public int ICHBlockSize;

			///<summary>Internal</summary>
			public int PriceRecSize		= Marshal.SizeOf(typeof(RecPrice));
			///<summary>Internal</summary>
			public int DilutionRecSize  = Marshal.SizeOf(typeof(RecDilution));
			///<summary>Internal</summary>
			public int ICHRecSize		= Marshal.SizeOf(typeof(RecICH));

			///<summary>Internal</summary>
			public int PriceRexPerBlock;
			///<summary>Internal</summary>
			public int DilutionRexPerBlock;
			///<summary>Internal</summary>
			public int ICHRexPerBlock;

			///<summary>Internal</summary>
			public Globs(EllaRel.DataAccess.DBBase.CobraBlockSize bsize)
			{
				PriceBlockSize = 65536;
				DilutionBlockSize = 1024;
				ICHBlockSize	= 256;

				// The size fields are set by their initializers before this body runs, which is
				// the initialization order these divisions depend on. Division truncates: if
				// CobraDateTimeRecordstatus is 8 bytes, as the field spacing suggests, RecDilution
				// is 56 bytes and a 1024-byte block holds 18 records with 16 bytes unused, while
				// RecICH is 24 bytes and 256 gives 10.
				PriceRexPerBlock		= PriceBlockSize/PriceRecSize;
				DilutionRexPerBlock		= DilutionBlockSize/DilutionRecSize;
				ICHRexPerBlock			= ICHBlockSize/ICHRecSize;
			}
		}

		///<summary>Internal</summary>
		internal enum CobraBlockSize:int		
		{
			///<summary>Internal</summary>
			small=0,
			///<summary>Internal</summary>
			medium=1,
			///<summary>Internal</summary>
			large=2,
		}

		private enum PriceSQLStatment:int
		{
			PriceOnly=0,
			Limit=1,
			DateRange=2,
			LimitToDate=3,
		}

		internal delegate void ProgressChangedEventHandler(int progressbar, int percent);
		internal delegate void ErrorThrownEventHandler(int value, string error);
		internal delegate void AddLogLineEventHandler(string logline);
		internal delegate void OnSetMonthlyChartTypeEvent(MonthlyChartType setval);
		internal delegate void OnSetWeeklyChartTypeEvent(WeeklyChartType setval);
		
	}
}
