using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using EllaRel;


namespace EllaRel.DataAccess
{	
	/// <summary> New Registry hive for Ndu.cs files </summary>
	/// <remarks> Deafult is s/w/ndu/alvolix </remarks>
	public static class NduApiGlobals
	{
		/// <summary>Test</summary>
		public static string NduRegistryHive
		{
			// The value is static, so a new hive applies process-wide to every later read.
			get { return registryPath; }
			set { registryPath = value; }
		}

		/// <summary>
		/// The default ends with a backslash.
		/// </summary>
		private static string registryPath = @"Software\Ndu\alvolix\";
	}

	/// <summary>Assetids to check watchlists against</summary>
	[Serializable]
	class AssetidLvItem
	{
		public int AssetID;
		/// <summary>
		/// Only Name and Text of this item survive ToByteArray; any other ListViewItem state is
		/// lost.
		/// </summary>
		ListViewItem LvItem;

		/// <param name="assetID">Sets the AssetID value</param>
		/// <param name="lvi">Sets the LvItem value</param>
		public AssetidLvItem(int assetID, ListViewItem lvi)
		{
			AssetID = assetID;
			LvItem = lvi;
		}

		/// <param name="ba">(byte[]) byte stream - accepts a byte stream representing a ListViewItem</param>
		public AssetidLvItem(byte[] ba)
		{
			// Expects an Int32 AssetID followed by two length-prefixed strings (Name, then Text)
			// as BinaryWriter writes them. This is the order ToByteArray produces. A short array
			// throws EndOfStreamException.
			using (BinaryReader binReader = new BinaryReader(new MemoryStream(ba)))
			{
				AssetID = binReader.ReadInt32();
				// The rebuilt item holds only Name and Text.
				ListViewItem lvi = new ListViewItem();
				lvi.Name = binReader.ReadString();
                lvi.Text = binReader.ReadString();
				LvItem = lvi;
			}
		}

		/// <summary>Overrides it's own ToString method: shows the item's Name and Text</summary>
		public override string ToString()
		{
			// For example, Name "ABC" with Text "Alpha" gives "ABC (Alpha)".
			return String.Format("{0} ({1})", LvItem.Name, LvItem.Text);
		}

		/// <returns>byte[]</returns> 
		public byte[] ToByteArray()
		{
			byte[] b=null;
			
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter binWriter = new BinaryWriter(ms))
				{
					// The write order must match the byte[] constructor: AssetID, Name, Text.
					binWriter.Write(AssetID);
					binWriter.Write(LvItem.Name);
					binWriter.Write(LvItem.Text);
					// Flushed before ToArray so every written byte is in the stream.
					binWriter.Flush();
					b = ms.ToArray();				
				}
			}
			return b;
		}
	}

	/// <summary>Allows you to check watchlists against</summary>
	[Serializable]
	class WatchlistAssetInfoList : List<AssetidLvItem>
	{
		/// <summary>Constructor, default</summary>
		public WatchlistAssetInfoList() { }

		/// <summary>Constructor, generates an instance of this object from a deserialized byte stream (ie. reading RecordID(s) from application settings)</summary>
		public WatchlistAssetInfoList(byte[] ba)
		{
			// Expects an Int32 item count, then for each item an Int32 length and that many bytes.
			// A count of 0 gives an empty list.
			using (MemoryStream ms = new MemoryStream(ba))
			{
				using (BinaryReader binReader = new BinaryReader(ms))
				{
					int lvcount = binReader.ReadInt32();
					for(int c=0; c<lvcount; c++)
					{
						// The length prefix gives each item its own slice, so one item's reader
						// cannot run into the next item.
						int bsize = binReader.ReadInt32();
						// ReadBytes returns fewer bytes at the end of the stream, and the item
						// constructor then throws EndOfStreamException.
						Add(new AssetidLvItem(binReader.ReadBytes(bsize)));
					}
				}
			}
		}

		/// <summary>Converts an instance of the object to a byte stream to save related data (RecordID(s)) to the application settings</summary>
		/// <returns>byte[]</returns>
		public byte[] ToByteArray()
		{
			byte[] ba;
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter bs = new BinaryWriter(ms))
				{
					// Writes the count first, then each item as length plus bytes, mirroring the
					// byte[] constructor.
					bs.Write(this.Count);
					foreach(AssetidLvItem o in this)
					{
						ba = o.ToByteArray();
						bs.Write(ba.Length);
						bs.Write(ba);
					}
				}
				// Called after the writer has closed the stream; MemoryStream.ToArray still
				// returns the contents of a closed stream.
				return ms.ToArray();
			}
		}

	}

	/// <summary>Class providing a finalizer for ApiDataAccess to force data flush, logging and record keeping</summary>
	internal sealed class ApiFinazlier
	{
		/// <summary>
		/// Runs on the finalizer thread whenever the garbage collector chooses. An exception
		/// escaping from here terminates the process.
		/// </summary>
		~ApiFinazlier()
		{
			DataAccess.Api.PrintStatsToLogFiles();
		}
	}

	/// <summary>Asset type collection indicating default, base, level2, level3, and supertype (1 through 3) for Price data.</summary>
	/// <remarks>Return of nulls for ListingType indicates failure</remarks>
	[ComVisible(false)]
	public class AssetTypeCollection
	{
		public int ListingType;
		public int PriceType;
		public int BaseType;
		/// <summary>
		/// Null when the asset has no subtype at that level.
		/// </summary>
		public int? Subtype1;
		public int? Subtype2;
		public int? Subtype3;
		public int StatusCode;
	}

	/// <summary> Asset information for building composite user groups</summary>
	[ComVisible(false)]
	public class AssetInfo
	{
		/// <summary>Default contructor</summary>
		public AssetInfo() { }

		
		/// <summary>Constructor; the database name sdb is parsed, falling back to au</summary>
		public AssetInfo(int assetid, string symbol, string name, string description, long? gics, DateTime firstActive, string sdb, string icb, int assettypeid, int statuscode)
		{
			// A null, empty or unknown sdb falls back to au. A numeric string parses to that
			// number even if no named Database value has it.
			Database db = Database.au;
			try { db = (Database)Enum.Parse(typeof(Database), sdb, true); }
			catch { db = Database.au; }

			AssetID = assetid;
			Symbol = symbol;
			Name = name;
			Description = description;
			// GICS stays 0 when no code is supplied.
			if (gics != null)
				GICS = gics.Value; 
			ICB = icb;
			FirstDate = firstActive;
			DB = db;
			AssetTypeID = assettypeid;
            StatusCode = statuscode;
		}

		/// <summary>Constructor</summary>
		public AssetInfo(int assetid, string symbol, string name, string description, long? gics, DateTime firstActive, Database db, string icb, int assettypeid, int statuscode)
		{
			AssetID = assetid;
			Symbol = symbol;
			Name = name;
			Description = description;
			if (gics != null)
				GICS = gics.Value; 
			ICB = icb;
			FirstDate = firstActive;
			DB = db;
			AssetTypeID = assettypeid;
            StatusCode = statuscode;
		}

        /// <summary> Provides the formattedname for the assetinfo class (data formatter will have addressed all nulls prior to populating this struct)
		/// <para>This function does not ever return a null or empty string.  A minimum return value is the symbol.</para>
		/// <para>Format depends on the specified DisplayStyle.</para>
		/// <para>Default specifies Name - Description order</para>
		/// <para>Symbol-first specifies Symbol - Name - Description order</para>
		/// <para>Symbol only returns the symbol</para>
		/// <para>Nameonly returns the Name - Description order</para>
		/// </summary>		
		public override string ToString()
		{
			// With Name "Alpha", Description "Ltd" and Symbol "ABC", ByNameThenSymbol gives "Alpha
			// Ltd (ABC)", BySymbolThenName gives "ABC - Alpha Ltd", ByName gives "Alpha Ltd", and
			// any other style gives "ABC".
			if(DStyle==DisplayStyle.ByNameThenSymbol)
				return String.Format("{0} ({1})", Name+" "+Description, Symbol);
			else if (DStyle == DisplayStyle.BySymbolThenName) 
				return String.Format("{0} - {1}", Symbol, Name+" "+Description);
            else if (DStyle == DisplayStyle.ByName)
                return String.Format("{0}", Name + " " + Description);
			else if (DStyle == DisplayStyle.BySymbol)			
				return String.Format("{0}", Symbol);
			else 
				return Symbol;
		}

		/// <summary>Use Symbol instead of Code</summary>
		[Obsolete("Use property Symbol instead of Code")]
		public string Code		{ get { return Symbol; } set { Symbol = value;} }

		/// <summary>AssetID</summary>
		public int				AssetID;
		/// <summary>Symbol</summary>
		public string			Symbol;
		/// <summary>Description</summary>
		public string			Description;
		/// <summary>Name</summary>
		public string			Name;
		/// <summary>GICS code</summary>
		public long				GICS;
		/// <summary>ICB Code</summary>
		/// <remarks>From January 2015, ICB codes are no longer being supplied as the data provider no longer supports the service</remarks>
		[Obsolete("ICB no longer supported - this field is obsolete")]
		public string			ICB;
		/// <summary>Date asset was first active</summary>
		public DateTime			FirstDate;
		/// <summary>Current Exchange name</summary>
		public string			ExchangeName = "Unpopulated";
		/// <summary>Access corresponding database</summary>
		public Database				DB = Database.au;
		/// <summary>Access asset type: profit trust, listed property trust, company, warrant, etc. - see alvolix.chm</summary>
		public int				AssetTypeID;
		///<summary>Access listing status for the symbol at the current date  - see alvolix.chm</summary>
		public int				StatusCode;
		///<summary>Access display style used in object ToString override</summary>
		public DisplayStyle		DStyle = DisplayStyle.ByNameThenSymbol;
	}

	/// <summary>Asset info plus additional information</summary>
	[ComVisible(false)]
	public class AssetInfoEx : AssetInfo
	{
		/// <param name="ai">Copy constructor: copies base class fields</param>
		public AssetInfoEx(AssetInfo ai) { AssetID = ai.AssetID; Symbol = ai.Symbol; Description = ai.Description; Name = ai.Name;	GICS = ai.GICS; FirstDate = ai.FirstDate; DB = ai.DB; StatusCode = ai.StatusCode; ExchangeName = ai.ExchangeName; ICB = ai.ICB; AssetTypeID = ai.AssetTypeID;}
		
		/// <summary>Default constructor</summary>
		public AssetInfoEx() { }
		
		public long				Issue;
		public double			AssetBacking;
		public double			DivRate;
		public double			EPS;
		public double			FrankedPct;
		[Obsolete("ShortSell indicator is no longer provided by the Exchange")]
		public int				ShortSell;
		/// <summary>Sets the expiry date for a Warrant type</summary>
		public DateTime			ExpiryDate;
		/// <summary>Sets the exercise price of a Warrant type</summary>
		public double			ExercisePrice;
		/// <summary>Sets the exercise type (American vs European) for a Warrant type</summary>
		public string			ExerciseType;
		/// <summary>Sets the number of shares per warrant contract</summary>
		public int				SharesPerContract;
		/// <summary>Sets the face value for a warrant type</summary>
		public double			FaceValue;
		/// <summary>Sets the interest rate for a warrant type</summary>
		public double			InterestRate;
		/// <summary>Sets the currency for a warrant type</summary>
		public string			Currency;
        public string NameAbbr;
        public string DescriptionAbbr;

		/// <summary>Deprecated: no longer relevant</summary>
		[Obsolete("Deprecated:  This field is no longer relevant")]
		public AssetDetailType	DetailTable = AssetDetailType.AssetEquityDetail;

		public AssetInfoEx(int assetid, string symbol, string name, string description, double twelveMthHi, double twelveMthLo, DateTime lastDate)
		{
			AssetID  = assetid;
			Symbol	 = symbol;
			Name	 = name;
			Description = description;
		}
	}

	/// <summary>Asset/IssuedCapital/AssetType Triad</summary>
	[ComVisible(false)]
	class AssetIssuePair
	{
		/// <summary>AssetID</summary>
		public int AssetID;
		/// <summary>Issued capital for the AssetID</summary>
		public long Issue;
		/// <summary>Asset type for the AssetID</summary>
		public AssetDetailType AssetType;
        /// <summary>Constructor, sets the AssetID, Issue, assettype properties</summary>
		public AssetIssuePair(int assetid, long issue, AssetDetailType assettype)
		{
			AssetID		= assetid;
			Issue		= issue;
			AssetType	= assettype;
		}
	}

	/// <summary>Information about a dividend event</summary>
	[ComVisible(false)]
	public class DividendInfo
	{
		public int		AssetID;
		public DateTime	ExDate;
		/// <summary>optional for M&amp;A events</summary>
		public DateTime?	PaidDate;
		public double	DivAmount;
		public double	FrankedPct;
		public int?		TypeID;

		/// <summary>Constructor.</summary>
		public DividendInfo(int assetid, DateTime exdate, DateTime? paiddate, double divamount, double frankedpct, int? typeid)
		{
			AssetID		= assetid;
			ExDate		= exdate;
			PaidDate	= paiddate;
			DivAmount	= divamount;
			FrankedPct	= frankedpct;
			TypeID		= typeid;
		}
	}

	/// <summary>Dividend events aggregated from database: less fields</summary>
	[ComVisible(false)]
	public class AggregatedDividendInfo
	{
		public int		AssetID;
		public DateTime	ExDate;
		/// <summary>
		/// Nullable because an aggregated event may carry no amount or franking.
		/// </summary>
		public double?	DivAmount;
		public double?	FrankedPct;

		/// <summary>Constructor.</summary>
		public AggregatedDividendInfo(int assetid, DateTime exdate, double? divamount, double? frankedpct)
		{
			AssetID			= assetid;
			ExDate			= exdate;
			DivAmount		= divamount;
			FrankedPct		= frankedpct;
		}
	}

	/// <summary>Information about a dilution event</summary>
	[ComVisible(false)]
	internal class DilutionInfo
	{
		public DateTime		ExDate;
		public DateTime		EntitlementDate;
		public double		Factor;
		public double		TRFactor;
		public string		Reason;
		public int			TypeID;

		/// <summary>Constructor.</summary>
		internal DilutionInfo(DateTime exdate, DateTime entitlementdate, double factor, double trfactor, string reason, int typeid)
		{
			// The assignments are in a different order from the parameters, but each parameter
			// still goes to its own field.
			ExDate			= exdate;
			Factor			= factor;
			Reason			= reason;
			TypeID			= typeid;
			EntitlementDate = entitlementdate;
			TRFactor		= trfactor;
		}
	}

	/// <summary>Record Status Type</summary>
	[ComVisible(false)]
	internal class RecordStatusType
	{
        public int ID;
		public string Description;

		public RecordStatusType(int id, string desc)
		{
			ID			 = id;
			Description	 = desc;
		}
	}


	/// <summary>Asset types</summary>
	[ComVisible(false)]
	public class AssetType
	{
		/// <summary>Constructor.</summary>
		public AssetType(int id, string name, string group)
		{

			ID		= id;
			Name	= name;
			Group	= group;
		}

		/// <summary>ID</summary>
		public int		ID;
		/// <summary>name</summary>
		public string	Name;
		/// <summary>Group</summary>
		public string	Group;
	}

	/// <summary>Dividend types</summary>
	[ComVisible(false)]
	public class DividendType
	{
		/// <summary>Constructor.</summary>
		public DividendType(int id, string name)
		{
			ID		= id;
			Name	= name;
		}

		public int		ID;
		public string	Name;
	}

	/// <summary>Dilution types</summary>
	[ComVisible(false)]
	internal class DilutionType
	{
		public int ID;
		public string Description;

		public DilutionType(int id, string desc)
		{
			ID			= id;
			Description	= desc;
		}
	}
}
