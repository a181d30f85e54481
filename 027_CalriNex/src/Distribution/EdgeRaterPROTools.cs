namespace Distribution
{
    /// <summary>
    /// EdgeRaterPRO integration tools. There is no EdgeRaterPRO plug-in file to keep up to date, so the upgrade pass
    /// has nothing to do (as for XLQ, Stator and CandleScanner).
    /// </summary>
    public static class EdgeRaterPROTools
    {
        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }
}
