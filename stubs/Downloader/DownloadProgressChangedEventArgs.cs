// Stand-in for the "Downloader" library's DownloadProgressChangedEventArgs, which no registry here serves.
using System;

namespace Downloader
{
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        public DownloadProgressChangedEventArgs(double progressPercentage)
        {
            ProgressPercentage = progressPercentage;
        }

        public double ProgressPercentage { get; }
    }
}
