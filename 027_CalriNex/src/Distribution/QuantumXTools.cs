namespace Distribution
{
    /// <summary>
    /// QuantumX integration tools. There is no QuantumX plug-in file to keep up to date, so the upgrade pass
    /// has nothing to do (as for XLQ, Stator and CandleScanner).
    /// </summary>
    public static class QuantumXTools
    {
        public static void EnsureAllInstallsAreUpgraded()
        {
        }
    }
}
