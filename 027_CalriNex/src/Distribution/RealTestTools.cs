namespace Distribution
{
    /// <summary>
    /// RealTest integration tools. There is no RealTest plug-in file to keep up to date, so the upgrade pass
    /// has nothing to do (as for XLQ, Stator and CandleScanner).
    /// </summary>
    public static class RealTestTools
    {
        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }
}
