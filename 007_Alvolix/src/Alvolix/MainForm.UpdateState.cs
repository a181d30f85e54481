/*
 * Turns one update-cycle state into what the main window shows: a status message, the short action
 * label beneath it and the status icon. Calls from worker threads are re-sent to the UI thread
 * before any control is touched. On the UI thread the method first builds a shared suffix `t` from
 * two independent warnings: a stored runtime-library upgrade flag and a low-disk-space flag. It
 * then runs one long if/else chain on `CurrentState`, and the first matching branch sets the text,
 * label and icon. The runtime-library and disk-space checks run last and can replace the icon the
 * branch chose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Alvolix.Exporter;
using Alvolix.Flags;

namespace Alvolix;

public partial class MainForm : Form
{
    /// <summary>
    /// Reached both from background update code and from the UI thread. When re-invoked through the
    /// delegate, the method runs again on the UI thread and takes the else branch.
    /// `CurrentStateOverrideMessage` is only used by the two export-failed-with-message states.
    /// Every other state ignores it, so callers may pass null or an empty string for them.
    /// </summary>
    public void SetLabelStatusTop(UpdateStateType CurrentState, string CurrentStateOverrideMessage)
    {
        // Only assigned on the cross-thread path; the UI-thread path never reads it.
        MainForm.SetItemCallbackState method = null;
        // Both controls are checked because both are written below. If either one needs
        // marshalling, the whole update moves to the UI thread, so the text and the icon change
        // together in one pass.
        if (this.groupStatusTop.InvokeRequired || this.pictureBoxStatusIcon.InvokeRequired)
        {
            method = new SetItemCallbackState(SetLabelStatusTop);
            // Control.Invoke is synchronous. The worker thread blocks until the UI thread has
            // finished the nested call with the same two arguments, so state updates from one
            // worker are shown in the order they were sent.
            Invoke(method, CurrentState, CurrentStateOverrideMessage);
        }
        else
        {
            // Suffix appended to most messages in the chain. It starts empty and gains the
            // runtime-library warning, the disk-space warning, both or neither. If neither warning
            // applies, concatenating it adds nothing.
            string t = "";
            // Kept outside the block below because the icon override near the end also needs it.
            // It stays false whenever `G.Cfg.MSVCCHeckPassed` is true, so a passed check skips
            // both the stored-flag read and the later red-icon override.
            bool msvcNeedsUpgrade = false;
            if (!G.Cfg.MSVCCHeckPassed)
            {
                // The stored value is read with a default of false and converted with
                // Convert.ToBoolean. Unlike the disk-space threshold read below, this conversion
                // is not wrapped in try/catch, so a stored value that cannot be converted throws
                // out of this method before any control is updated.
                msvcNeedsUpgrade = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("MSCVNeedsUpgrade", false));
                if (msvcNeedsUpgrade)
                {
                    // The text uses `</br>`, font and anchor tags, so `SetSystemInformationText`
                    // must render markup. Starting `t` with a break puts the warning on its own
                    // line after whatever state message it is appended to.
                    t = "</br><font color='red'>Some Microsoft C++ runtime libraries that are required to support the AmiBroker plugin could no longer be accessed and need to be replaced.</br>You can find links for these libraries at the Alvolix Data website <A HREF=\"https://vendor-downloads.example/downloads.php\" target=\"other\">https://vendor-downloads.example/downloads.php</A>. </font>";
                }
            }

            // This flag is raised elsewhere. Here it only adds a message and, at the end, possibly
            // changes the icon. The threshold shown is re-read on every call, so a changed setting
            // appears the next time the status is refreshed.
            if (DiskSpaceWarningFired)
            {
                // Fallback threshold in gigabytes. It is used when the stored value is missing
                // (the read's own default is also 5) or cannot be converted.
                int thresholdGb = 5;
                try
                {
                    // Example: a stored value of 12 converts to 12 and is shown as "12 GB". A
                    // stored value that Convert.ToInt32 cannot parse throws, and the catch below
                    // restores 5.
                    var configuredThreshold = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("PopUpBalloonLowDiskSpaceValue", 5));
                    // Only the upper end is clamped. A stored 50 is shown as 30 GB, while values
                    // of 30 or less, including 0 or negatives, are shown exactly as read.
                    if (configuredThreshold > 30)
                    {
                        configuredThreshold = 30;
                    }

                    // The clamped value is assigned only after the conversion succeeds, so a
                    // failed read never leaves a half-set value.
                    thresholdGb = configuredThreshold;
                }
                catch
                {
                    // Swallows any failure from the read or the conversion, so a bad setting
                    // cannot stop the status panel from updating.
                    thresholdGb = 5;
                }

                // Only the drive root of `G.Cfg.NgzPth` is named. For example, a path under "D:\"
                // gives "drive D:\". If the path is null, Path.GetPathRoot returns null and the
                // concatenation leaves the drive name blank instead of throwing.
                t = t + "</br><font color='red'>Warning! Free disk space on drive " + Path.GetPathRoot(G.Cfg.NgzPth) + " has fallen beneath the threshold of " + thresholdGb + " GB, as defined under Settings > Alerts</font>";
            }

            // States are tested in sequence and only the first match runs. A value with no branch
            // leaves the message, label and icon as they were, apart from the two overrides after
            // the chain.
            if (CurrentState == UpdateStateType.exportFailed_Full_WithMessage)
            {
                // The caller's override text is inserted straight after the fixed opening with no
                // separator. Any spacing or `</br>` between them has to come from
                // `CurrentStateOverrideMessage` itself.
                SetSystemInformationText("There was a problem with running Export!" + CurrentStateOverrideMessage + "</br>See Information > Activity Log for details." + t);
                setStatusLabelText("\n\n\nClick to fix");
                // A full export failure gets the red icon. The partial variant in the next branch
                // uses the same message but the warning icon and a Warning overlay, so severity
                // can only be told apart by the icon.
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
                // Alerts only when the window cannot be seen. The taskbar button is flashed and
                // given an overlay icon so the failure is noticed while minimised. A visible
                // window gets neither, since the panel change is enough.
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                }
            }
            else if (CurrentState == UpdateStateType.exportFailed_Partial_WithMessage)
            {
                // Same message format as the full-failure branch. Only the icon and the overlay
                // level differ.
                SetSystemInformationText("There was a problem with running Export!" + CurrentStateOverrideMessage + "</br>See Information > Activity Log for details." + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Warning);
                }
            }
            else if (CurrentState == UpdateStateType.couldNotConnect_Network)
            {
                // Network and server connection failures append `t` like the other failure states,
                // so the runtime-library and disk-space warnings stay visible during repeated
                // retries.
                SetSystemInformationText("Unable to connect to the Internet!" + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                }
            }
            else if (CurrentState == UpdateStateType.downloadFailedNoDiskSpace)
            {
                SetSystemInformationText("There was not enough disk space to perform an update!" + t);
                // The label says "retry" rather than "fix" here and for the hardware-key and
                // user-abort states. Each branch sets only the text of the label; what a click
                // does is handled elsewhere.
                setStatusLabelText("\n\n\nClick to retry");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                }
            }
            else if (CurrentState == UpdateStateType.couldNotConnect_BadHWKey)
            {
                // The message spans two lines via `</br>` and reports that the account has reached
                // its limit of concurrent installations. The window is flashed only when it is not
                // visible.
                SetSystemInformationText("No more hardware keys available for this account.</br>The log-in that you used has already registered the maximum number of concurrent installations allowed." + t);
                setStatusLabelText("\n\n\nClick to retry");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                }
            }
            else if (CurrentState == UpdateStateType.inProgress_SuccessDownloadingDB)
            {
                // None of the in-progress branches, from here to the distribution branch, append
                // `t` or set an icon. While an update runs, the suffix warnings are hidden and the
                // icon keeps whatever the previous state set.
                SetSystemInformationText("Successfully downloaded new database.");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_StartedThirdParty)
            {
                SetSystemInformationText("Started synchronizing databases...  Do not open any analysis applications whilst this is in progress.");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_startedDownloadingDB)
            {
                // Shares its text with the later `inProgress_DownloadingDB` branch, so two
                // different state values display the same message.
                SetSystemInformationText("Downloading database file(s)...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.failedUnableToDownloadDB)
            {
                // Unlike the download-failed branch further down, this red-icon failure neither
                // flashes the window nor sets a taskbar overlay. The same is true of the two
                // server-connection branches that follow.
                SetSystemInformationText("Unable to download a new database!" + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.couldNotConnect_Server)
            {
                SetSystemInformationText("Unable to connect to the Server. Please try again later." + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.couldNotConnect_UserAborted)
            {
                SetSystemInformationText("Unable to connect to the Server, retries aborted." + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.failedCouldNotLogin)
            {
                // Each listed `LoginFailReason` code gets its message from
                // CobraExtraTools.GetDisplayData, called with a null second argument, and an Error
                // overlay. Any other code, including 0 or a value not in the list, falls to the
                // generic text with only a Warning overlay.
                if (G.Cfg.LoginFailReason == -3)
                {
                    // The six coded sub-branches make identical calls and differ only in the code
                    // they test. The code chooses which branch runs, while the text itself comes
                    // from GetDisplayData for this state.
                    SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                    if (!IsMainFormVisibleToUser)
                    {
                        FlashWindowEx(this);
                        SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                    }
                }
                else if (G.Cfg.LoginFailReason == -4)
                {
                    SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                    if (!IsMainFormVisibleToUser)
                    {
                        FlashWindowEx(this);
                        SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                    }
                }
                else if (G.Cfg.LoginFailReason == -5)
                {
                    SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                    if (!IsMainFormVisibleToUser)
                    {
                        FlashWindowEx(this);
                        SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                    }
                }
                else if (G.Cfg.LoginFailReason == -6)
                {
                    SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                    if (!IsMainFormVisibleToUser)
                    {
                        FlashWindowEx(this);
                        SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                    }
                }
                else if (G.Cfg.LoginFailReason == -7)
                {
                    SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                    if (!IsMainFormVisibleToUser)
                    {
                        FlashWindowEx(this);
                        SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                    }
                }
                else if (G.Cfg.LoginFailReason == -2)
                {
                    SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                    if (!IsMainFormVisibleToUser)
                    {
                        FlashWindowEx(this);
                        SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                    }
                }
                else
                {
                    // Fallback for unlisted failure codes. The message does not say why the login
                    // failed.
                    SetSystemInformationText("Last update attempt was not successful." + t);
                    if (!IsMainFormVisibleToUser)
                    {
                        FlashWindowEx(this);
                        // Only the overlay is softer here. The icon set after this if/else is
                        // still red, as in the coded cases.
                        SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Warning);
                    }
                }

                // Applies to every login-failure sub-case, so the label and icon are set once
                // after the inner chain instead of in each sub-branch.
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.distributionFailed)
            {
                // Sets the label and alerts before setting the icon. The order does not matter
                // because nothing between them reads the icon.
                SetSystemInformationText("Last distribution attempt failed!" + t);
                setStatusLabelText("\n\n\nClick to fix");
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.primaryCoreDBCorruptAfterRestart)
            {
                // All three corrupt-database states take their text from GetDisplayData and show
                // the warning icon with a Warning overlay, not the red icon.
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Warning);
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.primaryCoreDBCorrupt)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Warning);
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.secondaryCoreDBCorrupt)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Warning);
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.thirdPartyFailed)
            {
                // Synchronization failure uses fixed text and the red icon but no window alert.
                // The second `thirdPartyFailed` test further down the chain is never reached for
                // this value, because this branch matches first.
                SetSystemInformationText("Last synchronization attempt failed!" + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.downloadFailed)
            {
                // Download failure is one of the failure states that alerts through the taskbar
                // when the window is hidden.
                SetSystemInformationText("Last download attempt failed!" + t);
                setStatusLabelText("\n\n\nClick to fix");
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.failedNoSubscription)
            {
                // The subscription failure alerts the same way as a download failure.
                SetSystemInformationText("No valid subscription found" + t);
                setStatusLabelText("\n\n\nClick to fix");
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.inProgress)
            {
                // Generic start-of-cycle state. The `inProgress_*` values that follow report later
                // steps of the same cycle.
                SetSystemInformationText("Connecting to the Internet...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_ConnectSuccess)
            {
                SetSystemInformationText("Successfully connected to Server...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_LoggedOn)
            {
                SetSystemInformationText("Logged on...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_ConnectSuccess)
            {
                SetSystemInformationText("Successfully connected, checking for new data and files...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_UpgradesFound)
            {
                // Announces that application files, not data, are being downloaded.
                SetSystemInformationText("Application updates were found - downloading files...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_LookingForDataUpdates)
            {
                SetSystemInformationText("Looking for new data updates...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_DownloadingDataUpdates)
            {
                SetSystemInformationText("Downloading data updates...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_PostProcess)
            {
                SetSystemInformationText("Performing Post Processing...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_ExportingData)
            {
                SetSystemInformationText("Exporting data...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_DownloadingDB)
            {
                SetSystemInformationText("Downloading database file(s)...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.inProgress_Distributing)
            {
                SetSystemInformationText("Distributing data updates...");
                setStatusLabelText("\n\n\nClick to cancel");
            }
            else if (CurrentState == UpdateStateType.noFileToDownload)
            {
                // Starts from the default text and green icon.
                // AdjustAlvolixMessageToHandleCorruptDatabases may replace either one by ref
                // before they are applied, so both must be set only after that call.
                var SysInfoMessage = "No new updates were found during the last check.";
                var bitmap = Properties.Resources.green_button;
                CobraExtraTools.AdjustAlvolixMessageToHandleCorruptDatabases(CurrentState, ref SysInfoMessage, ref bitmap);
                // The suffix is appended after the adjustment call, so the runtime-library and
                // disk-space warnings still appear when a corrupt-database message replaces the
                // default.
                SetSystemInformationText(SysInfoMessage + t);
                // Uses the bitmap returned by ref, which may no longer be the green default.
                pictureBoxStatusIcon.BackgroundImage = bitmap;
                // In manual mode the label invites a check. In scheduled or automatic mode it is
                // cleared, because updates start on their own. The same two-way choice is repeated
                // in every success and export-result branch below.
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }
            }
            else if (CurrentState == UpdateStateType.noFileToDownloadButSomeDBMissing)
            {
                // The icon stays green even though the label asks the user to fix something.
                SetSystemInformationText("No new updates were found during the last check.</br>Some databases were not checked – they may have been paused or otherwise made inaccessable." + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.green_button;
            }
            else if (CurrentState == UpdateStateType.noFileToDownloadButSomeDBOutOfDate)
            {
                // Same message base as above but with the warning icon, because out-of-date
                // databases count as more serious than unchecked ones.
                SetSystemInformationText("No new updates were found during the last check.</br>Some databases are out of date by more than 6 months." + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.notStarted)
            {
                // Mode taken from the radio buttons: 0 (manual) by default, 1 if the scheduled
                // button is checked, 2 if the automatic one is. The scheduled button is tested
                // first, so it wins if both report checked.
                var updateMode = 0;
                if (radioButtonUpdateSched.Checked)
                {
                    updateMode = 1;
                }
                else if (radioButtonUpdateAuto.Checked)
                {
                    updateMode = 2;
                }

                if (updateMode is < 0 or > 2)
                {
                    updateMode = 2;
                }

                // Example: with automatic selected, `updateMode` is 2 and the else branch shows
                // "Waiting for next automatic update." with the force-update label.
                if (updateMode == 0)
                {
                    SetSystemInformationText("Program is ready to update." + t);
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else if (updateMode == 1)
                {
                    SetSystemInformationText("Waiting for next scheduled update. " + t);
                    setStatusLabelText("\n\n\nClick to force an update now");
                }
                else
                {
                    SetSystemInformationText("Waiting for next automatic update." + t);
                    setStatusLabelText("\n\n\nClick to force an update now");
                }

                // The idle state always shows green, whatever the mode.
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.green_button;
            }
            else if (CurrentState == UpdateStateType.success_ThirdParty)
            {
                // Successful synchronization uses fixed text and a green icon. Unlike a plain
                // success, it makes no corrupt-database adjustment.
                SetSystemInformationText("Last synchronization attempt was successful." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.green_button;
            }
            else if (CurrentState == UpdateStateType.success)
            {
                // Same pattern as the no-file branch: default text and green icon, then
                // CobraExtraTools may replace both for this state before they are applied.
                var SysInfoMessage = "Last update attempt was successful.";
                var bitmap = Properties.Resources.green_button;
                CobraExtraTools.AdjustAlvolixMessageToHandleCorruptDatabases(CurrentState, ref SysInfoMessage, ref bitmap);
                SetSystemInformationText(SysInfoMessage + t);
                pictureBoxStatusIcon.BackgroundImage = bitmap;
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }
            }
            else if (CurrentState == UpdateStateType.success_Export)
            {
                // Export results from here down keep the manual-mode label logic and differ only
                // in message and icon. Red is used for full failures and warning for partial or
                // nothing-to-do results.
                SetSystemInformationText("Last Export attempt was successful." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.green_button;
            }
            else if (CurrentState == UpdateStateType.success_PartialExport)
            {
                // A partial export keeps the warning icon and gives the likely causes in the
                // message.
                SetSystemInformationText("Last Export attempt was only partly successful.</br>See Information > Activity Log for details.</br>An export task can fail in part if a database or watchlist included in the task cannot be found, or the file cannot be accessed." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.exportFailed)
            {
                // A full export failure tells the user to check the activity log for per-task
                // details.
                SetSystemInformationText("Last Export attempt failed!</br>See Information > Activity Log for details.</br>An export task can fail entirely if no database or watchlist included in the task can be found or accessed." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.exportFailed_NothingToExport)
            {
                // Nothing was exported because no active tasks exist. This is reported with a
                // warning icon, not red.
                SetSystemInformationText("\"Run Export Task(s)\" was attempted, but no active tasks were found.\nA tick-box under Settings > Update Mode may have been ticked accidentally, or ndu.trigger run with the EXPORT parameter, but no export jobs actually exist.\nIf not, check under Tools > Export Task Manager to see whether at least one active task still exists." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.exportFailed_UnableToWriteToDestFolder)
            {
                // Reports that the destination folder could not be written to. Red icon.
                SetSystemInformationText("Last Export attempt failed!</br>The Destination folder could not be accessed. This can happen, for instance, if the folder no longer has write permission." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.exportFailed_DatabaseCouldNotBeAccessed)
            {
                SetSystemInformationText("Last Export attempt failed!</br>See Information > Activity Log for details.\nAn export task can fail entirely if a database or watchlist included in the task cannot be found, or the file cannot be accessed." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Full_AbortedDueToFlipLocks)
            {
                SetSystemInformationText("Last Export attempt aborted!</br>See Information > Activity Log for details.\nAn MS Format export task is aborted (does not even start) if a requested folder restructure can't proceed. This may be due to an existing output file being locked or an an exiting output folder being inaccessible." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Full_FailedDueToFlipLocks)
            {
                SetSystemInformationText("Last Export attempt failed!</br>See Information > Activity Log for details.\n(TEMPTEMP) Export partially failed exporting databases that were requested to flip since files were locked." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Partial_FailedDueToFlipLocks)
            {
                SetSystemInformationText("Last Export attempt failed in part!</br>See Information > Activity Log for details.\n(TEMPTEMP) Export partially failed exporting databases that were requested to flip since files were locked." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Partial_DatabaseCouldNotBeAccessed)
            {
                SetSystemInformationText("Last Export attempt was only partly successful.</br>See Information > Activity Log for details.</br>An export task can fail in part if a database or watchlist included in the task cannot be found, or the file cannot be accessed." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.exportFailed_WatchlistCouldNotBeAccessed)
            {
                SetSystemInformationText("Last Export attempt failed!</br>See Information > Activity Log for details.</br>An export task can fail entirely if no database or watchlist included in the task can be found or accessed." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Partial_WatchlistCouldNotBeAccessed)
            {
                SetSystemInformationText("Last Export attempt was only partly successful.</br>See Information > Activity Log for details.</br>An export task can fail in part if a database or watchlist included in the task cannot be found, or the file cannot be accessed." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Partial_FileWasLocked)
            {
                // The ASCII export messages separate partial from full failure by whether some or
                // all existing files could not be cleared. The icon follows that split: warning
                // here, red in the full variant.
                SetSystemInformationText("Last Export attempt failed in part - at least one existing file was skipped.</br>See Information > Activity Log for details.</br>An ASCII format export task can fail in part if an existing file can't be cleared. Make sure that no existing files in the output folder are open and try the export again." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Full_FileWasLocked)
            {
                SetSystemInformationText("Last Export attempt failed - all existing files were skipped.</br>See Information > Activity Log for details.</br>An ASCII format export task can fail entirely if no existing file can be cleared. Make sure that all existing files in the output folder are closed and try the export again." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Partial_FolderWasLocked)
            {
                SetSystemInformationText("Last Export attempt was only partly successful.</br>See Information > Activity Log for details.</br>An export task can fail in part if an existing output folder cannot be accessed." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Full_FolderWasLocked)
            {
                // Full failure for an MS-format export whose output data file could not be
                // cleared; the message suggests a reboot.
                SetSystemInformationText("Last Export attempt failed!</br>See Information > Activity Log for details.</br>An MS format export task can fail entirely if an existing data file in the output folder cannot be cleared. Try a machine reboot to free any locked files." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Partial_MSFolderWasLocked)
            {
                SetSystemInformationText("Last Export attempt was only partly successful.</br>See Information > Activity Log for details.</br>An MS format export task can fail in part if an existing data file in an output folder can't be cleared. Try a machine reboot to free any locked files." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Full_MSFolderWasLocked)
            {
                SetSystemInformationText("Last Export attempt failed!</br>See Information > Activity Log for details.</br>An MS format export task can fail if an existing data file in the output folder can't be cleared. Try a machine reboot to free any locked files." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Partial_FolderWasLockedByMetastock)
            {
                // Covers an output folder held open by another charting or analysis program.
                // Partial results show the warning icon, and the full variant that follows shows
                // red.
                SetSystemInformationText("Last Export attempt was only partly successful.</br>See Information > Activity Log for details.</br>An MS format export task can fail in part if an output folder is currently being accessed by a charting/analysis application. Make sure that any application that can access the data is closed and then try the export again." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.exportFailed_Full_FolderWasLockedByMetastock)
            {
                SetSystemInformationText("Last Export attempt failed!</br>See Information > Activity Log for details.</br>An MS format export task can fail entirely if the output folder is currently being accessed by a charting/analysis application. Make sure that any application that can access the data is closed and then try the export again." + t);
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }

                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.successNoUpdates)
            {
                // Third state that goes through AdjustAlvolixMessageToHandleCorruptDatabases, so
                // its text and icon can also be replaced before display.
                var SysInfoMessage = "Last update attempt found no updates.";
                var bitmap = Properties.Resources.green_button;
                CobraExtraTools.AdjustAlvolixMessageToHandleCorruptDatabases(CurrentState, ref SysInfoMessage, ref bitmap);
                SetSystemInformationText(SysInfoMessage + t);
                pictureBoxStatusIcon.BackgroundImage = bitmap;
                if (radioButtonUpdateMan.Checked)
                {
                    setStatusLabelText("\n\n\nClick to look for updates");
                }
                else
                {
                    setStatusLabelText("");
                }
            }
            else if (CurrentState == UpdateStateType.successButSomePriceDBMissing)
            {
                // The "success but" and "no updates but" states all take their text from
                // GetDisplayData. Only the icon and label are chosen here.
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.successButSomeCoreDBMissing)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.successButSomeDBHalted)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.successButSomeDBSetToPaused)
            {
                // Paused databases keep the green icon, while halted, missing and out-of-date ones
                // get the warning icon. The "Click to fix" label is shown either way.
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.green_button;
            }
            else if (CurrentState == UpdateStateType.successButSomeDBOutOfDate)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.successButSomeNgzsNotProcessed)
            {
                // Unprocessed files ask for another attempt instead of a fix. Warning icon.
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to try again");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.successNoUpdatesSomeCoreDBMissing)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.successNoUpdatesSomePriceDBMissing)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.successNoUpdatesSomeDBHalted)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.successNoUpdatesSomeDBSetToPaused)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.green_button;
            }
            else if (CurrentState == UpdateStateType.successNoUpdatesSomeDBOutOfDate)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.prepareFailed)
            {
                // A preparation failure shows the red icon with text from GetDisplayData.
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.thirdPartyFailed)
            {
                SetSystemInformationText(CobraExtraTools.GetDisplayData(CurrentState, null).SysInfoMessage + t);
                setStatusLabelText("\n\n\nClick to fix");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
            }
            else if (CurrentState == UpdateStateType.userAborted)
            {
                // A user-cancelled update shows the warning icon and a retry label.
                SetSystemInformationText("Update attempt cancelled by user." + t);
                setStatusLabelText("\n\n\nClick to retry");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }
            else if (CurrentState == UpdateStateType.userAbortedExport)
            {
                // A user-cancelled export is handled the same way as a cancelled update.
                SetSystemInformationText("Export attempt cancelled by user." + t);
                setStatusLabelText("\n\n\nClick to retry");
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
            }

            // Runs after the chain, so a pending runtime-library upgrade sets the red icon over
            // whatever the branch chose, as long as no update is running. During an update the
            // warning text may still be in `t`, but the icon and alerts are left alone.
            if (msvcNeedsUpgrade && !IsUpdating)
            {
                // Replaces the icon chosen by the branch, including green success icons.
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.red_button;
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Error);
                }

                // Triggered from here only when the runtime-library flag is set and no update is
                // running.
                CheckForBalloonMessages();
            }

            // Runs last, so when its condition holds it decides the final icon. It needs the
            // disk-space flag to be set and no update to be running.
            if (DiskSpaceWarningFired && !IsUpdating && pictureBoxStatusIcon.BackgroundImage != Properties.Resources.red_button)
            {
                // Shows the warning icon. If the window is hidden, it also flashes the taskbar and
                // sets a Warning overlay, matching the severity of the disk-space message in `t`.
                pictureBoxStatusIcon.BackgroundImage = Properties.Resources.warning;
                if (!IsMainFormVisibleToUser)
                {
                    FlashWindowEx(this);
                    SetMinimisedTaskbarErrorState(MainForm.OverlayIcon.Warning);
                }
            }
        }
    }
}
