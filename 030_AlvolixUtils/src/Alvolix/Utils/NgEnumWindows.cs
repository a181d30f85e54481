using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Alvolix.Utils
{
    /// <summary>Looks through the desktop's top-level windows.</summary>
    public static class NgEnumWindows
    {
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "GetClassName")]
        private static extern int GetWindowClassName(IntPtr hWnd, StringBuilder className, int maxCount);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        /// <summary>
        /// The window class of the first visible top-level window whose title holds the
        /// application's name, for FindWindow. When no such window is open (or the desktop has no
        /// user32), the name itself is returned, which matches no window class.
        /// </summary>
        public static string GetClassName(string application)
        {
            string found = null;
            try
            {
                EnumWindows((hWnd, lParam) =>
                {
                    if (!IsWindowVisible(hWnd))
                        return true;
                    var title = new StringBuilder(256);
                    GetWindowText(hWnd, title, title.Capacity);
                    if (title.ToString().IndexOf(application, StringComparison.OrdinalIgnoreCase) < 0)
                        return true;
                    var className = new StringBuilder(256);
                    if (GetWindowClassName(hWnd, className, className.Capacity) > 0)
                        found = className.ToString();
                    return found == null;
                }, IntPtr.Zero);
            }
            catch (Exception)
            {
            }
            return found ?? application;
        }
    }
}
