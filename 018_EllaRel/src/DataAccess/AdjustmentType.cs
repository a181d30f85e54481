namespace EllaRel.DataAccess
{
    /// <summary>
    /// Capital for Dilution Adjusted Based on Capital
    /// CapitalSpecial for Dilution Adjusted Based on Capital and Special Dividends
    /// None for no adjustments
    /// TotalReturn for Dilution and Dividend Adjusted
    /// </summary>
    public enum AdjustmentType
    {
        /// <summary>
        /// None is 0, the enum default, so an unset field means no adjustment.
        /// </summary>
        None,
        Capital,
        CapitalSpecial,
        TotalReturn
    }
}
