using System;

namespace EllaRel.WatchListLibrary
{
  /// <summary>
  /// NavItems are objects of TreeView and FilterItem. 
  /// The NavItem objects consist of an integer id, String description,
  /// integer parentid, and String tables.
  /// </summary>
  class NavTreeItem
  {
    public int NavID;
    public int ParentID;
    public int PrintOrder;
    public string Description;
    public string Dbs;
    public string Tables;
    public string TablesWhere;
    public bool HasChildren;

    /// <summary>
    /// PrintOrder is not set here and stays 0; the rows are already sorted by printorder in the
    /// query that builds the list.
    /// </summary>
    public NavTreeItem(int navid, string description, string dbs, int parentid, string tables, string tablesWhere, bool hasChildren)
    {
      NavID = navid;
      Description = description;
      ParentID = parentid;
      Tables = tables;
      TablesWhere = tablesWhere;
      HasChildren = hasChildren;
      Dbs = dbs;
    }
  }
}
