/*
 * Describes data fields by original name, descriptive name, format string and a used flag, and
 * looks them up by name. FieldNameControlClass only forwards its arguments to
 * FieldnameControlClass.
 */
using System;
using System.Collections.Generic;

namespace EllaRel.DataAccess
{
    [Obsolete("Minor naming change... use FieldnameControlClass instead")]
    public class FieldNameControlClass : FieldnameControlClass
    {
        public FieldNameControlClass(bool isUsed, string name, string description, string aspectFormat)
            :base(isUsed,name,description,aspectFormat)
        {
        }
    }
    public class FieldnameControlClass
    {
        public bool IsUsed;
        public String OriginalName = "";
        public String DescriptiveName = "";
        public String AspectStringFormat = "";
        public FieldnameControlClass(bool isUsed, String name, String description, String aspectFormat)
        {
            IsUsed = isUsed;
            OriginalName = name;
            DescriptiveName = description;
            AspectStringFormat = aspectFormat;
        }
    }
    public class FieldnameDescriptionList : List<FieldnameControlClass>
    {
        /// <summary>
        /// Returns the first entry whose OriginalName equals aux ignoring case; otherwise a new
        /// unused entry labelled Unknown Field with format {0}, which is not added to the list.
        /// </summary>
        public FieldnameControlClass GetAuxFieldInfo(string aux)
        {
            foreach (FieldnameControlClass f in this)
            {
                if (String.Compare(f.OriginalName, aux, true) == 0)
                    return f;
            }
            return new FieldnameControlClass(false, aux, "Unknown Field", "{0}");
        }
    }
}
