/*
 * Switches a control's non-public DoubleBuffered instance property on or off through reflection,
 * as an extension method callable on any Control.
 */
using System.Windows.Forms;
using System.Reflection;

namespace EllaRel.WatchListLibrary
    {
        internal static class ControlExtensions
        {
            public static void DoubleBuffered(this Control control, bool enable)
            {
                var doubleBufferPropertyInfo = control.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);

                doubleBufferPropertyInfo.SetValue(control, enable, null);
            }
        }
    }
