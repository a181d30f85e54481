/*
 * Sends requested or error-triggered log files, then logs the user off the server. The logoff
 * request is a query string of credentials, hardware identifiers, each database's update state,
 * important events and the error count; it is encrypted, URL-encoded and posted as a single
 * userdetails field. getDBUpdateStates builds the database states by reading each database's last
 * update through getLastUpdatedEdition and combining it with the disk state, one field per
 * database. Errors inside each step are caught and logged so later steps still run, and the public
 * entry point ends with a LogoffCompleteError callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.ServiceProcess;
using EllaRel.DataAccess;
using Alvolix;

namespace Distribution
{
    public class LogoffClass
    {
        /// <summary>
        /// The finally block logs success and sends LogoffCompleteError with "Finished Logoff"
        /// whether or not the steps above threw, so callers get the same callback on every outcome.
        /// </summary>
        public void LogoffAndSendErrorLogs()
        {
            try
            {
                // do the send first so it gets all the logging
                SendErrorLogs();
                DoLogoff();
            }
            catch (Exception e)
            {
                Alvolix.G.Cfg.AddLogLine("Error while in Logoff and Send Logs");
                Alvolix.G.Cfg.AddLogLine(e.ToString());
            }
            finally
            {
                Alvolix.G.Cfg.AddLogLine("Logged off and logs sent.");
                Alvolix.G.Cfg.NgCallbackProc(CallbackFlag.LogoffCompleteError, 0, 0, "Finished Logoff", false);
            }
        }

        public void Close()
        {

        }

        /// <summary>
        /// Builds numbered fields from the important events, so two events A and B give
        /// &amp;log0=A&amp;log1=B&amp;logcount=2. The event text is added as is, and the whole
        /// query string is encrypted and URL-encoded later. If enumeration throws, the part built
        /// so far is returned without the logcount field.
        /// </summary>
        private string getImportantLogInfo()
        {
            string additionalInfo = "";
            try
            {
                int count = 0;
                int importantCount = 0;
                foreach (string s in Alvolix.G.Cfg.ImportantEvents)
                {
                    additionalInfo += "&log" + count.ToString() + "=" + s;
                    importantCount++;
                    count++;
                }
                additionalInfo += "&logcount=" + importantCount.ToString();
            }
            catch (Exception ex)
            {
                Alvolix.G.Cfg.IncErrorCount(1000, "Exception logging off : " + ex.Message, ConfigNDU.NDUErrorType.Critical, ConfigNDU.NDUErrorArea.Logging);
                Alvolix.G.Cfg.AddLogLine(ex.ToString());
            }

            return additionalInfo;
        }

        /// <summary>
        /// Returns one &amp;dbN=name|edition|yyyy-MM-dd|status field per database, then a closing
        /// &amp;dbcount=N, where N matches the number of dbN fields written. Subscribed databases
        /// come from the history list first, then unsubscribed ones found on disk are appended.
        /// </summary>
        private string getDBUpdateStates()
        {
            string additionalInfo = "";
            try
            {
                int count = 0;
                int dbUpdateCount = 0;
                foreach (ValidDBClass vdbc in Alvolix.G.Cfg.PS.ValidHistoryDBs)
                {
                    // Entries with an empty name are skipped and do not advance the field number.
                    if (vdbc.DBName != "")
                    {
                        // A core_ entry is skipped when an entry in the list has a name ending in
                        // this entry's name with core_ removed. For core_abc the suffix tested is
                        // abc.
                        if (vdbc.DBName.StartsWith("core_"))
                        {
                            // Replace removes every occurrence of core_, not just the prefix.
                            string theName = new string(vdbc.DBName.ToCharArray());
                            theName = theName.Replace("core_", "");
                            bool activeInvalidCoreDB = false;
                            foreach (ValidDBClass checkAgainst in Alvolix.G.Cfg.PS.ValidHistoryDBs)
                            {
                                if (checkAgainst.DBName.EndsWith(theName))
                                {
                                    activeInvalidCoreDB = true;
                                    break;
                                }
                            }
                            if (activeInvalidCoreDB)
                                continue;
                        }

                        string dbPath = Alvolix.G.Cfg.SqlDbPth + vdbc.DBName + ".ngdb";
                        string dbName = vdbc.DBName;
                        DateTime lastDate = DateTime.MinValue;
                        string lastEditionName = "Unknown";
                        // The disk state is read before the edition lookup, and it decides the
                        // status below unless the database is halted.
                        CobraExtraTools.CobraDBDiskState ercode = CobraExtraTools.IsValidCobraDatabase(vdbc.DBName);
                        try
                        {
                            // Only the out values are used below; the returned text is discarded.
                            string lastUpdated = getLastUpdatedEdition(vdbc.DBName, vdbc.Active, out lastDate, out lastEditionName);
                        }
                        catch (Exception e2)
                        {
                            // Pipe characters in names are replaced with underscores because the
                            // pipe separates the name, edition, date and status inside each field.
                            additionalInfo += "&db" + count.ToString() + "=" + dbName.Replace("|", "_") + "|ERROR|ERROR|";
                            Alvolix.G.Cfg.AddLogLine("Exception getting DB state for logoff. On DB " + dbPath);
                            Alvolix.G.Cfg.AddLogLine(e2.ToString());
                        }

                        // Status precedence is Halted, then the disk states CoreMissing, Corrupt
                        // and Missing. Only when none of these applies are the edition and date
                        // from the info file used.
                        if (vdbc.Halted)
                        {
                            additionalInfo += "&db" + count.ToString() + "=" + dbName.Replace("|", "_") + "|Unknown|Unknown|" + "Halted";
                        }
                        else
                            if (ercode == CobraExtraTools.CobraDBDiskState.CoreMissing)
                        {
                            additionalInfo += "&db" + count.ToString() + "=" + dbName.Replace("|", "_") + "|Unknown|Unknown|" + "Core Missing";
                        }
                        else
                        {
                            if (ercode == CobraExtraTools.CobraDBDiskState.Corrupt)
                            {
                                additionalInfo += "&db" + count.ToString() + "=" + dbName.Replace("|", "_") + "|Unknown|Unknown|" + "Corrupt";
                            }
                            else
                            {
                                if (ercode == CobraExtraTools.CobraDBDiskState.Missing)
                                {
                                    additionalInfo += "&db" + count.ToString() + "=" + dbName.Replace("|", "_") + "|Unknown|Unknown|" + "Missing";
                                }
                                else
                                {
                                    // A last date more than six months before now reports Out of
                                    // Date. A database whose info file has no matching entry keeps
                                    // lastDate at MinValue, which gives the minimum date and Out
                                    // of Date.
                                    additionalInfo += "&db" + count.ToString() + "=" + dbName.Replace("|", "_") + "|" + lastEditionName.Replace("|", "_") + "|" + lastDate.ToString("yyyy-MM-dd") + "|";
                                    if (lastDate < DateTime.Now.AddMonths(-6))
                                        additionalInfo += "Out of Date";
                                    else
                                        additionalInfo += "OK";
                                }
                            }
                        }
                        // The paused marker is appended after whichever status was written, Halted
                        // included.
                        if (!vdbc.Active)
                            additionalInfo += " (paused)";

                        dbUpdateCount++;
                        count++;
                    }
                }

                // show core_ dbs
                DirectoryInfo di = new DirectoryInfo(Alvolix.G.Cfg.DataPth);
                foreach (FileInfo fi in di.GetFiles("*.ngdb"))
                {
                    if (fi.Name.ToLower() == "core.ngdb") continue;
                    if (fi.Name.ToLower().StartsWith("user_")) continue; // ignore user dbs
                    if (fi.Name.ToLower().StartsWith("ndu_integrations")) continue; // ignore ndu_integrations dbs

                    string coreDbName = fi.Name.ToLower().Replace(".ngdb", "");
                    // Files whose lowercased name is already a valid history database were
                    // reported above and are skipped.
                    if (Alvolix.G.Cfg.ValidDBInHistoryDBs(coreDbName))
                        continue;

                    string lastEditionName = "Unknown";
                    DateTime lastDate = DateTime.MinValue;

                    // A file is listed only when the lookup returns non-empty text. A missing or
                    // corrupt info file gives Corrupt and is listed, while an info file with no
                    // matching table entry gives an empty string and is left out.
                    string lastUpdated = getLastUpdatedEdition(coreDbName, false, out lastDate, out lastEditionName);
                    if (lastUpdated != "")
                    {
                        // The entry is reported under its price_ name with status Not Subscribed,
                        // so core_abc becomes price_abc.
                        string priceDBName = coreDbName.Replace("core_", "price_");
                        additionalInfo += "&db" + count.ToString() + "=" + priceDBName.Replace("|", "_") + "|" + lastEditionName.Replace("|", "_") + "|" + lastDate.ToString("yyyy-MM-dd") + "|Not Subscribed";
                        dbUpdateCount++;
                        count++;
                    }
                }


                additionalInfo += "&dbcount=" + dbUpdateCount.ToString();
            }
            catch (Exception ex)
            {
                // On failure, the fields built so far are returned without &dbcount.
                Alvolix.G.Cfg.IncErrorCount(5000, "Exception Generating the log off database : " + ex.Message, ConfigNDU.NDUErrorType.Critical, ConfigNDU.NDUErrorArea.Logging);
                Alvolix.G.Cfg.AddLogLine(ex.ToString());
            }

            return additionalInfo;
        }

        /// <summary>
        /// Each optional part sits in its own try, so a failure drops only that part and the logoff
        /// post still goes out. A failure in the required parts is logged as a warning.
        /// </summary>
        private void DoLogoff()
        {
            try
            {
                Alvolix.Utils.Crypto crypt = new Alvolix.Utils.Crypto("CRYPTO_KEY_PLACEHOLDER");

                string url = "username=" + Alvolix.G.Cfg.UserName;
                // The password is passed through EnDeCode before it is added.
                url += "&password=" + Alvolix.Utils.NgUtils.EnDeCode(Alvolix.G.Cfg.Password);
                url += "&agentid=" + Alvolix.G.Cfg.AgentID; 
                try
                {
                    // If reading the hardware values throws, the string may hold hwkey without
                    // fastestmac, since each is appended as soon as it is read.
                    url += "&hwkey=" + Alvolix.NduGlobals.HwKey;
                    url += "&fastestmac=" + Alvolix.NduGlobals.FastestMAC;
                }
                catch { }

                try
                {
                    url += getDBUpdateStates();
                }
                catch { }

                // Important-event fields, including logcount, are sent only when there is at least
                // one event.
                if (Alvolix.G.Cfg.ImportantEvents.Count > 0)
                {
                    url += getImportantLogInfo();
                }

                if (Alvolix.G.Cfg.Errors > 0)
                {
                    // Ampersands and question marks in the last error reason become underscores,
                    // so the text cannot start a new field in the query string.
                    url += "&errorcount=" + Alvolix.G.Cfg.Errors.ToString() + "&lasterror=Error! " + Alvolix.G.Cfg.LastErrorReason.Replace('&', '_').Replace('?', '_');
                }

                // The plain query string is encrypted, URL-encoded and becomes the value of the
                // single userdetails field.
                url = "userdetails=" + Alvolix.Utils.NgUtils.UrlEncode(crypt.Encrypt(url));

                string logoffn = "datafeed/userlogoffpdu2.php";
                ((Alvolix.Utils.NgHttp)Alvolix.G.Http).UserAgent = string.Format("NDU ({0}  {1} {2} DoLogoff)", Alvolix.G.Cfg.verStrLong, Alvolix.G.Cfg.UserName, Alvolix.G.Cfg.AgentID);
                // url is passed by reference to the cascading post over the configured server
                // URLs. A false result is only logged, and the method returns normally.
                if (!((Alvolix.Utils.NgHttp)Alvolix.G.Http).PostDataUsingCascading(logoffn, ((Alvolix.Utils.NgHttp)Alvolix.G.Http).ServerUrls, ref url))
                {
                    Alvolix.G.Cfg.AddLogLine("Could not successfully log off!");
                }

            }
            catch (Exception ex)
            {
                // Any exception while building or posting is recorded as a logging-area warning.
                Alvolix.G.Cfg.IncErrorCount(100, "Failed to logoff : " + ex.Message, ConfigNDU.NDUErrorType.Warnings, ConfigNDU.NDUErrorArea.Logging);
                Alvolix.G.Cfg.AddLogLine(ex.ToString());
            }
        }

        /// <summary>
        /// Looks up a database's info file and returns either the last update date with the
        /// friendly edition name or a plain status. The outs carry the same date and edition
        /// separately. They start as MinValue and unknown, so early returns leave those values.
        /// </summary>
        internal string getLastUpdatedEdition(string dbname, bool active, out DateTime lastDate, out string lastEditionName)
        {
            var defaultResponse = "unknown";

            var today = Alvolix.G.Cfg.Tzi.AdjustedLocalTimeNow;
            var year = today.Year;

            string lastUpdatedEdition = "";
            DateTime? lastUpdatedDate = DateTime.MinValue;

            lastDate = DateTime.MinValue;
            lastEditionName = "unknown";

            // core and ndu_integrations skip the info file lookup and return unknown straight
            // away.
            if (dbname == "core" || dbname == "ndu_integrations")
                return defaultResponse;

            bool dbCorruptPatch = false;
            // Both prefixes are stripped, so price_abc and core_abc read the same
            // abc.databaseinfo.cobra file under the SQL database path.
            dbname = dbname.Replace("price_", "").Replace("core_", "");  
            var path = Alvolix.G.Cfg.SqlDbPth + dbname + ".databaseinfo.cobra";
            if (File.Exists(path))
            {
                try
                {
                    var dbLDC = CobraExtraTools.GetCobraDatabaseInfo(dbname);

                    // A null result and a Corrupt flag are both treated as a corrupt database.
                    if (dbLDC == null)
                    {
                        Alvolix.G.Cfg.AddLogLine("GetLastUpdatedEdition: Could not deserliaze last updated information for DB : " + dbname);
                        lastUpdatedEdition = "Corrupt";
                        dbCorruptPatch = true;
                    }
                    else if (dbLDC.Corrupt)
                    {
                        dbCorruptPatch = true;
                        lastUpdatedEdition = "Corrupt";
                    }
                    else
                    {
                        // Only a table whose Item equals the field name for this database counts.
                        // If several match, the last one wins.
                        var itemName = Alvolix.NduGlobals.GetLastUpdatedFieldName(dbname);

                        foreach (var eachLasteditionTable in dbLDC.TablesLastUpdated)
                        {
                            if (eachLasteditionTable.Item == itemName)
                            {
                                var editionName = eachLasteditionTable.Edition;
                                var friendlyEdition = eachLasteditionTable.FriendlyEdition;
                                lastUpdatedEdition = friendlyEdition;

                                // LastDate is an OLE Automation day count, converted by
                                // DateTime.FromOADate.
                                lastUpdatedDate = DateTime.FromOADate((double)eachLasteditionTable.LastDate);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Alvolix.G.Cfg.AddDBProblemEvent(dbname, path, "Exception loading last updated information, flagging datavase as corrupt. (Function GetLastUpdatedEdition). Error is: " + e.Message);
                    lastUpdatedEdition = "Corrupt";
                    dbCorruptPatch = true;
                }
            }
            else
            {
                // A missing info file is recorded as a database problem and treated as corrupt.
                Alvolix.G.Cfg.AddDBProblemEvent(dbname, path, "No XML could be found, flagging database as corrupt (Function GetLastUpdatedEdition)");
                lastUpdatedEdition = "Corrupt";
                dbCorruptPatch = true;
            }

            // For a match, the result is the short date followed by the edition in brackets.
            // Otherwise, when the database is corrupt or no table matched, the result is the
            // edition text alone: Corrupt, or an empty string when nothing matched.
            if (!dbCorruptPatch && lastUpdatedDate.HasValue && lastUpdatedDate != DateTime.MinValue)
            {
                lastUpdatedDate = lastUpdatedDate.Value;

                defaultResponse = lastUpdatedDate.GetValueOrDefault().ToShortDateString() + " (" + lastUpdatedEdition + ")";
            }
            else
            {
                defaultResponse = lastUpdatedEdition;
            }

            // lastUpdatedDate starts at MinValue and is only ever assigned values, so lastDate
            // gets MinValue when no table matched.
            if (lastUpdatedDate.HasValue)
                lastDate = lastUpdatedDate.GetValueOrDefault();
            else
                lastDate = DateTime.MinValue;

            lastEditionName = lastUpdatedEdition;
            return defaultResponse;
        }

        /// <summary>
        /// Chooses a subject for the log mail. A configured LogEmail gives a requested-log subject,
        /// and an error count at or above ErrorLevel replaces both the address and the subject with
        /// the error-log form. With no subject, nothing is sent.
        /// </summary>
        private void SendErrorLogs()
        {
            try
            {
                string logEmailSubject = "";
                if (Alvolix.G.Cfg.LogEmail != "")
                {
                    // The subject holds the user name, the volume id in hexadecimal and the UTC
                    // date as yyMMdd.
                    logEmailSubject = String.Format("NDU Requested Log: {0} {1:X} {2:yyMMdd}", Alvolix.G.Cfg.UserName, Alvolix.Utils.Volid.GetVolID, Alvolix.G.Cfg.Tzi.AdjustedUtcTimeNow.Date);
                }
                // build error log mail fields
                if (Alvolix.G.Cfg.Errors >= Alvolix.G.Cfg.ErrorLevel)
                {
                    Alvolix.G.Cfg.LogEmail = "errorlogs@support.example";
                    logEmailSubject = String.Format("NDU Error Log: {0}; Reason:{1}; {2:yyMMdd}", Alvolix.G.Cfg.UserName, Alvolix.G.Cfg.LastErrorReason, Alvolix.G.Cfg.Tzi.AdjustedUtcTimeNow.Date);
                }

                if (logEmailSubject != "")
                {
                    try
                    {
                        // Each log name gets its own SendLog inside its own try, so a failure on
                        // one name is logged and the rest are still attempted.
                        SendLog sl = new SendLog(logEmailSubject, Alvolix.G.Cfg.LastErrorReason, false, "NduLog");
                    }
                    catch
                    {
                        Alvolix.G.Cfg.AddLogLine("Exception in sending NduLog");
                    }
                    try
                    {
                        SendLog sl = new SendLog(logEmailSubject, Alvolix.G.Cfg.LastErrorReason, false, "NduExporter");
                    }
                    catch
                    {
                        Alvolix.G.Cfg.AddLogLine("Exception in sending NduExporter logs");
                    }
                    try
                    {
                        SendLog sl = new SendLog(logEmailSubject, Alvolix.G.Cfg.LastErrorReason, false, "NduExe");
                    }
                    catch
                    {
                        Alvolix.G.Cfg.AddLogLine("Exception in sending NduExe logs");
                    }
                    try
                    {
                        SendLog sl = new SendLog(logEmailSubject, Alvolix.G.Cfg.LastErrorReason, false, "NduSysStatus");
                    }
                    catch
                    {
                        Alvolix.G.Cfg.AddLogLine("Exception in sending NduSysStatus logs");
                    }
                    try
                    {
                        SendLog sl = new SendLog(logEmailSubject, Alvolix.G.Cfg.LastErrorReason, false, "AlvolixUnhandledException");
                    }
                    catch
                    {
                        Alvolix.G.Cfg.AddLogLine("Exception in sending AlvolixUnhandledException logs");
                    }
                    // LogEmail is cleared after the attempts, so a later call sends only if it is
                    // set again or errors reach ErrorLevel again.
                    Alvolix.G.Cfg.LogEmail = "";
                }
            }
            catch (Exception except)
            {

                // A failure while choosing or sending is shown as message lines: the exception
                // text and two localized notes.
                Alvolix.G.Cfg.AddMbLine(except.ToString());
                Alvolix.G.Cfg.AddMbLine(Alvolix.distribute.LocalizedText.GeneralErrorLogHandling, true, false, true);
                Alvolix.G.Cfg.AddMbLine(Alvolix.distribute.LocalizedText.PlzAdviseSupport, true, false, true);               

            }
        }

    }
}
