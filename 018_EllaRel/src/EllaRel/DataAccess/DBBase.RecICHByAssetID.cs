using System;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// An index-membership record waiting in the journal, with the block and byte offset it goes to.
        /// </summary>
        [Serializable]
        internal class RecICHByAssetID
        {
            public long AssetID;
            public int BlockNr;
            public RecICH BaseRec;
            public int Offset;
            public long Lastupdated;

            public RecICHByAssetID(long assetID, int blockNr, RecICH baseRec, int offset, long lastupdated)
            {
                AssetID = assetID;
                BlockNr = blockNr;
                BaseRec = baseRec;
                Offset = offset;
                Lastupdated = lastupdated;
            }
        }
    }
}
