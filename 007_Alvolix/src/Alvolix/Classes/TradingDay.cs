namespace Alvolix.Classes
{
    /// <summary>
    /// The day a contract rolls before: last trading day or first notice date. customized.cc stores
    /// the number, in the order of the edit form's "Roll before..." list.
    /// </summary>
    public enum TradingDay
    {
        LTD,
        FND
    }
}
