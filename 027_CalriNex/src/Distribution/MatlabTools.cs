namespace Distribution
{
    /// <summary>
    /// Matlab integration tools. There is no Matlab plug-in file to keep up to date, so the upgrade pass
    /// has nothing to do (as for XLQ, Stator and CandleScanner).
    /// </summary>
    public static class MatlabTools
    {
        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }
}
