namespace Alvolix
{
    #region Enums
    /// <summary>
    /// Status codes passed back through NgCallbackHandler. Values are explicit and contiguous from
    /// 0 to 91, so a new flag belongs at the end with the next number; renumbering an existing
    /// member changes what any stored or compared integer means.
    /// </summary>
    public enum CallbackFlag
    {
        /// <summary>
        /// Zero is the default value of the enum, so an unset flag reads as a log request rather
        /// than a success or failure.
        /// </summary>
        WriteToLog = 0,
        Success = 1,
        SuccessConnect = 2,
        SuccessConnectUpgradeNONE = 3,
        SuccessConnectUpgradeFOUNDOK = 4,
        SuccessDownload = 5,
        SuccessDistribution = 6,
        SuccessDistributionNoUpdates = 7,
        /// <summary>
        /// Sits among the success codes and sends no failure of its own.
        /// </summary>
        MayDoAfterUpdatExportNow = 8,
        SuccessPartialDistribution = 9,
        SuccessThirdPartyUserDelayed = 10,
        SuccessCompact = 11,
        SuccessLogon = 12,
        FailBadUserNamePassword = 13,
        FailConnect = 14,
        FailDownload = 15,
        FailDownloadNoNewFiles = 16,
        FailUpgrade = 17,
        FailUnknown = 18,
        FailNoNetwork = 19,
        FailConnectUserCancelled = 20,
        FailNoSubscription = 21,
        WebException = 22,
        ValidUpdates = 23,
        FailConnectEXCEPTION = 24,
        FailDownloadEXCEPTION = 25,
        FailUpdateEXCEPTION = 26,
        FailLoginEXCEPTION = 27,
        FailDistributionEXCEPTION = 28,
        UserAborted = 29,
        UpdateInformationMessage = 30,
        SuccessDownloadNewDbWithDistrib = 31,
        SuccessDownloadNewDbWithNoDistrib = 32,
        StartedDownloadNewDB = 33,
        FailedDownloadNewDBEXCEPTION = 34,
        DownloadNewDBFileName = 35,
        DownloadFileName = 36,
        DistributeFileName = 37,
        DistributeIgnore = 38,
        FailedDownloadNewDB = 39,
        SystemMessage = 40,
        WarningMessage = 41,
        DownloadDataUpdateStarted = 42,
        ExportDataStarted = 43,
        ExportDataCancelled = 44,
        ExportDataFinished = 45,
        ExportDataFinishedWithErrors = 46,
        FailBadHWKey = 47,
        EnableTieOverallPBToSubPB = 48,
        DisableTieOverallPBToSubPB = 49,
        AgentIDHasChanged = 50,
        SetProgressBarLabel = 51,
        PopupWarningMessageBaloon = 52,
        StartedThirdPartySync = 53,
        SuccessThirdPartySync = 54,
        FailThirdPartyEXCEPTION = 55,
        SuccessDownloadedSingleFile = 56,
        FailedDownloadNoDiskSpace = 57,
        FoundUpgradeFiles = 58,
        EditionWarningMessage = 59,
        FlashTrayIcon = 60,
        FailedDownloadNewDBNoInternet = 61,
        FailedConnectNoInternet = 62,
        FailedUpgradeNoInternet = 63,
        FailedLoginNoInternet = 64,
        FailedDownloadNoInternet = 65,
        FinishedLogoff = 66,
        ExportDataFailed = 67,
        ExportDataPartialFail_NothingToExport = 68,
        ExportDataFailed_CannotWriteToFolder = 69,
        ExportDataPartialFail_CannotReadDatabase = 70,
        ExportDataFailed_CannotReadDatabase = 71,
        ExportDataFailed_CannotReadWatchlist = 72,
        ExportDataPartialFail_CannotReadWatchlist = 73,

        // The existing export file in 'destination' could not be overwritten/replaced because it was locked by some other process or app.
        // Note that we always export to a holding folder and the flip folder system is used to MOVE the completed export files to the 'real' destination
        // All we known is that the hidden holding folder for the current 'destination' is COMPLETE
        // The connectError (int1) parameter is the count of known non-overwritable files as detected by fileutils.TryDeleteFile(...)
        ExportDataPartialFail_WriteFileWasLocked = 74,

        /// <summary>
        /// Post-processing markers sit between the lock-related export codes, so the export
        /// failures are not one contiguous numeric range.
        /// </summary>
        StartPostProcess = 75,
        EndPostProcess = 76,

        // The existing export file in 'destination' could not be overwritten/replaced because it was locked by some other process or app
        // Note that we always export to a holding folder and the flip folder system is used to MOVE the completed export files to the 'real' destination
        // All knew is that the hidden holding folder for the current 'destination' may be INCOMPLETE so flip is impossible, files are left 'mixed' in the holding folder
        // The connectError (int1) parameter is the count of known non-overwritable files as detected by fileutils.TryDeleteFile(...)
        ExportDataFailed_WriteFileWasLocked = 77,

        // Failed - the 'destination' folder was never created - there should already have been a dlgbox - the outcome is the same as 
        //		... "ExportDataFailed"
        ExportDataFailed_WriteFolderWasLocked = 78,

        // 'Partial fail' - the 'destination' folder was never created - there should already have been a dlgbox - the outcome is the same as 
        //		... "ExportDataPartialFail_CannotReadDatabase"
        ExportDataPartialFail_WriteFolderWasLocked = 79,

        // The existing export file in 'destination' could not be overwritten/replaced because it was locked by MetaStock
        ExportDataFailed_WriteFileWasLockedByMetastock = 80,

        // The existing export file in 'destination' could not be overwritten/replaced because it was locked by MetaStock
        ExportDataPartialFail_WriteFileWasLockedByMetastock = 81,

        // The export will abort because there are some locked folders and/or files in the REAL subfolder
        ExportDataFailed_AbortedFlipDueToLocks = 82,

        // The export will not become current because there is a MIX of CURRENT and ABORTED databases
        ExportDataFailed_SomeDatabaseFailedFlipDueToLocks = 83,

        // The export will not become current because thrERE AR NOTHING except  ABORTED databases
        ExportDataFailed_AllDatabaseFailedFlipDueToLocks = 84,

        // If user do export on Metastock and MWCIW can not write on folder because is locked then a Normal partial failt should appear but only nine shows
        // whe will must add this flag for this condition
        ExportDataPartialFail_MSWriteFolderWasLocked = 85,

        // The 'destination' folder was never created - there should already have been a dlgbox
        // Pickup this flag only if the connectError (int1) parameter is not 0;
        // All other values are treated the same as "ExportDataFailed"
        ExportDataFailed_MSWriteFolderWasLocked = 86,

        // generic "FULL" fail flag when no sub-category pickup is wanted
        ExportDataFailedGenericFULL = 87,

        // generic "PARTIAL" fail flag when no sub-category pickup is wanted
        ExportDataFailedGenericPARTIAL = 88,

        /// <summary>
        /// Has no Success or Fail prefix, so any check that sorts flags by name prefix will treat
        /// it as neither.
        /// </summary>
        DownloadOfDBPaused = 89,

        /// <summary>
        /// Partial-distribution failures are told apart by which core database was corrupt.
        /// </summary>
        DistributionFailPartial_PrimaryCoreCorrupt = 90,
        DistributionFailPartial_OtherCoreCorrupt = 91,

        // Program upgrade (UpgradeProcs).
        ShowMiscStatusWindow = 92,
        AddLineToMiscStatusWindow = 93,
        CloseMiscStatusWindow = 94,
        AttemptCloseUpgradeStatusWindow = 95,
        ShowUpgradingStatusWindow = 96,
        ErrorCloseWindowFailedDownload = 97,
        UpgradeError = 98,
        DisplayNotifyIcon = 99,
        // Database download, parallel.
        DownloadStarted = 100,
        DownloadCancelled = 101,
        DownloadError = 102,
        DownloadAllFilesFinished = 103,
        DownloadHistoryNoValidDBs = 104,
        DownloadNoInternetConnectivity = 105,
        DownloadNoMissingDbs = 106,
        Error_Download_Db_Outdated = 107,
        InitialDownloadHideStatus = 108,
        InitialDownloadPercent = 109,
        initialDownloadStatusStringMessage = 110,
        LogLine = 111,
        // Database download, single thread.
        papse_DBDownLoadExternalCancel = 112,
        papse_DBDownloadFinished = 113,
        papse_DBupdateFalseNoPriceDBAvail = 114,
        papse_DNSfail = 115,
        papse_NDUdownloadFailed = 116,
        papse_addNDUsessionProblemLog = 117,
        papse_customErrorStart = 118,
        papse_downloadingDB = 119,
        papse_extractingDBlog = 120,
        papse_ndu_startlog = 121,
        papse_progressBarResetDownloadDB = 122,
        // Export runs.
        ExporterMsg = 123,
        FullExportFail = 124,
        PartialExportFail = 125,
        NoExportTasks = 126,
        OtherERROR = 127,
        UpdateExportComplete = 128,
        UserCancelledExport = 129,
        // Log-off.
        LogoffCompleteError = 130,
        // Plug-in hub progress bar.
        nducbProgressBarErrorOff = 131,
        nducbProgressBarErrorOn = 132,
        nducbProgressBarErrorOnMessageOn = 133,
        nducbSetProgressCaption = 134
    }

    #endregion

    #region Callbacks
    /// <summary>
    /// Shared callback for status reporting. Some export flags reuse param1 as a count of locked
    /// files, so each flag decides what param1 and param2 mean. The log argument chooses whether
    /// msg is also written to the log.
    /// </summary>
    public delegate void NgCallbackHandler(CallbackFlag flag, int param1, int param2, string msg, bool log);
    #endregion
}
