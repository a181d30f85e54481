using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EllaRel.WatchListLibrary
{
  /// <summary>
  /// Classification represents the classifications of categories, subcategories
  /// hierarchy levels and subhierarchy levels. 
  /// </summary>
  /// <remarks>
  /// The classification is a simple Object which holds informations about
  /// its id,hierarchy depth level, name, its Parent(if exists), check state and
  /// some formatting informations for report layouting.
  /// </remarks>
  class Classification
  {
    public string ID;
    public int Level;
    public string Name;
    public string Desc;
    public bool HasChildren;
    /// <summary>
    /// New classifications start checked.
    /// </summary>
    public CheckState Checked = CheckState.Checked;
    public string Prefix;
    public Classification ParentObject;
    public Classification() { }

  }

  /// <summary>
  /// ClassificationList is a invariant-list of objects of Classification.
  /// It is used to show the classifactions in the systemlines dialog and create
  /// the parameters for the report layouting.
  /// </summary>
  class ClassificationList : List<Classification>
  {
    /// <summary>
    /// set all checked values to a given checkstate int the list
    /// </summary>
    /// <param name="cs">new checked state</param>
    internal void ChangeCheckOnAllItems(CheckState cs)
    {
      // Only the items in this list change; parents reached through ParentObject are changed only
      // if they are also in the list.
      foreach (Classification cl in this)
      {
        cl.Checked = cs;
      }
    }
  }
}
