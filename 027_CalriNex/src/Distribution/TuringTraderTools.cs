namespace Distribution
{
    /// <summary>
    /// TuringTrader integration tools. There is no TuringTrader plug-in file to keep up to date, so the upgrade pass
    /// has nothing to do (as for XLQ, Stator and CandleScanner).
    /// </summary>
    public static class TuringTraderTools
    {
        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }
}
