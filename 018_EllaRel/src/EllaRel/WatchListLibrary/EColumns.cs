namespace EllaRel.WatchListLibrary
{
    /// <summary>The columns of the watch-list library grid, in the designer's order.</summary>
    public enum EColumns
    {
        colIsChecked = 0,
        colWLName = 1,
        colWLType = 2,
        colWLAuthor = 3
    }
}
