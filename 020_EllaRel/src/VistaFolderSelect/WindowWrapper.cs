/*
 * Wraps a raw window handle as an IWin32Window for WinForms APIs that expect an owner window.
 */
using System;
using System.Windows.Forms;

namespace VistaFolderSelect
{
    public class WindowWrapper : IWin32Window
    {
        private IntPtr _hwnd;
        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
