using System;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// A dilution record waiting in the journal, with the block and byte offset it goes to.
        /// </summary>
        [Serializable]
        internal class RecDilutionByAssetID
        {
            public long AssetID;
            public int BlockNr;
            public RecDilution BaseRec;
            public int Offset;
            public long Lastupdated;

            public RecDilutionByAssetID(long assetID, int blockNr, RecDilution baseRec, int offset, long lastupdated)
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
