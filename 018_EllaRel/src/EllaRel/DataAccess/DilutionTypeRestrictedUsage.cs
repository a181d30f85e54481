namespace EllaRel.DataAccess
{
    /// <summary>
    /// A dilution type of the core database's dilutiontype table, as the restricted list gives it.
    /// </summary>
    public class DilutionTypeRestrictedUsage
    {
        public int ID;
        public string Description;

        public DilutionTypeRestrictedUsage(int id, string description)
        {
            ID = id;
            Description = description;
        }
    }
}
