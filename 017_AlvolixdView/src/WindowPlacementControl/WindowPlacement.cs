using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace WindowPlacementControl
{
    /// <summary>
    /// Keeps a window's placement as a string, "left,top,width,height,state": its normal bounds and
    /// whether it is maximized. A minimized window comes back normal.
    /// </summary>
    public static class WindowPlacement
    {
        public static void SetPlacement(IntPtr windowHandle, string placement)
        {
            Form form = Control.FromHandle(windowHandle) as Form;
            if (form == null || string.IsNullOrEmpty(placement)) return;

            string[] parts = placement.Split(',');
            int[] v = new int[4];
            FormWindowState state;
            if (parts.Length != 5 || !Enum.TryParse(parts[4], out state)) return;
            for (int i = 0; i < 4; i++)
                if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out v[i])) return;

            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(v[0], v[1], v[2], v[3]);
            form.WindowState = state == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
        }

        public static string GetPlacement(IntPtr windowHandle)
        {
            Form form = Control.FromHandle(windowHandle) as Form;
            if (form == null) return "";

            Rectangle r = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            return string.Join(",", r.Left, r.Top, r.Width, r.Height, form.WindowState);
        }
    }
}
