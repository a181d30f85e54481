/*
 * Opens one named price database, either as a set of Cobra files or as a legacy SQLite file, and
 * opens its SQLite core database with the user's core.ngdb attached as maincore. It also builds
 * the SQL templates that other members use. The dividend readers take a shared lock and query the
 * SQLite price connection when InitDB opened one, otherwise the core connection, and they release
 * the lock before returning. A small <name>.lock file beside the data holds a counter in its first
 * byte, which releaseLock decrements, and a revision ID at offset 3. Subscription status is
 * decrypted from a registry value and cached by its raw text. InitDB must run before any other
 * member, because it sets NgdbPath, DB, the connections and every query string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Security.Permissions;
using Microsoft.Win32;
using Nis.Data;
using Nis.Tools;
using Alvolix.Subscriptions;
using Alvolix.Serializer;
using Alvolix.Utils;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {

        #region Internal Constructs
        /// <summary>
        /// Raised by the WeeklyChart setter. The getter calls OnRequestWeeklyChartType instead, so
        /// both must be hooked up before the property can be read and written.
        /// </summary>
        internal event OnSetWeeklyChartTypeEvent OnSetWeeklyChartType;
        /// <summary>
        /// Holds no value itself: reads and writes go to whatever handlers the owner attached, and
        /// either direction throws a plain Exception when its handler is missing.
        /// </summary>
        internal WeeklyChartType WeeklyChart
        {
            get
            {
                // Checked up front so that a missing handler gives a clear message instead of a
                // NullReferenceException from invoking a null delegate.
                if (OnRequestWeeklyChartType == null)
                {
                    throw new Exception("OnRequestWeeklyChartType handler is not assigned");
                }
                else
                {
                    return OnRequestWeeklyChartType();
                }


            }
            set
            {
                if (OnSetWeeklyChartType == null)
                {
                    throw new Exception("OnSetWeeklyChartType handler is not assigned");
                }
                else
                {
                    // Nothing is stored here, so a later read returns whatever
                    // OnRequestWeeklyChartType reports, not necessarily this value.
                    OnSetWeeklyChartType(value);
                }
            }
        }

        /// <summary>
        /// Monthly counterpart of OnSetWeeklyChartType, raised by the MonthlyChart setter.
        /// </summary>
        internal event OnSetMonthlyChartTypeEvent OnSetMonthlyChartType;
        /// <summary>
        /// Follows the same pattern as WeeklyChart: reads pass through to OnRequestMonthlyChartType
        /// and writes to OnSetMonthlyChartType, and each throws when its handler is null.
        /// </summary>
        internal MonthlyChartType MonthlyChart
        {
            get
            {
                if (OnRequestMonthlyChartType == null)
                {
                    throw new Exception("OnRequestMonthlyChartType handler is not assigned");
                }
                else
                {
                    return OnRequestMonthlyChartType();
                }


            }
            set
            {
                if (OnSetMonthlyChartType == null)
                {
                    throw new Exception("OnSetMonthlyChartType handler is not assigned");
                }
                else
                {
                    OnSetMonthlyChartType(value);
                }
            }
        }


        /// <summary>
        /// InitDB sets this to Cobra or Sqlite depending on which price files it found, and
        /// DBLastupdatedUnixtimestamp branches on it.
        /// </summary>
        internal TypeOfPriceDatabase DBLoaded { get { return dbLoaded; } }

        internal DateTime NextEdition
        {
            get { return nextEdition; }
            // Besides storing the value, the setter stamps NextTimeEditionInfoWasLoaded ten hours
            // ahead in UTC; for example, a set at 02:00 UTC records 12:00 UTC.
            set
            {
                nextEdition = value;
                // Every assignment restarts the ten-hour window, even when the same edition value
                // is written again.
                NextTimeEditionInfoWasLoaded = DateTime.UtcNow.AddHours(10);

            }
        }

        #endregion Internal Constructs

        /// <summary>
        /// Returns up to limit dividends for one asset, newest ex-date first, because the query
        /// orders exdate DESC with LIMIT ?. Returns an empty list when the lock cannot be taken.
        /// </summary>
        internal List<DividendInfo> GetDividendInfoWithLimit(int assetID, int limit)
        {
            List<DividendInfo> divInfo = new List<DividendInfo>();
            // Every path after a successful getASharedLock reaches releaseLock below, because the
            // catch blocks swallow errors instead of returning.
            if (!getASharedLock())
            {
                AppendToDBLog("GetDividendInfoWithLimit: Unable to obtain read lock on database " + DbName);

                // No lock is held here, so returning before releaseLock keeps the counter from
                // being decremented for a lock that was never taken.
                return divInfo;
            }

            // A null dbPriceCon means the price data is Cobra, since InitDB only opens dbPriceCon
            // for the legacy SQLite file; in that case dividends come from the core database.
            if (dbPriceCon == null)
            {
                try
                {
                    NisDBCommand dbcGetDividendInfo = new NisDBCommand(getDividendInfoWithLimit, dbCoreCon);
                    dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));
                    // Two positional parameters match the two ? placeholders of
                    // getDividendInfoWithLimit: the asset ID, then the row limit.
                    dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));

                    dbcGetDividendInfo.Parameters[0].Value = assetID;
                    dbcGetDividendInfo.Parameters[1].Value = limit;

                    NGTable dbtGetDividendInfo = new NGTable(dbcGetDividendInfo);

                    while (!dbtGetDividendInfo.EOF)
                    {
                        // Columns are read by position from the SELECT built in InitDB: exdate,
                        // nullable paiddate, divamt, frankedpct with NULL turned into 0, and the
                        // nullable specialdistribution+1 value.
                        DividendInfo div = new DividendInfo(assetID, dbtGetDividendInfo.FieldAsDateTime(0), dbtGetDividendInfo.FieldNAsDateTime(1), dbtGetDividendInfo.FieldAsDouble(2),
                                                           dbtGetDividendInfo.FieldAsDouble(3), dbtGetDividendInfo.FieldNAsInteger(4));
                        divInfo.Add(div);
                        dbtGetDividendInfo.Next();
                    }

                    // An exception inside the loop skips Close and lands in the empty catch,
                    // leaving any rows already added in divInfo.
                    dbtGetDividendInfo.Close();
                }
                catch
                {
                }
            }


            // dbPriceCon is unchanged since the check above, so exactly one of the two query
            // branches runs: the core branch when it is null, this one when it is not.
            if (divInfo == null || divInfo.Count <= 0)
            {

                if (dbPriceCon != null)
                {
                    try
                    {
                        // Runs the same query against the SQLite price connection that InitDB
                        // opened for legacy price files.
                        NisDBCommand dbcGetDividendInfo = new NisDBCommand(getDividendInfoWithLimit, dbPriceCon);
                        dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));
                        dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));

                        dbcGetDividendInfo.Parameters[0].Value = assetID;
                        dbcGetDividendInfo.Parameters[1].Value = limit;

                        NGTable dbtGetDividendInfo = new NGTable(dbcGetDividendInfo);

                        while (!dbtGetDividendInfo.EOF)
                        {
                            DividendInfo div = new DividendInfo(assetID, dbtGetDividendInfo.FieldAsDateTime(0), dbtGetDividendInfo.FieldNAsDateTime(1), dbtGetDividendInfo.FieldAsDouble(2),
                                                               dbtGetDividendInfo.FieldAsDouble(3), dbtGetDividendInfo.FieldNAsInteger(4));
                            divInfo.Add(div);
                            dbtGetDividendInfo.Next();
                        }

                        dbtGetDividendInfo.Close();

                    }
                    catch
                    {
                    }
                }
            }

            // Reached on success, on an empty result and on a swallowed error alike, so the shared
            // lock is released once per successful getASharedLock.
            releaseLock();
            return divInfo;
        }

        /// <summary>
        /// Convenience wrapper that drops the OperationResult: a lock failure gives an empty list,
        /// and a query error gives whatever rows were read before it.
        /// </summary>
        internal List<DividendInfo> GetDividendInfo(int assetID, DateTime startDate, DateTime endDate)
        {
            List<DividendInfo> divInfo;
            this.GetUnadjustedDividendList(assetID, out divInfo, startDate, endDate);
            return divInfo;
        }

        internal OperationResult GetUnadjustedDividendList(int assetID, out List<DividendInfo> unadjustedDividendList, DateTime startDate, DateTime endDate)
        {
            // Assigned first so the out parameter is a valid empty list on every return path,
            // including the lock failure below.
            unadjustedDividendList = new List<DividendInfo>();

            if (!getASharedLock())
            {
                AppendToDBLog("GetUnadjustedDividendList: Unable to obtain read lock on database " + DbName);

                // A distinct code lets callers tell an unavailable database from a query error. No
                // lock was taken, so none is released.
                return OperationResult.DatabaseNotAvailable;
            }

            if (dbPriceCon == null)
            {
                try
                {

                    NisDBCommand dbcGetDividendInfo = new NisDBCommand(getDividendInfoByDate, dbCoreCon);
                    dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));
                    dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));
                    dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));

                    dbcGetDividendInfo.Parameters[0].Value = assetID;
                    // Date drops the time of day, so each bound is a whole-day OLE Automation
                    // value and the inclusive range covers both end days fully. A start after the
                    // end yields no rows.
                    dbcGetDividendInfo.Parameters[1].Value = startDate.Date.ToOADate();
                    dbcGetDividendInfo.Parameters[2].Value = endDate.Date.ToOADate();

                    NGTable dbtGetDividendInfo = new NGTable(dbcGetDividendInfo);

                    while (!dbtGetDividendInfo.EOF)
                    {

                        DividendInfo div = new DividendInfo(assetID, dbtGetDividendInfo.FieldAsDateTime(0), dbtGetDividendInfo.FieldNAsDateTime(1), dbtGetDividendInfo.FieldAsDouble(2),
                                                           dbtGetDividendInfo.FieldAsDouble(3), dbtGetDividendInfo.FieldNAsInteger(4));

                        // The franked percentage is capped at 100. Lower values, including the 0
                        // that COALESCE produces for NULLs, pass through unchanged.
                        if (div.FrankedPct > 100)
                        {
                            div.FrankedPct = 100;
                        }
                        unadjustedDividendList.Add(div);
                        dbtGetDividendInfo.Next();
                    }

                    dbtGetDividendInfo.Close();
                }
                catch
                {
                    // An error here releases the lock and reports ErrorAccessingItem rather than
                    // returning success. The out list may still hold the rows read before the
                    // failure.
                    releaseLock();
                    return OperationResult.ErrorAccessingItem;
                }
            }


            // As in GetDividendInfoWithLimit, only the branch that matches the open connection
            // runs.
            if (unadjustedDividendList == null || unadjustedDividendList.Count <= 0)
            {

                if (dbPriceCon != null)
                {
                    try
                    {
                        NisDBCommand dbcGetDividendInfo = new NisDBCommand(getDividendInfoByDate, dbPriceCon);
                        dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));
                        dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));
                        dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));

                        dbcGetDividendInfo.Parameters[0].Value = assetID;
                        dbcGetDividendInfo.Parameters[1].Value = startDate.Date.ToOADate();
                        dbcGetDividendInfo.Parameters[2].Value = endDate.Date.ToOADate();

                        NGTable dbtGetDividendInfo = new NGTable(dbcGetDividendInfo);

                        while (!dbtGetDividendInfo.EOF)
                        {
                            DividendInfo div = new DividendInfo(assetID, dbtGetDividendInfo.FieldAsDateTime(0), dbtGetDividendInfo.FieldNAsDateTime(1), dbtGetDividendInfo.FieldAsDouble(2),
                                                               dbtGetDividendInfo.FieldAsDouble(3), dbtGetDividendInfo.FieldNAsInteger(4));

                            if (div.FrankedPct > 100)
                            {
                                div.FrankedPct = 100;
                            }
                            unadjustedDividendList.Add(div);
                            dbtGetDividendInfo.Next();
                        }

                        dbtGetDividendInfo.Close();

                    }
                    catch
                    {
                        releaseLock();
                        return OperationResult.ErrorAccessingItem;
                    }
                }
            }

            releaseLock();
            // Success is also returned when no dividends fall in the range, so an empty list is a
            // valid result.
            return OperationResult.Success;
        }

        /// <summary>
        /// List-returning form: converts both dates to CobraDateTimeRecordstatus and forwards to
        /// the overload that takes those bounds.
        /// </summary>
        [Obsolete("Use OperationResult variant instead")]
        internal List<RecIndicator> GetUnadjustedCloseTimeSeries(int assetID, DateTime startDate, DateTime endDate)
        {
            CobraDateTimeRecordstatus cp1 = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus cp2 = new CobraDateTimeRecordstatus(endDate);
            return this.GetUnadjustedCloseTimeSeries(assetID, cp1, cp2);

        }

        internal OperationResult GetUnadjustedCloseTimeSeries(int assetID, out List<RecIndicator> unadjustedCloseTimeSeries, DateTime startDate, DateTime endDate)
        {
            // Wraps the DateTime bounds in CobraDateTimeRecordstatus values and returns the result
            // code of the overload that takes them; that overload also fills the out list.
            CobraDateTimeRecordstatus cp1 = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus cp2 = new CobraDateTimeRecordstatus(endDate);

            return this.GetUnadjustedCloseTimeSeries(assetID, out unadjustedCloseTimeSeries, cp1, cp2);

        }


        /// <summary>
        /// Converts both bounds and forwards to the CobraDateTimeRecordstatus overload of
        /// GetAux1TimeSeries.
        /// </summary>
        internal List<RecIndicator> GetAux1TimeSeries(int assetID, DateTime startDate, DateTime endDate)
        {
            CobraDateTimeRecordstatus cp1 = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus cp2 = new CobraDateTimeRecordstatus(endDate);
            return this.GetAux1TimeSeries(assetID, cp1, cp2);

        }

        /// <summary>
        /// Result-code variant of the wrapper above; the out list is whatever the forwarded call
        /// produces.
        /// </summary>
        internal OperationResult GetAux1TimeSeries(int assetID, out List<RecIndicator> aux1TimeSeries, DateTime startDate, DateTime endDate)
        {
            CobraDateTimeRecordstatus cp1 = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus cp2 = new CobraDateTimeRecordstatus(endDate);
            return this.GetAux1TimeSeries(assetID, out aux1TimeSeries, cp1, cp2);

        }

        [Obsolete("Use OperationResult variant instead")]
        internal List<RecIndicator> GetDividendTimeSeries(int assetID, DateTime startDate, DateTime endDate)
        {
            CobraDateTimeRecordstatus cp1 = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus cp2 = new CobraDateTimeRecordstatus(endDate);
            // The forwarded call replaces this empty list through its out argument. The result
            // code is discarded, so callers cannot tell a failure from an empty series.
            List<RecIndicator> aux = new List<RecIndicator>();
            this.GetDividendTimeSeries(assetID, out aux, cp1, cp2);
            return aux;
        }

        /// <summary>
        /// Does the same date conversion as above, but returns the OperationResult of the forwarded
        /// call to the caller.
        /// </summary>
        internal OperationResult GetDividendTimeSeries(int assetID, out List<RecIndicator> dividendTimeSeries, DateTime startDate, DateTime endDate)
        {
            CobraDateTimeRecordstatus cp1 = new CobraDateTimeRecordstatus(startDate);
            CobraDateTimeRecordstatus cp2 = new CobraDateTimeRecordstatus(endDate);
            return this.GetDividendTimeSeries(assetID, out dividendTimeSeries, cp1, cp2);
        }

        /// <summary>
        /// Gets unadjusted dividend list 
        /// </summary>
        /// <param name="startDate">Start date (inclusive)</param>
        /// <param name="endDate">End date (inclusive)</param>
        /// <returns></returns>
        internal List<DividendInfo> GetDividendInfo(DateTime startDate, DateTime endDate)
        {

            // Returns dividends of every asset whose ex-date falls in the inclusive range. The
            // lock handling, connection choice and swallowed errors follow
            // GetDividendInfoWithLimit.
            List<DividendInfo> divInfo = new List<DividendInfo>();

            if (!getASharedLock())
            {
                AppendToDBLog("GetDividendInfo: Unable to obtain read lock on database " + DbName);

                return divInfo;
            }


            if (dbPriceCon == null)
            {
                try
                {
                    // Only two parameters are bound, because the all-assets query filters by
                    // ex-date alone and takes no asset ID.
                    NisDBCommand dbcGetDividendInfo = new NisDBCommand(this.getDividendInfoByDateAllAssets, dbCoreCon);
                    dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));
                    dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));


                    dbcGetDividendInfo.Parameters[0].Value = startDate.Date.ToOADate();
                    dbcGetDividendInfo.Parameters[1].Value = endDate.Date.ToOADate();

                    NGTable dbtGetDividendInfo = new NGTable(dbcGetDividendInfo);

                    while (!dbtGetDividendInfo.EOF)
                    {
                        // The asset ID comes from column 5 (d1.assetid) because this query spans
                        // all assets, while columns 0 to 4 are read as in the single-asset
                        // queries. Unlike GetUnadjustedDividendList, no cap at 100 is applied to
                        // the franked percentage.
                        DividendInfo div = new DividendInfo(dbtGetDividendInfo.FieldAsInteger(5), dbtGetDividendInfo.FieldAsDateTime(0), dbtGetDividendInfo.FieldNAsDateTime(1), dbtGetDividendInfo.FieldAsDouble(2),
                                                           dbtGetDividendInfo.FieldAsDouble(3), dbtGetDividendInfo.FieldNAsInteger(4));
                        divInfo.Add(div);
                        dbtGetDividendInfo.Next();
                    }

                    dbtGetDividendInfo.Close();
                }
                catch
                {
                }

            }

            if (divInfo == null || divInfo.Count <= 0)
            {
                if (dbPriceCon != null)
                {
                    try
                    {
                        NisDBCommand dbcGetDividendInfo = new NisDBCommand(this.getDividendInfoByDateAllAssets, dbPriceCon);
                        dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));
                        dbcGetDividendInfo.Parameters.Add(new NisDBParameter(DbType.Int64));


                        dbcGetDividendInfo.Parameters[0].Value = startDate.Date.ToOADate();
                        dbcGetDividendInfo.Parameters[1].Value = endDate.Date.ToOADate();

                        NGTable dbtGetDividendInfo = new NGTable(dbcGetDividendInfo);

                        while (!dbtGetDividendInfo.EOF)
                        {
                            DividendInfo div = new DividendInfo(dbtGetDividendInfo.FieldAsInteger(5), dbtGetDividendInfo.FieldAsDateTime(0), dbtGetDividendInfo.FieldNAsDateTime(1), dbtGetDividendInfo.FieldAsDouble(2),
                                                               dbtGetDividendInfo.FieldAsDouble(3), dbtGetDividendInfo.FieldNAsInteger(4));
                            divInfo.Add(div);
                            dbtGetDividendInfo.Next();
                        }

                        dbtGetDividendInfo.Close();
                    }
                    catch
                    {
                    }
                }

            }

            releaseLock();
            return divInfo;


        }

        /// <summary>
        /// Exposes the core connection, which has the user's core.ngdb attached as maincore; it is
        /// null after Close.
        /// </summary>
        internal NisDBConnection GetCoreCon
        {
            get
            {
                return this.dbCoreCon;
            }
        }


        #region DB Logging method
        /// <summary>
        /// Does nothing when the log directory is absent, so logging never creates folders or
        /// throws for a missing path.
        /// </summary>
        private void AppendToDBLog(string line) //called by many methods
        {
            if (!Directory.Exists(logpath))
            {
                return;
            }

            // Uses one file per UTC day, named with the yyyyMMdd stamp, so entries roll over to a
            // new file at UTC midnight.
            string filename = Path.Combine(logpath, "NduDB.dotnet." + DateTime.UtcNow.ToString("yyyyMMdd") + ".txt");
            // Each entry is prefixed with the UTC time and, in parentheses, the local time.
            string stuff = DateTime.UtcNow.ToString("yyyyMMdd hh:mm:ss") + " (" + DateTime.Now.ToString("yyyyMMdd hh:mm:ss") + ") ";
            Alvolix.Utils.NgUtils.LogToFileWithLocking(filename, stuff + line);
        }
        #endregion DB Logging method

        /// <summary>
        /// Opens Price data in EllaRel Format (Cobra or old Sqlite)
        /// </summary>
        /// <param name="ngdbPath"></param>
        /// <param name="db"></param>
        public DBBase(string ngdbPath, Database db)
        {
            // Both constructors do all their work through the same InitDB call; this one passes
            // false for dbReadOnly.
            this.InitDB(ngdbPath, db, false);
        }

        /// <summary>
        /// Opens Price data in EllaRel Format (Cobra or old Sqlite)
        /// </summary>
        /// <param name="ngdbPath"></param>
        /// <param name="db"></param>
        /// <param name="dbReadOnly"></param>
        public DBBase(string ngdbPath, Database db, bool dbReadOnly)
        {
            // Passes dbReadOnly through to InitDB.
            this.InitDB(ngdbPath, db, dbReadOnly);
        }

        /// <summary>
        /// The order of steps matters: NgdbPath is set before cobraDatabaseExists reads it, the
        /// price source is chosen before the core database opens, and core.ngdb is attached last.
        /// Every failure is logged and then thrown as NisDBException, and some failures also clear
        /// databaseIsValid.
        /// </summary>
        private void InitDB(string ngdbPath, Database db, bool dbReadOnly)
        {
            // Set up file/directory locations for database and updatelock
            this.logpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"NDU\alvolix");

            Assembly execAssembly = Assembly.GetExecutingAssembly();
            fileVersion = FileVersionInfo.GetVersionInfo(execAssembly.Location).FileVersion;
            // Logged before anything else, so even a failed open leaves a trace, provided the log
            // directory exists.
            this.AppendToDBLog("Init of database " + db.ToString());

            this.DB = db;
            // DbName is the enum's text, and every derived file name is built from it, such as
            // price_<DbName>.ngdb and core_<DbName>.ngdb.
            DbName = db.ToString();

            NgdbPath = ngdbPath;

            string dbFilePath;
            string connectStr;

            // Cobra takes priority: the legacy SQLite price file is considered only when one of
            // the seven Cobra files is missing.
            if (this.cobraDatabaseExists(db))
            {

                // The info file is read under the shared lock, which releaseLock below gives back
                // on both the success and the failure path.
                if (this.getASharedLock())
                {
                    dbLoaded = TypeOfPriceDatabase.Cobra;
                    // load dbinfo file here
                    string filename = ngdbPath + db.ToString() + ".databaseinfo.cobra";
                    if (File.Exists(filename))
                    {
                        try
                        {
                            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                // The file holds an XML-serialized CobraDatabaseInfo. A read or
                                // parse failure is logged with full exception details and rethrown
                                // as a NisDBException that wraps the original.
                                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(CobraDatabaseInfo));
                                dbInfo = (CobraDatabaseInfo)serializer.Deserialize(fs);
                            }

                        }
                        catch (Exception ex)
                        {
                            this.databaseIsValid = false;
                            string errStr = "InitDB: Error loading " + db.ToString() + " databaseinfo from " + filename + "Type: " + ex.GetType().FullName +
                                " Message: " + ex.Message + " Source " + ex.Source + " StackTrace: " + ex.StackTrace;

                            this.AppendToDBLog(errStr);
                            // Released before the throw so that a failed open does not leave the
                            // lock counter raised.
                            this.releaseLock();


                            throw new NisDBException(errStr, ex);
                        }

                    }
                    // The lock is released as soon as the info is loaded, so the open itself does
                    // not keep a lock held.
                    this.releaseLock();

                }
                else
                {
                    this.databaseIsValid = false;

                    string errStr = "InitDB: Unable to obtain shared lock on " + db.ToString();

                    this.AppendToDBLog(errStr);

                    this.releaseLock();

                    throw new NisDBException(errStr);
                }

                // A schema mismatch aborts the open. At this point dbLoaded is already Cobra, but
                // databaseIsValid is cleared.
                if (dbInfo.SchemaVersion != Constants.SchemaVersion)
                {
                    this.databaseIsValid = false;

                    string errStr = "InitDB: Expected database schema version " + Constants.SchemaVersion.ToString() + " but found database schema version " +
                        dbInfo.SchemaVersion.ToString() + " ... skppping opening of database " + db.ToString() + "... Perhaps an update needs to be run in NDU and/or this app needs to be restarted";

                    this.AppendToDBLog(errStr);


                    throw new NisDBException(errStr);
                }

                // If it is a cobra database we are done , the database is open and ready to go
            }
            else // there were no Cobra Files . Check for old Sqlite files .This is for just-in-time migration from old sqlite version ngd to cobra database.
            {
                // Does old Sqlite Price Data file exist
                dbFilePath = Path.Combine(ngdbPath, "price_" + DbName + ".ngdb");

                if (File.Exists(dbFilePath))
                {
                    // Opens the legacy SQLite price file. Opening dbPriceCon here is what makes
                    // the dividend readers and DBLastupdatedUnixtimestamp use this connection
                    // instead of the core one.
                    connectStr = "Data Source=" + dbFilePath + ";version=3";
                    dbPriceCon = new NisDBConnection(connectStr);

                    dbPriceCon.Open();


                    dbLoaded = TypeOfPriceDatabase.Sqlite;
                }
                else // There were no Cobra files and no sqlite files
                {
                    this.databaseIsValid = false;

                    string errStr = "InitDB: " + db.ToString() + " No valid Price Database could not be found! ";

                    this.AppendToDBLog(errStr);

                    throw new NisDBException(errStr);

                }
            }

            // Referencing Alvolix Core Database which is always supplied as an SQLite database


            // open core database

            dbFilePath = Path.Combine(ngdbPath, "core_" + DbName + ".ngdb");
            // The per-database core file is required for both Cobra and SQLite price data; without
            // it the open fails.
            if (!File.Exists(dbFilePath))
            {
                string errStr = "InitDB: " + db.ToString() + " Core Database could not be found!";

                this.AppendToDBLog(errStr);

                throw new NisDBException(errStr);

            }

            connectStr = "Data Source=" + dbFilePath + ";version=3";
            dbCoreCon = new NisDBConnection(connectStr);

            dbCoreCon.Open();

            // open user_msformat.ngdb
            dbFilePath = Path.Combine(ngdbPath, "user_msformat.ngdb");
            // user_msformat.ngdb is optional; when it is absent, dbUserMs is simply not opened.
            if (File.Exists(dbFilePath))
            {
                connectStr = "Data Source=" + dbFilePath + ";version=3";
                dbUserMs = new NisDBConnection(connectStr);
                dbUserMs.Open();
            }


            // Referencing users own core.ngdb make available as maincore

            // open core database

            dbFilePath = Path.Combine(ngdbPath, "core.ngdb");
            // The user's own core.ngdb is mandatory because it is attached below and later
            // detached by Close.
            if (!File.Exists(dbFilePath))
            {
                string errStr = "InitDB: " + db.ToString() + "(MAIN) Core Database could not be found!";

                this.AppendToDBLog(errStr);

                throw new NisDBException(errStr);

            }
            NisDBCommand cmd1;
            // SQLite ATTACH makes the tables of core.ngdb reachable on dbCoreCon under the schema
            // name maincore. The path is quoted so that spaces in it are accepted.
            cmd1 = new NisDBCommand(string.Format("ATTACH \"{0}\" AS maincore", dbFilePath), dbCoreCon);
            cmd1.ExecuteNonQuery();

            // end Referencing users own core.ngdb

            string sql = "";
            // Joins each asset with its issuer and exchange. The inner joins drop assets that lack
            // either, and statuscodeid>0 keeps only assets with a positive status.
            sql = " SELECT A1.assetid, A1.code, I1.issuername, A1.description, I1.gics, A1.firstquoted, I1.icb, A1.assettypeid, A1.statuscodeid, E1.institutionname ";
            sql += " FROM asset A1 ";
            sql += " JOIN issuer I1 ON A1.issuerid=I1.issuerid ";
            sql += " JOIN exchange E1 ON E1.exchid=A1.exchid ";
            sql += " WHERE A1.statuscodeid>0";

            dbcGetAssetList = new NisDBCommand(sql, dbCoreCon);

            // Alvolix Price Database (NPD/NDF) Data Format Slqlite implementation

            // A command to get the price count on an asset. the price count depends on when we use the 'only use quality data' option:
            // If we use the qualityData option we just return the number of rows that has an equity timeframe and a proper turnover otherwise we return
            // an absolute count of all rows
            priceCountSQL = "SELECT COUNT(date) FROM {0} WHERE assetid=? AND ( {1} ); ";

            // {0} sits where a table name goes and {1} holds a WHERE condition, both filled in
            // later by string formatting. The two date ? parameters make the range inclusive at
            // both ends.
            priceCountInDateRangeSQL = "SELECT COUNT(date) FROM {0} WHERE assetid=? AND ( {1} ) AND date >= ? AND date <= ? ";


            // Shared column list for all the price queries, so every reader sees the same eight
            // columns in the same order.
            string partOne = "SELECT date,open,high,low,close,volume,turnover,recordstatus FROM {0} WHERE ";

            getPriceDataSQL = partOne + "assetid=? AND ( {1} ) ORDER BY date ";

            // SQLite LIMIT a,b skips a rows and then returns at most b, so LIMIT 100,50 gives rows
            // 101 to 150 in date order.
            getPriceDataWithLimitSQL = partOne + "assetid=? AND ( {1} ) ORDER BY date LIMIT ?,? ";

            // Combines an upper date bound with paging, taking rows up to a given date in
            // ascending order.
            getPriceDataLimitToDateSQL = partOne + "assetid=? AND ( {1} ) AND date<=?  ORDER BY date LIMIT ?,? ";

            getPriceDataInDateRangeSQL = partOne + "assetid=? AND ( {1} ) AND date>=? AND date<=? ORDER BY date";

            // dividend queries convert NULLs in the frankedpct column to 0.0
            getDividendInfo = "SELECT exdate,paiddate,divamt,COALESCE(frankedpct,0),d2.specialdistribution+1 FROM dividend d1,dividendtype d2 WHERE d1.assetid=? AND d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid ORDER BY d1.exdate,d2.specialdistribution DESC";

            // Groups dividends by ex-date and computes a divamt-weighted franked percentage. For
            // example, payouts of 0.10 at 100% and 0.30 at 0% on one date give SUM 0.40 and
            // 100*0.10/0.40 = 25.00.
            getAggregatedDividendInfo = "SELECT exdate,SUM(divamt),ROUND(100*SUM(divamt*COALESCE(frankedpct,0)/100)/SUM(divamt),2) FROM dividend d1,dividendtype d2 WHERE d1.assetid=? AND d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid GROUP BY d1.exdate ORDER BY d1.exdate";

            // Ordering exdate DESC with LIMIT returns the most recent dividends first. Within one
            // ex-date, rows with a higher specialdistribution come first, as in the other dividend
            // queries.
            getDividendInfoWithLimit = "SELECT exdate,paiddate,divamt,COALESCE(frankedpct,0),d2.specialdistribution+1 FROM dividend d1,dividendtype d2  WHERE d1.assetid=? AND d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid ORDER BY d1.exdate DESC,d2.specialdistribution DESC LIMIT ?";

            getDividendInfoByDate = "SELECT exdate,paiddate,divamt,COALESCE(frankedpct,0),d2.specialdistribution+1 FROM dividend d1,dividendtype d2  WHERE d1.assetid=? AND d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid  AND d1.exdate>=? AND d1.exdate<=?  ORDER BY d1.exdate,d2.specialdistribution DESC";

            // Same filter as getDividendInfoByDate but without the asset condition, adding
            // d1.assetid as column 5 for the all-assets reader.
            getDividendInfoByDateAllAssets = "SELECT exdate,paiddate,divamt,COALESCE(frankedpct,0),d2.specialdistribution+1, d1.assetid FROM dividend d1,dividendtype d2 WHERE d1.recordstatus>=1 AND d1.divtypeid=d2.divtypeid  AND d1.exdate>=? AND d1.exdate<=?  ORDER BY d1.exdate,d2.specialdistribution DESC";

            // Lists assetid and issue pairs from the table named through {0}, keeping rows with
            // recordstatus 1 and a non-NULL issue.
            getAssetIssueListSQL = "SELECT assetid, issue FROM {0} WHERE recordstatus=1 AND issue NOT NULL";

        }

        /// <summary>
        /// Returns true only when all seven Cobra files for this database exist in NgdbPath: the
        /// price index, data and bloxindex files, the three matching dilutions files, and
        /// databaseinfo. It returns false at the first missing file.
        /// </summary>
        private bool cobraDatabaseExists(Database db)
        {
            string filename;
            string dbname = db.ToString();

            filename = Path.Combine(this.NgdbPath, dbname + ".price.index.cobra");

            if (!File.Exists(filename))
            {
                return false;
            }

            filename = Path.Combine(this.NgdbPath, dbname + ".price.data.cobra");
            if (!File.Exists(filename))
            {
                return false;
            }

            filename = Path.Combine(this.NgdbPath, dbname + ".price.bloxindex.cobra");
            if (!File.Exists(filename))
            {
                return false;
            }



            filename = Path.Combine(this.NgdbPath, dbname + ".dilutions.index.cobra");

            if (!File.Exists(filename))
            {
                return false;
            }

            filename = Path.Combine(this.NgdbPath, dbname + ".dilutions.data.cobra");
            if (!File.Exists(filename))
            {
                return false;
            }

            filename = Path.Combine(this.NgdbPath, dbname + ".dilutions.bloxindex.cobra");
            if (!File.Exists(filename))
            {
                return false;
            }

            filename = Path.Combine(this.NgdbPath, dbname + ".databaseinfo.cobra");

            if (!File.Exists(filename))
            {
                return false;
            }


            return true;

        }

        /// <summary>
        /// Closes the SQLite price connection if one was opened, then detaches maincore before
        /// closing the core connection. Both fields end up null, so a second call does nothing.
        /// </summary>
        internal void Close()
        {

            if (dbPriceCon != null)
            {
                dbPriceCon.Close();
            }

            dbPriceCon = null;

            if (dbCoreCon != null)
            {
                // DETACH runs while the connection is still open, reversing the ATTACH done in
                // InitDB.
                var cmd = new NisDBCommand("DETACH maincore", dbCoreCon);

                cmd.ExecuteNonQuery();
                dbCoreCon.Close();
            }
            dbCoreCon = null;
        }

        #region Sub info method
        /// <summary>
        /// Returns the subscription status for this instance's own database.
        /// </summary>
        private SubsInfo GetSubStatus()
        {
            return this.GetSubStatus(DbName);
        }

        /// <summary>
        /// Works out the subscription window for forDBName from an encrypted registry value.
        /// Returns a default SubsInfo when the key or its data is unavailable.
        /// </summary>
        private SubsInfo GetSubStatus(string forDBName)
        {
            // used to turnover users not in the User's subscription database

            Alvolix.Subscriptions.SubscriptionClass mySC = null;
            SubsInfo subsInfo = null;

            // CreateSubKey opens the key, or creates it when it is missing.
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(NduApiGlobals.NduRegistryHive);
            if (key == null)
            {
                return new SubsInfo();
            }

            string subs = "";
            Crypto crypto4 = new Crypto(Alvolix.Subscriptions.SubVac.FamilyVac);

            subs = (string)key.GetValue("Barray", ""); // get encrypted string
            // The cache is keyed on the raw encrypted text: while the registry value is unchanged,
            // the previous result is returned without decrypting or deserializing again.
            if (subs == lastSubsRaw)
            {
                if (lastSubsInfo == null)
                {
                    return new SubsInfo();
                }
                else
                {
                    return lastSubsInfo;
                }
            }
            // Recorded before parsing, so a value that fails to deserialize is cached too. Later
            // calls then get a default SubsInfo until the registry value changes.
            lastSubsRaw = subs;
            subs = crypto4.Decrypt(subs);
            try
            {
                SubscriptionClassSerializer mySCS = new SubscriptionClassSerializer();

                StringReader sr = new StringReader(subs);
                mySC = (Alvolix.Subscriptions.SubscriptionClass)mySCS.Deserialize(sr);
                sr.Close();
            }
            catch (Exception ex)
            {
                // A parse failure is written to the console and leaves mySC null, so the method
                // falls through to a default SubsInfo.
                Console.WriteLine(ex.ToString());
            }

            if (key != null)
                key.Close();

            subsInfo = new SubsInfo();

            if (mySC != null)
            {

                // find package containing this database with highest Expiry
                foreach (PackageClass p in mySC.Packages)
                {
                    // Only packages that list this database and hold at least one licence count
                    // toward the result.
                    if (p.DBList.ContainsName(forDBName) && p.Licences > 0)
                    {
                        // calc overall earliest starting subsciption date

                        if (subsInfo.StartSubs > p.SubStart)
                        {
                            // Across all matching packages, the earliest start is kept.
                            subsInfo.StartSubs = p.SubStart;
                        }

                        // calc overall latest expiry

                        if (subsInfo.EndSubs < p.Expiry)
                        {
                            // Keeps the latest expiry among matching packages, starting from the
                            // default EndSubs of SubsInfo.
                            subsInfo.EndSubs = p.Expiry;
                        }

                        // if any subscription not a trial then returned trial false
                        if (subsInfo.Trial)
                        {
                            // Trial is only overwritten while it is still true. Once a matching
                            // non-trial package sets it to false, it stays false whatever later
                            // packages say.
                            subsInfo.Trial = p.Trial;
                        }


                    }

                }


            }
            // Stored for the cache check above, together with lastSubsRaw.
            lastSubsInfo = subsInfo;
            return subsInfo;
        }
        #endregion Sub info method


        // cleanup database commands
        private void disposeDatabaseCommands(ArrayList dbcCommands)
        {
            // Each element must be a NisDBCommand; any other element makes the cast throw before
            // the remaining commands are disposed.
            NisDBCommand cmd1;
            for (int i = 0; i < dbcCommands.Count; i++)
            {
                cmd1 = (NisDBCommand)dbcCommands[i];
                cmd1.Dispose();
            }
        }

        /// <summary>
        /// Returns the largest last-update timestamp found in the lastupdate table and in the Cobra
        /// info, or -1 when neither yields one.
        /// </summary>
        internal long DBLastupdatedUnixtimestamp()
        {
            long lastPrice = -1;

            // Legacy SQLite price data keeps its lastupdate table in the price file; otherwise the
            // table is read from the core database.
            if (this.dbLoaded == TypeOfPriceDatabase.Sqlite)
            {
                NGTable dbt = new NGTable(new NisDBCommand("SELECT timestamp FROM lastupdate;", dbPriceCon));
                while (!dbt.EOF)
                {
                    // NULL timestamps are skipped rather than treated as 0.
                    long? aLastUpdate = dbt.FieldNAsInt64(0);
                    if (aLastUpdate.HasValue)
                    {
                        if (aLastUpdate.Value > lastPrice)
                        {
                            lastPrice = aLastUpdate.Value;
                        }
                    }

                    dbt.Next();
                }

                dbt.Close();
            }
            else if (this.dbCoreCon != null)
            {
                NGTable dbt = new NGTable(new NisDBCommand("SELECT timestamp FROM lastupdate;", dbCoreCon));
                while (!dbt.EOF)
                {
                    long? aLastUpdate = dbt.FieldNAsInt64(0);
                    if (aLastUpdate.HasValue)
                    {
                        if (aLastUpdate.Value > lastPrice)
                        {
                            lastPrice = aLastUpdate.Value;
                        }
                    }

                    dbt.Next();
                }

                dbt.Close();
            }

            // dbInfo is only loaded on the Cobra path of InitDB. Its per-table timestamps compete
            // with the table values above, so the result is the overall maximum.
            if (dbInfo != null)
            {
                foreach (LastUpdateClass luc in dbInfo.TablesLastUpdated)
                {
                    if (luc.Timestamp > lastPrice)
                    {
                        lastPrice = luc.Timestamp;
                    }
                }
            }
            return lastPrice;
        }

        #region cobra file locking
        /// <summary>
        /// Gives back one shared lock by decrementing the counter in the first byte of
        /// &lt;name&gt;.lock; for example, a stored 3 becomes 2.
        /// </summary>
        internal void releaseLock()
        {
            // Cleared first, so the flag is reset even if the lock file cannot be opened below.
            this.alreadyHasALock = false; // subsequent locks are reummented by this variable - for data integrity

            FileStream fs = null;
            try
            {
                // Strips any price_ or core_ prefix, so the price and core variants share a single
                // lock file.
                string name = this.DB.ToString().Replace("price_", "").Replace("core_", "");

                // NgdbPath is joined by plain concatenation, so it must end with a directory
                // separator. OpenOrCreate makes an empty file when none exists.
                fs = File.Open(this.NgdbPath + name + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

                // ReadByte returns -1 on an empty file, and Math.Max maps that to 0. The counter
                // never goes below 0, so an extra release writes 0 and creates a one-byte file.
                int val = Math.Max(fs.ReadByte(), 0);

                if (val > 0)
                {
                    val--;
                }

                // Rewinds after the read so the new count overwrites the first byte instead of
                // being written after it.
                fs.Position = 0;
                fs.WriteByte((byte)val);
                fs.Flush();
            }
            catch
            {
                // Failures are ignored, and the finally block still closes the stream.
                ;


            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

        }

        /// <summary>
        /// Sleeps in 5 ms steps until at least the requested time has passed, rounding up to a
        /// multiple of 5: 12 gives three sleeps, or 15 ms. Zero or negative values return at once.
        /// </summary>
        private void waitMilliseconds(int milliseconds)
        {
            int count = 0;
            int delay = 5;
            while (count < milliseconds)
            {
                System.Threading.Thread.Sleep(delay);
                count += delay;
            }


        }
        #endregion CobraFileLocking

        /// <summary>
        /// Reads the revision ID kept in byte 3 of the lock file. It sets the ID to 1 when the file
        /// is shorter than four bytes, and returns 0 if the file cannot be used.
        /// </summary>
        private int tryGetRevisionID()
        {
            int val = 0;
            FileStream fs = null;

            string name = this.DB.ToString().Replace("price_", "").Replace("core_", "");


            try
            {



                fs = File.Open(this.NgdbPath + name + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);


                // A file of 0 to 2 bytes is written from position 0 with 0,0,0,1, overwriting any
                // existing counter bytes, and 1 is returned.
                if (fs.Length < 3)
                {
                    fs.WriteByte(0);
                    fs.WriteByte(0);
                    fs.WriteByte(0);
                    fs.WriteByte(1);
                    fs.Flush();
                    val = 1;
                }
                else if (fs.Length < 4)
                {
                    // With exactly three bytes, the existing bytes are read and rewritten
                    // unchanged, then 1 is appended as the revision ID.
                    int val1 = fs.ReadByte();
                    int val2 = fs.ReadByte();
                    int val3 = fs.ReadByte();

                    fs.Position = 0;
                    fs.WriteByte((byte)val1);
                    fs.WriteByte((byte)val2);
                    fs.WriteByte((byte)val3);
                    fs.WriteByte(1);
                    fs.Flush();

                    val = 1;



                }
                else
                {
                    // The usual case reads the fourth byte directly, giving a value from 0 to 255.
                    fs.Position = 3;
                    val = fs.ReadByte();

                }

            }
            catch
            {
                ;

            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return val;

        }

        /// <summary>
        /// Stores revisionID in byte 3 of the lock file, keeping the first three bytes only when
        /// the file already has at least three. The int is cast to byte, which in the default
        /// unchecked context keeps the low 8 bits, so 257 is stored as 1.
        /// </summary>
        private void tryWriteRevisionID(int revisionID)
        {
            FileStream fs = null;

            string name = this.DB.ToString().Replace("price_", "").Replace("core_", "");


            try
            {



                fs = File.Open(this.NgdbPath + name + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);



                // A short file is rewritten from the start as 0,0,0,revisionID,0,0. This gives six
                // bytes and zeroes any counter bytes it held.
                if (fs.Length < 3)
                {
                    fs.WriteByte(0);
                    fs.WriteByte(0);
                    fs.WriteByte(0);
                    fs.WriteByte((byte)revisionID);
                    fs.WriteByte(0);
                    fs.WriteByte(0);
                    fs.Flush();

                }
                else if (fs.Length < 4)
                {
                    // With exactly three bytes, those are preserved, and revisionID plus two zero
                    // bytes are appended.
                    int val1 = fs.ReadByte();
                    int val2 = fs.ReadByte();
                    int val3 = fs.ReadByte();

                    fs.Position = 0;
                    fs.WriteByte((byte)val1);
                    fs.WriteByte((byte)val2);
                    fs.WriteByte((byte)val3);
                    fs.WriteByte((byte)revisionID);
                    fs.WriteByte(0);
                    fs.WriteByte(0);
                    fs.Flush();




                }
                else
                {
                    // Longer files have only byte 3 replaced; every other byte, including the lock
                    // counter in byte 0, is left as it was.
                    fs.Position = 3;
                    fs.WriteByte((byte)revisionID);
                    fs.Flush();

                }
                return;

            }
            catch
            {
                // Errors are ignored, so a failed write leaves the stored revision unchanged
                // without telling the caller.
                ;

            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

        }




    }



}
