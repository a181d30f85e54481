using System;
using System.Collections.Generic;

namespace Alvolix
{
    /// <summary>
    /// The database-download tracking file (TempPth\ndu.database.tracking.dat): which server file
    /// each database was last downloaded from and how often in a row.
    /// </summary>
    [Serializable]
    public class DatabaseActivityList
    {
        public List<DatabaseActivityItem> DatabaseFiles = new List<DatabaseActivityItem>();
    }
}
