namespace Alvolix.Classes
{
    /// <summary>
    /// A user-defined roll (days before the trading day) or an automatic roll to a back month.
    /// </summary>
    public enum RollType
    {
        UserDefined,
        BackmonthAuto
    }
}
