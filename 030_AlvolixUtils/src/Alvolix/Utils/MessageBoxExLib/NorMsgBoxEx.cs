using System.Windows.Forms;

namespace Alvolix.Utils.MessageBoxExLib
{
    /// <summary>
    /// MessageBox.Show with an optional timeout (in milliseconds, 0 for none) after which the box
    /// closes itself with the TimeoutResult, and an optional stay-on-top flag.
    /// </summary>
    public static class NorMsgBoxEx
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButtons.OK, 0, 0, TimeoutResult.Default, false);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxExIcon icon)
        {
            return Show(owner, text, caption, buttons, icon, 0, TimeoutResult.Default, false);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxExIcon icon, bool topMost)
        {
            return Show(owner, text, caption, buttons, icon, 0, TimeoutResult.Default, topMost);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxExIcon icon)
        {
            return Show(null, text, caption, buttons, icon, 0, TimeoutResult.Default, false);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxExIcon icon, bool topMost)
        {
            return Show(null, text, caption, buttons, icon, 0, TimeoutResult.Default, topMost);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxExIcon icon, int timeoutMs)
        {
            return Show(null, text, caption, buttons, icon, timeoutMs, TimeoutResult.Default, false);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxExIcon icon, int timeoutMs, TimeoutResult timeoutResult, bool topMost)
        {
            return Show(null, text, caption, buttons, icon, timeoutMs, timeoutResult, topMost);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxExIcon icon,
            int timeoutMs, TimeoutResult timeoutResult, bool topMost)
        {
            DialogResult? onTimeout = timeoutResult == TimeoutResult.OK ? DialogResult.OK : (DialogResult?)null;
            return TimedMessageBox.Show(owner, text, caption, buttons, (MessageBoxIcon)icon, 0, timeoutMs, onTimeout, topMost);
        }
    }
}
