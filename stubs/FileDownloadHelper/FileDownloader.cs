// Stand-in for the FileDownloadHelper library's FileDownloader, which no registry here serves: only the members the
// single-thread database downloader calls. A real HTTP GET on a background thread; the address and file are noted in
// the cache as the download starts, and a later download of the same address to the same file resumes from the
// file's length (Range). A finished download takes its entry out of the cache; a cancelled or failed one leaves it.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace FileDownloadHelper
{
    public class FileDownloader : IFileDownloader
    {
        private readonly IDownloadCache cache;
        private volatile bool cancel;

        public FileDownloader(IDownloadCache cache)
        {
            this.cache = cache;
        }

        public event EventHandler<DownloadFileCompletedArgs> DownloadFileCompleted;
        public event EventHandler<DownloadFileProgressChangedArgs> DownloadProgressChanged;

        public void DownloadFileAsync(Uri uri, string path)
        {
            cancel = false;
            new Thread(() => Download(uri, path)) { IsBackground = true, Name = "FileDownloader" }.Start();
        }

        public void CancelDownloadAsync()
        {
            cancel = true;
        }

        private void Download(Uri uri, string path)
        {
            DateTime start = DateTime.Now;
            long have = 0, got = 0;
            var result = new DownloadFileCompletedArgs { FileName = path, State = CompletedState.OK };
            try
            {
                string cached = cache?.Get(uri, new WebHeaderCollection());
                if (cached == path && File.Exists(path))
                    have = new FileInfo(path).Length;
                var request = (HttpWebRequest)WebRequest.Create(uri);
                if (have > 0)
                    request.AddRange(have);
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode != HttpStatusCode.PartialContent)
                        have = 0;
                    cache?.Add(uri, path, response.Headers);
                    long total = response.ContentLength < 0 ? -1 : have + response.ContentLength;
                    using (Stream input = response.GetResponseStream())
                    using (var output = new FileStream(path, have > 0 ? FileMode.Append : FileMode.Create))
                    {
                        var buffer = new byte[81920];
                        int n;
                        while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            if (cancel)
                            {
                                result.State = CompletedState.Cancelled;
                                break;
                            }
                            output.Write(buffer, 0, n);
                            got += n;
                            if (total > 0)
                                DownloadProgressChanged?.Invoke(this, new DownloadFileProgressChangedArgs { ProgressPercentage = (int)((have + got) * 100 / total) });
                        }
                    }
                }
                if (result.State == CompletedState.OK)
                    cache?.Invalidate(uri);
            }
            catch (Exception ex)
            {
                result.State = CompletedState.Failed;
                result.Error = ex;
            }
            result.BytesReceived = have + got;
            result.DownloadTime = DateTime.Now - start;
            result.DownloadSpeedInKiloBytesPerSecond = result.DownloadTime.TotalSeconds > 0 ? got / 1000.0 / result.DownloadTime.TotalSeconds : 0;
            DownloadFileCompleted?.Invoke(this, result);
        }
    }
}
