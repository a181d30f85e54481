/*
 * Plain serializable records describing a database and the per-table update information attached
 * to it. A new CobraDatabaseInfo starts with an empty TablesLastUpdated list and SchemaVersion 13.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EllaRel.DataAccess
{
    [Serializable]
    public class LastUpdateClass
    {
        public string Item;
        public double Edition;
        public double EditionID;
        public string FriendlyEdition; 
        public Int32 FirstDate;
        public Int32 LastDate;
        public Int64 Timestamp;
        public string EditionType;
    }
    [Serializable]
    public class CobraDatabaseInfo
    {
        public int DbId;
        public string Name;
        public string DbName;
        public string Length;
        public int DbOrder;
        public DateTime GenerationDate;
        public bool Corrupt;
        public List<LastUpdateClass> TablesLastUpdated = new List<LastUpdateClass>();
        public int SchemaVersion = 13;
    }
}
