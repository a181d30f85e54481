/*
 * Downloads missing or outdated history databases one at a time, checks each file's MD5 and
 * unpacks it into the database folder, reporting progress and status through three events.
 * StartDownload builds the missing list with the static GetListOfMissingDBs and fetches the remote
 * file list and cloud prefixes in getUsersDBSFromServer. getNextDatabase then starts a
 * multi-threaded download, and its completion handler verifies, extracts and calls getNextDatabase
 * again, so files are handled as a chain of callbacks rather than a loop. The fields
 * onMissingFile, onCloudServer and onLegacyServer carry the position across those callbacks: a
 * failed attempt keeps the file and moves to the next server, while a success resets the server
 * cursors and advances the file. Extraction runs on a background thread while the caller blocks on
 * decompressDone, and the outcome comes back through the decompressResult field.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Web;
using System.Text;
using System.Management;
using System.Windows.Forms;
using System.ServiceProcess;


using Cobra.DataMaintenance;
using Alvolix;
using Alvolix.Utils;
using Alvolix.Export;
using Alvolix.General;

using DevExpress;
using DevExpress.XtraEditors;

using AsyncHttpTools;
using CobraUtilities;

using EllaRel.DataAccess;
using Downloader;
using CSMultiThreadedWebDownloader;
using FileDownloadHelper;
using System.Net.NetworkInformation;

namespace Distribution
{
    public class DownloadNewDBAsync2
    {
        /// <summary>
        /// Full path of the temp file the current download is written to: TempPth, then the remote
        /// file name, then .tmp. extractNgdb hashes it, the decompress methods read it, and
        /// cleanUpFiles deletes it.
        /// </summary>
        string currentlyDownloadedNGDBL = "";
        /// <summary>
        /// Final .ngdb path under SqlDbPth for the current file, built from the lowercased
        /// missing-file name; the worker thread receives it through decompressNGDBName.
        /// </summary>
        string currentlyDownloadForNGDB = "";
        /// <summary>
        /// Human-readable label built in getNextDatabase and used only in status and log messages.
        /// </summary>
        string currentdisplayname = "";
        /// <summary>
        /// Name passed to SetHistoryDBFullyActive after a successful extraction; unlike the display
        /// name it never goes through the friendly-name lookup.
        /// </summary>
        string currentCleanDBName = "";

        string DownloadPath = "";
        /// <summary>
        /// Segment thread count handed to each new downloader. Dl_DownloadCompleted drops it to 1
        /// after any failed download, and it stays at 1 for every later file this instance handles.
        /// </summary>
        public int maxthreads = 10;

        /// <summary>
        /// Cloud URL prefixes from the server reply. For each file they are tried in this order
        /// before the single legacy server.
        /// </summary>
        List<string> cloudUrls = new List<string>();
        /// <summary>
        /// Maps a database key to the full remote file name. The key is the first dot-separated
        /// part of the name, with cobraprice_ rewritten to price_. The full name also carries the
        /// expected MD5.
        /// </summary>
        SortedList<string, string> fileNameList = new SortedList<string, string>();

        /// <summary>
        /// Indices into NgHttp.ServerUrls, tried in turn with wrap-around when fetching the file
        /// list; the first pass uses ServerUrls[1].
        /// </summary>
        public List<int> cascadeOrder = new List<int>() { 1, 2, 3, 4 };

        /// <summary>
        /// A new event is created for each extraction; the worker thread sets it when decompression
        /// ends, and extractNgdb blocks on it.
        /// </summary>
        public ManualResetEvent decompressDone;
        /// <summary>
        /// Source archive and target path, copied here before the worker thread starts because the
        /// thread method takes no arguments.
        /// </summary>
        string decompressNGDBLName = "";
        string decompressNGDBName = "";

        /// <summary>
        /// Set when the last download failed, so the next getNextDatabase call pings before trying
        /// again.
        /// </summary>
        bool lastDownloadHadPossibleInternetConnectionFail = false;



        #region eventstuff
        /// <summary>
        /// Bar 0 is the per-file bar and bar 1 the overall bar, going by how this class calls
        /// doProgressBar.
        /// </summary>
        public delegate void ProgressChangedEventHandler(int progbar, int percent);
        public delegate void MessageEventHandler(CallbackFlag flag, int param1, int param2, string msg, bool log);
        public delegate void FinishedEventHandler(CallbackFlag flag);

        public event DownloadNewDBAsync2.ProgressChangedEventHandler ProgressChanged;
        public event DownloadNewDBAsync2.FinishedEventHandler Finished;
        public event DownloadNewDBAsync2.MessageEventHandler Message;


        #endregion
        #region Methods

        /// <summary>
        /// Expected MD5 of the current download, parsed from its remote file name in
        /// getNextDatabase and compared in extractNgdb.
        /// </summary>
        byte[] currentmd51;

        /// <summary>
        /// Replaced on every attempt; Cancel stops it, and the completion handler reads its size,
        /// time and thread statistics.
        /// </summary>
        CSMultiThreadedWebDownloader.MultiThreadedWebDownloader downloader;

        /// <summary>
        /// Time of the last per-file progress report; the default DateTime.MinValue lets the first
        /// progress event through.
        /// </summary>
        DateTime lastNotificationTime;

        /// <summary>
        /// Set by Cancel and never cleared in this class, so the chain stops at the next check and
        /// a finished extraction is reported as failed.
        /// </summary>
        bool cancelled = false;
        /// <summary>
        /// Only a transfer that is downloading, waiting, pausing or paused gets a downloader Cancel
        /// call. Otherwise the flag alone ends the work at the next check, and a running extraction
        /// completes but returns false.
        /// </summary>
        internal void Cancel()
        {


            cancelled = true;

            if (downloader != null)
            {
                if (downloader.Status == CSMultiThreadedWebDownloader.DownloadStatus.Downloading || downloader.Status == CSMultiThreadedWebDownloader.DownloadStatus.Waiting ||
                    downloader.Status == CSMultiThreadedWebDownloader.DownloadStatus.Pausing || downloader.Status == CSMultiThreadedWebDownloader.DownloadStatus.Paused)
                {
                    downloader.Cancel();
                }
            }
        }



        /// <summary>
        /// Entry point. It reports the start, makes sure the missing-file list exists and is
        /// non-empty, sets up overall progress and hands off to getUsersDBSFromServer. Any
        /// exception from that chain before the first download is started is caught here and
        /// reported as DownloadLastFileFailed.
        /// </summary>
        internal void StartDownload()
        {
            try
            {
                sendEventCallback(CallbackFlag.DownloadStarted, 1, 0, "Program started downloading missing or old databases (Multipart system 2)", true);

                if (cancelled)
                {
                    goToFinished(CallbackFlag.DownloadCancelled);
                    return;
                }


                // An empty valid-database list ends the run with DBError before any scanning.
                if (G.Cfg.PS.ValidHistoryDBs.Count <= 0)
                {
                    // nothing to do there were no dbs on the validdblist we recieved
                    goToFinished(CallbackFlag.DBError);
                    return;
                }

                // scan for missing files

                if (cancelled)
                {
                    goToFinished(CallbackFlag.DownloadCancelled);
                    return;
                }

                // An already filled MissingFiles list is reused; the scan only runs when the list
                // is null or empty, and it always leaves a new list in place.
                if (G.Cfg.MissingFiles == null || G.Cfg.MissingFiles.Count <= 0)
                {
                    GetListOfMissingDBs();
                }

                if (cancelled)
                {
                    goToFinished(CallbackFlag.DownloadCancelled);
                    return;
                }

                // Nothing missing after the scan ends with DownloadFailed rather than
                // DownloadFinished.
                if (G.Cfg.MissingFiles.Count == 0)
                {
                    goToFinished(CallbackFlag.DownloadFailed);
                    return;
                }

                doProgressBar(1, 0);
                doProgressBar(1, 101);

                missingDbCount = G.Cfg.MissingFiles.Count;
                // Each file uses two overall-bar steps, one before extraction and one after, and
                // the integer division rounds down. For example, 3 files give 100 / 6 = 16 per
                // step, and 60 or more files give 0.
                overallPBFullStep = 100 / (missingDbCount * 2);

                overallPBStart = 0;

                if (cancelled)
                {
                    goToFinished(CallbackFlag.DownloadCancelled);
                    return;
                }
                // From here the work continues through getUsersDBSFromServer and getNextDatabase,
                // and then through downloader callbacks.
                getUsersDBSFromServer();




            }
            catch (Exception ex)
            {
                controller_Message("Exception downloading new DB:\n" + ex.ToString());
                goToFinished(CallbackFlag.DownloadLastFileFailed);
            }



        }


        /// <summary>
        /// Posts the encrypted user details to the history-download script on the legacy servers,
        /// rotating through cascadeOrder. From the XML reply it fills cloudUrls and fileNameList,
        /// then starts the first download.
        /// </summary>
        void getUsersDBSFromServer()
        {


            // The stored password goes through NgUtils.EnDeCode before URL encoding, and the whole
            // form string is then encrypted and URL-encoded again as the userdetails field.
            string post = string.Format("username={0}&password={1}", HttpUtility.UrlEncode(G.Cfg.UserName), HttpUtility.UrlEncode(NgUtils.EnDeCode(G.Cfg.Password)));
            Crypto c = new Crypto("CRYPTO_KEY_PLACEHOLDER");
            post = "userdetails=" + NgUtils.UrlEncode(c.Encrypt(post));


            ((NgHttp)G.Http).UserAgent = string.Format("NDU ({0}  {1} {2} getUsersDBSFromServer)", G.Cfg.verStrLong, G.Cfg.UserName, G.Cfg.AgentID);

            bool complete = false;
            int errcount = 0;
            int xmlParseErrorCount = 0;
            int cascadeindex = -1;
            bool haveResult = false;
            string postBody = post;
            // The loop ends on a parsed reply, a cancel, three XML parse failures, or when
            // errcount exceeds 2 after an empty or failed post. With only failed posts, errcount
            // goes 1 to 2 on the first pass and 3 to 4 on the second, so two posts are tried.
            while (!complete)
            {
                cascadeindex++;
                errcount++;
                if (cascadeindex > cascadeOrder.Count - 1)
                {
                    cascadeindex = 0;
                }
                int serverindex = cascadeOrder[cascadeindex];

                StringBuilder sb = new StringBuilder(((NgHttp)G.Http).ServerUrls[serverindex]);
                sb.Append("pdu.historydownloads.cobra.01.php");

                SimpleAsyncWebRequest streamer = new SimpleAsyncWebRequest();
                // Post takes the body by ref and returns the response in it, so the body is
                // restored from postBody before each attempt.
                post = postBody;
                haveResult = streamer.Post(sb.ToString(), ref post);

                if (cancelled)
                {
                    break;
                }

                if (haveResult && post.Trim() != "")
                {
                    XmlDocument xml = new XmlDocument();
                    char[] removeChars = { '\t', '\n', '\r', ' ' };
                    // Leading whitespace is stripped because LoadXml rejects text before the XML
                    // declaration.
                    post = post.TrimStart(removeChars);
                    post = post.TrimStart(); //we have to do a second trim just to be safe...

                    bool parseSuccess = false;
                    try
                    {
                        xml.LoadXml(post);

                        parseSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        parseSuccess = false;
                        G.Cfg.AddLogLine("Unable to parse XML from Download History script from " + ((NgHttp)G.Http).ServerUrls[serverindex]);
                        G.Cfg.AddLogLine(ex.ToString());
                        G.Cfg.AddLogLine("*****");
                        G.Cfg.AddLogLine(post);
                        G.Cfg.AddLogLine("***.*");

                        xmlParseErrorCount++;
                        // A parse failure clears haveResult, so ending the loop this way makes the
                        // method report DownloadFailed.
                        haveResult = false;

                        if (xmlParseErrorCount > 2)
                        {
                            complete = true;
                        }
                    }


                    if (parseSuccess)
                    {
                        // Prefixes are space-separated in one element; parts of 9 characters or
                        // fewer, including the empty strings left by repeated spaces, are dropped.
                        // A missing element makes SelectSingleNode return null, and the resulting
                        // exception reaches StartDownload's catch.
                        foreach (string part in xml.SelectSingleNode("/historydownloads/cloudserverhistoryurlprefixes").InnerText.Split(' '))
                        {
                            if (part.Length > 9)
                            {
                                cloudUrls.Add(part.Trim());
                            }
                        }

                        foreach (XmlNode filenode in xml.SelectNodes("/historydownloads/files/file"))
                        {
                            string fileName = filenode.SelectSingleNode("filename").InnerText;
                            // For example, a name beginning cobraprice_abc. gives the key
                            // price_abc, which getNextDatabase looks up by the missing file's
                            // Filename.
                            string dbname = fileName.Split('.')[0];
                            dbname = dbname.Replace("cobraprice_", "price_");

                            // SortedList.Add throws on a repeated key, and the exception reaches
                            // StartDownload's catch.
                            fileNameList.Add(dbname, fileName);
                        }
                        break;
                    }

                }
                else
                {
                    errcount++;
                    if (errcount > 2)
                    {
                        complete = true;
                    }
                }
            }


            // This check comes before the cancel check, so a cancel that follows a failed post is
            // reported as DownloadFailed.
            if (!haveResult)
            {
                goToFinished(CallbackFlag.DownloadFailed);
                return;
            }

            if (cancelled)
            {
                goToFinished(CallbackFlag.DownloadCancelled);
                return;
            }

            getNextDatabase();

        }

        /// <summary>
        /// Sends one ICMP echo with a 5 second timeout. Any exception from Ping, such as an
        /// unresolvable host, gives false with status Unknown.
        /// </summary>
        bool doPing(string pingUrl, out IPStatus returnval)
        {
            string who = pingUrl;
            Ping pingSender = new Ping();

            try
            {
                PingReply reply = pingSender.Send(who,5000);


                returnval = reply.Status;
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            catch
            {
            }


            returnval = IPStatus.Unknown;
            return false;
        }

        /// <summary>
        /// Handles the file at onMissingFile: it may skip it, record and possibly pause it, or
        /// choose the next server and start an async download. When the index passes the list end
        /// it reports DownloadFinished. Skips and server exhaustion recurse directly, and a
        /// completed download re-enters from Dl_DownloadCompleted.
        /// </summary>
        void getNextDatabase()
        {
            if (onMissingFile < G.Cfg.MissingFiles.Count)
            {


                HistoryToDownload toDown = G.Cfg.MissingFiles[onMissingFile];


                // A missing file with no matching entry in the server list is skipped, and the
                // server cursors are reset for the next file.
                if(!fileNameList.ContainsKey(toDown.Filename))
                {

                    lastDownloadHadPossibleInternetConnectionFail = false;
                    controller_Message(string.Format("Failed to find {0} in xml history list", toDown.Filename));
                    onMissingFile++;
                    onCloudServer = 0;
                    onLegacyServer = 0;
                    getNextDatabase();
                    return;

                }

                // After a failed download, an unreachable fixed ping host ends the whole run
                // instead of trying the next server.
                if (lastDownloadHadPossibleInternetConnectionFail)
                {
                    IPStatus ps;
                    if (!doPing("8.8.8.8", out ps))
                    {
                        goToFinished(CallbackFlag.DownloadLastFileFailedPostDownloadAppUpdate);
                        return;
                    }
                }

                lastDownloadHadPossibleInternetConnectionFail = false;



                string cleanDbName = toDown.CleanDBName();

                // cleanDbName is replaced by its friendly name when one exists, which affects the
                // display name and the later core comparison.
                if (G.Cfg.DbFriendlyNames.ContainsKey(cleanDbName))
                {
                    G.Cfg.DbFriendlyNames.TryGetValue(cleanDbName, out cleanDbName);
                }

                currentCleanDBName = toDown.CleanDBName();
                currentdisplayname = cleanDbName;
                // Example labels: group price gives the name plus price database; a file named
                // core or core.ngdb gives core_ngdb; group core gives the name plus core database;
                // anything else is a Custom database.
                if (toDown.Group.ToLower() == "price")
                {
                    currentdisplayname += " price database";
                }
                else
                {
                    if (toDown.Filename.ToLower() == "core.ngdb" || toDown.Filename.ToLower() == "core")
                    {
                        currentdisplayname = @"core_ngdb";
                    }
                    else
                    {
                        if (toDown.Group.ToLower() == "core")
                        {
                            currentdisplayname += " core database";
                        }
                        else
                        {
                            currentdisplayname += " Custom database";
                        }
                    }
                }

                sendEventCallback(CallbackFlag.DownloadingNewFile, 0, 0, "Downloading " + currentdisplayname, true);

                sendEventCallback(CallbackFlag.NewDownloadPercentageChanged, 0, 0, "", false);

                string grp = toDown.Group.ToLower();
                string dbOnly = toDown.CleanDBName().ToLower();

                string fileToDownload = fileNameList[toDown.Filename];
                // Remote files starting with cobraprice_ are fetched from the cobra folder of the
                // server, whatever their group is.
                if (fileToDownload.StartsWith("cobraprice_"))
                {
                    grp = "cobra";
                }


                //////////////////////////////////////XML SERIALISE STUFF HERE/////////////////////////////////////////////

                DatabaseActivityList daList = new DatabaseActivityList();
                // The tracking file remembers, per database, the last remote file name tried and
                // how often it was tried again. This lets a file that keeps failing be paused
                // across runs.
                XmlSerializer serial = new XmlSerializer(typeof(DatabaseActivityList));

                if (File.Exists(G.Cfg.TempPth + "ndu.database.tracking.dat"))
                {
                    TextReader textReader = new StreamReader(G.Cfg.TempPth + "ndu.database.tracking.dat");

                    try
                    {
                        // On a deserialize error the empty list created above is kept, so all
                        // counters start again from zero.
                        daList = (DatabaseActivityList)serial.Deserialize(textReader);
                    }
                    catch (Exception ex)
                    {
                        controller_Message("Error trying to deserialize ndu.database.tracking.dat");
                        controller_Message(ex.ToString());
                    }

                    textReader.Close();
                }

                bool downloadIt = true;

                bool foundDBName = false;
                for (int i = 0; i < daList.DatabaseFiles.Count; i++)
                {
                    if (daList.DatabaseFiles[i].DatabaseName == toDown.Filename)
                    {
                        // A new remote file name means a new edition, so its counter restarts at
                        // 0.
                        if (daList.DatabaseFiles[i].Filename != fileToDownload)
                        {
                            daList.DatabaseFiles[i].Filename = fileToDownload;
                            daList.DatabaseFiles[i].Counter = 0;
                        }
                        else
                        {
                            // Every attempt at the same remote file counts, including retries on
                            // another server within this run.
                            daList.DatabaseFiles[i].Counter++;
                            if (G.Cfg.ForceDatabaseDownloads.Count > 0)
                            {
                                //if we are down with forced downloads, dont set the halt yet!
                                foreach (string s in G.Cfg.ForceDatabaseDownloads)
                                {
                                    // Forced downloads match on core_ or price_ plus the forced
                                    // name against the lowercased database name and reset the
                                    // counter, which keeps them from being paused.
                                    if ("core_" + s == daList.DatabaseFiles[i].DatabaseName.ToLower() ||
                                        "price_" + s == daList.DatabaseFiles[i].DatabaseName.ToLower())
                                    {
                                        daList.DatabaseFiles[i].Counter = 0;
                                        break;
                                    }
                                }
                            }
                            // Compared against cleanDbName after the friendly-name lookup, so the
                            // core database is exempt from pausing only when that lookup leaves
                            // its name as core.
                            if (cleanDbName != @"core")
                            {
                                // The entry is created with 0 and gains 1 per later attempt, so
                                // the eighth attempt at the same remote file takes the counter to
                                // 7, pauses the database and skips it.
                                if (daList.DatabaseFiles[i].Counter > 6)
                                {
                                    daList.DatabaseFiles[i].Counter = 0;
                                    G.Cfg.AddLogLine("Multiple download count registered for database = " + toDown.CleanDBName() + " (" + toDown.Group + ") and database was paused");

                                    bool alreadyHaveHalt = false;
                                    foreach (string s in G.Cfg.databasesSetToPaused)
                                    {
                                        if (s == toDown.Filename)
                                        {
                                            alreadyHaveHalt = true;
                                            break;
                                        }
                                    }
                                    if (!alreadyHaveHalt)
                                    {
                                        // The file name is added to the paused list only if
                                        // absent, then the database is marked halted and settings
                                        // are saved, which also excludes it in GetListOfMissingDBs
                                        // scans that follow.
                                        G.Cfg.databasesSetToPaused.Add(toDown.Filename);
                                    }

                                    G.Cfg.NgCallbackProc(CallbackFlag.PausedDownload, 0, 0, toDown.Filename + " (" + toDown.Group + ")", true);

                                    G.Cfg.SetHistoryDBHalted(toDown.Filename);
                                    G.Cfg.SavePersistentSettings();

                                    downloadIt = false;
                                }
                            }
                        }
                        foundDBName = true;
                        break;
                    }

                }

                if (foundDBName == false)
                {
                    DatabaseActivityItem db = new DatabaseActivityItem();

                    db.Filename = fileToDownload;
                    db.DatabaseName = toDown.Filename;
                    db.Counter = 0;

                    daList.DatabaseFiles.Add(db);
                }

                try
                {
                    // FileMode.Create truncates, so the file always holds the whole updated list;
                    // a write error is only logged.
                    using (FileStream newfile = new FileStream(G.Cfg.TempPth + "ndu.database.tracking.dat", FileMode.Create))
                    {
                        // Serialize to a file, then close the file
                        serial.Serialize(newfile, daList);
                    }
                }
                catch (Exception ex)
                {
                    controller_Message("Error trying to serialize ndu.database.tracking.dat");
                    controller_Message(ex.ToString());
                }

                /////////////////////////////////////////////////////////////////////////////////////////////////////////
                if (downloadIt)
                {
                    string urlparrt = @"taipanhistory";

                    // The temp name ends in the remote name, and decompress chooses zip or LZMA by
                    // looking for cobraprice_ in it.
                    currentlyDownloadedNGDBL = G.Cfg.TempPth + fileToDownload + ".tmp";

                    string oldEXTIonly = currentlyDownloadedNGDBL;

                    currentlyDownloadForNGDB = G.Cfg.SqlDbPth + toDown.Filename.ToLower() + ".ngdb";

                    // The hex MD5 is the third dot-separated field of the remote name for core and
                    // the fourth for every other database; too few fields throws
                    // IndexOutOfRangeException.
                    string[] partsMD51 = fileToDownload.Split('.');
                    G.Cfg.AddLogLine("Downloading " + fileToDownload);
                    if (dbOnly.Equals("core"))
                    {
                        currentmd51 = NgUtils.HexToByteArray(partsMD51[2]);
                    }
                    else
                    {
                        currentmd51 = NgUtils.HexToByteArray(partsMD51[3].ToLower());
                    }

                    //download the file

                    string urlbase = "";
                    string serverloc = "";
                    // Server order for one file: every cloud prefix in turn, then one legacy
                    // server (ServerUrls at NgHttp's first cascadeOrder entry), then give up. The
                    // cursor advances before the download starts, so a failed attempt moves to the
                    // next server.
                    if (onCloudServer < cloudUrls.Count)
                    {
                        urlbase = string.Format("{0}{1}/{2}", cloudUrls[onCloudServer], grp, fileToDownload);
                        if (cloudUrls[onCloudServer].Contains(".rackspacecloud."))
                        {
                            serverloc = "RackSpace";
                        }
                        else
                        {
                            if (cloudUrls[onCloudServer].Contains(".cloudfront."))
                            {
                                serverloc = "CloudFront";
                            }
                            else
                            {
                                if (cloudUrls[onCloudServer].Contains("s3-ap-southeast"))
                                {
                                    serverloc = "AWS Sydney";
                                }
                                else
                                {
                                    if (cloudUrls[onCloudServer].Contains("s3-us-west"))
                                    {
                                        serverloc = "AWS US West";
                                    }
                                    else
                                    {
                                        if (cloudUrls[onCloudServer].Contains("s3.amazonaws.com"))
                                        {
                                            serverloc = "AWS US East";
                                        }
                                        else
                                        {
                                            // serverloc is only a log label. For prefixes not
                                            // matched above, a prefix of three or more
                                            // dot-separated pieces gives its second-to-last piece.
                                            string[] bits = cloudUrls[onCloudServer].Split('.');
                                            if (bits.Length > 2)
                                            {
                                                serverloc = bits[bits.Length - 2];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        onCloudServer++;
                    }
                    else
                    {
                        if (onLegacyServer < 1)
                        {
                            urlbase = string.Format("{0}{1}{2}/{3}/{4}", ((NgHttp)G.Http).ServerUrls[((NgHttp)G.Http).cascadeOrder[onLegacyServer]], urlparrt, "", grp, fileToDownload);
                            serverloc = ((NgHttp)G.Http).ServerUrls[((NgHttp)G.Http).cascadeOrder[onLegacyServer]];
                            onLegacyServer++;
                        }
                        else
                        {
                            // All servers failed for this file, so the run reports DownloadFailed
                            // for it and moves on with fresh server cursors.
                            sendEventCallback(CallbackFlag.DownloadFailed, 0, 0, string.Format("(Bad State) Failed to download {0} from any server", toDown.Filename), true);
                            onCloudServer = 0;
                            onLegacyServer = 0;
                            onMissingFile++;
                            getNextDatabase();
                            return;
                        }
                    }


                    if (cancelled)
                    {
                        goToFinished(CallbackFlag.DownloadCancelled);
                        return;
                    }

                    if (urlbase != "")
                    {
                        controller_Message("Attempting to download " + currentdisplayname + " for " + cleanDbName + " from " + serverloc);

                        // Adds TLS 1.2 to the process-wide ServicePointManager protocols, which
                        // affects every later connection in the process.
                        System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;



                        downloader = new CSMultiThreadedWebDownloader.MultiThreadedWebDownloader(urlbase);

                        if (((NgHttp)G.Http).AccessType == AccessTypes.Proxy)
                        {
                            if (((NgHttp)G.Http).ProxyServerURI != "")
                            {
                                // Proxy address is URI plus port, with local addresses bypassed.
                                // Explicit credentials are used only when both username and
                                // password are set; otherwise default credentials are used.
                                System.Net.WebProxy useproxy = new System.Net.WebProxy(((NgHttp)G.Http).ProxyServerURI + ":" + ((NgHttp)G.Http).ProxyPort.ToString(), true);
                                if (((NgHttp)G.Http).ProxyPassword != "" && ((NgHttp)G.Http).ProxyUsername != "")
                                {
                                    useproxy.Credentials = new System.Net.NetworkCredential(((NgHttp)G.Http).ProxyUsername, ((NgHttp)G.Http).ProxyPassword, ((NgHttp)G.Http).ProxyDomain);
                                }
                                else
                                {
                                    useproxy.UseDefaultCredentials = true;
                                }

                                downloader.Proxy = useproxy;
                            }
                        }
                        controller_Message("Max parallel threads for download: " + maxthreads);
                        downloader.MaxThreadCount = maxthreads;
                        // The handlers are attached to the new downloader for each attempt.
                        downloader.DownloadCompleted += Dl_DownloadCompleted;
                        downloader.DownloadProgressChanged += Dl_DownloadProgressChanged;
                        downloader.StatusChanged += Dl_StatusChanged;

                        // A leftover temp file from an earlier attempt is removed, so each attempt
                        // downloads from scratch.
                        if (File.Exists(oldEXTIonly))
                        {
                            File.Delete(oldEXTIonly);
                        }

                        downloader.DownloadPath = oldEXTIonly;

                        // BeginDownload returns without waiting; processing continues in
                        // Dl_DownloadCompleted.
                        downloader.BeginDownload();
                    }
                }
                else
                {
                    // Paused databases are skipped and counted as handled, and the server cursors
                    // are reset for the next file.
                    controller_Message(string.Format("Database download {0} denined and skipped", toDown.Filename));

                    onCloudServer = 0;
                    onLegacyServer = 0;
                    onMissingFile++;
                    getNextDatabase();
                    return;
                }

            }
            else
            {
                goToFinished(CallbackFlag.DownloadFinished);
                return;
            }

        }




        /// <summary>
        /// On success it logs stats and extracts; only a good extraction advances to the next file.
        /// On error it records the possible connection failure, forces single-thread downloads and
        /// deletes the temp file. Either way it calls getNextDatabase. A failed extraction leaves
        /// the file index in place, so the same file is fetched from the next server.
        /// </summary>
        private void Dl_DownloadCompleted(object sender, CSMultiThreadedWebDownloader.DownloadCompletedEventArgs e)
        {

            doProgressBar(0, 100);



            if (e.Error == null)
            {

                long totalDownloadedSize = downloader.DownloadedSize;
                // Sizes use decimal units with integer division. Example: 50,000,000 bytes in 20
                // seconds gives 50 MB and 2,500,000 bytes per second, shown as 2500 KB/second.
                long sizeinMB = totalDownloadedSize / 1000000;

                double rough = downloader.TotalUsedTime.TotalSeconds;
                double downspeed = 0;
                if (rough > 0)
                {
                    downspeed = totalDownloadedSize / rough;
                }
                downspeed = Math.Round((downspeed / 1000), 0);

                controller_Message("Successfully downloaded " + currentdisplayname + " (" + sizeinMB.ToString() + "MB) in " + Math.Round(downloader.TotalUsedTime.TotalSeconds, 0) + " seconds, rate " + downspeed + " KB/second");
                controller_Message("Thread download stats: " + downloader.ThreadDownloadStats);
                controller_Message("Segment logs: " + downloader.ThreadSegmentLog);
                if (extractNgdb())
                {
                    onCloudServer = 0;
                    onLegacyServer = 0;
                    onMissingFile++;

                    controller_Message("Successfully extracted " + currentdisplayname);

                }

            }
            else
            {

                lastDownloadHadPossibleInternetConnectionFail = true;


                controller_Message("Failed to download " + currentdisplayname + " ... auto-setting downloads to single thread");


                controller_Message("Segment log was: " + downloader.ThreadSegmentLog);
                controller_Message("Downloaded stats were: " + downloader.ThreadDownloadStats);
                controller_Message("Final error message was: " + e.Error.Message);

                // Writes 1 under SegmentedType through NduRegFuncs as well as lowering maxthreads
                // for this instance.
                NduRegFuncs.WriteNduTradApps("SegmentedType", 1);
                maxthreads = 1;
                cleanUpFiles();
            }
            getNextDatabase();
        }

        /// <summary>
        /// Moves the overall bar one step and checks the temp file's MD5 against the value taken
        /// from the remote name. On a match it runs decompress on a background thread and blocks
        /// until that thread signals. The database is then marked fully active if the thread
        /// succeeded, and the overall bar moves a second step.
        /// </summary>
        bool extractNgdb()
        {


            overallPBStart += overallPBFullStep;
            doProgressBar(1, overallPBStart);

            string msg = "Extracting " + currentdisplayname;
            // The step as a fraction of 100 goes to listeners as a string; a step of 16 gives
            // 0.16.
            double percentScale = (overallPBFullStep) / (double)100;
            sendEventCallback(CallbackFlag.DownloadingNewFile, 0, 0, msg, true);
            sendEventCallback(CallbackFlag.UpdateOverallPB, overallPBStart, 0, percentScale.ToString(), false);
            

            byte[] computedmd5 = NgUtils.CalcMd5Digest(currentlyDownloadedNGDBL);

            if (NgUtils.Md5Compare(currentmd51, computedmd5))
            {
                // decompressNGDBLName, decompressNGDBName and decompressResult are all set before
                // the thread starts, because the worker reads and writes these fields.
                decompressDone = new ManualResetEvent(false);

                decompressNGDBLName = currentlyDownloadedNGDBL;
                decompressNGDBName = currentlyDownloadForNGDB;
                decompressResult = false;
                Thread worker = new Thread(decompress);
                worker.IsBackground = true;
                worker.Name = String.Format("DecompressDBFile");
                worker.Start();

                // Both decompress methods call Set as their last step, outside their try blocks,
                // so this wait returns after either success or failure.
                decompressDone.WaitOne();
                if (decompressResult)
                {
                    G.Cfg.SetHistoryDBFullyActive(currentCleanDBName, true);
                }

                sendEventCallback(CallbackFlag.NewDownloadPercentageChanged, 0, 0, "", false);

                overallPBStart += overallPBFullStep;
                G.Cfg.UpdatePB(1, overallPBStart);
            }
            else
            {
                G.Cfg.AddDBProblemEvent(msg, msg, "MD5 error - no match between : " + BitConverter.ToString(currentmd51).Replace("-", "") + " and  " + BitConverter.ToString(computedmd5).Replace("-", ""));
                cleanUpFiles();
                decompressResult = false;
            }
            // On an MD5 mismatch decompressResult is set to false, and
            // the temp file has been deleted.
            return decompressResult;
        }




        /// <summary>
        /// Deletes the current temp download if present; a delete failure is only logged, so
        /// callers go on regardless.
        /// </summary>
        void cleanUpFiles()
        {
            try
            {
                if (File.Exists(currentlyDownloadedNGDBL))
                {
                    File.Delete(currentlyDownloadedNGDBL);
                }
            }
            catch (Exception ex)
            {
                controller_Message("cleanUpFiles: Failed to delete old file - " + currentlyDownloadedNGDBL);
                controller_Message("cleanUpFiles: Exception - " + ex.ToString());
            }
        }

        private void Dl_StatusChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Throttled to about one report per second. Percent is received times 100 divided by total
        /// in long arithmetic; for example, 25,000,000 of 100,000,000 bytes gives 25.
        /// </summary>
        private void Dl_DownloadProgressChanged(object sender, CSMultiThreadedWebDownloader.DownloadProgressChangedEventArgs e)
        {
            if (DateTime.Now > lastNotificationTime.AddSeconds(1))
            {
                doProgressBar(0, (int)((e.ReceivedSize * 100) / e.TotalSize));
                lastNotificationTime = DateTime.Now;
            }



        }

        #endregion








        int overallPBStart = 0;
        int overallPBFullStep = 1;
        int missingDbCount = 0;

        int onMissingFile = 0;
        int onCloudServer = 0;
        int onLegacyServer = 0;
        bool decompressResult = false;


        /// <summary>
        /// Treats a database as outdated when its pricecurrent table was last updated more than six
        /// months ago, or when that date cannot be found. A null info object or a missing
        /// pricecurrent entry both give true. For example, a last date seven months back gives true
        /// and one five months back gives false.
        /// </summary>
        static bool OutOfDateEdition(string exchange)
        {

            DateTime lastUpdated = DateTime.MinValue;
            CobraDatabaseInfo cd = CobraExtraTools.GetCobraDatabaseInfo(exchange);

            if (cd == null)
            {
                G.Cfg.AddLogLine("Could not deserliaze last updated information for DB : " + exchange);
                return true;
            }
            else
            {
                foreach (LastUpdateClass luc in cd.TablesLastUpdated)
                {
                    if (luc.Item == "pricecurrent")
                    {
                        // LastDate is an OLE Automation date, a day count held as a number,
                        // converted here to a DateTime.
                        lastUpdated = DateTime.FromOADate((double)luc.LastDate);
                        break;
                    }
                }

                if (lastUpdated != DateTime.MinValue)
                {
                    if (DateTime.Now.AddMonths(-6) > lastUpdated)
                    {

                        return true;
                    }
                    else
                    {

                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Convenience overloads that discard the two flags; the parameterless form and the
        /// out-only form both exclude disabled history downloads.
        /// </summary>
        public static void GetListOfMissingDBs(bool includeDisabledHistoryDownloads)
        {
            bool missingDBs;
            bool outofdateDBs;
            GetListOfMissingDBs(includeDisabledHistoryDownloads, out missingDBs, out outofdateDBs);
        }

        public static void GetListOfMissingDBs()
        {
            bool missingDBs;
            bool outofdateDBs;
            GetListOfMissingDBs(false, out missingDBs, out outofdateDBs);

        }

        public static void GetListOfMissingDBs(out bool missingDBs, out bool outofdateDBs)
        {
            GetListOfMissingDBs(false, out missingDBs, out outofdateDBs);
        }

        /// <summary>
        /// Rebuilds G.Cfg.MissingFiles from the valid-database list. A database is included when it
        /// is wanted, has an empty or missing file, a missing pair or an outdated edition, and is
        /// active and not halted. core is put first whenever core.ngdb is absent and the valid list
        /// is non-empty.
        /// </summary>
        public static void GetListOfMissingDBs(bool includeDisabledHistoryDownloads, out bool missingDBs, out bool outofdateDBs)
        {

            G.Cfg.MissingFiles = new List<HistoryToDownload>();
            missingDBs = false;
            outofdateDBs = false;
            foreach (ValidDBClass dbname in G.Cfg.PS.ValidHistoryDBs)
            {
                bool dlh = dbname.DownloadHistory;
                // A database is wanted when history download is enabled, when
                // includeDisabledHistoryDownloads is true, or when it is active.
                if (includeDisabledHistoryDownloads) { dlh = true; }

                bool missingdbFile = FileIsEmpty(dbname.DBName);
                bool dbPairMissing = DBPairIsMissing(dbname.DBName);
                bool outofdateEdition = OutOfDateEdition(dbname.CommonDBName);
                bool missingPart = DBIsMissing(dbname.DBName);
                

                if (dlh == false)
                {
                    dlh = dbname.Active;
                }


                // dlh is true if the database is active (from validhistorydblist).



                if (dlh == true)
                {
                    // Being outdated alone only counts for non-core types, but outofdateDBs below
                    // is still set for an outdated core database.
                    if (missingdbFile || dbPairMissing || missingPart || (((dbname.TypeOfDB != DBType.core) && outofdateEdition)))
                    {

                        if (missingdbFile || dbPairMissing)
                        {
                            missingDBs = true;
                        }
                        if (outofdateEdition)
                        {
                            outofdateDBs = true;
                        }

                        // caters for more recenlty discontinued databases 
                        if ((outofdateEdition) && (!dbPairMissing) && (!missingPart))
                        {
                            dbname.Active = false;
                        }
                        if ((dbname.Active == true) && (dbname.Halted == false))
                        {

                            AddFileToListOfMissingFiles(ref G.Cfg.MissingFiles, dbname.DBName, dbname.Active);
                        }



                    }
                }
            }

            // core.ngdb is checked in DataPth, and the Insert at index 0 makes core the first file
            // downloaded.
            if (System.IO.File.Exists(G.Cfg.DataPth + "core.ngdb") == false)
            {
                if (G.Cfg.PS.ValidHistoryDBs.Count > 0)
                {
                    G.Cfg.MissingFiles.Insert(0, new HistoryToDownload("core", true));
                }
            }
        }

        #region event handling toolkit

        /// <summary>
        /// Raise their events only when at least one handler is attached, synchronously on the
        /// calling thread.
        /// </summary>
        void doProgressBar(int bar, int percent)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(bar, percent); //pass the event on!
            }
        }

        void goToFinished(CallbackFlag flag)
        {
            if (Finished != null)
            {
                Finished(flag); //pass the event on!
            }
        }

        void controller_Message(string msg)
        {
            sendEventCallback(CallbackFlag.BaseMessage, 0, 0, msg, true);
        }

        #endregion







        /// <summary>
        /// Progress callback for the LZMA decoder; only the output percentage is shown, on the
        /// per-file bar.
        /// </summary>
        void InternalPBCallback(long percentin, long percentout)
        {


            doProgressBar(0, (int)percentout);
        }


        /// <summary>
        /// Adds a file only if no entry with the same Filename exists, so repeated names appear
        /// once.
        /// </summary>
        static void AddFileToListOfMissingFiles(ref List<HistoryToDownload> missingFiles, string filename, bool active)
        {
            HistoryToDownload exists = missingFiles.Find(h => h.Filename == filename);
            if (exists == null)
            {
                missingFiles.Add(new HistoryToDownload(filename, active));
            }
        }

        void sendEventCallback(CallbackFlag flag, int param1, int param2, string msg, bool log)
        {
            if (Message != null)
            {
                Message(flag, param1, param2, msg, log);
            }
        }


        /// <summary>
        /// For core this is simply a missing core.ngdb. For other names only those starting with
        /// core_ are checked, and they count as missing only when their own file is absent and the
        /// matching cobra price database is not OK. For example, core_abc with no core_abc.ngdb and
        /// a bad price database abc gives true, while price_abc always gives false.
        /// </summary>
        private static bool DBPairIsMissing(string dbname)
        {
            if (dbname == "core")
            {
                return !System.IO.File.Exists(G.Cfg.DataPth + "core.ngdb");
            }
            else
            {
                bool missingPricePart = false;
                if (dbname.StartsWith("core_"))
                {
                    missingPricePart = !System.IO.File.Exists(G.Cfg.DataPth + dbname + ".ngdb");
                }



                string testCore = dbname.Replace("price_", "").Replace("core_", "");

                if ((missingPricePart) && (CobraExtraTools.IsValidCobraPriceDatabase(testCore) != CobraExtraTools.CobraDBDiskState.OK))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True when the database's .ngdb file is absent from DataPth; core maps to core.ngdb.
        /// </summary>
        static bool DBIsMissing(string dbname)
        {
            if (dbname == "core")
            {
                return !System.IO.File.Exists(G.Cfg.DataPth + "core.ngdb");
            }
            else
            {

                return !System.IO.File.Exists(G.Cfg.DataPth + dbname + ".ngdb");
            }
        }


        static string GetFullDBPath(string dbname)
        {
            if (dbname == "core")
            {
                return G.Cfg.DataPth + "core.ngdb";
            }
            else
            {
                return G.Cfg.DataPth + dbname + ".ngdb";
            }
        }

        /// <summary>
        /// Missing files count as empty because FileInfo.Length throws when the file does not
        /// exist; a zero-length file also gives true.
        /// </summary>
        public static bool FileIsEmpty(string dbname)
        {
            try
            {
                System.IO.FileInfo file = new System.IO.FileInfo(GetFullDBPath(dbname));
                return file.Length == 0;
            }
            catch
            {
                // if the file does not exist return true so the erro gets picked up elsewhere.
                return true;
            }
        }



        /// <summary>
        /// Runs on the worker thread started by extractNgdb. Temp files from cobraprice_ downloads
        /// are zip archives; every other download is LZMA-compressed.
        /// </summary>
        void decompress()
        {
            if (decompressNGDBLName.ToLower().Contains("cobraprice_"))
            {
                decompressCobraDB();
            }
            else
            {
                decompressSqliteDB();
            }
        }

        /// <summary>
        /// Extracts each file entry of the zip into the directory of the target path, then deletes
        /// the archive whether extraction worked or not. A missing archive leaves the result false.
        /// </summary>
        void decompressCobraDB()
        {

            decompressResult = false;
            try
            {
                G.Cfg.AddMbLine("Decompressing " + decompressNGDBLName, true);

                if (File.Exists(decompressNGDBLName) == true)
                {
                    ICSharpCode.SharpZipLib.Zip.ZipFile zf = null;
                    try
                    {
                        FileStream fs = File.OpenRead(decompressNGDBLName);
                        // Code page 437 sets how SharpZipLib decodes entry names stored without
                        // the UTF-8 flag.
                        ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage = 437;
                        zf = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs);

                        foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zf)
                        {
                            if (zipEntry.IsFile)
                            {
                                string entryFileName = zipEntry.Name;

                                string targetDir = Path.GetDirectoryName(decompressNGDBName);
                                string fullZipToPath = Path.Combine(targetDir, entryFileName);

                                // The separator is appended so a sibling folder sharing the prefix
                                // fails the check; for example dir2\x does not start with dir\. An
                                // entry such as ..\x resolves outside the folder and throws, which
                                // the catch below turns into a false result.
                                string targetDirFull = Path.GetFullPath(string.IsNullOrEmpty(targetDir) ? "." : targetDir);
                                if (!targetDirFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                {
                                    targetDirFull += Path.DirectorySeparatorChar;
                                }
                                if (!Path.GetFullPath(fullZipToPath).StartsWith(targetDirFull, StringComparison.OrdinalIgnoreCase))
                                {
                                    throw new InvalidDataException("Zip entry is outside the target folder: " + entryFileName);
                                }

                                byte[] buffer = new byte[4096];     // 4K is optimum
                                Stream zipStream = zf.GetInputStream(zipEntry);

                                using (FileStream streamWriter = File.Create(fullZipToPath))
                                {


                                    File.SetAttributes(fullZipToPath, File.GetAttributes(fullZipToPath) | FileAttributes.NotContentIndexed);
                                    // The output length is set to the entry's uncompressed size
                                    // before copying, so the file is sized up front.
                                    streamWriter.SetLength(zipEntry.Size);

                                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                                }
                            }
                        }

                        decompressResult = true;
                    }
                    catch (Exception ex)
                    {
                        G.Cfg.AddLogLine("Exception extracting a DB file");
                        G.Cfg.AddLogLine(ex.ToString());
                        decompressResult = false;
                    }
                    finally
                    {
                        if (zf != null)
                        {
                            // IsStreamOwner makes Close also close the FileStream opened on the
                            // archive, which lets the File.Delete below succeed.
                            zf.IsStreamOwner = true;
                            zf.Close();
                        }

                        if (File.Exists(decompressNGDBLName))
                        {
                            File.Delete(decompressNGDBLName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Exception extracting a (cobra) DB file");
                G.Cfg.AddLogLine(ex.ToString());
                decompressResult = false;
            }
            

            if (cancelled == true)
            {
                decompressResult = false;
            }
            decompressDone.Set();
        }

        /// <summary>
        /// Decodes the LZMA temp file into the target .ngdb. Any existing database is first renamed
        /// to .ngdb.tmp and is put back if decoding throws. After a successful decode that renamed
        /// copy stays on disk until the next extraction of the same database deletes it.
        /// </summary>
        void decompressSqliteDB()
        {
            decompressResult = false;
            try
            {
                G.Cfg.AddMbLine("Decompressing " + decompressNGDBLName, true);
                if (File.Exists(decompressNGDBLName) == true)
                {
                    FileStream dn = null;
                    FileStream nn = null;
                    bool keptOldDb = false;
                    try
                    {

                        FileInfo f = new FileInfo(decompressNGDBName);

                        Directory.CreateDirectory(f.DirectoryName);
                        // Resets the per-file bar through G.Cfg before decoding starts.
                        G.Cfg.UpdatePB(0, 101);


                        if (File.Exists(decompressNGDBName))
                        {
                            // A stale .tmp from an earlier run is deleted first because File.Move
                            // fails when the destination exists.
                            if (File.Exists(decompressNGDBName + ".tmp"))
                            {
                                File.Delete(decompressNGDBName + ".tmp");
                            }
                            File.Move(decompressNGDBName, decompressNGDBName + ".tmp");
                            keptOldDb = true;
                        }

                        dn = new FileStream(decompressNGDBLName, FileMode.Open, FileAccess.Read);
                        nn = new FileStream(decompressNGDBName, FileMode.Create, FileAccess.Write);

                        Compress.LzmaDecode(dn, nn, InternalPBCallback);

                        decompressResult = true;
                    }
                    catch (Exception ex)
                    {

                        if (dn != null)
                        {
                            dn.Close();
                        }

                        if (nn != null)
                        {
                            nn.Close();
                        }

                        // The partial output is removed and the kept database put back.
                        if (nn != null)
                        {
                            File.Delete(decompressNGDBName);
                        }
                        if (keptOldDb)
                        {
                            File.Move(decompressNGDBName + ".tmp", decompressNGDBName);
                        }

                        G.Cfg.AddMbLine("Exception extracting ngdbName", true);
                        G.Cfg.AddMbLine(ex.ToString(), true);

                        if (File.Exists(decompressNGDBLName))
                        {
                            File.Delete(decompressNGDBLName);
                        }

                        decompressResult = false;

                    }

                    // After the catch these run again on already closed streams; closing a
                    // FileStream twice has no effect.
                    if (dn != null)
                    {
                        dn.Close();
                    }


                    if (nn != null)
                    {
                        nn.Close();
                    }



                    // The temp download is removed on both success and failure, so a later retry
                    // always downloads again.
                    if (File.Exists(decompressNGDBLName))
                    {
                        File.Delete(decompressNGDBLName);
                    }

                }
                else
                {
                    decompressResult = false;
                }
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Exception extracting a DB file");
                G.Cfg.AddLogLine(ex.ToString());
                decompressResult = false;
            }
            // A cancel during decoding turns the result false even if the file was written, so
            // extractNgdb neither marks the database active nor advances.
            if (cancelled == true)
            {
                decompressResult = false;
            }

            decompressDone.Set();
        }
    }
}
