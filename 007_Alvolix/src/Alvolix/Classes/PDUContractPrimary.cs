namespace Alvolix.Classes
{
    /// <summary>
    /// primarysettings.cfg (XML): the settings the contract builder lays over every primary contract.
    /// </summary>
    public class PDUContractPrimary
    {
        /// <summary>Keep each contract's own months; when false every month is used.</summary>
        public bool ContractsMonthsMajor { get; set; } = true;
        public int DaysBeforeFirstNoticeDate { get; set; }
        public int DaysBeforeLastTradingDay { get; set; }
        public bool ElevateBackAdjusted { get; set; }
    }
}
