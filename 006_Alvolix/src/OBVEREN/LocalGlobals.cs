namespace OBVEREN
{
    /// <summary>
    /// State the start-up upgrade check leaves for the program start.
    /// </summary>
    public static class LocalGlobals
    {
        /// <summary>
        /// Files upgraded by the start-up check; -1 when the check failed, so above 0 means the
        /// program was just upgraded.
        /// </summary>
        public static int UpgradeCount = 0;
    }
}
