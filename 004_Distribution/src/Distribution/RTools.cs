/*
 * Tracks R installations in an integrations database under the data path, where each installation
 * is a row in applicationpaths with applicationname 'R', keyed by its folder path. The store
 * methods each open the database, add a row for the path with INSERT OR IGNORE, then UPDATE only
 * the columns they own and set lastfound to the current OLE Automation date. UpdateREStatus reads
 * those rows into a cached list that Status loads on first access. DoPluginSetup runs an external
 * installer and EnsureAllInstallsAreUpgraded copies a newer plugin dll, and both record their
 * results through the store methods.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Nis.Tools;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Globalization;
using Alvolix.Utils;
using Alvolix;

namespace Distribution
{
	/// <summary>
	/// Keeps track of R installations and the install state of the R plugin
	/// in the integrations database.
	/// </summary>
	public static class RTools
	{
		/// <summary>
		/// One applicationpaths row as read by UpdateREStatus, with null columns already replaced
		/// by fallback values.
		/// </summary>
		public class REPluginStatus
		{
			public bool Installed;
			public string Folder;
			public string Message;
			public DateTime LastFound;
			public string REVersion;
			public string PluginVersion;
			public bool UserDefinedInstall;

			public REPluginStatus(bool inst, string fold, string reversion, string msg, DateTime lastfound, string pluginversion, bool userdefinstall)
			{
				this.Installed = inst;
				this.Folder = fold;
				this.Message = msg;
				this.LastFound = lastfound;
				this.REVersion = reversion;
				this.PluginVersion = pluginversion;
				this.UserDefinedInstall = userdefinstall;
			}
		}

		/// <summary>
		/// Values match the machine field of a PE file header, which GetMachineType casts straight
		/// to this enum, so an unlisted machine code comes back as a bare number.
		/// </summary>
		public enum MachineType
		{
			Native = 0,
			I386 = 0x014c,
			Itanium = 0x0200,
			x64 = 0x8664
		}

		static string thirdpartyname = "R";

		/// <summary>
		/// Stays null until the first Status read; after that it is only replaced when
		/// UpdateREStatus runs again.
		/// </summary>
		static List<REPluginStatus> status = null;

		/// <summary>
		/// Loads lazily, so a database written after the first read is not seen here until
		/// UpdateREStatus or FindRInstallations refreshes the cache.
		/// </summary>
		public static List<REPluginStatus> Status
		{
			get
			{
				if (status == null)
					UpdateREStatus();

				return status;
			}
		}

		public static bool FindInstallations()
		{
			return false;
		}

		static string SqlText(string value)
		{
			// Doubles single quotes so the value can sit inside a quoted SQL literal, and turns
			// null into an empty literal; for example a folder named R's becomes R''s.
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Reads the status of each R integration from the integrations database.
		/// </summary>
		public static void UpdateREStatus()
		{
			Nis.Tools.NGDB db = null;
			// The list is replaced before the file check, so a missing database leaves an empty
			// list rather than older rows, and Status will not try to load again.
			status = new List<REPluginStatus>();
			string ngdbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";

			if (!File.Exists(ngdbpath))
				return;
			
			try
			{
				db = new Nis.Tools.NGDB(ngdbpath);
				if (db != null)
				{					
					NGTable tbl = new NGTable(db.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall "
						           + " FROM applicationpaths WHERE applicationname='R' ");


                    while (!tbl.EOF)
					{
						// A null installed column counts as 0, so the row reads as not installed.
						bool installed = Convert.ToBoolean(tbl.FieldNAsInteger(0) ?? 0);
						string folder = tbl.FieldNAsString(1);

						if (folder == null)
							folder = "";

						string message = tbl.FieldNAsString(4);
						if (message == null)
							message = "Error";

						// A null lastfound column falls back to the OLE Automation value of
						// DateTime.MinValue before being converted back to a DateTime.
						double lffield = tbl.FieldNAsDouble(5) ?? DateTime.MinValue.ToOADate();
						DateTime lastfound = DateTime.FromOADate(lffield);

						string revers = tbl.FieldNAsString(2);
						if (revers == null)
							revers = "Unknown";

						string pluginvers = tbl.FieldNAsString(3);
						if (pluginvers == null)
							pluginvers = "Unknown";

                        int? fudef = tbl.FieldNAsInteger(6);

                        // A null userdefinedinstall column reads as false.
                        bool userdefined = false;
                        if (fudef != null)
                            userdefined = Convert.ToBoolean(fudef.Value);

                        status.Add(new REPluginStatus(installed, folder, revers, message, lastfound, pluginvers, userdefined));

                        // Advancing the cursor is what ends the loop at EOF.
                        tbl.Next();
					}

					tbl.Close();
					db.Close();
				}
			}
			catch
			{
			}
			finally
			{
				// Closes again here so the connection is released even when reading throws.
				if (db != null)
					db.Close();

				db = null;
			}
		}

		public static void DumpDetailedConfigToLogs()
		{
			string file = Alvolix.G.Cfg.LogPth 
				+ "R.Config."
				+ DateTime.Now.ToString("yyyyMMdd")
				+ ".txt";
		}

		public static void DoPluginSetup(string destpath)
		{            
            // path1 is the shipped dll in the bin folder and path2 its target in the R folder's
            // Plugins subfolder; both are quoted so paths with spaces stay one argument.
            string strArgs = string.Format("path1=\"{0}\" path2=\"{1}\"", Alvolix.G.Cfg.BinPth + "EllaRel-R.dll", destpath + "\\Plugins\\EllaRel-R.dll");

			string plugsetup = System.IO.Path.Combine(Alvolix.G.Cfg.BinPth, "PluginSetup.exe");

			// Without the installer only a message is stored; the installed flag and plugin
			// version are left unchanged.
			if (!System.IO.File.Exists(plugsetup))
			{
				StoreREMessage(destpath, "Failed to find plugin installer");
				return;
			}

			var procStartInfo = new ProcessStartInfo(plugsetup, strArgs);

			var proc = new Process { StartInfo = procStartInfo };			
			// Blocks the caller until the installer exits.
			proc.Start();
			proc.WaitForExit();
			int i = proc.ExitCode;
            
            bool success = true;

            // Only a negative exit code triggers the elevated retry; zero or any positive code
            // counts as success.
            if (i < 0)
            {
                // Try elevating permissions (asks for UAC).
                proc.StartInfo.UseShellExecute = true;
                // The runas verb only takes effect because UseShellExecute is now true.
                proc.StartInfo.Verb = "runas";
                try
                {
                    // A Win32Exception here, such as when the elevation prompt is declined, stores
                    // its native error code and returns before any install state is written.
                    proc.Start();
                    proc.WaitForExit();
                }
                catch (System.ComponentModel.Win32Exception x)
                {
                    StoreREMessage(destpath, "Failed to install plugin (" + x.NativeErrorCode + ")");
                    return;
                }

                // Check the exitcode.
                int intExitCode = proc.ExitCode;
                // A negative code from the elevated run stores a failure message and stops the
                // install state from being recorded.
                if (intExitCode < 0)
                {
                    StoreREMessage(destpath, "Failed to install plugin (" + intExitCode + ")");
                    success = false;
                }
            }

			if (success)
			{
				// The version comes from the shipped dll in the bin folder, not from the copied
				// file, and is written as major.minor.build.private, such as 2.1.0.7.
				System.Diagnostics.FileVersionInfo fileinfo = 
                    System.Diagnostics.FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel-R.dll");
                string pluginversion = fileinfo.ProductMajorPart + "." + fileinfo.ProductMinorPart + "." + fileinfo.ProductBuildPart + "." + fileinfo.ProductPrivatePart;

				StoreREInstallState(destpath, success, pluginversion);
				// Clears any failure text stored by an earlier attempt for this path.
				StoreREMessage(destpath, "");
			}
		}

		public static bool FindRInstallations()
		{
			bool found = false;
            try
            {
                found = false;
                
                // Only refreshes the cached status; any exception from the refresh is swallowed.
                UpdateREStatus();
            }
            catch
            {
            }
            return found;
		}

		public static void StoreREExePath(string path, string reversion)
		{
			// Treats the path as found by detection rather than entered by the user.
			StoreREExePath(path, reversion, false);
		}

        public static void StoreREExePath(string path, string reversion, bool userinstalled)
		{			
			Nis.Tools.NGDB db = null;

			try
			{								
				string ngdbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";

				if (!File.Exists(ngdbpath))
					return;

				db = new Nis.Tools.NGDB(ngdbpath);
				if (db != null)
				{
					// A new row starts with installed 0 and an empty message; an existing row is
					// left alone here, so its installed state survives and the UPDATE below
					// refreshes it. Trailing slashes and backslashes are trimmed so C:\R\ and C:\R
					// refer to the same row.
					string sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, applicationversion, installed, statusmsg, userdefinedinstall) VALUES('R', '"
                                    + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(reversion) + "', 0, '', " + Convert.ToInt32(userinstalled) + ") ";

					db.ExecSQL(sql);

					// The OA date is formatted with the invariant culture so it always uses a dot,
					// because a comma decimal separator would split the SQL value.
					sql = " UPDATE applicationpaths SET lastfound=" + System.DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture)
                          + ", applicationversion = '" + SqlText(reversion)
                          + "', userdefinedinstall=" + Convert.ToInt32(userinstalled) 
                          + " WHERE applicationname='R' AND applicationpath = '"
						  + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
					
					db.ExecSQL(sql);

					db.Close();
				}
				
			}
			catch (System.Exception x)
			{
                // Failures are logged and not rethrown, so callers cannot tell whether the write
                // happened.
                Alvolix.G.Cfg.AddLogLine("Problem storing R exe path");
                Alvolix.G.Cfg.AddLogLine(x.ToString());
			}
			finally
			{
				if (db != null)
					db.Close();

				db = null;
			}
		}

		public static void StoreREMessage(string path, string message)
		{			
			Nis.Tools.NGDB db = null;

			try
			{				
				string ngdbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";

				if (!File.Exists(ngdbpath))
					return;

				db = new Nis.Tools.NGDB(ngdbpath);
				if (db != null)
				{
					string sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, statusmsg) "
                                    + "VALUES('R', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(message) + "') ";

					db.ExecSQL(sql);

					// Touches only statusmsg and lastfound, so install state and versions are
					// kept.
					sql = " UPDATE applicationpaths SET lastfound=" + System.DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture)
                            + ", statusmsg='" + SqlText(message)
                            + "' WHERE applicationname='R' AND applicationpath = '"
                            + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
					
					db.ExecSQL(sql);

					db.Close();
				}
				
			}
			catch (System.Exception x)
			{
                Alvolix.G.Cfg.AddLogLine("Problem storing R Message");
                Alvolix.G.Cfg.AddLogLine(x.ToString());
			}
			finally
			{
				if (db != null)
					db.Close();

				db = null;
			}
		}

        public static void StoreREInstallState(string path, bool installed, string pluginversion)
		{			
			Nis.Tools.NGDB db = null;

			try
			{		
				
				string ngdbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";

				if (!File.Exists(ngdbpath))
					return;

				db = new Nis.Tools.NGDB(ngdbpath);
				if (db != null)
				{
                    string sql = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, pluginversion, statusmsg) "
                                + "VALUES('R', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(pluginversion) + "', " + Convert.ToInt32(installed) + ", '') ";

					db.ExecSQL(sql);

					// The UPDATE writes installed and pluginversion by column name for the trimmed
					// path, together with lastfound.
					sql = " UPDATE applicationpaths SET lastfound=" + System.DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture)
                            + ", installed=" + Convert.ToInt32(installed) + ", pluginversion='" + SqlText(pluginversion)
                            + "'  WHERE applicationname='R' AND applicationpath = '"
                            + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
					
					db.ExecSQL(sql);

					db.Close();
				}
				
			}
			catch (System.Exception x)
			{
                Alvolix.G.Cfg.AddLogLine("Problem storing R Installed State");
                Alvolix.G.Cfg.AddLogLine(x.ToString());
			}
			finally
			{
				if (db != null)
					db.Close();

				db = null;
			}
		}

		public static MachineType GetMachineType(string fileName)
		{
			// The PE header must start within the first 4096 bytes, since only that much of the
			// file is read.
			byte[] data = new byte[4096];

			using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				s.Read(data, 0, 4096);
			}
			// dos header is 64 bytes, last element, long (4 bytes) is the address of the PE header
			int PE_HEADER_ADDR = BitConverter.ToInt32(data, 0x3c);
			// The machine field follows the four-byte PE signature, so it is read as a 16-bit
			// value at that offset plus 4.
			int machineUint = BitConverter.ToUInt16(data, PE_HEADER_ADDR + 4);
			return (MachineType)machineUint;
		}

		static bool CheckInstallFolder(string targetFolder)
		{			
			// Adds a trailing delimiter so the file name can be appended directly, and the same
			// form is passed on as the stored path.
			string targetfolder = NgUtils.IncludeTrailingPathDelimiter(targetFolder);
			bool found = false;
			
			string exepath = targetfolder + "R.exe";
			if (File.Exists(exepath))
			{
				FileVersionInfo v = FileVersionInfo.GetVersionInfo(targetfolder + "R.exe");
				string vers = v.ProductMajorPart + "." + v.ProductMinorPart + "." + v.ProductBuildPart + "." + v.ProductPrivatePart;
				// Records the folder with its four-part R.exe version through the overload that
				// marks it as not user-defined.
				StoreREExePath(targetfolder, vers);
                found = true;
			}

			return found;
		}

		public static bool RInstalled {
			get {
				bool found = false;
				Nis.Tools.NGDB db = null;                

                string ngdbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";

                if (!File.Exists(ngdbpath))
                    return false;
                
                try
				{
					db = new Nis.Tools.NGDB(ngdbpath);
					if (db == null)
						return found;

					// True when any R row exists, whatever its installed flag is.
					NGTable tbl = new NGTable(db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='R'");
					if (!tbl.EOF)
						found = true;

					tbl.Close();
					db.Close();
				}
				catch
				{
				}
				finally
				{
					if (db != null)
						db.Close();

					db = null;
				}

				return found;
			}
		}

		public static bool RPluginInstalled {
			get {
				bool found = false;
				Nis.Tools.NGDB db = null;

                string ngdbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";

                if (!File.Exists(ngdbpath))
                    return false;

                    try
                    {
                        db = new Nis.Tools.NGDB(ngdbpath);
                        if (db == null)
                            return found;

                        // Only rows whose installed flag is 1 count.
                        NGTable tblr = new NGTable(db.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='R' AND installed=1");
                        if (!tblr.EOF)
                            found = true;

                        tblr.Close();
                        db.Close();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (db != null)
                            db.Close();

                        db = null;
                    }

				return found;
			}
		}

		/// <summary>
		/// Copies the current plugin dll into each installed R folder whose stored plugin version is older
		/// than the shipped plugin dll's version, and records the new install state.
		/// </summary>
		public static void EnsureAllInstallsAreUpgraded()
		{
			Nis.Tools.NGDB db = null;
			string ngdbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";

			if (!File.Exists(ngdbpath))
				return;

			try
			{
				db = new Nis.Tools.NGDB(ngdbpath);
				if (db == null)
					return;

				// Only folders marked installed are considered for an upgrade.
				NGTable tbl = new NGTable(db.dbCon, "SELECT applicationpath, pluginversion FROM applicationpaths WHERE applicationname='R' AND installed=1" );

				if (!tbl.EOF)
					Alvolix.G.Cfg.AddLogLine("Checking " + RTools.thirdpartyname + " for upgrades");


				while (!tbl.EOF)
				{
					string folder = tbl.FieldNAsString(0);
					string ftversion = tbl.FieldNAsString(1);					

					if (ftversion == null)
						ftversion = "Unknown";

					// An unparsable or "Unknown" version leaves null here, and that row is skipped.
					Version hasversion;
					Version.TryParse(ftversion, out hasversion);
					Version newversion;
					// The shipped dll's version is read again on every row, though it is the same
					// for each one.
					FileVersionInfo shipped = FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel-R.dll");
					Version.TryParse(shipped.ProductMajorPart + "." + shipped.ProductMinorPart + "." + shipped.ProductBuildPart + "." + shipped.ProductPrivatePart, out newversion);

					// The copy happens only when the shipped plugin dll's version compares greater
					// than the stored plugin version.
					if (hasversion != null && newversion != null && newversion > hasversion)
					{						
						bool res = true;
						try
						{														
							// Overwrites any existing dll; a failed copy, for example to a locked
							// file or a missing Plugins folder, leaves the row and its message
							// unchanged.
							File.Copy(Alvolix.G.Cfg.BinPth + "EllaRel-R.dll", folder + "\\Plugins\\EllaRel-R.dll", true);
						}
						catch
						{
							res = false;
						}
						
						if (res)
						{
							// The version is read back from the copied file, so the stored value
							// matches what now sits in the R folder.
							System.Diagnostics.FileVersionInfo fileinfo = 
                                System.Diagnostics.FileVersionInfo.GetVersionInfo(folder + "\\Plugins\\EllaRel-R.dll");
                            string pluginversion = fileinfo.ProductMajorPart + "." + fileinfo.ProductMinorPart + "." + fileinfo.ProductBuildPart + "." + fileinfo.ProductPrivatePart;
                            StoreREInstallState(folder, true, pluginversion);							
							StoreREMessage(folder, "");
						}
					}

					tbl.Next();
				}

				tbl.Close();
				db.Close();
			}
			catch
			{
			}
			finally
			{
				if (db != null)
					db.Close();

				db = null;
			}
		}
	}
}
