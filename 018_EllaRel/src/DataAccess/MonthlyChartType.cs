namespace EllaRel.DataAccess
{
    /// <summary>
    /// AllData - aggregation returns actual price of the last recorded day for each month.  The market being close or open not a factor.
    /// EstimatedHolidays - aggregation will try to estimate the last trading day of a given month if that day where a market holiday.
    /// </summary>
    public enum MonthlyChartType
    {
        /// <summary>
        /// AllData - aggregation returns actual price of the last recorded day for each month.  The market being close or open not a factor.
        /// </summary>
        AllData,
        /// <summary>
        /// EstimatedHolidays - aggregation will try to estimate the last trading day of a given month if that day where a market holiday. 
        /// </summary>
        EstimatedHolidays,
        /// <summary>
        /// Padded - the last, still open month is returned too.
        /// </summary>
        Padded
    };
}
