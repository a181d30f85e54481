/*
 * Answers per-asset lookups on a DBBase database: futures market and session symbols, domicile,
 * first, last and second-last quoted dates, fundamentals, classifications, symbol info strings,
 * the business summary date and dividend lists. Almost every method takes a shared lock with
 * getASharedLock, runs one query on dbCoreCon (dividends may use dbPriceCon), and calls
 * releaseLock before it returns. Failures come back as a default value ("", DateTime.MaxValue,
 * null) or as an OperationResult code. Many queries only see an asset row whose pcode shares at
 * least one set bit with Api.LastUpdate. Dates are stored as OLE Automation numbers and turned
 * into DateTime with DateTime.FromOADate.
 */
using System;
using System.Data.Common;

using System.Collections.Generic;
using System.Globalization;
using Nis.Data;
using Nis.Tools;


namespace EllaRel.DataAccess
{
    /// <summary>
    /// Database class base for all asset databases
    /// </summary>
    public partial class DBBase
    {
        /// <summary>
        /// Returns the futures market code for a futures contract. If asset is not a futures asset an empty string is returned.
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        internal string GetFuturesMarketSymbol(int assetid)
        {
            // The empty string is returned on a non-futures database, when no lock is obtained,
            // when no row matches, and when the query throws.
            string res = "";

            // This early return is the one exit that skips releaseLock, because no lock is held
            // yet; every later path goes through the releaseLock call near the end.
            if (!getASharedLock())
            {
                AppendToDBLog("GetFuturesMarketSymbol: Unable to obtain read lock on database " + DbName);
                return res;
            }

            // Only these two database names run the query; any other database still takes and
            // releases the lock and returns "".
            if (DbName == "future" || DbName == "contfuture")
            {
                try
                {
                    // Joins asset to its issuer's futures detail and then to the futures market,
                    // with recordstatus 1 on all three. The pcode test keeps a row only on a bit
                    // overlap: pcode 6 with LastUpdate 4 gives 6&4 = 4 > 0 and the row counts,
                    // while pcode 1 gives 0 and the asset is hidden.
                    NGTable tbl = new NGTable(new NisDBCommand("SELECT f1.code FROM futuresmarket f1,issuerfuturesdetail i1,asset a1 " +
                            "WHERE a1.assetid=" + assetid + " AND a1.issuerid=i1.issuerid AND i1.futuresmarketid=f1.futuresmarketid " +
                            "AND a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1" + String.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon));
                    // EOF being false means at least one row came back; only the first row's code
                    // is used.
                    if (!tbl.EOF)
                        res = tbl.FieldAsString(0);
                    tbl.Close();
                }
                catch { }
            }

            // Reached both after success and after a swallowed exception, so the lock taken above
            // is released on every path past the lock check.
            releaseLock();

            return res;
        }

        /// <summary>
        /// Returns the futures market session symbol
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        internal string GetFuturesMarketSessionSymbol(int assetid)
        {
            // Same contract as GetFuturesMarketSymbol: "" covers no lock, non-futures database, no
            // row and errors.
            string res = "";

            if (!getASharedLock())
            {
                AppendToDBLog("GetFuturesMarketSessionSymbol: Unable to obtain read lock on database " + DbName);
                return res;
            }

            // Only the "future" and "contfuture" databases are queried.
            if (DbName == "future" || DbName == "contfuture")
            {
                try
                {
                    // Same join as GetFuturesMarketSymbol plus the issuer table, returning the
                    // issuer's code rather than the market code; the issuer row itself has no
                    // recordstatus filter.
                    NGTable tbl = new NGTable(new NisDBCommand("SELECT i2.issuercode FROM futuresmarket f1,issuerfuturesdetail i1,asset a1,issuer i2 " +
                            "WHERE a1.assetid=" + assetid + " AND a1.issuerid=i1.issuerid AND i1.issuerid=i2.issuerid AND i1.futuresmarketid=f1.futuresmarketid " +
                            "AND a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1" + String.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon));
                    // Only the first matching row is used.
                    if (!tbl.EOF)
                        res = tbl.FieldAsString(0);
                    tbl.Close();
                }
                catch { }
            }

            // Runs after success or a swallowed error, so the lock is always released once it is
            // held.
            releaseLock();

            return res;
        }

        /// <summary>
        /// Returns the domicile country of the given asset
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        internal string GetDomicile(int assetid)
        {
            // "" is returned when no lock is obtained, no row matches, or the query throws.
            string res = "";

            if (!getASharedLock())
            {
                AppendToDBLog("GetDomicile: Unable to obtain read lock on database " + DbName);
                return res;
            }

            try
            {
                // The asset's domicile column is matched against the country's countrycode3
                // column, and the country name is returned. There is no DbName check, so this runs
                // on any database.
                NGTable tbl = new NGTable(new NisDBCommand("SELECT c1.countryname FROM asset a1,country c1 " +
                        "WHERE a1.assetid=" + assetid + " AND a1.domicile=c1.countrycode3 " +
                        "AND a1.recordstatus=1" + String.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon));
                if (!tbl.EOF)
                    res = tbl.FieldAsString(0);
                tbl.Close();
            }
            catch { }

            releaseLock();

            return res;
        }

        /// <summary>
        /// Returns the date of the second last datapoint for the given assetid
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        internal DateTime GetSecondLastQuotedDate(int assetid)
        {
            // DateTime.MaxValue is the "no date" answer: lock failure, no visible asset row, or a
            // NULL secondlastquoted, which the IS NOT NULL clause filters out.
            DateTime res = DateTime.MaxValue;

            if (!getASharedLock())
            {
                AppendToDBLog("GetSecondLastQuotedDate: Unable to obtain read lock on database " + DbName);
                return res;
            }

            NisDBDataReader dr = null;
            // No catch here: a query error propagates to the caller once the finally block has
            // closed the reader and released the lock.
            try
            {
                dr = new NisDBCommand("SELECT a1.secondlastquoted FROM asset a1 WHERE a1.assetid=" + assetid + " " +
                    "AND a1.secondlastquoted IS NOT NULL" + String.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon).ExecuteReader();
                if (dr.Read())
                {
                    dr.GetDouble(0);
                    // The stored value is an OLE Automation day number; the integer read is turned
                    // into a DateTime by FromOADate.
                    res = DateTime.FromOADate(dr.GetInt32(0));
                }
            }
            finally
            {
                // dr is still null when ExecuteReader threw, so Close is only called on a reader
                // that was actually opened.
                if (dr != null)
                    dr.Close();
                releaseLock();
            }

            return res;
        }

        /// <summary>
        /// Returns the date of the second last datapoint for the given assetid
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        internal OperationResult GetSecondLastQuotedDate(int assetid, out DateTime result)
        {
            // This overload reports through OperationResult. Success with result still equal to
            // DateTime.MaxValue means no date is stored, so callers must check both the code and
            // the value.
            result = System.DateTime.MaxValue;

            if (!getASharedLock())
            {
                AppendToDBLog("GetSecondLastQuotedDate: Unable to obtain read lock on database " + DbName);
                // DatabaseNotAvailable separates a lock failure from query errors, which return
                // ErrorAccessingItem.
                return OperationResult.DatabaseNotAvailable;
            }

            try
            {
                NisDBDataReader dr;
                dr = new NisDBCommand("SELECT a1.secondlastquoted FROM asset a1 WHERE a1.assetid=" + assetid + " " +
                    "AND a1.secondlastquoted IS NOT NULL" + String.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon).ExecuteReader();
                if (dr.Read())
                {
                    dr.GetDouble(0);
                    result = DateTime.FromOADate(dr.GetInt32(0));
                }
                // The reader is closed before the lock is released on the success path.
                dr.Close();

                releaseLock();
                return OperationResult.Success;
            }
            catch
            {
                // The catch releases the lock itself, because the release on the success path was
                // skipped by the exception.
                releaseLock();
                return OperationResult.ErrorAccessingItem;
            }
        }

        /// <summary>
        /// Returns the last quoted date of the given asset.
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        /// <param name="result">The last quoted date of the asset</param>
        internal OperationResult GetLastQuotedDate(int assetid, out DateTime result)
        {
            // result starts as DateTime.MaxValue, so it stays there on every path that finds no
            // date, including failures.
            result = System.DateTime.MaxValue;
            if (!getASharedLock())
            {
                AppendToDBLog("GetLastQuotedDate: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            try
            {
                
                // The ? placeholders are positional: the first binds assetid and the second the
                // pcode mask, so the two Add calls and the index assignments below must keep that
                // order.
                NisDBCommand myCommand = new NisDBCommand("SELECT a1.lastquoted FROM asset a1 WHERE a1.assetid=? AND a1.lastquoted IS NOT NULL AND (a1.pcode & ? > 0)", dbCoreCon);
                myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.Int32));//assetid
                // The mask is bound as UInt64, matching the width of the bitwise test against
                // pcode.
                myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.UInt64));
                myCommand.Parameters[0].Value = assetid;
                myCommand.Parameters[1].Value = Api.LastUpdate;

                NisDBDataReader dr;
                dr = myCommand.ExecuteReader();
                // No row (unknown asset, hidden by pcode, or NULL lastquoted) still returns
                // Success with result left at MaxValue.
                if (dr.Read())
                {
                    dr.GetDouble(0);
                    // The day number read as an integer is converted through FromOADate.
                    result = DateTime.FromOADate(dr.GetInt32(0));
                }
                dr.Close();

                releaseLock();
                return OperationResult.Success;
            }
            catch
            {
                // Any exception from building, executing or reading releases the lock here and
                // reports ErrorAccessingItem.
                releaseLock();
                return OperationResult.ErrorAccessingItem;
            }
        }

        /// <summary>
        /// Returns the date of the first record of data for the given asset
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        internal OperationResult GetFirstQuotedDate(int assetid, out DateTime result)
        {
            // Same shape as GetLastQuotedDate, reading firstquoted instead of lastquoted.
            result = System.DateTime.MaxValue;

            if (!getASharedLock())
            {
                AppendToDBLog("GetFirstQuotedDate: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }

            try
            {
                // Positional parameters again: assetid first, then the Api.LastUpdate mask.
                NisDBCommand myCommand = new NisDBCommand("SELECT a1.firstquoted FROM asset a1 WHERE a1.assetid=? AND a1.firstquoted IS NOT NULL AND (a1.pcode & ? > 0)", dbCoreCon);
                myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.Int32));//assetid
                myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.UInt64));
                myCommand.Parameters[0].Value = assetid;
                myCommand.Parameters[1].Value = Api.LastUpdate;

                NisDBDataReader dr;
                dr = myCommand.ExecuteReader();

                
                // No row leaves result at DateTime.MaxValue while still returning Success.
                if (dr.Read())
                {
                    dr.GetDouble(0);
                    // Converted from the stored OLE Automation day number.
                    result = DateTime.FromOADate(dr.GetInt32(0));
                }
                dr.Close();
                releaseLock();
                return OperationResult.Success;
            }
            catch
            {
                // The lock is released on the error path before ErrorAccessingItem is returned.
                releaseLock();
                return OperationResult.ErrorAccessingItem;
            }
        }

       
        /// <summary>
        /// Matches field with LIKE rather than equality, so SQL wildcards such as % in field act as
        /// a pattern and case follows the database's LIKE rules; a null field is bound as "". The
        /// first matching row's value is returned.
        /// </summary>
        internal double? GetFundamentalsDataOld(int assetid, string field)
        {
            // The privilege check comes first, so on databases other than au, ca and us this
            // always returns null.
            if (!CheckFundaPrivs())
                return null;

            double? res = null;

            NisDBCommand myCommand = new NisDBCommand("SELECT value FROM assettrfundamentals a1,asset a2 WHERE a1.assetid=" + assetid + " " +
                "AND field LIKE ? AND a1.recordstatus=1 AND a1.assetid=a2.assetid" + String.Format(" AND (a2.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon);
            myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.String));
            myCommand.Parameters[0].Value = field ?? "";

            NisDBDataReader dr;
            dr = myCommand.ExecuteReader();
            // null is returned both when no row matches and when the stored value is NULL.
            if (dr.Read() && !dr.IsDBNull(0))
            {
                res = dr.GetDouble(0);
            }
            dr.Close();
            return res;
        }

        /// <summary>
        /// Returns fundamental data for given asset
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        /// <param name="field">Fundamental data item</param>
        internal double? GetFundamentalsData(int assetid, string field)
        {
            // The privilege check runs before the lock, so a caller without fundamentals access
            // never takes the lock. null is shared by denied access, lock failure, no row and a
            // NULL value, so callers cannot tell these apart.
            if (!CheckFundaPrivs())
                return null;

            if (!getASharedLock())
            {
                AppendToDBLog("GetFundamentalsData: Unable to obtain read lock on database " + DbName);
                return null;
            }

            // res stays null unless a row with a non-NULL value is read; other exceptions
            // propagate after the finally block.
            double? res = null;
            NisDBDataReader dr = null;
            try
            {
                // The field name is lowercased and matched exactly, so stored field names must be
                // lowercase to be found. A null field throws here, and the lock is still
                // released below.
                field = field.ToLower();
                // Three positional parameters in order: assetid, the lowercased field name, and
                // the pcode mask.
                NisDBCommand myCommand = new NisDBCommand("SELECT value FROM assettrfundamentals a1,asset a2 WHERE a1.assetid=? AND field = ? AND a1.recordstatus=1 AND a1.assetid=a2.assetid AND (a2.pcode & ? > 0) ", dbCoreCon);
                myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.Int32));//assetid
                myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.String));
                myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.UInt64));
                myCommand.Parameters[0].Value = assetid;
                myCommand.Parameters[1].Value = field;
                myCommand.Parameters[2].Value = Api.LastUpdate;

                dr = myCommand.ExecuteReader();

                // Only the first matching row is read.
                if (dr.Read() && !dr.IsDBNull(0))
                {
                    res = dr.GetDouble(0);
                }
            }
            finally
            {
                // dr is null if the command or reader failed to open, so Close is guarded.
                if (dr != null)
                    dr.Close();
                releaseLock();
            }

            return res;
        }

        /// <summary>
        /// Returns date of fundamental data for given asset
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        /// <param name="field">Fundamental data item</param>
        internal DateTime? GetFundamentalsDate(int assetid, string field)
        {
            // Lowercasing happens before any check, so a null field throws before the privilege
            // check and before any lock is taken.
            field = field.ToLower();
            DateTime? res = null;
            // Without fundamentals privileges the method returns null without touching the
            // database.
            if (!CheckFundaPrivs())
                return null;

            if (!getASharedLock())
            {
                AppendToDBLog("GetFundamentalsDate: Unable to obtain read lock on database " + DbName);
                return null;
            }
            // Exact match on the lowercased name, the same lookup GetFundamentalsData uses but
            // selecting datadate.
            NisDBCommand myCommand = new NisDBCommand("SELECT datadate FROM assettrfundamentals a1,asset a2 WHERE a1.assetid=? AND field = ? AND a1.recordstatus=1 AND a1.assetid=a2.assetid AND (a2.pcode & ? > 0) ", dbCoreCon);
            myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.Int32));//assetid
            myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.String));            
            myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.UInt64));
            myCommand.Parameters[0].Value = assetid;
            myCommand.Parameters[1].Value = field;
            myCommand.Parameters[2].Value = Api.LastUpdate;

            NisDBDataReader dr = null;

            try
            {
                // Exceptions from here propagate after the finally block closes the reader and
                // releases the lock.
                dr = myCommand.ExecuteReader();
                if (dr.Read() && !dr.IsDBNull(0))
                {
                    // datadate is read as a double, so a fractional part becomes a time of day
                    // through FromOADate.
                    double dt = dr.GetDouble(0);
                    res = DateTime.FromOADate(dt);
                }
            }
            finally
            {
                if (dr != null)
                    dr.Close();
                releaseLock();
            }
            return res;
        }

        /// <summary>
        /// Indicate whether access to fundamental data is available
        /// </summary>
        private bool CheckFundaPrivs()
        {
            // Each of the three database names is tied to one bit of Api.LastUpdate: au to bit 14,
            // ca to 15, us to 13. For example "ca" with LastUpdate 32768 (only bit 15 set) gives
            // true, while the same value on "us" gives false; any other name gives false.
            bool res = false;
            if (DbName == "au" && (Api.LastUpdate & (1U << 14)) > 0)
                res = true;
            if (DbName == "ca" && (Api.LastUpdate & (1U << 15)) > 0)
                res = true;
            if (DbName == "us" && (Api.LastUpdate & (1U << 13)) > 0)
                res = true;
            return res;
        }

        /// <summary>
        /// The result is true whenever any of bits 3, 4, 9, 21, 22 or 23 of Api.LastUpdate is set,
        /// whatever DbName is; the name-specific tests only return earlier for those same bits. For
        /// example LastUpdate 8 (bit 3) gives true even on "ca".
        /// </summary>
        private bool CheckHICPrivs()
        {
            if (DbName == "au" && (Api.LastUpdate & (1U << 3)) > 0)
                return true;
            if (DbName == "au" && (Api.LastUpdate & (1U << 21)) > 0)
                return true;
            if (DbName == "ca" && (Api.LastUpdate & (1U << 9)) > 0)
                return true;
            if (DbName == "ca" && (Api.LastUpdate & (1U << 22)) > 0)
                return true;
            if (DbName == "us" && (Api.LastUpdate & (1U << 4)) > 0)
                return true;
            if (DbName == "us" && (Api.LastUpdate & (1U << 23)) > 0)
                return true;
            if ((Api.LastUpdate & (1U << 3)) > 0)
                return true;
            if ((Api.LastUpdate & (1U << 21)) > 0)
                return true;
            if ((Api.LastUpdate & (1U << 9)) > 0)
                return true;
            if ((Api.LastUpdate & (1U << 22)) > 0)
                return true;
            if ((Api.LastUpdate & (1U << 4)) > 0)
                return true;
            if ((Api.LastUpdate & (1U << 23)) > 0)
                return true;
            return false;
        }


        /// <summary>
        /// Returns the date of the fundamental data field for the given asset. If unavailable NULL is returned
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        /// <param name="field">The fundamental data item</param>
        internal DateTime? GetFundamentalsDateOLD(int assetid, string field)
        {
            // LIKE-based form of GetFundamentalsDate: the field keeps its case, a null field
            // becomes "", and wildcards in it act as patterns.
            if (!CheckFundaPrivs())
                return null;

            DateTime? res = null;
            NisDBCommand myCommand = new NisDBCommand("SELECT datadate FROM assettrfundamentals a1,asset a2 WHERE a1.assetid=" + assetid + " " +
                "AND field LIKE ? AND a1.recordstatus=1 AND a1.assetid=a2.assetid" + String.Format(" AND (a2.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon);
            myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.String));
            myCommand.Parameters[0].Value = field ?? "";

            NisDBDataReader dr;
            dr = myCommand.ExecuteReader();
            // null when no row matches or datadate is NULL.
            if (dr.Read() && !dr.IsDBNull(0))
            {
                double dt = dr.GetDouble(0);
                // A fractional part of the stored number becomes a time of day.
                res = DateTime.FromOADate(dt);
            }
            dr.Close();
            return res;
        }

        /// <summary>
        /// Returns the first notice date of the given asset. If unavailable DateTime.MaxValue is returned
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        internal DateTime GetFirstNoticeDate(int assetid)
        {
            // DateTime.MaxValue is returned when the lock is not obtained or no delivery row with
            // a first notice date matches.
            DateTime res = System.DateTime.MaxValue;

            if (!getASharedLock())
            {
                AppendToDBLog("GetFirstNoticeDate: Unable to obtain read lock on database " + DbName);
                return res;
            }

            NisDBDataReader dr = null;
            try
            {
                // Links the asset's contract year and month in assetfuturedetail to the
                // futuresdelivery row of the issuer's futures market for that same year and month.
                // Only the first selected column is read below.
                dr = new NisDBCommand("SELECT f1.firstnoticedate,a1.lastquoted " +
                    "FROM asset a1,assetfuturedetail a2,issuerfuturesdetail i1,futuresdelivery f1 " +
                    "WHERE a1.assetid=" + assetid + " AND a2.assetid=a1.assetid AND i1.issuerid=a1.issuerid AND i1.futuresmarketid=f1.futuresmarketid " +
                    "AND f1.contractyear=a2.contractyear AND f1.contractmonth=a2.contractmonth AND f1.firstnoticedate IS NOT NULL " + String.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon).ExecuteReader();
                // Only the first row is used; the integer day number is converted through
                // FromOADate.
                if (dr.Read())
                    res = DateTime.FromOADate(dr.GetInt32(0));
            }
            finally
            {
                // Query errors propagate to the caller after this cleanup closes the reader and
                // releases the lock.
                if (dr != null)
                    dr.Close();
                releaseLock();
            }

            return res;
        }
        /// <summary>
        /// Returns the FND before the actual one of a future contract
        /// </summary>
        internal DateTime GetPriorDayFND(int assetid)
        {
            // DateTime.MaxValue is the answer when the lock is not obtained or no priordayfnd
            // value exists.
            DateTime res = System.DateTime.MaxValue;

            if (!getASharedLock())
            {
                AppendToDBLog("GetPriorDayFND: Unable to obtain read lock on database " + DbName);
                return res;
            }

            NisDBDataReader dr = null;
            try
            {
                // Same contract-month join as GetFirstNoticeDate, returning the priordayfnd column
                // instead.
                dr = new NisDBCommand("SELECT f1.priordayfnd " +
                    "FROM asset a1,assetfuturedetail a2,issuerfuturesdetail i1,futuresdelivery f1 " +
                    "WHERE a1.assetid=" + assetid + " AND a2.assetid=a1.assetid AND i1.issuerid=a1.issuerid AND i1.futuresmarketid=f1.futuresmarketid " +
                    "AND f1.contractyear=a2.contractyear AND f1.contractmonth=a2.contractmonth AND f1.priordayfnd IS NOT NULL " + String.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon).ExecuteReader();
                // First row only, converted from its integer day number.
                if (dr.Read())
                    res = DateTime.FromOADate(dr.GetInt32(0));
            }
            finally
            {
                if (dr != null)
                    dr.Close();
                releaseLock();
            }

            return res;
        }

        /// <summary>
        /// Returns the asset's classification in scheme cs as its id, name or description, chosen
        /// by res. A res value outside the three cases, no row, or a swallowed error all give "".
        /// </summary>
        internal string GetClassification(int assetid, ClassificationScheme cs, ClassificationResult res)
        {
            string str = "";

            if (!getASharedLock())
            {
                AppendToDBLog("GetClassification: Unable to obtain read lock on database " + DbName);
                return str;
            }

            try
            {
                // The scheme id comes from casting the enum to int and is embedded in the SQL text
                // as a quoted literal. COALESCE makes the description fall back to the name: a
                // NULL description with the name present returns the name.
                NisDBDataReader dr = new NisDBCommand("SELECT c1.classificationid,c1.classificationname,COALESCE(c1.description,c1.classificationname) " +
                        "FROM classification c1,assetclassification a1,asset a2 " +
                        "WHERE a1.assetid = " + assetid + " AND a1.classificationschemeid='" + ((int)cs).ToString() + "' " +
                        "AND a1.classificationschemeid=c1.classificationschemeid AND a1.classificationid=c1.classificationid " +
                        "AND a1.assetid=a2.assetid" + String.Format(" AND (a2.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon).ExecuteReader();

                // When the asset has several classifications in the scheme, only the first row
                // returned is used.
                if (dr.Read())
                {
                    switch (res)
                    {
                        case ClassificationResult.ClassificationId:
                            str = dr.GetString(0);
                            break;
                        case ClassificationResult.Name:
                            str = dr.GetString(1);
                            break;
                        case ClassificationResult.Description:
                            str = dr.GetString(2);
                            break;
                    }
                }

                dr.Close();
            }
            catch { }

            // Runs after success or a swallowed error, so the lock is released once taken.
            releaseLock();
            return str;
        }

        /// <summary>
        /// Returns the classification at a given depth of the asset's hierarchical classification
        /// id in scheme cs. There are no pcode or recordstatus filters in this query.
        /// </summary>
        internal string GetClassificationAtLevel(int assetid, ClassificationScheme cs, ClassificationResult res, int level)
        {
            string str = "";

            if (!getASharedLock())
            {
                AppendToDBLog("GetClassificationAtLevel: Unable to obtain read lock on database " + DbName);
                return str;
            }

            try
            {
                // Each level adds two characters to the id prefix.
                int len = 2;
                // For example level 3 gives take = 6, so the classification whose prefix equals
                // the first six characters of the asset's classification id is returned.
                int take = level * len;
                NisDBDataReader dr = new NisDBCommand("SELECT c1.classificationid,c1.classificationname,COALESCE(c1.description,c1.classificationname) " +
                        "FROM classification c1,assetclassification a1,asset a2 " +
                        "WHERE a1.assetid = " + assetid + " AND a1.classificationschemeid=" + ((int)cs).ToString() + " " +
                        "AND a1.classificationschemeid=c1.classificationschemeid AND c1.prefix = SUBSTR(a1.classificationid,1, " + take + ") " +
                        "AND a1.assetid=a2.assetid", dbCoreCon).ExecuteReader();

                // Only the first matching row is used; the switch picks the column the same way as
                // in GetClassification.
                if (dr.Read())
                {
                    switch (res)
                    {
                        case ClassificationResult.ClassificationId:
                            str = dr.GetString(0);
                            break;
                        case ClassificationResult.Name:
                            str = dr.GetString(1);
                            break;
                        case ClassificationResult.Description:
                            str = dr.GetString(2);
                            break;
                    }
                }
                dr.Close();
            }
            catch { }

            // Released after both success and a swallowed error.
            releaseLock();
            return str;
        }

        /// <summary>
        /// Finds the code of an asset that has recordstatus 1 and statuscodeid 1 and that carries
        /// three classifications at once: indexfamily in scheme 19, level in scheme 18, and the
        /// given classification in scheme cs.
        /// </summary>
        internal string CorrespondingIndustryIndex(int indexfamily, int level, ClassificationScheme cs, string classification, int indexpricetype)
        {
            string str = "";

            if (!getASharedLock())
            {
                AppendToDBLog("CorrespondingIndustryIndex: Unable to obtain read lock on database " + DbName);
                return str;
            }

            try
            {
                string cmdstr = "SELECT a1.code FROM asset a1,assetclassification a2,assetclassification a3,assetclassification a4 " +
                "WHERE a1.assetid=a2.assetid AND a1.recordstatus=1 AND a1.statuscodeid=1 ";
                // indexpricetype 1 excludes descriptions containing "Total"; any other value,
                // including 0, requires "Total" in the description.
                if (indexpricetype == 1)
                {
                    cmdstr += " AND a1.description NOT LIKE '%Total%' ";
                }
                else
                {
                    cmdstr += " AND a1.description LIKE '%Total%' ";
                }
                // indexfamily, level and the scheme id are inserted into the SQL text as numbers,
                // while the caller's classification string is bound through the single ?
                // parameter.
                cmdstr += "AND a2.classificationschemeid=19 AND a2.classificationid=" + indexfamily + " " +
                "AND a1.assetid=a3.assetid AND a3.classificationschemeid=18 AND a3.classificationid=" + level + " " +
                "AND a1.assetid=a4.assetid AND a4.classificationschemeid=" + ((int)cs).ToString() + " AND a4.classificationid=?";
                cmdstr += " AND a2.recordstatus=1 AND a3.recordstatus=1 AND a4.recordstatus=1";

                NisDBCommand myCommand = new NisDBCommand(cmdstr, dbCoreCon);
                myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.String));
                // A null classification is bound as "", which only matches an empty stored id.
                myCommand.Parameters[0].Value = classification ?? "";

                NisDBDataReader dr = myCommand.ExecuteReader();
                // Each row overwrites str, so with several matches the last row returned wins; no
                // ORDER BY fixes which row that is.
                while (dr.Read())
                {
                    str = dr.GetString(0);
                }
                dr.Close();
            }
            catch { }

            releaseLock();
            return str;
        }

        /// <summary>
        /// Returns a list of symbol information strings. This may required first and last quoted date, asset type or
        /// asset currency
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        internal List<string> GetRightEdgeSymbolInfo(int assetid, string symbol)
        {
            // Always returns exactly ten strings in this order: type, currency, last quote, the
            // two classification names, exchange abbreviation, tick size, minimum variation,
            // initial margin and tick value.
            List<String> res = new List<string>();
            // These defaults stand when no row is read: type ids of 1 give "Stock" (or
            // "Option/Call" on asxeto), and the numbers come out as "0".
            int asset_type_id = 1;
            string currency = "";
            DateTime? last_quote = null;
            string exchange = "";
            int index_typeid = 1;
            string sicdescription = "";
            string naicsdescription = "";
            double ticksize = 0.0;
            double minimumvariation = 0.0;
            int initialmargin = 0;
            double tickvalue = 0.0;

            NisDBDataReader dr;
            // The inner join to exchange means an asset with no matching exchange returns no row,
            // and the defaults are used. The left joins let missing classification or futures data
            // arrive as '' through COALESCE, or as NULL, which is checked below. c1 matches the
            // first two characters of the asset's classification id at level 1, and c2 the first
            // eight at level 4.
            dr = new NisDBCommand("SELECT a1.assettypeid,COALESCE(a1.assetsubtype1id,0),COALESCE(a1.currency,''),a1.lastquoted,COALESCE(e1.abbreviation,''),a1.assetbasetypeid," +
                                "COALESCE(c1.classificationname,''),COALESCE(c2.classificationname,''),f1.ticksize,f1.lowesteverticksize,f1.initialmargin,f1.tickvalue " +
                                "FROM asset a1 INNER JOIN exchange e1 ON e1.exchid=a1.exchid " +
                                "LEFT OUTER JOIN assetclassification a2 ON a2.assetid=a1.assetid AND a2.classificationschemeid=9 AND a2.recordstatus=1 " +
                                "LEFT OUTER JOIN classification c1 ON c1.classificationschemeid=9 AND SUBSTR(a2.classificationid,1,2)=SUBSTR(c1.classificationid,1,2) AND c1.level=1 " +
                                "LEFT OUTER JOIN classification c2 ON c2.classificationschemeid=9 AND SUBSTR(a2.classificationid,1,8)=SUBSTR(c2.classificationid,1,8) AND c2.level=4 " +
                                "LEFT OUTER JOIN issuerfuturesdetail i2 ON i2.issuerid=a1.issuerid AND i2.recordstatus=1 " +
                                "LEFT OUTER JOIN futuresmarket f1 ON i2.futuresmarketid=f1.futuresmarketid AND f1.recordstatus=1 " +
                                "WHERE a1.assetid=" + assetid + String.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate), dbCoreCon).ExecuteReader();
            if (dr.Read())
            {
                asset_type_id = dr.GetInt32(0);
                dr.GetInt32(1);//assetsubtypeid
                currency = dr.GetString(2);
                if (!dr.IsDBNull(3))
                {
                    // lastquoted is read as a float and converted with FromOADate; a NULL leaves
                    // last_quote empty.
                    last_quote = DateTime.FromOADate(dr.GetFloat(3));

                }
                exchange = dr.GetString(4);
                index_typeid = dr.GetInt32(5);
                sicdescription = dr.GetString(6);
                naicsdescription = dr.GetString(7);
                // The futures columns are NULL for assets without futures market data, so they
                // keep their 0 defaults.
                if (!dr.IsDBNull(8))
                {
                    ticksize = dr.GetDouble(8);
                }
                if (!dr.IsDBNull(9))
                {
                    minimumvariation = dr.GetDouble(9);
                }
                if (!dr.IsDBNull(10))
                {
                    initialmargin = dr.GetInt32(10);
                }
                if (!dr.IsDBNull(11))
                {
                    tickvalue = dr.GetDouble(11);
                }
            }
            dr.Close();




            // On the asxeto database every asset is reported as an option: type 91 or 93 gives
            // "Option/Put", and anything else, including a missing row, gives "Option/Call".
            if (DbName == "asxeto")
            {
                if (asset_type_id == 91 || asset_type_id == 93)
                {
                    res.Add("Option/Put");
                }
                else
                {
                    res.Add("Option/Call");
                }
            }
            else if (asset_type_id == 989 || asset_type_id == 990 || asset_type_id == 997 || asset_type_id == 998 || asset_type_id == 999)
            {
                // These five asset type ids override the base type and are always reported as
                // "Index".
                res.Add("Index");
            }
            else if (asset_type_id == 996)
            {
                res.Add("InterestRate");
            }
            else
            {
                // Otherwise the base type id chooses the label: 2 Future, 3 Index, 4 Forex, 5
                // InterestRate, and 1, 6 or any unknown value Stock. For example asset_type_id 100
                // with base type 4 gives "Forex".
                switch (index_typeid)
                {
                    case 1:
                        res.Add("Stock");
                        break;
                    case 2:
                        res.Add("Future");
                        break;
                    case 3:
                        res.Add("Index");
                        break;
                    case 4:
                        res.Add("Forex");
                        break;
                    case 5:
                        res.Add("InterestRate");
                        break;
                    case 6:
                        res.Add("Stock");
                        break;
                    default:
                        res.Add("Stock");
                        break;
                }
            }
            res.Add(currency);
            // Formatting with en-US fixes the decimal point and the month/day order no matter what
            // the machine's culture is, so a tick size of 0.25 always becomes "0.25".
            CultureInfo c1 = System.Globalization.CultureInfo.GetCultureInfo("en-us");
            // A missing last quote adds "" so that the later entries keep their positions.
            if (!last_quote.HasValue)
                res.Add("");
            else
                res.Add(last_quote.Value.ToString(c1));
            res.Add(sicdescription);
            res.Add(naicsdescription);
            res.Add(exchange);
            res.Add(ticksize.ToString(c1));
            res.Add(minimumvariation.ToString(c1));
            res.Add(initialmargin.ToString(c1));
            res.Add(tickvalue.ToString(c1));

            return res;
        }

        /// <summary>
        /// Returns the last update date of the asset business summary
        /// </summary>
        /// <param name="assetid">Unique identifier for the asset</param>
        internal string GetBusinessSummaryLastUpdate(int assetid)
        {
            // "n/a" covers a missing or NULL value and a swallowed error, but a lock failure
            // returns "" before that substitution.
            string res = "";

            if (!getASharedLock())
            {
                AppendToDBLog("GetBusinessSummaryLastUpdate: Unable to obtain read lock on database " + DbName);
                return res;
            }

            try
            {
                // There is no pcode filter here; the first non-NULL bslastupdated with
                // recordstatus 1 is returned in its string form.
                NGTable tbl = new NGTable(new NisDBCommand("SELECT bslastupdated FROM assetfundamental WHERE assetid=" + assetid + " AND bslastupdated IS NOT NULL" +
                    " AND recordstatus=1", dbCoreCon));
                if (!tbl.EOF)
                    res = tbl.FieldAsString(0);
                tbl.Close();
            }
            catch { }

            // Runs before the lock is released and only on paths that held the lock.
            if (res.Length == 0)
                res = "n/a";

            releaseLock();

            return res;
        }

        /// <summary>
        /// Returns a list of aggregated dividends information
        /// </summary>
        /// <param name="assetID">Asset ID</param>
        /// <param name="dfl">List of Aggregated Dividend Information</param>
        internal OperationResult GetAggregatedDividendInfo(int assetID, out List<AggregatedDividendInfo> dfl)
        {
            // dfl is created before the lock check, so callers always receive a non-null list.
            // After an error it can still hold the rows read before the failure.
            dfl = new List<AggregatedDividendInfo>();
            if (!getASharedLock())
            {
                AppendToDBLog("GetAggregatedDividendInfo: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }


            // A Cobra database holds its dividends in the core file, an old Sqlite one in its
            // price file (dbPriceCon is set only for that layout).
            try
            {
                // getAggregatedDividendInfo holds the SQL text; its single positional parameter is
                // bound to assetID as Int64.
                NisDBCommand myCommand = new NisDBCommand(getAggregatedDividendInfo, dbPriceCon ?? dbCoreCon);

                myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.Int64));
                myCommand.Parameters[0].Value = assetID;

                NGTable dt = new NGTable(myCommand);

                while (!dt.EOF)
                {
                    // Each row gives a date from column 0 and two values read from columns 1 and 2
                    // through FieldNAsDouble.
                    AggregatedDividendInfo di = new AggregatedDividendInfo(
                        assetID , dt.FieldAsDateTime(0), dt.FieldNAsDouble(1 ), dt.FieldNAsDouble(2));

                    dfl.Add(di);

                    // Next advances the cursor; without it EOF would never change and the loop
                    // would not end.
                    dt.Next();
                }
                dt.Close();
            }
            catch
            { 
                // release the lock on the database
                releaseLock();
                // The catch releases the lock itself, because the release after the try is skipped
                // by this return.
                return OperationResult.ErrorAccessingItem;
            }


            releaseLock();
            return OperationResult.Success;

        }

        /// <summary>
        /// Returns a list of Dividend information
        /// </summary>
        /// <param name="assetID">Asset ID</param>
        /// <param name="dividendList">List of dividend information</param>
        internal OperationResult GetDividendInfo(int assetID, out List<DividendInfo> dividendList)
        {
            // The source follows dbPriceCon: when it is null only the core connection is read,
            // otherwise only the price connection, since the core block is skipped and the list is
            // still empty when the second block is reached.
            dividendList = new List<DividendInfo>();
            if (!getASharedLock())
            {
                AppendToDBLog("GetDividendInfo: Unable to obtain read lock on database " + DbName);
                return OperationResult.DatabaseNotAvailable;
            }
            if (dbPriceCon == null)
            {
                try
                {
                    // getDividendInfo is the shared SQL text for both sources, with one Int64
                    // parameter for the asset id.
                    NisDBCommand myCommand = new NisDBCommand(getDividendInfo, dbCoreCon);
                    myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.Int64));
                    myCommand.Parameters[0].Value = assetID;

                    NGTable dt = new NGTable(myCommand);
                    while (!dt.EOF)
                    {
                        // Row layout: column 0 date, column 1 a second date read through
                        // FieldNAsDateTime, columns 2 and 3 doubles, and column 4 read through
                        // FieldNAsInteger.
                        DividendInfo di = new DividendInfo(
                            assetID, dt.FieldAsDateTime(0), dt.FieldNAsDateTime(1), dt.FieldAsDouble(2), dt.FieldAsDouble(3), dt.FieldNAsInteger(4));
                        dividendList.Add(di);
                        dt.Next();
                    }
                    dt.Close();
                }
                catch
                {
                    // release the lock on the database
                    releaseLock();
                    // Error path: the lock is released here and the rows gathered so far remain in
                    // dividendList.
                    return OperationResult.ErrorAccessingItem;
                }
            }
            // After the core branch with rows this is false; with no price connection the inner
            // check below skips the second query.
            if (dividendList == null || dividendList.Count <= 0)
            {
                if (dbPriceCon != null)
                {
                    try
                    {
                        // Same query and mapping as the core branch, run against the price
                        // connection.
                        NisDBCommand myCommand = new NisDBCommand(getDividendInfo, dbPriceCon);
                        myCommand.Parameters.Add(new NisDBParameter(System.Data.DbType.Int64));
                        myCommand.Parameters[0].Value = assetID;

                        NGTable dt = new NGTable(myCommand);
                        while (!dt.EOF)
                        {
                            DividendInfo di = new DividendInfo(
                                assetID, dt.FieldAsDateTime(0), dt.FieldNAsDateTime(1), dt.FieldAsDouble(2), dt.FieldAsDouble(3), dt.FieldNAsInteger(4));
                            dividendList.Add(di);
                            dt.Next();
                        }
                        dt.Close();
                    }
                    catch
                    {
                        // release the lock on the database
                        releaseLock();
                        // The lock is released before ErrorAccessingItem is reported.
                        return OperationResult.ErrorAccessingItem;
                    }
                }
            }

            // Success is returned even when neither source yields rows, giving an empty list.
            releaseLock();

            return OperationResult.Success;
        }
    }
}
