namespace Alvolix.distribute.Forms
{
    /// <summary>Why the database folder needs setting up (FormDatabaseMissingSetup).</summary>
    public enum CurrentDatabaseState
    {
        FolderMissing,
        NoDatabases
    }
}
