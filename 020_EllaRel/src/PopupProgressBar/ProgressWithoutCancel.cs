using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PopupProgressBar
{
    /// <summary>
    /// A small modal window that runs a job on a BackgroundWorker and shows its progress, with no
    /// way to cancel it. The job reports through ReportProgress(percent, status text); the window
    /// closes itself when the job ends.
    /// </summary>
    public class ProgressWithoutCancel : Form
    {
        private ProgressBar progressBar;
        private Label lblStatus;
        private BackgroundWorker worker;
        private object argument;

        public ProgressWithoutCancel(string title, DoWorkEventHandler work, object arg)
        {
            argument = arg;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 70);
            lblStatus = new Label { Location = new Point(12, 10), Size = new Size(336, 18) };
            progressBar = new ProgressBar { Location = new Point(12, 34), Size = new Size(336, 20) };
            Controls.Add(lblStatus);
            Controls.Add(progressBar);

            worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.DoWork += work;
            worker.ProgressChanged += (s, e) =>
            {
                progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
                lblStatus.Text = e.UserState as string ?? lblStatus.Text;
            };
            worker.RunWorkerCompleted += (s, e) => Close();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            worker.RunWorkerAsync(argument);
        }
    }
}
