using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrightIdeasSoftware;

namespace EllaRel.WatchListLibrary
{
    /// <summary>
    /// The rows of a MyVirtualObjectListview: its own copies of the securities (so checking a row in
    /// one list leaves the other list's rows alone), shown in order, optionally narrowed to those
    /// whose ticker (column 0) or name (column 1) contains a search text.
    /// </summary>
    public class VirtualListDataSource : IVirtualListDataSource
    {
        private readonly List<Security> all = new List<Security>();
        private List<Security> shown;
        private int filterColumn;
        private string filterText = "";

        public VirtualListDataSource(MyVirtualObjectListview listView, IEnumerable<Security> securities)
        {
            MyAddRange(securities);
        }

        public int GetObjectCount()
        {
            return shown.Count;
        }

        /// <summary>All the securities, before the search filter.</summary>
        public int GetFullObjectCount()
        {
            return all.Count;
        }

        public object GetNthObject(int n)
        {
            return shown[n];
        }

        public void Clear()
        {
            all.Clear();
            refilter();
        }

        /// <summary>Adds copies of the securities that are not in the list yet (same AssetID).</summary>
        public void MyAddRange(IEnumerable<Security> securities)
        {
            HashSet<Security> present = new HashSet<Security>(all);
            if (securities != null)
            {
                foreach (Security s in securities)
                {
                    if (present.Add(s))
                        all.Add(new Security(s));
                }
            }
            refilter();
        }

        public void RemoveObjects(IList securities)
        {
            HashSet<Security> gone = new HashSet<Security>(securities.OfType<Security>());
            all.RemoveAll(gone.Contains);
            refilter();
        }

        /// <summary>Checks or unchecks every row shown.</summary>
        public void ChangeCheckOnAllItems(bool isChecked)
        {
            foreach (Security s in shown)
                s.IsActive = isChecked;
        }

        public void CheckedItems(out HashSet<Security> items)
        {
            items = new HashSet<Security>(shown.Where(s => s.IsActive));
        }

        public void AllItems(out HashSet<Security> items)
        {
            items = new HashSet<Security>(all);
        }

        public void GetAssetIdList(out HashSet<int> assetIds)
        {
            assetIds = new HashSet<int>(all.Select(s => s.AssetID));
        }

        /// <summary>Shows only the rows whose column (0 ticker, 1 name) contains the text, ignoring case; "" or "Search" shows all.</summary>
        public void ApplyMyFilters(int colNr, string text)
        {
            filterColumn = colNr;
            filterText = text == null || text == "Search" ? "" : text;
            refilter();
        }

        private void refilter()
        {
            shown = filterText.Length == 0 ? new List<Security>(all) :
                all.Where(s => ((filterColumn == 0 ? s.Symbol : s.Name) ?? "").IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
        }
    }
}
