// Stand-in for the FileDownloadHelper library's DownloadFileCompletedArgs, which no registry here serves.
using System;

namespace FileDownloadHelper
{
    public class DownloadFileCompletedArgs : EventArgs
    {
        public CompletedState State { get; set; }
        public string FileName { get; set; }
        /// <summary>The size of the file on disk at the end (resumed bytes included).</summary>
        public long BytesReceived { get; set; }
        public TimeSpan DownloadTime { get; set; }
        public double DownloadSpeedInKiloBytesPerSecond { get; set; }
        public Exception Error { get; set; }
    }
}
