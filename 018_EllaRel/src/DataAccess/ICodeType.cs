namespace EllaRel.DataAccess
{
    ///<summary>
    /// Enumerations for which Industry Classification to use
    /// </summary>
    public enum ICodeType
    {
        ///<summary>
        /// Industry Codes type to use is GICS (standard)
        /// </summary>
        GICS,
        ///<summary>
        /// Industry Codes type to use is ICB (custom)
        /// </summary>
        ICB,
        ///<summary>
        /// Industry Codes type to use is unknown or unspecified
        /// </summary>
        Unknown
    }
}
