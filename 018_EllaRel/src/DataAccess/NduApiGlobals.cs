namespace EllaRel.DataAccess
{
    /// <summary>
    /// Class used internally to interact with symbol lookup functionality of the
    /// EllaRel API.
    /// </summary>
    public static class NduApiGlobals
    {
        /// <summary>
        /// Root registry path
        /// </summary>
        private static string registryPath = @"Software\Ndu\alvolix\";

        /// <summary>
        /// Get/Set the registry hive location.
        /// </summary>
        public static string NduRegistryHive
        {
            // The field is static, so a set changes the path for every later reader in the
            // process.
            get { return registryPath; }
            set { registryPath = value; }
        }
    }
}
