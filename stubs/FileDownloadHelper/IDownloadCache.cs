// Stand-in for the FileDownloadHelper library's IDownloadCache, which no registry here serves: where a download to a
// file was left, by address, so that FileDownloader can resume it.
using System;
using System.Net;

namespace FileDownloadHelper
{
    public interface IDownloadCache
    {
        void Add(Uri uri, string path, WebHeaderCollection headers);
        string Get(Uri uri, WebHeaderCollection headers);
        void Invalidate(Uri uri);
    }
}
