namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// The fields of the packed price record; 021 DBBase.RecordsAndIndexLists.cs holds its methods.
        /// </summary>
        internal partial struct RecPricePackedDecimal
        {
            public CobraDateTimeRecordstatus Jd;
            public uint openRaw;
            public uint highRaw;
            public uint lowRaw;
            public uint closeRaw;
            public uint volumeRaw;
            public uint a1Raw;
            /// <summary>One 4-bit power of ten per field, field 0 in the low nibble.</summary>
            public uint powersRaw;
        }
    }
}
