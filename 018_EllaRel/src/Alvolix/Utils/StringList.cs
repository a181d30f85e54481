namespace Alvolix.Utils {
   /// <summary>
   /// A list of one strings and one object.
   /// Its optimised to avoid creating new item objects all the time
   /// gc pressure
   /// </summary>
   public class StringList {
      private System.Collections.ArrayList items = new System.Collections.ArrayList();
      /// <summary>
      /// A struct, so each Add stores a boxed copy, and reusing this field later leaves earlier
      /// entries unchanged.
      /// </summary>
      private StringListItem item;

      public void Add(string s, object o) {
         item.str = s;
         item.obj = o;
         items.Add(item);
      }

      public int Count {
         get { return items.Count; }
      }

      /// <summary>
      /// Index must lie between 0 and Count minus one, or the ArrayList throws.
      /// </summary>
      public string GetStr(int index) {
         item = (StringListItem)items[index];
         return item.str;
      }

      public object GetObj(int index) {
         item = (StringListItem)items[index];
         return item.obj;
      }
   }

   internal struct StringListItem {
      public string str;
      public object obj;
   }
}
