/*
 * Wraps a watchlist file's FileInfo in properties a grid can bind to: the name without its
 * extension, the full path, dates from the file system, and the path of a matching text file.
 * Renaming through Name or FullPath only replaces the in-memory FileInfo.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;

namespace EllaRel.WatchListLibrary
{
    public class WatchlistItem
    {

        public WatchListType WatchlistType;
        public int Size;
        public string Author;
        public bool WasChecked;
        public List<WatchListCombineItem> CombinedWatchlists;

        // The library grid's Type and Author columns bind to these names.
        public string WLType { get { return WatchlistType.ToString(); } }
        public string WLAuthor { get { return Author; } }

        private FileInfo fi;
        public DateTime Created
        {
            get
            {
                return fi.CreationTime;
            }
        }
        public DateTime Modified
        {
            get
            {
                return fi.LastWriteTime;
            }
        }

        public WatchlistItem(FileInfo fi)
        {
            this.fi = fi;
        }

        public string FullPath
        {
            get
            {
                return fi.FullName;
            }
            set
            {
                fi = new FileInfo(value);
            }
        }

        public string Name
        {
            get
            {
                // Removes the extension text from the file name, so "list.abc" gives "list".
                return fi.Name.Replace(fi.Extension, "");
            }
            set
            {
                // Keeps the directory and extension and changes nothing on disk.
                fi = new FileInfo(Path.Combine(fi.Directory.FullName, value) + fi.Extension);
            }
        }


        public string FullTextPath
        {
            get
            {
                // The folder match below ignores case and keeps the path's own case (file names
                // are case-sensitive under Mono).
                StringBuilder sb = new StringBuilder(fi.FullName);

                // Cuts the last three characters and appends "txt", so a three-letter extension is
                // assumed. A "txt" folder is then inserted after each watchlists path segment:
                // "C:\data\watchlists\list.abc" becomes "C:\data\watchlists\txt\list.txt".
                sb.Length -= 3;
                sb.Append("txt");

                return Regex.Replace(sb.ToString(), @"([\\/])(watchlists)([\\/])", "$1$2$3txt$3", RegexOptions.IgnoreCase);
            }
        }
    }
}
