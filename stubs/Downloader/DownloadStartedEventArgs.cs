// Stand-in for the "Downloader" library's DownloadStartedEventArgs, which no registry here serves.
using System;

namespace Downloader
{
    public class DownloadStartedEventArgs : EventArgs
    {
        public DownloadStartedEventArgs(string fileName, long totalBytesToReceive)
        {
            FileName = fileName;
            TotalBytesToReceive = totalBytesToReceive;
        }

        public string FileName { get; }

        /// <summary>The file's size, -1 when the server does not say.</summary>
        public long TotalBytesToReceive { get; }
    }
}
