namespace Distribution
{
    /// <summary>
    /// ShareTradeTracker integration tools. There is no ShareTradeTracker plug-in file to keep up to date, so the upgrade pass
    /// has nothing to do (as for XLQ, Stator and CandleScanner).
    /// </summary>
    public static class ShareTradeTrackerTools
    {
        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }
}
