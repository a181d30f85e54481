using System;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// A price record waiting in the journal for its block.
        /// </summary>
        [Serializable]
        internal class RecPriceByAssetID
        {
            public long AssetID;
            public RecPrice BaseRec;
            public int Blocknumber;
            public long Lastupdated;

            public RecPriceByAssetID(long assetID, RecPrice baseRec, int blocknumber, long lastupdated)
            {
                AssetID = assetID;
                BaseRec = baseRec;
                Blocknumber = blocknumber;
                Lastupdated = lastupdated;
            }
        }
    }
}
