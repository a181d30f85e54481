using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace Alvolix
{
    /// <summary>
    /// MainForm's window-message constants, its state fields and the Windows calls it makes. Where
    /// Linux has no user32/kernel32 (under Mono), each call falls back on what Mono offers.
    /// </summary>
    public partial class MainForm
    {
        private const int WM_SETREDRAW = 0x0B;
        private const int WM_GETMINMAXINFO = 0x24;

        /// <summary>
        /// The id of the "Exit Program" system-menu command. The icon-panel layout also takes it
        /// as the width of four 64-pixel icons.
        /// </summary>
        private const int m_ExitProgram = 256;

        private SystemMenu m_SystemMenu;
        private IOverlaySplashScreenHandle splashScreenOverlayHandle;
        private Timer lastUpdatetimer;

        private bool inStartup;
        private bool doCheckedChanged;
        private bool isFocused;
        private bool isDatabaseLocationTabShown;
        private bool isIntergrationTabSelected;
        private bool personalMessageFlasherVisible;
        private int selectedTaskCount;

        /// <summary>Set by the controller while an update runs.</summary>
        public bool IsUpdating { get; set; }

        /// <summary>Set by the controller when the data folder's disk runs low.</summary>
        public bool DiskSpaceWarningFired { get; set; }

        private static bool HasWin32
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr Win32GetForegroundWindow();

        [DllImport("user32.dll", EntryPoint = "FlashWindowEx")]
        private static extern bool Win32FlashWindowEx(ref FLASHWINFO pwfi);

        [DllImport("kernel32.dll", EntryPoint = "GetDiskFreeSpaceEx", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool Win32GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable, out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);

        /// <summary>The window in the foreground; under Mono the active form's.</summary>
        private static IntPtr GetForegroundWindow()
        {
            if (HasWin32)
                return Win32GetForegroundWindow();
            Form active = Form.ActiveForm;
            return active != null ? active.Handle : IntPtr.Zero;
        }

        /// <summary>Flashes the caption and taskbar button; Linux desktops get no such call.</summary>
        private static bool FlashWindowEx(ref FLASHWINFO pwfi)
        {
            if (HasWin32)
                return Win32FlashWindowEx(ref pwfi);
            return false;
        }

        /// <summary>
        /// The free space of the disk that holds the folder; under Mono from the mount that holds
        /// it (DriveInfo).
        /// </summary>
        private static bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable, out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes)
        {
            if (HasWin32)
                return Win32GetDiskFreeSpaceEx(lpDirectoryName, out lpFreeBytesAvailable, out lpTotalNumberOfBytes, out lpTotalNumberOfFreeBytes);

            lpFreeBytesAvailable = lpTotalNumberOfBytes = lpTotalNumberOfFreeBytes = 0;
            try
            {
                string path = Path.GetFullPath(lpDirectoryName.Replace('\\', Path.DirectorySeparatorChar));
                DriveInfo drive = DriveInfo.GetDrives().Where(d => d.IsReady && path.StartsWith(d.RootDirectory.FullName))
                                                       .OrderByDescending(d => d.RootDirectory.FullName.Length).FirstOrDefault();
                if (drive == null)
                    return false;
                lpFreeBytesAvailable = (ulong)drive.AvailableFreeSpace;
                lpTotalNumberOfBytes = (ulong)drive.TotalSize;
                lpTotalNumberOfFreeBytes = (ulong)drive.TotalFreeSpace;
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
