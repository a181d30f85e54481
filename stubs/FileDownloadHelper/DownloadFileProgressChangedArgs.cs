// Stand-in for the FileDownloadHelper library's DownloadFileProgressChangedArgs, which no registry here serves.
using System;

namespace FileDownloadHelper
{
    public class DownloadFileProgressChangedArgs : EventArgs
    {
        public int ProgressPercentage { get; set; }
    }
}
