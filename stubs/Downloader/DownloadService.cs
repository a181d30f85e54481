// Stand-in for the "Downloader" library's DownloadService, which no registry here serves: only the members the
// database downloader calls. A real HTTP download in ChunkCount ranged parts (HEAD for the size; one plain GET when
// the server takes no ranges), each written to <file>.part<i> and joined at the end. The part files of a cancelled or
// failed download stay, and the next download to the same file resumes each part where it stopped (Range).
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Downloader
{
    public class DownloadService
    {
        private readonly DownloadConfiguration options;
        private CancellationTokenSource cancel = new CancellationTokenSource();
        private long received;

        public DownloadService(DownloadConfiguration options)
        {
            this.options = options ?? new DownloadConfiguration();
        }

        public event EventHandler<DownloadStartedEventArgs> DownloadStarted;
        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;
        public event EventHandler<AsyncCompletedEventArgs> DownloadFileCompleted;

        public bool IsBusy { get; private set; }
        public bool IsCancelled { get; private set; }

        public void CancelAsync()
        {
            IsCancelled = true;
            cancel.Cancel();
        }

        /// <summary>Downloads address to fileName; the outcome comes through DownloadFileCompleted (this does not throw).</summary>
        public async Task DownloadFileTaskAsync(string address, string fileName)
        {
            IsBusy = true;
            IsCancelled = false;
            cancel = new CancellationTokenSource();
            Exception error = null;
            try
            {
                CancellationToken token = cancel.Token;
                await Task.Run(() => Download(address, fileName, token));
            }
            catch (AggregateException ex)
            {
                error = ex.InnerException;
            }
            catch (Exception ex)
            {
                error = ex;
            }
            // Not busy any more before the handler runs: it may start the next download.
            IsBusy = false;
            DownloadFileCompleted?.Invoke(this, new AsyncCompletedEventArgs(IsCancelled ? null : error, IsCancelled, null));
        }

        private void Download(string address, string fileName, CancellationToken token)
        {
            long size = -1;
            bool ranges = false;
            var head = (HttpWebRequest)WebRequest.Create(address);
            head.Method = "HEAD";
            using (var response = (HttpWebResponse)head.GetResponse())
            {
                size = response.ContentLength;
                ranges = response.Headers["Accept-Ranges"] == "bytes";
            }
            DownloadStarted?.Invoke(this, new DownloadStartedEventArgs(fileName, size));

            int chunks = ranges && size > 0 ? (int)Math.Max(1, Math.Min(options.ChunkCount, size)) : 1;
            received = 0;
            var po = new ParallelOptions { MaxDegreeOfParallelism = options.ParallelDownload ? chunks : 1, CancellationToken = token };
            Parallel.For(0, chunks, po, i => DownloadPart(address, fileName + ".part" + i, ranges, size,
                i * (size / chunks), i == chunks - 1 ? size - 1 : (i + 1) * (size / chunks) - 1, chunks > 1, token));

            using (var target = new FileStream(fileName, FileMode.Create))
            {
                for (int i = 0; i < chunks; i++)
                {
                    using (var part = File.OpenRead(fileName + ".part" + i))
                        part.CopyTo(target);
                    File.Delete(fileName + ".part" + i);
                }
            }
        }

        private void DownloadPart(string address, string partFile, bool ranges, long size, long from, long to, bool ranged, CancellationToken token)
        {
            long have = ranges && File.Exists(partFile) ? new FileInfo(partFile).Length : 0;
            Interlocked.Add(ref received, have);
            if (size >= 0 && from + have > to)
                return;
            var request = (HttpWebRequest)WebRequest.Create(address);
            if (have > 0 || ranged)
            {
                if (size < 0)
                    request.AddRange(from + have);
                else
                    request.AddRange(from + have, to);
            }
            using (WebResponse response = request.GetResponse())
            using (Stream input = response.GetResponseStream())
            using (var output = new FileStream(partFile, have > 0 ? FileMode.Append : FileMode.Create))
            {
                var buffer = new byte[81920];
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    token.ThrowIfCancellationRequested();
                    output.Write(buffer, 0, n);
                    long now = Interlocked.Add(ref received, n);
                    if (size > 0)
                        DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(now * 100.0 / size));
                }
            }
        }
    }
}
