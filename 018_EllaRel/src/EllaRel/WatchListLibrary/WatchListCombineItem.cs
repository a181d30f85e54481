namespace EllaRel.WatchListLibrary
{
    /// <summary>One component of a combined watch list: the list's name and whether it is ticked (only ticked components count).</summary>
    public class WatchListCombineItem
    {
        public string Name;
        public bool IsChecked;

        public WatchListCombineItem(string name, bool isChecked)
        {
            Name = name;
            IsChecked = isChecked;
        }
    }
}
