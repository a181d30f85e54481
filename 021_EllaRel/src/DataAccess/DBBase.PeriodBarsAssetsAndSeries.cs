/*
 * Builds monthly and weekly bars from a daily RecOHLC series, reads asset, asset-type and exchange
 * details from the core database, and fills per-date indicator series. The bar builders fold bars
 * in input order, and their rules depend on the instance settings DB, MonthlyChart and
 * WeeklyChart. The database lookups follow one pattern: take a shared lock with getASharedLock,
 * run a query on dbCoreCon through NGTable, close the table and call releaseLock before returning.
 * The indicator methods change the caller's List<RecIndicator> in place. They walk it alongside
 * bars from GetData and write only to entries whose date equals a bar date.
 */
using Nis.Data;
using Nis.Tools;
using System;
using System.Collections.Generic;
using System.Data;

namespace EllaRel.DataAccess
{
	public partial class DBBase
	{
		/// <summary>
		/// Folds bars into one bar per calendar month. Open comes from the month's first bar and
		/// High/Low are the extremes. Close, Date and Aux2 come from the last bar, while Volume and
		/// Aux3 are summed. Aux1 is the last value for contfuture and summed for other databases.
		/// The final month may be dropped, depending on MonthlyChart, and limit keeps only the
		/// newest bars.
		/// </summary>
		private List<RecOHLC> processTableMonthly(List<RecOHLC> interimDaily, int limit)
		{
			List<RecOHLC> ohlcMonthly = new List<RecOHLC>();

			RecOHLC monthly = null;
			int month = 0;
			int year = 0;
			DateTime lastDate = DateTime.MinValue;

			foreach (RecOHLC ohlc in interimDaily)
			{
				if (monthly == null)
				{
					// Volume, Aux1, Aux2 and Aux3 start at 0. The accumulation below then adds
					// the first bar once.
					monthly = new RecOHLC(ohlc.Date, ohlc.Open, ohlc.High, ohlc.Low, ohlc.Close, 0, 0, 0, 0, ohlc.Status);
					// Seeding month and year from the first bar stops the change test below from
					// closing an empty bar on the first pass.
					month = ohlc.Date.Month;
					year = ohlc.Date.Year;
				}

				// A change of month or year closes the current bar. For example, bars in month 1
				// followed by a bar in month 2 add the month-1 bar, and a new bar starts from the
				// month-2 bar's open.
				if (ohlc.Date.Month != month || ohlc.Date.Year != year)
				{
					month = ohlc.Date.Month;
					year = ohlc.Date.Year;
					ohlcMonthly.Add(monthly);

					monthly = new RecOHLC(ohlc.Date, ohlc.Open, ohlc.High, ohlc.Low, ohlc.Close, 0, 0, 0, 0, ohlc.Status);

				}

				if (ohlc.High > monthly.High)
					monthly.High = ohlc.High;

				if (ohlc.Low < monthly.Low)
					monthly.Low = ohlc.Low;

				monthly.Close = ohlc.Close;
				// Date ends as the last bar's date in the month, and IsEndOfMonth tests that date
				// for the final month.
				monthly.Date = ohlc.Date;
				monthly.Volume += ohlc.Volume;

				if (this.DB == Database.contfuture)
				{
					monthly.Aux1 = ohlc.Aux1;
				}
				else
				{
					monthly.Aux1 += ohlc.Aux1;
				}
				monthly.Aux2 = ohlc.Aux2;
				monthly.Aux3 += ohlc.Aux3;

				lastDate = ohlc.Date;
			}
			// The last month may be incomplete. Padded always keeps it; otherwise it is kept when
			// its data reaches the month's last weekday. EstimatedHolidays also keeps it when the
			// current date has moved past its month.
			if (monthly != null)
			{
				if (this.MonthlyChart == MonthlyChartType.Padded)
				{
					ohlcMonthly.Add(monthly);
				}
				else if (this.IsEndOfMonth(monthly.Date))
				{
					ohlcMonthly.Add(monthly);

				}
				else if (this.MonthlyChart == MonthlyChartType.EstimatedHolidays)
				{
					// The year test covers a new year. Data ending in month 12 checked in month 1
					// fails the month test but passes the year test, so the bar is added.
					if (lastDate.Month < DateTime.Now.Month || lastDate.Year < DateTime.Now.Year)
					{
						ohlcMonthly.Add(monthly);
					}
				}
			}

			// A limit of -1 means no trimming. Otherwise the oldest bars are removed: 30 bars with
			// a limit of 12 drop the first 18, and a limit of 0 empties the list.
			if ((limit > -1) && (ohlcMonthly.Count > limit))
			{
				int offset = ohlcMonthly.Count - limit;
				ohlcMonthly.RemoveRange(0, offset);
			}

			return ohlcMonthly;
		}

		/// <summary>
		/// Returns true when the data date falls on or after the month's last weekday. Only
		/// Saturdays and Sundays are skipped, so holidays are not considered.
		/// </summary>
		private bool IsEndOfMonth(DateTime lastDayOfData)
		{
			DateTime dtmEndOfMonth = new DateTime(lastDayOfData.Year, lastDayOfData.Month, 1, 1, 0, 0);
			// Taking 01:00 on the 1st, adding a month and subtracting two hours gives 23:00 on
			// this month's last day, whatever the month's length.
			dtmEndOfMonth = dtmEndOfMonth.AddMonths(1).AddHours(-2);

			// Steps back from a Saturday or Sunday. For example, a month ending on a Sunday steps
			// back to Friday, so data ending that Friday counts as complete.
			while (dtmEndOfMonth.DayOfWeek == DayOfWeek.Saturday || dtmEndOfMonth.DayOfWeek == DayOfWeek.Sunday)
				dtmEndOfMonth = dtmEndOfMonth.AddDays(-1);

			if (lastDayOfData.Date < dtmEndOfMonth.Date)
				return false;

			return true;
		}

		private List<RecOHLC> processTableWeekly(List<RecOHLC> interimDaily)
		{
			// Calls the limited version with -1, which turns off trimming.
			return processTableWeekly(interimDaily, -1);
		}
		/// <summary>
		/// Groups bars into weeks in input order, using the same field rules as the monthly
		/// version. A new week starts when the day-of-week number (Sunday 0 to Saturday 6) does not
		/// rise past the previous bar's, or when more than 6 days have passed since it.
		/// </summary>
		private List<RecOHLC> processTableWeekly(List<RecOHLC> interimDaily, int limit)
		{
			List<RecOHLC> ohlcWeekly = new List<RecOHLC>();

			RecOHLC weekly = null;
			int lastDayOfWeek = -1;

			double lastDate = 0;
			foreach (RecOHLC ohlc in interimDaily)
			{
				if (weekly == null)
				{
					// The bar is copied whole, then Volume, Aux3 and, except for contfuture, Aux1
					// are zeroed, so the accumulation below adds the first bar exactly once.
					weekly = new RecOHLC(ohlc.Date, ohlc.Open, ohlc.High, ohlc.Low, ohlc.Close, ohlc.Volume, ohlc.Aux1, ohlc.Aux2, ohlc.Aux3, ohlc.Status);
					weekly.Volume = 0;
					if (DB != Database.contfuture)
						weekly.Aux1 = 0;
					weekly.Aux3 = 0;
					// -1 is below every day-of-week number, and lastDate equals the bar's own day,
					// so the first bar never starts a second week.
					lastDayOfWeek = -1;
					lastDate = ohlc.Date.Date.ToOADate();
				}

				// For example, a Thursday (4) followed by a Monday (1) starts a new week. So does
				// a Monday followed by a Tuesday eight days later, through the gap test. Only
				// lastDate is cut to midnight, so the current bar's time of day adds to the gap.
				if ((int)ohlc.Date.DayOfWeek <= lastDayOfWeek || ohlc.Date.ToOADate() - lastDate > 6)
				{
					ohlcWeekly.Add(weekly);

					weekly = new RecOHLC(ohlc.Date, ohlc.Open, ohlc.High, ohlc.Low, ohlc.Close, ohlc.Volume, ohlc.Aux1, ohlc.Aux2, ohlc.Aux3, ohlc.Status);
					weekly.Volume = 0;
					if (DB != Database.contfuture)
						weekly.Aux1 = 0;
					weekly.Aux3 = 0;

				}

				if (ohlc.High > weekly.High)
					weekly.High = ohlc.High;

				if (ohlc.Low < weekly.Low)
					weekly.Low = ohlc.Low;

				weekly.Close = ohlc.Close;
				weekly.Date = ohlc.Date;
				weekly.Volume += ohlc.Volume;

				if (this.DB == Database.contfuture)
				{
					weekly.Aux1 = ohlc.Aux1;
				}
				else
				{
					weekly.Aux1 += ohlc.Aux1;
				}

				weekly.Aux2 = ohlc.Aux2;
				weekly.Aux3 += ohlc.Aux3;

				lastDayOfWeek = (int)ohlc.Date.DayOfWeek;
				lastDate = ohlc.Date.Date.ToOADate();
			}
			// The last week may be incomplete. Padded always keeps it, and a last bar on Friday or
			// Saturday keeps it. EstimatedHolidays judges by a "now" of UTC plus 10 hours.
			if (weekly != null)
			{
				if (this.WeeklyChart == WeeklyChartType.Padded)
				{
					ohlcWeekly.Add(weekly);
				}
				else if (lastDayOfWeek >= (int)DayOfWeek.Friday)
				{
					ohlcWeekly.Add(weekly);
				}
				else if (this.WeeklyChart == WeeklyChartType.EstimatedHolidays)
				{
					DateTime eDate = DateTime.UtcNow;

					DateTime now = eDate.AddHours(10);

					// A weekday earlier than the last bar's means the week has rolled over. For
					// example, a last bar on Wednesday (3) with now on Monday (1) adds the week,
					// as does a gap of more than 7 whole days.
					if (now.DayOfWeek < weekly.Date.DayOfWeek || (now - weekly.Date).Days > 7)
					{
						ohlcWeekly.Add(weekly);
					}
					else if (now.DayOfWeek == DayOfWeek.Sunday)
					{
						//its the next day
						ohlcWeekly.Add(weekly);
					}
					else if (now.DayOfWeek == DayOfWeek.Friday || now.DayOfWeek == DayOfWeek.Saturday)
					{
						// The week is added when the next edition is more than 24 hours away.
						if ((nextEdition - DateTime.Now).TotalHours > 24)
						{
							ohlcWeekly.Add(weekly);
						}
					}
				}
			}
			// Trims as in the monthly version: -1 keeps everything, and other limits keep the
			// newest bars.
			if ((limit > -1) && (ohlcWeekly.Count > limit))
			{

				int offset = ohlcWeekly.Count - limit;

				ohlcWeekly.RemoveRange(0, offset);
			}
			return ohlcWeekly;
		}

		/// <summary>
		/// Looks up one asset by code. The code is matched with LIKE, so pattern characters in
		/// symbol act as wildcards, and LIMIT 1 returns the first match. Returns null if the lock
		/// fails, the query throws or no row matches.
		/// </summary>
		internal AssetInfo GetAssetInfo(string symbol)
		{
			NisDBCommand cmd = null;
			if (!getASharedLock())
			{
				AppendToDBLog("GetAssetInfo: Unable to obtain read lock on database " + this.DbName);

				return null;
			}

			// Only assets with statuscodeid above 0 are returned, and only where pcode shares a
			// bit with Api.LastUpdate, whose value is written into the SQL text.
			cmd = new NisDBCommand("" +
				" SELECT A1.assetid, A1.code, I1.issuername, A1.description, I1.gics, A1.firstquoted, I1.icb, A1.assettypeid, A1.statuscodeid, E1.institutionname  " +
				" FROM asset A1 " +
				" JOIN issuer I1 ON A1.issuerid=I1.issuerid " +
				" JOIN exchange E1 ON E1.exchid=A1.exchid " +
				" WHERE A1.statuscodeid>0 " +
				" AND A1.code LIKE ? " +
				string.Format(" AND (A1.pcode &{0}> 0)", Api.LastUpdate) +
				" LIMIT 1", dbCoreCon);

			cmd.Parameters.Add(new NisDBParameter(DbType.String));

			AssetInfo rInfo = null;

			try
			{
				cmd.Parameters[0].Value = symbol;
				NGTable tbl = new NGTable(cmd);

				if (!tbl.EOF)
				{
					DateTime edate = DateTime.MinValue;

					// Column 5 is read here as an integer day count and converted with FromOADate;
					// a null stays DateTime.MinValue.
					int? i = tbl.FieldNAsInteger(5);
					if (i != null)
						edate = DateTime.FromOADate((int)i);


					int assetID = tbl.FieldAsInteger(0);
					string code = tbl.FieldNAsString(1);
					string issuername = tbl.FieldNAsString(2);
					string description = tbl.FieldNAsString(3);
					long? gicsID = tbl.FieldNAsInteger(4);
					string icb = tbl.FieldNAsString(6);
					int assettypeid = tbl.FieldAsInteger(7);
					int statusCode = tbl.FieldAsInteger(8);

					rInfo = new AssetInfo(assetID, code, issuername, description, gicsID, edate, this.DB, icb, assettypeid, statusCode);
					rInfo.ExchangeName = tbl.FieldNAsString(9);

				}
				tbl.Close();
			}
			catch (Exception e)
			{
				AppendToDBLog("GetAssetInfo for DB " + this.DB.ToString() + " Exception {" + e.Message + "}");
				releaseLock();
				return null;
			}

			cmd.Dispose();
			cmd = null;
			releaseLock();

			return rInfo;
		}

		/// <summary>
		/// Gets the whole series through GetData and reports its first and last element dates and
		/// its count. If GetData fails or returns no bars, the outputs stay at MinValue, MinValue
		/// and -1.
		/// </summary>
		internal void GetFirstdateLastdateReccount(int assetID, out DateTime firstDate, out DateTime lastDate, out int recordCount, PaddingType paddingSetting, AdjustmentType stockPriceVolumeAdjustmentSetting)
		{
			firstDate = DateTime.MinValue;
			lastDate = DateTime.MinValue;
			recordCount = -1;
			List<RecOHLC> rslt = null;
			OperationResult op = this.GetData(assetID, out rslt, paddingSetting, stockPriceVolumeAdjustmentSetting);
			if (op.IsSuccess() && rslt.Count > 0)
			{
				firstDate = rslt[0].Date;
				lastDate = rslt[rslt.Count - 1].Date;
				recordCount = rslt.Count;
			}
		}

		/// <summary>
		/// Reads an asset's type and status codes by id. When no row matches, the defaults set
		/// below are returned. A null return means the lock or the query failed.
		/// </summary>
		internal AssetTypeCollection GetAssetTypeCollection(int assetid)
		{
			NisDBCommand cmd = null;

			AssetTypeCollection rslt = new AssetTypeCollection();
			rslt.BaseType = 0;
			rslt.Subtype1 = null;
			rslt.Subtype2 = null;
			rslt.Subtype3 = null;
			rslt.ListingType = 0;
			rslt.PriceType = 0;
			rslt.StatusCode = 0;

			if (!getASharedLock())
			{
				AppendToDBLog("GetAssetInfo: Unable to obtain read lock on database " + this.DbName);

				return null;
			}

			// Unlike the asset lookups, this query has no statuscodeid filter and no issuer or
			// exchange join, so an asset without issuer or exchange rows still returns values.
			cmd = new NisDBCommand("" +
			   " SELECT assetbasetypeid,assetsubtype1id,assetsubtype2id,assetsubtype3id,listingtypeid,pricetypeid,statuscodeid" +
			   " FROM asset A1 " +
			   " WHERE " +
			   " A1.assetid=? " +
			   string.Format(" AND (A1.pcode &{0}> 0)", Api.LastUpdate) +
			  " LIMIT 1", dbCoreCon);

			cmd.Parameters.Add(new NisDBParameter(DbType.String));



			try
			{
				cmd.Parameters[0].Value = assetid;
				NGTable tbl = new NGTable(cmd);

				if (!tbl.EOF)
				{

					rslt.BaseType = tbl.FieldAsInteger(0);

					rslt.Subtype1 = tbl.FieldNAsInteger(1);
					rslt.Subtype2 = tbl.FieldNAsInteger(2);
					rslt.Subtype3 = tbl.FieldNAsInteger(3);
					rslt.ListingType = tbl.FieldAsInteger(4);
					rslt.PriceType = tbl.FieldAsInteger(5);
					rslt.StatusCode = tbl.FieldAsInteger(6);

				}
				tbl.Close();
			}
			catch (Exception e)
			{
				AppendToDBLog("GetAsssetTypeCollection for DB " + this.DB.ToString() + " Exception {" + e.Message + "}");
				releaseLock();
				return null;
			}

			cmd.Dispose();
			cmd = null;
			releaseLock();

			return rslt;

		}


		/// <summary>
		/// Looks up one asset by id, with the same filters and null returns as the code lookup.
		/// Here firstquoted is read as a nullable DateTime, and a null becomes MinValue.
		/// </summary>
		internal AssetInfo GetAssetInfo(int assetid)
		{
			NisDBCommand cmd = null;

			if (!getASharedLock())
			{
				AppendToDBLog("GetAssetInfo: Unable to obtain read lock on database " + this.DbName);

				return null;
			}

			cmd = new NisDBCommand("" +
				" SELECT A1.assetid, A1.code, I1.issuername, A1.description, I1.gics, A1.firstquoted, I1.icb, A1.assettypeid, A1.statuscodeid, E1.institutionname    " +
				" FROM asset A1 " +
				" JOIN issuer I1 ON A1.issuerid=I1.issuerid " +
				" JOIN exchange E1 ON E1.exchid=A1.exchid " +
				" WHERE A1.statuscodeid>0 " +
				" AND A1.assetid=? " +
				string.Format(" AND (A1.pcode &{0}> 0)", Api.LastUpdate) +
				" LIMIT 1", dbCoreCon);

			cmd.Parameters.Add(new NisDBParameter(DbType.String));

			AssetInfo rInfo = null;

			try
			{
				cmd.Parameters[0].Value = assetid;
				NGTable tbl = new NGTable(cmd);

				if (!tbl.EOF)
				{
					DateTime? edate = tbl.FieldNAsDateTime(5);

					if (edate == null)
						edate = DateTime.MinValue;


					int assetID = tbl.FieldAsInteger(0);
					string code = tbl.FieldNAsString(1);
					string issuername = tbl.FieldNAsString(2);
					string description = tbl.FieldNAsString(3);
					long? gicsID = tbl.FieldNAsInteger(4);
					string icb = tbl.FieldNAsString(6);
					int assettypeid = tbl.FieldAsInteger(7);
					int statusCode = tbl.FieldAsInteger(8);

					rInfo = new AssetInfo(assetID, code, issuername, description, gicsID, (DateTime)edate, this.DB, icb, assettypeid, statusCode);
					rInfo.ExchangeName = tbl.FieldNAsString(9);

				}
				tbl.Close();
			}
			catch (Exception e)
			{
				AppendToDBLog("GetAssetInfo for DB " + this.DB.ToString() + " Exception {" + e.Message + "}");
				releaseLock();
				return null;
			}

			cmd.Dispose();
			cmd = null;
			releaseLock();

			return rInfo;
		}
		/// <summary>
		/// Builds an AssetInfo for each row of the prepared dbcGetAssetList command. A missing
		/// first-quoted date becomes DateTime.MaxValue here, not MinValue as in the single-asset
		/// lookups.
		/// </summary>
		[Obsolete("This function will remain active for the forseable future but it is recommended that Watchlists be used for retrieval of Asset information")]
		public List<AssetInfo> GetAssetList()
		{
			List<AssetInfo> rr = new List<AssetInfo>();

			if (!getASharedLock())
			{
				AppendToDBLog("GetAssetList: Unable to obtain read lock on database " + this.DbName);

				return null;
			}

			NGTable tbl = null;
			try
			{
				tbl = new NGTable(dbcGetAssetList);
				while (!tbl.EOF)
				{
					DateTime? edate = tbl.FieldNAsDateTime(5);

					if (edate == null)
						edate = DateTime.MaxValue;


					int assetID = tbl.FieldAsInteger(0);
					string code = tbl.FieldNAsString(1);
					string issuername = tbl.FieldNAsString(2);
					string description = tbl.FieldNAsString(3);
					long? gicsID = tbl.FieldNAsInteger(4);
					string icb = tbl.FieldNAsString(6);
					int assettypeid = tbl.FieldAsInteger(7);
					int statusCode = tbl.FieldAsInteger(8);

					AssetInfo info = new AssetInfo(assetID, code, issuername, description, gicsID, (DateTime)edate, this.DB, icb, assettypeid, statusCode);
					if (info != null)
					{
						info.ExchangeName = tbl.FieldNAsString(9);
						rr.Add(info);
					}

					tbl.Next();
				}
			}
			catch (Exception e)
			{
				// Any exception throws away the rows read so far and returns null. The finally
				// block still closes the table, and the lock is released after it.
				AppendToDBLog("getAssetList with Exception {" + e.Message + "}");
				rr = null;
			}
			finally
			{
				if (tbl != null)
					tbl.Close();
			}

			releaseLock();

			return rr;
		}

		/// <summary>
		/// Fills each result entry with 100 × the sum of recent ordinary distributions ÷ that day's
		/// close, using capital- and special-adjusted data. Entries with no bar on the same date,
		/// or a close of 0 or less, keep their value.
		/// </summary>
		internal OperationResult GetDividendYieldTimeSeries(int assetID, ref List<RecIndicator> result, PaddingType paddingSetting, int limit = -1)
		{
			if (result.Count == 0)
				return OperationResult.Success;
			// get all the dividend data we're interested in
			SortedList<DateTime, RecDilDividendFactor> divlist = this.getCobraDilutionDividendList(assetID, AdjustmentType.CapitalSpecial); // dividends MUST be capital or special adjusted to pull out the dividend by the underlying close price

			List<RecDilDividendFactor> dividend = new List<RecDilDividendFactor>();
			foreach (KeyValuePair<DateTime, RecDilDividendFactor> kvp in divlist)
			{
				// Only distributions of zero or more are summed.
				if (kvp.Value.OrdinaryDistribution >= 0)
					dividend.Add(kvp.Value);
			}
			if (dividend.Count == 0)
				return OperationResult.Success;

			List<RecOHLC> ohlc = new List<RecOHLC>();

			// Fetching 393 days before the first result date gives the first entries a full window
			// of past dividends.
			DateTime startDateInterest = result[0].Date.AddDays(-393);

			this.GetData(assetID, out ohlc, startDateInterest, result[result.Count - 1].Date, paddingSetting, AdjustmentType.CapitalSpecial);

			int ir = 0, dividx = 0, dividx2 = 0;
			double thisRng = 0;

			for (int i = 0; i < ohlc.Count; i++)
			{
				DateTime xDays = ohlc[i].Date.AddDays(-392);

				// slide div to the day of interest ignoring all days less than the entitlement date i.e. xdays
				while (dividx < dividend.Count && dividend[dividx].entitleDate < xDays)
					dividx++;

				// dividx2 passes every dividend entitled on or before this bar. Each newly passed
				// one pulls the lower bound in to 337 days. So a dividend 350 days old is still
				// summed on bars with no new entitlement, but is dropped on the bar that first
				// reaches a new one.
				while (dividx2 < dividend.Count && dividend[dividx2].entitleDate <= ohlc[i].Date)
				{
					dividx2++;
					DateTime minDate = ohlc[i].Date.AddDays(-337);
					while (dividx < dividend.Count && dividend[dividx].entitleDate < minDate)
						dividx++;
				}

				thisRng = 0;
				for (int k = dividx; k <= dividx2; k++)
				{
					if (k < dividend.Count && dividend[k].entitleDate <= ohlc[i].Date)
						thisRng = thisRng + dividend[k].OrdinaryDistribution;
				}
				// The cursor moves to the first entry not earlier than the bar and stops at the
				// last index. Both lists must be in ascending date order for dates to match.
				while (result[ir].Date < ohlc[i].Date && ir < result.Count - 1)
				{
					ir++;
				}

				if (result[ir].Date == ohlc[i].Date)
				{
					// Check close > 0
					if (ohlc[i].Close > 0)
					{
						result[ir].value = 100.0 * thisRng / ohlc[i].Close;
					}
				}
				// truncate data to limit
				if ((limit > 0) && (result.Count > limit))
				{
					result.RemoveRange(0, result.Count - limit);
				}
			}
			return OperationResult.Success;
		}

		/// <summary>
		/// Maps an index symbol or name to a numeric index id and fills results with constituent
		/// values for that index. Unknown names leave the id at 0.
		/// </summary>
		internal OperationResult GetIndexConstituentTimeSeries(int assetID, string index, ref List<RecIndicator> results)
		{

			int idx = 0;
			// A string switch compares exactly and is case-sensitive, so only the spellings listed
			// here are recognised. Several aliases share each id.
			switch (index)
			{
				case "$SPX":
				case "$SPXEW":
				case "$SPXEWTR":
				case "$SPXTR":
				case "S&P 500":
					idx = 392;
					break;
				case "$IXBT":
				case "$IXBTTR":
				case "$NBI":
				case "$NBITR":
				case "NASDAQ Biotechnology":
				case "NASDAQ Biotech":
					idx = 322;
					break;
				case "$NDX":
				case "$NDXTR":
				case "$NDXE":
				case "$NETR":
				case "NASDAQ 100":
				case "NASDAQ-100":
					idx = 320;
					break;
				case "$NGX":
				case "$NGXTR":
				case "$NGXE":
				case "$NGXETR":
				case "NASDAQ Next Generation 100":
					idx = 2723192;
					break;
				case "$NXTQ":
				case "$NXTQTR":
				case "$NXTQE":
				case "$NXTQETR":
				case "NASDAQ Q-50":
				case "NASDAQ Q50":
					idx = 876489;
					break;
				case "$DJI":
				case "$DJIEW":
				case "$DJIEWTR":
				case "$DJITR":
				case "$DJIT":
				case "DJI":
				case "DJIA":
				case "Dow Jones Industrial Average":
					idx = 286;
					break;
				case "$RUA":
				case "$RUATR":
				case "Russell 3000":
					idx = 363;
					break;
				case "$RUT":
				case "$RUTTR":
				case "Russell 2000":
					idx = 360;
					break;
				case "$RUI":
				case "$RUITR":
				case "Russell 1000":
					idx = 357;
					break;
				case "MajorExchange":
					//used to check if asset trades on NYSE or NASDAQ
					idx = 32;
					break;
				case "$RMC":
				case "$RMCTR":
				case "Russell MidCap":
				case "Russell Mid Cap":
					idx = 306;
					break;
				case "$RUMIC":
				case "$RUMICTR":
				case "Russell MicroCap":
				case "Russell Micro Cap":
					idx = 399792;
					break;
				case "$MID":
				case "$MIDEWI":
				case "$MIDTR":
				case "S&P MidCap 400":
				case "S&P 400 MidCap":
				case "S&P 400":
					idx = 631;
					break;
				case "$SML":
				case "$SMLEWI":
				case "$SMLTR":
				case "S&P SmallCap 600":
				case "S&P 600 SmallCap":
				case "S&P 600":
					idx = 633;
					break;
				case "$SP1500":
				case "$SP1500TR":
				case "S&P Composite 1500":
				case "S&P 1500":
					idx = 202563;
					break;
				case "$OEX":
				case "$OEXEW":
				case "$OEXEWTR":
				case "$OEXTR":
				case "S&P 100":
					idx = 388;
					break;
				case "$SPDAUDP":
				case "$SPDAUDT":
				case "$SPDAUDTR":
				case "S&P 500 Dividend Aristocrats":
					idx = 749800;
					break;
				case "$XAO":
				case "$XAOA":
				case "$XAO.au":
				case "$XAOA.au":
				case "All Ordinaries":
					idx = 14681;
					break;
				case "$XJO":
				case "$XJOA":
				case "$XJO.au":
				case "$XJOA.au":
				case "S&P/ASX 200":
					idx = 14702;
					break;
				case "$XKO":
				case "$XKOA":
				case "$XKO.au":
				case "$XKOA.au":
				case "S&P/ASX 300":
				case "S&P ASX 300":
					idx = 14706;
					break;
				case "$XTO":
				case "$XTOA":
				case "$XTO.au":
				case "$XTOA.au":
				case "S&P/ASX 100":
				case "S&P ASX 100":
					idx = 14725;
					break;
				case "$XFL":
				case "$XFLA":
				case "$XFL.au":
				case "$XFLA.au":
				case "S&P/ASX 50":
				case "S&P ASX 50":
					idx = 14695;
					break;
				case "$XTL":
				case "$XTLA":
				case "$XTL.au":
				case "$XTLA.au":
				case "S&P/ASX 20":
				case "S&P ASX 20":
					idx = 14724;
					break;
				case "$XTX":
				case "$XTXA":
				case "$XTX.au":
				case "$XTXA.au":
				case "S&P/ASX All Technology":
				case "S&P ASX All Technology":
					idx = 2630114;
					break;

			}

			// For MajorExchange outside the us database, every entry is set to 1 without a query.
			if (idx == 32 && DB != Database.us)
			{
				for (int i = 0; i < results.Count; i++)
				{
					results[i].value = 1;
				}
				return OperationResult.Success;
			}
			else if (idx != 32)
			{
				//at the moment all other indices are run by HIC whose data we don't want in our API until we have appropriate privilleges
				if (!CheckHICPrivs())
				{
					for (int i = 0; i < results.Count; i++)
					{
						results[i].value = 0;
					}
					return OperationResult.AccessDenied;
				}
			}



			// An id of 0 means no case matched: all values are cleared, and the error message
			// names the index that was asked for.
			if (idx == 0)
			{
				for (int i = 0; i < results.Count; i++)
				{
					results[i].value = 0;
				}
				OperationResult op = OperationResult.IndexNotFound;
				op.ErrorMessage = index + " not found";
				return op;
			}

			// MajorExchange on the us database skips the privilege check and reaches this call.
			this.processCobraICHTable(assetID, idx, ref results);

			return OperationResult.Success;
		}

		/// <summary>
		/// Sets the value to 1 where a bar on the same date has Status 15 or higher, using
		/// unadjusted data. Other entries keep their value, and a GetData failure is returned as it
		/// is.
		/// </summary>
		internal OperationResult GetPaddingStatusTimeSeries(int assetID, ref List<RecIndicator> result, PaddingType paddingSetting)
		{

			if (result.Count == 0)
				return OperationResult.Success;

			List<RecOHLC> ohlc = new List<RecOHLC>();

			OperationResult rslt = GetData(assetID, out ohlc, result[0].Date, result[result.Count - 1].Date, paddingSetting, AdjustmentType.None);

			if (!rslt.IsSuccess())
				return rslt;

			int j = 0;

			foreach (RecOHLC bi in ohlc)
			{
				// The cursor advances the same way as in the dividend yield series, so result must
				// be in ascending date order.
				while (result[j].Date < bi.Date && j < result.Count - 1)
				{
					j++;
				}

				if (bi.Date == result[j].Date)
				{
					if (bi.Status >= 15)
					{
						result[j].value = 1;
					}
				}
			}
			return OperationResult.Success;

		}

		/// <summary>
		/// Finds an exchange abbreviation in two ways joined by UNION. The first matches the symbol
		/// as a futures market code. The second matches it as an issuer code linked through
		/// issuerfuturesdetail.
		/// </summary>
		internal OperationResult GetFuturesMarketExchangeNamel(string futuresmarketsymbol, out string exchangename)
		{
			exchangename = "Unknown";

			if (!getASharedLock())
			{
				AppendToDBLog("GetFuturesMarketExchangeName: Unable to obtain read lock on database " + this.DbName);

				return OperationResult.DatabaseNotAvailable;
			}
			try
			{
				NisDBCommand cmd = new NisDBCommand("SELECT e1.abbreviation FROM futuresmarket f1,exchange e1 WHERE code=? AND f1.recordstatus=1 AND f1.exchid=e1.exchid UNION SELECT e1.abbreviation FROM futuresmarket f1,exchange e1,issuer i2,issuerfuturesdetail i1 WHERE i2.issuercode=? AND i2.issuerid=i1.issuerid AND i1.futuresmarketid=f1.futuresmarketid AND i1.recordstatus=1 AND f1.recordstatus=1 AND f1.exchid=e1.exchid LIMIT 1 ", dbCoreCon);
				cmd.Parameters.Add(new NisDBParameter(DbType.String));
				cmd.Parameters.Add(new NisDBParameter(DbType.String));
				// The same symbol fills both placeholders, and a null symbol is sent as an empty
				// string.
				cmd.Parameters[0].Value = futuresmarketsymbol ?? string.Empty;
				cmd.Parameters[1].Value = futuresmarketsymbol ?? string.Empty;
				NGTable tbl = new NGTable(cmd);
				if (!tbl.EOF)
				{
					exchangename = tbl.FieldAsString(0);
				}
				tbl.Close();
			}
			catch
			{
				releaseLock();
				return OperationResult.ErrorAccessingItem;
			}

			releaseLock();
			// Success is also returned when no row matched, with exchangename still "Unknown".
			return OperationResult.Success;

		}
		/// <summary>
		/// Returns an asset's exchange abbreviation, only for assets with recordstatus 1. With no
		/// match it leaves "Unknown" and still returns Success.
		/// </summary>
		internal OperationResult GetExchangeName(int assetid, out string exchangename)
		{
			exchangename = "Unknown";

			if (!getASharedLock())
			{
				AppendToDBLog("GetExchangeName: Unable to obtain read lock on database " + this.DbName);

				return OperationResult.DatabaseNotAvailable;
			}
			try
			{
				// The integer id is written straight into the SQL text rather than passed as a
				// parameter.
				NGTable tbl = new NGTable(new NisDBCommand("SELECT e1.abbreviation FROM asset a1,exchange e1 WHERE a1.assetid=" + assetid.ToString() + " AND a1.exchid=e1.exchid AND a1.recordstatus=1", dbCoreCon));
				if (!tbl.EOF)
				{
					exchangename = tbl.FieldAsString(0);
				}
				tbl.Close();
			}
			catch
			{
				releaseLock();
				return OperationResult.ErrorAccessingItem;
			}

			releaseLock();
			return OperationResult.Success;

		}


		/// <summary>
		/// Same lookup as GetExchangeName, but returns the exchange's institutionname.
		/// </summary>
		internal OperationResult GetExchangeNameFull(int assetid, out string exchangenamefull)
		{
			exchangenamefull = "Unknown";

			if (!getASharedLock())
			{
				AppendToDBLog("GetExchangeNameFull: Unable to obtain read lock on database " + this.DbName);

				return OperationResult.DatabaseNotAvailable;
			}
			try
			{
				NGTable tbl = new NGTable(new NisDBCommand("SELECT e1.institutionname FROM asset a1,exchange e1 WHERE a1.assetid=" + assetid.ToString() + " AND a1.exchid=e1.exchid AND a1.recordstatus=1", dbCoreCon));
				if (!tbl.EOF)
				{
					exchangenamefull = tbl.FieldAsString(0);
				}
				tbl.Close();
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
}
