/*
 * A tab page tied to a filter tab group id, plus the ordered list of all such pages: "All" first
 * with id 0, then the groups from Api.GetFilterTabGroupList, then "Active" with id 999. Whether a
 * page is shown is kept in ShowTab; the list counts the shown pages and looks them up.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EllaRel.DataAccess;

namespace EllaRel.WatchListLibrary
{
    internal class FilterTabPage : TabPage
    {
        public int TabGrpID { get; set; }
        public bool ShowTab { get; set; }

        public int PrintOrder { get; set; }

        public FilterTabPage(int id, string text, int po)
        {
            Text = text;
            TabGrpID = id;
            Name = "tp" + id.ToString();
            PrintOrder = po;

            // Pages start hidden until FilterPanel's SetTabPagesVisibityStatus sets ShowTab.
            ShowTab = false;

            Tag = id;
        }
    }

    internal class FilterTabPageList : List<FilterTabPage>
    {
        public FilterTabPageList(GlobalsForNavtreeStuff g)
        {
            add(0, "All", 0);

            foreach ( var tg in Api.GetFilterTabGroupList() )
            {
                add( tg.TabGrpID, tg.TabGrpName, tg.PrintOrder);
            }

            add(999, "Active", 999);
        }

        private void add(int id, string text, int po)
        {
            this.Add(new FilterTabPage(id, text, po));
        }
        
        public int ActiveTabs
        {
            get
            {
                int c = 0;
                foreach (FilterTabPage tp in this)
                {
                    if (tp.ShowTab)
                    {
                        c++;
                    }
                }
                return c;
            }
        }

        public bool IsActive( TabPage tp )
        {
            if (tp == null)
            {
                return false;
            }

            // A page that is not a FilterTabPage makes this cast throw instead of returning false;
            // a FilterTabPage missing from this list returns false.
            FilterTabPage ftp = (FilterTabPage)tp;

            int i = this.IndexOf(ftp);

            if (i < 0)
            {
                return false;
            }

            return this[i].ShowTab;
        }
    }
}
