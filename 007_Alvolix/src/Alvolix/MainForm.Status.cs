using System;
using System.Windows.Forms;
using Alvolix.Utils;

namespace Alvolix
{
    /// <summary>
    /// MainForm's status and HTML setters. Like the setters beside them, each may be called from
    /// any thread and marshals itself onto the UI thread.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>The parts of the editions and bulletins box (AddToServiceInfo).</summary>
        public enum ServiceWindowSection
        {
            EditionStatus,
            EditionBulletin,
            GenericBulletin
        }

        private ToolTip statusToolTip;

        /// <summary>The hint under the status icon ("Click to fix", ...), shown as its tooltip.</summary>
        private void setStatusLabelText(string text)
        {
            if (pictureBoxStatusIcon.InvokeRequired)
            {
                SetItemCallback d = new SetItemCallback(setStatusLabelText);
                this.Invoke(d, new object[] { text });
                return;
            }
            if (statusToolTip == null)
                statusToolTip = new ToolTip(components);
            statusToolTip.SetToolTip(pictureBoxStatusIcon, text.Trim());
        }

        /// <summary>The status box on the update page (HTML).</summary>
        private void SetSystemInformationText(string html)
        {
            if (htmlSystemInfo.InvokeRequired)
            {
                SetItemCallback d = new SetItemCallback(SetSystemInformationText);
                this.Invoke(d, new object[] { html });
                return;
            }
            htmlSystemInfo.LoadDocument(html);
        }

        /// <summary>The editions and bulletins box on the update page (HTML).</summary>
        private void SetServiceInformationText(string html)
        {
            if (htmlScheduleInformation2.InvokeRequired)
            {
                SetItemCallback d = new SetItemCallback(SetServiceInformationText);
                this.Invoke(d, new object[] { html });
                return;
            }
            htmlScheduleInformation2.Text = html;
        }

        /// <summary>The server's message to the user, in the subscriber-information box.</summary>
        private void SetLabelSystemMessage(string text)
        {
            if (htmlSubscriberInformation.InvokeRequired)
            {
                SetItemCallback d = new SetItemCallback(SetLabelSystemMessage);
                this.Invoke(d, new object[] { text });
                return;
            }
            htmlSubscriberInformation.Text = text;
        }

        private void SetLabelProgramVersion(string text)
        {
            if (lblProgramVersion.InvokeRequired)
            {
                SetItemCallback d = new SetItemCallback(SetLabelProgramVersion);
                this.Invoke(d, new object[] { text });
                return;
            }
            lblProgramVersion.Text = text;
        }

        /// <summary>
        /// Enables or disables the buttons that change databases or export tasks, which must not
        /// run while an update or export is in progress.
        /// </summary>
        private void setControlsEnableState(bool enabled)
        {
            if (this.InvokeRequired)
            {
                GenericBoolHandler d = new GenericBoolHandler(setControlsEnableState);
                this.Invoke(d, new object[] { enabled });
                return;
            }
            foreach (Control c in new Control[] { btnDBPause, btnDBDelete, btnDBDownload, btnCleanupDatabase, btnBrowseForDB,
                                                  btnExportTaskCreate, btnExportTaskDelete, btnExportTaskRename, btnExportTaskClone,
                                                  btnExportTaskEdit, btnExportTaskPauseUnpause, btnExportTaskRun })
            {
                c.Enabled = enabled;
            }
        }

        /// <summary>The editions box takes the same font as the other HTML panels once loaded.</summary>
        private void HtmlPanelsReadyStateChanged(object sender, onlyconnect.ReadyStateChangedEventArgs e)
        {
            if (sender is onlyconnect.HtmlEditor && (e.ReadyState == "complete"))
            {
                (sender as onlyconnect.HtmlEditor).HtmlDocument2.CreateStyleSheet("", 0).SetCssText("body {font-family: Tahoma; font-size: 8.25pt} td {font-family: Tahoma; font-size: 8.25pt} ");
            }
        }

        /// <summary>Starts the blinking "new message" label in the subscriber-information box.</summary>
        private void EnablePersonaMessageTimer()
        {
            personalMessageFlasherVisible = false;
            timerPersonalMessageFlasher.Enabled = true;
        }

        /// <summary>
        /// Closes the program for a restart (NduGlobals.RequireRestart is set before): the
        /// controller's ExitProgram when one listens, else the application ends.
        /// </summary>
        private void ForceProgramClose()
        {
            if (ExitProgram != null)
                ExitProgram();
            else
                Application.Exit();
        }
    }
}
