namespace EllaRel.DataAccess
{
    /// <summary>
    /// This enum decides how weekly pricing data is provided.
    /// 
    /// AllData - aggregation returns actual price of the last recorded day for each week.  The market being close or open not a factor.
    /// EstimatedHolidays - aggregation will try to estimate the last trading day of a given week if that day where a market holiday.
    /// </summary>
    public enum WeeklyChartType
    {
        /// <summary>
        /// AllData - aggregation returns actual price of the last recorded day for each week.  The market being close or open not a factor.
        /// </summary>
        AllData,
        /// <summary>
        /// EstimatedHolidays - aggregation will try to estimate the last trading day of a given week if that day where a market holiday. 
        /// </summary>
        EstimatedHolidays,
        /// <summary>
        /// Padded - the last, still open week is returned too.
        /// </summary>
        Padded
    };
}
