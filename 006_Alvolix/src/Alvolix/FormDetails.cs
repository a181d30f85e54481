using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvolix
{
    /// <summary>
    /// A window's saved position, size and state.
    /// </summary>
    [Serializable]
    public struct FormDetails
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;
        public FormWindowState State;

        /// <summary>
        /// The saved top-left corner.
        /// </summary>
        public Point PT
        {
            get { return new Point(Left, Top); }
        }
    }
}
