using System.Windows.Forms;

namespace Alvolix.Utils
{
    /// <summary>
    /// A message box that insists: it stays on top and, when nobody answers within the given
    /// seconds, answers OK itself, so the caller goes on (retries) unless the user cancels.
    /// </summary>
    public static class NISInsistantMsgBox
    {
        public static DialogResult Show(string text, string caption, NisInsistantMsgBoxButtons buttons, NisInsistantMsgBoxStyle style, int timeoutSeconds)
        {
            return TimedMessageBox.Show(null, text, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.None, 0,
                timeoutSeconds * 1000, DialogResult.OK, true);
        }
    }
}
