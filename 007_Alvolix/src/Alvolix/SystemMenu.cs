using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Alvolix
{
    /// <summary>
    /// A window's system menu (the menu of its title-bar icon), to which commands can be added.
    /// A chosen command arrives in the window's WndProc as WM_SYSCOMMAND with its id. Linux
    /// desktops have no system menu to add to (no user32 under Mono): there FromForm throws
    /// NotSupportedException, which the window's caller logs.
    /// </summary>
    public class SystemMenu
    {
        private const int MF_STRING = 0x0;
        private const int MF_SEPARATOR = 0x800;

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool AppendMenu(IntPtr hMenu, int uFlags, int uIDNewItem, string lpNewItem);

        private readonly IntPtr menu;

        private SystemMenu(IntPtr menu)
        {
            this.menu = menu;
        }

        public static SystemMenu FromForm(Form form)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                throw new NotSupportedException("This desktop has no window system menu.");
            IntPtr menu = GetSystemMenu(form.Handle, false);
            if (menu == IntPtr.Zero)
                throw new InvalidOperationException("The window has no system menu.");
            return new SystemMenu(menu);
        }

        public bool AppendSeparator()
        {
            return AppendMenu(menu, MF_SEPARATOR, 0, null);
        }

        public bool AppendMenu(int id, string text)
        {
            return AppendMenu(menu, MF_STRING, id, text);
        }
    }
}
