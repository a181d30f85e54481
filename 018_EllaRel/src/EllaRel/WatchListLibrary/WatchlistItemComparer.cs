using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EllaRel.WatchListLibrary
{
    /// <summary>
    /// Orders the library grid's items by the clicked column (its designer name: WLName, WLType,
    /// WLAuthor, or the tick column), ignoring case, then by name; Descending reverses.
    /// </summary>
    internal class WatchlistItemComparer : IComparer<WatchlistItem>
    {
        private readonly string columnName;
        private readonly SortOrder order;

        public WatchlistItemComparer(string columnName, SortOrder order)
        {
            this.columnName = columnName;
            this.order = order;
        }

        public int Compare(WatchlistItem x, WatchlistItem y)
        {
            int result;
            switch (columnName)
            {
                case "WLName":
                    result = 0;
                    break;
                case "WLType":
                    result = string.Compare(x.WLType, y.WLType, StringComparison.CurrentCultureIgnoreCase);
                    break;
                case "WLAuthor":
                    result = string.Compare(x.Author, y.Author, StringComparison.CurrentCultureIgnoreCase);
                    break;
                default:
                    result = x.WasChecked.CompareTo(y.WasChecked);
                    break;
            }
            if (result == 0)
                result = string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
            return order == SortOrder.Descending ? -result : result;
        }
    }
}
