namespace EllaRel.DataAccess
{
    /// <summary>
    /// The package mask ("plastupdate") for callers outside the library: the mask that package and
    /// security pcodes are tested against.
    /// </summary>
    public static class APIHelper
    {
        /// <summary>Re-reads the mask from the registry.</summary>
        public static void RefreshPlastupdate()
        {
            Api.RefreshPlastupdate();
        }

        public static uint LastUpdate
        {
            get { return Api.LastUpdate; }
        }
    }
}
