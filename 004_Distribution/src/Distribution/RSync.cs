using System.Collections.Generic;
using Nis.Tools;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Alvolix.Utils;
using Alvolix;
using Microsoft.Win32;


namespace Distribution
{
	/// <summary>
	/// This class contains all the helper methods and static functions that
	/// we use for the purpose of sychronising source code
	/// </summary>
	public class RSync
	{
		/// <summary>
		/// The suffixes argument is not read; the method writes only a start line and a completion
		/// line to the log.
		/// </summary>
		public void ProcessRCobraFiles(Dictionary<string, string> suffixes)
		{			
            Alvolix.G.Cfg.AddLogLine("Started generation of R files");

            Alvolix.G.Cfg.AddLogLine("Done");
        }
	}
}
