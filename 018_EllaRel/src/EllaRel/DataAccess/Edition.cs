using System;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// One published edition of a database: the database and its exchange update time.
    /// </summary>
    internal class Edition
    {
        public Database DB;
        public DateTime ExchangeUpdateTime;
    }
}
