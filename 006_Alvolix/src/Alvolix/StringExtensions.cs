namespace Alvolix
{
    /// <summary>
    /// String helpers the updater calls as extension methods.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Appends c unless the string already ends with it, so a folder gets exactly one
        /// trailing separator. An empty string becomes c.
        /// </summary>
        public static string AppendTrailingChar(this string s, char c)
        {
            return s.Length > 0 && s[s.Length - 1] == c ? s : s + c;
        }
    }
}
