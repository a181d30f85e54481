/*
 * Resolves a symbol to an asset ID and database through Api, then hands the WealthLab query to the
 * database object returned for that database. Both methods run the same guard chain, and whenever
 * a step fails they return a failure code with an empty list, so callers get a non-null list
 * either way.
 */
using System;
using System.Collections.Generic;

namespace EllaRel
{
    namespace DataAccess
    {
        namespace Custom
        {
            /// <summary>
            /// Class containing functions, that are only used for the Wealthlab integration.
            /// </summary>
            public static class AlvolixWealthLab
            {
                /// <summary>
                /// Returns the period list produced by the database object; on any guard failure it
                /// returns AccessDenied or DatabaseNotAvailable with an empty list.
                /// </summary>
                public static (OperationResult result, List<(DateTime, DateTime)> period) GetExecutableRange(string symbol, string indexname)
                {
                    var period = new List<(DateTime, DateTime)>();
                    var assetIdDatabase = Api.GetAssetIdAndDatabase(symbol);
                    // A null lookup is reported as AccessDenied rather than as a missing database;
                    // only the NoDatabase marker maps to DatabaseNotAvailable.
                    if (assetIdDatabase is null)
                    {
                        return (OperationResult.AccessDenied, period);
                    }
                    else if (assetIdDatabase.Db == Api.NoDatabase)
                    {
                        return (OperationResult.DatabaseNotAvailable, period);
                    }
                    var dbBase = Api.GetDBBaseFor(assetIdDatabase.Db);
                    // A known database that yields no database object is also reported as
                    // AccessDenied.
                    if (dbBase is null)
                    {
                        return (OperationResult.AccessDenied, period);
                    }
                    return dbBase.GetWLExecutableRange(assetIdDatabase.AssetID, indexname);
                }
                public static (OperationResult result, List<(string, DateTime, double)> eventOccurance) GetEventDataPoints(string symbol, DateTime startDate)
                {
                    var eventOccurance = new List<(string, DateTime, double)>();
                    var assetIdDatabase = Api.GetAssetIdAndDatabase(symbol);
                    if (assetIdDatabase is null)
                    {
                        return (OperationResult.AccessDenied, eventOccurance);
                    }
                    else if (assetIdDatabase.Db == Api.NoDatabase)
                    {
                        return (OperationResult.DatabaseNotAvailable, eventOccurance);
                    }
                    var dbBase = Api.GetDBBaseFor(assetIdDatabase.Db);
                    if (dbBase is null)
                    {
                        return (OperationResult.AccessDenied, eventOccurance);
                    }
                    // Runs the same guards as GetExecutableRange, and startDate is passed through
                    // unchanged.
                    return dbBase.GetWLEventDataPoints(assetIdDatabase.AssetID, startDate);
                }
            }
        }
    }
}
