using System;
using System.Xml.Serialization;

namespace Alvolix
{
    /// <summary>
    /// A database the user's subscription allows (G.Cfg.PS.ValidHistoryDBs and ValidNgzDBs), with
    /// its download state.
    /// </summary>
    [Serializable]
    public class ValidDBClass
    {
        /// <summary>
        /// The database's name, e.g. "price_us", "core_us" or "oraclefunda_us".
        /// </summary>
        public string DBName = "";
        /// <summary>
        /// False while the user has paused the database.
        /// </summary>
        public bool Active = true;
        public DBType TypeOfDB;
        /// <summary>
        /// Whether its history is downloaded when missing.
        /// </summary>
        public bool DownloadHistory = true;
        /// <summary>
        /// Set after too many repeated downloads of the same file; a halted database is not
        /// downloaded again until it is made fully active.
        /// </summary>
        public bool Halted;

        /// <summary>
        /// The name without its "price_"/"core_" prefix, as the database's files on disk are
        /// named ("us" for "price_us").
        /// </summary>
        [XmlIgnore]
        public string CommonDBName
        {
            get { return DBName.Replace("price_", "").Replace("core_", ""); }
        }
    }
}
