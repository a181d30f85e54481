#region namespaces
#endregion

namespace EllaRel.WatchListLibrary {
   /// <summary>
   /// Enumerate the available filter UI types
   /// </summary>
   public enum FilterGroupType {
      /// <summary>
      /// CheckBox is 0 and the default, and RadioButton is 1.
      /// </summary>
      CheckBox,
      RadioButton
   }

}
