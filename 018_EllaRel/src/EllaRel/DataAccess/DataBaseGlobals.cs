namespace EllaRel.DataAccess
{
    /// <summary>
    /// The index symbols the Api's list of valid databases starts with.
    /// </summary>
    internal static class DataBaseGlobals
    {
        public const string SP500Index = "$SPX";
        public const string SP600Index = "$SML";
        public const string DJIAIndex = "$DJI";
        public const string NASDAQ100Index = "$NDX";
        public const string FTSE100Index = "$FTSE";
        public const string NIKKEI225Index = "$N225";
    }
}
