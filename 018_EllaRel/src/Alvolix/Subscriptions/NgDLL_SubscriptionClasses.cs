/*
 * Holds the plain data types of the subscription file: a subscription holds packages, and each
 * package holds scalar settings and a list of databases. The XML serializer reads and writes
 * exactly these public fields.
 */
using System;
using System.Collections.Generic;

// meta data classes to handle subscription file.

namespace Alvolix.Subscriptions
{
    internal static class SubVac
    {
        public static string FamilyVac = "FAMILY_VAC_PLACEHOLDER";
    }

    [Serializable]
    public class SubscriptionClass
    {
        /// <summary>
        /// The initializer matters to the reader, which counts on Packages being non-null for a new
        /// object.
        /// </summary>
        public List<PackageClass> Packages = new List<PackageClass>();
    }

    [Serializable]
    public class PackageClass
    {
        public int packageid;
        public string Name;
        public int Licences;
        public DateTime Expiry;
        public DateTime SubStart;
        public bool Trial;
        public DbListClass DBList;
    }

    [Serializable]
    public class DbClass
    {
        public string Name;
        public int ID;
        public int Order;

        public DbClass() { }

        public DbClass(string name, int id, int order)
        {
            Name = name;
            ID = id;
            Order = order;
        }
    }

    [Serializable]
    public class DbListClass : List<DbClass>
    {
        /// <summary>
        /// Find returns the first entry whose Name equals name exactly and case-sensitively. A null
        /// name matches an entry whose Name is null.
        /// </summary>
        public bool ContainsName(string name)
        {
            DbClass dbc = Find((item) => item.Name == name);
            return (dbc != null);
        }

        public DbClass GetDbInfo(string name)
        {
            // The result is null when no entry has that name, and the first match is returned when
            // there are duplicates.
            return Find((dbc) => dbc.Name == name);
        }
    }
}
