using System;
using System.Windows.Forms;

namespace Alvolix.dView
{
    static class Program
    {
        /// <summary>
        /// The updater starts the viewer with no arguments, with database "name" or with
        /// watchlist "path"; the form reads them.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The resolver must be in place before the form's constructor reads Api.DllVersion.
            FormMainNISdView.HandleUnresovledAssemblies();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMainNISdView(args));
        }
    }
}
