using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Alvolix.UnixTzi;
using Alvolix.Utils;

namespace Alvolix
{
    /// <summary>
    /// The updater's configuration and state (G.Cfg): its folders, the account, the persistent
    /// settings, the database lists of the current run, the dated log files with the error count,
    /// and the callbacks to the window. Folders always end with a separator.
    /// </summary>
    public class ConfigNDU
    {
        public enum NDUErrorType { Failure, Critical, Low, Normal, NuggetOrBad, Warnings }

        public enum NDUErrorArea { AMQ, Exporting, GeneralDistribution, Http, Import_Program, Logging, ThirdPartyCore, Other }

        /// <summary>
        /// The databases: registry DataPath, else CommonApplicationData\Alvolix Data.
        /// </summary>
        public string DataPth;
        /// <summary>
        /// Where downloaded databases are unpacked; the data folder.
        /// </summary>
        public string SqlDbPth;
        /// <summary>
        /// The logs and the settings file: LocalAppData\NDU\&lt;flavor&gt;.
        /// </summary>
        public string LogPth;
        public string TempPth;
        /// <summary>
        /// Where the update files are fetched to: TempPth\download.
        /// </summary>
        public string NgzPth;
        /// <summary>
        /// The program's files: registry InstallPath (or BasePath) + bin, else the program's folder.
        /// </summary>
        public string BinPth;

        public string UserName;
        /// <summary>
        /// The password as stored, encoded with NgUtils.EnDeCode.
        /// </summary>
        public string Password;
        public int AgentID;
        public string verStrLong;
        public AgentInfo Agent = new AgentInfo();

        public PersistentSettings PS;
        public UnixTimeZoneInfo Tzi = new UnixTimeZoneInfo();
        public string SuffixIgnore = "";
        public Dictionary<string, string> DbFriendlyNames = new Dictionary<string, string>();
        public int UserSelectedServerNr;
        /// <summary>
        /// False when the registry value "upgrade" is 0.
        /// </summary>
        public bool AllowUpgrade;
        public bool HasUpgradedAmibroker;
        public bool MSVCCHeckPassed;
        public string EditionWarningMessage = "";
        public int LoginFailReason;

        // The databases of the current run.
        public List<HistoryToDownload> MissingFiles = new List<HistoryToDownload>();
        public List<string> ForceDatabaseDownloads = new List<string>();
        public List<string> databasesSetToPaused = new List<string>();
        public DatabaseSizeListClass DatabaseSizes = new DatabaseSizeListClass();

        /// <summary>
        /// The weighted error count; at ErrorLevel or above the logs are sent at log-off.
        /// </summary>
        public int Errors;
        public int ErrorLevel = 1000;
        public string LastErrorReason = "";
        /// <summary>
        /// Events reported to the server at log-off.
        /// </summary>
        public List<string> ImportantEvents = new List<string>();
        /// <summary>
        /// Set when the user asked for the logs to be sent at log-off.
        /// </summary>
        public string LogEmail = "";

        public NgCallbackHandler NgCallbackProc;
        public NgProgressHandler NgProgressProc;

        private readonly string settingsFn;

        public ConfigNDU(NgCallbackHandler cbh)
        {
            NgCallbackProc = cbh;

            LogPth = NgUtils.IncludeTrailingPathDelimiter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NDU", GlobalProcs.NduFlavorName));
            TempPth = LogPth + "temp" + Path.DirectorySeparatorChar;
            NgzPth = TempPth + "download" + Path.DirectorySeparatorChar;
            DataPth = NgUtils.IncludeTrailingPathDelimiter((string)NduRegFuncs.ReadNduTradApps("DataPath", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Alvolix Data")));
            SqlDbPth = DataPth;
            string installPath = (string)NduRegFuncs.ReadNduTradApps("InstallPath", "");
            if (installPath.Length == 0)
                installPath = (string)NduRegFuncs.ReadNduTradApps("BasePath", "");
            BinPth = NgUtils.IncludeTrailingPathDelimiter(installPath.Length > 0 ? Path.Combine(installPath, "bin") : AppDomain.CurrentDomain.BaseDirectory);
            foreach (string folder in new[] { LogPth, NgzPth, DataPth })
            {
                try { Directory.CreateDirectory(folder); }
                catch (Exception e) { AddLogLine("Could not create " + folder + ": " + e.Message); }
            }

            UserName = (string)NduRegFuncs.ReadNduTradApps("username", "");
            Password = (string)NduRegFuncs.ReadNduTradApps("password", "");
            AgentID = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("sequenceid", 1));
            UserSelectedServerNr = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("Server", 1));
            AllowUpgrade = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("upgrade", 1)) > 0;
            verStrLong = Volid.VerStrLong((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);

            settingsFn = LogPth + "ndu.settings.xml";
            PS = new PersistentSettings();
            if (File.Exists(settingsFn))
            {
                try
                {
                    using (var reader = new StreamReader(settingsFn))
                        PS = (PersistentSettings)new XmlSerializer(typeof(PersistentSettings)).Deserialize(reader);
                }
                catch (Exception e)
                {
                    AddLogLine("Could not read the settings " + settingsFn + ": " + e.Message);
                }
            }
            AddLogLine(string.Format("Started {0} {1}, data in {2}", GlobalProcs.ProcessName, verStrLong, DataPth));
        }

        /// <summary>
        /// Today's main log.
        /// </summary>
        public string LogFn
        {
            get { return DatedLog("NduLog"); }
        }

        private string DatedLog(string name)
        {
            return LogPth + name + "." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
        }

        private static void WriteLine(string fileName, DateTime time, string line)
        {
            NgUtils.LogToFileWithLocking(fileName, time.ToString("yyyy-MM-dd HH:mm:ss") + ": " + line);
        }

        public void AddLogLine(string line)
        {
            WriteLine(LogFn, DateTime.Now, line);
        }

        /// <summary>
        /// Adds a line to the given log file (a full path).
        /// </summary>
        public void AddLogLine(string line, string logFileName)
        {
            WriteLine(logFileName, DateTime.Now, line);
        }

        /// <summary>
        /// The activity log the user sees, one line per action in an area (Export, Database
        /// Download, ...).
        /// </summary>
        public void AddUserLogLine(DateTime time, string area, string line)
        {
            WriteLine(DatedLog("NduUserLog"), time, area + ": " + line);
        }

        public void AddSysStatusLogLine(string line)
        {
            WriteLine(DatedLog("NduSysStatus"), DateTime.Now, line);
        }

        public void AddMemoryStatusLogLine(string line)
        {
            AddSysStatusLogLine("Memory status: " + line);
        }

        /// <summary>
        /// A message line: into the main log, the user's activity log and the events reported at
        /// log-off, as the flags say.
        /// </summary>
        public void AddMbLine(string line, bool toLog = true, bool toUserLog = false, bool important = false)
        {
            if (toLog)
                AddLogLine(line);
            if (toUserLog)
                AddUserLogLine(DateTime.Now, "General", line);
            if (important)
                ImportantEvents.Add(line);
        }

        /// <summary>
        /// A database problem: logged and reported at log-off.
        /// </summary>
        public void AddDBProblemEvent(string dbName, string fileName, string text)
        {
            AddMbLine(string.Format("Database problem {0} ({1}): {2}", dbName, fileName, text), true, false, true);
        }

        public void AddDBInfoEvent(string dbName, string fileName, string text)
        {
            AddLogLine(string.Format("Database {0} ({1}): {2}", dbName, fileName, text));
        }

        /// <summary>
        /// Adds weight to the error count and keeps the reason as the last error.
        /// </summary>
        public void IncErrorCount(int weight, string reason, NDUErrorType type, NDUErrorArea area)
        {
            Errors += weight;
            LastErrorReason = reason;
            AddLogLine(string.Format("Error {0} ({1}, {2}, count {3}): {4}", weight, type, area, Errors, reason));
        }

        public void IncCriticalError(int weight, string reason, NDUErrorArea area)
        {
            IncErrorCount(weight, reason, NDUErrorType.Critical, area);
        }

        /// <summary>
        /// Passes progress to the window: bar 0 is common to all bars, percent 101 and -1 show and
        /// hide it.
        /// </summary>
        public void UpdatePB(int pbNumber, int percent)
        {
            NgProgressProc?.Invoke(pbNumber, percent);
        }

        /// <summary>
        /// Saves the settings as XML and the account to the registry.
        /// </summary>
        public void SavePersistentSettings()
        {
            NduRegFuncs.WriteNduTradApps("username", UserName);
            NduRegFuncs.WriteNduTradApps("password", Password);
            using (var writer = new StreamWriter(settingsFn))
                new XmlSerializer(typeof(PersistentSettings)).Serialize(writer, PS);
        }

        private ValidDBClass HistoryDB(string dbName)
        {
            return PS.ValidHistoryDBs.Find(v => string.Equals(v.DBName, dbName, StringComparison.OrdinalIgnoreCase));
        }

        public bool ValidDBInHistoryDBs(string dbName)
        {
            return HistoryDB(dbName) != null;
        }

        /// <summary>
        /// Pauses (false) or resumes (true) a database.
        /// </summary>
        public void SetHistoryDBActivity(string dbName, bool active)
        {
            ValidDBClass v = HistoryDB(dbName);
            if (v != null)
                v.Active = active;
        }

        /// <summary>
        /// Stops a database's downloads after too many repeated attempts.
        /// </summary>
        public void SetHistoryDBHalted(string dbName)
        {
            ValidDBClass v = HistoryDB(dbName);
            if (v != null)
                v.Halted = true;
        }

        /// <summary>
        /// After a download: every database of that clean name (HistoryToDownload.CleanDBName,
        /// e.g. "us" for price_us and core_us) becomes active and, if so, no longer halted.
        /// </summary>
        public void SetHistoryDBFullyActive(string cleanName, bool active)
        {
            foreach (ValidDBClass v in PS.ValidHistoryDBs)
            {
                if (new HistoryToDownload(v.DBName, true).CleanDBName() == cleanName.ToLower())
                {
                    v.Active = active;
                    if (active)
                        v.Halted = false;
                }
            }
        }

        /// <summary>
        /// Whether the daily updates of a database may be downloaded: it is an active entry of
        /// ValidNgzDBs.
        /// </summary>
        public bool AllowNgzDownload(string dbName)
        {
            return PS.ValidNgzDBs.Exists(v => v.Active && string.Equals(v.DBName, dbName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
