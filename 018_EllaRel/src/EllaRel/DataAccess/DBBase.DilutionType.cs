namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// The DilType of a Cobra dilution record. Capital changes have types below
        /// tSpecialDistribution; an accounting factor only adjusts prices.
        /// </summary>
        internal enum DilutionType : byte
        {
            tSpecialDistribution = 10,
            tAccountingFactor = 11,
        }
    }
}
