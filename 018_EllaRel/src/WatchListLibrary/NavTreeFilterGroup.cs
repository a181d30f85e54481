using System;
using System.Collections.Generic;
using Nis.Data;
using Nis.Tools;

namespace EllaRel.WatchListLibrary
{
  /// <summary>
  /// NavTreeFilterGroup is a Object to hold a filter group information and 
  /// is a single entry (row) in the NavTreeFilterGroupList.
  /// </summary>
   class NavTreeFilterGroup
  {
    public int FilterGroupID;
    public string FilterGroupName;
    public string TabGroup;
    public int TabGrpID;
    public FilterGroupType FilterGroupType;    
    public List<int> IncludedNavids;
    public FilterDependencyList Dependency;
    public int DefaultFilterId;
    public List<int> FilterIDs;
    public bool IsActiveFilterGroup = true;

    public bool ShowGroupOnThisTabPage = true;
    public List<int> ActiveFilterIDs = new List<int>();
    /// <summary>
    /// create new instance of NavTreeFilterGroup
    /// </summary>
    /// <param name="id">the filter group id</param>
    /// <param name="name">the filter group name</param>
    /// <param name="tabGroup">the tab group</param>
    /// <param name="tgid">the tab group id</param>
    /// <param name="filterGroupType">the FilterGroupType (MultiSelect or SingleSelect enum FilterGroupType)</param>
    /// <param name="dependency">((filterDependency) dependency relations of the filter group</param>
    /// <param name="defFilterId">the default filter type</param>
    /// <param name="pcode">the pCode</param>
    /// <param name="con">the NisDBConnection object</param>
    public NavTreeFilterGroup(int id, string name, string tabGrp, int tgid, 
                              FilterGroupType filterGroupType, 
                              FilterDependencyList dependency,
                              int defFilterId, uint pcode,                               
                              NisDBConnection con)
    {
      FilterGroupID = id;
      FilterGroupName = name;
      this.TabGroup = tabGrp;
      this.TabGrpID = tgid;
      this.FilterGroupType = filterGroupType;
      this.Dependency = dependency;
      this.DefaultFilterId = defFilterId;
      IncludedNavids = new List<int>();
      try
      {
        // The group's own row is read again by id only to get navids; this query does not test
        // pcode. Range parsing follows the same rules as NavTreeFilter: "3,7-9" gives 3,7,8,9. An
        // empty navids value gives an empty part, which makes Convert.ToInt32 throw.
        string query = String.Format("SELECT navids FROM navtreefiltergroup WHERE recordstatus=1 AND filtergroupid={0};", id);
        NGTable table = new NGTable(con, query);
        while (!table.EOF)
        {
          string[] parts = table.FieldAsString(0).Split(',');
          foreach (string part in parts)
          {
            string[] rangeparts = part.Split('-');
            if (rangeparts.Length == 1)
            {
              IncludedNavids.Add(Convert.ToInt32(rangeparts[0]));
            }
            else
            {
              int from = Convert.ToInt32(rangeparts[0]);
              int to = Convert.ToInt32(rangeparts[1]);
              for (int i = from; i <= to; i++)
              {
                IncludedNavids.Add(i);
              }
            }
          }
          table.Next();
        }
        table.Close();
      }
      catch (System.Exception exep)
      {
        // A parse failure keeps the navids added before it; the group is still created.
        Console.WriteLine("GetNavTreeList Exception {" + exep.Message + "}");
      }
    }
  }

  /// <summary>
  /// NavTreeFilterGroupList contains a list of NavTreeFilterGroup objects representing
  /// a list of filter groups
  /// </summary>
   class NavTreeFilterGroupList : Dictionary<int, NavTreeFilterGroup>
  {
    /// <summary>
    /// create new instance of NavTreeFilterGroupList from the database
    /// </summary>
    /// <param name="con">the NisDBConnection object</param>
    /// <param name="lastupdate">the lastupdatecode. used to get new tablechanges</param>
    public NavTreeFilterGroupList(NisDBConnection con, uint lastupdate)
    {
      try
      {
        string query = "SELECT filtergroupid,filtergroupname,filtergrouptype,filterdependency,tabgroup,tabgroupid,defaultfilterid FROM navtreefiltergroup WHERE recordstatus=1 " +
                       "AND pcode&{0}>0 ORDER BY printorder,filtergroupname;";
        query = String.Format(query, lastupdate);
        NGTable table = new NGTable(con, query);
        while (!table.EOF)
        {
          // Any filtergrouptype other than "R" is treated as a checkbox group.
          FilterDependencyList depList = new FilterDependencyList(table.FieldAsString(3));
          string ftString = table.FieldAsString(2);
          FilterGroupType ft = FilterGroupType.CheckBox;
          if (ftString.Equals("R"))
          {
            ft = FilterGroupType.RadioButton;
          }
          int filtergroupid = table.FieldAsInteger(0);
          Add(filtergroupid,            // id
            new NavTreeFilterGroup(filtergroupid,  //id
                          table.FieldAsString(1),  //filtergroupname
                          table.FieldAsString(4),//tabgroup
                          table.FieldAsInteger(5), //tabgroupid
                          ft, //filtergroupttype
                          depList, //dependency
                          table.FieldAsInteger(6),
                          lastupdate,
                          con));
          table.Next();
        }
        table.Close();
        // The filter list is loaded again here only to fill FilterIDs, with the same pcode mask as
        // the groups.
        NavTreeFilterList flist = new NavTreeFilterList(con, lastupdate);
        if (flist != null)
        {
          foreach (int groupId in this.Keys)
          {
            NavTreeFilterGroup fgrp = this[groupId];
            // FilterIDs is set only when this step is reached; if an exception happens earlier,
            // groups already added keep FilterIDs null.
            fgrp.FilterIDs = new List<int>();
            foreach (int filterId in flist.Keys)
            {
              if (flist[filterId].FilterGroupID == groupId)
              {
                fgrp.FilterIDs.Add(filterId);
              }
            }

          }
        }
      }
      catch (System.Exception exep)
      {
        Console.WriteLine("GetFilterGroupName Exception {" + exep.Message + "}");
      }
    }

    public void ResetFilterGroups()
    {
      foreach (NavTreeFilterGroup fg in Values)
      {
        fg.IsActiveFilterGroup = true;
        fg.ShowGroupOnThisTabPage = true;
      }
    }
  }

}
