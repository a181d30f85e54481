using System;
using System.Diagnostics;
using System.Collections.Generic;


namespace EllaRel.DataAccess
{
    public static partial class Api
    {
        #region GetDataM methods (returns data series by asset id + optional padding & adjustment types)
        /// <summary>
        /// This method (and all associated GetDataM methods) have been deprecated - please replace with the equivalent Safe methods.
        /// The Global Get_Data method is called, which will default to Padding Standard and Adjustment Capital.  Use the local variant if
        /// you wish to pass in explicit padding and adjustment methods
        /// </summary>

        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
		public static OperationResult GetDataM(int assetID, out List<RecOHLC> result, int limit = -1)
		{
			var sw = new Stopwatch();
			sw.Start();

			result = new List<RecOHLC>();
			var sd = GetSymbolAndDatabase(assetID);

			// A null lookup is reported as AccessDenied, and result is already an empty list, so
			// callers never get a null list back.
			if (sd == null)
			{
				return OperationResult.AccessDenied;
			}

			var dbBase = GetDBBaseFor(sd.Db);
			if (dbBase == null)
				return OperationResult.AccessDenied;

			// The date is taken at UTC plus ten hours, so the day changes at that offset rather
			// than at local midnight. The edition info is reloaded whenever that day-of-year
			// differs from the day stored on the database object. Only the day-of-year is
			// compared, so the same day in a different year counts as a match.
			var tn = DateTime.UtcNow.AddHours(10);
			if (tn.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
			{
				dbBase.NextEdition = GetLastEdition(dbBase.DbName);
			}

			OperationResult o;

			// Both branches pass the same value whenever limit is -1 or above. Any limit below -1
			// is sent on as -1, which is treated as no limit.
			if (limit > -1)
			{
                o = GetDBBaseFor(sd.Db).GetDataM(assetID, out result, globalPaddingType, globalAdjustmentType, limit); 
			}
			else
			{
                o = GetDBBaseFor(sd.Db).GetDataM(assetID, out result, globalPaddingType, globalAdjustmentType, -1);
			}

			sw.Stop();
			// A call is counted only after the data call has returned. The early AccessDenied
			// return above adds nothing to the stats. The key "GetData" is shared by every
			// overload in this family, so the totals cover all of them together.
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			// Adds elapsed whole milliseconds to a running total under the same key as the call
			// count. Dividing that total by the count gives the average time per call.
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}

		/// <summary>
		/// The Get_Data method is called, passing in the fromDate and toDate.  This will default to Padding Standard and Adjustment Capital.
        /// Use the variant that enables you to pass in explicit padding and adjustment methods.
        /// 
        /// Dates should be a business day (Normail week day) for both futures / cont futures.
        /// </summary>


        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
		public static OperationResult GetDataM(int assetID, out List<RecOHLC> result, DateTime fromDate, DateTime toDate)
		{
			var sw = new Stopwatch();
			sw.Start();

			result = new List<RecOHLC>();
			var sd = GetSymbolAndDatabase(assetID);

			if (sd == null)
			{
				return OperationResult.AccessDenied;
			}

			var dbBase = GetDBBaseFor(sd.Db);
			if (dbBase == null)
				return OperationResult.AccessDenied;

			var tn = DateTime.UtcNow.AddHours(10);
			if (tn.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
			{
				dbBase.NextEdition = GetLastEdition(dbBase.DbName);
			}

            var o = GetDBBaseFor(sd.Db).GetDataM(assetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}


        /// 
        /// Return data in the fromDate - endDate range.  If the limit is greater than -1, then only return a subset of the data up to
        /// the limit.
        /// 
        /// Padding Standard and Adjustment Capital will be used by default.
        /// 



        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataM(int assetID, out List<RecOHLC> result, DateTime fromDate, DateTime toDate, int limit = -1)
		{
			var sw = new Stopwatch();
			sw.Start();

			result = new List<RecOHLC>();
			var sd = GetSymbolAndDatabase(assetID);

			if (sd == null)
			{
				return OperationResult.AccessDenied;
			}

			var dbBase = GetDBBaseFor(sd.Db);
			if (dbBase == null)
				return OperationResult.AccessDenied;

			var tn = DateTime.UtcNow.AddHours(10);
			if (tn.DayOfYear != dbBase.NextTimeEditionInfoWasLoaded.DayOfYear)
			{
				dbBase.NextEdition = GetLastEdition(dbBase.DbName);
			}

			OperationResult o;

			if (limit > -1)
			{
				o = GetDBBaseFor(sd.Db).GetDataM(assetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, limit);
			}
			else
			{
				o = GetDBBaseFor(sd.Db).GetDataM(assetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);
			}

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}

        #endregion

        #region String version of GetDataM  function family.  Method Overloading /versions of GetData 
        //  ..define a family of GetDataM functions, where the first parameter of the function is NOT the AssetID 

        /// <summary>
        /// The Global Get_Data method is called, which will default to Padding Standard and Adjustment Capital.  Use the string variant if your first parameter
        /// is a string.
        /// </summary>

		[Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
		public static OperationResult GetDataM(string symbol, out List<RecOHLC> result)
		{
			var sw = new Stopwatch();
			sw.Start();

			var ain = GetAssetIdAndDatabase(symbol);

			if (ain == null)
			{
				// For the symbol and AssetInfo overloads, a failed lookup returns Warning, not
				// AccessDenied as the asset id overloads do. These overloads also skip the edition
				// refresh done in the asset id versions.
				result = new List<RecOHLC>();
				return OperationResult.Warning;

			}
			if (GetDBBaseFor(ain.Db) == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.AccessDenied;
			}
            var o = GetDBBaseFor(ain.Db).GetDataM(ain.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}


        /// <summary>
        /// The Global Get_Data method will be called, defaulting to Padding Standard and Adjustment Capital as the default behaviour.
        /// You should use the string variant (with the explicit padding and adjustment types) if the first parameter is a string.
        /// 
        /// Optionally, pass a limit (e.g. 100) in to return only a subset of the data.  Data is returned OLDEST first and possibly 
        /// truncated (optionally)
        /// </summary>



        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]

        public static OperationResult GetDataM(string symbol, out List<RecOHLC> result, int limit = -1)
		{
			var sw = new Stopwatch();
			sw.Start();

			var ain = GetAssetIdAndDatabase(symbol);
			OperationResult o;

			if (ain == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.Warning;
			}
			if (GetDBBaseFor(ain.Db) == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.AccessDenied;
			}

			if (limit > -1)
			{
                o = GetDBBaseFor(ain.Db).GetDataM(ain.AssetID, out result, globalPaddingType, globalAdjustmentType, limit);
			}
			else
			{
				o = GetDBBaseFor(ain.Db).GetDataM(ain.AssetID, out result, globalPaddingType, globalAdjustmentType, -1);
			}

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}

        /// <summary>
        /// Get the data between the fromDate and the toDate.
        /// 
        /// The Global Get_Data method will be called, defaulting to Padding Standard and Adjustment Capital as the default behaviour.
        /// You should use the string variant (with the explicit padding and adjustment types) if the first parameter is a string.
        /// </summary>



        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
		public static OperationResult GetDataM(string symbol, out List<RecOHLC> result, DateTime fromDate, DateTime toDate)
		{
			var sw = new Stopwatch();
			sw.Start();

			var ain = GetAssetIdAndDatabase(symbol);

			if (ain == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.Warning;
			}
			if (GetDBBaseFor(ain.Db) == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.AccessDenied;
			}

            var o = GetDBBaseFor(ain.Db).GetDataM(ain.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}


        /// <summary>
        /// Get the data between the fromDate and the toDate.  Optionally truncate by the limit.
        /// 
        /// The Global Get_Data method will be called, defaulting to Padding Standard and Adjustment Capital as the default behaviour.
        /// You should use the string variant (with the explicit padding and adjustment types) if the first parameter is a string.
        /// </summary>



        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
		public static OperationResult GetDataM(string symbol, out List<RecOHLC> result, DateTime fromDate, DateTime toDate,
			int limit = -1)
		{
			var sw = new Stopwatch();
			sw.Start();

			var ain = GetAssetIdAndDatabase(symbol);
			OperationResult o;

			if (ain == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.Warning;
			}
			if (GetDBBaseFor(ain.Db) == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.AccessDenied;
			}

			if (limit > -1)
			{
				o = GetDBBaseFor(ain.Db).GetDataM(ain.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, limit);
			}
			else
			{
				o = GetDBBaseFor(ain.Db).GetDataM(ain.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);
			}

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}


        #endregion

        #region  AssetInfo version of GetDataM methods
        /// <summary>
        /// Method overloading for returning data passing in the AssetInfo.  The Global Get_Data method will be called, 
        /// defaulting to Padding Standard and Adjustment Capital as the default behaviour.
        /// 
        /// These functions are useful if you are calling them on all datasets in the API series.
        /// </summary>


        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataM(AssetInfo assetinfo, out List<RecOHLC> result)
		{
			var sw = new Stopwatch();
			sw.Start();

			// assetinfo must not be null. Only its AssetID is used; the database is looked up
			// again instead of being read from the AssetInfo.
			var sd = GetSymbolAndDatabase(assetinfo.AssetID);

			if (sd == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.Warning;
			}
			if (GetDBBaseFor(sd.Db) == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.AccessDenied;
			}
            var o = GetDBBaseFor(sd.Db).GetDataM(assetinfo.AssetID, out result, globalPaddingType, globalAdjustmentType, limit: -1);

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}


        /// <summary>
        /// Method overloading for returning data passing in the AssetInfo.  The Global Get_Data method will be called, 
        /// defaulting to Padding Standard and Adjustment Capital as the default behaviour.
        /// 
        /// These functions are useful if you are calling them on all datasets in the API series.
        /// </summary>



        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataM(AssetInfo assetinfo, out List<RecOHLC> result, int limit = -1)
		{
			var sw = new Stopwatch();
			sw.Start();

			var sd = GetSymbolAndDatabase(assetinfo.AssetID);
			OperationResult o;

			if (sd == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.Warning;
			}
			if (GetDBBaseFor(sd.Db) == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.AccessDenied;
			}

			if (limit > -1)
			{
                o = GetDBBaseFor(sd.Db).GetDataM(assetinfo.AssetID, out result, globalPaddingType, globalAdjustmentType, limit);
			}
			else
			{
                o = GetDBBaseFor(sd.Db).GetDataM(assetinfo.AssetID, out result, globalPaddingType, globalAdjustmentType, limit: -1);
			}

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}



        /// <summary>
        /// Method overloading for returning data passing in the AssetInfo.  The Global Get_Data method will be called, 
        /// defaulting to Padding Standard and Adjustment Capital as the default behaviour.
        /// 
        /// These functions are useful if you are calling them on all datasets in the API series.
        /// </summary>


        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataM(AssetInfo assetinfo, out List<RecOHLC> result, DateTime fromDate, DateTime toDate)
		{
			var sw = new Stopwatch();
			sw.Start();

			var sd = GetSymbolAndDatabase(assetinfo.AssetID);

			if (sd == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.Warning;
			}
			if (GetDBBaseFor(sd.Db) == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.AccessDenied;
			}

            var o = GetDBBaseFor(sd.Db).GetDataM(assetinfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, -1);

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}

        /// <summary>
        /// Method overloading for returning data passing in the AssetInfo.  The Global Get_Data method will be called, 
        /// defaulting to Padding Standard and Adjustment Capital as the default behaviour.
        /// 
        /// These functions are useful if you are calling them on all datasets in the API series.
        /// </summary>



        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static OperationResult GetDataM(AssetInfo assetinfo, out List<RecOHLC> result, DateTime fromDate, DateTime toDate,
			int limit = -1)
		{
			var sw = new Stopwatch();
			sw.Start();

			var sd = GetSymbolAndDatabase(assetinfo.AssetID);
			OperationResult o;

			if (sd == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.Warning;
			}
			if (GetDBBaseFor(sd.Db) == null)
			{
				result = new List<RecOHLC>();
				return OperationResult.AccessDenied;
			}

			if (limit > -1)
			{
				o = GetDBBaseFor(sd.Db).GetDataM(assetinfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, limit);
			}
			else
			{
				o = GetDBBaseFor(sd.Db).GetDataM(assetinfo.AssetID, out result, fromDate, toDate, globalPaddingType, globalAdjustmentType, limit: -1);
			}

			sw.Stop();
			statsCalls.AddOrUpdate("GetData", (long) 1, (k, v) => v + 1);
			statsTimes.AddOrUpdate("GetData", (double) sw.ElapsedMilliseconds, (k, v) => v + sw.ElapsedMilliseconds);

			return o;
		}
        #endregion

        #region Record Count functions (note tightly coupled to data series)
        /// <summary>
        /// Return the record count.  The Global Get_Data method will be called, defaulting to Padding Standard.
        /// </summary>

        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static int GetRecordCount(int assetID)
		{
			var sd = GetSymbolAndDatabase(assetID);

			if (sd == null)
			{
				// -1 marks an asset that was not found, as distinct from a real count of 0.
				return -1;
			}

            // The count applies only the global padding type; adjustment does not change the
            // number of records.
            return GetDBBaseFor(sd.Db).GetRecordCount(assetID, globalPaddingType);
		}

        /// 
        /// Return the record count for the dataset in the date range.
        ///  
        /// Padding Standard is automatically applied as a default by the global Get_Data method.
        /// 



        [Obsolete("GetData methods: Use the variant that passes in PaddingType and AdjustmentType instead.  !!! NOTE !!!! This method will be removed after 2020-03-31")]
        public static int GetRecordCount(int assetID, DateTime fromDate, DateTime toDate)
		{
			var sd = GetSymbolAndDatabase(assetID);

			if (sd == null)
			{
				return -1;
			}

            return GetDBBaseFor(sd.Db).GetRecordCount(assetID, fromDate, toDate, globalPaddingType);
		}




        #endregion
        #region FieldnameDescriptions - helper method to return list of details around the custom fields of the given asset
        /// <summary>
        /// Helper method to return a list of details around the custom fields of the given asset.
        /// </summary>
        public static FieldnameDescriptionList FieldnameDescriptions(int assetID)
        {
            var sd = GetSymbolAndDatabase(assetID);
            if (sd == null)
            {
                // Returns null rather than an empty list when the asset is not found.
                return null;
            }

            // Every branch adds the same four entries in the same order: aux1, aux2, aux3 and then
            // volume. Callers can rely on that order and length.
            var fdc = new FieldnameDescriptionList();

            if (sd.Db == Database.future)
            {
                fdc.Add(new FieldnameControlClass(false, "aux1", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(true, "aux2", "Open Interest", "{0:###,###,###,###,###,###0}"));
                fdc.Add(new FieldnameControlClass(false, "aux3", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(true, "volume", "Volume", "{0:###,###,###,###,###,###0}"));
            }
            else if (sd.Db == Database.contfuture)
            {
                fdc.Add(new FieldnameControlClass(true, "aux1", "Delivery Month", "{0:####-#0}"));
                fdc.Add(new FieldnameControlClass(true, "aux2", "Open Interest", "{0:###,###,###,###,###,###0}"));
                fdc.Add(new FieldnameControlClass(false, "aux3", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(true, "volume", "Volume", "{0:###,###,###,###,###,###0}"));
            }
            else if (sd.Db == Database.cashforward)
            {
                fdc.Add(new FieldnameControlClass(false, "aux1", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(false, "aux2", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(false, "aux3", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(false, "volume", "Unused", "{0}"));
            }
            else if (sd.Db == Database.economic)
            {
                fdc.Add(new FieldnameControlClass(false, "aux1", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(false, "aux2", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(false, "aux3", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(false, "volume", "Unused", "{0}"));
            }
            else if (sd.Db == Database.auindex || 
                     sd.Db == Database.usindex || 
                     sd.Db == Database.ukindex || 
                     sd.Db == Database.sgxindex||
                     sd.Db == Database.caindex ||
                     sd.Db == Database.jseindex ||
                     sd.Db == Database.worldindex)
            {
                fdc.Add(new FieldnameControlClass(false, "aux1", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(false, "aux2", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(false, "aux3", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(true, "volume", "Volume", "{0:###,###,###,###,###,###0}"));
            }
            else if (sd.Db == Database.aueto)
            {
                fdc.Add(new FieldnameControlClass(true, "aux1", "Turnover", "{0:###,###,###,###,###,###0}"));
                fdc.Add(new FieldnameControlClass(true, "aux2", "Open Interest", "{0:###,###,###,###,###,###0}"));
                fdc.Add(new FieldnameControlClass(false, "aux3", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(true, "volume", "Volume", "{0:###,###,###,###,###,###0}"));
            }
            else if (sd.Db == Database.auwarrant)
            {
                fdc.Add(new FieldnameControlClass(true, "aux1", "Turnover", "{0:###,###,###,###,###,###0}"));
                fdc.Add(new FieldnameControlClass(false, "aux2", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(false, "aux3", "Unused", "{0}"));
                fdc.Add(new FieldnameControlClass(true, "volume", "Volume", "{0:###,###,###,###,###,###0}"));
            }
            else if (sd.Db == Database.forex)
            {
                // Find out what type of forex this asset is.  If undefined, use the no-volume layout.
                var asset = GetAssetTypeCollection(assetID);

                // Only forex assets whose Subtype1 is 14 get a visible volume column. A missing
                // type record gets the no-volume layout.
                if ((asset != null) && (asset.Subtype1 == 14))
                {
                    fdc.Add(new FieldnameControlClass(false, "aux1", "Unused", "{0}"));
                    fdc.Add(new FieldnameControlClass(false, "aux2", "Unused", "{0}"));
                    fdc.Add(new FieldnameControlClass(false, "aux3", "Unused", "{0}"));
                    fdc.Add(new FieldnameControlClass(true, "volume", "Volume", "{0:###,###,###,###,###,###0}"));
                }
                else
                {
                    fdc.Add(new FieldnameControlClass(false, "aux1", "Unused", "{0}"));
                    fdc.Add(new FieldnameControlClass(false, "aux2", "Unused", "{0}"));
                    fdc.Add(new FieldnameControlClass(false, "aux3", "Unused", "{0}"));
                    // The volume column is hidden here but still carries the number format.
                    fdc.Add(new FieldnameControlClass(false, "volume", "Unused", "{0:###,###,###,###,###,###0}"));
                }
            }
            else
            {
                // Any database not named above falls through to this layout, which shows turnover,
                // unadjusted close, dividend and volume.
                fdc.Add(new FieldnameControlClass(true, "aux1", "Turnover", "{0:###,###,###,###,###,###0}"));
                fdc.Add(new FieldnameControlClass(true, "aux2", "Unadjusted Close", "{0}"));
                fdc.Add(new FieldnameControlClass(true, "aux3", "Dividend", "{0}"));
                fdc.Add(new FieldnameControlClass(true, "volume", "Volume", "{0:###,###,###,###,###,###0}"));
            }
            return fdc;
        }
        #endregion
        #region GetFractionalDisplay - helper function to compute futures price fractional display and tick values
        /// <summary>
        /// Helper function to compute futures price fractional display and tick values.  Note that the financial band
        /// presenter will also compute these fields.
        /// </summary>
        /// <param name="assetID">The assetID in the query</param>
        /// <param name="showAsFrac">Indicator whether or not the return object should set the flag to compute fractional values. Only applicable if the fractionDisplayId != 0</param>
        public static PriceDisplayController GetPriceController(int assetID, bool showAsFrac = false)
        {
            var fp = new PriceDisplayController();

            // When this returns false (not a futures asset, no row, or a query failure), the
            // controller is returned with its default field values and none of the steps below
            // run.
            if (GetFuturesPriceFormattingInfo(assetID, out fp.FractionDisplayedID, out fp.TickSize))
            {
                // only set the fractional display if the display id is not 0
                if (fp.FractionDisplayedID != 0)
                {
                    fp.ShowAsFractional = showAsFrac;
                }
                // The sign of the display id is dropped here, so -32 and 32 give the same base of
                // 32.
                fp.FractionalBase = Math.Abs(fp.FractionDisplayedID);
                // Example: a base of 8 gives divisor 10 and a base of 32 gives divisor 100. Every
                // base other than 8 takes 100, including 0 when no fractional display is set.
                fp.Divisor = (fp.FractionalBase == 8) ? 10 : 100;

                // Reads the scale byte of the decimal form of the tick size, which is the count of
                // digits after the decimal point. Example: a tick of 0.25 becomes decimal 0.25
                // with scale 2, so DecimalPlaces is 2; a tick of 1 gives scale 0.
                var scale = BitConverter.GetBytes(decimal.GetBits((decimal) fp.TickSize)[3])[2];
                fp.DecimalPlaces = scale;

                // The number of ticks in one whole price unit. Example: a tick of 0.03125 gives
                // 32, and a tick of 0.25 gives 4. A zero tick size would make this divide to
                // infinity, and Convert.ToInt32 throws on that, but a zero tick is only reached
                // when the query returned it.
                fp.ConversionFactor = Convert.ToInt32(1 / fp.TickSize);

                // Maps ticks-per-unit to the number of digits the fractional part needs: 4 ticks
                // fit in one digit, 32 need two, 64, 128 and 256 need three, and any other factor
                // falls back to four.
                switch (fp.ConversionFactor)
                {
                    case 4:
                    {
                        fp.FractionalPlaces = 1;
                    }
                        break;
                    case 32:
                    {
                        fp.FractionalPlaces = 2;
                    }
                        break;
                    case 64:
                    {
                        fp.FractionalPlaces = 3;
                    }
                        break;
                    case 128:
                    {
                        fp.FractionalPlaces = 3;
                    }
                        break;
                    case 256:
                    {
                        fp.FractionalPlaces = 3;
                    }
                        break;
                    default:
                    {
                        fp.FractionalPlaces = 4;
                    }
                        break;
                }
            }
            return fp;
        }
        /// <summary>
        /// Helper function to extract the future details required to compute the fractional/tick values.  Both the GetFractionalDisplay first
        /// and the financial band presenter use this function.
        /// </summary>
        /// <param name="assetID">The assetID in the query</param>
        /// <param name="fractiondisplayid">Out variable to display the fractional id</param>
        /// <param name="ticksize">Out variable to display the tick size</param>
        /// <returns>Will set the fractiondisplayid and ticksize, and return a bool indicating success or otherwise</returns>
        private static bool GetFuturesPriceFormattingInfo(int assetID, out int fractiondisplayid, out double ticksize)

        {
            // The out values are set first so that every early return leaves them at 0 rather than
            // unassigned, which the compiler requires anyway.
            fractiondisplayid = 0;
            ticksize = 0;
            bool ret = false;

            var sd = GetSymbolAndDatabase(assetID);

            // Only the future and contfuture databases hold futures market details, so every other
            // database returns false without a query.
            if (sd == null || (sd.Db != Database.future && sd.Db != Database.contfuture))
            {
                return false;
            }


            var dbBase = GetDBBaseFor(sd.Db);

            if (dbBase != null)
            {
                try
                {
                    string fulqu = ("SELECT fractiondisplayid,ticksize FROM futuresmarket fm " +
                                    "JOIN issuerfuturesdetail ifd ON fm.futuresmarketid = ifd.futuresmarketid " +
										"JOIN asset a ON a.issuerid = ifd.issuerid " +
                                    "WHERE a.assetid = '{0}'");
                    // The asset id is an int, so the formatted text can only contain digits and an
                    // optional minus sign.
                    var dr = new Nis.Data.NisDBCommand(string.Format(fulqu, assetID), dbBase.GetCoreCon).ExecuteReader();

                    // Only the first row is read. If the join yields no row, ret stays false and
                    // both outs stay 0.
                    if (dr.Read())
                    {
                        fractiondisplayid = dr.GetInt32(0);
                        ticksize = dr.GetDouble(1);
                        ret = true;
                    }
                    dr.Close();
                }
                catch
                {
                    ret = false;
                }

                return ret;
            }
            return false;
        }
        #endregion



        #region Unadjusted/Adjusted dividend information

        #region Method overloading for GetUnadjustedDividendList (param name can only be assetid or asset info)
        /// <summary>
        /// Helper function to extract the non-adjusted dividend information.  Method overloading for GetUnadjustedDividendList 
        /// (param name can only be assetid or asset info)
        /// </summary>


        [Obsolete("Use OperationResult and assetid/symbol variant instead - this method will be removed 2020-03-31")]
        public static List<DividendInfo> GetUnadjustedDividendList(AssetInfo ai)
        {
            var div = new List<DividendInfo>();

            // ai must not be null. Its DB field is trusted without any lookup, so no access check
            // happens before the query. The result code of the call is discarded.
            GetDBBaseFor(ai.DB).GetDividendInfo(ai.AssetID, out div);
            return div;
        }


        /// <summary>
        /// Helper function to extract the non-adjusted dividend information.  Method overloading for GetUnadjustedDividendList 
        /// (param name can only be assetid or asset info)
        /// </summary>


        [Obsolete("Use OperationResult variant instead - this method will be removed 2020-03-31")]
        public static List<DividendInfo> GetUnadjustedDividendList(int assetID)
        {
            var div = new List<DividendInfo>();

            var sd = GetSymbolAndDatabase(assetID);

            if (sd == null)
            {
                // The older overloads return null when the asset is not found. The OperationResult
                // overloads below return AccessDenied with an empty list instead.
                return null;
            }

            GetDBBaseFor(sd.Db).GetDividendInfo(assetID, out div);
            return div;
        }


        /// <summary>
        /// Helper function to extract the non-adjusted dividend information.  Method overloading for GetUnadjustedDividendList (param name
        /// can only be symbol or asset info)
        /// </summary>


        [Obsolete("Use OperationResult variant instead - this method will be removed 2020-03-31")]
        public static List<DividendInfo> GetUnadjustedDividendList(string symbol)
        {
            var div = new List<DividendInfo>();

            var ain = GetAssetIdAndDatabase(symbol);

            if (ain == null)
            {
                return null;
            }

            GetDBBaseFor(ain.Db).GetDividendInfo(ain.AssetID, out div);
            return div;
        }

        #endregion

        #region Special Api Version of UnadjDividend list

        /// <summary>
        /// Helper function to extract the non-adjusted dividend information.  
        /// 
        /// Functions below are the preferred implementations for this code.  They have added an operational result
        /// to the return arguments to return AccessDenied is the user has no permission for the asset.  Previously null was returned.
        /// 
        /// The returned out list should still have a valid (new) list (even if no records are available).
        /// </summary>


        public static OperationResult GetUnadjustedDividendList(int assetID, out List<DividendInfo> dividendList)
        {
            // The out list is created before any check, so callers always get a list and never
            // null, even on AccessDenied.
            dividendList = new List<DividendInfo>();

            var sd = GetSymbolAndDatabase(assetID);

            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }

            var dbBase = GetDBBaseFor(sd.Db);

            // A missing database object is reported as AccessDenied as well, so callers cannot
            // tell it apart from a lookup that failed.
            if (dbBase == null)
            {
                return OperationResult.AccessDenied;
            }

            return dbBase.GetDividendInfo(assetID, out dividendList);
        }



        public static OperationResult GetUnadjustedDividendList(string symbol, out List<DividendInfo> dividendList)
        {
            dividendList = new List<DividendInfo>();

            var assetInfo = GetAssetIdAndDatabase(symbol);

            if (assetInfo == null)
            {
                return OperationResult.AccessDenied;
            }

            // This overload only resolves the symbol and then reuses the asset id path, so the
            // access checks live in one place.
            return GetUnadjustedDividendList(assetInfo.AssetID, out dividendList);
        }

        #endregion

        #region Method Version of Aggrgetaed Div List - typo names
        /// <summary>
        /// Helper function to extract the non-adjusted dividend information.  This function (name typo) has been deprecated in favor of the 
        /// GetAggregatedUnAdjDiv... (PLease use those 3 new methods instead below.  A new method for the return type is provided (spelling error has been corrected).
        /// 
        /// Also included by method overloading are the ApiSafe versions of these methods, which return data rather than null if access is denied.
        /// </summary>
        [Obsolete("Typo of name - Use operational result and out variant instead - this method will be removed 2020-03-31" )]
        public static List<AggregatedDividendInfo> GetAggegatedUnadjustedDividendList(AssetInfo ai)
        {
            // ai must not be null.
            return GetAggegatedUnadjustedDividendList(ai.AssetID);
        }

        /// <summary>
        ///  Helper function to extract the non-adjusted dividend information.  This function (name typo) has been deprecated in favor of the 
        /// GetAggregatedUnAdjDiv... (PLease use those 3 new methods instead below.  A new method for the return type is provided (spelling error has been corrected).
        /// 
        /// Also included by method overloading are the ApiSafe versions of these methods, which return data rather than null if access is denied.
        /// </summary>
        [Obsolete("Typo of name + Use operational result and out variant instead - this method will be removed 2020-03-31" )]
        public static List<AggregatedDividendInfo> GetAggegatedUnadjustedDividendList(string symbol)
        {
            var ain = GetAssetIdAndDatabase(symbol);

            if (ain == null)
            {
                return null;
            }

            return GetAggegatedUnadjustedDividendList(ain.AssetID);

        }


        /// <summary>
        /// Helper function to extract the non-adjusted dividend information.  This function (name typo) has been deprecated in favor of the 
        /// GetAggregatedUnAdjDiv... (PLease use those 3 new methods instead below.  A new method for the return type is provided (spelling error has been corrected).
        /// 
        /// Also included by method overloading are the ApiSafe versions of these methods, which return data rather than null if access is denied.
        /// </summary>

        [Obsolete("Typo of name + Use operational result and out variant instead - this method will be removed 2020-03-31" )]
        public static List<AggregatedDividendInfo> GetAggegatedUnadjustedDividendList(int assetID)
        {
            var div = new List<AggregatedDividendInfo>();

            var sd = GetSymbolAndDatabase(assetID);

            if (sd == null)
            {
                return null;
            }

            // The result code of the call is dropped, so a failed query still returns the list it
            // produced and not null.
            GetDBBaseFor(sd.Db).GetAggregatedDividendInfo(assetID, out div);
            return div;
        }

        /// <summary>
        /// Helper function to extract the non-adjusted dividend information.  This function (name typo) has been deprecated in favor of the 
        /// GetAggregatedUnAdjDiv... (PLease use those 3 new methods instead below.  A new method for the return type is provided (spelling error has been corrected).
        /// 
        /// Also included by method overloading are the ApiSafe versions of these methods, which return data rather than null if access is denied.
        /// </summary>


        [Obsolete("Use operational result and out variant instead - this method will be removed 2020-03-31")]
        public static List<AggregatedDividendInfo> GetAggregatedUnadjustedDividendList(AssetInfo ai)
        {
            return GetAggregatedUnadjustedDividendList(ai.AssetID);
        }

        /// <summary>
        ///  Helper function to extract the non-adjusted dividend information.  This function (name typo) has been deprecated in favor of the 
        /// GetAggregatedUnAdjDiv... (PLease use those 3 new methods instead below.  A new method for the return type is provided (spelling error has been corrected).
        /// 
        /// Also included by method overloading are the ApiSafe versions of these methods, which return data rather than null if access is denied.
        /// </summary>


        [Obsolete("Use operational result and out variant instead - this method will be removed 2020-03-31")]
        public static List<AggregatedDividendInfo> GetAggregatedUnadjustedDividendList(string symbol)
        {
            var ain = GetAssetIdAndDatabase(symbol);

            if (ain == null)
            {
                return null;
            }

            return GetAggregatedUnadjustedDividendList(ain.AssetID);

        }


        /// <summary>
        /// Helper function to extract the non-adjusted dividend information.  This function (name typo) has been deprecated in favor of the 
        /// GetAggregatedUnAdjDiv... (PLease use those 3 new methods instead below.  A new method for the return type is provided (spelling error has been corrected).
        /// 
        /// Also included by method overloading are the ApiSafe versions of these methods, which return data rather than null if access is denied.
        /// </summary>

        [Obsolete("Use operational result and out variant instead - this method will be removed 2020-03-31")]
        public static List<AggregatedDividendInfo> GetAggregatedUnadjustedDividendList(int assetID)
        {
            var div = new List<AggregatedDividendInfo>();

            var sd = GetSymbolAndDatabase(assetID);

            if (sd == null)
            {
                return null;
            }

            GetDBBaseFor(sd.Db).GetAggregatedDividendInfo(assetID, out div);
            return div;
        }

        #endregion
        #region AggregatedDividendInfo additions - renamed type
        /// <summary>
        /// Get AggregatedDividendInfo - Used In a Special Financial Band Presenter so that an aggregated dividend
        /// list can be passed to the chart.
        /// 
        /// Also included by method overloading are the ApiSafe versions of these methods, which return data rather than null if access is denied.
        /// </summary>

        public static OperationResult GetAggregatedUnadjustedDividendList(string symbol,
            out List<AggregatedDividendInfo> aggregatedDividendList)
        {
            aggregatedDividendList = new List<AggregatedDividendInfo>();

            var assetInfo = GetAssetIdAndDatabase(symbol);

            if (assetInfo == null)
            {
                return OperationResult.AccessDenied;
            }

            // This overload resolves the symbol and then defers to the asset id overload below for
            // the access checks.
            return GetAggregatedUnadjustedDividendList(assetInfo.AssetID, out aggregatedDividendList);
        }


        public static OperationResult GetAggregatedUnadjustedDividendList(int assetID,
            out List<AggregatedDividendInfo> aggregatedDividendList)
        {
            aggregatedDividendList = new List<AggregatedDividendInfo>();

            var sd = GetSymbolAndDatabase(assetID);

            if (sd == null)
            {
                return OperationResult.AccessDenied;
            }

            var dbBase = GetDBBaseFor(sd.Db);

            if (dbBase == null)
            {
                return OperationResult.AccessDenied;
            }
            // Reaches the query only when both the asset lookup and the database object succeed.
            return dbBase.GetAggregatedDividendInfo(assetID, out aggregatedDividendList);
        }
        #endregion DividendList additions - renamed type + new series
        #region GetDividendTimeSeries (to return data as a fully qualified series - typename changed to RecIndicator)

		[Obsolete("GetDividendTimeSeries for DividendInfo has been renamed to GetUnadjustedDividendList")]
        public static List<DividendInfo> GetDividendTimeSeries(AssetInfo ai)
        {
            // Forwards to the AssetInfo overload, which skips the access lookup.
            return GetUnadjustedDividendList(ai);
        }



		[Obsolete("GetDividendTimeSeries for DividendInfo has been renamed to GetUnadjustedDividendList")]
		public static List<DividendInfo> GetDividendTimeSeries(AssetInfo ai, DateTime startDate, DateTime endDate)
        {
            return GetUnadjustedDividendList(ai, startDate, endDate);
        }

		[Obsolete("GetDividendTimeSeries for DividendInfo has been renamed to GetUnadjustedDividendList")]
		public static List<DividendInfo> GetDividendTimeSeries(int assetid, DateTime startDate, DateTime endDate)
        {
            return GetUnadjustedDividendList(assetid, startDate, endDate);
        }

        #endregion  
        #region GetDividendTimeSeries by symbol (returns a RecIndicator series )


		[Obsolete("Use OperationalResult variant instead.  This method will be removed 2020-03-31")]
        public static List<RecIndicator> GetDividendTimeSeries(string symbol, DateTime startDate, DateTime endDate)
        {
            // Checks the symbol map directly so that an unknown symbol gives an empty list and not
            // null. The lookup below then assumes the symbol resolves.
            if (!symbolToAssetidDatabase.ContainsKey(symbol))
            {
                return new List<RecIndicator>();
            }

            var ai = GetAssetIdAndDatabase(symbol);

            // This returns RecIndicator entries, unlike the DividendInfo overloads above.
            return GetDBBaseFor(ai.Db).GetDividendTimeSeries(ai.AssetID, startDate, endDate);

        }

        #endregion
        #endregion Unadjusted/Adjusted dividend information
    }
}
