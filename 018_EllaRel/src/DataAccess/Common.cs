using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Nis.Data;
using System.Reflection;
using System.Runtime.InteropServices;
using Nis.Tools;
using Alvolix;
using Alvolix.Utils;
using Microsoft.Win32;

namespace EllaRel.DataAccess
{
    class RecIndexParticipation
    {
        public DateTime Date;
        public bool     InIndex;
    }

    class Utils
    {
        /// <summary>
        /// The registry DataPath value overrides the hard-coded default. The key is created if it
        /// is missing, so this call needs write access to the user's hive.
        /// </summary>
        public string NgdbBinPath()
        {
                string binPath = "c:\\Trading Data\\bin";
                string binDrive = Environment.CurrentDirectory;
                RegistryKey k = Registry.CurrentUser.CreateSubKey(NduApiGlobals.NduRegistryHive);
                if (k != null) {
                    // A stored value that is not a string makes this cast throw, and the key is
                    // then left open.
                    binPath = (string)k.GetValue("DataPath", binPath);
                }

                // Collapses doubled backslashes, for example "c:\\\\Trading Data\\\\bin" becomes
                // "c:\\Trading Data\\bin". A UNC prefix "\\\\server" would also collapse to a
                // single backslash.
                binPath = binPath.Replace("\\\\", "\\");

                if (k != null) {
                    k.Close();
                }

                return binPath;
        }

        public static string AssName
        {
            get {
                return GlobalProcs.AssemblyName;
            }
        }

        public static string Flavor
        {
            get
            {
                return GlobalProcs.NduFlavorName;
            }
        }
    }

    /// <summary>
    /// A class that holds Alvolix Premium data AssetType information when querying the database
    /// </summary>
    [ComVisible(false)]
    public class AssetType {
        public int ID;
        public string Name;
        public string Group;

        /// <summary>
        /// Instantiates a new instance of the AssetType class. This class holds 
        /// Public Fields of various Alvolix Premium Asset types as defined in
        /// the AssetType table
        /// </summary>
        /// <param name="id">The ID of this security record</param>
        /// <param name="name">The type of this security record</param>
        public AssetType(int id, string name, string group)
        {
            this.ID = id;
            this.Name = name;
            this.Group = group;
        }
    }

    /// <summary>
    /// A class that holds Alvolix Premium data DividendType information when querying the database
    /// </summary>
    [ComVisible(false)]
    public class DividendType
    {
        public int ID;
        public string Name;

        /// <summary>
        /// Instantiates a new instance of the DividendType class. This class holds 
        /// Public Fields of various Alvolix Premium Dividend types as defined in
        /// the DividendType table
        /// </summary>
        /// <param name="id">The ID of this Dividend record</param>
        /// <param name="name">The type of this Dividend record</param>
        public DividendType(int id, string name)
        {
            this.ID = id;
            this.Name = name;
        }
    }

    [ComVisible(false)]
    class RecordStatusType
    {
        public int ID;
        public string Description;
        public RecordStatusType(int id, string desc) {
            ID = id;
            Description = desc;
        }
    }

    [ComVisible(false)]
    class DilutionType
    {
        public int ID;
        public string Description;
        public DilutionType(int id, string desc)
        {
            ID = id;
            Description = desc;
        }
    }

    [ComVisible(false)]
    public class DividendInfo
    {
        public int AssetID;
        public DateTime ExDate;
        public DateTime? PaidDate;
        public double DivAmount;
        public double FrankedPct;
        public int? TypeID;

        public DividendInfo(int assetid, DateTime exdate, DateTime? paiddate, double divamount, double frankedpct, int? typeid)
        {
            AssetID = assetid;
            ExDate = exdate;
            PaidDate = paiddate;
            DivAmount = divamount;
            FrankedPct = frankedpct;
            TypeID = typeid;
        }
    }

    /// <summary>
    /// A class that holds aggregated Dividend information for given a ExDate
    /// </summary>
    [ComVisible(false)]
    public class AggregatedDividendInfo
    {
        public int AssetID;
        public DateTime ExDate;
        public double? DivAmount;
        public double? FrankedPct;

        public AggregatedDividendInfo(int assetid, DateTime exdate, double? divamount, double? frankedpct)
        {
            AssetID = assetid;
            ExDate = exdate;
            DivAmount = divamount;
            FrankedPct = frankedpct;
        }
    }

    [ComVisible(false)]
    public class DilutionInfo
    {
        public DateTime ExDate;
        public DateTime EntitlementDate;
        public double Factor;
        public double TRFactor;
        public string Reason;
        public int TypeID;

        internal DilutionInfo(DateTime exdate, DateTime entitlementdate, double factor, double trfactor, string reason, int typeid)
        {
            ExDate = exdate;
            Factor = factor;
            Reason = reason;
            TypeID = typeid;
            EntitlementDate = entitlementdate;
            TRFactor = trfactor;
        }
    }
    
    /// <summary>
    /// A class that holds Alvolix Premium data AssetType information when querying the database
    /// </summary>
    [ComVisible(false)]
    public class AssetTypeCollection
    {
        /// <summary>
        /// The Listing Type ID of this security record
        /// </summary>
        public int  ListingType;
        /// <summary>
        /// The Price Type ID of this security record
        /// </summary>
        public int  PriceType;
        /// <summary>
        /// The Base Type ID of this security record
        /// </summary>
        public int  BaseType;
        /// <summary>
        /// The First Subtype ID of this security record. 
        /// This is an nullable type and thus needs to be checked to ensure it has a value before accessing.
        /// </summary>
        public int? Subtype1;
        /// <summary>
        /// The Second Subtype ID of this security record
        /// This is an nullable type and thus needs to be checked to ensure it has a value before accessing.
        /// </summary>
        public int? Subtype2;
        /// <summary>
        /// The Third Subtype ID of this security record
        /// This is an nullable type and thus needs to be checked to ensure it has a value before accessing.
        /// </summary>
        public int? Subtype3;
        /// <summary>
        /// The Status Code ID of this security record
        /// </summary>
        public int StatusCode;

        /// <summary>
        /// Instantiates a new instance of the AssetTypeCollection class. This class holds 
        /// Public Fields of various Alvolix Premium Asset types as defined in
        /// the AssetType table
        /// </summary>
        public AssetTypeCollection()
        {
        }
    }

    /// <summary>
    /// A class that holds Alvolix Premium data AssetInfo items when querying the database
    /// </summary>
    [ComVisible(false)]
    public class AssetInfo
    {
        public int      AssetID; 
        public string   Symbol;
        public string   Description;
        public string   Name;
        public long     GICS;
        public DateTime FirstDate;
        public int      StatusCode;
        [Obsolete("ICB no longer supported - this field is obsolete")]
        public string   ICB;
        public int      AssetTypeID;

        [Obsolete("Use property Symbol instead of Code")]
        public string Code
        {
            get
            {
                return Symbol;
            }
            set
            {
                Symbol = value;
            }
        }

        /// <summary>
        /// A sentinel shown until an exchange name is assigned. The constructors here never set it.
        /// </summary>
        public string ExchangeName = "Unpopulated";
        public Database DB = Database.au;
        public DisplayStyle DStyle = DisplayStyle.ByNameThenSymbol;

        /// <summary>
        /// Instantiates a new instance of the AssetInfo class. This class holds 
        /// Public Fields Of various Alvolix Premium Asset information as defined
        /// in the AssetInfo table
        /// </summary>
        public AssetInfo()
        {
        }

        /// <summary>
        /// Instantiates a new instance of the AssetInfo class. This class holds 
        /// Public Fields Of various Alvolix Premium Asset information as defined
        /// in the AssetInfo table
        /// </summary>
        /// <param name="assetid">The AssetID number of the security</param>
        /// <param name="symbol">The Symbol or Code of the security</param>
        /// <param name="name">The abstracted or 'friendly' name of the security</param>
        /// <param name="description">The official long name description of the security</param>
        public AssetInfo(int assetid, string symbol, string name, string description, long? gics, DateTime firstActive, string sdb, string icb, int assettypeid, int statuscode)
        {
            // An unrecognised or null database name falls back to Database.au instead of failing,
            // so bad input silently maps to that database.
            Database db = Database.au;
            try {
                db = (Database)Enum.Parse(typeof(Database), sdb, true);
            } catch
            {
                db = Database.au;
            }

            AssetID = assetid;
            Symbol = symbol;
            Name = name;
            Description = description;
            // When gics is null, GICS keeps its default of 0, so 0 means no code.
            if (gics != null) this.GICS = (long)gics;
            ICB = icb;
            FirstDate = firstActive;
            this.DB = db;
            AssetTypeID = assettypeid;
            StatusCode = statuscode;
        }

        /// <summary>
        /// This overload is the same as the string one but takes an already parsed Database, so no
        /// fallback is applied.
        /// </summary>
        public AssetInfo(int assetid, string symbol, string name, string description, long? gics, DateTime firstActive, Database db, string icb, int assettypeid, int statuscode)
        {
            AssetID = assetid;
            Symbol = symbol;
            Name = name;
            Description = description;
            if (gics != null) this.GICS = (long)gics;
            ICB = icb;
            FirstDate = firstActive;
            this.DB = db;
            AssetTypeID = assettypeid;
            StatusCode = statuscode;
        }

        /// <summary>
        /// The name-based styles join Name and Description with a space, so a null Description
        /// leaves a trailing space, for example "BHP Group  (BHP)". Unknown styles fall back to the
        /// bare Symbol.
        /// </summary>
        public override string ToString()
        {
            if (this.DStyle == DisplayStyle.ByNameThenSymbol)
            {
                return string.Format("{0} ({1})", this.Name + " " + this.Description, this.Symbol);
            }
            else if (this.DStyle == DisplayStyle.BySymbolThenName)
            {
                return string.Format("{0} - {1}", this.Symbol, this.Name + " " + this.Description); 
            }
            else if (this.DStyle == DisplayStyle.ByName)
            {
                return string.Format("{0}", this.Name + " " + this.Description); 
            }
            else if (this.DStyle == DisplayStyle.BySymbol)
            {
                return string.Format("{0}", this.Symbol); 
            }
            else
            {
                return this.Symbol;
            }
        }
    }

    /// <summary>
    /// A class that holds Alvolix Premium data AssetInfoEx items when querying the database
    /// </summary>
    [ComVisible(false)]
    public class AssetInfoEx : AssetInfo
    {
        public long             Issue;
        public double           AssetBacking;
        public double           DivRate;
        public double           EPS;
        public double           FrankedPct;

        [Obsolete("ShortSell indicator is no longer provided by the Exchange")]
        public int              ShortSell;

        public DateTime         ExpiryDate;
        public double           ExercisePrice;
        public string           ExerciseType;
        public int              SharesPerContract;
        public double           FaceValue;
        public double           InterestRate;    
        public string           Currency;
        public string           NameAbbr;
        public string           DescriptionAbbr;

        [Obsolete("Deprecated:  This field is no longer relevant")]
        public AssetDetailType  DetailTable = AssetDetailType.AssetEquityDetail;

        /// <summary>
        /// Instantiates a new instance of the AssetInfoEx class. This class holds 
        /// Public Fields Of various Alvolix Premium Asset information as defined
        /// in the AssetInfo and AssetEquityDetail tables
        /// </summary>
        public AssetInfoEx()
        {
        }

        /// <summary>
        /// Instantiates a new instance of the AssetInfoEx class. This class holds 
        /// Public Fields Of various Alvolix Premium Asset information as defined
        /// in the AssetInfo and AssetEquityDetail tables
        /// </summary>
        /// <param name="ai">An AssetInfo object</param>
        public AssetInfoEx(AssetInfo ai)
        {
            // Copies the base fields but not DStyle, so the copy shows with the default
            // ByNameThenSymbol style.
            AssetID = ai.AssetID;
            Symbol = ai.Symbol;
            Description = ai.Description;
            Name = ai.Name;
            GICS = ai.GICS;
            FirstDate = ai.FirstDate;
            DB = ai.DB;
            StatusCode = ai.StatusCode;
            ExchangeName = ai.ExchangeName;
            ICB = ai.ICB;
            AssetTypeID = ai.AssetTypeID;
        }

        /// <summary>
        /// Instantiates a new instance of the AssetInfoEx class. This class holds 
        /// Public Fields Of various Alvolix Premium Asset information as defined
        /// in the AssetInfo and AssetEquityDetail tables
        /// </summary>
        public AssetInfoEx(int assetid, string symbol, string name, string description, double twelveMthHi, double twelveMthLo, DateTime lastDate)
        {
            // twelveMthHi, twelveMthLo and lastDate are accepted but not stored.
            AssetID = assetid;
            Symbol = symbol;
            Name = name;
            Description = description;
        }
    }

    [ComVisible(false)]
    class AssetIssuePair
    {
        public int AssetID;
        public long Issue;
        public AssetDetailType AssetType;
        public AssetIssuePair(int assetid, long issue, AssetDetailType assettype)
        {
            AssetID = assetid;
            Issue = issue;
            AssetType = assettype;
        }
    }
    

    /// <summary>
    /// Structure for holding STANDARD ICode taxonmies
    /// </summary>
    public class ICode
    {
        /// <summary>
        /// The Type of ICode taxonomy
        /// </summary>
        //See the ICodeType enumeration for available types
        public ICodeType Type = ICodeType.Unknown;
        /// <summary>
        /// The ICode 8 digit integer code
        /// </summary>
        public int  Code;
        /// <summary>
        /// The ICode 4 digit integer prefix
        /// </summary>
        public int  Prefix;
        /// <summary>
        /// The ICode 2 digit integer level
        /// </summary>
        public int Level;
        /// <summary>
        /// The plain language description
        /// </summary>
        public string Description = "";
        /// <summary>
        /// The technical definition
        /// </summary>
        public string Definition = "";

        /// <summary>
        /// Creates an ICode object
        /// </summary>
        /// <param name="type">The ICode taxonomy type</param>
        /// <param name="code">The ICode 8 digit code</param>
        /// <param name="prefix">The ICode 4 digit prefix</param>
        /// <param name="level">The ICode level</param>
        /// <param name="desc">The plain language description</param>
        /// <param name="def">The technical definition</param>
        public ICode(ICodeType type, int code, int prefix, int level, string desc, string def)
        {
            Type = type;
            Code = code;
            Prefix = prefix;
            Level = level;
            Description = desc;
            Definition = def;
        }
    }

    /// <summary>
    /// Keeps an in-memory copy of the assetmap table. Changes made through AddAssetMapping reach
    /// the database only when SaveAssetMappings runs.
    /// </summary>
    class WlUserDb
    {
        class recAssetMap
        {
            public int AssetID;
            public string Symbol;
            public Database ClientDB;

            public recAssetMap() {
            }

            public recAssetMap(int assetID, string symbol, Database clientDB) {
                AssetID = assetID;
                Symbol = symbol;
                ClientDB = clientDB;
            }
        }

        string dbPath;
        NisDBConnection db;

        List<recAssetMap> assetMapList;

        public WlUserDb(string dbDir)
        {
            assetMapList = new List<recAssetMap>();

            // Load or create DB
            dbPath = dbDir + "user_wlab.ngdb";
            // dbDir is joined directly to the file name, so it must end with a path separator.
            db = new NisDBConnection("Data Source=" + dbPath + @";version=3");
            db.Open();

            // Create tables if they don't exist
            NisDBCommand assetMapsCrt = new NisDBCommand("CREATE TABLE IF NOT EXISTS assetmap(assetid INTEGER PRIMARY KEY, code TEXT, clientdb INTEGER);", db);
            assetMapsCrt.ExecuteNonQuery();

            // Create lookup tables
            NGTable ct = new NGTable(new NisDBCommand("SELECT assetid,code,clientdb FROM assetmap", db));

            // All rows are loaded once at construction. Later changes made to the file by other
            // processes are not seen.
            while (!ct.EOF)
            {
                recAssetMap a = new recAssetMap();
                a.AssetID = ct.FieldAsInteger(0);
                a.Symbol = ct.FieldAsString(1);
                a.ClientDB = (Database)ct.FieldAsInteger(2);
                assetMapList.Add(a);
                ct.Next();
            }
            ct.Close();

        }

        /// <summary>
        /// The connection is closed only when this object is finalized, so the file stays open
        /// until the garbage collector runs.
        /// </summary>
        ~WlUserDb()
        {
            db.Close();
        }

        internal void SaveAssetMappings()
        {
            // REPLACE keys on assetid. The table is cleared first in the same transaction, so
            // rows removed from the list do not remain.
            NisDBCommand saveAssets = new NisDBCommand("REPLACE INTO assetmap ('assetid','code','clientdb') VALUES (?,?,?);", db);
            saveAssets.Parameters.Add(new NisDBParameter(System.Data.DbType.Int32));
            saveAssets.Parameters.Add(new NisDBParameter(System.Data.DbType.String));
            saveAssets.Parameters.Add(new NisDBParameter(System.Data.DbType.Int32));
            // All rows are written in one transaction. If an execute throws, the transaction is
            // never committed or rolled back.
            saveAssets.Transaction = db.BeginTransaction();
            NisDBCommand clearAssets = new NisDBCommand("DELETE FROM assetmap;", db);
            clearAssets.Transaction = saveAssets.Transaction;
            clearAssets.ExecuteNonQuery();

            foreach (recAssetMap m in assetMapList)
            {
                saveAssets.Parameters[0].Value = m.AssetID;
                saveAssets.Parameters[1].Value = m.Symbol;
                saveAssets.Parameters[2].Value = Convert.ToInt32(m.ClientDB);
                saveAssets.ExecuteNonQuery();
            }

            saveAssets.Transaction.Commit();
        }

        internal void AddAssetMapping(int assetID, string symbol, Database clientDB)
        {
            // delete all references to this ID / code
            assetMapList.RemoveAll(r => r.AssetID == assetID);
            assetMapList.RemoveAll(r => r.Symbol == symbol);

            assetMapList.Add(new recAssetMap(assetID, symbol, clientDB));
        }

        internal Database GetClientDB(string symbol)
        {
            Database db;

            try
            {
                // Find returns null when nothing matches, and the resulting NullReferenceException
                // is turned into the Database.zero "not found" value.
                db = assetMapList.Find(r => r.Symbol == symbol).ClientDB;
            }
            catch
            {
                return Database.zero;
            }

            return db;
        }

        internal int GetAssetID(string symbol)
        {
            int assetid;

            try
            {
                // The same null-from-Find path as above yields -1 for an unknown symbol.
                assetid = assetMapList.Find(r => r.Symbol == symbol).AssetID;
            }
            catch
            {
                return -1;
            }

            return assetid;
        }

        internal void GetAssetIDClientDbByCode(ref int assetID, ref Database clientDB, string symbol)
        {
            // Callers get -1 and Database.zero when the symbol is not mapped.
            assetID = -1;
            clientDB = Database.zero;

            recAssetMap a = assetMapList.Find(r => r.Symbol == symbol);
            if (a != null)
            {
                assetID = a.AssetID;
                clientDB = a.ClientDB;
            }
        }
    }
}
