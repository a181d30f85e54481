using System;
using System.Collections.Generic;
using Alvolix.Subscriptions;

namespace Alvolix
{
    /// <summary>
    /// The settings kept between runs as XML (G.Cfg.PS, saved by ConfigNDU.SavePersistentSettings):
    /// what the last login delivered and the databases' states.
    /// </summary>
    [Serializable]
    public class PersistentSettings
    {
        /// <summary>
        /// The databases whose history may be downloaded.
        /// </summary>
        public List<ValidDBClass> ValidHistoryDBs = new List<ValidDBClass>();
        /// <summary>
        /// The databases whose daily updates may be downloaded.
        /// </summary>
        public List<ValidDBClass> ValidNgzDBs = new List<ValidDBClass>();
        public SubscriptionClass Subscription = new SubscriptionClass();
        /// <summary>
        /// The program files' versions, one "name=version,folder,type,remotefolder" a line.
        /// </summary>
        public string ProgramVersions = "";
        public List<EditionClass> Editions = new List<EditionClass>();
        public string SystemMessage = "";
        public string WarningMessage = "";
        /// <summary>
        /// 1 = beta tester, 2 = alpha tester.
        /// </summary>
        public byte TesterCat;
        /// <summary>
        /// The wording of edition warnings: 0 = EditionText, 1 = EditionDescription, else EditionType.
        /// </summary>
        public int EditionMsgType;
    }
}
