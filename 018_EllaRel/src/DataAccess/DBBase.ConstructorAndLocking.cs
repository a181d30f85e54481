/*
 * Opens the price and core databases behind DBBase, guards Cobra-format data with a shared lock
 * file, and reads dividend and equity detail rows. InitDB checks for the Cobra files first. If
 * they exist, it takes a shared lock, loads the XML database info and requires schema version 13.
 * Otherwise it opens the SQLite price file. Either way it then opens the core file, attaches
 * core.ngdb as maincore and builds the SQL text that the query methods use. Reads go to the price
 * connection when one exists and otherwise to the core connection. getASharedLock and releaseLock
 * keep a reader count and a revision byte in a per-database .lock file that other processes share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Reflection;
using Pelsalia.Tools;
using Pelsalia.Globals;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Linq;
using Pelsalia.Data;

using Alvolix.Utils;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// This object handles connecting and reading data in Alvolix databases (core and price databases)
    /// </summary>
    public partial class DBBase
    {

        /// <summary>
        /// Obsolete wrapper: wraps both DateTime bounds in CobraDateTimeRecordstatus and hands them
        /// to the overload that takes those types, returning its list directly.
        /// </summary>
        [Obsolete("Use OperationResult variant instead")]
        internal List<RecIndicator> GetUnadjustedCloseTimeSeries(int assetID, DateTime startDate, DateTime endDate)
        {
            CobraDateTimeRecordstatus newstartdate = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus newenddate = new CobraDateTimeRecordstatus(endDate);
            return this.GetUnadjustedCloseTimeSeries(assetID, newstartdate, newenddate);
        }

        /// <summary>
        /// Same conversion as above, but the result comes back through the out list and the status
        /// through the returned OperationResult from the wrapped overload.
        /// </summary>
        internal OperationResult GetUnadjustedCloseTimeSeries(int assetID, out List<RecIndicator> unadjustedCloseTimeSeries, DateTime startDate, DateTime endDate)
        {
            CobraDateTimeRecordstatus newstartdate = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus newenddate = new CobraDateTimeRecordstatus(endDate);
            return this.GetUnadjustedCloseTimeSeries(assetID, out unadjustedCloseTimeSeries, newstartdate, newenddate);
        }

        /// <summary>
        /// Converts the DateTime range and delegates to the CobraDateTimeRecordstatus overload of
        /// GetAux1TimeSeries, returning that overload's list.
        /// </summary>
        internal List<RecIndicator> GetAux1TimeSeries(int assetID, DateTime startDate, DateTime endDate)
        {
            CobraDateTimeRecordstatus newstartdate = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus newenddate = new CobraDateTimeRecordstatus(endDate);
            return GetAux1TimeSeries(assetID, newstartdate, newenddate);
        }

        /// <summary>
        /// OperationResult form of the Aux1 wrapper: the out parameter is filled by the delegated
        /// overload.
        /// </summary>
        internal OperationResult GetAux1TimeSeries(int assetID, out List<RecIndicator> aux1TimeSeries,
                                                   DateTime startDate,
                                                   DateTime endDate)
        {
            CobraDateTimeRecordstatus newstartdate = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus newenddate = new CobraDateTimeRecordstatus(endDate);
            return GetAux1TimeSeries(assetID, out aux1TimeSeries, newstartdate, newenddate);
        }

        /// <summary>
        /// Obsolete wrapper: the OperationResult from the delegated call is discarded, so a failed
        /// read cannot be told apart from an empty series here.
        /// </summary>
        [Obsolete("Use OperationResult variant instead")]
        internal List<RecIndicator> GetDividendTimeSeries(int assetID, DateTime startDate, DateTime endDate)
        {
            CobraDateTimeRecordstatus newstartdate = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus newenddate = new CobraDateTimeRecordstatus(endDate);
            List<RecIndicator> ret = new List<RecIndicator>();
            // The list created on the line above is replaced by whatever the out parameter
            // receives, so ret only holds the callee's result.
            GetDividendTimeSeries(assetID, out ret, newstartdate, newenddate);
            return ret;
        }

        /// <summary>
        /// Converts the DateTime bounds and returns the OperationResult of the
        /// CobraDateTimeRecordstatus dividend overload.
        /// </summary>
        internal OperationResult GetDividendTimeSeries(int assetID, out List<RecIndicator> dividendTimeSeries,
                                            DateTime startDate,
                                            DateTime endDate)
        {
            CobraDateTimeRecordstatus newstartdate = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus newenddate = new CobraDateTimeRecordstatus(endDate);
            return GetDividendTimeSeries(assetID, out dividendTimeSeries, newstartdate, newenddate);
        }

    /// <summary>
    /// Reads the dividends of one asset whose ex-date lies within the range, ordered by ex-date
    /// with special distributions first on the same date. Each row becomes a DividendInfo of
    /// ex-date, nullable paid date, amount, franked percentage and nullable type. The list returned
    /// is never null.
    /// </summary>
    internal List<DividendInfo> GetDividendTimeSeriesAAA(int assetID,
                                             DateTime startDate,
                                             DateTime endDate)
    {
        List<DividendInfo> divInfo = new List<DividendInfo>();

        // With no price connection (the Cobra path), dividends come from the core database.
        if (dbPriceCon == null)
        {

            try
            {
                PelsaliaDBCommand dbc = new PelsaliaDBCommand(getDividendInfoByDate, dbCoreCon);
                dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                dbc.Parameters[0].Value = assetID;
                // Dates are bound as OLE Automation day numbers of the date part only, so the
                // whole last day is included. For example, 1 Jan 2000 at 15:30 becomes 36526.
                dbc.Parameters[1].Value = startDate.Date.ToOADate();
                dbc.Parameters[2].Value = endDate.Date.ToOADate();
                NGTable T = new NGTable(dbc);

                // Any exception while reading is swallowed, so the list keeps only the rows read
                // before the failure.
                while (!T.EOF)
                {

                    DividendInfo di = new DividendInfo(assetID,
                            T.FieldAsDateTime(0), //exdate
                            T.FieldNAsDateTime(1), //paiddate
                            T.FieldAsDouble(2), //amt
                            T.FieldAsDouble(3), //frank
                            T.FieldNAsInteger(4) // type
                            );
                    divInfo.Add(di);
                    T.Next();
                }
                T.Close();
            }
            catch { }

        }

        // The two branches never both run: the core branch runs only when dbPriceCon is null, and
        // this one only when it is not. In practice, therefore, the price database is read if it
        // is open and the core database otherwise.
        if (divInfo == null || divInfo.Count <= 0)
        {
            if (dbPriceCon != null)
            {
                try
                {
                    PelsaliaDBCommand dbc = new PelsaliaDBCommand(getDividendInfoByDate, dbPriceCon);
                    dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                    dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                    dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                    dbc.Parameters[0].Value = assetID;
                    dbc.Parameters[1].Value = startDate.Date.ToOADate();
                    dbc.Parameters[2].Value = endDate.Date.ToOADate();
                    NGTable T = new NGTable(dbc);

                    while (!T.EOF)
                    {

                        DividendInfo di = new DividendInfo(assetID,
                              T.FieldAsDateTime(0), //exdate
                              T.FieldNAsDateTime(1), //paiddate
                              T.FieldAsDouble(2), //amt
                              T.FieldAsDouble(3), //frank
                              T.FieldNAsInteger(4) // type
                              );
                        divInfo.Add(di);
                        T.Next();
                    }
                    T.Close();
                }
                catch { }
            }
        }
        return divInfo;
    }

    /// <summary>
    /// Same price-or-core choice as GetDividendTimeSeriesAAA, but the query covers every asset.
    /// Each DividendInfo takes its asset id from the extra sixth column of
    /// getDividendInfoByDateAllAssets.
    /// </summary>
    internal List<DividendInfo> GetDividendInfo(
            DateTime startDate, DateTime endDate)
        {
            List<DividendInfo> divInfo = new List<DividendInfo>();

            if (dbPriceCon == null)
            {

                try
                {
                    PelsaliaDBCommand dbc = new PelsaliaDBCommand(getDividendInfoByDateAllAssets, dbCoreCon);
                    dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                    dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                    // Only two parameters here, the ex-date bounds, since this query has no
                    // assetid filter.
                    dbc.Parameters[0].Value = startDate.Date.ToOADate();
                    dbc.Parameters[1].Value = endDate.Date.ToOADate();
                    NGTable T = new NGTable(dbc);

                    while (!T.EOF)
                    {

                        // The asset id comes from column 5 here, as in the price
                        // branch below. The query returns only six columns, numbered 0 to 5.
                        DividendInfo di = new DividendInfo(
                                T.FieldAsInteger(5),
                                T.FieldAsDateTime(0), //exdate
                                T.FieldNAsDateTime(1), //paiddate
                                T.FieldAsDouble(2), //amt
                                T.FieldAsDouble(3), //frank
                                T.FieldNAsInteger(4) // type
                                );
                        divInfo.Add(di);
                        T.Next();
                    }
                    T.Close();
                }
                catch { }

            }

            // Reached with an empty list only when the core branch found nothing or was skipped.
            // The price database is then read only if its connection exists.
            if (divInfo == null || divInfo.Count <= 0)
            {
                if (dbPriceCon != null)
                {
                    try
                    {
                        PelsaliaDBCommand dbc = new PelsaliaDBCommand(getDividendInfoByDateAllAssets, dbPriceCon);
                        dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                        dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
                        dbc.Parameters[0].Value = startDate.Date.ToOADate();
                        dbc.Parameters[1].Value = endDate.Date.ToOADate();
                        NGTable T = new NGTable(dbc);

                        while (!T.EOF)
                        {

                            DividendInfo di = new DividendInfo(
                                   T.FieldAsInteger(5),
                                   T.FieldAsDateTime(0), //exdate
                                   T.FieldNAsDateTime(1), //paiddate
                                   T.FieldAsDouble(2), //amt
                                   T.FieldAsDouble(3), //frank
                                   T.FieldNAsInteger(4) // type
                                   );
                            divInfo.Add(di);
                            T.Next();
                        }
                        T.Close();
                    }
                    catch { }

                }

            }

            return divInfo;

        }

        /// <summary>
        /// Raised by the WeeklyChart setter. A subscriber must be attached before the setter is
        /// used, or the setter throws.
        /// </summary>
        internal event OnSetWeeklyChartTypeEvent OnSetWeeklyChartType;

        internal delegate void OnSetWeeklyChartTypeEvent(WeeklyChartType w);

        /// <summary>
        /// Determines how weekly chart should be constructed.  Causes refresh of indexes
        /// </summary>
        internal WeeklyChartType WeeklyChart
        {
            // The getter depends on the OnRequestWeeklyChartType handler to supply the value.
            // DBBase stores no weekly chart type itself.
            get
            {
                if (OnRequestWeeklyChartType == null)
                    throw new Exception("OnRequestWeeklyChartType handler is not assigned");
                return OnRequestWeeklyChartType();
            }
            set
            {
                if (OnSetWeeklyChartType == null)
                    throw new Exception("OnSetWeeklyChartType handler is not assigned");
                OnSetWeeklyChartType(value);
            }
        }

        internal event OnSetMonthlyChartTypeEvent OnSetMonthlyChartType;
        internal delegate void OnSetMonthlyChartTypeEvent(MonthlyChartType w);

        /// <summary>
        /// Determines how monthly chart should be constructed. Causes refresh of indexes
        /// </summary>
        internal MonthlyChartType MonthlyChart
        {
            // Like WeeklyChart, the value lives with whoever handles OnRequestMonthlyChartType and
            // OnSetMonthlyChartType. Reading or writing without a handler throws.
            get
            {
                if (OnRequestMonthlyChartType == null)
                    throw new Exception("OnRequestMonthlyChartType handler is not assigned");
                return OnRequestMonthlyChartType();
            }
            set
            {
                if (OnSetMonthlyChartType == null )
                    throw new Exception("OnSetMonthlyChartType handler is not assigned");
                OnSetMonthlyChartType(value);
            }
        }

        /// <summary>
        /// Set by InitDB to Cobra or Sqlite, depending on which price format was found.
        /// </summary>
        internal TypeOfPriceDatabase DBLoaded
        {
            get { return dbLoaded; }
        }

        internal DateTime NextEdition
        {
            get { return nextEdition; }
            // Each assignment also sets NextTimeEditionInfoWasLoaded to ten hours after the
            // current UTC time.
            set
            {
                nextEdition = value;
                NextTimeEditionInfoWasLoaded = DateTime.UtcNow.AddHours(10);
            }
        }


        /// <summary>
        /// This connection has core.ngdb attached as schema maincore until Close detaches it.
        /// </summary>
        internal PelsaliaDBConnection GetCoreCon
        {
            get { return dbCoreCon; }
        }


        /// <summary>
        /// Logging is skipped silently when the log folder does not exist. This method never
        /// creates the folder.
        /// </summary>
        private void AppendToDBLog(string line)
        {
            if (!Directory.Exists(this.logpath))
                return;

            // One log file per UTC day. Writes go through NgUtils.LogToFileWithLocking because
            // several processes may log to the same file.
            string logfile = Path.Combine(this.logpath, "NduDB.dotnet." + DateTime.UtcNow.ToString("yyyyMMdd") + ".txt");
            // Each line is prefixed with the UTC time and then the local time in parentheses. The
            // hh format gives a 12-hour clock hour with no AM/PM marker.
            string loginfo = DateTime.UtcNow.ToString("yyyyMMdd hh:mm:ss") + " (" +
                                                       DateTime.Now.ToString("yyyyMMdd hh:mm:ss") + ") ";
            NgUtils.LogToFileWithLocking(logfile, loginfo + line);

        }

        /// <summary>
        /// Initialize DBBase to make connection.
        /// </summary>
        /// <param name="ngdbPath">NGDB path</param>
        /// <param name="db">Database to load from that NGDB folder</param>
        public DBBase(string ngdbPath, Database db)
        {
            // Same as the three-argument constructor with dbReadOnly false.
            this.InitDB(ngdbPath, db, false);
        }

        /// <summary>
        /// Initialize DBBase to make connection.
        /// </summary>
        /// <param name="ngdbPath">NGDB path</param>
        /// <param name="db">Database to load from that NGDB folder</param>
        /// <param name="dbReadOnly">Open Cobra database as read only - no aftermarket edits will be applied</param>
        public DBBase(string ngdbPath, Database db, Boolean dbReadOnly)
        {
            this.InitDB(ngdbPath, db, dbReadOnly);
        }

        private void InitDB(string ngdbPath, Database db, Boolean dbReadOnly)
        {
            // The log folder sits under the user's local application data and is only used if
            // something has already created it.
            this.logpath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"NDU\alvolix");

            // Get the file version.
            fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            // Logged before any state is set, so each initialisation attempt shows in the log even
            // if it throws later.
            AppendToDBLog("Init of database " + db.ToString());

            this.DB = db;
            this.DbName = db.ToString();
            this.NgdbPath = ngdbPath;
            String prefixPriceDatabase = "";
            String dbConnectionString = "";




            int flavour = intflavour;
            // Cobra format wins when all seven Cobra files exist. Only then is the shared lock
            // used and dbInfo loaded. In the SQLite branch dbInfo is not set here.
            if (cobraDatabaseExists(db))
            {
                // The lock is held only while the database info file is read. It is released on
                // success and before each throw.
                if (getASharedLock())
                {
                    this.dbLoaded = TypeOfPriceDatabase.Cobra;
                    // The path is built by plain concatenation, so ngdbPath must end in a
                    // directory separator for this to point inside that folder.
                    String dbinfofile = ngdbPath + db.ToString() + ".databaseinfo.cobra";
                    if (File.Exists(dbinfofile))
                    {
                        try
                        {
                            using (FileStream myFileStream = new FileStream(dbinfofile, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                XmlSerializer x = new XmlSerializer(typeof(CobraDatabaseInfo));
                                // The file is opened with FileShare.Read, so other readers can
                                // read the info file at the same time.
                                this.dbInfo = (CobraDatabaseInfo)x.Deserialize(myFileStream);
                            }
                        }
                        catch (Exception ex)
                        {
                            this.databaseIsValid = false;
                            String msg = "InitDB: Error loading " + db.ToString() + " databaseinfo from " + dbinfofile + "Type: " + ex.GetType().FullName + " Message: " + ex.Message + " Source " + ex.Source + " StackTrace: " + ex.StackTrace;
                            AppendToDBLog(msg);
                            this.releaseLock();
                            throw new PelsaliaDBException(msg, ex);
                        }
                    }
                    this.releaseLock();
                }
                else
                {
                    this.databaseIsValid = false;
                    String msg = "InitDB: Unable to obtain shared lock on " + db.ToString();
                    AppendToDBLog(msg);
                    this.releaseLock();
                    throw new PelsaliaDBException(msg);
                }
                // A schema mismatch marks the database invalid and aborts initialisation. The lock
                // has already been released at this point.
                if (this.dbInfo.SchemaVersion != 13)
                {
                    this.databaseIsValid = false;
                    String msg = "InitDB: Expected database schema version " + 13.ToString() + " but found database schema version " + this.dbInfo.SchemaVersion.ToString() + " ... skppping opening of database " + db.ToString() + "... Perhaps an update needs to be run in NDU and/or this app needs to be restarted";
                    AppendToDBLog(msg);
                    throw new PelsaliaDBException(msg);
                }
            }
            else
            {
                // Now we initialise the databases
                // Next check/open price
                prefixPriceDatabase = Path.Combine(ngdbPath, "price_" + DbName + ".ngdb");
                // SQLite fallback: price_<DbName>.ngdb must exist. Without it no price source
                // exists and initialisation fails.
                if (File.Exists(prefixPriceDatabase))
                {
                    dbConnectionString = "Data Source=" + prefixPriceDatabase + ";version=3";
                    dbPriceCon = new PelsaliaDBConnection(dbConnectionString);
                    dbPriceCon.Open();
                    this.dbLoaded = TypeOfPriceDatabase.Sqlite;
                }
                else
                {
                    this.databaseIsValid = false;
                    String msg = "InitDB: " + db.ToString() + " No valid Price Database could not be found! ";
                    AppendToDBLog(msg);
                    throw new PelsaliaDBException(msg);
                }
            }
            // Next check/open core
            prefixPriceDatabase = Path.Combine(ngdbPath, "core_" + DbName + ".ngdb");
            // The per-database core file is required for both the Cobra and SQLite paths.
            if (!File.Exists(prefixPriceDatabase))
            {
                String msg = "InitDB: " + db.ToString() + " Core Database could not be found!";
                AppendToDBLog(msg);
                throw new PelsaliaDBException(msg);
            }
            dbConnectionString = "Data Source=" + prefixPriceDatabase + ";version=3";
            dbCoreCon = new PelsaliaDBConnection(dbConnectionString);
            dbCoreCon.Open();

            // optional User MS databases


            prefixPriceDatabase = Path.Combine(ngdbPath, "user_msformat.ngdb");
            // The user database is opened only when its file exists, so dbUserMs may stay null.
            if (File.Exists(prefixPriceDatabase))
            {
                dbConnectionString = "Data Source=" + prefixPriceDatabase + ";version=3";
                dbUserMs = new PelsaliaDBConnection(dbConnectionString);
                dbUserMs.Open();
            }


            // The shared core.ngdb is required as well. It is attached below so that queries on
            // dbCoreCon can name its tables as maincore.<table>.
            string corepath = Path.Combine(ngdbPath, "core.ngdb");
            if (!File.Exists(corepath))
            {
                String msg = "InitDB: " + db.ToString() + "(MAIN) Core Database could not be found!";
                AppendToDBLog(msg);
                throw new PelsaliaDBException(msg);
            }
            // The path is passed as a bound parameter to SQLite ATTACH. Close runs the matching
            // DETACH before closing the connection.
            PelsaliaDBCommand attach_db_command = new PelsaliaDBCommand("ATTACH ? AS maincore", dbCoreCon);
            attach_db_command.Parameters.Add(new PelsaliaDBParameter(DbType.String));
            attach_db_command.Parameters[0].Value = corepath;
            attach_db_command.ExecuteNonQuery();




            // get assetcode for db
            String sql = "";
            // The asset list query joins asset with issuer and exchange and keeps only rows whose
            // statuscodeid is above zero. It is prepared once and reused through dbcGetAssetList.
            sql += " SELECT A1.assetid, A1.code, I1.issuername, A1.description, I1.gics, A1.firstquoted, I1.icb, A1.assettypeid, A1.statuscodeid, E1.institutionname ";
            sql += " FROM asset A1 ";
            sql += " JOIN issuer I1 ON A1.issuerid=I1.issuerid ";
            sql += " JOIN exchange E1 ON E1.exchid=A1.exchid ";
            sql += " WHERE A1.statuscodeid>0";

            dbcGetAssetList = new PelsaliaDBCommand(sql, dbCoreCon);

            


            // The price SQL strings are format templates: {0} must be filled with a table name and
            // {1} with a condition before execution. The ? marks are positional parameters bound
            // in order.
            this.priceCountSQL = "SELECT COUNT(date) FROM {0} WHERE assetid=? AND ( {1} ); ";
            this.priceCountInDateRangeSQL = "SELECT COUNT(date) FROM {0} WHERE assetid=? AND ( {1} ) AND date >= ? AND date <= ? ";

            // Every price query selects the same eight columns in the same order, so readers can
            // use fixed column indexes.
            string baseSelectSussy = "SELECT date,open,high,low,close,volume,turnover,recordstatus FROM {0} WHERE ";
            this.getPriceDataSQL = baseSelectSussy + "assetid=? AND ( {1} ) ORDER BY date ";
            // SQLite LIMIT ?,? binds the offset first and then the row count. For example, offset
            // 100 and count 50 return rows 101 to 150 in date order.
            this.getPriceDataWithLimitSQL = baseSelectSussy + "assetid=? AND ( {1} ) ORDER BY date LIMIT ?,? ";
            // With date<=? then LIMIT, the parameters are bound in the order assetid, end date,
            // offset, count.
            this.getPriceDataLimitToDateSQL = baseSelectSussy + "assetid=? AND ( {1} ) AND date<=?  ORDER BY date LIMIT ?,? ";
            this.getPriceDataInDateRangeSQL = baseSelectSussy + "assetid=? AND ( {1} ) AND date>=? AND date<=? ORDER BY date";

            // The fifth column is specialdistribution+1, which the readers above take as the
            // dividend type. Rows with recordstatus below 1 are excluded.
            this.getDividendInfo = "SELECT exdate,paiddate,divamt,COALESCE(frankedpct,0),d2.specialdistribution+1 FROM dividend d1,dividendtype d2 WHERE d1.assetid=? AND d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid ORDER BY d1.exdate,d2.specialdistribution DESC";
            // Groups by ex-date and returns the summed amount and an amount-weighted franked
            // percentage rounded to two decimals. For example, 0.10 at 100% plus 0.10 at 0% gives
            // 0.20 and 50.00.
            this.getAggregatedDividendInfo = "SELECT exdate,SUM(divamt),ROUND(100*SUM(divamt*COALESCE(frankedpct,0)/100)/SUM(divamt),2) FROM dividend d1,dividendtype d2 WHERE d1.assetid=? AND d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid GROUP BY d1.exdate ORDER BY d1.exdate";
            // Ordered newest first, so LIMIT ? returns the most recent dividends.
            this.getDividendInfoWithLimit = "SELECT exdate,paiddate,divamt,COALESCE(frankedpct,0),d2.specialdistribution+1 FROM dividend d1,dividendtype d2  WHERE d1.assetid=? AND d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid ORDER BY d1.exdate DESC,d2.specialdistribution DESC LIMIT ?";
            this.getDividendInfoByDate = "SELECT exdate,paiddate,divamt,COALESCE(frankedpct,0),d2.specialdistribution+1 FROM dividend d1,dividendtype d2  WHERE d1.assetid=? AND d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid  AND d1.exdate>=? AND d1.exdate<=?  ORDER BY d1.exdate,d2.specialdistribution DESC";
            this.getDividendInfoByDateAllAssets = "SELECT exdate,paiddate,divamt,COALESCE(frankedpct,0),d2.specialdistribution+1, d1.assetid FROM dividend d1,dividendtype d2 WHERE d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid  AND d1.exdate>=? AND d1.exdate<=?  ORDER BY d1.exdate,d2.specialdistribution DESC";

            // Also a template: {0} is the table name, and only rows with recordstatus 1 and a
            // non-null issue are returned.
            this.getAssetIssueListSQL = "SELECT assetid, issue FROM {0} WHERE recordstatus=1 AND issue NOT NULL";
        }

        /// <summary>
        /// Returns false at the first missing file, so all seven price, dilution and info files
        /// must be present for the Cobra path to be chosen.
        /// </summary>
        private Boolean cobraDatabaseExists(Database db)
        {
            String name = db.ToString();
            String rootPath = this.NgdbPath;
            if (!File.Exists(Path.Combine(rootPath, name + ".price.index.cobra"))) return false;
            if (!File.Exists(Path.Combine(rootPath, name + ".price.data.cobra"))) return false;
            if (!File.Exists(Path.Combine(rootPath, name + ".price.bloxindex.cobra"))) return false;
            if (!File.Exists(Path.Combine(rootPath, name + ".dilutions.index.cobra"))) return false;
            if (!File.Exists(Path.Combine(rootPath, name + ".dilutions.data.cobra"))) return false;
            if (!File.Exists(Path.Combine(rootPath, name + ".dilutions.bloxindex.cobra"))) return false;
            if (!File.Exists(Path.Combine(rootPath, name + ".databaseinfo.cobra"))) return false;
            return true; // if we get this far, looks like a valid Cobra database exists for this db.
        }


        /// <summary>
        /// This will dispose all remaining commands
        /// </summary>
        internal void Close()
        {

            // Both fields are set to null after closing, so a second Close call skips them.
            if (dbPriceCon != null)
                dbPriceCon.Close();
            dbPriceCon = null;
            if (dbCoreCon != null)
            {
                // maincore is detached before the core connection closes, undoing the ATTACH made
                // in InitDB.
                PelsaliaDBCommand detachdb = new PelsaliaDBCommand("DETACH maincore", dbCoreCon);
                detachdb.ExecuteNonQuery();
                dbCoreCon.Close();
            }
            dbCoreCon = null;


        }

        /// <summary>
        /// This function is used to check if subscription is valid or it has expired
        /// </summary>
        /// <returns></returns>
        private SubsInfo GetSubStatus()
        {
            // Uses the name of the database this instance loaded.
            return GetSubStatus(DbName);
        }

        /// <summary>
        /// Reads the encrypted subscription blob from the Barray registry value, decrypts it to XML
        /// and deserialises it. It then merges the packages that cover forDBName and hold at least
        /// one licence.
        /// </summary>
        private SubsInfo GetSubStatus(String forDBName)
        {
            Alvolix.Subscriptions.SubscriptionClass subscription = null;


            SubsInfo ret = null;
            // CreateSubKey opens the key, or creates it if it is absent, under the current user's
            // hive.
            RegistryKey pRK = Registry.CurrentUser.CreateSubKey(NduApiGlobals.NduRegistryHive);
            if (pRK == null)
            {
                return new SubsInfo();
            }

            String raw = "";
            Alvolix.Utils.Crypto locobject = new Alvolix.Utils.Crypto(Alvolix.Subscriptions.SubVac.FamilyVac);
            raw = (String)pRK.GetValue("Barray", "");
            // The cache is keyed only on the raw registry text and not on forDBName. An unchanged
            // blob returns the last result, or an empty SubsInfo if none was stored.
            if (raw == lastSubsRaw)
            {
                // return cached version
                if (lastSubsInfo == null)
                    return new SubsInfo();
                else
                    return lastSubsInfo;
            }
            // The raw text is recorded before decryption, so a blob that fails to decrypt or
            // deserialise is not processed again until the registry value changes.
            lastSubsRaw = raw;
            raw = locobject.Decrypt(raw); // raw is now xml version of registry

            try
            {
                var par = new Alvolix.Serializer.SubscriptionClassSerializer();
                StringReader reader = new StringReader(raw);
                subscription = (Alvolix.Subscriptions.SubscriptionClass)par.Deserialize(reader);
                reader.Close();

            }
            catch (Exception ex)
            {
                // A deserialise failure is only printed to the console. subscription stays null
                // and an empty SubsInfo is returned and cached.
                Console.WriteLine(ex.ToString());
            }



            if (pRK != null)
            {
                pRK.Close();
            }

            ret = new SubsInfo();
            if (subscription != null)
                foreach (Alvolix.Subscriptions.PackageClass p in subscription.Packages)
                    if (p.DBList.ContainsName(forDBName) &&
                        p.Licences > 0)
                    {
                        // Across matching packages, StartSubs moves to the earliest SubStart and
                        // EndSubs to the latest Expiry, starting from SubsInfo's own initial
                        // values.
                        if (ret.StartSubs > p.SubStart)
                            ret.StartSubs = p.SubStart;
                        if (ret.EndSubs < p.Expiry)
                            ret.EndSubs = p.Expiry;
                        // Trial is overwritten only while it is still true. Once any matching
                        // package gives false, it stays false.
                        if (ret.Trial == true) ret.Trial = p.Trial;
                    }
            lastSubsInfo = ret;
            return ret;
        }



        /// <summary>
        /// Each element is cast to PelsaliaDBCommand by the foreach, so any other element type
        /// throws InvalidCastException.
        /// </summary>
        private void disposeDatabaseCommands(ArrayList dbcCommands)
        {
            foreach (PelsaliaDBCommand dbc in dbcCommands)
                dbc.Dispose();
        }



        /// <summary>
        /// Used to check if the database has been updated since it was last loaded.
        /// </summary>
        /// <returns>Returns the unixtime since epoch when the database was last updated. </returns>
        internal long DBLastupdatedUnixtimestamp()
        {
            // Starts at -1 and keeps the largest timestamp seen, so -1 means no timestamp was
            // found anywhere.
            long tc = -1;
            // SQLite mode reads lastupdate from the price database. Otherwise the core database is
            // used, if it is open.
            if (this.dbLoaded == TypeOfPriceDatabase.Sqlite)
            {
                NGTable T = new NGTable(new PelsaliaDBCommand("SELECT timestamp FROM lastupdate;", dbPriceCon));

                while (!T.EOF)
                {
                    // Null timestamps are skipped rather than treated as zero.
                    long? temp = T.FieldNAsInt64(0);
                    if (temp != null && temp.Value > tc)
                        tc = temp.Value;
                    T.Next();
                }
                T.Close();
            }
            else
            {
                if (dbCoreCon != null)
                {
                    NGTable T = new NGTable(new PelsaliaDBCommand("SELECT timestamp FROM lastupdate;", dbCoreCon));

                    while (!T.EOF)
                    {
                        long? temp = T.FieldNAsInt64(0);
                        if (temp != null && temp.Value > tc)
                            tc = temp.Value;
                        T.Next();
                    }
                    T.Close();
                }
            }

            // For Cobra data the per-table timestamps in dbInfo also count, so the result is the
            // maximum over both sources.
            if (this.dbInfo != null)
            {
                foreach (LastUpdateClass lastUpdate in this.dbInfo.TablesLastUpdated)
                {
                    if (lastUpdate.Timestamp > tc)
                        tc = lastUpdate.Timestamp;
                }
            }
            return tc;
        }

        /// <summary>
        /// Releases lock that was acquired by loading database... this function is called if database need be reloaded.
        /// </summary>
        internal void releaseLock()
        {
            // The flag is cleared before the file is touched, even if the lock file cannot be
            // opened.
            alreadyHasALock = false;
            FileStream lockFile = null;
            try
            {
                // The price_ and core_ prefixes are stripped, so both variants of a database name
                // share one lock file, for example price_X and core_X both use X.lock.
                string para = this.DB.ToString().Replace("price_", "").Replace("core_", "");
                lockFile = File.Open(this.NgdbPath + para + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                // Byte 0 is the shared reader count that getASharedLock increments. Here it is
                // decremented but never below zero, and a missing byte (ReadByte -1) counts as
                // zero.
                Int32 c = Math.Max(lockFile.ReadByte(), 0);
                if (c > 0) c--;
                lockFile.Position = 0;
                lockFile.WriteByte((byte)c);
                lockFile.Flush();
            }
            catch
            {
            }
            finally
            {
                if (lockFile != null)
                    lockFile.Close();
            }


        }

        /// <summary>
        /// Sleeps in 5 ms steps until the total reaches the request. For example, 50 gives ten
        /// sleeps, 52 gives eleven (55 ms), and zero or a negative value returns at once.
        /// </summary>
        private void waitMilliseconds(int milliseconds)
        {
            Int32 milli = 0;
            Int32 sleeptime = 5;
            while (milli < milliseconds)
            {
                Thread.Sleep(sleeptime);
                milli += sleeptime;
            }
        }

        /// <summary>
        /// Returns the revision byte at index 3 of the lock file. Files shorter than four bytes get
        /// the revision set to 1, and any I/O failure returns 0.
        /// </summary>
        private int tryGetRevisionID()
        {
            Int32 revisionID = 0;
            FileStream lockFile = null;
            string para = this.DB.ToString().Replace("price_", "").Replace("core_", "");
            try
            {
                lockFile = File.Open(this.NgdbPath + para + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);


                // The file is freshly opened at position 0, so the four bytes written here fill
                // indexes 0 to 3, ending with revision 1.
                if (lockFile.Length < 3)
                {
                    //start length off at 4
                    lockFile.WriteByte((byte)0);
                    lockFile.WriteByte((byte)0);
                    lockFile.WriteByte((byte)0);
                    lockFile.WriteByte((byte)1);
                    lockFile.Flush();
                    revisionID = 1;
                }
                else
                    if (lockFile.Length < 4)
                    {
                        // For a three-byte file, the existing first three bytes are kept and a
                        // revision of 1 is appended at index 3.
                        Int32 tc1 = lockFile.ReadByte();
                        Int32 tc2 = lockFile.ReadByte();
                        Int32 tc3 = lockFile.ReadByte();
                        lockFile.Position = 0;
                        lockFile.WriteByte((byte)tc1);
                        lockFile.WriteByte((byte)tc2);
                        lockFile.WriteByte((byte)tc3);
                        lockFile.WriteByte((byte)1);
                        lockFile.Flush();
                        revisionID = 1;
                    }
                    else
                    {
                        // Only the revision byte is read; the rest of the file is left untouched.
                        lockFile.Position = 3;
                        revisionID = lockFile.ReadByte();
                    }
            }
            catch
            {
            }
            finally
            {
                if (lockFile != null)
                    lockFile.Close();
            }
            return revisionID;
        }

        /// <summary>
        /// Writes revisionID as a single byte at index 3, so only values 0 to 255 keep their value.
        /// Short files are padded to six bytes first.
        /// </summary>
        private void tryWriteRevisionID(int revisionID)
        {
            FileStream lockFile = null;

            string para = this.DB.ToString().Replace("price_", "").Replace("core_", "");
            try
            {
                lockFile = File.Open(this.NgdbPath + para + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

                if (lockFile.Length < 3)
                {
                    // Zero header bytes, then the revision, then two zero bytes.
                    lockFile.WriteByte((byte)0);
                    lockFile.WriteByte((byte)0);
                    lockFile.WriteByte((byte)0);
                    lockFile.WriteByte((byte)revisionID);
                    lockFile.WriteByte((byte)0);
                    lockFile.WriteByte((byte)0);
                    lockFile.Flush();
                }
                else
                    if (lockFile.Length < 4)
                    {
                        // For a three-byte file the first three bytes are preserved and the
                        // revision and two zero bytes follow them.
                        Int32 tc1 = lockFile.ReadByte();
                        Int32 tc2 = lockFile.ReadByte();
                        Int32 tc3 = lockFile.ReadByte();
                        lockFile.Position = 0;
                        lockFile.WriteByte((byte)tc1);
                        lockFile.WriteByte((byte)tc2);
                        lockFile.WriteByte((byte)tc3);
                        lockFile.WriteByte((byte)revisionID);
                        lockFile.WriteByte((byte)0);
                        lockFile.WriteByte((byte)0);
                        lockFile.Flush();
                    }
                    else
                    {
                        // Normal case: only index 3 is overwritten.
                        lockFile.Position = 3;
                        lockFile.WriteByte((byte)revisionID);
                        lockFile.Flush();
                    }

            }
            catch
            {
            }
            finally
            {
                if (lockFile != null)
                    lockFile.Close();
            }

        }

        /// <summary>
        /// Gets a lock that other programs can read from... while allowing multiple readers.  All shared locks will fail if there is an exclusive lock
        /// </summary>
        /// <returns></returns>
        internal bool getASharedLock()
        {
            // i counts 50 ms waits, up to 3000 of them, which is about 150 seconds before giving
            // up.
            Int32 i = 0;
            FileStream lockFile = null;
            Boolean gotLock = false;

            string para = this.DB.ToString().Replace("price_", "").Replace("core_", "");
            // Without the Cobra info file there is nothing to lock. loadedRevisionID becomes -1,
            // so any later revision read counts as a change.
            if (!File.Exists(this.NgdbPath + para + ".databaseinfo.cobra"))
            {
                loadedRevisionID = -1;
                return false;
            }


            try
            {

                // FileShare.ReadWrite lets other processes open the same lock file at the same
                // time. Coordination relies on the byte values, not on OS file locking.
                lockFile = File.Open(this.NgdbPath + para + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                // A file shorter than three bytes is rewritten as eight bytes with revision 1 at
                // index 3. The database is then marked dirty so the indexes reload.
                if (lockFile.Length < 3)
                {
                    //write initial values for a lockfile as it should have been created correctly and this breaks everything... rewrite it.
                    lockFile.Position = 0;
                    lockFile.WriteByte(0); //exclusive lock on?
                    lockFile.WriteByte(0); //pending exclusive lock?
                    lockFile.WriteByte(0); // pending exclusive lock count
                    lockFile.WriteByte(1);  // revision id of file
                    lockFile.WriteByte(0);  //reader lock entry [5]
                    lockFile.WriteByte(0);  //reader lock entry [6]
                    lockFile.WriteByte(0); //reader lock entry [7]
                    lockFile.WriteByte(0); //reader lock entry [8]

                    lockFile.Flush();
                    loadedRevisionID = 0; // zero causes it to reload
                    databaseIsDirty = true;
                }
                else
                    // Make sure its at least correct length -- if there are afterMkt buffers then it may be different.
                    if (lockFile.Length < 4)
                    {
                        // Exactly three bytes: the existing header is kept, and the revision and
                        // four zero bytes are appended from index 3.
                        lockFile.Position = 3;
                        lockFile.WriteByte(1);  // revision id of file
                        lockFile.WriteByte(0);  //reader lock entry [5]
                        lockFile.WriteByte(0);  //reader lock entry [6]
                        lockFile.WriteByte(0); //reader lock entry [7]
                        lockFile.WriteByte(0); //reader lock entry [8]
                        lockFile.Flush();
                        loadedRevisionID = 0; // zero causes it to reload
                        databaseIsDirty = true;

                    }


                while (i < 3000)
                {

                    // Bytes 1 and 2 are checked in order. The second is read only when the first
                    // is zero or missing, so the lock is taken only when both are zero or absent.
                    lockFile.Position = 1;
                    // check pending lock count
                    if (lockFile.ReadByte() <= 0 && lockFile.ReadByte() <= 0) //any pending exclusive lock or locks

                    {
                        // pending lockcount 0
                        //we have a lock and can do stuff
                        lockFile.Position = 0;
                        // Byte 0 is the reader count, raised by one for this reader and written
                        // back at index 0 below.
                        byte tc1 = (byte)lockFile.ReadByte();
                        tc1++; // increases the number of shared resource locks... can't write when this is 0?
                        lockFile.Position = 3;
                        // check current revision id

                        Int32 tempRev;
                        // The stored revision is compared with the one seen at the last lock. A
                        // difference means another process changed the data, so the indexes must
                        // reload.
                        tempRev = lockFile.ReadByte();

                        if (tempRev != loadedRevisionID)
                        {
                            databaseIsDirty = true;
                        }

                        // Zero is not a valid revision, so it is replaced by 1 in the file and a
                        // reload is forced.
                        if (tempRev == 0)
                        {
                            // bad state
                            databaseIsDirty = true;
                            tempRev = 1; //set to minimum valid value
                            lockFile.Position = 3;
                            lockFile.WriteByte((byte)tempRev);
                        }

                        // Remembered so the next lock can detect a change.
                        loadedRevisionID = tempRev;
                        lockFile.Position = 0;
                        lockFile.WriteByte(tc1);
                        lockFile.Flush();
                        gotLock = true;

                        break;
                    }
                    else
                    {
                        i++;
                        // A pending value in byte 1 or 2 means a writer is waiting, so this
                        // retries after 50 ms.
                        waitMilliseconds(50); // writer is pending
                    }

                }



                // After the retries run out, bytes 4 to 7 are read as the process id of the last
                // locker, in machine byte order. The file must therefore be at least eight bytes
                // long.
                if (i >= 3000 && gotLock == false && lockFile != null && lockFile.Length >= 8)
                {
                    lockFile.Position = 4;
                    byte[] buffer = new byte[4];
                    lockFile.Read(buffer, 0, 4);
                    int previousPid = BitConverter.ToInt32(buffer, 0);

                    Process pcurr = Process.GetCurrentProcess();
                    AppendToDBLog("Attempted to get reader lock on " + para + " but failed after " + i.ToString() + " attempts");
                    AppendToDBLog("This PID is " + pcurr.Id.ToString());
                    AppendToDBLog("Previous PID of locker was " + previousPid.ToString());

                    try
                    {
                        // GetProcessById throws when no process has that id. The catch below
                        // treats that as a dead locker.
                        Process pd = Process.GetProcessById(previousPid);
                        if (pd.Id > 0)
                        {
                            AppendToDBLog("Process is still running: " + pd.ProcessName + " ... this should NOT happen with a single writer...");


                        }
                    }
                    catch
                    {
                        // Clears the pending bytes 1 and 2 and the stored process id. This call
                        // still returns false, but a later attempt can succeed.
                        AppendToDBLog("Process is no longer running - zeroing pendinglock & exclusive log & PID");
                        lockFile.Position = 1;
                        lockFile.WriteByte((byte)0);
                        lockFile.WriteByte((byte)0);


                        // clear exclusive log
                        lockFile.Position = 4;
                        lockFile.WriteByte((byte)0);
                        lockFile.WriteByte((byte)0);
                        lockFile.WriteByte((byte)0);
                        lockFile.WriteByte((byte)0);
                        lockFile.Flush();
                    }
                }
            }
            catch
            {
                gotLock = false;
            }

            // The file is closed before the index reload below, so the lock file is not held open
            // during the reload.
            try
            {
                if (lockFile != null)
                    lockFile.Close();
            }
            catch (Exception ex)
            {
                AppendToDBLog("Exception closing lock file");
                AppendToDBLog(ex.ToString());
                gotLock = false;
            }

            // The dirty flag is cleared only when loadCobraAllIndexes reports success. On failure
            // the next lock attempt tries the reload again.
            if (databaseIsDirty == true)
            {
                AppendToDBLog("Database " + DbName + " is dirty... reloading indexes");
                if (this.loadCobraAllIndexes())
                    databaseIsDirty = false;
            }


            alreadyHasALock = true;
            return gotLock;
        }

        internal void GetAssetEquityDetail(int assetid, ref AssetInfoEx result)
        {
            PelsaliaDBCommand dbc = null;


            // Reads one row of equity detail from the core database into the caller's AssetInfoEx.
            dbc = new PelsaliaDBCommand("SELECT issue,assetbacking,divrate,eps,frankedpct,shortsell FROM assetequitydetail WHERE assetid=?", this.dbCoreCon);
            dbc.Parameters.Add(new PelsaliaDBParameter(DbType.Int64));
            try
            {
                dbc.Parameters[0].Value = assetid;
                NGTable T = new NGTable(dbc);
                // Only the first row is used. If the asset has no row, result is left unchanged.
                if (!T.EOF)
                {
                    // getSafeD returns a double here, and the cast to long drops any fractional
                    // part of the issue figure.
                    result.Issue = (long)getSafeD(T.FieldNAsDouble(0));
                    result.AssetBacking = getSafeD(T.FieldNAsDouble(1));
                    result.DivRate = getSafeD(T.FieldNAsDouble(2));
                    result.EPS = getSafeD(T.FieldNAsDouble(3));
                    result.FrankedPct = getSafeD(T.FieldNAsDouble(4));
                    result.ShortSell = getSafeN(T.FieldNAsInteger(5));
                }
                T.Close();
            }
            catch (Exception ex)
            {
                // Errors are printed to the console and not passed on, so result may be partly
                // filled if a later field fails.
                Console.WriteLine("GetAssetEquityDetail for DB " + this.DB.ToString() + " Exception {" + ex.Message + "}");
            }
            // The command is disposed whether or not the read succeeded, since the catch does not
            // leave the method.
            dbc.Dispose();
            dbc = null;
        }
    }

}
