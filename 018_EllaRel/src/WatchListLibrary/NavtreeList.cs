using System;
using System.Collections.Generic;
using Nis.Tools;
using Nis.Data;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace EllaRel.WatchListLibrary
{
  /// <summary>
  /// NavtreeList is a collection of NavItem objects.
  /// </summary>
  /// <remarks>
  /// He has a populate method to populate the NavtreeList 
  /// from the database using the nis classes.
  /// </remarks>
  class NavtreeList : Dictionary<int, NavTreeItem>
  {
    ///   <param name="con">the NisDbConnection. </param>
    /// <param name="lastUpdate">the lastupdatecode. used to get new tablechanges</param>
    public NavtreeList(NisDBConnection con, uint lastUpdate)
    {
      try
      {
        // lastUpdate is used as a bit mask: a row is loaded only if its pcode shares at least one
        // set bit with it. Rows come ordered by parent, so roots (parentnavid 0) come first.
        string query = String.Format("SELECT navid,description,dbs,parentnavid,tables,tableswhere,subsetspresent " +
                                     "FROM navtree WHERE pcode&{0}>0 and recordstatus=1 ORDER BY parentnavid,printorder,description", lastUpdate);
        NGTable table = new NGTable(con, query);
        while (!table.EOF)
        {
          int id = table.FieldAsInteger(0);
          NavTreeItem node = new NavTreeItem(id,
                                             table.FieldAsString(1),
                                             table.FieldAsString(2),
                                             table.FieldAsInteger(3),
                                             table.FieldAsString(4),
                                             table.FieldAsString(5),
                                             table.FieldAsBool(6));
          // A duplicate navid throws ArgumentException, which ends the loop; the rows read so far
          // stay in the list and the table is not closed.
          Add(id, node);
          table.Next();
        }
        table.Close();
      }
      catch (System.Exception exep)
      {
        Console.WriteLine("GetNavTreeList Exception {" + exep.Message + "}");
      }
    }

    /// <summary>
    /// inserts all items from the list into a given TreeView.
    /// </summary>
    /// <param name="tv">The Treeview to populate </param>
    public void populateTreeview(ref TreeListView tv)
    {
      tv.Items.Clear();
      Dictionary<int, ListViewItem> lookup = new Dictionary<int, ListViewItem>();
      try
      {
        // Only root items (ParentID 0) are added to the view; child items are built into lookup
        // but never attached here.
        foreach (NavTreeItem node in new List<NavTreeItem>(this.Values))
        {
          ListViewItem item = new ListViewItem();
          // Description is trimmed, so a null description throws and stops filling the view at
          // that item.
          item.Name = node.Description.Trim();
          item.Text = item.Name;
          item.Tag = node.NavID;
          lookup.Add(node.NavID, item);
          if (node.ParentID == 0)
          {
            tv.Items.Add(item);
          }
        }
      }
      catch (System.Exception exep)
      {
        Console.WriteLine("GetNavTreeList Exception {" + exep.Message + "}");
      }
    }


    /// <summary>
    /// gets the Level 0 Parent of a given navid
    /// </summary>
    /// <param name="navid">Navid which we want the Parent from.(If navid is a root node the navid will be reaturned).</param>
    public int RootParent(int navid)
    {
      // An unknown navid is returned unchanged. The walk assumes every parent id is in the list; a
      // missing parent throws KeyNotFoundException, and a parent cycle never ends.
      int parentID = navid;
      if (ContainsKey(navid))
      {
        parentID = this[navid].ParentID;
        while (parentID != 0)
        {
          navid = parentID;
          parentID = this[navid].ParentID;
        }
      }
      return navid;
    }
  }
}
