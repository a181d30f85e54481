namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// Bounds of the record status held in the low 6 bits of a price record's date. Statuses
        /// 1 to tLastPriceRecord are traded days; the statuses above it, up to tAssetInit, are
        /// padding days; 63 is dropped even from padded output.
        /// </summary>
        internal enum PriceRecordStatus
        {
            tLastPriceRecord = 14,
            tAssetInit = 62,
        }
    }
}
