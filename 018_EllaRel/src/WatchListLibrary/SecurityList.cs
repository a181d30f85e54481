using System;
using System.Collections.Generic;
using EllaRel.DataAccess;

namespace EllaRel.WatchListLibrary
{
  /// <summary>
  /// SecurityList object is a List of Security objects.
  /// </summary>
  public class SecurityList : List<Security>
  {
    /// <summary>
    /// create new empty SecurityList
    /// </summary>    
    public SecurityList() { }

    /// <summary>
    /// create new SecurityList of existing list
    /// </summary>
    /// <param name="existingList">the existing list </param>
    internal SecurityList(SecurityList existingList)
    {
      this.AddRange(existingList);
    }

    /// <summary>
    /// initalize a new securitylist with a given capacity
    /// </summary>
    /// <param name="capacity">the capacity</param>
    internal SecurityList(int capacity)
    {
      this.Capacity = capacity;
    }

    /// <summary>
    /// create new SecurityList from a HashSet
    /// </summary>
    /// <param name="existingList">the existing Hashset</param>
    internal SecurityList(HashSet<Security> existingList)
    {
      this.AddRange(existingList); 
    }

    /// <summary>
    /// Created new SecurityList from existing list
    /// </summary>
    /// <param name="existingList">the existing list</param>
    public SecurityList(System.Collections.IList existingList)
    {
      // The argument must really be a SecurityList, otherwise the cast throws
      // InvalidCastException.
      this.AddRange((SecurityList)existingList);
    }

    /// <summary>
    /// Create new SecurityList 
    /// </summary>
    /// <param name="g">first parameter must be a valid GlobalsForNavtreeStuff</param>
    /// <param name="assetIdList">HashSet with the assetids</param>
    internal SecurityList(GlobalsForNavtreeStuff g, HashSet<int> assetIdList)
    {
      // Asset ids for which Api.GetSymbolAndName fails are skipped. The g parameter is not used.
      foreach (int assetId in assetIdList)
      {
        string tmpCode;
        string tmpName;
        if (Api.GetSymbolAndName(assetId, out tmpCode, out tmpName))
        {
          this.Add(new Security(assetId, tmpCode, tmpName));         
        }
      }
    }

    /// <summary>
    /// clones the Securitylist
    /// </summary>
    /// <param name="newList">the resulting new list.</param>
    internal void Clone(out SecurityList newList)
    {
      // Copies only the list: both lists hold the same Security objects.
      newList = new SecurityList(this);
    }

    /// <summary>
    /// Helpermethod!
    /// warps the FindAll methods with try catch.
    /// InvalidOperation Exception is swallowed, if list has been modified before
    /// </summary>
    /// <param name="match">Predicate </param>
    /// <returns>a HashSet with all matching Securities</returns>
    internal HashSet<Security> MyFindAll(Predicate<Security> match)
    {
      List<Security> list = null;
      try
      {
        // FindAll throws InvalidOperationException if the list is changed during the search. Every
        // exception is caught, and the caller then gets an empty set, not a partial result.
        list = FindAll(match);
      }
      catch (Exception exc)
      {
        Console.WriteLine(exc.Message);
        // errors are swallowed to avoid InvalidOperationExceptions,
        // when the list is modifed but we still use the old version to iterate.
      }
      if (list == null)
        return new HashSet<Security>();
      // Duplicate entries of the same Security fold into one item in the set.
      return new HashSet<Security>(list);
    }
  }
}
