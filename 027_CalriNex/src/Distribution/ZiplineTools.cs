namespace Distribution
{
    /// <summary>
    /// Zipline integration tools. There is no Zipline plug-in file to keep up to date, so the upgrade pass
    /// has nothing to do (as for XLQ, Stator and CandleScanner).
    /// </summary>
    public static class ZiplineTools
    {
        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }
}
