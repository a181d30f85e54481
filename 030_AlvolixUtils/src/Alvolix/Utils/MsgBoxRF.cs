using System.Windows.Forms;

namespace Alvolix.Utils
{
    /// <summary>A message box that answers with its default button when nobody answers in time.</summary>
    public static class MsgBoxRF
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, int timeoutMs)
        {
            int index = defaultButton == MessageBoxDefaultButton.Button2 ? 1 : defaultButton == MessageBoxDefaultButton.Button3 ? 2 : 0;
            return TimedMessageBox.Show(null, text, caption, buttons, icon, index, timeoutMs, null, true);
        }
    }
}
