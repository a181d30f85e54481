namespace EllaRel.DataAccess
{
    /// <summary>
    /// Declared without a modifier, so it is internal and SchemaVersion is only visible inside this
    /// assembly.
    /// </summary>
    static class Constants
    {
        /// <summary>
        /// Latest supported version of the database schema
        /// </summary>
        public const int SchemaVersion = 13;
    }
}
