namespace Alvolix.LocalDBTracker
{
    /// <summary>
    /// The tracker of the databases in the data folder that MainForm holds (localDBs). The window
    /// reads nothing from it, so it holds nothing yet.
    /// </summary>
    public class DBTracker
    {
    }
}
