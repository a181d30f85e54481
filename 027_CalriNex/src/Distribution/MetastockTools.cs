namespace Distribution
{
    /// <summary>
    /// MetaStock integration tools. There is no MetaStock plug-in file to keep up to date, so the
    /// upgrade pass has nothing to do (as for XLQ, Stator and CandleScanner).
    /// </summary>
    public static class MetastockTools
    {
        public static void EnsureAllInstallsAreUpgraded()
        {
        }

        /// <summary>
        /// True when a MetaStock folder is recorded in ndu_integrations.ngdb and still exists.
        /// </summary>
        public static bool CheckRegistryForMetaStock()
        {
            return OBVEREN.Integration.AppInstalled("metastock");
        }
    }
}
