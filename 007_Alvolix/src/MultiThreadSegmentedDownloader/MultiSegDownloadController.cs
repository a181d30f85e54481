/*
 * Downloads one URL into a local file by splitting its byte range into segments and starting a
 * background thread per segment, each running a MultiSegDownloadPart that reports back through
 * Progress, Failed and partDone. The controller opens the target file and a side file named after
 * it with ".resume", which starts with the 8-byte total size followed by 16-byte start/end
 * records. StartDownload either rebuilds parts from those records or deletes both files and splits
 * the whole size afresh. A shared counter, seeded with one extra count that is released only after
 * every part has been added, decides when the last part has finished. When it reaches zero the
 * controller closes the streams, picks a final DownloadState and raises Finished.
 */
using System;
using System.IO;
using Alvolix;
using System.Collections.Generic;
using System.Threading;
using AsyncHttpTools;


namespace MultiThreadSegmentedDownloader {
    /// <summary>
    /// This class is a downloader that calls off threads that each
    /// download a single segment of the file
    /// </summary>
    public class MultiSegDownloadController
    {
        /// <summary>
        /// Lower bound in bytes for a segment when choosing how many segments a fresh download
        /// uses.
        /// </summary>
        private int MIN_SEG_SIZE = 8192;
      
        public string ExpectedFileName = "";
        public string FinalDestinationFileName = "";
        public string DisplayDBName = "";
        public string CleanDBName = "";


        /// <summary>
        /// Stays Failed until StartDownload or partDone assigns a result, so a handler reading it
        /// after an early Finished sees Failed unless a cancel was recorded.
        /// </summary>
        public DownloadState ErrorState = DownloadState.Failed;

        private int _segments = 30;
        public int Segments 
        {
            get
            {
                return _segments;
            }
            set
            {
                // Negative values become 1 and values above 30 become 30; 0 through 30 are stored
                // as given. A fresh download in StartDownload overwrites the stored value with its
                // own size-based count.
                if (value < 0)
                {
                    _segments = 1;
                }
                else if (value > 30)
                {
                    _segments = 30;
                }
                else
                {
                    _segments = value;
                }
            }
        }
        
        /// <summary>
        /// Set just before parts are created, after the file size is known, so the blocking size
        /// lookup is not included.
        /// </summary>
        public DateTime started;

        //Events
        public delegate void ProgressChangedEventHandler(int percent);
        public event ProgressChangedEventHandler ProgressChanged;

        public delegate void FinishedEventHandler(MultiSegDownloadController retController);
        public event FinishedEventHandler Finished;

        public delegate void MessageEventHandler(string msg);
        public event MessageEventHandler Message;

        //Properties
        private bool cancelled = false;
        private bool criticalfailed = false;
        /// <summary>
        /// Read-only view of the flag set by Failed; partDone gives it precedence over
        /// cancellation.
        /// </summary>
        public bool HasCriticalFail 
        {
            get
            {
                return criticalfailed;
            }
       
        }

        //addin properties
        public string FriendlyURL;
        public byte[] MD51;
        public bool Resume;//caller sets this if download was aborted and we need to resume
        /// <summary>
        /// Both streams are opened and closed only by this controller; closeAllFilehandles nulls
        /// them so a second close does nothing.
        /// </summary>
        public FileStream mFileStream = null;
        public FileStream mResumeStream = null;

        /// <summary>
        /// Name of the side file holding the total size and the segment records; it is deleted when
        /// a download ends without cancellation.
        /// </summary>
        string resumefilename
        {
            get
            {
                return filename + ".resume";
            }
        }

        //Private variables
        int currentPrecent = -1;
        public string url = "";
        public Uri URI;
        string filename = "";
        public long filesize = -1;
        /// <summary>
        /// Parts in the order they were added; Cancel walks this list, and it stays null until
        /// StartDownload runs.
        /// </summary>
        IList<MultiSegDownloadPart> _parts;
        /// <summary>
        /// Held only while getFileSize is blocking, so Cancel can abort the size request.
        /// </summary>
        private SimpleAsyncWebRequest getFileSizeRequest = null;

        //List to find the average of all the percents, each position is a thread
        List<int> threadPercent;
        int threadStartStarted = 0;//counts how many parts were started
        
        /// <summary>
        /// The Uri is parsed here, so a malformed url throws from the constructor rather than from
        /// StartDownload.
        /// </summary>
        public MultiSegDownloadController(string url, string filename)
        {
            this.filename = filename;
            this.url = url;
            this.URI = new Uri(url);    
        }

        /// <summary>
        /// Runs synchronously up to the point where part threads are started, then returns;
        /// completion is reported only through Finished. Every failure path raises Finished with
        /// ErrorState set instead of throwing.
        /// </summary>
        public void StartDownload()
        {
            //will return -1 if there is a connection error
            filesize = getFileSize();

            // Cancel may be called during the blocking size request; this reports it as Cancelled
            // before any file is touched.
            if (cancelled == true)
            {
                ErrorState = DownloadState.Cancelled;
                fireFinishedEvent();

                return;
            }
            started = System.DateTime.Now;
            _parts = new List<MultiSegDownloadPart>();
            threadPercent = new List<int>();
            // One extra count is held while parts are being added and released once all are added.
            threadStartStarted = 1;

            // A size of -1 means the lookup failed, and nothing can be split without a size.
            if (filesize == -1)
            {
                G.Cfg.AddLogLine("StartDownload: Failed - no filesize");   

                sendMessage("Failed, no filesize");
                ErrorState = DownloadState.Failed;

                fireFinishedEvent();
                return;
            }

            string s = "File Size: " + Math.Round(convertBytesToMegabytes(filesize), 2).ToString() + " MB";
            bool allThreadsDoneFlag = false;
            sendMessage(s);

            //Verify we are resume-able, if not flag a complete start download
            if ((File.Exists(resumefilename) == false || File.Exists(filename) == false))
            {
                // allThreadsDoneFlag here means "start a full download"; it sends control straight
                // to the fresh-download block below.
                Resume = false;
                allThreadsDoneFlag = true;
            }

            //Start downloads at the beginning of existing file offset
            if (Resume == true)
            {
                //Open file handles
                bool resumeFlag = false;
                try
                {
                    // FileMode.Open keeps the existing partial data; the resume records are read
                    // before the side file is truncated.
                    openAllFileHandles(System.IO.FileMode.Open);
                    //Load resume info
                    List<ResumeState> ret = getResumeStateFromDisk(filesize);
                                                            
                    //Recreate the resume file
                    reopenResumeFileHandles();
                    // reopenResumeFileHandles recreates the side file empty, so only the size
                    // header is written back and the old records exist only in ret from here on.
                    writeFileSizeToResume(filesize);
                    // ret is null when the stored size differs from the server size or the header
                    // could not be read; either case, like an empty list, falls through to a full
                    // download.
                    if ((ret != null) && (ret.Count > 0))
                    {
                        G.Cfg.AddLogLine("StartDownload: Resuming Download");                        
                        sendMessage("Resuming Download");
                        resumeFlag = true;
                        int threadID = 0;

                        //Resume seems ok, but we lets validate incase the file was not downloaded 100%
                        bool foundBad = true;
                        // A record whose start has reached or passed its end marks the set as
                        // unusable; foundBad becomes false, so no part is resumed and the whole
                        // file is fetched again.
                        foreach (ResumeState rs in ret)
                        {
                            if (rs.Start >= rs.End)
                            {
                                resumeFlag = false;
                                foundBad = false;
                                break;
                            }
                        }

                        if (foundBad == true)
                        {
                            foreach (ResumeState rs in ret)
                            {
                                // Thread ids are handed out only for added records, so they stay
                                // equal to positions in threadPercent, which Progress indexes by
                                // id.
                                if (rs.Start >= 0)
                                {
                                    addPart(rs.Start, rs.End, threadID);
                                    threadID++;
                                }
                            }
                            // All parts are added; release the extra count.
                            partDone(-1);
                        }
                    }
                }
                catch (Exception ex)
                {                    
                    G.Cfg.AddLogLine("StartDownload: Unknown file handle error!" + ex.ToString() + " Unable to open file handles - download failed");                                            
                    sendMessage("(1) Unknown file handle error!");
                    sendMessage(ex.ToString());
                    sendMessage("Unable to open file handles (Resume/partial download)");                        
                    ErrorState = DownloadState.Failed;
                    // fireFinishedEvent closes whichever streams were opened before the exception.
                    allThreadsDoneFlag = false;
                    fireFinishedEvent();
                    return;
                }
                
                //Not enough data to start download OR download fully complete, kick off full download.
                if (resumeFlag == false)
                {
                    //Cleanup for full download
                    G.Cfg.AddLogLine("StartDownload: Could not resume the file, trying a full download instead");                        
                    sendMessage("Could not resume the file, trying a full download instead");                        
                    // Streams must be closed before File.Delete, since this process still holds
                    // both files open.
                    closeAllFilehandles();
                    try
                    {                            
                        // Both files go so that FileMode.Create below starts from empty files.
                        File.Delete(filename);
                        File.Delete(resumefilename);
                        allThreadsDoneFlag = true;;
                    }
                    catch
                    {
                        G.Cfg.AddLogLine("StartDownload: Unable to clean up files (Resume/partial download)");                                
                        sendMessage("Unable to clean up files (Resume/partial download)");                            
                        ErrorState = DownloadState.Failed;
                        // With Resume still true and this flag false, the fresh-download block is
                        // skipped, so Finished is raised only once, with Failed.
                        allThreadsDoneFlag = false;
                        fireFinishedEvent();
                    }
                }                    
            }

            
            // Reached when no resume was requested, when a file was missing, or when resuming was
            // abandoned and both files were deleted.
            if ((Resume == false) || allThreadsDoneFlag == true)
            {
                try
                {
                    //Construct file handles for the filesystem
                    openAllFileHandles(System.IO.FileMode.Create);
                    // The size header is written first so a later resume can check it against the
                    // server size.
                    writeFileSizeToResume(filesize);

                    /* only decrease the number of segs based on file size,
                    so that each segment is at least the minimum segment size
                    */                    
                    for (int segscounter=30; segscounter>=1; segscounter--)
                    {
                        _segments = segscounter;//set this so we return the true segments if possible
                        // The count falls from 30 until each segment would hold at least
                        // MIN_SEG_SIZE bytes; e.g. 100000 bytes gives 100000/13 = 7692 (too small)
                        // and 100000/12 = 8333, so 12 segments. Below 8192 bytes the loop ends at
                        // 1, and a size of 0 yields one part from 0 to -1.
                        if ((filesize/segscounter) >= MIN_SEG_SIZE)
                        {
                            break;
                        }
                    }

                    G.Cfg.AddLogLine("Decided on " + _segments.ToString() + " segments to download this file");

                    if (_segments == 1) {
                        addPart(0, filesize - 1, 0);
                    } else {
                        long filepos = filesize;
                        // Integer division; the remainder is carried into the final part.
                        long partsize = filesize / _segments;
                        long partstart = 0;
                        for (int i = 1; i <= _segments - 1; i++)
                        {
                            // With 100000 bytes and 12 segments, partsize is 8333, so the first
                            // part runs 0 to 8333, the second 8333 to 16666, and the eleventh ends
                            // at 91663.
                            long partend = partstart + partsize;
                            addPart(partstart, partend, i - 1);
                            partstart += partsize;
                            filepos -= partsize;
                        }

                        // filepos now holds the size minus eleven partsizes, 8337 in the example,
                        // so the last part runs 91663 to 100000 with id 11.
                        if (filepos > 0) {
                            long partend = partstart + filepos;
                            addPart(partstart, partend, _segments - 1);
                        }
                    }
                    // All parts are added; release the extra count.
                    partDone(-1);
                }
                catch (Exception ex)
                {
                    G.Cfg.AddLogLine("StartDownload: (2) Unknown file handle error!" + ex.ToString() + ".  Unable to complete (full file download)");                       
                    sendMessage("(2) Unknown file handle error!");
                    sendMessage(ex.ToString());
                    sendMessage("Unable to complete (Full file download)");
                    ErrorState = DownloadState.Failed;
                    fireFinishedEvent();
                }
            }
        }

        /// <summary>
        /// Streams are closed before handlers run, so a handler may move or delete the files; the
        /// controller passes itself so the handler can read ErrorState.
        /// </summary>
        private void fireFinishedEvent()
        {
            closeAllFilehandles();

            if (Finished != null)
            {
                Finished(this);
            }
        }

        /// <summary>
        /// The size is stored as 8 bytes in the machine's byte order at offset 0, where
        /// getResumeStateFromDisk reads it.
        /// </summary>
        private void writeFileSizeToResume(long filesize)
        {
            byte[] filesizeb = new byte[8];

            filesizeb = BitConverter.GetBytes(filesize);

            //previous processing may have moved our file handles, restore them to the front
            mResumeStream.Seek(0, SeekOrigin.Begin);
            // Overwrites only the header, leaving any records after offset 8 in place.
            mResumeStream.Write(filesizeb, 0, 8);            
        }

        private void reopenResumeFileHandles()
        {
            if (mResumeStream != null)
            {
                mResumeStream.Close();
                mResumeStream = null;
            }
            // FileMode.Create truncates, which drops the records just read.
            mResumeStream = new FileStream(resumefilename, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            
        }

        /// <summary>
        /// Create truncates or creates both files for a fresh download; Open needs both to exist
        /// and throws otherwise, which the resume path catches.
        /// </summary>
        private void openAllFileHandles(System.IO.FileMode fileHandleType)
        {
           mFileStream = new System.IO.FileStream(filename, fileHandleType, System.IO.FileAccess.ReadWrite);
           mResumeStream = new System.IO.FileStream(resumefilename, fileHandleType, System.IO.FileAccess.ReadWrite);
        }

        private void closeAllFilehandles()
        {
            if (mFileStream != null)
            {
                mFileStream.Close();
                mFileStream = null;
            }

            if (mResumeStream != null)
            {
                mResumeStream.Close();
                mResumeStream = null;
            }
        }

        /// <summary>
        /// Returns null when the header is missing or the size differs, otherwise one entry per
        /// 16-byte record, which can be an empty list.
        /// </summary>
        private List<ResumeState> getResumeStateFromDisk(long expectedfilesize)
        {
            List<ResumeState> ret = new List<ResumeState>();
            byte[] startb = new byte[16];
            int count = 0;
            // The lock covers the whole read sequence so no other use of this stream moves its
            // position between Seek and Read.
            lock (mResumeStream)
            {
                //First validate some resume sanity by verifying the file size writted into the resume was what we got
                byte[] actualsizeb = new byte[8];
                // The stream was just opened, so this reads the header at offset 0.
                int read = mResumeStream.Read(actualsizeb, 0, 8);
                if (read > 0)
                {
                    long actualsize = BitConverter.ToInt64(actualsizeb, 0);
                        if (actualsize != expectedfilesize)
                        {
                            G.Cfg.AddLogLine("getResumeStateFromDisk: Resume file information does not match file to download");                                            
                            sendMessage("Resume file information does not match file to download");
                            ret = null;
                    }
                    else
                    {
                        // Record k sits at offset 8 + 16k: the first at 8, the third (count 2) at
                        // 40; reading stops when Read returns 0 at end of file.
                        long pos = 8; 
                        mResumeStream.Seek(pos, SeekOrigin.Begin);
                        read = mResumeStream.Read(startb, 0, 16);
                        while (read != 0)
                        {
                            ResumeState rs = new ResumeState();
                            rs.Start = BitConverter.ToInt64(startb, 0);
                            rs.End = BitConverter.ToInt64(startb, 8);
                            ret.Add(rs);

                            count++;
                            pos = (count * 16);
                            pos += 8;//account for our initial 8 bytes we read above
                            mResumeStream.Seek(pos, SeekOrigin.Begin);
                            read = mResumeStream.Read(startb, 0, 16);
                        }
                    }
                }
                else
                {
                    G.Cfg.AddLogLine("getResumeStateFromDisk: Resume filename is wrong size");                                            
                    sendMessage("Resume filename is wrong size");
                    ret = null;
                }
            }//end lock
            
            return ret;
        }

        /// <summary>
        /// Runs on whatever thread calls it, part threads included, so Message handlers can be
        /// invoked off the caller's thread.
        /// </summary>
        private void sendMessage(string s)
        {
            Console.WriteLine(s);
            if (Message != null)
            {
                Message(s);
            }
        }

        /// <summary>
        /// Divides by 1024 twice, so 5242880 bytes gives 5.0.
        /// </summary>
        private double convertBytesToMegabytes(long bytes)
        {
            return ((float)bytes / 1024f / 1024f);
        }

        /// <summary>
        /// The thread starts immediately, so the part can report Progress or partDone before later
        /// parts have been added.
        /// </summary>
        private void addPart(long start, long end, int threadid)
        {
            MultiSegDownloadPart part = new MultiSegDownloadPart(start, end, threadid, this);

            //Add a spot for the sake of progress calculation
            threadPercent.Add(0);

            // Background threads do not keep the process alive after its foreground threads exit.
            Thread n = new Thread(new ThreadStart(part.getPart));
            n.IsBackground = true;
            n.Name = string.Format("MultiDLThread{0}", threadid);

            _parts.Add(part);
            // Incremented before Start so a part that finishes at once cannot bring the count to
            // zero while the count still leaves out its own share.
            Interlocked.Increment(ref threadStartStarted);
            n.Start();
        }

        /// <summary>
        /// Blocks the calling thread until the size request returns.
        /// </summary>
        private long getFileSize()
        {
            getFileSizeRequest = new SimpleAsyncWebRequest();
            long ret = getFileSizeRequest.GetFilesize(this.url);
            getFileSizeRequest = null;
            return ret;
        }

        //called back from a part
        public void partDone(int threadid)
        {
            G.Cfg.AddLogLine("Part " + threadid.ToString() + " done");
            // Only the call that brings the count to zero finishes the download; StartDownload's
            // own partDone(-1) is one of these calls and logs as part -1.
            if (Interlocked.Decrement(ref threadStartStarted) == 0)
            {
                closeAllFilehandles();                

                //Cleanup Resume
                if (cancelled == false)
                {
                    // Skipped after a cancel so the side file remains and a later call with Resume
                    // set can continue.
                    try
                    {
                        if (File.Exists(resumefilename))
                        {
                            File.Delete(resumefilename);
                        }
                    }
                    catch
                    {
                        G.Cfg.AddLogLine("partDone: Unable to delete a resume file!" + resumefilename);                        
                        Console.WriteLine("Unable to delete a resume file! " + resumefilename);
                    }
                }

                // Precedence is critical failure, then cancellation, then success; a part that
                // called Failed outweighs a later Cancel.
                DownloadState ds = DownloadState.Success;

                if (criticalfailed == true)
                {
                    ds = DownloadState.Failed;
                }
                else if (cancelled == true)
                {
                    ds = DownloadState.Cancelled;
                }
                
                ErrorState = ds;

                fireFinishedEvent();                
            }
        }

        /// <summary>
        /// threadid must be a valid index into threadPercent, which addPart keeps equal to the
        /// thread id.
        /// </summary>
        public void Progress(int threadid, int percent)
        {
            threadPercent[threadid] = percent;
            int x = 0;

            for (int i = 0; i < threadPercent.Count; i++)
            {
                x += threadPercent[i];
            }

            // Integer average; three parts at 100, 50 and 0 give 150 / 3 = 50.
            int total = x / threadPercent.Count;

            // The event fires only when the average changes; currentPrecent starts at -1, so the
            // first report always fires.
            if (currentPrecent != total)
            {
                currentPrecent = total;
                // The stored currentPrecent keeps the unclamped value; only the value passed to
                // handlers is held to 0 through 100.
                if (total < 0)
                {
                    total = 0;
                }
                else if (total > 100)
                {
                    total = 100;
                }
                if (ProgressChanged != null)
                {
                    ProgressChanged(total);
                }
            }
        }

        /// <summary>
        /// Only records the failure; ErrorState is decided once all parts have called partDone.
        /// </summary>
        public void Failed()
        {
            criticalfailed = true;
        }

        /// <summary>
        /// Only signals stop requests; Finished still comes from partDone once every part has
        /// reported, or from StartDownload when the cancel arrives during the size lookup.
        /// </summary>
        public void Cancel()
        {
            cancelled = true;
            // Aborts a blocking size lookup so StartDownload can see the flag and finish as
            // Cancelled.
            if (getFileSizeRequest != null)
            {
                getFileSizeRequest.Cancel();
            }
            // _parts is null until StartDownload has passed the size lookup, so an early cancel
            // reaches only the size request.
            if (_parts != null)
            {
                foreach (MultiSegDownloadPart p in _parts)
                {
                    if (p != null)
                    {
                        p.Cancel();
                    }
                }
            }
        }
    }
}
