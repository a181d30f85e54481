using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;
using System.Management;
using EllaRel.DataAccess;


namespace Alvolix {
	/// <summary>
	/// Represents all downloadable databases.
	/// </summary>
	[Serializable]
	public class DatabaseSizeListClass
	{
		/// <summary>
		/// List of all history databases
		/// </summary>
		public List<DatabaseSizeClass> Databases = new List<DatabaseSizeClass>();
	}

	/// <summary>
	/// Represents indivdual database inside DatabaseSizeListClass.
	/// </summary>
	[Serializable]
	public class DatabaseSizeClass
	{
		/// <summary>
		/// The filename.
		/// </summary>
		public string Filename;

		/// <summary>
		/// The size in bytes/kilobytes/megabytes/gigabytes etc of the download.
		/// </summary>
		public long CompressedSize;

		/// <summary>
		/// The uncompressed size
		/// </summary>
		public long UnCompressedSize;

		/// <summary>
		/// creates a new datbase
		/// </summary>
		/// <param name="name"></param>
		/// <param name="compressed"></param>
		/// <param name="uncompressed"></param>
		public DatabaseSizeClass(string name, long compressed, long uncompressed)
		{
			Filename = name;
			CompressedSize = compressed;
			UnCompressedSize = uncompressed;
		}

		public DatabaseSizeClass()
		{

		}
	}


	#region LastUpdatedClassorig
	/// <summary>
	/// Represents a last updated file provided by server.
	/// </summary>
	[Serializable]
	public class LastUpdateClassORIG
	{
		/// <summary>
		/// What time of this last update result came from.
		/// </summary>
		public string Item;

		/// <summary>
		/// What is this edition number of this database
		/// </summary>
		public double Edition;

		/// <summary>
		/// What is this edition ID of this database
		/// </summary>
		public double EditionID;

		/// <summary>
		/// What is time of this database in a friendly string
		/// </summary>
		public string FriendlyEdition;

		/// <summary>
		/// Beginning date (YYYYMMDD format) of this database.
		/// </summary>
		public int FirstDate;

		/// <summary>
		/// End date (YYYYMMDD format) of this database
		/// </summary>
		public int LastDate;

		/// <summary>
		/// Timestamp of compilation.
		/// </summary>
		public long Timestamp;

		/// <summary>
		/// What kind of edition is this
		/// </summary>
		public string EditionType;

		/// <summary>
		/// intializes a new updateclass
		/// </summary>
		public LastUpdateClassORIG()
		{

		}
    }
    #endregion

    /// <summary>
    /// Global class.
    /// </summary>
    public class G {
		/// <summary>
		/// The Global HTTP class object.
		/// </summary>
		public static NDUHttp Http;

		/// <summary>
		/// The Global config class object
		/// </summary>
		public static ConfigNDU Cfg;

		/// <summary>
		/// intializes global variables.
		/// </summary>
		/// <param name="cbh">Callback handler to store into config</param>
		/// <param name="reportProgress">Should we report progress on major operations.</param>
		public G(NgCallbackHandler cbh, bool reportProgress) {

			// Http and Cfg are static and created only by the first G. Later constructors keep the
			// existing objects, and their cbh is not used.
			if (Http == null) {
				Http = new NDUHttp();
			}

			if (Cfg == null) {
				Cfg = new ConfigNDU(cbh);	
				
			}
		}

		/// <summary>
		/// forces any software using this to install the latest updates.
		/// </summary>
		public static void ForcePostUpdate() { 
			
			
			StackTrace stackTrace = new StackTrace();           // get call stack
			// Frame 0 is this method, so frame 1 is the caller. The log names the method that
			// asked for the update.
			System.Reflection.MethodInfo methodInfo = (System.Reflection.MethodInfo)stackTrace.GetFrames()[1].GetMethod();

			Cfg.AddLogLine("Force Post Update called from " + methodInfo.Name);

			// The using block closes the stream at once, which leaves an empty flag file. Only the
			// file's existence matters. DataPth is concatenated directly, so it must end with a
			// separator.
			using (File.Create(Cfg.DataPth + "ForcePostUpdate.flg")) {}
		}

		/// <summary>
		/// AmiBroker code assumes certain suffixes because it used to only work with USA_STK or ___index formats. In
		/// more recent AmiBroke versions you can point a symbol to a different ticker symbol.
		/// 
		/// Ie. NXP -> NXP.US
		/// 
		///     TRYING -> TRYING.CA
		/// </summary>
		/// <returns></returns>
		public static Dictionary<string, string> DetermineCodeSuffix() {

			Dictionary<string, string> ids = new Dictionary<string, string>();
			Dictionary<string, int> is_in = new Dictionary<string, int>();

			foreach (ValidDBClass _Valid in Cfg.PS.ValidHistoryDBs)
			{
				if (_Valid.Active)
				{
					is_in[_Valid.CommonDBName] = 1;
				}
			}
			// The value is written back lowercased, so later comparisons and readers always see
			// lowercase.
			Cfg.SuffixIgnore = Cfg.SuffixIgnore.ToLower();   // normalize=lowercase

			// The region named in SuffixIgnore maps its codes to an empty suffix, so its tickers
			// stay bare. With "us", both "us" and "usindex" map to "" while "ca" still maps to
			// ".ca".
			if (Cfg.SuffixIgnore == "au") {
				ids["au"] = "";
				ids["aueto"] = "";
				ids["auwarrant"] = "";
				ids["auindex"] = "";
			}
			else {
				ids["au"] = ".au";
				ids["aueto"] = ".au";
				ids["auwarrant"] = ".au";
				ids["auindex"] = ".au";
			}

			if (Cfg.SuffixIgnore == "ca") {
				ids["ca"] = "";
				ids["caindex"] = "";
			}
			else {
				ids["ca"] = ".ca";
				ids["caindex"] = ".ca";
			}
			if (Cfg.SuffixIgnore == "us"){
				ids["us"] = "";
				ids["usindex"] = "";
			}
			else {
				ids["us"] = ".us";
				ids["usindex"] = ".us";
			}
			if (Cfg.SuffixIgnore == "nz") {
				ids["nz"] = "";
				ids["nzindex"] = "";
			}
			else {
				ids["nz"] = ".nz";
				ids["nzindex"] = ".nz";
			}

			
			// These two always keep their suffix, whatever SuffixIgnore holds.
			ids["alvolixtest"] = ".alvolixtest";
			ids["alvolixcollect"] = ".alvolixcollect";

			return ids; 
		}

		/// <summary>
		/// Marks a database as corrupt
		/// </summary>
		/// <param name="passeddbName">the database</param>
		/// <param name="cobraDistribution">what distribution we came from</param>
		/// <param name="reason">reason for marking corrupt</param>
		public static void MarkDBAsCorrupt ( string passeddbName, ConfigNDU.NDUErrorArea cobraDistribution, string reason) {

			// Only ".ngdb" is stripped here. The "price_"/"core_" prefix is kept because it picks
			// the marker name. "core" gives core.corrupt, "price_us" gives us.price.corrupt,
			// "core_us" gives core_us.corrupt, and "oraclefunda" gives core_oraclefunda.corrupt.
			string dbName = passeddbName.Replace(".ngdb", "");

			try {
				string corruptFile;

				if (dbName == "core") {
					corruptFile = Path.Combine(G.Cfg.DataPth, "core.corrupt");
					if (!File.Exists(corruptFile)) {
						File.Create(corruptFile);
					}
				} else if (dbName.StartsWith("price_")) {
					corruptFile = Path.Combine(G.Cfg.DataPth, dbName.Replace("price_", "") + ".price.corrupt");

					if (!File.Exists(corruptFile)) {
						File.Create(corruptFile);
					}
				} else if (dbName.StartsWith("core_")) {
					corruptFile = Path.Combine(G.Cfg.DataPth, dbName + ".corrupt");

					if (!File.Exists(corruptFile)) {
						File.Create(corruptFile);
					}
				} else {
					/* oracleFunda etc */
					string toFindmarkerFile = Path.Combine(G.Cfg.DataPth, "core_" + dbName + ".ngdb");

					// A name without a known prefix is marked only when its core_ database file
					// exists. Otherwise just a problem event is raised.
					if (!File.Exists(toFindmarkerFile)) {
						G.Cfg.AddDBProblemEvent(dbName, toFindmarkerFile, "Unknown Database found in a corrupt state!");
					}
					else {
						corruptFile = Path.Combine(G.Cfg.DataPth, "core_" + dbName + ".corrupt");
						if (!File.Exists(corruptFile)) {
							File.Create(corruptFile);
						}
					}
				}

				// This event is recorded on every branch, so an unknown database produces two
				// events.
				G.Cfg.AddDBProblemEvent(dbName, passeddbName, "Marked corrupt in " + cobraDistribution.ToString() + " for reason (" + reason + ")");
			}
			catch (Exception e) {
				// Failures are logged and swallowed. The caller gets no sign that marking failed.
				G.Cfg.AddDBProblemEvent(passeddbName, passeddbName, "Error marking this database corruption state!");
				G.Cfg.AddLogLine(e.ToString());
			}
		}


		/// <summary>
		/// Determines if a database is corrupt qith all checks
		/// </summary>
		/// <param name="dbName"></param>
		/// <returns></returns>
		public static bool IsDBCorrupt(string dbName) {

			// This check only reads files and never writes markers, unlike IsPriceDBCorrupt. Any
			// missing database file counts as corrupt.
			bool _isCorrupt = false;

			if (dbName == "core") {
				// "core" is judged only by its marker file. None of the per-database files are
				// checked for it.
				if (File.Exists(G.Cfg.DataPth + dbName + ".corrupt") == true) {
					return true;
				} else {
					return false;
				}
			} else {
				// Prefixes and extension are stripped so every file name is built from the bare
				// code. For example, "price_us.ngdb" gives "us".
				dbName = dbName.Replace("price_", "").Replace("core_","").Replace(".ngdb", "");
				if ( File.Exists(G.Cfg.DataPth + dbName + ".databaseinfo.cobra") == false ) {
					return true;
				}
				if (File.Exists(G.Cfg.DataPth + "core_" + dbName + ".ngdb") == false) {
					return true;
				}
				if (cobraDatabaseExists(G.Cfg.DataPth, dbName ) == false) {
					return true;
				}

				if (File.Exists(G.Cfg.DataPth + dbName + ".price.corrupt") == true) {
					return true;
				}
				if (File.Exists(G.Cfg.DataPth + "core_" + dbName + ".corrupt") == true ) {
					return true;
				}
			}

			return _isCorrupt;
		}

		/// <summary>
		/// Determines if a core database is corrupt
		/// </summary>
		/// <param name="dbName"></param>
		/// <returns></returns>
		public static bool IsCoreDBCorrupt(string dbName) {

			if (dbName == "core") {
				if (File.Exists(G.Cfg.DataPth + dbName + ".corrupt") == true) {
					return true;
				} else {
					return false;
				}
			} else {
				// Same stripping as IsDBCorrupt. Only the core file and core marker are checked,
				// not the price files.
				dbName = dbName.Replace("price_", "").Replace("core_", "").Replace(".ngdb", "");

				if (File.Exists(G.Cfg.DataPth + "core_" + dbName + ".ngdb") == false) {
					return true;
				}

				if (File.Exists(G.Cfg.DataPth + "core_" + dbName + ".corrupt") == true) {
					return true;
				}
			}

			return false ;
		}

		/// <summary>
		/// Determines if a price datbase is corrupt
		/// </summary>
		/// <param name="dbName"></param>
		/// <returns></returns>
		public static bool IsPriceDBCorrupt ( string dbName) {

			// Paths below use DataPth + name, while the markers are created with Path.Combine, so
			// DataPth must end with a separator for both to point at the same files.
			dbName = dbName.Replace("price_", "").Replace("core_", "").Replace(".ngdb", "");

			string dbInfoFile = G.Cfg.DataPth + dbName + ".databaseinfo.cobra";

			// The existing marker is checked first, so a database already marked returns without
			// being marked or logged again.
			if (File.Exists(G.Cfg.DataPth + dbName + ".price.corrupt") == true) {
				return true;
			}
			if (File.Exists(dbInfoFile) == false) {
				// A missing file has a side effect: it writes the price marker, so later checks
				// find it directly.
				MarkDBAsCorrupt("price_" + dbName, ConfigNDU.NDUErrorArea.GeneralDistribution, "No database info file found");

				if (G.Cfg.DbFriendlyNames.ContainsKey(dbName) == true) {
					// dbName becomes the friendly name only after marking, so the marker keeps the
					// code name and only the user message shows the friendly one.
					G.Cfg.DbFriendlyNames.TryGetValue(dbName, out dbName);
				}

				G.Cfg.AddUserLogLine(DateTime.Now, "General", dbName + " database was marked as Corrupt");


				return true;
			}
			if (cobraDatabaseExists(G.Cfg.DataPth, dbName) == false) {
				MarkDBAsCorrupt("price_" + dbName, ConfigNDU.NDUErrorArea.GeneralDistribution, "One or more database files were missing");

				if (G.Cfg.DbFriendlyNames.ContainsKey(dbName) == true) {
					G.Cfg.DbFriendlyNames.TryGetValue(dbName, out dbName);
				}

				G.Cfg.AddUserLogLine(DateTime.Now, "General", dbName + " database was marked as Corrupt");

				return true;
			}

			return false;
		}

		/// <summary>
		/// All ten files must exist for the database to count as present. An empty dbText checks
		/// names that start with a dot.
		/// </summary>
		private static bool cobraDatabaseExists(string ngdbPath, string dbText) {

			if (File.Exists(Path.Combine(ngdbPath, dbText + ".price.index.cobra")) == false) {
				return false;
			}
			if (File.Exists(Path.Combine(ngdbPath, dbText + ".price.data.cobra")) == false) {
				return false;
			}
			if (File.Exists(Path.Combine(ngdbPath, dbText + ".price.bloxindex.cobra")) == false) {
				return false;
			}
			if (File.Exists(Path.Combine(ngdbPath, dbText + ".dilutions.index.cobra")) == false) {
				return false;
			}
			if (File.Exists(Path.Combine(ngdbPath, dbText + ".dilutions.data.cobra")) == false) {
				return false;
			}
			if (File.Exists(Path.Combine(ngdbPath, dbText + ".dilutions.bloxindex.cobra")) == false) {
				return false;
			}
			if (File.Exists(Path.Combine(ngdbPath, dbText + ".ich.index.cobra")) == false) {
				return false;
			}
			if (File.Exists(Path.Combine(ngdbPath, dbText + ".ich.data.cobra")) == false) {
				return false;
			}
			if (File.Exists(Path.Combine(ngdbPath, dbText + ".ich.bloxindex.cobra")) == false) {
				return false;
			}
			if (File.Exists(Path.Combine(ngdbPath, dbText + ".databaseinfo.cobra")) == false) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// recursively list all files in a folder to the log file
		/// </summary>
		/// <param name="path"></param>
		/// <param name="logfilename"></param>
		public static void ListFilesInFolderToLog(String path, String logfilename) {

			// A missing folder is reported to the default log, not to logfilename.
			if (!Directory.Exists(path)) {
				Cfg.AddLogLine("Directory " + path + " does not exist");
				return;
			}
			string logText = "Directory listing of: " + path + "\r\n";
			try {

				// The whole listing is built into one string and logged in a single call. If the
				// walk throws, the entries gathered so far are kept and the error text is
				// appended.
				foreach (string d in Directory.GetFiles(path, "*.*", SearchOption.AllDirectories)) {
					FileInfo f = new FileInfo(d);
					logText += d + " size: " + f.Length.ToString() + " last mod: " + f.LastWriteTime.ToString() + "\r\n";
				}
			}
			catch (Exception e) {
				logText += "Error trying to dump directory/file " + e.Message + "\r\n";
			}
			logText += "----------------------------------------------------------------------------\r\n";
			Cfg.AddLogLine(logText, logfilename);
		}

		/// <summary>
		/// recursively list all subfolders in a given path to the log file
		/// </summary>
		/// <param name="path"></param>
		/// <param name="logfilename"></param>
		public static void ListSubfoldersInFolderToLog(String path, String logfilename) {

			if (!Directory.Exists(path)) {
				Cfg.AddLogLine("Directory " + path + " does not exist");
				return;
			}
			string logText = "Sub Directory listing of: " + path + "\r\n";
			try {

				foreach (string d in Directory.GetDirectories(path, "*.*", SearchOption.AllDirectories)) {
					logText += d + "\r\n";
				}
			}
			catch (Exception e) {
				logText += "Error trying to dump directory/file " + e.Message + "\r\n";
			}

			logText += "----------------------------------------------------------------------------\r\n";
			Cfg.AddLogLine(logText, logfilename);
		}


	}//class


}//end
