/*
 * Tracks Python installations as rows of the applicationpaths table, keyed by application name and
 * folder path, and installs or upgrades the bundled plugin into each folder's Plugins subfolder.
 * Status is an in-memory snapshot of those rows that UpdateREStatus fills on first read. The Store
 * methods write only to the database, so the snapshot shows their changes only after
 * UpdateREStatus or FindPythonInstallations reloads it. DoPluginSetup runs the external installer
 * and then records the installed flag, the plugin version and a cleared message.
 * EnsureAllInstallsAreUpgraded does the same by direct copy for installed rows whose stored
 * version is older. Each database helper opens and closes its own connection and logs or swallows
 * exceptions instead of throwing them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using Nis.Tools;
using System.Windows.Forms;
using System.IO.Compression;
using Alvolix.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Globalization;

namespace Distribution
{
  /// <summary>
  /// Keeps Python installation records in ndu_integrations.ngdb under DataPth and installs or
  /// upgrades the EllaRel-Python.dll plugin into them. Every database helper returns without doing
  /// anything if that file is missing.
  /// </summary>
  public static class PythonTools
  {
    /// <summary>
    /// Read only by the log line in EnsureAllInstallsAreUpgraded.
    /// </summary>
    private static string thirdpartyname = "python";					// used in some messages

    /// <summary>
    /// One applicationpaths row as read by UpdateREStatus, which supplies defaults for null columns
    /// before constructing it.
    /// </summary>
    public class REPluginStatus
    {
      public bool Installed;        // Have we installed the data plugin?
      public string Folder;         // Where is this version of Python?
      public string Message;        // a status message e.g. "Permission required"
      public DateTime LastFound;    // When did we last find this install
      public string REVersion;      // Python Version
      public string PluginVersion;  // Plugin Version
      public bool UserDefinedInstall;    // Was user defined path (e.g. custom location in Conda, Anaconda etc)
      public REPluginStatus(bool inst, string fold, string reversion, string msg, DateTime lastfound, string pluginversion, bool userdefinstall)
      {
        Installed = inst; Folder = fold; Message = msg; LastFound = lastfound; REVersion = reversion; PluginVersion = pluginversion; UserDefinedInstall = userdefinstall;
      }
    }
    /// <summary>
    /// Null until the first Status read or an explicit UpdateREStatus call; the Store methods never
    /// touch it, so it can lag behind the database.
    /// </summary>
    private static List<REPluginStatus> status = null;
    public static List<REPluginStatus> Status
    {
      get
      {
        // A missing database still yields an empty list rather than null, because UpdateREStatus
        // assigns the list before checking the file.
        if (status == null) PythonTools.UpdateREStatus();
        return status;
      }
    }

    public static void UpdateREStatus()
    {
      // Replaced before any database work so that callers see an empty list when the file is
      // missing, and the rows read so far when an exception ends the loop.
      status = new List<REPluginStatus>();

      Nis.Tools.NGDB ngdb = null;
      // Any exception is swallowed; the finally block still closes the connection, and Status
      // keeps whatever rows were added before the failure.
      try
      {
        string dbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
        if (!File.Exists(dbpath)) return;
        ngdb = new NGDB(dbpath);
        if (ngdb != null)
        {
          var t = new NGTable(ngdb.dbCon, "SELECT installed, applicationpath, applicationversion, pluginversion, statusmsg, lastfound, userdefinedinstall FROM applicationpaths WHERE applicationname='Python' ");
          while (!t.EOF)
          {
            // A null installed column counts as not installed; any nonzero integer becomes true
            // through Convert.ToBoolean.
            int? insflg = 0;
            if (t.FieldNAsInteger(0) != null) insflg = t.FieldNAsInteger(0);
            bool ins = Convert.ToBoolean(insflg);

            string pth = t.FieldNAsString(1);
            if (pth == null) pth = "";

            string msg = t.FieldNAsString(4);
            if (msg == null) msg = "Error";

            // DateTime.MinValue converts to OLE date 0, so a null lastfound comes back as the OLE
            // Automation epoch rather than as DateTime.MinValue.
            double lastfound = DateTime.MinValue.ToOADate();
            if (t.FieldNAsDouble(5) != null) lastfound = (double)t.FieldNAsDouble(5);
            DateTime d = DateTime.FromOADate(lastfound);

            string reversion = t.FieldNAsString(2);
            if (reversion == null) reversion = "Unknown";

            string pluginversion = t.FieldNAsString(3);
            if (pluginversion == null) pluginversion = "Unknown";

            int? usrdefinstall = t.FieldNAsInteger(6);
            bool b_usrdefinstall = false;
            // A null userdefinedinstall column is treated as false, the same as 0.
            if (usrdefinstall != null) b_usrdefinstall = Convert.ToBoolean((int)usrdefinstall);

            status.Add(new REPluginStatus(ins, pth, reversion, msg, d, pluginversion, b_usrdefinstall));

            t.Next();
          }
          t.Close();
          ngdb.Close();
        }
      }
      catch
      {
      }
      finally
      {
        if (ngdb != null) ngdb.Close();
        ngdb = null;
      }
    }

    /// <summary>
    /// Machine type of an executable image
    /// </summary>
    public enum MachineType
    {
      /// <summary>
      /// Values match the Machine field of a PE/COFF header, for example 0x8664 for 64-bit x86
      /// images.
      /// </summary>
      Native = 0, I386 = 0x014c, Itanium = 0x0200, x64 = 0x8664
    }
    /// <summary>
    /// Reads the first 4096 bytes, takes the PE header offset stored at byte 60, and reads the
    /// 16-bit machine field 4 bytes past it, after the PE signature. For example, an offset of 0x80
    /// reads bytes 0x84 and 0x85, and a value of 0x8664 returns x64. An offset that places the
    /// field beyond the buffer makes BitConverter throw, and unlisted machine values are returned
    /// as unnamed enum values.
    /// </summary>
    public static PythonTools.MachineType GetMachineType(string fileName)
    {
      const int PE_POINTER_OFFSET = 60;
      const int MACHINE_OFFSET = 4;
      byte[] data = new byte[4096];
      using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
        s.Read(data, 0, 4096);
      }
      // dos header is 64 bytes, last element, long (4 bytes) is the address of the PE header
      int PE_HEADER_ADDR = BitConverter.ToInt32(data, PE_POINTER_OFFSET);
      int machineUint = BitConverter.ToUInt16(data, PE_HEADER_ADDR + MACHINE_OFFSET);
      return (PythonTools.MachineType)machineUint;
    }

    public static bool FindInstallations()
    {
      return false;
    }
    /// <summary>
    /// Checks the folder passed for a Python.exe and stores it if found
    /// </summary>
    /// <param name="targetFolder">Folder to check for Python.exe</param>
    private static bool CheckInstallFolder(string targetFolder)
    {
      // The trailing delimiter lets plain concatenation build the exe path whether or not the
      // caller ended the folder with a separator.
      string tgt = targetFolder;
      tgt = Alvolix.Utils.NgUtils.IncludeTrailingPathDelimiter(tgt);
      string fi = tgt + "Python.exe";
      bool ins = false;
      string reversion = "Unknown";
      if (File.Exists(fi) == true)
      {
        FileVersionInfo ver = FileVersionInfo.GetVersionInfo(tgt + "Python.exe");
        reversion = ver.ProductMajorPart.ToString()
          + "." + ver.ProductMinorPart.ToString()
          + "." + ver.ProductBuildPart.ToString()
          + "." + ver.ProductPrivatePart.ToString();
        // Uses the overload that stores the install as not user-defined.
        PythonTools.StoreREExePath(tgt, reversion);
        ins = true;
      }
      return ins;
    }

    /// <summary>
    /// Copies the bundled plugin into destpath\Plugins by running PluginSetup.exe with path1 as the
    /// source and path2 as the destination. A negative exit code triggers one retry through the
    /// shell with the runas verb, which requests elevation. A zero or positive exit code counts as
    /// success. On failure only a status message is stored and the installed flag is left as it
    /// was.
    /// </summary>
    public static void DoPluginSetup(string destpath)
    {
      // first copy the plugin
      string cmdline = string.Format("path1=\"{0}\" path2=\"{1}\"", Alvolix.G.Cfg.BinPth + "EllaRel-Python.dll", destpath + "\\Plugins\\EllaRel-Python.dll");
      string pril = Path.Combine(Alvolix.G.Cfg.BinPth, "PluginSetup.exe");
      // The installer must sit next to the bundled plugin in BinPth; without it, only the message
      // is recorded.
      if (!File.Exists(pril))
      {
        PythonTools.StoreREMessage(destpath, "Failed to find plugin installer");
        return;
      }

      ProcessStartInfo startInfo = new ProcessStartInfo(pril, cmdline);

      Process proc = new Process();
      proc.StartInfo = startInfo;
      proc.Start();
      proc.WaitForExit();
      int rc = proc.ExitCode;

      bool install_succeeded = true;
      if (rc < 0)
      {
        // The Verb setting only takes effect when UseShellExecute is true, so both are set before
        // the same Process object is started again with the same arguments.
        proc.StartInfo.UseShellExecute = true;
        proc.StartInfo.Verb = "runas";
        try
        {
          proc.Start();
        }
        catch (System.ComponentModel.Win32Exception ex)
        {
          // A launch refusal, such as a declined elevation prompt, ends here without changing the
          // stored install state.
          PythonTools.StoreREMessage(destpath, "Failed to install plugin (" + ex.NativeErrorCode.ToString() + ")");
          return;
        }
        proc.WaitForExit();
        int rc2 = proc.ExitCode;
        if (rc2 < 0)
        {
          PythonTools.StoreREMessage(destpath, "Failed to install plugin (" + rc2.ToString() + ")");
          install_succeeded = false;
        }
      }

      if (install_succeeded == true)
      {
        // The version recorded comes from the bundled DLL in BinPth, not from the copied file in
        // the destination.
        FileVersionInfo ver1 = FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel-Python.dll");
        string pluginversion = ver1.ProductMajorPart.ToString()
          + "." + ver1.ProductMinorPart.ToString()
          + "." + ver1.ProductBuildPart.ToString()
          + "." + ver1.ProductPrivatePart.ToString();
        PythonTools.StoreREInstallState(destpath, install_succeeded, pluginversion);
        // Guard against old error messages (eg permission missing) being displayed for success case 
        PythonTools.StoreREMessage(destpath, "");
      }
    }
    /// <summary>
    /// Finds known installations of Python for Windows
    /// </summary>
    public static bool FindPythonInstallations()
    {
      // Returns false on every path; its effect is to reload Status from the database.
      bool installed = false;
      try
      {
        installed = false;
        UpdateREStatus();
      }
      catch
      {
      }
      return installed;
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a single-quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil. A null result concatenates as an empty string, so a null value is written
    /// as ''.
    /// </summary>
    private static string SqlText(string value)
    {
      return value == null ? null : value.Replace("'", "''");
    }

    public static void StoreREExePath(string path, string reversion)
    {
      // Stores the install as not user-defined.
      StoreREExePath(path, reversion, false);
    }

    /// <summary>
    /// Upserts by inserting first and then updating. The insert creates the row if it is missing,
    /// and the update refreshes lastfound, the version and the flags on the row for that path.
    /// </summary>
    public static void StoreREExePath(string path, string reversion, bool userinstalled)
    {
      Nis.Tools.NGDB ngdb = null;
      try
      {
        string dbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
        if (!File.Exists(dbpath)) return;
        ngdb = new NGDB(dbpath);
        if (ngdb != null)
        {
          // insert a new entry first ...
          string cmd = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, applicationversion, installed, statusmsg, userdefinedinstall) VALUES('Python', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(reversion) + "', 0, '', " + Convert.ToInt32(userinstalled).ToString() + ") ";
          ngdb.ExecSQL(cmd);
          // ..then update it
          cmd = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) + ", applicationversion = '" + SqlText(reversion) + "', userdefinedinstall=" + Convert.ToInt32(userinstalled).ToString() + " WHERE applicationname='Python' AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
          ngdb.ExecSQL(cmd);
          ngdb.Close();
        }
      }
      catch (Exception ex)
      {
        Alvolix.G.Cfg.AddLogLine("Problem storing Python exe path");
        Alvolix.G.Cfg.AddLogLine(ex.ToString());
      }
      finally
      {
        if (ngdb != null) ngdb.Close();
        ngdb = null;
      }
    }

    /// <summary>
    /// Changes only statusmsg and lastfound for the row with the trimmed path; passing "" clears an
    /// earlier message, as the callers do after a successful install.
    /// </summary>
    public static void StoreREMessage(string path, string message)
    {
      Nis.Tools.NGDB ngdb = null;
      try
      {
        string dbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
        if (!File.Exists(dbpath)) return;
        ngdb = new NGDB(dbpath);
        if (ngdb != null)
        {
          // insert a new entry first ...
          string cmd = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, statusmsg) VALUES('Python', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(message) + "') ";
          ngdb.ExecSQL(cmd);
          // ..then update it
          cmd = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) + ", statusmsg='" + SqlText(message) + "' WHERE applicationname='Python' AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
          ngdb.ExecSQL(cmd);
          ngdb.Close();
        }
      }
      catch (Exception ex)
      {
        Alvolix.G.Cfg.AddLogLine("Problem storing Python Message");
        Alvolix.G.Cfg.AddLogLine(ex.ToString());
      }
      finally
      {
        if (ngdb != null) ngdb.Close();
        ngdb = null;
      }
    }
    /// <summary>
    /// The update sets installed and pluginversion on the row with the trimmed path and leaves
    /// statusmsg alone, so callers clear the message separately with StoreREMessage.
    /// </summary>
    public static void StoreREInstallState(string path, bool installed, string pluginversion)
    {
      Nis.Tools.NGDB ngdb = null;
      try
      {
        string dbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
        if (!File.Exists(dbpath)) return;
        ngdb = new NGDB(dbpath);
        if (ngdb != null)
        {
          // insert a new entry first ...
          string cmd = "INSERT OR IGNORE INTO applicationpaths (applicationname, applicationpath, installed, pluginversion, statusmsg) VALUES('Python', '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "', '" + SqlText(pluginversion) + "', " + Convert.ToInt32(installed).ToString() + ", '') ";
          ngdb.ExecSQL(cmd);
          // ..then update it
          cmd = " UPDATE applicationpaths SET lastfound=" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture) + ", installed=" + Convert.ToInt32(installed).ToString() + ", pluginversion='" + SqlText(pluginversion) + "'  WHERE applicationname='Python' AND applicationpath = '" + SqlText(path.TrimEnd(new char[] { '\\', '/' })) + "';";
          ngdb.ExecSQL(cmd);
          ngdb.Close();
        }
      }
      catch (Exception ex)
      {
        Alvolix.G.Cfg.AddLogLine("Problem storing Python Installed State");
        Alvolix.G.Cfg.AddLogLine(ex.ToString());
      }
      finally
      {
        if (ngdb != null) ngdb.Close();
        ngdb = null;
      }
    }

    public static void DumpDetailedConfigToLogs()
    {
      // The name combines LogPth with the current date in yyyyMMdd form, giving one name per day.
      string logfile = Alvolix.G.Cfg.LogPth + "Python.Config." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
    }
    /// <summary>
    /// True when at least one row exists for the application name, whatever its installed flag. A
    /// missing database or any exception gives false.
    /// </summary>
    public static bool PythonInstalled
    {
      // True if Python is installed
      get
      {
        bool status = false;

        Nis.Tools.NGDB ngdb = null;
        string dbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
        if (!File.Exists(dbpath)) return false;

        try
        {
          ngdb = new NGDB(dbpath);
          if (ngdb == null) return status;

          var t = new NGTable(ngdb.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='python'");
          if (t.EOF == false) status = true;
          t.Close();
          ngdb.Close();
          return status;
        }
        catch
        {
          return status;
        }
        finally
        {
          if (ngdb != null) ngdb.Close();
          ngdb = null;
        }
      }
    }

    /// <summary>
    /// Like PythonInstalled, but only rows with installed=1 count.
    /// </summary>
    public static bool PythonPluginInstalled
    {
      // True if the plugin is installed
      get
      {
        bool status = false;

        Nis.Tools.NGDB ngdb = null;
        string dbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
        if (!File.Exists(dbpath)) return false;

        try
        {
          ngdb = new NGDB(dbpath);
          if (ngdb == null) return status;

          var t = new NGTable(ngdb.dbCon, "SELECT * FROM applicationpaths WHERE applicationname='python' AND installed=1");
          if (t.EOF == false) status = true;
          t.Close();
          ngdb.Close();
          return status;
        }
        catch
        {
          return status;
        }
        finally
        {
          if (ngdb != null) ngdb.Close();
          ngdb = null;
        }
      }
    }

    /// <summary>
    /// For each installed row, copies the bundled plugin over the existing one when the bundled
    /// plugin version is newer than the stored one. Errors are swallowed, so remaining rows
    /// are skipped after the first exception.
    /// </summary>
    public static void EnsureAllInstallsAreUpgraded()
    {

      Nis.Tools.NGDB ngdb = null;
      string dbpath = Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb";
      if (!File.Exists(dbpath)) return;

      try
      {
        ngdb = new NGDB(dbpath);
        if (ngdb == null) return;

        var t = new NGTable(ngdb.dbCon, "SELECT applicationpath, pluginversion FROM applicationpaths WHERE applicationname='python' AND installed=1");

        // Logged only when at least one installed row exists.
        if (!t.EOF) Alvolix.G.Cfg.AddLogLine("Checking " + thirdpartyname + " for upgrades");

        while (!t.EOF)
        {
          var pth = t.FieldNAsString(0);
          var pluginVersion = t.FieldNAsString(1);
          // "Unknown" fails Version.TryParse and leaves currentVersion null, so rows without a
          // stored plugin version are never upgraded here.
          if (pluginVersion == null) pluginVersion = "Unknown";
          Version currentVersion;
          Version.TryParse(pluginVersion, out currentVersion);

          //  check the version of the bundled plugin
          FileVersionInfo fi = FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel-Python.dll");
          Version onDiskVersion;
          Version.TryParse(fi.ProductMajorPart + "." + fi.ProductMinorPart + "." + fi.ProductBuildPart + "." + fi.ProductPrivatePart, out onDiskVersion);

          if (currentVersion != null && onDiskVersion != null && onDiskVersion > currentVersion)
          {
            // perform an autoinstall

            // we expect this to fail if we don't have permission to write to the folder
            bool copy_succeeded = true;
            try
            {
              // Overwrites the existing plugin directly; unlike DoPluginSetup, no elevated retry
              // is made, and a failed copy leaves the row's state and message unchanged.
              System.IO.File.Copy(Alvolix.G.Cfg.BinPth + "EllaRel-Python.dll", pth + "\\Plugins\\EllaRel-Python.dll", true);
            }
            catch
            {
              copy_succeeded = false;
            }

            if (copy_succeeded == true)
            {
              // The version is read back from the copied destination file, so the stored value
              // reflects what actually landed in Plugins.
              FileVersionInfo pluginversioninfo = FileVersionInfo.GetVersionInfo(pth + "\\Plugins\\EllaRel-Python.dll");
              string pluginversion = pluginversioninfo.ProductMajorPart.ToString()
                + "." + pluginversioninfo.ProductMinorPart.ToString()
                + "." + pluginversioninfo.ProductBuildPart.ToString()
                + "." + pluginversioninfo.ProductPrivatePart.ToString();
              PythonTools.StoreREInstallState(pth, true, pluginversion);
              // Guard against old error messages (eg permission missing) being displayed for success case 
              PythonTools.StoreREMessage(pth, "");
            }
          }
          // Advances after the upgrade block whether or not a copy happened, so every row is
          // visited unless an exception ends the loop.
          t.Next(); // try the next one
        }

        t.Close();
        ngdb.Close();
        return;
      }
      catch
      {
        return;
      }
      finally
      {
        if (ngdb != null) ngdb.Close();
        ngdb = null;
      }
    }

  }
}
