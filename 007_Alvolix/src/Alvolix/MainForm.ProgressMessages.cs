/*
 * Marshals status text from any thread onto the UI thread for the form's action and progress
 * labels. Each public method checks InvokeRequired and, when needed, calls itself again through
 * Invoke, so the label is only set on the thread that owns the control.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System;
using System.IO.Compression;
using System.Web;
using System.Windows.Forms;

namespace Alvolix
{
    public partial class MainForm : Form
    {
        #region updateInfoMessage
        public void updateInfoMessage(String msg)
        {
            if (labelCurrentAction.InvokeRequired)
            {
                UpdateInfoMessageHandler d = new UpdateInfoMessageHandler(updateInfoMessage);
                // Invoke is synchronous, so the caller waits until the UI thread has shown the
                // message.
                this.Invoke(d, msg);
            }
            else
            {
                labelCurrentAction.Text = msg;
            }
        }
        #endregion
        #region SetProgressBarLabel
        public void SetProgressBarLabel(int param1, String msg)
        {
            if (lblCurrent.InvokeRequired || lblTotal.InvokeRequired)
            {
                SetProgressBarLabelCallback d = new SetProgressBarLabelCallback(SetProgressBarLabel);
                this.Invoke(d, new object[] { param1, msg });
            }
            else
            {
                // A param1 of 0 sets the current label; any other value, such as 1 or -1, sets the
                // total label.
                if (param1 == 0) lblCurrent.Text = msg;
                else lblTotal.Text = msg;
            }
        }
        #endregion
        #region Misc.
        private void ShowNewSubscriptionInformation(String msg)
        {
        }

        #endregion
    }
}
