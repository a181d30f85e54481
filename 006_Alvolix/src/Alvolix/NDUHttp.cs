/*
 * Downloads data files over HTTP from a numbered set of feed servers, using server URLs, proxy,
 * timeout and async settings that the constructor loads through NduRegFuncs and SaveSettings
 * writes back. FetchNgzFiles and FetchNgdblFiles POST a request and read one binary response that
 * lists the files and then carries each file's MD5 digest and bytes. Each file is staged in a temp
 * file and moved into G.Cfg.NgzPth only if its digest matches and its name resolves inside that
 * folder. GetFileUsingCascading retries rawGetFile across servers chosen through cascadeOrder. The
 * GetCloudFile methods try a URL list in order and resume partial files with HTTP range requests
 * until one copy passes the MD5 check.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using Alvolix.Utils;
using ValueTuple = System.ValueTuple<string, object>;

namespace Alvolix
{
    /// <summary>
    /// Holds no fields of its own; ServerUrls, cascadeOrder, the proxy settings, Timeout and
    /// UseAynch all come from NgHttp, so every method here shares that base-class state.
    /// </summary>
    public class NDUHttp : NgHttp
    {
        /// <summary>
        /// Each setting is read by key with the built-in or current value as the second argument,
        /// and the boxed result is unboxed with a cast, so a stored value of the wrong type throws
        /// InvalidCastException here.
        /// </summary>
        public NDUHttp()
        {
            // ServerUrls is filled at indexes 1 to 5 only, so index 0 keeps whatever NgHttp gave
            // it; FetchNgzFiles and FetchNgdblFiles index this array directly with the caller's
            // server number.
            CurrentSvrNr = (int)NduRegFuncs.ReadNduTradApps("Server", 1);
            ServerUrls[1] = (string)NduRegFuncs.ReadNduTradApps("url.01", "http://www.feedserver-one.example/datafeed/");
            ServerUrls[2] = (string)NduRegFuncs.ReadNduTradApps("url.02", "http://www.feedserver-two.example/datafeed/");
            ServerUrls[3] = (string)NduRegFuncs.ReadNduTradApps("url.03", "http://www.feedserver-three.example/datafeed/");
            ServerUrls[4] = (string)NduRegFuncs.ReadNduTradApps("url.04", "https://www.feedserver-one.example/datafeed/");
            ServerUrls[5] = (string)NduRegFuncs.ReadNduTradApps("url.05", "https://www.feedserver-three.example/datafeed/");

            // AccessType, Timeout and UseAynch pass their own NgHttp values as the second
            // argument, so the base-class values apply until a setting has been saved.
            AccessType = (AccessTypes)NduRegFuncs.ReadNduTradApps("AccessType", AccessType);
            ProxyServerURI = (string)NduRegFuncs.ReadNduTradApps("ProxyURI", "");
            ProxyPort = (int)NduRegFuncs.ReadNduTradApps("ProxyPort", 8888);
            ProxyUsername = (string)NduRegFuncs.ReadNduTradApps("ProxyUsername", "");
            ProxyPassword = (string)NduRegFuncs.ReadNduTradApps("ProxyPassword", "");
            ProxyDomain = (string)NduRegFuncs.ReadNduTradApps("ProxyDomain", "");
            Timeout = (int)NduRegFuncs.ReadNduTradApps("timeout", Timeout);
            // Convert.ToBoolean is used instead of a cast because SaveSettings stores this flag as
            // an int: a stored 1 reads back as true and 0 as false.
            UseAynch = Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("aSynch", UseAynch));
        }

        /// <summary>Server i's base URL (1-5), always ending with '/'.</summary>
        public string GetCascadingURL(int i) => ServerUrls[i].AppendTrailingChar('/');

        /// <summary>
        /// Writes the same keys the constructor reads, except that the server URLs are only read
        /// and never written here.
        /// </summary>
        public override void SaveSettings()
        {
            NduRegFuncs.WriteNduTradApps("AccessType", (int)AccessType);
            NduRegFuncs.WriteNduTradApps("timeout", Timeout);
            NduRegFuncs.WriteNduTradApps("aSynch", Convert.ToInt32(UseAynch));
            // The value stored under "Server" comes from G.Cfg.UserSelectedServerNr, not
            // CurrentSvrNr, so the next construction starts from the user's choice.
            NduRegFuncs.WriteNduTradApps("Server", G.Cfg.UserSelectedServerNr);
            NduRegFuncs.WriteNduTradApps("ProxyURI", ProxyServerURI);
            NduRegFuncs.WriteNduTradApps("ProxyPort", ProxyPort);
            NduRegFuncs.WriteNduTradApps("ProxyUsername", ProxyUsername);
            NduRegFuncs.WriteNduTradApps("ProxyPassword", ProxyPassword);
            NduRegFuncs.WriteNduTradApps("ProxyDomain", ProxyDomain);
        }

        /// <summary>
        /// The response starts with an Int32 file count and then, for each file, a name-length
        /// byte, a 60-character name field and an Int32 size. After that come the data blocks in
        /// the same order, each a 16-byte MD5 digest followed by exactly size bytes. Returns false
        /// if the request fails, and true only if every file passed both checks. With a count of
        /// zero or less nothing is downloaded and the result is true.
        /// </summary>
        public bool FetchNgzFiles(int SvrNr, string script, string postdata)
        {
            // The script name is appended straight after the server URL, so ServerUrls[SvrNr] must
            // already end with '/'.
            string url = string.Format("{0}{1}", ServerUrls[SvrNr], script);
            byte[] digest1 = new byte[16];
            byte[] digest2 = new byte[16];
            int totalBytes = 0;
            // Starts at -1 so that a read failure before the count arrives never leaves it looking
            // like a valid zero count.
            int NrOfFiles = -1;
            bool success = true;

            // Create POST data and convert it to a byte array.
            byte[] b = new ASCIIEncoding().GetBytes(postdata);

            //Use the webrequest and webresponse classes to fetch the data
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            // Keep-alive is off for direct and default access and on only when an explicit proxy
            // is used. The proxy address is built as "uri:port", and credentials are attached only
            // when both the user name and the password are non-empty.
            req.KeepAlive = false;
            if ((AccessType == AccessTypes.ExplicitProxy) && (ProxyServerURI != ""))
            {
                WebProxy prx = new WebProxy(ProxyServerURI + ":" + ProxyPort.ToString(), true);
                if ((ProxyPassword != "") && (ProxyUsername != ""))
                    prx.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
                req.Proxy = prx;
                req.KeepAlive = true;
            }
            else if (AccessType == AccessTypes.DirectTraffic)
                req.Proxy = null;
            req.Method = "POST";
            // The user agent carries the version, user name and agent id, plus the method name, so
            // the server side can tell this call apart from FetchNgdblFiles.
            req.UserAgent = $"NDU4 ({G.Cfg.verStrLong}  {G.Cfg.UserName} {G.Cfg.AgentID} FetchNgzFiles)";
            req.ContentType = "application/x-www-form-urlencoded";
            req.ContentLength = b.Length;

            // Write our data to the stream.
            Stream newStream = req.GetRequestStream();
            newStream.Write(b, 0, b.Length);
            newStream.Close();

            // List to contain the files and theu sizes that we will fetch
            List<ValueTuple> flist = new List<ValueTuple>();

            // Create a temp file which we will use to do the initial read of the files into
            string tempfile = G.Cfg.NgzPth + DateTime.Now.ToString("yyyyMMdd") + "." + DateTime.Now.ToString("hhmmss") + ".tempfile.bin";

            // Only GetResponse is guarded here; exceptions from building the request or writing
            // the POST body above propagate to the caller.
            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)req.GetResponse();
            }
            catch (Exception ex)
            {
                // Unexpected web exception, like a server failure or parsing error.
                if (response != null)
                    response.Close();
                G.Cfg.AddLogLine("Web Exception (FetchNgzFiles)");
                G.Cfg.AddLogLine(ex.Message);
                return false;
            }

            // Reached only when GetResponse returned without throwing; it keeps the reads below
            // from running against a null response.
            if (response == null)
                return false;

            Stream rs = response.GetResponseStream();
            BinaryReader br = new BinaryReader(rs);

            try
            {
                // Everything in this block is read from a single response stream, and the whole
                // header table must be consumed before the first digest can be reached.
                NrOfFiles = br.ReadInt32();
                if (NrOfFiles > 0)
                {
                    for (int i = 1; i <= NrOfFiles; i++)
                    {
                        // The name field is always 60 characters wide; the length byte picks the
                        // real name out of it. For example, a length of 9 keeps the first 9
                        // characters, and a length above 60 pads the string with '\0' characters.
                        byte FlNameLen = br.ReadByte();
                        Char[] C = new char[60];
                        C = br.ReadChars(60);
                        StringBuilder sb = new StringBuilder();
                        sb.Insert(0, C);
                        sb.Length = FlNameLen;
                        string FlName = sb.ToString();
                        // The sizes are also summed into totalBytes, which becomes the denominator
                        // for the progress bar and the download-speed figure.
                        int FlSize = br.ReadInt32();
                        flist.Add(new ValueTuple(FlName, FlSize));
                        totalBytes += FlSize;
                    }

                    if (flist.Count > 0)
                    {
                        if (G.Cfg.NgCallbackProc != null)
                            G.Cfg.NgCallbackProc(CallbackFlag.DownloadDataUpdateStarted, 0, 0, "", false);

                        // The same pair of progress calls also opens FetchNgdblFiles, and the pair
                        // at the end of this method mirrors it; DoEvents lets the form repaint
                        // while the download runs on this thread.
                        G.Cfg.UpdatePB(0, 101);
                        G.Cfg.UpdatePB(0, 0);
                        Application.DoEvents();

                        DateTime startTime = DateTime.Now;
                        int readBytes = 0;

                        // The data blocks arrive in the same order as the header entries, so
                        // flist[i] gives the size and name for the i-th block.
                        for (int i = 0; i < flist.Count; i++)
                        {
                            if (G.Cfg.NgCallbackProc != null)
                                G.Cfg.NgCallbackProc(CallbackFlag.DownloadFileName, 1, 0, flist[i].Item1, false);

                            string downloadFileName = G.Cfg.NgzPth + flist[i].Item1;
                            int FlSize = (int)flist[i].Item2;
                            // readBytes counts the whole current file before any of it is read, so
                            // the bar shows the file's end point during its download. For example,
                            // with files of 3000 and 1000 bytes the first file shows 75 and the
                            // second 100.
                            readBytes += FlSize;

                            // The digest is read through the BinaryReader, but the file bytes that
                            // follow are read straight from rs.
                            digest1 = br.ReadBytes(16);

                            // Create the temporary file & save the data stream out
                            if (File.Exists(tempfile))
                                File.Delete(tempfile);

                            // One temp file name is used for every file in the batch, which is why
                            // any leftover copy is deleted just before the file is recreated.
                            FileStream fw = new FileStream(tempfile, FileMode.Create);
                            File.SetAttributes(tempfile, File.GetAttributes(tempfile) | FileAttributes.Temporary | FileAttributes.NotContentIndexed);

                            try
                            {
                                byte[] buffer1 = new byte[32 * 1024];
                                int leftToRead1 = FlSize;
                                // A zero-size file skips this loop and leaves an empty temp file,
                                // so no division by totalBytes happens for it.
                                while (leftToRead1 > 0)
                                {
                                    int toRead = Math.Min(leftToRead1, 32 * 1024);
                                    int read = rs.Read(buffer1, 0, toRead);
                                    if (read > 0)
                                        fw.Write(buffer1, 0, read);
                                    else
                                    {
                                        // A zero-byte read ends this file early and logs it; the
                                        // short file will then fail the MD5 comparison below.
                                        if (G.Cfg.NgCallbackProc != null)
                                            G.Cfg.NgCallbackProc(CallbackFlag.WriteToLog, 1, 0, "0 byte error on downloading " + flist[i].Item1, true);
                                        break;
                                    }
                                    leftToRead1 -= read;
                                    G.Cfg.UpdatePB(0, 100 * readBytes / totalBytes);
                                    Application.DoEvents();
                                }
                            }
                            finally
                            {
                                fw.Close();
                            }

                            // Calculate the MD5 of data downloaded
                            digest2 = NgUtils.CalcMd5Digest(tempfile);

                            // Both checks must pass: the digest must match, and the
                            // server-supplied name must resolve to a path strictly inside NgzPth.
                            // A name containing "..\" that climbs out of that folder is therefore
                            // rejected even when its digest is correct.
                            if (NgUtils.Md5Compare(digest1, digest2) && IsInsideFolder(G.Cfg.NgzPth, flist[i].Item1))
                            {
                                // Match, so move the file into final location
                                if (File.Exists(downloadFileName))
                                    File.Delete(downloadFileName);
                                File.Move(tempfile, downloadFileName);
                            }
                            else
                            {
                                // No match, so delete the temporary file
                                success = false;
                                // One failed file sets the result to false, but the loop still
                                // goes on to the next file; the full block was consumed, so the
                                // stream stays aligned.
                                File.Delete(tempfile);
                            }
                        }

                        // The elapsed time covers only the data blocks, not the request or the
                        // header table.
                        double seconds = DateTime.Now.Subtract(startTime).TotalSeconds;

                        //if file is small, don't record
                        if (totalBytes > 4096)
                        {
                            // Stores whole bytes per second, but only for batches above 4096
                            // bytes; for example, 8192 bytes in 2 seconds stores 4096.
                            double dload = Math.Round((double)totalBytes / seconds);
                            NduRegFuncs.WriteNduTradApps("DownloadSpeed", dload);
                        }
                    }
                }
            }
            finally
            {
                if (br != null)
                    br.Close();

                if (rs != null)
                    rs.Close();

                if (response != null)
                    response.Close();
            }

            // Reached only when no exception escaped the read block; an exception passes out after
            // the finally has closed the reader, stream and response.
            G.Cfg.UpdatePB(0, 0);
            G.Cfg.UpdatePB(0, -1);
            Application.DoEvents();

            // Stays true when the count was zero or less, or when every file passed both checks.
            return success;
        }

        // Get the raw data feed and populate the TempFileList collection
        public bool FetchNgdblFiles(int SvrNr, string postdata)
        {
            // Calculate the URL
            string url = string.Format("{0}getngdbfiles.php", ServerUrls[SvrNr]);

            // Reads the same binary layout as FetchNgzFiles, always from the fixed script
            // getngdbfiles.php. Unlike FetchNgzFiles, nothing here catches exceptions, so a failed
            // request or read propagates to the caller.
            byte[] digest1 = new byte[16];
            byte[] digest2 = new byte[16];
            int TotalBytes = 0;

            // Create POST data and convert it to a byte array.
            byte[] b = new ASCIIEncoding().GetBytes(postdata);

            //Use the webrequest and webresponse classes to fetch the data
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            // HTTP/1.1 is set explicitly here, while FetchNgzFiles leaves the protocol version at
            // its default.
            req.ProtocolVersion = HttpVersion.Version11;
            req.KeepAlive = false;
            if ((AccessType == AccessTypes.ExplicitProxy) && (ProxyServerURI != ""))
            {
                WebProxy prx = new WebProxy(ProxyServerURI + ":" + ProxyPort.ToString(), true);
                if ((ProxyPassword != "") && (ProxyUsername != ""))
                    prx.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
                req.Proxy = prx;
                req.KeepAlive = true;
            }
            else if (AccessType == AccessTypes.DirectTraffic)
                req.Proxy = null;
            req.Method = "POST";
            req.UserAgent = $"NDU4 ({G.Cfg.verStrLong}  {G.Cfg.UserName} {G.Cfg.AgentID} FetchNgdblFiles)";
            req.ContentType = "application/x-www-form-urlencoded";
            req.ContentLength = b.Length;

            // Write our data to the stream.
            Stream newStream = req.GetRequestStream();
            newStream.Write(b, 0, b.Length);
            newStream.Close();

            // Progress is reset before the response is requested, while FetchNgzFiles resets it
            // only once the file table has been read.
            G.Cfg.UpdatePB(0, 101);
            G.Cfg.UpdatePB(0, 0);
            Application.DoEvents();

            // List to contain the files and theu sizes that we will fetch
            StringList tempList = new StringList();

            // Create a temp file which we will use to do the initial read of the files into
            string temporaryFileName = G.Cfg.NgzPth + DateTime.Now.ToString("yyyyMMdd") + "." + DateTime.Now.ToString("hhmmss") + ".tempfile.bin";

            // Get the response stream etc
            HttpWebResponse response1 = (HttpWebResponse)req.GetResponse();
            // A server error or network failure throws out of the method at this point, with no
            // log line and no false result.
            Stream responseStream1 = response1.GetResponseStream();
            BinaryReader r1 = new BinaryReader(responseStream1);
            // A count of zero or less skips both loops, and the method returns true after closing
            // the response.
            int NrOfFiles = r1.ReadInt32();

            for (int i = 1; i <= NrOfFiles; i++)
            {
                byte FlNameLen = r1.ReadByte();
                Char[] C = new char[60];
                C = r1.ReadChars(60);
                StringBuilder sb = new StringBuilder();
                sb.Insert(0, C);
                // The name field is sized by the preceding length byte, in the same way as in
                // FetchNgzFiles.
                sb.Length = FlNameLen;
                string FlName = sb.ToString();
                int FlSize = r1.ReadInt32();
                tempList.Add(FlName, FlSize);
                TotalBytes += FlSize;
            }

            // Becomes false on any digest or folder failure and is never set back to true, so one
            // bad file makes the whole call fail.
            bool retloop = true;

            if (tempList.Count > 0)
            {
                int ByteSofar = 0;
                for (int i = 0; i < tempList.Count; i++)
                {
                    string filename = G.Cfg.NgzPth + tempList.GetStr(i);
                    // StringList keeps each name with its size as an object, so the size is
                    // unboxed back to int here.
                    int FlSize = (int)tempList.GetObj(i);
                    ByteSofar += FlSize;

                    // The digest comes through the reader while the data is read from
                    // responseStream1 directly, so reader and stream have to stay in step block by
                    // block.
                    digest1 = r1.ReadBytes(16);

                    // Create the temporary file & save the data stream out
                    if (File.Exists(temporaryFileName))
                        File.Delete(temporaryFileName);

                    // The same single temp file is reused for every entry, as in FetchNgzFiles.
                    FileStream fw = new FileStream(temporaryFileName, FileMode.Create);
                    File.SetAttributes(temporaryFileName, File.GetAttributes(temporaryFileName) | FileAttributes.Temporary | FileAttributes.NotContentIndexed);

                    try
                    {
                        byte[] buffer1 = new byte[32 * 1024];
                        int leftToRead1 = FlSize;
                        while (leftToRead1 > 0)
                        {
                            int toRead = Math.Min(leftToRead1, 32 * 1024);
                            // A zero-byte read ends this file silently; the short copy is then
                            // caught only by the digest check below.
                            int read = responseStream1.Read(buffer1, 0, toRead);
                            if (read > 0)
                                fw.Write(buffer1, 0, read);
                            else
                                break;
                            leftToRead1 -= read;
                            // ByteSofar already includes the whole current file, so the bar jumps
                            // to that file's end value while the file is still being read.
                            G.Cfg.UpdatePB(0, 100 * ByteSofar / TotalBytes);
                            Application.DoEvents();
                        }
                    }
                    finally
                    {
                        fw.Close();
                    }

                    // Calculate the MD5 of data downloaded
                    digest2 = NgUtils.CalcMd5Digest(temporaryFileName);

                    // Files move into NgzPth only after both the digest check and the containment
                    // check pass; an existing file of the same name is deleted first so that the
                    // move can succeed.
                    if (NgUtils.Md5Compare(digest1, digest2) && IsInsideFolder(G.Cfg.NgzPth, tempList.GetStr(i)))
                    {
                        // Match, so move the file into final location
                        if (File.Exists(filename))
                            File.Delete(filename);
                        FileInfo fi = new FileInfo(temporaryFileName);
                        fi.MoveTo(filename);
                    }
                    else
                    {
                        // No match, so delete the temporary file
                        File.Delete(temporaryFileName);
                        // Later files are still processed after a failure, because each block's
                        // bytes have already been consumed from the stream.
                        retloop = false;
                    }
                }
            }

            // The reader and stream are left to the response close here; this close is reached
            // only when no exception was thrown.
            if (response1 != null)
                response1.Close();

            G.Cfg.UpdatePB(0, 0);
            G.Cfg.UpdatePB(0, -1);
            Application.DoEvents();

            // True when the count was zero or less, or when every file passed.
            return retloop;
        }

        /// <summary>
        /// Same as the overload below, with the list of servers tried discarded.
        /// </summary>
        public bool GetFileUsingCascading(string fileName, string fullpathfilename, string[] urls, ref ConfigNDU cfg)
        {
            return GetFileUsingCascading(fileName, fullpathfilename, urls, out _, ref cfg);
        }
        /// <summary>
        /// urls is indexed by values from cascadeOrder, not by the attempt number, so it must have
        /// an entry for every id in the first four cascadeOrder slots. Each failed attempt adds an
        /// error through cfg.IncErrorCount. After three failures continueTrying decides whether to
        /// go round again, and the override in this class returns false, so a call makes at most
        /// three attempts.
        /// </summary>
        public bool GetFileUsingCascading(string fileName, string fullpathfilename, string[] urls, out string serversTried, ref ConfigNDU cfg)
        {
            bool allDone = false, fileOk = false;
            int haveTried = 0, iCurPntr = 0;
            serversTried = "";

            while (!allDone)
            {
                // The pointer cycles 1, 2, 3, 4, 1 and so on, and it picks cascadeOrder slots 0 to
                // 3 in turn.
                iCurPntr++;
                haveTried++;
                if (iCurPntr > 4)
                    iCurPntr = 1;

                // For example, if cascadeOrder starts with 2, 3, 1, a call in which every download
                // fails tries urls[2], urls[3] and urls[1], and serversTried ends as "#2 #3 #1 ".
                int loginID = cascadeOrder[iCurPntr - 1];
                serversTried = serversTried + $"#{loginID} ";
                StringBuilder sbURL = new StringBuilder(urls[loginID]);
                sbURL.Append(fileName);
                // Collapses a doubled path segment that appears when the base URL ends in
                // "datafeed/" and fileName starts with "datafeed/".
                sbURL.Replace("datafeed/datafeed", "datafeed");

                // rawGetFile writes to fullpathfilename; only its bool result is used to decide
                // whether to stop or try the next server.
                fileOk = rawGetFile(sbURL.ToString(), fullpathfilename);

                Application.DoEvents();
                if (fileOk)
                    allDone = true;
                else
                {
                    // Every failed attempt is counted, including the last one before giving up.
                    cfg.IncErrorCount(10, "File Download Fail", ConfigNDU.NDUErrorType.Low, ConfigNDU.NDUErrorArea.Http);

                    // Once three attempts have failed, haveTried resets to 0 if continueTrying
                    // allows more, so another round of three starts from the next pointer
                    // position.
                    if (haveTried > 2)
                    {
                        if (!continueTrying())
                            allDone = true;
                        else
                            haveTried = 0;
                    }
                }
            }
            // False only when continueTrying ended the loop; true as soon as any server delivered
            // the file.
            return fileOk;
        }

        /// <summary>
        /// Does the same work as GetCloudFileUsingCascading, except that cfg is passed by value and
        /// the download goes through rawHttpGetTemporaryFileMultithreadSafe. URLs are tried
        /// strictly in list order. A download counts only when it reports "ok", the file exists and
        /// its MD5 equals md51. A failed download can leave a partial file at pn, which the next
        /// URL's download resumes through a range request.
        /// </summary>
        public string GetCloudFileUsingCascadingMultithreadSafe(string dbName, string fileName, string pn, byte[] md51, List<string> urls, ConfigNDU cfg)
        {
            // An empty URL list returns this value unchanged, so callers must treat anything other
            // than "ok" as failure.
            string result = "init";

            for (int i = 0; i < urls.Count; i++)
            {
                StringBuilder sbURL = new StringBuilder(urls[i]);
                sbURL.Append(dbName + "/" + fileName);
                string server = "";

                // The label is only used in log lines; known host substrings map to fixed labels,
                // and the first match wins.
                if (urls[i].Contains("edgecast"))
                    server = "EdgeCast";
                else if (urls[i].Contains("cloudfront"))
                    server = "CloudFront";
                else if (urls[i].Contains("s3.amazonaws"))
                    server = "AWS US East";
                else if (urls[i].Contains("s3-ap-southeast"))
                    server = "AWS Sydney";
                else if (urls[i].Contains("s3-us-west"))
                    server = "AWS US West";
                else if (urls[i].Contains("feedserver-one.example"))
                    server = "S1";
                else if (urls[i].Contains("feedserver-two.example"))
                    server = "S2";
                else if (urls[i].Contains("feedserver-three.example"))
                    server = "S3";
                else if (urls[i].Contains("feedserver-four"))
                    server = "S4";
                else
                {
                    // The fallback splits the whole URL, path included, on '.' and takes the
                    // second-to-last piece; a URL with fewer than three pieces keeps an empty
                    // label.
                    string[] split = urls[i].Split('.');
                    if (split.Length > 2)
                        server = split[split.Length - 2];
                }

                // pn is both the download target and the resume source: an existing partial file
                // at pn is continued, not restarted.
                result = rawHttpGetTemporaryFileMultithreadSafe(AddRandomNumberToUrl(sbURL.ToString()), pn, cfg);
                if (result.Equals("ok"))
                {
                    // A download can report "ok" yet leave no file at pn, so the file is checked
                    // before its digest is computed.
                    if (File.Exists(pn))
                    {
                        byte[] md52 = NgUtils.CalcMd5Digest(pn);
                        // A match ends the loop with result "ok"; on any mismatch the loop falls
                        // through to the next URL.
                        if (NgUtils.Md5Compare(md51, md52))
                        {
                            cfg.AddMbLine($"Downloaded: {server}::{fileName}", true, false, true);
                            break;
                        }

                        // Deleting the bad copy keeps the next URL from treating it as a partial
                        // file and appending to it.
                        result = "Bad MD5";
                        File.Delete(pn);
                        cfg.AddMbLine($"MD5 Error: {server}::{fileName}", true, false, true);
                    }
                    else
                    {
                        // On this path and on a failed download the result is overwritten by the
                        // next URL's attempt, so only the last URL's outcome is returned.
                        result = "File does not exist";
                        cfg.AddMbLine($"File did not exist: {server}::{fileName}", true, false, true);
                    }
                }
                else
                    cfg.AddLogLine($"Failed to download: {server}::{fileName}");
            }

            // Returns "ok", "Bad MD5", "File does not exist", or the failure text from the last
            // download attempt.
            return result;
        }

        /// <summary>
        /// Same sequence as GetCloudFileUsingCascadingMultithreadSafe, taking cfg by ref and
        /// downloading through rawHttpGetTemporaryFile.
        /// </summary>
        public string GetCloudFileUsingCascading(string dbName, string fileName, string pn, byte[] md51, List<string> urls, ref ConfigNDU cfg)
        {
            string result = "init";

            for (int i = 0; i < urls.Count; i++)
            {
                StringBuilder sbURL = new StringBuilder(urls[i]);
                sbURL.Append(dbName + "/" + fileName);
                string server = "";

                if (urls[i].Contains("edgecast"))
                    server = "EdgeCast";
                else if (urls[i].Contains("cloudfront"))
                    server = "CloudFront";
                else if (urls[i].Contains("s3.amazonaws"))
                    server = "AWS US East";
                else if (urls[i].Contains("s3-ap-southeast"))
                    server = "AWS Sydney";
                else if (urls[i].Contains("s3-us-west"))
                    server = "AWS US West";
                else if (urls[i].Contains("feedserver-one.example"))
                    server = "S1";
                else if (urls[i].Contains("feedserver-two.example"))
                    server = "S2";
                else if (urls[i].Contains("feedserver-three.example"))
                    server = "S3";
                else if (urls[i].Contains("feedserver-four"))
                    server = "S4";
                else
                {
                    string[] split = urls[i].Split('.');
                    if (split.Length > 2)
                        server = split[split.Length - 2];
                }

                // A partial file left by an earlier URL is resumed with a range request against
                // this URL.
                result = rawHttpGetTemporaryFile(AddRandomNumberToUrl(sbURL.ToString()), pn, ref cfg);
                if (result.Equals("ok"))
                {
                    if (File.Exists(pn))
                    {
                        byte[] md52 = NgUtils.CalcMd5Digest(pn);
                        if (NgUtils.Md5Compare(md51, md52))
                        {
                            cfg.AddMbLine($"Downloaded: {server}::{fileName}", true, false, true);
                            break;
                        }

                        result = "Bad MD5";
                        File.Delete(pn);
                        cfg.AddMbLine($"MD5 Error: {server}::{fileName}", true, false, true);
                    }
                    else
                    {
                        result = "File does not exist";
                        cfg.AddMbLine($"File did not exist: {server}::{fileName}", true, false, true);
                    }
                }
                else
                    cfg.AddLogLine($"Failed to download: {server}::{fileName}");
            }

            // "ok" only when some URL's copy matched md51; otherwise the outcome of the last URL
            // tried.
            return result;
        }

        /// <summary>
        /// Returns "ok" on success, the exception message if GetResponse throws, the status
        /// description for any status other than 200 or 206, and "General Catch" for any later
        /// exception. If the target file already exists, its length is compared with ContentLength:
        /// an equal length counts as complete without reading the body, and a different length
        /// starts a range request from the file's current end. The finally closes the response and
        /// the file and aborts the request on every path, including the early returns.
        /// </summary>
        private string rawHttpGetTemporaryFileMultithreadSafe(string url, string fullpathfilename, ConfigNDU cfg)
        {
            int bufferSize = 32768;
            string result = "initialised";
            FileStream fs = null;
            int bytesTotal = 0, bytesSoFar = 0;
            byte[] buffer = new byte[bufferSize];
            HttpWebRequest fileRequest = null;
            HttpWebResponse response = null;

            try
            {
                // A plain GET request: Method is never set, so the ContentType header has no body
                // to describe.
                fileRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                fileRequest.ProtocolVersion = HttpVersion.Version11;
                fileRequest.UserAgent = $"NDU ({cfg.verStrLong}  {cfg.UserName} {cfg.AgentID} FetchNgdblFile)";
                fileRequest.ContentType = "application/x-www-form-urlencoded";
                // Proxy selection follows the same rules as the Fetch methods, except that
                // keep-alive is on in every access mode here.
                fileRequest.KeepAlive = true;

                if ((AccessType == AccessTypes.ExplicitProxy) && (ProxyServerURI != ""))
                {
                    WebProxy prx = new WebProxy(ProxyServerURI + ":" + ProxyPort.ToString(), true);
                    if ((ProxyPassword != "") && (ProxyUsername != ""))
                        prx.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);

                    fileRequest.Proxy = prx;
                    fileRequest.KeepAlive = true;
                }
                else if (AccessType == AccessTypes.DirectTraffic)
                    fileRequest.Proxy = null;

                try
                {
                    // Get the response stream etc
                    response = (HttpWebResponse)fileRequest.GetResponse();
                }
                catch (Exception ex)
                {
                    // Unexpected web exception.
                    result = ex.Message;
                    // This return still runs the finally, which aborts fileRequest.
                    return result;
                }

                // Only 200 and 206 continue to the file write; any other status returns its
                // description and leaves an existing file untouched.
                if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.PartialContent)
                {
                    result = response.StatusDescription;
                    return result;
                }

                // Handles a copy left by an earlier, interrupted attempt, so a retry from another
                // URL can continue it.
                if (File.Exists(fullpathfilename))
                {
                    FileInfo fi = new FileInfo(fullpathfilename);
                    // Equal length is taken as complete, and the body of this response is never
                    // read. The caller's MD5 check is what catches a same-length file with wrong
                    // content.
                    if (fi.Length == response.ContentLength)
                        result = "ok";
                    else
                    {
                        // The existing length becomes the starting count, and new bytes are
                        // appended after it.
                        bytesSoFar = (int)fi.Length;
                        fs = new FileStream(fullpathfilename, FileMode.Append, FileAccess.Write);
                        File.SetAttributes(fullpathfilename, File.GetAttributes(fullpathfilename) | FileAttributes.Temporary | FileAttributes.NotContentIndexed);
                        fs.Seek(0, SeekOrigin.End);

                        // A second request is needed because a range cannot be added to a request
                        // that has already been sent.
                        HttpWebRequest fileRequest1 = (HttpWebRequest)WebRequest.Create(url);
                        fileRequest1.ProtocolVersion = HttpVersion.Version11;
                        fileRequest1.UserAgent = $"NDU ({cfg.verStrLong}  {cfg.UserName} {cfg.AgentID} FetchNgdblFile)";
                        fileRequest1.ContentType = "application/x-www-form-urlencoded";
                        fileRequest1.KeepAlive = true;
                        if ((AccessType == AccessTypes.ExplicitProxy) && (ProxyServerURI != ""))
                        {
                            WebProxy prx = new WebProxy(ProxyServerURI + ":" + ProxyPort.ToString(), true);
                            if ((ProxyPassword != "") && (ProxyUsername != ""))
                                prx.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
                            fileRequest1.Proxy = prx;
                            fileRequest1.KeepAlive = true;
                        }
                        else if (AccessType == AccessTypes.DirectTraffic)
                            fileRequest1.Proxy = null;
                        // Asks for bytes from the current file length through the full
                        // ContentLength. For example, a 1000-byte partial copy of a 5000-byte file
                        // requests 1000 to 5000.
                        fileRequest1.AddRange((int)fi.Length, (int)response.ContentLength);
                        response.Close();
                        // From here on, response refers to the ranged reply, and the first
                        // response has already been closed.
                        response = (HttpWebResponse)fileRequest1.GetResponse();
                    }
                }
                else
                    fs = new FileStream(fullpathfilename, FileMode.Create, FileAccess.Write);

                // Both the resume and fresh-download paths mark the file Temporary and
                // NotContentIndexed.
                File.SetAttributes(fullpathfilename, File.GetAttributes(fullpathfilename) | FileAttributes.Temporary | FileAttributes.NotContentIndexed);

                if (result != "ok")
                {
                    cfg.UpdatePB(0, 101);

                    // For a 200 reply ContentLength is the whole file, and bytesSoFar starts at 0.
                    bytesTotal = (int)response.ContentLength;
                    // For a 206 reply ContentLength covers only the requested range, so the full
                    // size is taken from Content-Range instead.
                    if (response.StatusCode == HttpStatusCode.PartialContent)
                    {
                        string[] cr = response.Headers.GetValues("content-range");
                        if (cr.Length > 0)
                        {
                            // The part after '/' is the full size. For example, "bytes
                            // 1000-4999/5000" gives 5000, and the loop then reads until
                            // bytesSoFar, starting at 1000, reaches 5000.
                            string[] cr1 = cr[0].Split('/');
                            if (cr1.Length > 1)
                            {
                                bytesTotal = Convert.ToInt32(cr1[1]);
                            }
                        }
                    }

                    Stream streamIn = response.GetResponseStream();
                    int bytesRead = 0;

                    // A zero or negative read ends the loop early, and the result below is still
                    // "ok", so a short file is left for the caller's MD5 check to reject.
                    while (bytesSoFar < bytesTotal)
                    {
                        bytesRead = streamIn.Read(buffer, 0, bufferSize);
                        if (bytesRead <= 0)
                            break;
                        fs.Write(buffer, 0, bytesRead);
                        bytesSoFar += bytesRead;
                    }
                    streamIn.Close();

                    streamIn = null;
                    fs.Close();
                    // Reached only when no exception occurred while reading or writing.
                    result = "ok";
                }
            }
            catch
            {
                // Any exception after GetResponse, including a failed range request or an
                // unparsable Content-Range, collapses into this single result, and the partial
                // file is kept for a later resume.
                result = "General Catch";
            }
            finally
            {
                // Runs on every exit, including the early returns; closing an already closed
                // stream or response is harmless.
                if (response != null)
                    response.Close();
                if (fs != null)
                    fs.Close();
                if (fileRequest != null)
                    fileRequest.Abort();
                if (response != null)
                    response.Close();
            }

            // Callers compare this value with "ok"; every other value is treated as failure text.
            return result;
        }

        /// <summary>
        /// Follows the same steps and returns the same results as
        /// rawHttpGetTemporaryFileMultithreadSafe, with cfg passed by ref.
        /// </summary>
        private string rawHttpGetTemporaryFile(string url, string fullpathfilename, ref ConfigNDU cfg)
        {
            int bufferSize = 32768;
            string result = "initialised";
            FileStream fs = null;
            int bytesTotal = 0, bytesSoFar = 0;
            byte[] buffer = new byte[bufferSize];
            HttpWebRequest fileRequest = null;
            HttpWebResponse response = null;

            try
            {
                fileRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                fileRequest.ProtocolVersion = HttpVersion.Version11;
                fileRequest.UserAgent = $"NDU ({cfg.verStrLong}  {cfg.UserName} {cfg.AgentID} FetchNgdblFile)";
                fileRequest.ContentType = "application/x-www-form-urlencoded";
                fileRequest.KeepAlive = true;

                if ((AccessType == AccessTypes.ExplicitProxy) && (ProxyServerURI != ""))
                {
                    WebProxy prx = new WebProxy(ProxyServerURI + ":" + ProxyPort.ToString(), true);
                    if ((ProxyPassword != "") && (ProxyUsername != ""))
                        prx.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);

                    fileRequest.Proxy = prx;
                    fileRequest.KeepAlive = true;
                }
                else if (AccessType == AccessTypes.DirectTraffic)
                    fileRequest.Proxy = null;

                try
                {
                    // Get the response stream etc
                    response = (HttpWebResponse)fileRequest.GetResponse();
                }
                catch (Exception ex)
                {
                    // Unexpected web exception.
                    result = ex.Message;
                    return result;
                }

                if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.PartialContent)
                {
                    result = response.StatusDescription;
                    return result;
                }

                if (File.Exists(fullpathfilename))
                {
                    FileInfo fi = new FileInfo(fullpathfilename);
                    if (fi.Length == response.ContentLength)
                        result = "ok";
                    else
                    {
                        bytesSoFar = (int)fi.Length;
                        fs = new FileStream(fullpathfilename, FileMode.Append, FileAccess.Write);
                        File.SetAttributes(fullpathfilename, File.GetAttributes(fullpathfilename) | FileAttributes.Temporary | FileAttributes.NotContentIndexed);
                        fs.Seek(0, SeekOrigin.End);

                        HttpWebRequest fileRequest1 = (HttpWebRequest)WebRequest.Create(url);
                        fileRequest1.ProtocolVersion = HttpVersion.Version11;
                        fileRequest1.UserAgent = $"NDU ({cfg.verStrLong}  {cfg.UserName} {cfg.AgentID} FetchNgdblFile)";
                        fileRequest1.ContentType = "application/x-www-form-urlencoded";
                        fileRequest1.KeepAlive = true;
                        if ((AccessType == AccessTypes.ExplicitProxy) && (ProxyServerURI != ""))
                        {
                            WebProxy prx = new WebProxy(ProxyServerURI + ":" + ProxyPort.ToString(), true);
                            if ((ProxyPassword != "") && (ProxyUsername != ""))
                                prx.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
                            fileRequest1.Proxy = prx;
                            fileRequest1.KeepAlive = true;
                        }
                        else if (AccessType == AccessTypes.DirectTraffic)
                            fileRequest1.Proxy = null;
                        fileRequest1.AddRange((int)fi.Length, (int)response.ContentLength);
                        response.Close();
                        response = (HttpWebResponse)fileRequest1.GetResponse();
                    }
                }
                else
                    fs = new FileStream(fullpathfilename, FileMode.Create, FileAccess.Write);

                File.SetAttributes(fullpathfilename, File.GetAttributes(fullpathfilename) | FileAttributes.Temporary | FileAttributes.NotContentIndexed);

                if (result != "ok")
                {
                    cfg.UpdatePB(0, 101);

                    bytesTotal = (int)response.ContentLength;
                    if (response.StatusCode == HttpStatusCode.PartialContent)
                    {
                        string[] cr = response.Headers.GetValues("content-range");
                        if (cr.Length > 0)
                        {
                            string[] cr1 = cr[0].Split('/');
                            if (cr1.Length > 1)
                                bytesTotal = Convert.ToInt32(cr1[1]);
                        }
                    }

                    Stream streamIn = response.GetResponseStream();
                    int bytesRead = 0;

                    while (bytesSoFar < bytesTotal)
                    {
                        bytesRead = streamIn.Read(buffer, 0, bufferSize);
                        if (bytesRead <= 0)
                            break;
                        fs.Write(buffer, 0, bytesRead);
                        bytesSoFar += bytesRead;
                    }
                    streamIn.Close();

                    streamIn = null;
                    fs.Close();
                    result = "ok";
                }
            }
            catch
            {
                result = "General Catch";
            }
            finally
            {
                if (response != null)
                    response.Close();
                if (fs != null)
                    fs.Close();
                if (fileRequest != null)
                    fileRequest.Abort();
                if (response != null)
                    response.Close();
            }

            return result;
        }

        /// <summary>
        /// Returns true only when baseFolder + fileName resolves to a path strictly below
        /// baseFolder, compared case-insensitively. Any exception from path resolution, such as
        /// invalid characters, returns false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string fileName)
        {
            try
            {
                // An empty or null base folder stands for the current directory; a trailing
                // separator is added so that a sibling folder whose name starts with the base name
                // cannot pass the prefix test.
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    basePath += Path.DirectorySeparatorChar;
                // The name is joined to baseFolder by plain concatenation, so baseFolder is
                // expected to end with a separator.
                string target = Path.GetFullPath((baseFolder ?? "") + fileName);
                // The length test rejects a name that resolves to the base folder itself. For
                // example, "..\x.bin" resolves above the base and fails the prefix test.
                return target.Length > basePath.Length && target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Always false, so GetFileUsingCascading gives up after its first three failed attempts.
        /// </summary>
        public override bool continueTrying() { return false; }
    }
}
