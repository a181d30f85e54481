using System;
using System.Collections.Generic;
using Nis.Data;
using Nis.Tools;
using System.Xml.Serialization;
namespace EllaRel.WatchListLibrary
{
  /// <summary>
  /// NavTreeFilter Objects are used to represent a filter in 
  /// the Exploratory Interface and in the Reports
  /// </summary>
  class NavTreeFilter
  {
    public int FilterID;
    public int FilterGroupID;
    public string FilterName;
    public string FilterDesc;
    public string Tables;
    public string JoinWhere;
    public string FilterWhere;
    public bool Checked;
    public bool DefaultCheck;
    public FilterDependencyList FiltDependency;
    public FilterDependencyList FiltGrpDependency;
    public int PrintOrder;
    public uint LastUpdate;
    public List<int> IncludedNavids;
    public bool IsActiveFilter = true;

    /// <summary>
    /// create new empty NavTreeFilter object
    /// </summary>
    public NavTreeFilter()
    {
    }

    /// <summary>
    /// create new NavTreefilterObject with constructor parameters
    /// </summary>
    /// <param name=" con">NisDbConnection object </param>
    /// <param name="filterId">the filter id</param>
    /// <param name="filterName">the filter name</param>
    /// <param name="filterDesc">the filter description</param>
    /// <param name="filterGroupID">the id of the filtergroup</param>
    /// <param name="fDependency">(filterDependency) the dependency of the filter</param>
    /// <param name="fgDependency">(filtergroupdependency) the dependency of the filtergroup</param>
    /// <param name="tables">the filtertables </param>
    /// <param name="joinwhere">the filterjoinwhere</param>
    /// <param name="filterWhere">the filterWhere</param>
    /// <param name="printOrder">the order for the filter to get printed</param>
    /// <param name="navids">the nav ids</param>
    public NavTreeFilter(NisDBConnection con, int filterId, 
                         string filterName, string filterDesc, int filterGroupID,  
                         FilterDependencyList fDependency, FilterDependencyList fgDependency, 
                         string tables, string joinwhere, string filterWhere, int printOrder, 
                         string navids)
    {
      FilterID = filterId;
      // A single '&' in a Windows Forms label marks a mnemonic, so it is doubled to show a literal
      // ampersand.
      FilterName = filterName.Replace("&", "&&");
      FilterDesc = filterDesc;
      FilterGroupID = filterGroupID;
      FiltDependency = fDependency;
      FiltGrpDependency = fgDependency;
      Tables = tables;
      JoinWhere = joinwhere;
      FilterWhere = filterWhere;
      PrintOrder = printOrder;
      IncludedNavids = new List<int>();
      // navids is a comma list of single ids and inclusive ranges, for example "3,7-9" gives
      // 3,7,8,9. A range with from greater than to adds nothing; a non-numeric part throws
      // FormatException.
      if (navids.Length > 0)
      {
        string[] parts = navids.Split(',');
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
      }
    }
  }

  /// <summary>
  /// NavTreeFilterList holds a List of NavTreeFilter objects representing a list of
  /// filters.
  /// </summary>
  class NavTreeFilterList : Dictionary<int, NavTreeFilter>
  {
    /// <summary>
    /// create new instance of NavTreeFilterList from the database
    /// </summary>
    ///<param name="con">NisDBConnection object</param>
    ///<param name="lastupdate">the lastupdatecode. used to get new tablechanges</param>
    public NavTreeFilterList(NisDBConnection con, uint lastupdate)
    {
      try
      {
        string query = "SELECT n1.filterid,n1.filtergroupid,n1.filterdependency,filtername,n1.description,tables,joinwhere,filterwhere,n1.printorder,n2.filtergrouptype,n1.navids,n1.filtergroupdependency,n2.defaultfilterid ";
        query += "FROM navtreefilter n1, navtreefiltergroup n2 ";
        // Filters are joined to their group, so a filter whose group row is missing is never
        // loaded. The pcode test is the same bit mask test used for the navtree.
        query += "WHERE n1.recordstatus=1 AND n1.pcode&{0}>0 AND n1.filtergroupid=n2.filtergroupid ";
        query += "ORDER BY n1.printorder,n1.filtername";
        query = String.Format(query, lastupdate);        
        NGTable table = new NGTable(con, query);     
        while (!table.EOF)
        {
          FilterDependencyList depList = null;
          // The nullable read lets an empty dependency stay null instead of an empty list.
          string depString = table.FieldNAsString(2);
          if (depString != null)
          {
            depList = new FilterDependencyList(depString);
          }
          FilterDependencyList groupDepList = null;
          string groupDepString = table.FieldNAsString(11);
          if (groupDepString != null)
          {
            groupDepList = new FilterDependencyList(groupDepString);
          }
          NavTreeFilter filter = new NavTreeFilter(con,
                                            table.FieldAsInteger(0),
                                            table.FieldAsString(3),
                                            table.FieldAsString(4),
                                            table.FieldAsInteger(1),
                                            depList,
                                            groupDepList,
                                            table.FieldAsString(5),
                                            table.FieldAsString(6),
                                            table.FieldAsString(7),
                                            table.FieldAsInteger(8),
                                            table.FieldAsString(10));
          // Filters in checkbox groups start checked; in radio groups ("R") only the group's
          // default filter starts checked.
          filter.DefaultCheck = true;
          if (table.FieldAsString(9) == "R")
          {
            filter.DefaultCheck = (table.FieldAsInteger(12) == filter.FilterID);
          }

          // These two filter ids always start unchecked, whatever their group type.
          if (filter.FilterID == 18) //ignore dead stocks
            filter.DefaultCheck = false;
          if (filter.FilterID == 104) // ignore Z-Sp500 constitue filter
            filter.DefaultCheck = false;          

          // Checked starts equal to DefaultCheck so ResetFilters can restore it later.
          filter.Checked = filter.DefaultCheck;
          // A duplicate filter id throws and ends loading, keeping the filters added so far.
          Add(filter.FilterID, filter);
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
    /// returns a list of Ids of filters, which belong to a given FilterGroupId
    /// </summary>
    /// <param name="filterGrpID">The filterGrpId to filter.</param>
    /// <returns>List with ids of filters with a given FilterGrpId</returns>    
    public List<int> GetMemberIDs(int filterGrpID)
    {
      List<int> list = new List<int>();
      foreach (NavTreeFilter flt in this.Values)     
      {
        if (flt.FilterGroupID == filterGrpID)
        {
          list.Add(flt.FilterID);
        }
      }
      return list;
    }

    /// <summary>
    /// returns a list of filters of a given filtergroup
    /// </summary>
    /// <param name="filterGrpID">The filterGrpId to filter.</param>
    /// <returns>List of filter with a given FilterGrpId</returns>
    public List<NavTreeFilter> GetMemberList(int filterGrpID)
    {
      // Sorting by print order and then by name matches the order of the query; the dictionary's
      // values are copied first, so the sort leaves the dictionary untouched.
      List<NavTreeFilter> list = new List<NavTreeFilter>(this.Values).FindAll(delegate(NavTreeFilter f) { return (f.FilterGroupID == filterGrpID); });      
      // sort list after printOrder then filterName
      list.Sort(delegate(NavTreeFilter f1, NavTreeFilter f2) {
        int result = f1.PrintOrder.CompareTo(f2.PrintOrder);
        if (result == 0)
        {
          result = f1.FilterName.CompareTo(f2.FilterName);
        }
        return result;
      });
      return list;
    }

    /// <summary>
    /// A filter that is not in the list counts as shown. A filter is shown only if it is checked
    /// and every filter it depends on is shown, checked recursively; a cycle of dependencies
    /// recurses until the stack overflows. FiltDependency may be null, because the constructor
    /// leaves it null when the column is null.
    /// </summary>
    private bool shouldShowFilter(int filterID)
    {
      if (!ContainsKey(filterID))
        return true;

      NavTreeFilter flt = this[filterID];
      bool result = flt.Checked;
      if (result && flt.FiltDependency != null && flt.FiltDependency.Count > 0) 
      {
        foreach (int depID in flt.FiltDependency.Keys)
        {
          if (!shouldShowFilter(depID))
            result = false;
        }
      }      
      return result;
    }

    public List<int> GetShownFilters(int filterGrpID)
    {
      // Only IsActiveFilter is tested here, not Checked.
      return GetMemberIDs(filterGrpID).FindAll(delegate(int id) { return (this[id].IsActiveFilter); });
    }

    public void ResetFilters()
    {
      // Sets every filter back to its load-time check state and active flag.
      foreach (NavTreeFilter flt in this.Values)
        {
          flt.Checked = flt.DefaultCheck;
          flt.IsActiveFilter = true;
        }
    }
  }
}
