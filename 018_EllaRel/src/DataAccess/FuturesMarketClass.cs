/*
 * Holds the same four values as FieldnameControlClass, copied unchanged from the constructor
 * arguments.
 */
using System;

namespace EllaRel.DataAccess
{
    internal class FuturesMarketClass
    {
        public bool IsUsed;
        public String OriginalName = "";
        public String DescriptiveName = "";
        public String AspectStringFormat = "";
        public FuturesMarketClass(bool isUsed, String name, String description, String aspectFormat)
        {
            IsUsed = isUsed;
            OriginalName = name;
            DescriptiveName = description;
            AspectStringFormat = aspectFormat;
        }
    }
}
