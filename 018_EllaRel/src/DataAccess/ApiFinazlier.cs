using System.Windows.Forms;
using Nis.Data;
using Nis.Tools;
using Alvolix;
using Microsoft.Win32;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// This finalizer does nothing other than to write statistics to a log file when the program exits
    /// </summary>
    sealed class ApiFinazlier
    {
        /// <summary>
        /// This runs on the finalizer thread at an unspecified time, possibly during shutdown. The
        /// stats call must not depend on other objects that may already be finalized.
        /// </summary>
        ~ApiFinazlier()
        {
            Api.PrintStatsToLogFiles();
        }
    }
}
