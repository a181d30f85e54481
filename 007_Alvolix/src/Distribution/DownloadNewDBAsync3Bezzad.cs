/*
 * Downloads each missing database named in the configuration, one after another, checks it against
 * a digest, and unpacks it into the database folder, reporting progress and log lines through
 * three events. StartDownload checks the preconditions, builds a chunked DownloadService and wires
 * its events, then getUsersDBSFromServer posts the encoded user details to servers in turn and
 * reads cloud URL prefixes and server filenames from the XML reply. getNextDatabase picks the
 * current file and a server and starts the download; the completion handler verifies and extracts
 * it and calls getNextDatabase again, so the download completion event drives the loop. Extraction
 * runs on a background thread while the calling thread waits on decompressDone. Progress through
 * the run lives in instance fields such as onMissingFile and the two server counters, which each
 * step reads and advances.
 */
using AsyncHttpTools;
using Downloader;
using EllaRel.DataAccess;
using Alvolix;
using Alvolix.General;
using Alvolix.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace Distribution
{
    public class DownloadNewDBAsync3Bezzad
    {
        // New download methods
        public int maxthreads = 10;
        /// <summary>
        /// Created fresh for each extraction; extractNgdb blocks on it and the decompress worker
        /// sets it as its last step, so the worker must reach that Set or the download chain stops
        /// waiting there.
        /// </summary>
        public ManualResetEvent decompressDone;
        #region Setup progress events to communicate back to the interface

        /// <summary>
        /// bar picks the progress bar: 0 follows the current download or decompression, 1 follows
        /// the run as a whole.
        /// </summary>
        public delegate void ProgressChangedEventHandler(int progbar, int percent);       
        public delegate void FinishedEventHandler(CallbackFlag flag);
        /// <summary>
        /// param1 and param2 carry numbers that depend on the flag, such as the overall bar
        /// position sent with InitialDownloadPercent; log is passed straight through to listeners.
        /// </summary>
        public delegate void MessageEventHandler(CallbackFlag flag, int param1, int param2, string msg, bool log);
        public event ProgressChangedEventHandler ProgressChanged;
        public event FinishedEventHandler Finished;
        public event MessageEventHandler Message;

        
        #endregion

        // This method will cancel the async operation.
        internal void Cancel()
        {
            // The steps check this flag between stages, and the decompress workers turn their
            // result to false when it is set, so cancelling takes effect at the next check rather
            // than at once.
            cancelled = true;
            // The downloader exists only after StartDownload has built it; a cancelled download
            // reports Cancelled to OnDownloadFileCompleted, which deletes the temporary file and
            // stops the chain.
            if (null != downloader)
                if (!downloader.IsCancelled)
                    downloader.CancelAsync();
        }
        
        /// <summary>
        /// Time of the last per-file progress update; its default minimum value lets the first
        /// progress event through.
        /// </summary>
        private DateTime lastNotificationTime;
        private bool cancelled;
        /// <summary>
        /// Set when the downloader reports a start and used for the transfer rate on completion.
        /// </summary>
        private DateTime startTimer;
        /// <summary>
        /// Count of missing files at the start of the run, used to size the overall progress step.
        /// </summary>
        private int missingDbCount;
        private DownloadService downloader;

        /// <summary>
        /// threadcount becomes the downloader's chunk count; every early exit raises Finished with
        /// a flag naming the reason.
        /// </summary>
        internal void StartDownload(int threadcount)
        {
            try
            {
                maxthreads = threadcount;

                sendEventCallback(CallbackFlag.DownloadStarted, 1, 0, "Program started downloading missing or old databases (Multipart system 3bez)", true);

                // Cancellation is checked between the setup stages so a Cancel made during a slow
                // step ends the run before the next one.
                if (cancelled)
                {
                    goToFinished(CallbackFlag.DownloadCancelled);
                    return;
                }

                // Without any valid history databases there is nothing to download against, so the
                // run finishes at once.
                if (G.Cfg.PS.ValidHistoryDBs.Count <= 0)
                {
                    goToFinished(CallbackFlag.DownloadHistoryNoValidDBs);
                    return;
                }

                if (cancelled)
                {
                    goToFinished(CallbackFlag.DownloadCancelled);
                    return;
                }

                // The missing list is built only when absent or empty; a list that is already
                // filled is reused as it stands.
                if (G.Cfg.MissingFiles == null || G.Cfg.MissingFiles.Count <= 0)
                {
                    DownloadNewDBProcs.GetListOfMissingDBs();
                }

                if (cancelled)
                {
                    goToFinished(CallbackFlag.DownloadCancelled);
                    return;
                }

                // Checked after building the list, because building it can find nothing missing.
                if (G.Cfg.MissingFiles.Count == 0)
                {
                    goToFinished(CallbackFlag.DownloadNoMissingDbs);
                    return;
                }

                doProgressBar(1, 0);
                doProgressBar(1, 101);
                missingDbCount = G.Cfg.MissingFiles.Count;
                // Each file takes two equal steps of the overall bar, one when extraction starts
                // and one after it; integer division rounds down, so with 3 files the step is 100
                // / 6 = 16 and the bar ends at 96, and with 51 or more files the step is 0.
                overallPBFullStep = 100 / (missingDbCount * 2);
                overallPBStart = 0;

                if (cancelled)
                {
                    goToFinished(CallbackFlag.DownloadCancelled);
                    return;
                }

                controller_Message("Setting up chunked downloader with Maximum parallel threads: " + maxthreads.ToString());

                DownloadConfiguration downloadOpt = new DownloadConfiguration
                {
                    ChunkCount = maxthreads, // file parts to download, the default value is 1
                    OnTheFlyDownload = true, // caching in-memory or not? the default value is true
                    ParallelDownload = true // download parts of file as parallel or not. The default value is false
                };

                downloader = new DownloadService(downloadOpt);
                // Handlers are attached before any download starts, so the first file's start,
                // progress and completion all reach this class.
                downloader.DownloadStarted += OnDownloadStarted;
                downloader.DownloadProgressChanged += OnDownloadProgressChanged;
                downloader.DownloadFileCompleted += OnDownloadFileCompleted;
                // Runs synchronously inside this try up to the first awaited download, so
                // exceptions while fetching or parsing the file list, such as a repeated file
                // name, land in the catch below.
                getUsersDBSFromServer();
            }
            catch (Exception ex)
            {
                controller_DBError("Unknown", "Unknown", "Exception downloading new DB:\n" + ex.Message);
                goToFinished(CallbackFlag.DownloadError);
            }
        }
        
        
        /// <summary>
        /// On success it reports the rate, extracts the file and asks getNextDatabase for the next
        /// attempt; on failure it marks a possible connectivity problem so the next attempt pings
        /// first.
        /// </summary>
        private void OnDownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Resets the per-file bar whatever the outcome.
            doProgressBar(0, 100);
            if (!e.Cancelled && (e.Error == null))
            {
                TimeSpan reqTime = DateTime.Now - startTimer;

                long fileMegSize = sizeOfNGDBLFile;
                // Sizes are divided by 1,000,000 and rates by 1,000, so figures are decimal MB and
                // KB; 50,000,000 bytes in 20 seconds shows 50MB at 50,000,000 / 20 / 1000 = 2500
                // KB/second.
                long showMegSize = fileMegSize / 1000000;
                double kbs = 0;
                // A zero duration leaves the rate at 0 instead of dividing by zero.
                if (reqTime.TotalSeconds > 0)
                {
                    kbs = fileMegSize / reqTime.TotalSeconds;
                }

                kbs = Math.Round(kbs / 1000, 0);

                controller_DBMessage(currentdisplayname, currentdisplayname, "Successfully downloaded (" + showMegSize.ToString() + "MB) in " + Math.Round(reqTime.TotalSeconds, 0).ToString() + " seconds, rate " + kbs.ToString() + " KB/second");

                G.Cfg.AddUserLogLine(DateTime.Now, "Database Download", "Downloaded " + currentdisplayname);

                // Only a file that passed the digest check and extracted advances onMissingFile;
                // otherwise the same file is tried again from the next source, since onCloudServer
                // or onLegacyServer was moved on when this attempt was chosen.
                if (extractNgdb())
                {
                    onCloudServer = 0;
                    onLegacyServer = 0;
                    onMissingFile++;
                    controller_DBMessage(currentdisplayname, currentdisplayname, "Successfully extracted ");
                }

                getNextDatabase();
            }
            else
            {
                if (e.Cancelled)
                {
                }
                else
                {
                    
                    // getNextDatabase pings before the next attempt when this is set, and ends the
                    // whole run with DownloadNoInternetConnectivity if the ping does not succeed.
                    lastDownloadHadPossibleInternetConnectionFail = true;
                    controller_DBMessage(currentdisplayname, currentdisplayname, "Failed to download ... auto-setting downloads to single thread");
 
                    G.Cfg.AddUserLogLine(DateTime.Now, "Database Download", "Failed to download " + currentdisplayname);  //Failed to download
                    if (e.Error != null)
                        controller_Message("Final error message was: " + e.Error.Message);
                    // Stores a segmented setting of 1 through NduRegFuncs along with lowering
                    // maxthreads, in line with the single-thread message logged above.
                    NduRegFuncs.WriteNduTradApps("SegmentedType", 1);
                    maxthreads = 1;
                }
                // A cancelled download ends the chain here. A failed one goes on with the next
                // server (after the connectivity ping) once the temporary file is removed.
                cleanUpFiles();
                if (!e.Cancelled)
                    getNextDatabase();
            }
        }

        /// <summary>
        /// Removes the temporary download of the current file; a delete failure is only logged, so
        /// the chain can go on.
        /// </summary>
        private void cleanUpFiles()
        {
            try
            {
                // delete tmp file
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

        /// <summary>
        /// Called from the completion handler: it moves the overall bar one step, checks the
        /// downloaded file's MD5 against the digest read from its server filename, and only on a
        /// match decompresses it, waiting until the worker thread signals.
        /// </summary>
        private bool extractNgdb()
        {
            overallPBStart += overallPBFullStep;
            doProgressBar(1, overallPBStart);

            String sDetails = "Extracting " + currentdisplayname;

            // Sent as text with InitialDownloadPercent; a step of 16 gives 0.16.
            double downloadpercent = overallPBFullStep / 100d;
            
            sendEventCallback(CallbackFlag.initialDownloadStatusStringMessage, 0, 0, sDetails, true);

            sendEventCallback(CallbackFlag.InitialDownloadPercent, overallPBStart, 0, downloadpercent.ToString(), false);

            // currentmd51 was parsed in getNextDatabase from a hex field of the server filename,
            // so the check ties the bytes to the name that was requested.
            byte[] newmd5 = NgUtils.CalcMd5Digest(currentlyDownloadedNGDBL);
            if (NgUtils.Md5Compare(currentmd51, newmd5))
            {
                // A new unsignalled event per extraction keeps WaitOne from returning early
                // because of a Set left over from an earlier file.
                decompressDone = new ManualResetEvent(false);
                // The worker reads its inputs from these fields rather than parameters, so they
                // must be set before the thread starts.
                decompressNGDBLName = currentlyDownloadedNGDBL;
                decompressNGDBName = currentlyDownloadForNGDB;
                decompressResult = false;
                Thread decompressThread = new Thread(decompress) { IsBackground = true, Name = string.Format("DecompressDBFile") };
                decompressThread.Start();
                // Blocks the calling thread until decompress sets the event, so the next download
                // does not begin while extraction is still writing.
                decompressDone.WaitOne();
                
                if (decompressResult == true)
                {
                    // The database is marked fully active only after extraction succeeded; a
                    // failed extraction leaves its state unchanged here.
                    G.Cfg.SetHistoryDBFullyActive(currentCleanDBName, true);
                }

                sendEventCallback(CallbackFlag.InitialDownloadHideStatus, 0, 0, "", false);

                // Second of the file's two overall steps, taken whether or not decompression
                // succeeded, and sent through G.Cfg.UpdatePB rather than ProgressChanged.
                overallPBStart += overallPBFullStep;
                G.Cfg.UpdatePB(1, overallPBStart);
            }
            else
            {
                // On a mismatch the temporary file is deleted and the result is false, so the
                // completion handler retries the file from the next source.
                G.Cfg.AddLogLine("MD5 error - no match between : " + currentmd51.ToString() + " and  " + newmd5.ToString());
                cleanUpFiles();
                decompressResult = false;
            }

            // On a checksum match this is the result of the extraction just run; on a mismatch
            // it is false.
            return decompressResult;
        }
        
        /// <summary>
        /// Throttled to at most one update a second so frequent chunk progress does not flood
        /// listeners; updates inside that second are dropped, not queued.
        /// </summary>
        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (DateTime.Now > lastNotificationTime.AddSeconds(1))
            {
                doProgressBar(0, (int)e.ProgressPercentage);
                lastNotificationTime = DateTime.Now;
            }
        }
        
        /// <summary>
        /// Records the start time and expected size that the completion handler uses for its size
        /// and rate report.
        /// </summary>
        private void OnDownloadStarted(object sender, DownloadStartedEventArgs e)
        {
            startTimer = DateTime.Now;
            controller_Message("Started Download " + e.FileName);
            sizeOfNGDBLFile = e.TotalBytesToReceive;
        }

        /// <summary>
        /// Posts the encrypted user details to servers chosen through cascadeOrder until one
        /// returns XML that parses, fills cloudUrls and fileNameList from it, then starts the first
        /// download.
        /// </summary>
        private void getUsersDBSFromServer()
        {
            // Both values are URL-encoded before being joined, so characters such as & or = inside
            // them cannot split the form fields.
            string urlstring = String.Format("username={0}&password={1}", HttpUtility.UrlEncode(G.Cfg.UserName), HttpUtility.UrlEncode(NgUtils.EnDeCode(G.Cfg.Password)));

            // Set up legacy encryption of the user details
            Crypto xCrypto = new Crypto("CRYPTO_KEY_PLACEHOLDER");
            // The encrypted text is URL-encoded again because it travels as one form value.
            urlstring = "userdetails=" + NgUtils.UrlEncode(xCrypto.Encrypt(urlstring));

            // Sets user agent to NDU version 
            ((NgHttp)(G.Http)).UserAgent = string.Format("NDU ({0}  {1} {2} getUsersDBSFromServer)", G.Cfg.verStrLong, G.Cfg.UserName, G.Cfg.AgentID);

            // Single post method
            bool keepTrying = false;
            int countTry = 0;
            // badXML counts every failed try, whether the post failed, returned blank text or
            // returned text that would not parse; the loop stops after the third.
            int badXML = 0;
            // Starts at -1 so the first increment selects index 0.
            int cascadePos = -1;
            bool postRet = false;
            string postBody = urlstring;
            // Setting keepTrying to true ends the loop after a third failure; a break ends it on
            // success or cancellation.
            while (keepTrying == false)
            {
                cascadePos++;
                countTry++;
                // Wraps to the first entry when cascadeOrder holds fewer entries than the tries
                // made.
                if (cascadePos > cascadeOrder.Count - 1)
                {
                    cascadePos = 0;
                }

                // cascadeOrder holds indexes into ServerUrls, so with the default list the first
                // try goes to ServerUrls[1], not ServerUrls[0].
                int j = cascadeOrder[cascadePos];

                // Note that the request and the response share urlstring through ref, so after the
                // call it holds the server's reply; each try starts again from the user details.
                StringBuilder urlPath2 = new StringBuilder(((NgHttp)(G.Http)).ServerUrls[j]);
                urlPath2.Append("pdu.historydownloads.cobra.01.php");
                SimpleAsyncWebRequest sawr = new SimpleAsyncWebRequest();
                // Restores the request body, since the previous try's Post replaced urlstring with
                // its reply.
                urlstring = postBody;
                postRet = sawr.Post(urlPath2.ToString(), ref urlstring);
                // A cancel breaks out before the reply is parsed; after the loop the finish flag
                // is chosen from postRet first and cancellation second.
                if (cancelled)
                {
                    break;
                }
                if ((postRet) && (urlstring.Trim() != ""))
                {
                    XmlDocument xDoc = new XmlDocument();

                    // remove whitespace
                    char[] whiteSpace = new char[] { '\t', '\n', '\r', ' ' };
                    // Leading whitespace is stripped because XmlDocument rejects anything before
                    // an XML declaration.
                    urlstring = urlstring.TrimStart(whiteSpace);
                    urlstring = urlstring.TrimStart();
                    bool xmlBad = false;
                    try
                    {
                        xDoc.LoadXml(urlstring);
                        xmlBad = false;
                    }
                    catch (Exception ex)
                    {
                        xmlBad = true;
                        G.Cfg.AddLogLine("Unable to parse XML from Download History script from " + ((NgHttp)(G.Http)).ServerUrls[j]);
                        G.Cfg.AddLogLine(ex.ToString());
                        G.Cfg.AddLogLine("*****");
                        G.Cfg.AddLogLine(urlstring);
                        G.Cfg.AddLogLine("***.*");
                        badXML++;
                        // Cleared so that, if this was the last allowed try, the loop ends as a
                        // failure.
                        postRet = false;
                        if (badXML > 2) keepTrying = true;
                    }

                    // After the third bad reply keepTrying is already true, so continue goes to
                    // the loop test and leaves the loop.
                    if (xmlBad == true) continue;

                    // SelectSingleNode returns null when the node is absent, so InnerText then
                    // throws and the exception reaches StartDownload's catch.
                    string cloudserversStr = xDoc.SelectSingleNode("/historydownloads/cloudserverhistoryurlprefixes").InnerText;
                    foreach (string s in cloudserversStr.Split(' '))
                    {
                        // Tokens of nine characters or fewer are dropped, including the empty ones
                        // that repeated spaces produce.
                        if (s.Length > 9)
                            cloudUrls.Add(s.Trim());
                    }

                    XmlNodeList xnlWow = xDoc.SelectNodes("/historydownloads/files/file");

                    foreach (XmlNode xn in xnlWow)
                    {
                        string oldfilename = xn.SelectSingleNode("filename").InnerText;

                        //Remove the 123.456789abcdef0 at the end
                        string newfilenameShort = oldfilename.Split('.')[0];

                        //New format files - July 2016
                        newfilenameShort = newfilenameShort.Replace("cobraprice_", "price_");
                        // Keys are short names matched against HistoryToDownload.Filename, values
                        // the full server names; cobraprice_x.1.ab becomes key price_x with
                        // cobraprice_x.1.ab as value, and SortedList.Add throws on a repeated key.
                        fileNameList.Add(newfilenameShort, oldfilename);
                    }

                    // The first reply that parses ends the loop; later servers are not asked.
                    break;
                }
                else
                {
                    badXML++;
                    if (badXML > 2) keepTrying = true;
                    else
                    {
                        continue;
                    }
                }
            }

            // A failed post or an unreadable list after the retries is reported as an error.
            if (!postRet)
            {
                goToFinished(CallbackFlag.DownloadError);
                return;
            }

           
            if (cancelled)
            {
                goToFinished(CallbackFlag.DownloadCancelled);
                return;
            }

            
            // From here each download's completion event makes the next call to getNextDatabase.
            getNextDatabase();
        }

          #region looping through list of dbs to download

        /// <summary>
        /// Cloud prefixes from the server reply, tried in order for each file before the legacy
        /// server.
        /// </summary>
        private List<string> cloudUrls = new List<string>();
        /// <summary>
        /// Public, so a caller can set the server indexes and their order for the file-list request
        /// before StartDownload.
        /// </summary>
        public List<int> cascadeOrder = new List<int>() {1,2,3,4};
        /// <summary>
        /// Per-file attempt counters: each chosen attempt moves one forward, and both return to 0
        /// whenever the chain moves to another file.
        /// </summary>
        private int onCloudServer = 0;
        private int onLegacyServer = 0;

        /// <summary>
        /// Short file name to full server filename, filled from the XML reply.
        /// </summary>
        private SortedList<string, string> fileNameList = new SortedList<string, string>();

        /// <summary>
        /// Inputs and output of the decompress worker; extractNgdb reads decompressResult once the
        /// worker has signalled.
        /// </summary>
        string decompressNGDBLName = "";
        string decompressNGDBName = "";
        bool decompressResult = false;

        /// <summary>
        /// The file now being handled, set by getNextDatabase and read by the completion,
        /// extraction and cleanup code.
        /// </summary>
        string currentlyDownloadedNGDBL = "";
        string currentlyDownloadForNGDB = "";
        string currentdisplayname = "";
        string currentCleanDBName = "";

        /// <summary>
        /// Total bytes reported at download start, used for the size and rate message.
        /// </summary>
        long sizeOfNGDBLFile = 0;
        /// <summary>
        /// overallPBStart is the overall bar position and overallPBFullStep the size of each move.
        /// </summary>
        int overallPBStart = 0;
        int overallPBFullStep = 0;
        bool lastDownloadHadPossibleInternetConnectionFail = false;
        /// <summary>
        /// Expected MD5 of the current download, parsed from its server filename.
        /// </summary>
        byte[] currentmd51;

        /// <summary>
        /// Index into G.Cfg.MissingFiles of the file being handled; advanced after a successful
        /// extraction, a skip, or when every source has been tried.
        /// </summary>
        int onMissingFile = 0;

        /// <summary>
        /// async void, so callers cannot wait on it; it awaits the download and
        /// OnDownloadFileCompleted calls it again. The skip branches call it recursively, so a run
        /// of skipped files nests one call per skip.
        /// </summary>
        private async void getNextDatabase()
        {
            if (onMissingFile < G.Cfg.MissingFiles.Count)
            {
                HistoryToDownload htd = G.Cfg.MissingFiles[onMissingFile];

                // A file the server reply did not list is skipped without any connectivity check.
                if (!fileNameList.ContainsKey(htd.Filename))
                {
                    //Bad semi-crash
                    lastDownloadHadPossibleInternetConnectionFail = false;
                    controller_Message(string.Format("Failed to find {0} in xml history list", htd.Filename));
                    onMissingFile++;
                    onCloudServer = 0;
                    onLegacyServer = 0;
                    getNextDatabase(); // Try the next one instead
                    return;
                }

                if (lastDownloadHadPossibleInternetConnectionFail)
                {
                    IPStatus pingStatus;
                    // Runs only before the attempt that follows a failed download; if doPing
                    // reports failure the whole run ends.
                    if (!DownloadNewDBProcs.doPing("8.8.8.8", out pingStatus))
                    {
                        goToFinished(CallbackFlag.DownloadNoInternetConnectivity);
                        return;
                    }
                }

                lastDownloadHadPossibleInternetConnectionFail = false;

                // cdbn starts as the clean name and is replaced by its friendly name when one is
                // configured; it feeds the display text and the core check further down.
                string cdbn = htd.CleanDBName();
                if (G.Cfg.DbFriendlyNames.ContainsKey(cdbn))
                {
                    G.Cfg.DbFriendlyNames.TryGetValue(cdbn, out cdbn);
                }
               
                currentCleanDBName = htd.CleanDBName();
                currentdisplayname = cdbn;

                // The price group appends " price database", a core filename gives "core_ngdb",
                // other core-group files show the filename plus ".ngdb", and everything else
                // appends " Custom database"; the name and group tests ignore case.
                if (htd.Group.ToLower() == "price")
                {
                    currentdisplayname = currentdisplayname + " price database";
                }
                else
                {
                    if (((htd.Filename.ToLower().Equals("core.ngdb")) || (htd.Filename.ToLower().Equals("core"))))
                    {
                        currentdisplayname = "core_ngdb";
                    }
                    else
                    {
                        if (htd.Group.ToLower() == "core")
                        {
                            currentdisplayname = htd.Filename + ".ngdb";
                        }
                        else
                        {
                            currentdisplayname = currentdisplayname + " Custom database";
                        }
                    }
                } 

                sendEventCallback(CallbackFlag.initialDownloadStatusStringMessage, 0, 0, "Downloading " + currentdisplayname, true);
                sendEventCallback(CallbackFlag.InitialDownloadHideStatus, 0, 0, "", false);

                string actualgroup = htd.Group.ToLower();
                string fileNameServer = fileNameList[htd.Filename];
                // Server names with the cobraprice_ prefix are fetched from the cobra folder
                // instead of the group folder, since actualgroup becomes a path segment of the
                // download URL.
                if (fileNameServer.StartsWith("cobraprice_"))
                {
                    actualgroup = "cobra";
                }
                
                // The tracking file counts how often the same server filename has been fetched for
                // each database; a missing or unreadable file leaves an empty list, which is then
                // written back.
                DatabaseActivityList dbDownloadLogging = new DatabaseActivityList();

                XmlSerializer s = new XmlSerializer(typeof(DatabaseActivityList));

                if (File.Exists(G.Cfg.TempPth + "ndu.database.tracking.dat"))
                {
                    TextReader reader = new StreamReader(G.Cfg.TempPth + "ndu.database.tracking.dat");
                    try
                    {
                        dbDownloadLogging = (DatabaseActivityList)s.Deserialize(reader);
                    }
                    catch (Exception ex)
                    {
                        controller_Message("Error trying to deserialize ndu.database.tracking.dat");
                        controller_Message(ex.ToString());
                    }
                    reader.Close();
                }

                bool goahead = true;

                
                bool foundNewList = false;
                // Only the first entry with a matching DatabaseName is looked at.
                for (int x = 0; x < dbDownloadLogging.DatabaseFiles.Count; x++)
                {
                    // Is this the relevant file nane
                    if (dbDownloadLogging.DatabaseFiles[x].DatabaseName == htd.Filename)
                    {
                        // A changed server filename restarts the counter, while the same name
                        // again adds one; after six repeats of an unchanged name the counter
                        // stands at 6, and the next repeat brings it to 7.
                        if (dbDownloadLogging.DatabaseFiles[x].Filename != fileNameServer)
                        {
                            dbDownloadLogging.DatabaseFiles[x].Filename = fileNameServer;
                            dbDownloadLogging.DatabaseFiles[x].Counter = 0;
                        }
                        else
                        {
                            dbDownloadLogging.DatabaseFiles[x].Counter++;

                            //Reset any counters for force downloads
                            if (G.Cfg.ForceDatabaseDownloads.Count > 0)
                            {
                                // A force entry resets the counter when "core_" or "price_" plus
                                // that entry equals the lower-cased DatabaseName; the force
                                // entries themselves are compared as given.
                                foreach (string fdlcompare in G.Cfg.ForceDatabaseDownloads)
                                {
                                    if (("core_" + fdlcompare == dbDownloadLogging.DatabaseFiles[x].DatabaseName.ToLower()) || ("price_" + fdlcompare == dbDownloadLogging.DatabaseFiles[x].DatabaseName.ToLower()))
                                    {
                                        dbDownloadLogging.DatabaseFiles[x].Counter = 0;
                                        break;
                                    }
                                }
                            }

                            // Past six repeats any database whose cdbn is not "core" is paused:
                            // the counter restarts, a problem event and a callback are raised, the
                            // name is added once to databasesSetToPaused, the database is halted,
                            // settings are saved, and goahead is cleared so nothing is downloaded
                            // for it.
                            if ((cdbn != "core") && (dbDownloadLogging.DatabaseFiles[x].Counter > 6))
                            {
                                dbDownloadLogging.DatabaseFiles[x].Counter = 0;
                                G.Cfg.AddDBProblemEvent(htd.Group, htd.Filename, "Multiple download count registered and database was paused");

                                bool processCounter = true;
                                foreach (string countedname in G.Cfg.databasesSetToPaused)
                                {
                                    if (countedname == htd.Filename)
                                    {
                                        processCounter = false;
                                        break;
                                    }
                                }
                                if (processCounter)
                                {
                                    G.Cfg.databasesSetToPaused.Add(htd.Filename);
                                }
                                G.Cfg.NgCallbackProc(CallbackFlag.Error_Download_Db_Outdated, 0, 0, htd.Filename + " (" + htd.Group + ")", true);

                                G.Cfg.SetHistoryDBHalted(htd.Filename);
                                G.Cfg.SavePersistentSettings();
                                goahead = false;
                            }
                        }
                        foundNewList = true;
                        break;
                    }
                }
                // A database not yet tracked starts at Counter 0 under the current server
                // filename.
                if (!foundNewList)
                {
                    DatabaseActivityItem db = new DatabaseActivityItem();
                    db.Filename = fileNameServer;
                    db.DatabaseName = htd.Filename;
                    db.Counter = 0;
                    dbDownloadLogging.DatabaseFiles.Add(db);
                }
                try
                {
                    // The whole list is rewritten each time, FileMode.Create truncating the old
                    // file; a write failure is only logged.
                    using (FileStream stream = new FileStream(G.Cfg.TempPth + "ndu.database.tracking.dat", FileMode.Create))
                    {
                        s.Serialize(stream, dbDownloadLogging);
                    }
                }
                catch (Exception ex)
                {
                    controller_Message("Error trying to serialize ndu.database.tracking.dat");
                    controller_Message(ex.ToString());
                }
                if (goahead)
                {
                    // The temporary path is named after the server filename and the target after
                    // the lower-cased database filename in the SQL folder.
                    currentlyDownloadedNGDBL = G.Cfg.TempPth + fileNameServer + ".tmp";
                    currentlyDownloadForNGDB = G.Cfg.SqlDbPth + htd.Filename.ToLower() + ".ngdb";

                    string filenamefulltmp = G.Cfg.TempPth + fileNameServer + ".tmp";
                    // The digest is read from the dot-separated server filename: the third field
                    // for the core database, the fourth for others, parsed from hex.
                    string[] F2i = fileNameServer.Split('.');

                    G.Cfg.AddLogLine("Downloading " + fileNameServer);

                    if (htd.CleanDBName().ToLower().Equals("core"))
                    {
                        currentmd51 = NgUtils.HexToByteArray(F2i[2]);
                    }
                    else
                    {
                        currentmd51 = NgUtils.HexToByteArray((F2i[3].ToLower()));
                    }

                    string serverToUse = "";
                    string serverToUseDesc = "";

                    // Cloud prefixes come first in order, then one legacy server, then the file is
                    // given up; each choice advances a counter so a retry after failure uses the
                    // next source.
                    if (onCloudServer < cloudUrls.Count)
                    {
                        serverToUse = String.Format("{0}{1}/{2}", cloudUrls[onCloudServer], actualgroup, fileNameServer);

                        // The description only labels the log line; for an unlisted host it is the
                        // second-to-last dot-separated part, so a.example.com/ gives "example".
                        if (cloudUrls[onCloudServer].Contains(".rackspacecloud."))
                            serverToUseDesc = "RackSpace";
                        else if (cloudUrls[onCloudServer].Contains(".cloudfront."))
                        {
                            serverToUseDesc = "CloudFront";
                        }
                        else if (cloudUrls[onCloudServer].Contains("s3-ap-southeast"))
                        {
                            serverToUseDesc = "AWS Sydney";
                        }
                        else if (cloudUrls[onCloudServer].Contains("s3-us-west"))
                        {
                            serverToUseDesc = "AWS US West";
                        }
                        else if (cloudUrls[onCloudServer].Contains("s3.amazonaws.com"))
                        {
                            serverToUseDesc = "AWS US East";
                        }
                        else
                        {
                            string[] urlBits = cloudUrls[onCloudServer].Split('.');
                            if (urlBits.Length > 2)
                                serverToUseDesc = urlBits[urlBits.Length - 2];
                        }
                        onCloudServer++;
                    }
                    else if (onLegacyServer < 1)
                    {
                        // The legacy URL uses NgHttp's own cascadeOrder, not this class's
                        // cascadeOrder field.
                        serverToUse = String.Format("{0}taipanhistory/{1}/{2}", ((NgHttp)(G.Http)).ServerUrls[((NgHttp)(G.Http)).cascadeOrder[onLegacyServer]], actualgroup, fileNameServer);
                        serverToUseDesc = ((NgHttp)(G.Http)).ServerUrls[((NgHttp)(G.Http)).cascadeOrder[onLegacyServer]];
                        onLegacyServer++;
                    }
                    else
                    {
                        // Sent as a message with the DownloadNoMissingDbs flag rather than through
                        // Finished, after which the chain moves on to the next file.
                        sendEventCallback(CallbackFlag.DownloadNoMissingDbs, 0, 0, string.Format("(Bad State) Failed to download {0} from any server", htd.Filename), true);
                        onCloudServer = 0;
                        onLegacyServer = 0;
                        onMissingFile++;
                        getNextDatabase(); // Try the next one instead
                        return;
                    }

                    if (cancelled)
                    {
                        goToFinished(CallbackFlag.DownloadCancelled);
                        return;
                    }

                    if (serverToUse != "")
                    {
                        if (cdbn == "core")
                        {
                            controller_Message("Attempting to download " + currentdisplayname + " from " + serverToUseDesc);
                        }
                        else
                        {
                            controller_Message("Attempting to download " + currentdisplayname + " for " + cdbn + " from " + serverToUseDesc);
                        }

                        // Starts only when the downloader exists and is idle; a leftover temporary
                        // file is deleted first so the download writes to a fresh file.
                        if (null != downloader)
                            if (!downloader.IsBusy)
                            {
                                if (File.Exists(filenamefulltmp))
                                    File.Delete(filenamefulltmp);

                                // Completion is handled by OnDownloadFileCompleted, which
                                // continues the chain; nothing follows the await in this call.
                                await downloader.DownloadFileTaskAsync(serverToUse, filenamefulltmp);
                            }
             
                    }
                }
                else
                {
                    // A paused database is reported as skipped and the chain moves to the next
                    // file.
                    controller_DBError(htd.CleanDBName(), htd.Filename, "Database download denied and skipped");
                    onMissingFile++;
                    onCloudServer = 0;
                    onLegacyServer = 0;
                    getNextDatabase(); // Try the next one instead
                }
            }
            else
            {
                // Reached once onMissingFile has passed the end of the list, which ends the whole
                // run.
                goToFinished(CallbackFlag.DownloadAllFilesFinished);
            }

        }
        
        #endregion

        #region General helper functions

        private void controller_DBMessage(string database, string dbFileName, string msg)
        {
            G.Cfg.AddDBInfoEvent(database, dbFileName, msg);
        }

        private void controller_DBError(string database, string dbFileName, string msg)
        {
            G.Cfg.AddDBProblemEvent(database, dbFileName, msg);
        }

        /// <summary>
        /// Each line goes to the program log and, as a LogLine message, to listeners.
        /// </summary>
        private void controller_Message(string msg)
        {
            G.Cfg.AddLogLine(msg);
            sendEventCallback(CallbackFlag.LogLine, 0, 0, msg, true);
        }

        /// <summary>
        /// Each event is raised only when something is subscribed, since raising a null delegate
        /// would throw.
        /// </summary>
        private void sendEventCallback(CallbackFlag flag, int param1, int param2, string msg, bool log)
        {
            if (Message != null)
                Message(flag, param1, param2, msg, log);
        }

        private void goToFinished(CallbackFlag flag)
        {
            if (Finished != null)
                Finished(flag);
        }

        private void doProgressBar(int bar, int percent)
        {
            if (ProgressChanged != null)
                ProgressChanged(bar, percent);
        }

        #endregion

        #region calls to de-compress and encrypt downloaded nGDB file
        /// <summary>
        /// Run in a thread, sets decompressResult when it has finished
        /// </summary>
        private void decompress()
        {
            // Names holding the cobraprice_ prefix take the zip path, extracting every entry as it
            // is; all others are LZMA data decoded into one database file.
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
        /// Extracts each file entry of the zip into the folder of decompressNGDBName, deletes the
        /// downloaded archive whatever happens, and then signals decompressDone.
        /// </summary>
        private void decompressCobraDB()
        {
            decompressResult = false;

            try
            {
                G.Cfg.AddMbLine("Decompressing " + decompressNGDBLName, true);
                if (File.Exists(decompressNGDBLName))
                {
                    ZipFile zFile = null;
                    try
                    {
                        FileStream fs = File.OpenRead(decompressNGDBLName);
                        // Code page 437 is used for entry names; ZipStrings.CodePage is static, so
                        // it applies to other zip work in the process as well.
                        ZipStrings.CodePage = 437;
                        zFile = new ZipFile(fs);

                        foreach (ZipEntry zipEntry in zFile)
                        {
                            if (!zipEntry.IsFile)
                            {
                                continue;           // Ignore directories
                            }
                            String entryFileName = zipEntry.Name;

                            String targetDir = Path.GetDirectoryName(decompressNGDBName);
                            targetDir = Path.GetFullPath(string.IsNullOrEmpty(targetDir) ? "." : targetDir);
                            String fullZipToPath = Path.GetFullPath(Path.Combine(targetDir, entryFileName));
                            // The prefix ends with a separator so a sibling folder sharing the
                            // start of the name, such as data2 beside data, does not pass; entries
                            // that resolve outside the target folder are skipped.
                            String targetPrefix = targetDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                            if (!fullZipToPath.StartsWith(targetPrefix, StringComparison.OrdinalIgnoreCase))
                            {
                                G.Cfg.AddLogLine("Skipping archive entry outside the data folder: " + entryFileName);
                                continue;
                            }

                            var buffer = new byte[4096];     // 4K is optimum
                            Stream zipStream = zFile.GetInputStream(zipEntry);

                            // Unzip file in buffered chunks. This is just as fast as unpacking 
                            // to a buffer the full size of the file, but does not waste memory.

                            using (FileStream streamWriter = File.Create(fullZipToPath))
                            {
                                File.SetAttributes(fullZipToPath, File.GetAttributes(fullZipToPath) | FileAttributes.NotContentIndexed);
                                // setting the stream length to be the same as the zip file speeds this up alot
                                streamWriter.SetLength(zipEntry.Size);
                                StreamUtils.Copy(zipStream, streamWriter, buffer);
                                
                            }

                        }
                        // Set only after every entry is written; an exception on any entry leaves
                        // it false even though earlier entries are already on disk.
                        decompressResult = true;
                    }
                    catch (Exception e)
                    {
                        G.Cfg.AddLogLine("Exception extracting a DB file");
                        G.Cfg.AddLogLine(e.ToString());
                        decompressResult = false;
                    }
                    finally
                    {
                        if (zFile != null)
                        {
                            // Handing stream ownership to the zip makes Close shut the FileStream
                            // too, so the archive can be deleted just after.
                            zFile.IsStreamOwner = true; // Close the underlying file stream too
                            zFile.Close(); // Ensure we release resources
                        }

                        if (File.Exists(decompressNGDBLName))
                        {
                            File.Delete(decompressNGDBLName);
                        }
                    }
                } // file exists
            }//try
            catch (Exception e)
            {
                G.Cfg.AddLogLine("Exception extracting a (cobra) DB file");
                G.Cfg.AddLogLine(e.ToString());
                decompressResult = false;
            }//catch

            // A cancel during extraction turns the result to false, so the database is not marked
            // active.
            if (true == cancelled)
            {
                decompressResult = false;
            }

            // Placed after both catch blocks so an exception during extraction still releases
            // extractNgdb.
            decompressDone.Set();
        }

        /// <summary>
        /// Decodes the LZMA download into decompressNGDBName, keeping the previous database under a
        /// .tmp name so a failed decode can put it back.
        /// </summary>
        private void decompressSqliteDB()
        {
            decompressResult = false;

            try
            {
                FileStream streamIn = null;
                FileStream streamOut = null;
                bool keptOldDb = false;

                G.Cfg.AddMbLine("Decompressing " + decompressNGDBLName, true);
                if (File.Exists(decompressNGDBLName))
                {
                    try
                    {
                        // create the directory if it does not already exist
                        FileInfo fi = new FileInfo(decompressNGDBName);
                        // Creates the database folder when needed; CreateDirectory does nothing
                        // when it already exists.
                        Directory.CreateDirectory(fi.DirectoryName);

                        G.Cfg.UpdatePB(0, 101);

                        if (File.Exists(decompressNGDBName))
                        {
                            // An earlier .tmp copy is removed first because File.Move fails when
                            // its target exists.
                            if (File.Exists(decompressNGDBName + ".tmp"))
                                File.Delete(decompressNGDBName + ".tmp");
                            File.Move(decompressNGDBName, decompressNGDBName + ".tmp");
                            keptOldDb = true;
                        }
                        streamIn = new FileStream(decompressNGDBLName, FileMode.Open, FileAccess.Read);
                        streamOut = new FileStream(decompressNGDBName, FileMode.Create, FileAccess.Write);

                        // Decoding reports progress through internalPBCallback, which moves bar 0.
                        Compress.LzmaDecode(streamIn, streamOut, internalPBCallback);
                        decompressResult = true;
                    }
                    catch (Exception e)
                    {
                        if (streamIn != null) streamIn.Close();
                        if (streamOut != null) streamOut.Close();
                        // The partial output is removed and the kept database put back.
                        if (streamOut != null) File.Delete(decompressNGDBName);
                        if (keptOldDb) File.Move(decompressNGDBName + ".tmp", decompressNGDBName);

                        G.Cfg.AddMbLine("Exception extracting ngdbName", true);
                        G.Cfg.AddMbLine(e.ToString(), true);

                        if (File.Exists(decompressNGDBLName))
                        {
                            File.Delete(decompressNGDBLName);
                        }
                        decompressResult = false;
                    }
                    // Closing again after the catch is harmless, since Close on a closed
                    // FileStream does nothing.
                    if (streamIn != null) streamIn.Close();
                    if (streamOut != null) streamOut.Close();

                    // The downloaded file is removed whether the decode succeeded or not.
                    if (File.Exists(decompressNGDBLName))
                    {
                        File.Delete(decompressNGDBLName);
                    }
                }
                else
                {
                    decompressResult = false;
                }
            }//try
            catch (Exception e)
            {
                G.Cfg.AddLogLine("Exception extracting a DB file");
                G.Cfg.AddLogLine(e.ToString());
                decompressResult = false;
            }//catch

            // As in the zip path, a cancel forces the result to false before extractNgdb is
            // released.
            if (true == cancelled)
            {
                decompressResult = false;
            }

            decompressDone.Set();
        }

        /// <summary>
        /// Only the second value is forwarded, cast to int, to the per-file bar.
        /// </summary>
        private void internalPBCallback(Int64 percentin, Int64 percentout)
        {
            doProgressBar(0, (int)percentout);
        }
        #endregion
       
    }
}
