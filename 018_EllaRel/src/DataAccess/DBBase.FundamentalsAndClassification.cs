/*
 * Reads per-asset reference data for one database: futures contract settings, company text fields,
 * quote dates, fundamentals values, classification codes, a symbol-info list and dividend
 * histories. Most queries run on dbCoreCon, and the dividend readers switch to dbPriceCon when it
 * is set. Many queries add a clause that ANDs the asset's pcode with the shared Api.LastUpdate
 * value, and the fundamentals readers first pass a per-database check of that same value, so
 * results depend on both Api.LastUpdate and DbName. Methods report failure in three ways: an
 * OperationResult with defaulted out values, a fallback string after swallowing the exception, or
 * an exception that reaches the caller. Most read only the first row; the list builders loop with
 * Next or Read until the rows run out.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Nis.Data;
using Nis.Tools;
using EllaRel.DataAccess;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        #region Internal Methods

        /// <summary>
        /// For the "future" and "contfuture" databases, finds the tick size of the futures market
        /// linked to the asset's issuer by joining asset, issuerfuturesdetail and futuresmarket on
        /// active rows (recordstatus=1). Every other database gets a fixed 0.01. When no row
        /// matches, the result is still Success with tickSize left at 0.0, so the result code alone
        /// does not separate a missing market from a stored zero.
        /// </summary>
        internal OperationResult GetTickSize(int assetid, out double tickSize)
        {
            // An out parameter must be assigned before any return, and this is also the value the
            // caller sees when the query finds no row.
            tickSize = 0.0;

            try
            {
                // The comparison is exact and case-sensitive, so a DbName such as "Future" falls
                // through to the fixed 0.01.
                if (DbName == "future" || DbName == "contfuture")
                {
                    // get instr's futuresMarket
                    NisDBCommand cmd =
                        new NisDBCommand("SELECT f1.ticksize FROM asset a1,issuerfuturesdetail i1,futuresmarket f1 " +
                                         "WHERE a1.assetid=" + assetid.ToString() + " AND a1.issuerid=i1.issuerid AND " +
                                         "i1.futuresmarketid=f1.futuresmarketid AND " +
                                         "a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1 LIMIT 1", this.dbCoreCon);
                    NGTable t = new NGTable(cmd);
                    // Only the first row is used; LIMIT 1 already caps the result at one row.
                    if (t.EOF == false)
                    {
                        tickSize = t.FieldAsDouble(0);
                    }

                    t.Close();
                }
                else // stk,ordinaries or futidx
                    tickSize = 0.01;
            }
            catch
            {
                // Resets the value so an error result always comes with 0.0.
                tickSize = 0.0;
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Uses the same three-table join and the same 0.01 fallback as GetTickSize, but reads the
        /// futuresmarket lowesteverticksize column.
        /// </summary>
        internal OperationResult GetLowestEverTickSize(int assetid, out double lowestEverTickSize)
        {
            lowestEverTickSize = 0.0;

            try
            {
                if (DbName == "future" || DbName == "contfuture")
                {
                    // get instr's futuresMarket
                    NisDBCommand cmd =
                        new NisDBCommand(
                            "SELECT f1.lowesteverticksize FROM asset a1,issuerfuturesdetail i1,futuresmarket f1 " +
                            "WHERE a1.assetid=" + assetid.ToString() + " AND a1.issuerid=i1.issuerid AND " +
                            "i1.futuresmarketid=f1.futuresmarketid AND " +
                            "a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1 LIMIT 1",
                            this.dbCoreCon);
                    NGTable t = new NGTable(cmd);
                    if (t.EOF == false)
                    {
                        lowestEverTickSize = t.FieldAsDouble(0);
                    }

                    t.Close();
                }
                else // stk,ordinaries or futidx
                    lowestEverTickSize = 0.01;
            }
            catch
            {
                // Resets the value so an error result always comes with 0.0.
                lowestEverTickSize = 0.0;
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Reads the initialmargin of the asset's futures market. Unlike the tick-size readers, a
        /// non-futures database leaves margin at 0.0 and still returns Success.
        /// </summary>
        internal OperationResult GetFuturesMargin(int assetid, out double margin)
        {
            margin = 0.0;

            try
            {
                if (DbName == "future" || DbName == "contfuture")
                {
                    // get instrument's futuresMarket
                    NisDBCommand cmd =
                        new NisDBCommand(
                            "SELECT f1.initialmargin FROM asset a1,issuerfuturesdetail i1,futuresmarket f1 " +
                            "WHERE a1.assetid=" + assetid.ToString() + " AND a1.issuerid=i1.issuerid AND " +
                            "i1.futuresmarketid=f1.futuresmarketid AND " +
                            "a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1 LIMIT 1",
                            this.dbCoreCon);
                    NGTable t = new NGTable(cmd);
                    if (t.EOF == false)
                    {
                        margin = t.FieldAsDouble(0);
                    }

                    t.Close();
                }
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Reads the futures market pointvalue. It starts at 1 rather than 0, so non-futures
        /// databases and assets with no market row get a neutral multiplier of 1 with a Success
        /// result.
        /// </summary>
        internal OperationResult GetPointValue(int assetid, out double pointvalue)
        {
            pointvalue = 1;

            try
            {
                if (DbName == "future" || DbName == "contfuture")
                {
                    // get instr's futuresMarket
                    NisDBCommand cmd =
                        new NisDBCommand(
                            "SELECT f1.pointvalue FROM asset a1,issuerfuturesdetail i1,futuresmarket f1 " +
                            "WHERE a1.assetid=" + assetid.ToString() + " AND a1.issuerid=i1.issuerid AND " +
                            "i1.futuresmarketid=f1.futuresmarketid AND " +
                            "a1.recordstatus=1 AND i1.recordstatus=1 AND f1.recordstatus=1 LIMIT 1",
                            this.dbCoreCon);
                    NGTable t = new NGTable(cmd);
                    if (t.EOF == false)
                    {
                        pointvalue = t.FieldAsDouble(0);
                    }

                    t.Close();
                }
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Returns the assetfundamental business summary for the asset. There is no pcode filter,
        /// and every exception is swallowed, so this method never throws.
        /// </summary>
        internal string GetBusinessSummary(int assetid)
        {
            string businessSummaryValue = "";
            try
            {
                // get company business summary
                NisDBCommand cmd =
                    new NisDBCommand(
                        "SELECT businesssummary FROM assetfundamental " +
                        "WHERE assetid=" + assetid.ToString() + " AND businesssummary IS NOT NULL AND recordstatus=1",
                        this.dbCoreCon);

                NGTable businessSummary = new NGTable(cmd);

                if (businessSummary.EOF == false)
                {
                    businessSummaryValue = businessSummary.FieldAsString(0);
                }

                businessSummary.Close();
            }
            catch
            {
            }

            // Three cases end here as "n/a": no matching row, a stored empty string, and a query
            // that threw.
            if (businessSummaryValue.Length == 0)
                businessSummaryValue = "n/a";

            return businessSummaryValue;
        }

        /// <summary>
        /// Works like GetBusinessSummary but selects the financialsummary column; the local
        /// variable keeps the business-summary name.
        /// </summary>
        internal string GetFinancialSummary(int assetid)
        {
            string businessSummaryValue = "";
            try
            {
                // get company FinancialSummary
                NisDBCommand cmd =
                    new NisDBCommand(
                        "SELECT financialsummary FROM assetfundamental " +
                        "WHERE assetid=" + assetid.ToString() + " AND financialsummary IS NOT NULL AND recordstatus=1",
                        this.dbCoreCon);

                NGTable businessSummary = new NGTable(cmd);

                if (businessSummary.EOF == false)
                {
                    businessSummaryValue = businessSummary.FieldAsString(0);
                }

                businessSummary.Close();
            }
            catch
            {
            }

            // Three cases become "n/a": a missing row, an empty text and a failed query.
            if (businessSummaryValue.Length == 0)
                businessSummaryValue = "n/a";

            return businessSummaryValue;
        }

        /// <summary>
        /// Returns the asset's website, or "" (not "n/a") when there is no row, the query fails, or
        /// the pcode filter drops the row. The formatted clause ANDs pcode with Api.LastUpdate. For
        /// example, with LastUpdate 24 it reads " AND (pcode &amp;24&gt; 0)": an asset whose pcode
        /// is 8 shares a set bit and passes, while pcode 4 shares none and is excluded.
        /// </summary>
        internal string GetWebSite(int assetid)
        {
            string webSite = "";
            try
            {
                // get company website
                NisDBCommand cmd =
                    new NisDBCommand(
                        "SELECT website FROM asset " +
                        "WHERE assetid=" + assetid.ToString() + " AND website IS NOT NULL AND recordstatus=1" +
                        string.Format(" AND (pcode &{0}> 0)", Api.LastUpdate),
                        this.dbCoreCon);

                NGTable website = new NGTable(cmd);

                if (website.EOF == false)
                {
                    webSite = website.FieldAsString(0);
                }

                website.Close();
            }
            catch
            {
            }

            return webSite;
        }

        /// <summary>
        /// Turns the asset's domicile column into a country name by matching it against
        /// country.countrycode3. It returns "" when no match exists, the pcode filter drops the
        /// asset, or the query throws.
        /// </summary>
        internal string GetDomicile(int assetid)
        {
            string domicile = "";
            try
            {
                // get company domicile
                NisDBCommand cmd =
                    new NisDBCommand(
                        "SELECT c1.countryname FROM asset a1,country c1 " +
                        "WHERE a1.assetid=" + assetid.ToString() +
                        " AND a1.domicile=c1.countrycode3 AND a1.recordstatus=1" +
                        string.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate),
                        this.dbCoreCon);

                NGTable dom = new NGTable(cmd);

                if (dom.EOF == false)
                {
                    domicile = dom.FieldAsString(0);
                }

                dom.Close();
            }
            catch
            {
            }

            return domicile;
        }

        /// <summary>
        /// Has no try/catch, so database errors reach the caller. DateTime.MaxValue stands for "not
        /// found". The stored value is read through GetInt32 and converted with FromOADate as a
        /// whole day count from 30 Dec 1899: for example, 2 becomes 1 Jan 1900 at midnight.
        /// </summary>
        internal DateTime GetSecondLastQuotedDate(int assetid)
        {
            DateTime secondLastQuotedValue = DateTime.MaxValue;
            NisDBCommand cmd = new NisDBCommand(
                "SELECT a1.secondlastquoted FROM asset a1 " +
                "WHERE a1.assetid=" + assetid.ToString() + " AND a1.secondlastquoted IS NOT NULL" +
                string.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate),
                dbCoreCon);

            NisDBDataReader t = cmd.ExecuteReader();
            // Only the first row is read.
            if (t.Read())
            {
                double tmpDouble = t.GetDouble(0);
                secondLastQuotedValue = DateTime.FromOADate(t.GetInt32(0));
            }

            t.Close();

            return secondLastQuotedValue;
        }

        /// <summary>
        /// Runs the same query as the overload above. Errors become ErrorAccessingItem, and an
        /// asset with no matching row returns Success with result still DateTime.MaxValue.
        /// </summary>
        internal OperationResult GetSecondLastQuotedDate(int assetid, out DateTime result)
        {
            result = DateTime.MaxValue;

            try
            {
                NisDBCommand cmd = new NisDBCommand(
                    "SELECT a1.secondlastquoted FROM asset a1 " +
                    "WHERE a1.assetid=" + assetid.ToString() + " AND a1.secondlastquoted IS NOT NULL" +
                    string.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate),
                    dbCoreCon);

                NisDBDataReader t = cmd.ExecuteReader();
                if (t.Read())
                {
                    double tmpDouble = t.GetDouble(0);
                    result = DateTime.FromOADate(t.GetInt32(0));
                }

                t.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Same pattern as GetSecondLastQuotedDate, but it selects the lastquoted column. A missing
        /// row leaves DateTime.MaxValue with a Success result.
        /// </summary>
        internal OperationResult GetLastQuotedDate(int assetid, out DateTime result)
        {
            result = DateTime.MaxValue;

            try
            {
                NisDBCommand cmd = new NisDBCommand(
                    "SELECT a1.lastquoted FROM asset a1 " +
                    "WHERE a1.assetid=" + assetid.ToString() + " AND a1.lastquoted IS NOT NULL" +
                    string.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate),
                    dbCoreCon);

                NisDBDataReader t = cmd.ExecuteReader();
                // The value is read as a whole day count, so any time of day is dropped before
                // FromOADate.
                if (t.Read())
                {
                    double tmpDouble = t.GetDouble(0);
                    result = DateTime.FromOADate(t.GetInt32(0));
                }

                t.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Returns the numeric value stored for one named fundamentals field. It returns null when
        /// CheckFundaPrivs fails, when no row matches, or when the stored value is null. There is
        /// no try/catch, so query errors reach the caller.
        /// </summary>
        internal double? GetFundamentalsData(int assetid, string field)
        {
            // This check runs before any query, so a database without the matching privilege bit
            // never touches assettrfundamentals.
            if (!CheckFundaPrivs())
                return null;

            double? _returnValueAsDouble = null;
            NisDBCommand cmd = new NisDBCommand(
                "SELECT value FROM assettrfundamentals a1,asset a2 WHERE " +
                "a1.assetid=" + assetid.ToString() + " AND field=? AND a1.recordstatus=1" +
                " AND a1.assetid=a2.assetid" +
                string.Format(" AND (a2.pcode &{0}> 0)", Api.LastUpdate),
                dbCoreCon);
            // The only ? placeholder is the field name, so it is bound as a string parameter
            // rather than concatenated. A null field is bound as an empty string.
            cmd.Parameters.Add(new NisDBParameter(DbType.String));
            cmd.Parameters[0].Value = field ?? "";

            NisDBDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                // A row with a null value gives the same null as no row at all.
                if (reader.IsDBNull(0) == false)
                    _returnValueAsDouble = (double) reader.GetDouble(0);
            }

            reader.Close();

            return _returnValueAsDouble;
        }

        /// <summary>
        /// Returns true only when DbName is "au", "ca" or "us" and Api.LastUpdate has that
        /// database's bit set: 16384 for au, 32768 for ca, 8192 for us. For example, "ca" with
        /// LastUpdate 32768+8192 passes, "us" with only 16384 fails, and any other DbName always
        /// fails.
        /// </summary>
        private bool CheckFundaPrivs()
        {
            bool _bCheckPassed = false;

            if ((DbName == "au") && ((Api.LastUpdate & 16384) > 0))
                _bCheckPassed = true;

            if ((DbName == "ca") && ((Api.LastUpdate & 32768) > 0))
                _bCheckPassed = true;

            if ((DbName == "us") && ((Api.LastUpdate & 8192) > 0))
                _bCheckPassed = true;

            return _bCheckPassed;
        }

        /// <summary>
        /// Works like CheckFundaPrivs, but each database accepts either of two bits: au needs 8 or
        /// 2097152, ca needs 512 or 4194304, us needs 16 or 8388608. For example, "au" with
        /// LastUpdate 2097152 passes, and "ca" with only 16 fails.
        /// </summary>
        private bool CheckHICPrivs()
        {
            bool _bCheckPassed = false;

            if ((DbName == "au") && ((Api.LastUpdate & 8) > 0))
                _bCheckPassed = true;

            if ((DbName == "au") && ((Api.LastUpdate & 2097152) > 0))
                _bCheckPassed = true;

            if ((DbName == "ca") && ((Api.LastUpdate & 512) > 0))
                _bCheckPassed = true;

            if ((DbName == "ca") && ((Api.LastUpdate & 4194304) > 0))
                _bCheckPassed = true;

            if ((DbName == "us") && ((Api.LastUpdate & 16) > 0))
                _bCheckPassed = true;

            if ((DbName == "us") && ((Api.LastUpdate & 8388608) > 0))
                _bCheckPassed = true;

            return _bCheckPassed;
        }

        /// <summary>
        /// Uses the same gating, filter and parameter as GetFundamentalsData but returns the
        /// datadate column. It reads the column as a double, so a fractional part survives
        /// FromOADate as a time of day, unlike the quote-date readers that go through GetInt32.
        /// </summary>
        internal DateTime? GetFundamentalsDate(int assetid, string field)
        {
            if (!CheckFundaPrivs())
                return null;

            DateTime? _returnDate = null;
            NisDBCommand cmd =
                new NisDBCommand(
                    "SELECT datadate FROM assettrfundamentals a1,asset a2 WHERE " +
                    "a1.assetid=" + assetid.ToString() + " AND field=? AND a1.recordstatus=1" +
                    " AND a1.assetid=a2.assetid" +
                    string.Format(" AND (a2.pcode &{0}> 0)", Api.LastUpdate),
                    dbCoreCon);
            cmd.Parameters.Add(new NisDBParameter(DbType.String));
            cmd.Parameters[0].Value = field ?? "";

            NisDBDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                // A null datadate gives null rather than a date.
                if (reader.IsDBNull(0) == false)
                {
                    double val = (double) reader.GetDouble(0);
                    _returnDate = DateTime.FromOADate(val);
                }
            }

            reader.Close();
            return _returnDate;
        }

        /// <summary>
        /// Matches the asset's contract year and month to the futuresdelivery row for its issuer's
        /// futures market. It returns priordayfnd as a whole-day OADate, or DateTime.MaxValue when
        /// nothing matches. There is no try/catch, so errors reach the caller.
        /// </summary>
        internal DateTime GetPriorDayFND(int assetid)
        {
            DateTime priorDayFND = DateTime.MaxValue;

            NisDBCommand cmd = new NisDBCommand(
                "SELECT f1.priordayfnd FROM asset a1,assetfuturesdetail a2,issuerfuturesdetail i1," +
                "futuresdelivery f1 WHERE a1.assetid=" + assetid.ToString() +
                " AND a2.assetid=a1.assetid" +
                " AND i1.issuerid=a1.issuerid" +
                " AND i1.futuresmarketid=f1.futuresmarketid" +
                " AND f1.contractyear=a2.contractyear" +
                " AND f1.contractmonth=a2.contractmonth" +
                " AND f1.priordayfnd IS NOT NULL " +
                string.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate),
                dbCoreCon);

            NisDBDataReader reader = cmd.ExecuteReader();
            // Only the first matching delivery row is used.
            if (reader.Read())
            {
                priorDayFND = DateTime.FromOADate(reader.GetInt32(0));
            }

            reader.Close();

            return priorDayFND;
        }

        /// <summary>
        /// Looks up the asset's classification in scheme cs and returns one column picked by res.
        /// The columns are the id, the name, or the description, with COALESCE falling back to the
        /// name when the description is null. The result is "" when no row matches, when res has
        /// another value, or when anything throws.
        /// </summary>
        internal string GetClassification(int assetid, ClassificationScheme cs, ClassificationResult res)
        {
            string classificationResult = "";

            try
            {
                NisDBCommand cmd =
                    new NisDBCommand(
                        "SELECT c1.classificationid,c1.classificationname,COALESCE(c1.description,c1.classificationname) FROM classification c1,assetclassification a1,asset a2 " +
                        "WHERE a1.assetid = " + assetid.ToString() + " AND a1.classificationschemeid='" +
                        ((int) cs).ToString() + "' AND a1.classificationschemeid=c1.classificationschemeid AND a1.classificationid=c1.classificationid" +
                        " AND a1.assetid=a2.assetid" +
                        string.Format(" AND (a2.pcode &{0}> 0)", Api.LastUpdate),
                        this.dbCoreCon);

                NisDBDataReader reader = cmd.ExecuteReader();

                if (reader.Read())
                {
                    // The enum picks the reader ordinal. Values outside the three cases leave the
                    // empty string.
                    switch (res)
                    {
                        case ClassificationResult.ClassificationId:
                            classificationResult = reader.GetString(0);
                            break;
                        case ClassificationResult.Name:
                            classificationResult = reader.GetString(1);
                            break;
                        case ClassificationResult.Description:
                            classificationResult = reader.GetString(2);
                            break;
                        default:
                            break;
                    }
                }

                reader.Close();
            }
            catch
            {
            }

            return classificationResult;
        }

        /// <summary>
        /// Returns the classification entry that sits level steps down the scheme's hierarchy,
        /// treating each level as two more leading characters of the asset's classificationid. For
        /// example, level 2 gives prefixLength 4, so an asset classified "10203040" matches the
        /// classification row whose prefix is "1020". There is no pcode or recordstatus filter, and
        /// the same three columns as GetClassification are available.
        /// </summary>
        internal string GetClassificationAtLevel(int assetid, ClassificationScheme cs, ClassificationResult res,
                                                 int level)
        {
            string classificationResult = "";

            try
            {
                // The number of characters each hierarchy level adds to the prefix.
                int conversion = 2;
                int prefixLength = level*conversion;

                NisDBCommand cmd =
                    new NisDBCommand(
                        "SELECT c1.classificationid,c1.classificationname,COALESCE(c1.description,c1.classificationname) FROM classification c1,assetclassification a1,asset a2 " +
                        "WHERE a1.assetid = " + assetid.ToString() + " AND a1.classificationschemeid=" +
                        ((int) cs).ToString() +
                        " AND a1.classificationschemeid=c1.classificationschemeid AND c1.prefix = SUBSTR(a1.classificationid,1, " +
                        prefixLength.ToString() +
                        ") AND a1.assetid=a2.assetid",
                        dbCoreCon);

                NisDBDataReader reader = cmd.ExecuteReader();

                if (reader.Read())
                {
                    // The same column choice as GetClassification; any other res value leaves "".
                    switch (res)
                    {
                        case ClassificationResult.ClassificationId:
                            classificationResult = reader.GetString(0);
                            break;
                        case ClassificationResult.Name:
                            classificationResult = reader.GetString(1);
                            break;
                        case ClassificationResult.Description:
                            classificationResult = reader.GetString(2);
                            break;
                        default:
                            break;
                    }
                }

                reader.Close();
            }
            catch
            {
            }

            return classificationResult;
        }

        /// <summary>
        /// Finds the code of an active index asset (recordstatus=1, statuscodeid=1) that matches
        /// three classifications at once: scheme 19 set to indexfamily, scheme 18 set to level, and
        /// scheme cs set to the classification string. The classification string is bound as the
        /// only parameter, and a null becomes "". The result is "" when nothing matches or the
        /// query throws.
        /// </summary>
        internal string CorrespondingIndustryIndex(int indexfamily, int level, ClassificationScheme cs,
                                                   string classification, int indexpricetype)
        {
            string assetCode = "";

            try
            {
                string query = "SELECT a1.code FROM asset a1,assetclassification a2,assetclassification a3," +
                               "assetclassification a4 " +
                               "WHERE a1.assetid=a2.assetid AND a1.recordstatus=1 AND a1.statuscodeid=1 ";

                // An indexpricetype of exactly 1 keeps descriptions without "Total". Any other
                // value, such as 0 or 2, keeps only descriptions containing "Total".
                if (indexpricetype == 1)
                    query += " AND a1.description NOT LIKE '%Total%' ";
                else
                    query += " AND a1.description LIKE '%Total%' ";

                query += "AND a2.classificationschemeid=19 AND a2.classificationid=" + indexfamily.ToString()
                         + " AND a1.assetid=a3.assetid AND a3.classificationschemeid=18" + " AND a3.classificationid="
                         + level.ToString() + " AND a1.assetid=a4.assetid" +
                         " AND a4.classificationschemeid=" + ((int) cs).ToString() +
                         " AND a4.classificationid=?";

                query += " AND a2.recordstatus=1 AND a3.recordstatus=1 AND a4.recordstatus=1";

                NisDBCommand cmd = new NisDBCommand(query, this.dbCoreCon);
                cmd.Parameters.Add(new NisDBParameter(DbType.String));
                cmd.Parameters[0].Value = classification ?? "";
                NisDBDataReader reader = cmd.ExecuteReader();
                // Each row overwrites the previous one, so with several matches the last row read
                // wins; the query has no ORDER BY, so that row is not fixed.
                while (reader.Read())
                {
                    assetCode = reader.GetString(0);
                }

                reader.Close();
            }
            catch
            {
            }

            return assetCode;
        }

        /// <summary>
        /// Builds a ten-entry string list in fixed positions: instrument type, currency, last
        /// quoted date, sector, industry, exchange abbreviation, tick size, lowest-ever tick size,
        /// initial margin and tick value. Callers must read it by index, so the order of the Add
        /// calls is part of the contract. Query errors reach the caller. When no row matches, the
        /// defaults still produce all ten entries.
        /// </summary>
        internal List<string> GetRightEdgeSymbolInfo(int assetid, string symbol)
        {
            List<string> topSymInfo = new List<string>();

            // Holds the asset type id from column 0. Its default of 1, together with the base type
            // default of 1, gives "Stock", or "Option/Call" on asxeto, when no row is found.
            int dataSetId = 1;
            string currency = "";
            DateTime? lastQuoted = null;
            string exchangeAbbrev = "";
            int assetBaseTypeId = 1;
            string sector = "";
            string industry = "";
            double tickSize = 0.0;
            double lowestEverTickSize = 0.0;
            int intialMargin = 0;
            double tickValue = 0.0;

            // The inner join to exchange means an asset without a matching exchange returns no
            // row. Sector is the level-1 scheme-9 name matched on the first two characters of the
            // asset's classificationid, and industry is the level-4 name matched on the first
            // eight characters. The left joins keep the asset row when these or the futures market
            // are missing.
            NisDBCommand cmd =
                new NisDBCommand(
                    "SELECT a1.assettypeid,COALESCE(a1.assetsubtype1id,0),COALESCE(a1.currency,''),a1.lastquoted,COALESCE(e1.abbreviation,'')," +
                    "a1.assetbasetypeid,COALESCE(c1.classificationname,''),COALESCE(c2.classificationname,''),f1.ticksize,f1.lowesteverticksize,f1.initialmargin,f1.tickvalue " +
                    "FROM asset a1 " +
                    "INNER JOIN exchange e1 ON e1.exchid=a1.exchid " +
                    "LEFT OUTER JOIN assetclassification a2 ON a2.assetid=a1.assetid AND a2.classificationschemeid=9 AND a2.recordstatus=1 " +
                    "LEFT OUTER JOIN classification c1 ON c1.classificationschemeid=9 AND SUBSTR(a2.classificationid,1,2)=SUBSTR(c1.classificationid,1,2) AND c1.level=1 " +
                    "LEFT OUTER JOIN classification c2 ON c2.classificationschemeid=9 AND SUBSTR(a2.classificationid,1,8)=SUBSTR(c2.classificationid,1,8) AND c2.level=4 " +
                    "LEFT OUTER JOIN issuerfuturesdetail i2 ON i2.issuerid=a1.issuerid AND i2.recordstatus=1 " +
                    "LEFT OUTER JOIN futuresmarket f1 ON i2.futuresmarketid=f1.futuresmarketid AND f1.recordstatus=1 " +
                    "WHERE a1.assetid=" + assetid.ToString() +
                    string.Format(" AND (a1.pcode &{0}> 0)", Api.LastUpdate),
                    dbCoreCon);

            NisDBDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                dataSetId = reader.GetInt32(0);
                // The value is read and discarded. Column 1 must stay in the SELECT, because
                // removing it would shift every later ordinal.
                reader.GetInt32(1); //AssetSubType1Id
                currency = reader.GetString(2);
                // A null lastquoted leaves the nullable date empty, which becomes "" in the list.
                if (reader.IsDBNull(3) == false)
                    lastQuoted = DateTime.FromOADate(reader.GetFloat(3));
                exchangeAbbrev = reader.GetString(4);
                assetBaseTypeId = reader.GetInt32(5);
                sector = reader.GetString(6);
                industry = reader.GetString(7);
                // The futures columns are null for assets without a futures market row, so each
                // one keeps its 0 default.
                if (reader.IsDBNull(8) == false)
                    tickSize = reader.GetDouble(8);
                if (reader.IsDBNull(9) == false)
                    lowestEverTickSize = reader.GetDouble(9);
                if (reader.IsDBNull(10) == false)
                    intialMargin = reader.GetInt32(10);
                if (reader.IsDBNull(11) == false)
                    tickValue = reader.GetDouble(11);
            }

            reader.Close();

            //Asx ETO
            if (DbName == "asxeto")
            {
                // On asxeto only types 91 and 93 become "Option/Put"; every other value, including
                // the default 1, becomes "Option/Call".
                if ((dataSetId == 91) || (dataSetId == 93))
                    topSymInfo.Add("Option/Put");
                else
                    topSymInfo.Add("Option/Call");
            }
            else
            {
                // These asset type ids take precedence over assetBaseTypeId, so a type id of 996
                // gives "InterestRate" whatever the base type is.
                if ((dataSetId == 989) || (dataSetId == 990) || (dataSetId == 997) ||
                    (dataSetId == 998) || (dataSetId == 999)
                    )
                    topSymInfo.Add("Index");
                else if (dataSetId == 996)
                    topSymInfo.Add("InterestRate");
                else
                {
                    // Base types 1 and 6 and any unlisted value all map to "Stock".
                    switch (assetBaseTypeId)
                    {
                        case 1:
                            topSymInfo.Add("Stock");
                            break;
                        case 2:
                            topSymInfo.Add("Future");
                            break;
                        case 3:
                            topSymInfo.Add("Index");
                            break;
                        case 4:
                            topSymInfo.Add("Forex");
                            break;
                        case 5:
                            topSymInfo.Add("InterestRate");
                            break;
                        case 6:
                            topSymInfo.Add("Stock");
                            break;
                        default:
                            topSymInfo.Add("Stock");
                            break;
                    }
                }
            } //else

            topSymInfo.Add(currency);
            // A fixed en-us culture keeps numbers and dates in one format whatever the thread
            // culture is; for example, 0.25 always formats as "0.25", never "0,25".
            CultureInfo usCulture = CultureInfo.GetCultureInfo("en-us");
            // An empty string keeps the slot, so later entries stay at their positions.
            if (lastQuoted.HasValue == false)
                topSymInfo.Add("");
            else
                topSymInfo.Add(lastQuoted.Value.ToString(usCulture));
            topSymInfo.Add(sector);
            topSymInfo.Add(industry);
            topSymInfo.Add(exchangeAbbrev);
            topSymInfo.Add(tickSize.ToString(usCulture));
            topSymInfo.Add(lowestEverTickSize.ToString(usCulture));
            topSymInfo.Add(intialMargin.ToString(usCulture));
            topSymInfo.Add(tickValue.ToString(usCulture));

            return topSymInfo;
        }

        /// <summary>
        /// Returns bslastupdated converted through FieldAsString, with the same "n/a" fallback as
        /// the summary readers and no pcode filter.
        /// </summary>
        internal string GetBusinessSummaryLastUpdate(int assetid)
        {
            string businessSummaryLastUpdateValue = "";
            try
            {
                // get company business summary last update
                NisDBCommand cmd =
                    new NisDBCommand(
                        "SELECT bslastupdated FROM assetfundamental " +
                        "WHERE assetid=" + assetid.ToString() + " AND bslastupdated IS NOT NULL AND recordstatus=1",
                        this.dbCoreCon);

                NGTable businessSummaryLastUpdate = new NGTable(cmd);

                if (businessSummaryLastUpdate.EOF == false)
                {
                    businessSummaryLastUpdateValue = businessSummaryLastUpdate.FieldAsString(0);
                }

                businessSummaryLastUpdate.Close();
            }
            catch
            {
            }

            if (businessSummaryLastUpdateValue.Length == 0)
                businessSummaryLastUpdateValue = "n/a";

            return businessSummaryLastUpdateValue;
        }

        /// <summary>
        /// Reads aggregated dividends from the price database when one is open, else from the
        /// core database, as GetDividendInfo does. Columns 1 and 2 are read as nullable doubles.
        /// </summary>
        internal OperationResult GetAggregatedDividendInfo(int assetID, out List<AggregatedDividendInfo> dfl)
        {
            // On an exception the list keeps any rows added before the failure, and the result is
            // ErrorAccessingItem.
            dfl = new List<AggregatedDividendInfo>();

            try
            {
                NisDBCommand cmd = new NisDBCommand(getAggregatedDividendInfo, dbPriceCon ?? dbCoreCon);
                cmd.Parameters.Add(new NisDBParameter(DbType.Int64));
                // The single parameter is the asset id, bound as Int64.
                cmd.Parameters[0].Value = assetID;
                NGTable dividendTable = new NGTable(cmd);
                while (!dividendTable.EOF)
                {
                    AggregatedDividendInfo divident = new AggregatedDividendInfo(assetID,
                                                                                 dividendTable.FieldAsDateTime(0),
                                                                                 dividendTable.FieldNAsDouble(1),
                                                                                 dividendTable.FieldNAsDouble(2));
                    dfl.Add(divident);
                    // Next moves to the following row; without it EOF would never change and the
                    // loop would not end.
                    dividendTable.Next();
                } //while

                dividendTable.Close();
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Reads from exactly one source: dbCoreCon when there is no price connection, otherwise
        /// dbPriceCon. The fallback block below can only run when the first block was skipped. It
        /// returns Success with an empty list when there are no dividends. On failure, any rows
        /// read before the error remain in the list.
        /// </summary>
        internal OperationResult GetDividendInfo(int assetID, out List<DividendInfo> dividendList)
        {
            dividendList = new List<DividendInfo>();

            if (dbPriceCon == null)
            {
                try
                {
                    NisDBCommand cmd = new NisDBCommand(getDividendInfo, dbCoreCon);
                    cmd.Parameters.Add(new NisDBParameter(DbType.Int64));
                    cmd.Parameters[0].Value = assetID;
                    NGTable dividendTable = new NGTable(cmd);
                    while (!dividendTable.EOF)
                    {
                        // Columns 0, 2 and 3 are read as non-nullable, while 1 and 4 use the
                        // nullable readers.
                        DividendInfo dividend = new DividendInfo(assetID, dividendTable.FieldAsDateTime(0),
                                                                 dividendTable.FieldNAsDateTime(1),
                                                                 dividendTable.FieldAsDouble(2),
                                                                 dividendTable.FieldAsDouble(3),
                                                                 dividendTable.FieldNAsInteger(4));
                        dividendList.Add(dividend);
                        dividendTable.Next();
                    } //while

                    dividendTable.Close();
                }
                catch
                {
                    return OperationResult.ErrorAccessingItem;
                }
            }

            // The list is never null here. When dbPriceCon is set, this block still sees the empty
            // list from above, so the test reduces to choosing the price connection.
            if (dividendList == null || dividendList.Count <= 0)
            {
                if (dbPriceCon != null)
                {
                    try
                    {
                        NisDBCommand cmdPC = new NisDBCommand(getDividendInfo, dbPriceCon);
                        cmdPC.Parameters.Add(new NisDBParameter(DbType.Int64));
                        cmdPC.Parameters[0].Value = assetID;
                        NGTable dividendTable = new NGTable(cmdPC);
                        while (!dividendTable.EOF)
                        {
                            DividendInfo dividend = new DividendInfo(assetID, dividendTable.FieldAsDateTime(0),
                                                                     dividendTable.FieldNAsDateTime(1),
                                                                     dividendTable.FieldAsDouble(2),
                                                                     dividendTable.FieldAsDouble(3),
                                                                     dividendTable.FieldNAsInteger(4));
                            dividendList.Add(dividend);
                            dividendTable.Next();
                        } //while

                        dividendTable.Close();
                    }
                    catch
                    {
                        return OperationResult.ErrorAccessingItem;
                    }
                }
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// Uses the same source selection as GetDividendInfo, with limit bound as the second Int64
        /// parameter after the asset id. Errors are swallowed, so the caller gets whatever rows
        /// were read, possibly none, and cannot tell an error from an empty history.
        /// </summary>
        internal List<DividendInfo> GetDividendInfoWithLimit(int assetID, int limit)
        {
            List<DividendInfo> dividendList = new List<DividendInfo>();

            if (dbPriceCon == null)
            {
                try
                {
                    NisDBCommand cmd = new NisDBCommand(getDividendInfoWithLimit, dbCoreCon);
                    cmd.Parameters.Add(new NisDBParameter(DbType.Int64));
                    cmd.Parameters.Add(new NisDBParameter(DbType.Int64));
                    cmd.Parameters[0].Value = assetID;
                    cmd.Parameters[1].Value = limit;
                    NGTable dividendTable = new NGTable(cmd);
                    while (!dividendTable.EOF)
                    {
                        DividendInfo dividend = new DividendInfo(assetID, dividendTable.FieldAsDateTime(0),
                                                                 dividendTable.FieldNAsDateTime(1),
                                                                 dividendTable.FieldAsDouble(2),
                                                                 dividendTable.FieldAsDouble(3),
                                                                 dividendTable.FieldNAsInteger(4));
                        dividendList.Add(dividend);
                        dividendTable.Next();
                    } //while

                    dividendTable.Close();
                }
                catch
                {
                }
            }

            // As in GetDividendInfo, this only runs the price-connection query when the core block
            // was skipped.
            if (dividendList == null || dividendList.Count <= 0)
            {
                if (dbPriceCon != null)
                {
                    try
                    {
                        NisDBCommand cmdPC = new NisDBCommand(getDividendInfoWithLimit, dbPriceCon);
                        cmdPC.Parameters.Add(new NisDBParameter(DbType.Int64));
                        cmdPC.Parameters.Add(new NisDBParameter(DbType.Int64));
                        cmdPC.Parameters[0].Value = assetID;
                        cmdPC.Parameters[1].Value = limit;
                        NGTable dividendTable = new NGTable(cmdPC);
                        while (!dividendTable.EOF)
                        {
                            DividendInfo dividend = new DividendInfo(assetID, dividendTable.FieldAsDateTime(0),
                                                                     dividendTable.FieldNAsDateTime(1),
                                                                     dividendTable.FieldAsDouble(2),
                                                                     dividendTable.FieldAsDouble(3),
                                                                     dividendTable.FieldNAsInteger(4));
                            dividendList.Add(dividend);
                            dividendTable.Next();
                        } //while

                        dividendTable.Close();
                    }
                    catch
                    {
                    }
                }
            }

            return dividendList;
        }

        /// <summary>
        /// Delegates to GetUnadjustedDividendList and drops its result code, so on failure the
        /// caller gets only the rows read before the error, or an empty list.
        /// </summary>
        internal List<DividendInfo> GetDividendInfo(int assetID, DateTime startDate, DateTime endDate)
        {
            List<DividendInfo> dividendList = new List<DividendInfo>();
            // The out argument replaces the list created above.
            GetUnadjustedDividendList(assetID, out dividendList, startDate, endDate);

            return dividendList;
        }

        /// <summary>
        /// Reads dividends between two dates from one source, chosen the same way as in
        /// GetDividendInfo. Errors return ErrorAccessingItem, and any rows already read are kept in
        /// the list. The three parameters must stay in the order asset id, start, end to match the
        /// placeholders in getDividendInfoByDate.
        /// </summary>
        internal OperationResult GetUnadjustedDividendList(int assetID, out List<DividendInfo> unadjustedDividendList,
                                                           DateTime startDate, DateTime endDate)
        {
            unadjustedDividendList = new List<DividendInfo>();

            if (dbPriceCon == null)
            {
                try
                {
                    NisDBCommand cmd = new NisDBCommand(getDividendInfoByDate, dbCoreCon);
                    cmd.Parameters.Add(new NisDBParameter(DbType.Int64));
                    cmd.Parameters.Add(new NisDBParameter(DbType.Int64));
                    cmd.Parameters.Add(new NisDBParameter(DbType.Int64));
                    cmd.Parameters[0].Value = assetID;
                    // Date drops the time of day before ToOADate, so both bounds are whole day
                    // numbers: an afternoon end date becomes the midnight of that day.
                    cmd.Parameters[1].Value = startDate.Date.ToOADate();
                    cmd.Parameters[2].Value = endDate.Date.ToOADate();

                    NGTable dividendTable = new NGTable(cmd);
                    while (!dividendTable.EOF)
                    {
                        DividendInfo dividend = new DividendInfo(assetID, dividendTable.FieldAsDateTime(0),
                                                                 dividendTable.FieldNAsDateTime(1),
                                                                 dividendTable.FieldAsDouble(2),
                                                                 dividendTable.FieldAsDouble(3),
                                                                 dividendTable.FieldNAsInteger(4));
                        unadjustedDividendList.Add(dividend);
                        dividendTable.Next();
                    } //while

                    dividendTable.Close();
                }
                catch
                {
                    return OperationResult.ErrorAccessingItem;
                }
            }

            if (unadjustedDividendList == null || unadjustedDividendList.Count <= 0)
            {
                if (dbPriceCon != null)
                {
                    try
                    {
                        NisDBCommand cmdPC = new NisDBCommand(getDividendInfoByDate, dbPriceCon);
                        cmdPC.Parameters.Add(new NisDBParameter(DbType.Int64));
                        cmdPC.Parameters.Add(new NisDBParameter(DbType.Int64));
                        cmdPC.Parameters.Add(new NisDBParameter(DbType.Int64));
                        cmdPC.Parameters[0].Value = assetID;
                        // Uses the same whole-day bounds as the core-connection query above.
                        cmdPC.Parameters[1].Value = startDate.Date.ToOADate();
                        cmdPC.Parameters[2].Value = endDate.Date.ToOADate();

                        NGTable dividendTable = new NGTable(cmdPC);
                        while (!dividendTable.EOF)
                        {
                            DividendInfo dividend = new DividendInfo(assetID, dividendTable.FieldAsDateTime(0),
                                                                     dividendTable.FieldNAsDateTime(1),
                                                                     dividendTable.FieldAsDouble(2),
                                                                     dividendTable.FieldAsDouble(3),
                                                                     dividendTable.FieldNAsInteger(4));
                            unadjustedDividendList.Add(dividend);
                            dividendTable.Next();
                        } //while

                        dividendTable.Close();
                    }
                    catch
                    {
                        return OperationResult.ErrorAccessingItem;
                    }
                }
            }

            return OperationResult.Success;
        }

        #endregion
    } //class
} //namespace
