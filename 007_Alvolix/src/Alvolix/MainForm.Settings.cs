using System;
using System.Windows.Forms;
using Alvolix.Utils;

namespace Alvolix
{
    /// <summary>
    /// The settings pages: update mode and server, computer usage, program start, login, proxy and
    /// alerts. Each change is written at once to the registry (NduRegFuncs) or through G.Cfg /
    /// G.Http, under the names MainForm's constructor reads them back with. Changes made while
    /// the controls are loaded (inStartup) are not written back.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>Stored sync mode: 0 manual, 1 scheduled, 2 automatic (as the constructor reads it).</summary>
        private int SelectedSyncSetting
        {
            get
            {
                if (radioButtonUpdateMan.Checked)
                    return 0;
                if (radioButtonUpdateSched.Checked)
                    return 1;
                return 2;
            }
        }

        /// <summary>
        /// Saves the update mode and sets the page's enable states: the time only for a scheduled
        /// update, the servers only for manual updates (other modes use the default server).
        /// </summary>
        private void UpdateSettingsGUI()
        {
            int sync = SelectedSyncSetting;
            timeEditSingleUpdateTime.Enabled = (sync == 1);
            if (sync == 0)
            {
                serverSelectRDOGroupEnabledState(true);
            }
            else
            {
                serverSelectRDOGroupSetSelect(0);
                serverSelectRDOGroupEnabledState(false);
            }
            if (inStartup)
                return;

            NduRegFuncs.WriteNduTradApps("SyncSetting", sync);
            if (sync != 0)
                SaveNewServerSelectionSettings();
            if (DoDetermineNextUpdateTime != null)
                DoDetermineNextUpdateTime();
        }

        private void timeEditSingleUpdateTime_EditValueChanged(object sender, EventArgs e)
        {
            if (inStartup)
                return;
            NduRegFuncs.WriteNduTradApps("UserDefinedSyncTime", timeEditSingleUpdateTime.Time);
            if (DoDetermineNextUpdateTime != null)
                DoDetermineNextUpdateTime();
            UpdateStatusLabels();
        }

        /// <summary>The checked server button (0 default, 1..4) becomes the server tried first.</summary>
        private void SaveNewServerSelectionSettings()
        {
            RadioButton[] servers = { rdoServerDefault, rdoServer1, rdoServer2, rdoServer3, rdoServer4 };
            int nr = Array.FindIndex(servers, r => r.Checked);
            if (nr < 0)
                return;
            G.Cfg.UserSelectedServerNr = nr;
            G.Http.CurrentSvrNr = nr;
            G.Http.SaveSettings();
        }

        private void cboThreadUsage_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (inStartup)
                return;
            NduRegFuncs.WriteNduTradApps("ThreadPriority", cboThreadUsage.SelectedIndex);
        }

        private void chkRunOnWindowsStart_CheckedChanged(object sender, EventArgs e)
        {
            chkShowProgramAfterLoading.Enabled = chkRunOnWindowsStart.Checked;
            if (inStartup)
                return;
            NduRegFuncs.WriteNduTradApps("RunOnStartup", chkRunOnWindowsStart.Checked);
        }

        /// <summary>
        /// The login is saved as it is typed (the page has no visible save button). A blank user
        /// name or password is not saved; the warning shows instead.
        /// </summary>
        private void SaveLoginSettings()
        {
            if (inStartup)
                return;
            bool blank = txtUsername.Text.Trim() == "" || txtPassword1.Text == "";
            lblPasswordWarning.Visible = blank;
            btnPasswordSave.Enabled = !blank;
            if (blank)
                return;
            G.Cfg.UserName = txtUsername.Text.Trim();
            G.Cfg.Password = NgUtils.EnDeCode(txtPassword1.Text);
            G.Cfg.SavePersistentSettings();
        }

        private void btnPasswordSave_Click(object sender, EventArgs e)
        {
            SaveLoginSettings();
        }

        private void txtUsername_EditValueChanged(object sender, EventArgs e)
        {
            SaveLoginSettings();
        }

        private void txtPassword1_EditValueChanged(object sender, EventArgs e)
        {
            SaveLoginSettings();
        }

        private void btnShowPasswords_Click(object sender, EventArgs e)
        {
            bool hidden = txtPassword1.Properties.PasswordChar != '\0';
            txtPassword1.Properties.PasswordChar = hidden ? '\0' : '*';
            btnShowPasswords.Text = hidden ? "Hide Password" : "Show Password";
        }

        /// <summary>The login may have been changed by the log-in dialog (ShowPasswordBox): show the stored one.</summary>
        private void pageSettingsLogin_Enter(object sender, EventArgs e)
        {
            bool wasInStartup = inStartup;
            inStartup = true;
            try
            {
                txtUsername.Text = G.Cfg.UserName.Trim();
                txtPassword1.Text = NgUtils.EnDeCode(G.Cfg.Password);
            }
            finally
            {
                inStartup = wasInStartup;
            }
        }

        private void rdogrpProxySelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetProxyEditEnableStates(radioButtonManProxy.Checked);
            // Each button's CheckedChanged fires; only the one that is now checked saves.
            if (inStartup || !((RadioButton)sender).Checked)
                return;
            if (radioButtonNoProxy.Checked)
                G.Http.AccessType = AccessTypes.NoProxy;
            else if (radioButtonManProxy.Checked)
                G.Http.AccessType = AccessTypes.ManualProxy;
            else
                G.Http.AccessType = AccessTypes.preConfig;
            G.Http.SaveSettings();
        }

        /// <summary>The manual proxy's fields. A port outside 1..65535 is not saved.</summary>
        private void txtManualProxyURI_EditValueChanged(object sender, EventArgs e)
        {
            if (inStartup)
                return;
            decimal port = edtManualProxyPort.Value;
            if (port < 1 || port > 65535)
                return;
            G.Http.ProxyServerURI = txtManualProxyURI.Text.Trim();
            G.Http.ProxyPort = (int)port;
            G.Http.ProxyUsername = txtManualProxyUsername.Text.Trim();
            G.Http.ProxyPassword = txtManualProxyPassword.Text.Trim();
            G.Http.ProxyDomain = txtManualProxyDomain.Text.Trim();
            G.Http.SaveSettings();
        }

        private void pageSettingManualProxy_Enter(object sender, EventArgs e)
        {
            SetProxyEditEnableStates(radioButtonManProxy.Checked);
        }

        /// <summary>The manual proxy's fields can be edited only while a manual proxy is chosen.</summary>
        private void SetProxyEditEnableStates(bool enabled)
        {
            foreach (Control c in new Control[] { txtManualProxyURI, edtManualProxyPort, txtManualProxyUsername, txtManualProxyPassword, txtManualProxyDomain,
                                                  lblManualProxyUrl, lblManualProxyPort, lblManualProxyUsername, lblManualProxyPassword, lblManualProxyDomain })
            {
                c.Enabled = enabled;
            }
        }

        /// <summary>Any of the alert and balloon choices saves them all.</summary>
        private void OnPopBalloonChanged(object sender, EventArgs e)
        {
            if (inStartup)
                return;
            NduRegFuncs.WriteNduTradApps("PopUpBalloonShowOnError", chkPopBalloonOnError.Checked);
            NduRegFuncs.WriteNduTradApps("PopUpBalloonShowOnDBError", chkPopBalloonOnDBFailedUpdate.Checked);
            NduRegFuncs.WriteNduTradApps("PopUpBalloonShowOnDBUpdate", chkPopBalloonOnDBUpdate.Checked);
            NduRegFuncs.WriteNduTradApps("PopUpBalloonShowOnLowDiskSpace", chkPopBalloonOnDiskSpaceLow.Checked);
            NduRegFuncs.WriteNduTradApps("PopUpBalloonLowDiskSpaceValue", Convert.ToInt32(numDiskSpaceLowLimit.Value));
            NduRegFuncs.WriteNduTradApps("AllowPopupAlerts", chkShowAlertViaPopup.Checked);
            NduRegFuncs.WriteNduTradApps("AllowTaskbarAlerts", chkShowAlertViaTaskbar.Checked);
        }
    }
}
