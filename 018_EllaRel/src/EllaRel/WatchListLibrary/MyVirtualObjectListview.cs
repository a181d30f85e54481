using BrightIdeasSoftware;

namespace EllaRel.WatchListLibrary
{
    /// <summary>
    /// The securities lists of the watch-list maker and selector: a VirtualObjectListView whose rows
    /// come from a VirtualListDataSource, with the two counters the forms keep on it.
    /// </summary>
    public class MyVirtualObjectListview : VirtualObjectListView
    {
        /// <summary>Number of rows the form counts as checked (all, none, or the checked objects).</summary>
        public int CheckedCount { get; set; }

        /// <summary>Row of the last click; -1 after the rows were rebuilt.</summary>
        public int PreviousRowClicked { get; set; } = -1;
    }
}
