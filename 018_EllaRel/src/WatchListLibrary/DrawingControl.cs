/*
 * Pauses and resumes painting of a control by sending the Win32 WM_SETREDRAW message to its window
 * handle; callers pair SuspendDrawing with ResumeDrawing around bulk changes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EllaRel.WatchListLibrary
{
    internal static class DrawingControl
    {
        private const Int32 WM_SETREDRAW = 11;

        [DllImport("user32.dll")]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 wMsg, bool wParam, Int32 lParam);

        public static void SuspendDrawing(this Control parent)
        {
            if (parent != null)
            {
                SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
            }
        }

        public static void ResumeDrawing(this Control parent)
        {
            if (parent != null)
            {
                SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
                // Re-enabling redraw does not by itself repaint what changed while drawing was
                // paused, so Refresh forces an immediate full repaint.
                parent.Refresh();
            }
        }
    }
}
