/*
 * Exposes static entry points that mostly forward to Api for upcoming dividends and dilution data.
 * UpcomingDividends resolves a database name, swaps certain unadjusted databases for their
 * adjusted counterparts, and then asks that database's base object for its upcoming dividend list.
 * GetDilutionTypeListALTALIX copies the restricted dilution types into a simple ID and description
 * type.
 */
using System.Collections.Generic;

namespace EllaRel.DataAccess.Custom
{
    // For methods specific to Sharadar, FireAnt, etc

    public static class AltalixApi
    {
        public static (OperationResult, List<DividendInfo>) UpcomingDividends(string databaseName)
        {
            List<DividendInfo> divInfos = new List<DividendInfo>();

            // Check that database is valid
            Database db = Api.GetDatabaseFromName(databaseName);
            // An unrecognised name returns DatabaseNotAvailable with an empty list rather than
            // null.
            if (db == Database.Invalid)
                return (OperationResult.DatabaseNotAvailable, divInfos);

            // Unadjusted versions of databases should get adjusted data for dividend calculations
            if (db == Database.Sharadar_Equities_Unadjusted)
                db = Database.Sharadar_Equities;
            else if (db == Database.FireAntSlickCharts_Combined_Unadjusted)
                db = Database.FireAntSlickCharts_Combined;
            else if (db == Database.Sharadar_Equities_OTC_Unadjusted)
                db = Database.Sharadar_Equities_OTC;

            // Only the three unadjusted databases above are redirected; any other valid database
            // is queried unchanged.
            return Api.GetDBBaseFor(db).GetUpcomingDividendList();
        }

        public static (OperationResult, List<DilutionInfo>) GetDilutionInfo(int assetId)
        {
            return Api.GetDilutionInfo(assetId);
        }

        public static (OperationResult, List<DilutionInfo>) GetDilutionInfo(string symbol)
        {
            return Api.GetDilutionInfo(symbol);
        }

        public static (OperationResult, List<DilutionTypeALTALIX>) GetDilutionTypeListALTALIX()
        {
            var resTuple = Api.GetDilutionTypeListRestricted();

            var typeALTALIX = new List<DilutionTypeALTALIX>();
            // Each restricted entry's ID and description are copied in source order.
            foreach (DilutionTypeRestrictedUsage dilRes in resTuple)
            {
                typeALTALIX.Add(new DilutionTypeALTALIX(dilRes.ID, dilRes.Description));
            }

            // Success is returned whatever the list holds, even when it is empty.
            return (OperationResult.Success, typeALTALIX);
        }

        public class DilutionTypeALTALIX
        {
            public int ID;
            public string Description;

            public DilutionTypeALTALIX(int id, string desc)
            {
                ID = id;
                Description = desc;
            }
        }
    }
}
