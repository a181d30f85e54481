using System;

namespace Alvolix
{
    /// <summary>
    /// One database in the download tracking file.
    /// </summary>
    [Serializable]
    public class DatabaseActivityItem
    {
        /// <summary>
        /// The server's file name last downloaded for the database.
        /// </summary>
        public string Filename;
        public string DatabaseName;
        /// <summary>
        /// How many times in a row that same file was downloaded.
        /// </summary>
        public int Counter;
    }
}
