using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvolix.Utils
{
    /// <summary>
    /// The message box behind MsgBoxRF, NISInsistantMsgBox and NorMsgBoxEx: text, icon and the
    /// usual buttons, and an optional timeout after which it closes itself with a given result.
    /// </summary>
    internal static class TimedMessageBox
    {
        internal static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, int defaultButton, int timeoutMs, DialogResult? timeoutResult, bool topMost)
        {
            DialogResult[] results = ButtonResults(buttons);
            if (defaultButton < 0 || defaultButton >= results.Length)
                defaultButton = 0;

            using (var form = new Form())
            {
                form.Text = caption ?? "";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = owner == null;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                form.TopMost = topMost;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                form.Padding = new Padding(12);

                var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 2 };
                Icon sysIcon = SystemIcon(icon);
                if (sysIcon != null)
                    layout.Controls.Add(new PictureBox { Image = sysIcon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(0, 0, 12, 0) }, 0, 0);
                layout.Controls.Add(new Label { Text = text ?? "", AutoSize = true, MaximumSize = new Size(480, 0) }, 1, 0);

                var buttonPanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Right, Margin = new Padding(0, 12, 0, 0) };
                var buttonControls = new Button[results.Length];
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    buttonControls[i] = new Button { Text = results[i].ToString(), DialogResult = results[i] };
                    buttonPanel.Controls.Add(buttonControls[i]);
                }
                layout.Controls.Add(buttonPanel, 1, 1);
                form.Controls.Add(layout);
                form.AcceptButton = buttonControls[defaultButton];
                form.CancelButton = Array.IndexOf(results, DialogResult.Cancel) >= 0 ? buttonControls[Array.IndexOf(results, DialogResult.Cancel)]
                                  : results.Length == 1 ? buttonControls[0] : null;
                form.Shown += (s, e) => buttonControls[defaultButton].Focus();

                Timer timer = null;
                if (timeoutMs > 0)
                {
                    timer = new Timer { Interval = timeoutMs };
                    timer.Tick += (s, e) =>
                    {
                        timer.Stop();
                        form.DialogResult = timeoutResult ?? results[defaultButton];
                    };
                    timer.Start();
                }
                try
                {
                    return form.ShowDialog(owner);
                }
                finally
                {
                    if (timer != null)
                        timer.Dispose();
                }
            }
        }

        private static DialogResult[] ButtonResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }

        private static Icon SystemIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }
    }
}
