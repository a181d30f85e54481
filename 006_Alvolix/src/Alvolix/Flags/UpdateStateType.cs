namespace Alvolix.Flags
{
    /// <summary>
    /// The state of the last or current update run, which picks the status text, icon and alert
    /// the main window shows. notStarted is the default.
    /// </summary>
    public enum UpdateStateType
    {
        // Before and during an update run.
        notStarted,
        inProgress,
        inProgress_ConnectSuccess,
        inProgress_LoggedOn,
        inProgress_UpgradesFound,
        inProgress_LookingForDataUpdates,
        inProgress_DownloadingDataUpdates,
        inProgress_Distributing,
        inProgress_PostProcess,
        inProgress_startedDownloadingDB,
        inProgress_DownloadingDB,
        inProgress_SuccessDownloadingDB,
        inProgress_StartedThirdParty,
        inProgress_ExportingData,
        // Sign-in and connection failures.
        couldNotConnect_Network,
        couldNotConnect_Server,
        couldNotConnect_BadHWKey,
        couldNotConnect_UserAborted,
        failedCouldNotLogin,
        failedNoSubscription,
        userAborted,
        prepareFailed,
        // Update results.
        success,
        successNoUpdates,
        successButSomeDBOutOfDate,
        successButSomeDBHalted,
        successButSomeDBSetToPaused,
        successButSomeCoreDBMissing,
        successButSomePriceDBMissing,
        successButSomeNgzsNotProcessed,
        successNoUpdatesSomeDBOutOfDate,
        successNoUpdatesSomeDBHalted,
        successNoUpdatesSomeDBSetToPaused,
        successNoUpdatesSomeCoreDBMissing,
        successNoUpdatesSomePriceDBMissing,
        noFileToDownload,
        noFileToDownloadButSomeDBMissing,
        noFileToDownloadButSomeDBOutOfDate,
        downloadFailed,
        downloadFailedNoDiskSpace,
        distributionFailed,
        failedUnableToDownloadDB,
        // Database corruption found.
        primaryCoreDBCorrupt,
        primaryCoreDBCorruptAfterRestart,
        secondaryCoreDBCorrupt,
        // Plug-in synchronisation.
        success_ThirdParty,
        thirdPartyFailed,
        // Export runs.
        success_Export,
        success_PartialExport,
        userAbortedExport,
        exportFailed,
        exportFailed_NothingToExport,
        exportFailed_UnableToWriteToDestFolder,
        exportFailed_DatabaseCouldNotBeAccessed,
        exportFailed_WatchlistCouldNotBeAccessed,
        exportFailed_Full_WithMessage,
        exportFailed_Full_FileWasLocked,
        exportFailed_Full_FolderWasLocked,
        exportFailed_Full_FolderWasLockedByMetastock,
        exportFailed_Full_MSFolderWasLocked,
        exportFailed_Full_AbortedDueToFlipLocks,
        exportFailed_Full_FailedDueToFlipLocks,
        exportFailed_Partial_WithMessage,
        exportFailed_Partial_DatabaseCouldNotBeAccessed,
        exportFailed_Partial_WatchlistCouldNotBeAccessed,
        exportFailed_Partial_FileWasLocked,
        exportFailed_Partial_FolderWasLocked,
        exportFailed_Partial_FolderWasLockedByMetastock,
        exportFailed_Partial_MSFolderWasLocked,
        exportFailed_Partial_FailedDueToFlipLocks
    }
}
