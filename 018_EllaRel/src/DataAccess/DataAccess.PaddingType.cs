namespace EllaRel.DataAccess
{
    /// <summary>
    /// PaddingType
    /// </summary>
    public enum PaddingType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Reserved1
        /// </summary>
        Reserved1,
        /// <summary>
        /// Reserved2
        /// </summary>
        Reserved2,
        /// <summary>
        /// AllMarketDays
        /// </summary>
        AllMarketDays,
        /// <summary>
        /// AllWeekDays
        /// </summary>
        AllWeekDays,
        /// <summary>
        /// AllCalendarDays
        /// </summary>
        AllCalendarDays,
    };
}
