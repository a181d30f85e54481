// Stand-in for the FileDownloadHelper library's IFileDownloader, which no registry here serves.
using System;

namespace FileDownloadHelper
{
    public interface IFileDownloader
    {
        event EventHandler<DownloadFileCompletedArgs> DownloadFileCompleted;
        event EventHandler<DownloadFileProgressChangedArgs> DownloadProgressChanged;
        void DownloadFileAsync(Uri uri, string path);
        void CancelDownloadAsync();
    }
}
