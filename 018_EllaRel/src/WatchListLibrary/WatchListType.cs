namespace EllaRel.WatchListLibrary {
   /// <summary>
   /// Idents for diffrent types of lists
   /// </summary>
   public enum WatchListType {
      /// <summary>
      /// Explicit numbers keep each list type's value fixed even if members are reordered.
      /// </summary>
      Dynamic = 0,
      Static = 1,
      Set = 2,
      Defaults = 3
   }
}
