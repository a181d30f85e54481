namespace EllaRel.WatchListLibrary
{
    /// <summary>How a combined watch list joins its components.</summary>
    public enum WatchListCombineType
    {
        /// <summary>Securities in any component.</summary>
        Union = 0,
        /// <summary>Securities in every component.</summary>
        Intersection = 1
    }
}
