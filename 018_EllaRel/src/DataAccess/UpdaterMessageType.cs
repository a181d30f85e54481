namespace EllaRel.DataAccess
{
    /// <summary>
    /// These codes differ from DlStatus as they are sent from Alvolix Updater
    /// Whereas DlStatus is a status after data has been downloaded
    /// </summary>
    internal enum UpdaterMessageType
    {
        /// <summary>
        /// Starting at 1 makes the others run 2 to 5, and the default 0 matches no member.
        /// </summary>
        SuccessfulUpdate = 1,
        BadHardwareKay,
        ProgramUpgraded,
        UpdateError,
        NoSubscription
    }
}
