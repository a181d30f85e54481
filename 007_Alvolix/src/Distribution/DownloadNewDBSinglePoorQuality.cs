/*
 * Downloads missing or outdated history databases one at a time over a single connection and
 * installs each one. StartDownload checks the preconditions and sizes the overall progress bar.
 * getUsersDBSFromServer then posts the user's credentials to a rotating list of servers and gets
 * back an XML list of cloud URL prefixes and server file names. getNextDatabase walks
 * G.Cfg.MissingFiles by index and starts one asynchronous download at a time. The completion
 * handler checks the MD5, waits for a background decompression thread, and then calls
 * getNextDatabase again, so the whole run is a chain of callbacks that ends by raising Finished.
 * Progress, messages and the final status reach the host only through the three events.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
using System.Web;
using Alvolix;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;
using System.ComponentModel;


namespace Distribution
{
    /// <summary>
    /// Holds the state of one download run, so each run needs its own instance: file, server and
    /// attempt indexes live in fields and are never reset between runs.
    /// </summary>
    public class DownloadNewDBSinglePoorQuality
    {
        #region Variables

        /// <summary>
        /// Replaced with a fresh downloader for every download attempt in getNextDatabase; Cancel
        /// uses whichever instance is current.
        /// </summary>
        public FileDownloadHelper.IFileDownloader fileDownloaderPoorConnection = null;

        public delegate void FinishedEventHandler(CallbackFlag flag);
        public delegate void MessageEventHandler(CallbackFlag flag, int param1, int param2, string msg, bool log);
        public delegate void ProgressChangedEventHandler(int progbar, int percent);

        public event ProgressChangedEventHandler ProgressChanged;
        public event FinishedEventHandler Finished;
        public event MessageEventHandler Message;

        /// <summary>
        /// Path of the compressed download on disk (temp folder, server file name plus ".tmp");
        /// cleanUpFiles and extractNgdb work on this path.
        /// </summary>
        private string currentlyDownloadedNGDBL = "";
        /// <summary>
        /// Final .ngdb path under G.Cfg.SqlDbPth that the decompressed database is written to.
        /// </summary>
        private string currentlyDownloadForNGDB = "";
        private string currentdisplayname = "";
        /// <summary>
        /// The raw CleanDBName of the current entry, kept apart from the display name because
        /// G.Cfg.SetHistoryDBFullyActive needs the unmapped name.
        /// </summary>
        private string currentCleanDBName = "";
        private string DownloadPath = "";
        /// <summary>
        /// Set only when a download completes with the Failed state; getNextDatabase checks it to
        /// run a ping before the next download.
        /// </summary>
        private bool lastDownloadHadPossibleInternetConnectionFail = false;


        /// <summary>
        /// Cloud URL prefixes from the server XML, tried in list order for every database before
        /// the legacy server.
        /// </summary>
        private List<string> cloudUrls = new List<string>();

        /// <summary>
        /// Maps the first dot-separated part of each server file name (with "cobraprice_" rewritten
        /// to "price_") to the full server file name; getNextDatabase looks entries up by
        /// HistoryToDownload.Filename.
        /// </summary>
        private SortedList<string, string> fileNameList = new SortedList<string, string>();

        /// <summary>
        /// Indexes into G.Http.ServerUrls, tried in this order when fetching the file list,
        /// wrapping back to the start.
        /// </summary>
        public List<int> cascadeOrder = new List<int>(new int[] { 1, 2, 3, 4 });
        /// <summary>
        /// Expected MD5 digest, parsed from a hex segment of the server file name before each
        /// download and compared after it.
        /// </summary>
        private byte[] currentmd51;

        /// <summary>
        /// Starts at DateTime.MinValue, so the first progress event always passes the one-second
        /// throttle.
        /// </summary>
        private DateTime lastNotificationTime;

        private bool cancelled = false;

        /// <summary>
        /// Written at each stage of a download but not read anywhere in this class.
        /// </summary>
        private PoorDownloadState CurrentDownloadState = PoorDownloadState.Started;

        /// <summary>
        /// Index into G.Cfg.MissingFiles of the database being worked on; it advances only on
        /// successful extraction or when an entry is skipped.
        /// </summary>
        private int onMissingFile = 0;
        /// <summary>
        /// Per-database attempt counters: onCloudServer indexes cloudUrls and onLegacyServer counts
        /// legacy attempts. Both go back to zero whenever onMissingFile moves on.
        /// </summary>
        private int onCloudServer = 0;
        private int onLegacyServer = 0;

        /// <summary>
        /// Handshake between extractNgdb, which waits on it, and the decompression thread, which
        /// sets it when done.
        /// </summary>
        public ManualResetEvent decompressDone;

        /// <summary>
        /// Inputs and result shared with the decompression thread; they are written before the
        /// thread starts and read after the event is set.
        /// </summary>
        private string decompressNGDBLName = "";
        private string decompressNGDBName = "";
        private bool decompressResult = false;

        /// <summary>
        /// Overall bar (bar 1) position and step size; each database uses two steps, one before
        /// extraction and one after it.
        /// </summary>
        private int overallPBStart = 0;
        private int overallPBFullStep = 0;
        private int missingDbCount = 0;
        #endregion

        #region "2010.03.15 single thread methods"



        #region Download DB Single Threaded

        /// <summary>
        /// Sets the flag that every later stage checks. An active transfer is asked to stop only
        /// when a downloader already exists.
        /// </summary>
        internal void Cancel()
        {
            this.cancelled = true;
            if (this.fileDownloaderPoorConnection != null)
            {
                this.fileDownloaderPoorConnection.CancelDownloadAsync();
                this.CurrentDownloadState = PoorDownloadState.StartedCancelling;
            }
        }

        /// <summary>
        /// Runs when an asynchronous download ends. Success leads to the next database; failure
        /// ends the whole run; cancellation stops the chain without raising Finished.
        /// </summary>
        private void DownloadFileCompleted_PoorConnection(object sender, FileDownloadHelper.DownloadFileCompletedArgs eventArgs)
        {
            // Resets the per-file bar (bar 0) before reporting the outcome.
            this.doProgressBar(0, 100);
            if (eventArgs.State == FileDownloadHelper.CompletedState.OK)
            {
                // Integer division gives whole megabytes, so 2,500,000 bytes is reported as 2MB.
                long Size = eventArgs.BytesReceived / 1000000;
                double MbSec = eventArgs.DownloadSpeedInKiloBytesPerSecond;
                MbSec = Math.Round(MbSec / 1000, 0);
                controller_Message("Successfully Single Thread downloaded " + this.currentdisplayname + " (" + Size.ToString() + "MB) in " + eventArgs.DownloadTime.Seconds.ToString() + " seconds, rate " + MbSec.ToString() + " KB/second");
                Alvolix.G.Cfg.AddUserLogLine(DateTime.Now, "Database Download", "Downloaded " + this.currentdisplayname);
                // onMissingFile moves on only when the MD5 matched and decompression succeeded.
                // Otherwise the later getNextDatabase call retries the same database from the next
                // server, because onCloudServer was already advanced.
                if (this.extractNgdb(eventArgs.FileName))
                {
                    this.onCloudServer = 0;
                    this.onLegacyServer = 0;
                    this.onMissingFile++;
                    this.controller_Message("Successfully extracted " + this.currentdisplayname);
                }
                this.CurrentDownloadState = PoorDownloadState.Finished;
            }
            else if (eventArgs.State == FileDownloadHelper.CompletedState.Failed)
            {
                // Makes the next getNextDatabase call ping before downloading, although this
                // branch itself ends the run.
                this.lastDownloadHadPossibleInternetConnectionFail = true;
                this.CurrentDownloadState = PoorDownloadState.Failed;
                this.controller_Message("Failed to download " + this.currentdisplayname + " using Single Thread Poor Connection method");
                // Reading the error text is wrapped so that a failure while reporting does not
                // stop Finished from being raised and the partial file from being removed.
                try
                {
                    if (eventArgs.Error != null)
                    {
                        controller_Message("Error: " + eventArgs.Error.Message);
                        if (eventArgs.Error.InnerException != null)
                        {
                            controller_Message("Inner Exception: " + eventArgs.Error.InnerException.Message);
                        }
                    }
                }
                catch (Exception er)
                {
                    controller_Message("Error trying to get error message from download");
                    controller_Message(er.Message);
                }

                Alvolix.G.Cfg.AddUserLogLine(DateTime.Now, "Database Download", "Failed to download " + this.currentdisplayname);

                // Finished is raised before the partial temp file is deleted, and the method
                // returns so that no further database is started.
                this.goToFinished(CallbackFlag.papse_NDUdownloadFailed);
                this.cleanUpFiles();
                return;
            }
            else if (eventArgs.State == FileDownloadHelper.CompletedState.Cancelled)
            {
                // Returns without calling getNextDatabase or goToFinished, so the chain stops here
                // after a cancel.
                this.CurrentDownloadState = PoorDownloadState.Cancelled;
                return;
            }

            // Reached only after a successful transfer, whatever the extraction result.
            this.getNextDatabase();
        }

        private void OnDownloadProgressChanged_PoorConnection(object sender, FileDownloadHelper.DownloadFileProgressChangedArgs args)
        {
            //prevent a screen flood by only notifying every 1 second.
            if (DateTime.Now > this.lastNotificationTime.AddSeconds(1))
            {
                doProgressBar(0, args.ProgressPercentage);
                this.lastNotificationTime = DateTime.Now;
            }
        }

        #endregion
        #region Start Download

        /// <summary>
        /// Entry point. It checks the cancel flag between stages and, on any exception in the
        /// synchronous part (including the file list fetch and the first getNextDatabase call),
        /// reports papse_customErrorStart.
        /// </summary>
        internal void StartDownload()
        {
            try
            {
                sendEventCallback(CallbackFlag.papse_ndu_startlog, 1, 0, "Program started downloading missing or old databases (Single thread, low network quality)", true);

                // The downloader made here is replaced before any file is fetched; it is in place
                // so that a Cancel arriving during the setup stage has an object to call.
                this.fileDownloaderPoorConnection = new FileDownloadHelper.FileDownloader(new Alvolix.DownloadCache());
                this.fileDownloaderPoorConnection.DownloadFileCompleted += new EventHandler<FileDownloadHelper.DownloadFileCompletedArgs>(this.DownloadFileCompleted_PoorConnection);
                this.fileDownloaderPoorConnection.DownloadProgressChanged += new EventHandler<FileDownloadHelper.DownloadFileProgressChangedArgs>(this.OnDownloadProgressChanged_PoorConnection);

                if (this.cancelled)
                {
                    this.goToFinished(CallbackFlag.papse_DBDownLoadExternalCancel);
                    return;
                }
                // Without any valid history database installed, the run ends straight away with
                // papse_DBupdateFalseNoPriceDBAvail.
                if (G.Cfg.PS.ValidHistoryDBs.Count <= 0)
                {
                    //there are no history databases installed yet
                    this.goToFinished(CallbackFlag.papse_DBupdateFalseNoPriceDBAvail);
                    return;
                }

                if (this.cancelled)
                {
                    this.goToFinished(CallbackFlag.papse_DBDownLoadExternalCancel);
                    return;
                }

                // Builds the missing list only when it is null or empty. If it is still empty
                // afterwards, the run ends as a failed download.
                if (G.Cfg.MissingFiles == null || G.Cfg.MissingFiles.Count <= 0)
                {
                    DownloadNewDBProcs.GetListOfMissingDBs();
                }

                if (this.cancelled)
                {
                    this.goToFinished(CallbackFlag.papse_DBDownLoadExternalCancel);
                    return;
                }

                if (G.Cfg.MissingFiles.Count == 0)
                {
                    this.goToFinished(CallbackFlag.papse_NDUdownloadFailed);
                    return;
                }

                this.doProgressBar(1, 0);			// check main progress bar is there.
                this.doProgressBar(1, 101);			// add a dummy step to cover MD5 generation on big files

                this.missingDbCount = G.Cfg.MissingFiles.Count;

                // Two steps per database across 100 percent, using integer division. With 3
                // missing databases the step is 100 / 6 = 16, so the bar reaches 96 after all six
                // steps.
                this.overallPBFullStep = 100 / (this.missingDbCount * 2);
                this.overallPBStart = 0;

                if (this.cancelled)
                {
                    this.goToFinished(CallbackFlag.papse_DBDownLoadExternalCancel);
                    return;
                }

                this.getUsersDBSFromServer();
            }
            catch (Exception err)
            {
                this.controller_Message("Exception downloading new DB:\n" + err.ToString());
                this.goToFinished(CallbackFlag.papse_customErrorStart);
            }
        }
        #endregion

        #region Download DB List

        /// <summary>
        /// Fetches the server's file list, retrying across servers. It gives up after the third
        /// failed attempt, whether the request failed or the XML did not parse, and only then
        /// raises a failure.
        /// </summary>
        private void getUsersDBSFromServer()
        {
            //the download index and filename consists of multiple parts
            //the peoduct / database name is the first part and is represented by the exchange from the list from the server

            String strPost = String.Format("username={0}&password={1}", HttpUtility.UrlEncode(G.Cfg.UserName), HttpUtility.UrlEncode(Alvolix.Utils.NgUtils.EnDeCode(G.Cfg.Password)));

            Alvolix.Utils.Crypto cr = new Alvolix.Utils.Crypto("CRYPTO_KEY_PLACEHOLDER");
            strPost = "userdetails=" + Alvolix.Utils.NgUtils.UrlEncode(cr.Encrypt(strPost));

            // The user agent carries the version, user name and agent ID so each request can be
            // identified on the server.
            G.Http.UserAgent = string.Format("NDU ({0}  {1} {2} getUsersDBSFromServer)", G.Cfg.verStrLong, G.Cfg.UserName, G.Cfg.AgentID);

            bool getUrlsDone = false;
            int getUrlsFailureCounter = 0;
            int triedCount = 0;
            // Starts at -1 because it is incremented before first use, so the first attempt uses
            // cascadeOrder[0].
            int ii = -1;

            bool dlResponse = false;
            string postBody = strPost;

            while (!getUrlsDone)
            {
                ii++;
                triedCount++;

                // Wraps back to the first server after the last one; with four entries the fourth
                // failure would try index 0 again, but the counter stops the loop after three.
                if (ii > this.cascadeOrder.Count - 1) ii = 0;

                int serverID = cascadeOrder[ii];
                StringBuilder webaddress = new StringBuilder(G.Http.ServerUrls[serverID]);
                webaddress.Append("pdu.historydownloads.cobra.01.php");

                //make the http request
                AsyncHttpTools.SimpleAsyncWebRequest aw = new AsyncHttpTools.SimpleAsyncWebRequest();

                // Post overwrites the string passed by ref with the response, so the request body
                // is restored from postBody before every attempt.
                strPost = postBody;
                dlResponse = aw.Post( webaddress.ToString(), ref strPost);

                if (this.cancelled)		// add cancelled check
                {
                    // A cancel ends the loop; the checks after the loop then decide between a
                    // failed result and a cancel result based on dlResponse.
                    break;
                }
                if (dlResponse && strPost.Trim() != "")
                {
                    //add the urls to the list
                    //process the xml file into the list
                    XmlDocument Xml = new XmlDocument();
                    // XmlDocument.LoadXml rejects whitespace before an XML declaration, so leading
                    // tabs, newlines and spaces are stripped first.
                    char[] removeChars = new char[] { '\t', '\n', '\r', ' ' };
                    strPost = strPost.TrimStart(removeChars);
                    strPost = strPost.TrimStart(); //remove extra whitespace

                    bool actuallyLoadedXML = false;

                    try
                    {
                        Xml.LoadXml(strPost);
                        actuallyLoadedXML = true;
                    }
                    catch (Exception er)
                    {
                        actuallyLoadedXML = false;
                        G.Cfg.AddLogLine("Unable to parse XML from Download History script from " + G.Http.ServerUrls[serverID]);
                        G.Cfg.AddLogLine(er.ToString());
                        G.Cfg.AddLogLine("*****");
                        G.Cfg.AddLogLine(strPost);
                        G.Cfg.AddLogLine("***.*");

                        // A parse failure counts as an attempt here, and the continue below skips
                        // the counter update at the bottom of the loop, so each attempt is counted
                        // once.
                        getUrlsFailureCounter++;
                        dlResponse = false;

                        if (getUrlsFailureCounter > 2)
                        {
                            getUrlsDone = true;
                        }
                    }

                    if (!actuallyLoadedXML)
                    {
                        // dlResponse was cleared, so if this was the third failure the loop ends
                        // and the run is reported as failed.
                        continue;
                    }

                    // Space-separated prefixes. If the node is missing, InnerText throws and the
                    // exception reaches StartDownload's handler.
                    String lsURLs = Xml.SelectSingleNode("/historydownloads/cloudserverhistoryurlprefixes").InnerText;
                    string[] urlList = lsURLs.Split(new char[] { ' ' });
                    foreach (string val in urlList)
                    {
                        // Drops empty and short tokens, such as the empty strings Split yields
                        // between consecutive spaces.
                        if (val.Length > 9)
                        {
                            cloudUrls.Add(val.Trim());
                        }
                    }
                    XmlNodeList nodes = Xml.SelectNodes("/historydownloads/files/file");
                    foreach (XmlNode node in nodes)
                    {
                        //split the id into the total file name
                        string filename = node.SelectSingleNode("filename").InnerText;
                        // The key is the text before the first dot, with "cobraprice_" rewritten
                        // to "price_". For example, a file named cobraprice_x.a.b.c is keyed as
                        // price_x, so it matches the missing entry's Filename.
                        string ident = filename.Split(new char[] { '.' })[0];
                        //replace cobra with price to accommodate for cobra merge
                        ident = ident.Replace("cobraprice_", "price_");
                        // SortedList.Add throws on a duplicate key, so two server files that map
                        // to the same key abort the run through StartDownload's exception handler.
                        fileNameList.Add(ident, filename);
                    }
                    break;
                }

                getUrlsFailureCounter++;
                if (getUrlsFailureCounter > 2)
                {
                    getUrlsDone = true;
                }
                else
                {
                    getUrlsDone = false;
                }
            }

            // False here means every attempt failed or the loop was cancelled before a good
            // response arrived.
            if (!dlResponse)
            {
                goToFinished(CallbackFlag.papse_NDUdownloadFailed);
                return;
            }



            if (cancelled)		// add cancelled check
            {
                goToFinished(CallbackFlag.papse_DBDownLoadExternalCancel);
                return;

            }

            getNextDatabase();

        }



        /// <summary>
        /// Starts the next download, or skips entries that cannot or should not be downloaded by
        /// calling itself again synchronously. When the index passes the end of the list it raises
        /// Finished with papse_DBDownloadFinished.
        /// </summary>
        private void getNextDatabase()
        {

            if (onMissingFile < G.Cfg.MissingFiles.Count)
            {

                HistoryToDownload toDown = G.Cfg.MissingFiles[onMissingFile];

                // A missing database that the server did not list is skipped with a message, and
                // the skip does not count as a connection failure.
                if (!fileNameList.ContainsKey(toDown.Filename))
                {
                    lastDownloadHadPossibleInternetConnectionFail = false;
                    controller_Message(string.Format("Failed to find {0} in xml history list", toDown.Filename));
                    onMissingFile++;
                    onCloudServer = 0;
                    onLegacyServer = 0;
                    getNextDatabase();
                    return;
                }

                //here we try to work out a possible network failure - down the track we may have more arguments to client control to pause if we detect no internet connection
                if (lastDownloadHadPossibleInternetConnectionFail)
                {
                    // Only after a failed download: if the ping fails the run ends with
                    // papse_DNSfail instead of trying the next file.
                    IPStatus status;
                    if (!DownloadNewDBProcs.doPing("8.8.8.8", out status))
                    {
                        goToFinished(CallbackFlag.papse_DNSfail);
                        return;
                    }
                }
                lastDownloadHadPossibleInternetConnectionFail = false;

                string cleanDBName = toDown.CleanDBName();
                //check if the clean dbname is in the hash and take the other
                if (G.Cfg.DbFriendlyNames.ContainsKey(cleanDBName)) G.Cfg.DbFriendlyNames.TryGetValue(cleanDBName, out cleanDBName);
                this.currentCleanDBName = toDown.CleanDBName();
                this.currentdisplayname = cleanDBName;
                // Builds the display name from the group: price databases get a suffix, a core
                // file is named core_ngdb outright, and anything else is labelled custom.
                if (toDown.Group.ToLower() == "price") this.currentdisplayname += " price database";
                else if (toDown.Filename.ToLower() == "core.ngdb" || toDown.Filename.ToLower() == "core") this.currentdisplayname = "core_ngdb";
                else if (toDown.Group.ToLower() == "core") this.currentdisplayname += " core database";
                else this.currentdisplayname += " Custom database";
                this.sendEventCallback(CallbackFlag.papse_downloadingDB, 0, 0, "Downloading " + this.currentdisplayname, true);
                this.sendEventCallback(CallbackFlag.papse_progressBarResetDownloadDB, 0, 0, "", false);
                //fix for raw downloaded backup names
                //cobra_groupName.hhx = filename as a group
                //see if the group name can be found in the filename
                string groupname = toDown.Group.ToLower();
                string dbname = toDown.CleanDBName().ToLower();

                string filename = fileNameList[toDown.Filename];

                // Server files starting with "cobraprice_" are fetched from the "cobra" folder
                // instead of the entry's own group folder.
                if (filename.StartsWith("cobraprice_"))
                {
                    groupname = "cobra";
                    //most probably cobra
                }

                //data store system - adjust the datastore to make download progressively smarter
                DatabaseActivityList ds = new DatabaseActivityList();
                System.Xml.Serialization.XmlSerializer xsDataStore = new System.Xml.Serialization.XmlSerializer(typeof(DatabaseActivityList));

                // A missing or unreadable tracking file leaves ds as a new empty list, so every
                // database counts as new.
                if (File.Exists(G.Cfg.TempPth + "ndu.database.tracking.dat"))
                {
                    System.IO.TextReader textReaderDataStore = new System.IO.StreamReader(G.Cfg.TempPth + "ndu.database.tracking.dat");
                    try
                    {
                        ds = (DatabaseActivityList)xsDataStore.Deserialize(textReaderDataStore);
                    }
                    catch (Exception er)
                    {
                        this.controller_Message("Error trying to deserialize ndu.database.tracking.dat");
                        this.controller_Message(er.ToString());
                    }
                    textReaderDataStore.Close();
                }

                bool downloadThisOne = true;
                bool foundInList = false;
                for (int ii = 0; ii < ds.DatabaseFiles.Count; ii++)
                {
                    if (ds.DatabaseFiles[ii].DatabaseName == toDown.Filename)
                    {
                        // A different server file name means new content, so the repeat counter is
                        // reset.
                        if (ds.DatabaseFiles[ii].Filename != filename)
                        {
                            //new file - ok to download
                            ds.DatabaseFiles[ii].Filename = filename;
                            ds.DatabaseFiles[ii].Counter = 0;
                        }
                        else
                        {
                            //already downloaded - deny download
                            ds.DatabaseFiles[ii].Counter++;

                            //check to see if any forcing downloads taking place
                            if (G.Cfg.ForceDatabaseDownloads.Count > 0)
                            {
                                foreach (string dbName in G.Cfg.ForceDatabaseDownloads)
                                {
                                    // Only the database name is lowercased here, so a forced name
                                    // must already be lowercase to match "core_" or "price_" plus
                                    // that name.
                                    if ("core_" + dbName == ds.DatabaseFiles[ii].DatabaseName.ToLower() || "price_" + dbName == ds.DatabaseFiles[ii].DatabaseName.ToLower())
                                    {
                                        ds.DatabaseFiles[ii].Counter = 0;
                                        break;
                                    }
                                }
                            }

                            // A non-core database offered under the same file name more than six
                            // times is paused: on the seventh repeat the counter reaches 7, the
                            // database is added once to databasesSetToPaused, marked halted,
                            // settings are saved and the download is skipped.
                            if (cleanDBName != "core" && ds.DatabaseFiles[ii].Counter > 6)
                            {
                                //catches files already downloaded, and a catch 22 when breaking 
                                ds.DatabaseFiles[ii].Counter = 0;
                                G.Cfg.AddLogLine("Multiple download count registered for database = " + toDown.CleanDBName() + " (" + toDown.Group + ") and database was paused");
                                bool already = false;
                                foreach (string ss in G.Cfg.databasesSetToPaused)
                                {
                                    if (ss == toDown.Filename)
                                    {
                                        already = true;
                                        break;
                                    }
                                }
                                if (!already)
                                {
                                    G.Cfg.databasesSetToPaused.Add(toDown.Filename);
                                }

                                G.Cfg.NgCallbackProc(CallbackFlag.papse_addNDUsessionProblemLog, 0, 0, toDown.Filename + " (" + toDown.Group + ")", true);

                                G.Cfg.SetHistoryDBHalted(toDown.Filename);

                                G.Cfg.SavePersistentSettings();

                                downloadThisOne = false;
                            }
                        }
                        foundInList = true;
                        break;
                    }
                }
                if (!foundInList)
                {
                    //new file - ok to download
                    DatabaseActivityItem db2 = new DatabaseActivityItem();
                    db2.Filename = filename;
                    db2.DatabaseName = toDown.Filename;
                    db2.Counter = 0;
                    ds.DatabaseFiles.Add(db2);
                }

                try
                {
                    // FileMode.Create truncates the tracking file, so it always holds exactly the
                    // list just built.
                    using (System.IO.FileStream dataStream = new FileStream(G.Cfg.TempPth + "ndu.database.tracking.dat", FileMode.Create))
                    {
                        xsDataStore.Serialize(dataStream, ds);
                    }
                }
                catch (Exception er)
                {
                    this.controller_Message("Error trying to serialize ndu.database.tracking.dat");
                    this.controller_Message(er.ToString());
                }


                if (downloadThisOne)
                {
                    currentlyDownloadedNGDBL = String.Format("{0}{1}{2}", G.Cfg.TempPth, filename, ".tmp");
                    currentlyDownloadForNGDB = String.Format("{0}{1}{2}", G.Cfg.SqlDbPth, toDown.Filename.ToLower(), ".ngdb");

                    // The expected MD5 comes from the server file name: dot-separated segment 2
                    // for core and segment 3 for other databases. A name with too few segments
                    // makes the indexing throw.
                    string[] splits = filename.Split(new char[] { '.' });
                    //break down now. from cascade http style to cloud download
                    //create a new md5 comparison and a variation on url format
                    Alvolix.G.Cfg.AddLogLine("Downloading " + filename);

                    if (dbname.Equals("core")) this.currentmd51 = Alvolix.Utils.NgUtils.HexToByteArray(splits[2]);
                    else this.currentmd51 = Alvolix.Utils.NgUtils.HexToByteArray(splits[3].ToLower());

                    string url = "";
                    string cas = "";
                    // One source per attempt: each cloud prefix in order, then one legacy server
                    // (G.Http.cascadeOrder[0]), then a skip. With two cloud prefixes, attempts 1
                    // and 2 use the cloud, attempt 3 uses the legacy server, and a fourth call
                    // skips the database.
                    if (this.onCloudServer < this.cloudUrls.Count)
                    {
                        url = String.Format("{0}{1}/{2}", this.cloudUrls[this.onCloudServer], groupname, filename);
                        // The label only names the source in the log message; the URL is unchanged
                        // whichever branch matches.
                        if (cloudUrls[this.onCloudServer].Contains(".rackspacecloud."))
                        {
                            cas = "RackSpace";
                        }
                        else if (cloudUrls[this.onCloudServer].Contains(".cloudfront."))
                        {
                            cas = "CloudFront";
                        }
                        else if (cloudUrls[this.onCloudServer].Contains("s3-ap-southeast"))
                        {
                            cas = "AWS Sydney";
                        }
                        else if (cloudUrls[this.onCloudServer].Contains("s3-us-west"))
                        {
                            cas = "AWS US West";
                        }
                        else if (cloudUrls[this.onCloudServer].Contains("s3.amazonaws.com"))
                        {
                            cas = "AWS US East";
                        }
                        else
                        {
                            // For unknown hosts the second-to-last dot-separated part of the
                            // prefix is used as the label, when there are at least three parts.
                            string[] splitt = cloudUrls[this.onCloudServer].Split(new char[] { '.' });
                            if (splitt.Length > 2) cas = splitt[splitt.Length - 2];
                        }
                        this.onCloudServer++;
                    }
                    else if (this.onLegacyServer < 1)
                    {
                        url = String.Format("{0}{1}/{2}/{3}", G.Http.ServerUrls[G.Http.cascadeOrder[this.onLegacyServer]], "taipanhistory", groupname, filename);
                        cas = G.Http.ServerUrls[G.Http.cascadeOrder[this.onLegacyServer]];
                        this.onLegacyServer++;
                    }
                    else
                    {
                        //error!
                        this.sendEventCallback(CallbackFlag.papse_NDUdownloadFailed, 0, 0, string.Format("(Bad State) Failed to download {0} from any server", toDown.Filename), true);
                        // Resets the per-database counters and moves on, so one database that
                        // fails everywhere does not end the run.
                        this.onCloudServer = 0;
                        this.onLegacyServer = 0;
                        this.onMissingFile++;
                        this.getNextDatabase();
                        return;
                    }

                    if (this.cancelled)		// add cancelled check
                    {
                        this.goToFinished(CallbackFlag.papse_DBDownLoadExternalCancel);
                        return;

                    }

                    if (url != "")
                    {
                        controller_Message("Attempting to download " + this.currentdisplayname + " for " + cleanDBName + " from " + cas);
                        doProgressBar(0, 0);
                        this.CurrentDownloadState = PoorDownloadState.Working;

                        //new poor download

                        this.fileDownloaderPoorConnection = new FileDownloadHelper.FileDownloader(new Alvolix.DownloadCache());
                        this.fileDownloaderPoorConnection.DownloadFileCompleted += new EventHandler<FileDownloadHelper.DownloadFileCompletedArgs>(this.DownloadFileCompleted_PoorConnection);
                        this.fileDownloaderPoorConnection.DownloadProgressChanged += new EventHandler<FileDownloadHelper.DownloadFileProgressChangedArgs>(this.OnDownloadProgressChanged_PoorConnection);
                        this.fileDownloaderPoorConnection.DownloadFileAsync(new Uri(url), this.currentlyDownloadedNGDBL);

                    }
                }
                else
                {
                    //download denied we need to skip
                    this.controller_Message(string.Format("Database download {0} denined and skipped", toDown.Filename));

                    // A denied download is handled like any other skip: counters reset, the index
                    // advances and the next entry is tried straight away.
                    this.onCloudServer = 0;
                    this.onLegacyServer = 0;
                    this.onMissingFile++;
                    this.getNextDatabase();
                    return;
                }
            }
            else
            {
                goToFinished(CallbackFlag.papse_DBDownloadFinished);
            }
        }

        /// <summary>
        /// Verifies the MD5 and decompresses on a worker thread while the calling thread blocks. It
        /// returns true only when decompression reports success, and the overall bar moves one step
        /// before and one step after.
        /// </summary>
        private bool extractNgdb(string fileName)
        {
            this.currentlyDownloadedNGDBL = fileName;

            //new process totals
            this.overallPBStart += this.overallPBFullStep;
            doProgressBar(1, this.overallPBStart);

            string current_target = "Extracting " + this.currentdisplayname;
            // Step size as a fraction of the bar, sent as text with the log message. With a step
            // of 16 the text is 0.16.
            double pbDivider = this.overallPBFullStep / 100d;
            this.sendEventCallback(CallbackFlag.papse_downloadingDB, 0, 0, current_target, true);
            this.sendEventCallback(CallbackFlag.papse_extractingDBlog, this.overallPBStart, 0, pbDivider.ToString(), false);
            byte[] md51 = Alvolix.Utils.NgUtils.CalcMd5Digest(this.currentlyDownloadedNGDBL);
            if (Alvolix.Utils.NgUtils.Md5Compare(this.currentmd51, md51))
            {
                this.decompressDone = new ManualResetEvent(false);
                this.decompressNGDBLName = this.currentlyDownloadedNGDBL;
                this.decompressNGDBName = this.currentlyDownloadForNGDB;

                this.decompressResult = false;
                Thread decompressThread = new Thread(new ThreadStart(decompress));
                decompressThread.IsBackground = true;
                decompressThread.Name = string.Format("DecompressDBFile");
                decompressThread.Start();
                //now wait for decompression to complete
                this.decompressDone.WaitOne();
                if (this.decompressResult)
                {
                    //if all goes well, then its officially able to update now - change active database state to fully active
                    G.Cfg.SetHistoryDBFullyActive(this.currentCleanDBName, true);
                }

                this.sendEventCallback(CallbackFlag.papse_progressBarResetDownloadDB, 0, 0, "", false);

                //new process totals
                this.overallPBStart += this.overallPBFullStep;
                G.Cfg.UpdatePB(1, this.overallPBStart);
            }
            else
            {
                // On a digest mismatch the temp file is deleted and false is returned, so the
                // caller retries the same database from the next source.
                this.decompressResult = false;
                G.Cfg.AddDBProblemEvent(current_target, current_target, "MD5 error: " + this.currentmd51);

                cleanUpFiles();
            }

            return this.decompressResult;
        }

        /// <summary>
        /// Deletes only the compressed temp download; deletion errors are reported as messages and
        /// not thrown.
        /// </summary>
        private void cleanUpFiles()
        {
            //clean up the download files
            try
            {
                if (File.Exists(currentlyDownloadedNGDBL))
                {
                    File.Delete(currentlyDownloadedNGDBL);
                }
            }
            catch (Exception er)
            {
                controller_Message("cleanUpFiles: Failed to delete old file - " + this.currentlyDownloadedNGDBL);
                controller_Message("cleanUpFiles: Exception - " + er.ToString());
            }
        }

        #endregion
        #region Event Handlers

        private void Dl_StatusChanged(object sender, EventArgs e)
        {
        }

        #endregion


        #endregion



        private void doProgressBar(int bar, int percent)
        {
            ProgressChanged?.Invoke(bar, percent);
        }

        private void goToFinished(CallbackFlag flag)
        {
            Finished?.Invoke(flag);
        }

        /// <summary>
        /// The literal 0 converts to CallbackFlag, so plain log messages carry the enum's zero
        /// value.
        /// </summary>
        private void controller_Message(string msg)
        {
            this.sendEventCallback(0, 0, 0, msg, true);
        }

        /// <summary>
        /// LZMA progress callback; only the output percentage is used, and it drives the per-file
        /// bar.
        /// </summary>
        void InternalPBCallback(long percentin, long percentout)
        {
            doProgressBar(0, (int)percentout);
        }

        private void sendEventCallback(CallbackFlag flag, int param1, int param2, string msg, bool log)
        {
            Message?.Invoke(flag, param1, param2, msg, log);
        }

        /// <summary>
        /// Runs on the worker thread and chooses the format by the temp file name: "cobraprice_"
        /// files are zip archives, everything else is an LZMA-compressed database.
        /// </summary>
        private void decompress()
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
        /// Unzips every file entry into the folder of the target .ngdb path, overwriting existing
        /// files. The downloaded archive is deleted whether or not extraction succeeds.
        /// </summary>
        private void decompressCobraDB()
        {
            decompressResult = false;
            try
            {
                G.Cfg.AddMbLine("Decompressing " + decompressNGDBLName, true);
                if (File.Exists(decompressNGDBLName))
                {

                    ZipFile zf = null;
                    try
                    {
                        FileStream fs = File.OpenRead(decompressNGDBLName);
                        // set the config setting so we don't ant to use the new libarry unicode interpretation - won't matter in ngdb file
                        ZipStrings.CodePage = 437;
                        zf = new ZipFile(fs);

                        foreach (ZipEntry zipEntry in zf)
                        {
                            if (zipEntry.IsFile)
                            {
                                String entryFileName = zipEntry.Name;
                                // The unpacked length is available in the zipEntry.Size property.

                                String targetFolder = System.IO.Path.GetDirectoryName(decompressNGDBName);
                                String fullZipToPath = Path.Combine(targetFolder, entryFileName);
                                // Entries whose resolved path lands outside the target folder (for
                                // example names containing "..") are logged and skipped, not
                                // written.
                                if (!IsInsideFolder(targetFolder, fullZipToPath))
                                {
                                    G.Cfg.AddLogLine("Skipping archive entry outside the data folder: " + entryFileName);
                                    continue;
                                }

                                byte[] buffer = new byte[4096];     // 4K is optimum
                                Stream zipStream = zf.GetInputStream(zipEntry);

                                // unzip here - create file

                                using (FileStream streamWriter = File.Create(fullZipToPath))
                                {
                                    File.SetAttributes(fullZipToPath, File.GetAttributes(fullZipToPath) | System.IO.FileAttributes.NotContentIndexed);
                                    // Pre-sizes the output to the entry's uncompressed size before
                                    // copying.
                                    streamWriter.SetLength(zipEntry.Size);
                                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                                }
                            }
                        }
                        decompressResult = true;
                    }
                    catch (Exception er)
                    {
                        G.Cfg.AddLogLine("Exception extracting a DB file");
                        G.Cfg.AddLogLine(er.ToString());
                        decompressResult = false;
                    }
                    finally
                    {
                        if (zf != null)
                        {
                            // deallocation bug will lock up process on extraction
                            zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                            zf.Close();
                        }

                        //delete downloaded file now we have exctracted it
                        if (File.Exists(decompressNGDBLName))
                        {
                            File.Delete(decompressNGDBLName);
                        }
                    }
                }
            }
            catch (Exception er)
            {
                G.Cfg.AddLogLine("Exception extracting a (cobra) DB file");
                G.Cfg.AddLogLine(er.ToString());
                decompressResult = false;
            }

            // A cancel during extraction turns the result into a failure even if the files were
            // written.
            if (this.cancelled)		// add cancelled check
            {
                decompressResult = false;
            }
            decompressDone.Set();
        }

        /// <summary>
        /// Resolves both paths in full and requires the path to start with the folder plus a
        /// trailing separator, so a folder "data" does not match a sibling such as "database". The
        /// comparison ignores case, and an empty folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Decompresses an LZMA file into the .ngdb path. Any existing database is first moved to a
        /// ".tmp" copy; on failure the partial output is deleted and that copy is moved back.
        /// </summary>
        private void decompressSqliteDB()
        {
            decompressResult = false;

            try
            {
                G.Cfg.AddMbLine("Decompressing " + decompressNGDBLName, true);
                if (File.Exists(decompressNGDBLName))
                {
                    FileStream inStream = null;
                    FileStream outStream = null;
                    bool keptOldDb = false;
                    try
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(decompressNGDBName);
                        System.IO.Directory.CreateDirectory(fi.DirectoryName);
                        G.Cfg.UpdatePB(0, 101);

                        // An older ".tmp" copy is deleted first because File.Move fails when the
                        // destination already exists. After a successful decode the ".tmp" copy of
                        // the old database is left in place.
                        if (File.Exists(decompressNGDBName))
                        {
                            if (File.Exists(decompressNGDBName + ".tmp"))
                            {
                                File.Delete(decompressNGDBName + ".tmp");
                            }
                            File.Move(decompressNGDBName, decompressNGDBName + ".tmp");
                            keptOldDb = true;
                        }




                        inStream = new FileStream(decompressNGDBLName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        outStream = new FileStream(decompressNGDBName, System.IO.FileMode.Create, FileAccess.Write);

                        Alvolix.General.Compress.LzmaDecode(inStream, outStream, new Alvolix.General.SevenZipPbCallbackHandler(InternalPBCallback));
                        decompressResult = true;

                    }
                    catch (Exception er)
                    {
                        if (inStream != null) inStream.Close();
                        if (outStream != null) outStream.Close();
                        // The partial output is removed and the kept database put back.
                        if (outStream != null) File.Delete(decompressNGDBName);
                        if (keptOldDb) File.Move(decompressNGDBName + ".tmp", decompressNGDBName);
                        G.Cfg.AddMbLine("Exception extracting ngdbName", true);
                        G.Cfg.AddMbLine(er.ToString(), true);

                        if (File.Exists(decompressNGDBLName))
                        {
                            File.Delete(decompressNGDBLName);
                        }

                        decompressResult = false;
                    }

                    // Closing again after the catch block is harmless, because FileStream.Close
                    // may be called more than once.
                    if (inStream != null) inStream.Close();
                    if (outStream != null) outStream.Close();

                    //final work-around - WinZip currently giving NDU 1 hour errors on extraction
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
            catch (Exception er)
            {
                G.Cfg.AddLogLine("Exception extracting a DB file");
                G.Cfg.AddLogLine(er.ToString());
                decompressResult = false;
            }

            // As in the zip path, a cancel overrides the result before the waiting thread is
            // released.
            if (this.cancelled)		// add cancelled check
            {
                decompressResult = false;
            }
            decompressDone.Set();
        }

    }
}
