/*
 * Reads single values and short symbol lists about assets and futures markets from the core
 * connection dbCoreCon, with one SQL query per method. Each method follows the same path. It takes
 * a shared lock through getASharedLock, builds SQL text, and opens it as an NGTable over a
 * NisDBCommand. It then reads the first row or loops over all rows, closes the table, releases the
 * lock, and reports through an OperationResult or the returned string. Methods keyed by a text
 * symbol accept either a futuresmarket.code or an issuer.issuercode by joining two SELECTs with
 * UNION. Methods keyed by asset id walk asset.issuerid to issuerfuturesdetail and then to
 * futuresmarket. Most futures lookups run only when DbName is future or contfuture.
 */
using System;
using System.Collections.Generic;

using System.Data.Sql;

using System.Runtime;

using Nis.Tools;
using Nis.Data;


using EllaRel.DataAccess;


using System.Windows.Forms;


namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        #region INTERNAL CORE DATABASE FUNCTIONS

        /// <summary>
        /// Looks up the institution name of the exchange behind a symbol. The symbol may be a
        /// futures market code or a session issuer code. Only the future and contfuture databases
        /// are queried; any other DbName gets ErrorAccessingItem, and the out value stays Unknown.
        /// </summary>
        internal OperationResult GetFuturesMarketExchangeNameFull(string futuresmarketsymbol, out String exchangenamefull)
        {
            // Assigned before the lock attempt so the out parameter is set on every return path,
            // as C# requires. Callers see Unknown on lock failure, on no match and on error.
            exchangenamefull = "Unknown";

            // A failed shared lock returns at once without calling releaseLock, because nothing
            // was acquired. Each path below that got the lock calls releaseLock exactly once
            // before it returns.
            if (getASharedLock() == false)
            {
                // The log line carries the method name and DbName, and no SQL runs on this path.
                AppendToDBLog("GetFuturesMarketExchangeNameFull: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            // The single | evaluates both comparisons but gives the same truth value as ||. The
            // names are matched by exact, case-sensitive string equality.
            if ((DbName == "future") | (DbName == "contfuture"))
            {
                try
                {

                    // The first branch matches the symbol against futuresmarket.code. The second
                    // matches it against issuer.issuercode and walks issuerfuturesdetail to the
                    // market. UNION drops duplicate names, and the trailing LIMIT 1 keeps at most
                    // one row. With no ORDER BY, the database decides which row comes first when
                    // the branches disagree. The symbol passes through EscapeSqlText once for each
                    // branch.
                    NGTable dbTable = new NGTable(new NisDBCommand(
                     "SELECT e1.institutionname"
                    + " FROM futuresmarket f1,exchange e1"
                    + " WHERE code='" + EscapeSqlText(futuresmarketsymbol) + "'"
                    + " AND f1.recordstatus=1"
                    + " AND f1.exchid=e1.exchid"
                    + " UNION "
                    + "SELECT e1.institutionname"
                    + " FROM futuresmarket f1,exchange e1,issuer i2,issuerfuturesdetail i1"
                    + " WHERE i2.issuercode='" + EscapeSqlText(futuresmarketsymbol) + "'"
                    + " AND i2.issuerid=i1.issuerid"
                    + " AND i1.futuresmarketid=f1.futuresmarketid"
                    + " AND i1.recordstatus=1"
                    + " AND f1.recordstatus=1"
                    + " AND f1.exchid=e1.exchid"
                    + " LIMIT 1 ", dbCoreCon));


                    // EOF right after opening means no active row matched. The name then stays
                    // Unknown and the method still returns Success, so Success does not by itself
                    // mean a name was found.
                    if (!dbTable.EOF)
                    {
                        exchangenamefull = dbTable.FieldAsString(0);
                    }
                    // The table is closed before releaseLock, so all reading happens while the
                    // lock is held.
                    dbTable.Close();
                }
                catch
                {
                    // Any exception from building, running, reading or closing the query ends
                    // here. The lock is released before returning, so a failed read does not leave
                    // it held.
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }

                releaseLock();
                return OperationResult.Success;
            }

            // This point is reached only for databases other than future and contfuture, after the
            // lock was already taken, so the lock must still be released.
            releaseLock();
            return OperationResult.ErrorAccessingItem;
        }

        /// <summary>
        /// Resolves the base type description of an asset through asset.assetbasetypeid. Unlike the
        /// futures methods, it runs for any DbName. Both the asset row and the assetbasetype row
        /// must have recordstatus 1, so an inactive type yields Unknown together with Success.
        /// </summary>
        internal OperationResult GetBaseType(int assetid, out string basetype)
        {
            basetype = "Unknown";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetBaseType: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }


            {
                try
                {
                    // assetid is inserted as its decimal text, so 42 builds WHERE a1.assetid=42.
                    // Because the value is an int, no escaping step is used.
                    NGTable dbTable = new NGTable(new NisDBCommand(

                    "SELECT a2.description"
                    + " FROM asset a1,assetbasetype a2"
                 + " WHERE a1.assetid=" + assetid.ToString()
                 + " AND a1.assetbasetypeid=a2.assetbasetypeid"
                 + " AND a1.recordstatus=1 AND a2.recordstatus=1"
                 , dbCoreCon));

                    // There is no LIMIT here. Only the first returned row is read, and any further
                    // matching rows are ignored.
                    if (!dbTable.EOF)
                    {
                        basetype = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }

                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Same shape as GetBaseType, but it joins assetsubtype1 through assetsubtype1id. The
        /// default stays Unknown when nothing active matches.
        /// </summary>
        internal OperationResult GetSubType1(int assetid, out string subtype1)
        {
            subtype1 = "Unknown";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetSubType1: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }


            {


                try
                {

                    NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT a2.description"
                    + " FROM asset a1,assetsubtype1 a2"
                 + " WHERE a1.assetid=" + assetid.ToString()
                 + " AND a1.assetsubtype1id=a2.assetsubtype1id"
                 + " AND a1.recordstatus=1 AND a2.recordstatus=1"
                 , dbCoreCon));

                    if (!dbTable.EOF)
                    {
                        subtype1 = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Joins assetsubtype2. Unlike the subtype1 lookup, the default is an empty string rather
        /// than Unknown, so callers test for empty to detect a missing value.
        /// </summary>
        internal OperationResult GetSubType2(int assetid, out string subtype2)
        {
            subtype2 = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetSubType2: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }


            {

                try
                {

                    NGTable dbTable = new NGTable(new NisDBCommand(

                    "SELECT a2.description"
                    + " FROM asset a1,assetsubtype2 a2"
                 + " WHERE a1.assetid=" + assetid.ToString()
                 + " AND a1.assetsubtype2id=a2.assetsubtype2id"
                 + " AND a1.recordstatus=1 AND a2.recordstatus=1"
                 , dbCoreCon));

                    if (!dbTable.EOF)
                    {
                        subtype2 = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }

                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Joins assetsubtype3 through assetsubtype3id, with the same empty-string default and lock
        /// handling as GetSubType2.
        /// </summary>
        internal OperationResult GetSubType3(int assetid, out string subtype3)
        {
            subtype3 = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetSubType3: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {

                    NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT a2.description"
                    + " FROM asset a1,assetsubtype3 a2"
                 + " WHERE a1.assetid=" + assetid.ToString()
                 + " AND a1.assetsubtype3id=a2.assetsubtype3id"
                 + " AND a1.recordstatus=1 AND a2.recordstatus=1"
                , dbCoreCon));
                    if (!dbTable.EOF)
                    {
                        subtype3 = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }

                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Reads the listingtype description for the asset. An empty output with Success means the
        /// asset row or its listing type row is missing or not active.
        /// </summary>
        internal OperationResult GetListingType(int assetid, out string listingtype)
        {
            listingtype = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetListingType: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {

                    NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT a2.description"
                    + " FROM asset a1,listingtype a2"
                 + " WHERE a1.assetid=" + assetid.ToString()
                 + " AND a1.listingtypeid=a2.listingtypeid"
                 + " AND a1.recordstatus=1 AND a2.recordstatus=1"
                , dbCoreCon));
                    if (!dbTable.EOF)
                    {
                        listingtype = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }

                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Reads the currency column straight from the asset row with no join, so only the asset's
        /// own recordstatus is checked.
        /// </summary>
        internal OperationResult GetCurrency(int assetid, out string currency)
        {
            currency = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetCurrency: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }
            {

                try
                {

                    // The column name is unqualified, but asset is the only table in FROM, so it
                    // resolves to a1.currency.
                    NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT currency"
                    + " FROM asset a1"
                 + " WHERE a1.assetid=" + assetid.ToString()
                 + " AND a1.recordstatus=1"
                 , dbCoreCon));

                    if (!dbTable.EOF)
                    {
                        currency = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }

                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Returns the futures market currency for a symbol that is either a market code or a
        /// session issuer code. Only the future and contfuture databases run the query; other
        /// databases get ErrorAccessingItem and an empty currency.
        /// </summary>
        internal OperationResult GetFuturesMarketCurrency(string futuresmarketsymbol, out string currency)
        {
            currency = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketCurrency: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            if ((DbName == "future") | (DbName == "contfuture"))
            {
                try
                {

                    // Branch two joins issuer to issuerfuturesdetail by issuerid and then to
                    // futuresmarket, and all three rows must be active. UNION merges identical
                    // currencies, so a symbol that matches in both branches with the same currency
                    // yields a single row before LIMIT 1.
                    NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.currency"
                    + " FROM futuresmarket f1"
                    + " WHERE f1.code='" + EscapeSqlText(futuresmarketsymbol) + "'"
                    + " AND f1.recordstatus=1"
                    + " UNION"
                    + " SELECT f1.currency"
                    + " FROM futuresmarket f1,issuer i1,issuerfuturesdetail i2"
                    + " WHERE i1.issuercode='" + EscapeSqlText(futuresmarketsymbol) + "'"
                    + " AND i2.recordstatus=1"
                     + " AND i1.issuerid=i2.issuerid"
                     + " AND i2.futuresmarketid=f1.futuresmarketid"
                 + " AND i1.recordstatus=1 AND f1.recordstatus=1"
                 + " LIMIT 1", dbCoreCon));


                    if (!dbTable.EOF)
                    {
                        currency = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }

                releaseLock();
                return OperationResult.Success;
            }

            releaseLock();
            return OperationResult.ErrorAccessingItem;
        }

        /// <summary>
        /// Gets the tick size of one asset by walking asset.issuerid to issuerfuturesdetail and on
        /// to its futuresmarket. Futures databases read futuresmarket.ticksize. Any other database
        /// gets a fixed 0.01 with Success and no query.
        /// </summary>
        internal OperationResult GetTickSize(int assetid, out double tickSize)
        {
            tickSize = 0.0;

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetTickSize: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {

                    // Here the DbName test sits inside the try, unlike
                    // GetFuturesMarketExchangeNameFull. The non-futures branch therefore still
                    // ends with Success instead of an error code.
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {
                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.ticksize"
                        + " FROM asset a1,issuerfuturesdetail i1,futuresmarket f1"
                        + " WHERE a1.assetid=" + assetid.ToString()
                        + " AND a1.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"
                        + " LIMIT 1"
                        , dbCoreCon));

                        if (!dbTable.EOF)
                        {
                            // FieldAsDouble converts the first column. An unmatched asset leaves
                            // 0.0 with Success, so 0.0 can mean either a stored zero or no active
                            // row.
                            tickSize = dbTable.FieldAsDouble(0);
                        }
                        dbTable.Close();
                    }
                    else
                    {
                        // Fixed fallback, so any asset in a non-futures database reports 0.01.
                        tickSize = 0.01;
                    }

                }
                catch
                {
                    // Reset to 0.0 because the exception may come after FieldAsDouble has assigned
                    // a value, for example from Close. A failed call therefore reports 0.0, not a
                    // value read before the failure.
                    tickSize = 0.0;
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Symbol-keyed counterpart of GetTickSize. It accepts a market code or a session issuer
        /// code and combines the two lookups with UNION. It uses the same 0.01 fallback and the
        /// same reset on failure.
        /// </summary>
        internal OperationResult GetFuturesMarketTickSize(string futuresmarketsessionsymbol, out double tickSize)
        {
            tickSize = 0.0;

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketTickSize: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {

                    if ((DbName == "future") | (DbName == "contfuture"))
                    {

                        // The same escaped symbol feeds both branches. Suppose a symbol matches
                        // one market's code and, as an issuer code, leads to a different market.
                        // Two tick sizes can then come back, and LIMIT 1 keeps whichever the
                        // database returns first.
                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.ticksize"
                        + " FROM futuresmarket f1"
                        + " WHERE f1.code='" + EscapeSqlText(futuresmarketsessionsymbol) + "'"
                 + " AND f1.recordstatus=1"

                   + " UNION"

                        + " SELECT f1.ticksize"
                        + " FROM issuer i2,issuerfuturesdetail i1,futuresmarket f1"
                        + " WHERE i2.issuercode='" + EscapeSqlText(futuresmarketsessionsymbol) + "'"
                        + " AND i2.issuerid=i1.issuerid"
                         + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND i2.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"
                 + " LIMIT 1", dbCoreCon));

                        if (!dbTable.EOF)
                        {
                            tickSize = dbTable.FieldAsDouble(0);
                        }
                        dbTable.Close();
                    }
                    else
                    {
                        tickSize = 0.01;
                    }
                }
                catch
                {
                    tickSize = 0.0;
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Reads the session type description for a session issuer code by joining
        /// issuerfuturesdetail.sessionid to sessiontype.sessiontypeid. Only the issuer branch
        /// exists, so a plain market code finds nothing and returns empty with Success.
        /// </summary>
        internal OperationResult GetFuturesMarketSessionType(String futuresmarketsessionsymbol, out String sessiontype)
        {
            sessiontype = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketSessionType: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {

                    // There is no else branch. In other databases the query is skipped, and the
                    // empty default returns with Success.
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {
                        // The filter checks recordstatus on issuer, issuerfuturesdetail and
                        // futuresmarket, but not on sessiontype itself.
                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT s1.sessiontypedesc"
                        + " FROM issuer i2,issuerfuturesdetail i1,futuresmarket f1,sessiontype s1"
                        + " WHERE i2.issuercode='" + EscapeSqlText(futuresmarketsessionsymbol) + "'"
                        + " AND i2.issuerid=i1.issuerid"
                         + " AND i1.futuresmarketid=f1.futuresmarketid"
                        + " AND s1.sessiontypeid=i1.sessionid"
                 + " AND i2.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"

                 + " LIMIT 1", dbCoreCon));
                        if (!dbTable.EOF)
                        {
                            sessiontype = dbTable.FieldAsString(0);
                        }
                        dbTable.Close();
                    }

                }
                catch
                {
                    // Exceptions here map to AccessDenied rather than ErrorAccessingItem. Callers
                    // of this class must handle both codes as failure results.
                    sessiontype = "";
                    releaseLock();
                    return OperationResult.AccessDenied;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Looks up the session type of an asset through asset.issuerid. It returns empty with
        /// Success when DbName is not a futures database or when nothing active matches.
        /// </summary>
        internal OperationResult GetSessionType(int assetid, out String sessiontype)
        {
            sessiontype = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetSessionType: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {

                    if ((DbName == "future") | (DbName == "contfuture"))
                    {
                        // The asset id is placed inside quotes here, so 42 becomes
                        // a1.assetid='42', and the database compares that text literal with the
                        // column.
                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT s1.sessiontypedesc"
                        + " FROM asset a1,issuerfuturesdetail i1,futuresmarket f1,sessiontype s1"
                        + " WHERE a1.assetid='" + assetid.ToString() + "'"
                        + " AND a1.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                        + " AND s1.sessiontypeid=i1.sessionid"
                 + " AND a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"
                 + " LIMIT 1", dbCoreCon));

                        if (!dbTable.EOF)
                        {
                            sessiontype = dbTable.FieldAsString(0);
                        }
                        dbTable.Close();
                    }

                }
                catch
                {
                    sessiontype = "";
                    releaseLock();
                    return OperationResult.AccessDenied;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Asset-keyed read of futuresmarket.lowesteverticksize. It uses the same 0.01 fallback
        /// outside futures databases and the same reset to 0.0 on failure as GetTickSize.
        /// </summary>
        internal OperationResult GetLowestEverTickSize(int assetid, out double lowestEverTickSize)
        {
            lowestEverTickSize = 0.0;

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetLowestEverTickSize: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {
                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.lowesteverticksize"
                        + " FROM asset a1,issuerfuturesdetail i1,futuresmarket f1"
                        + " WHERE a1.assetid=" + assetid.ToString()
                        + " AND a1.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"
                        + " LIMIT 1"
                        , dbCoreCon));

                        if (!dbTable.EOF)
                        {
                            lowestEverTickSize = dbTable.FieldAsDouble(0);
                        }
                        dbTable.Close();
                    }
                    else
                    {
                        lowestEverTickSize = 0.01;
                    }
                }
                catch
                {
                    lowestEverTickSize = 0.0;
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Symbol-keyed form of GetLowestEverTickSize, using the code-or-issuercode UNION. An
        /// unmatched symbol gives 0.0 with Success, and a non-futures database gives 0.01.
        /// </summary>
        internal OperationResult GetFuturesMarketLowestEverTickSize(string marketsymbol, out double lowestEverTickSize)
        {
            lowestEverTickSize = 0.0;

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketLowestEverTickSize: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {

                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.lowesteverticksize"
                        + " FROM  futuresmarket f1"
                        + " WHERE f1.code='" + EscapeSqlText(marketsymbol) + "'"
                 + " AND f1.recordstatus=1"
                        + " UNION"
                        + " SELECT f1.lowesteverticksize"
                        + " FROM issuer i2,issuerfuturesdetail i1,futuresmarket f1"
                        + " WHERE i2.issuercode='" + EscapeSqlText(marketsymbol) + "'"
                        + " AND i2.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND i2.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"
                        + " LIMIT 1"
                        , dbCoreCon));

                        if (!dbTable.EOF)
                        {
                            lowestEverTickSize = dbTable.FieldAsDouble(0);
                        }
                        dbTable.Close();
                    }
                    else
                    {
                        lowestEverTickSize = 0.01;
                    }
                }
                catch
                {
                    lowestEverTickSize = 0.0;
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Reads futuresmarket.initialmargin for an asset. 0.0f is a float literal widened to the
        /// double 0.0. Outside futures databases nothing is queried, and 0.0 returns with Success.
        /// </summary>
        internal OperationResult GetFuturesMargin(int assetid, out double margin)
        {
            margin = 0.0f;

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMargin: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {
                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.initialmargin"
                        + " FROM asset a1,issuerfuturesdetail i1,futuresmarket f1"
                        + " WHERE a1.assetid=" + assetid.ToString()
                        + " AND a1.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"

                        + " LIMIT 1"
                        , dbCoreCon));

                        if (!dbTable.EOF)
                        {
                            margin = dbTable.FieldAsDouble(0);
                        }
                        dbTable.Close();
                    }

                }
                catch
                {
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Symbol-keyed margin lookup over futuresmarket.code or issuer.issuercode. A missing match
        /// or a non-futures database returns 0.0 with Success, and a caught exception yields
        /// AccessDenied.
        /// </summary>
        internal OperationResult GetFuturesMarketMargin(string marketsymbol, out double margin)
        {
            margin = 0.0f;

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketMargin: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {



                        // The extra spaces around = and UNION do not change the SQL. Listing
                        // issuerfuturesdetail before issuer in the FROM list does not change the
                        // result either, because the join is fixed by the WHERE conditions.
                        NGTable dbTable = new NGTable(new NisDBCommand(
                        "SELECT f1.initialmargin"
                        + " FROM futuresmarket f1"
                        + " WHERE f1.code = '" + EscapeSqlText(marketsymbol) + "'"

                 + " AND f1.recordstatus = 1"

                        + "  UNION "
                        + " SELECT f1.initialmargin"
                        + " FROM issuerfuturesdetail i1, issuer i2,futuresmarket f1"
                        + " WHERE i2.issuercode = '" + EscapeSqlText(marketsymbol) + "'"
                        + " AND i2.issuerid = i1.issuerid"
                        + " AND i1.futuresmarketid = f1.futuresmarketid"
                 + " AND i2.recordstatus = 1 AND i1.recordstatus = 1 AND f1.recordstatus = 1"

                        + " LIMIT 1 ", dbCoreCon));

                        if (!dbTable.EOF)
                        {
                            margin = dbTable.FieldAsDouble(0);
                        }
                        dbTable.Close();
                    }
                }
                catch
                {
                    releaseLock();
                    return OperationResult.AccessDenied;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// The point value defaults to 1.0 rather than 0.0. A missing market or a non-futures
        /// database therefore yields a neutral multiplier with Success: a move of 2.5 multiplied by
        /// the default stays 2.5.
        /// </summary>
        internal OperationResult GetFuturesMarketPointValue(string marketsymbol, out double pointvalue)
        {
            pointvalue = 1.0;

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketPointValue: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {

                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.pointvalue"
                        + " FROM futuresmarket f1"
                        + " WHERE f1.code='" + EscapeSqlText(marketsymbol) + "'"
                 + " AND f1.recordstatus=1"
                        + " UNION"
                        + " SELECT f1.pointvalue"
                        + " FROM issuer i2,issuerfuturesdetail i1,futuresmarket f1"
                        + " WHERE i2.issuercode='" + EscapeSqlText(marketsymbol) + "'"
                        + " AND i2.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND i2.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"

                        + " LIMIT 1"
                        , dbCoreCon));

                        if (!dbTable.EOF)
                        {
                            pointvalue = dbTable.FieldAsDouble(0);
                        }
                        dbTable.Close();
                    }

                }
                catch
                {
                    releaseLock();
                    return OperationResult.AccessDenied;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Asset-keyed point value through asset.issuerid, issuerfuturesdetail and futuresmarket.
        /// It defaults to 1.0 like GetFuturesMarketPointValue, but its exceptions map to
        /// ErrorAccessingItem rather than AccessDenied.
        /// </summary>
        internal OperationResult GetPointValue(int assetid, out double pointvalue)
        {
            pointvalue = 1.0;

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetPointValue: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {
                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.pointvalue"
                        + " FROM asset a1,issuerfuturesdetail i1,futuresmarket f1"
                        + " WHERE a1.assetid=" + assetid.ToString()
                        + " AND a1.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"

                        + " LIMIT 1"
                        , dbCoreCon));

                        if (!dbTable.EOF)
                        {
                            pointvalue = dbTable.FieldAsDouble(0);
                        }
                        dbTable.Close();
                    }

                }
                catch
                {
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Returns the business summary text itself rather than an OperationResult. Errors are
        /// swallowed and show only through the returned text.
        /// </summary>
        internal string GetBusinessSummary(int assetid)
        {
            string item = "";


            // On lock failure the empty string is returned before the n/a substitution below, so
            // an empty return means the lock was not obtained.
            if (getASharedLock() == false)
            {
                AppendToDBLog("GetBusinessSummary: Unable to obtain read lock on database " + DbName);
                return item;
            }

            {
                try
                {
                    // IS NOT NULL keeps rows without a summary out of the result. If one asset has
                    // several active assetfundamental rows, only the first one read is used.
                    NGTable dbTable = new NGTable(new NisDBCommand(

                    "SELECT businesssummary"
                    + " FROM assetfundamental"
                 + " WHERE assetid=" + assetid.ToString()
                 + " AND businesssummary IS NOT NULL"
                 + " AND recordstatus=1"

                 , dbCoreCon));

                    if (!dbTable.EOF)
                    {
                        item = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                }

                // No row, stored empty text and a swallowed exception are all treated the same
                // way: a failed query leaves item empty, and it becomes n/a.
                if (item.Length == 0)
                {
                    item = "n/a";
                }

                releaseLock();
                return item;
            }
        }

        /// <summary>
        /// Same pattern as GetBusinessSummary, applied to the financialsummary column. It returns
        /// empty on lock failure and n/a for any other empty result.
        /// </summary>
        internal string GetFinancialSummary(int assetid)
        {
            string item = "";


            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFinancialSummary: Unable to obtain read lock on database " + DbName);
                return item;
            }

            {
                try
                {
                    NGTable dbTable = new NGTable(new NisDBCommand(

                    "SELECT financialsummary"
                    + " FROM assetfundamental"
                 + " WHERE assetid=" + assetid.ToString()
                 + " AND financialsummary IS NOT NULL"
                 + " AND recordstatus=1"

                 , dbCoreCon));

                    if (!dbTable.EOF)
                    {
                        item = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                }

                if (item.Length == 0)
                {
                    item = "n/a";
                }

                releaseLock();
                return item;
            }
        }

        /// <summary>
        /// Returns the asset's website. Lock failure, no match and a swallowed error all give an
        /// empty string, because there is no n/a substitution here.
        /// </summary>
        internal string GetWebSite(int assetid)
        {
            string item = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetWebSite: Unable to obtain read lock on database " + DbName);
                return item;
            }




            {
                try
                {
                    // The pcode clause keeps a row only when pcode and the ulong value of
                    // Api.LastUpdate share at least one set bit. For example, with that value at
                    // 4, pcode 6 passes (6&4=4) and pcode 3 is dropped (3&4=0). The value is read
                    // each time the SQL text is built.
                    NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT website"
                    + " FROM asset"
                 + " WHERE assetid=" + assetid.ToString()
                  + " AND website IS NOT NULL"
                 + " AND recordstatus=1"

                        + String.Format(" AND (pcode &{0}> 0)", (ulong)(Api.LastUpdate))

                        , dbCoreCon));


                    if (!dbTable.EOF)
                    {
                        item = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                }
                releaseLock();
                return item;
            }
        }

        /// <summary>
        /// Returns futuresmarket.alvolixlongname for a market code or a session issuer code. It
        /// returns an empty string for non-futures databases, no match, lock failure or a swallowed
        /// error.
        /// </summary>
        internal string GetFuturesMarketName(string futuresmarketsymbol)
        {
            string item = "";


            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketName: Unable to obtain read lock on database " + DbName);
                return item;
            }

            // The DbName test is outside the try here, but both outcomes fall through to the same
            // releaseLock and return.
            if ((DbName == "future") | (DbName == "contfuture"))
            {
                try
                {
                    NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.alvolixlongname"
                    + " FROM futuresmarket f1"
                    + " WHERE f1.code='" + EscapeSqlText(futuresmarketsymbol) + "'"
                 + " AND f1.recordstatus=1"
                    + " UNION"
                    + " SELECT f1.alvolixlongname"
                    + " FROM futuresmarket f1,issuerfuturesdetail i1,issuer i2"
                    + " WHERE i2.issuercode='" + EscapeSqlText(futuresmarketsymbol) + "'"
                    + " AND i2.issuerid=i1.issuerid"
                    + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND i2.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"
                 + " LIMIT 1", dbCoreCon));

                    if (!dbTable.EOF)
                    {
                        item = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                }

            }



            releaseLock();
            return item;
        }

        /// <summary>
        /// Asset-keyed overload of GetFuturesMarketName. It has no LIMIT, but only the first row is
        /// read.
        /// </summary>
        internal string GetFuturesMarketName(int assetid)
        {
            string item = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketName: Unable to obtain read lock on database " + DbName);
                return item;
            }
            if ((DbName == "future") | (DbName == "contfuture"))
            {
                try
                {
                    NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT f1.alvolixlongname"
                    + " FROM futuresmarket f1,issuerfuturesdetail i1,asset a1"
                    + " WHERE a1.assetid=" + assetid.ToString()
                    + " AND a1.issuerid=i1.issuerid"
                    + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"
                    , dbCoreCon));

                    if (!dbTable.EOF)
                    {
                        item = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                }

            }

            releaseLock();
            return item;
        }

        /// <summary>
        /// Lists the asset codes of contracts under a session issuer code, sorted by a1.code. Only
        /// the future database runs the query; contfuture and all other databases return an empty
        /// list with Success.
        /// </summary>
        internal OperationResult GetFuturesMarketSessionContracts(string session_symbol, out List<string> futuresMarketSessionContracts)
        {
            // The list is created before the lock attempt, so every return path, including lock
            // failure, hands callers a non-null list.
            futuresMarketSessionContracts = new List<string>();

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketSessionContracts: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {

                try
                {

                    if (DbName == "future")
                    {
                        // Assets are tied to the session through a1.issuerid=i1.issuerid, and the
                        // pcode bit test decides which contracts appear. There is no DISTINCT, so
                        // an asset appears once for each matching issuerfuturesdetail row of its
                        // issuer.
                        NGTable dbTable = new NGTable(new NisDBCommand(

                            "SELECT a1.code"
                        + " FROM futuresmarket f1,issuerfuturesdetail i1,issuer i2,asset a1"
                        + " WHERE i2.issuercode='" + EscapeSqlText(session_symbol) + "'"
                        + " AND i2.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                        + " AND i2.recordstatus=1 AND i1.recordstatus=1"
                        + " AND a1.issuerid=i1.issuerid"
                 + " AND f1.recordstatus=1 AND a1.recordstatus=1 "

                 + String.Format(" AND (a1.pcode &{0}> 0)", (ulong)(Api.LastUpdate))
                 + " ORDER BY a1.code"
                 , dbCoreCon));

                        // Reads rows in ORDER BY order until EOF. An exception midway leaves the
                        // rows read so far in the out list alongside AccessDenied.
                        while (!dbTable.EOF)
                        {
                            futuresMarketSessionContracts.Add(dbTable.FieldAsString(0));
                            // Next must be called on every pass, or the loop would never reach
                            // EOF.
                            dbTable.Next();
                        }
                        dbTable.Close();
                    }

                }
                catch
                {
                    releaseLock();
                    return OperationResult.AccessDenied;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Collects the distinct futures market codes that have at least one asset passing the
        /// pcode bit test, sorted by code. It takes no symbol and returns an empty list with
        /// Success outside futures databases.
        /// </summary>
        internal OperationResult GetFuturesMarketSymbols(out List<string> futuresMarketSymbols)
        {
            futuresMarketSymbols = new List<string>();

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketSymbols: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {
                try
                {
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {
                        // asset is joined only for the pcode filter, and its recordstatus is not
                        // part of the condition. DISTINCT collapses the many asset rows per market
                        // into a single code.
                        NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT DISTINCT f1.code"
                        + " FROM futuresmarket f1,issuerfuturesdetail i1,issuer i2,asset a1"
                        + " WHERE i2.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                + " AND i2.recordstatus=1 AND i1.recordstatus=1"

                        + " AND a1.issuerid=i1.issuerid"
                 + " AND f1.recordstatus=1 "

                 + String.Format(" AND (a1.pcode &{0}> 0)", (ulong)(Api.LastUpdate))
                 + " ORDER BY f1.code"
                 , dbCoreCon));

                        while (!dbTable.EOF)
                        {
                            futuresMarketSymbols.Add(dbTable.FieldAsString(0));
                            dbTable.Next();
                        }
                        dbTable.Close();
                    }

                }
                catch
                {
                    releaseLock();
                    return OperationResult.AccessDenied;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Same query shape as GetFuturesMarketSymbols, but it returns distinct session issuer
        /// codes. One market with several sessions therefore contributes several entries, sorted by
        /// issuercode.
        /// </summary>
        internal OperationResult GetFuturesMarketSessionSymbols(out List<string> futuresMarketSessionSymbols)
        {
            futuresMarketSessionSymbols = new List<string>();

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketSessionSymbols: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            {


                try
                {

                    if ((DbName == "future") | (DbName == "contfuture"))
                    {
                        NGTable dbTable = new NGTable(new NisDBCommand(

                            "SELECT DISTINCT i2.issuercode"
                        + " FROM futuresmarket f1,issuerfuturesdetail i1,issuer i2,asset a1"
                        + " WHERE i2.issuerid=i1.issuerid"
                        + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND i2.recordstatus=1 AND i1.recordstatus=1"

                        + " AND a1.issuerid=i1.issuerid"
                 + " AND f1.recordstatus=1 "

                 + String.Format(" AND (a1.pcode &{0}> 0)", (ulong)(Api.LastUpdate))
                 + " ORDER BY i2.issuercode"


                 , dbCoreCon));

                        while (!dbTable.EOF)
                        {
                            futuresMarketSessionSymbols.Add(dbTable.FieldAsString(0));
                            dbTable.Next();
                        }
                        dbTable.Close();
                    }

                }
                catch
                {
                    releaseLock();
                    return OperationResult.AccessDenied;
                }
                releaseLock();
                return OperationResult.Success;
            }
        }

        /// <summary>
        /// Returns the issuer name for a session issuer code. Only active issuer, detail and market
        /// rows match, and otherwise the result is an empty string.
        /// </summary>
        internal string GetFuturesMarketSessionName(string futuresmarketsessionsymbol)
        {
            string item = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketSessionName: Unable to obtain read lock on database " + DbName);
                return item;
            }


            {
                try
                {
                    if ((DbName == "future") | (DbName == "contfuture"))
                    {
                        NGTable dbTable = new NGTable(new NisDBCommand(
                            "SELECT i2.issuername"
                        + " FROM futuresmarket f1,issuerfuturesdetail i1,issuer i2"
                        + " WHERE i2.issuercode='" + EscapeSqlText(futuresmarketsessionsymbol) + "'"
                        + " AND i2.issuerid=i1.issuerid"
                         + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND i2.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"
                 + " LIMIT 1", dbCoreCon));
                        if (!dbTable.EOF)
                        {
                            item = dbTable.FieldAsString(0);
                        }
                        dbTable.Close();
                    }
                }
                catch
                {
                }
            }


            releaseLock();
            return item;
        }

        /// <summary>
        /// Asset-keyed session name. It joins asset to issuerfuturesdetail and then to issuer for
        /// issuername, applies the pcode bit test to the asset, and checks recordstatus on asset,
        /// detail and market.
        /// </summary>
        internal string GetFuturesMarketSessionName(int assetid)
        {
            string item = "";

            if (getASharedLock() == false)
            {
                AppendToDBLog("GetFuturesMarketSessionName: Unable to obtain read lock on database " + DbName);
                return item;
            }


            if ((DbName == "future") | (DbName == "contfuture"))
            {
                try
                {
                    NGTable dbTable = new NGTable(new NisDBCommand(

                        "SELECT i2.issuername"
                    + " FROM futuresmarket f1,issuerfuturesdetail i1,asset a1,issuer i2"
                    + " WHERE a1.assetid=" + assetid.ToString()
                    + " AND i1.issuerid=i2.issuerid"
                    + " AND a1.issuerid=i1.issuerid"
                    + " AND i1.futuresmarketid=f1.futuresmarketid"
                 + " AND a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1"
                 + String.Format(" AND (a1.pcode &{0}> 0)", (ulong)(Api.LastUpdate))

                 , dbCoreCon));

                    if (!dbTable.EOF)
                    {
                        item = dbTable.FieldAsString(0);
                    }
                    dbTable.Close();
                }
                catch
                {
                }

            }

            releaseLock();
            return item;
        }

        // Doubles single quotes so a value can sit inside a quoted SQL literal.
        private static string EscapeSqlText(string value)
        {
            // A null value stays null, and C# string concatenation then inserts nothing between
            // the quotes. For example, AB'C becomes AB''C, which SQL reads back as AB'C.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
