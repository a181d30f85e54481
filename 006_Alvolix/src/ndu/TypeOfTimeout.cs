namespace ndu
{
    /// <summary>
    /// Which button of a popup carries the countdown: OnTimeout ends it as OK, OnIgnore as Ignore
    /// (ask again later).
    /// </summary>
    public enum TypeOfTimeout
    {
        OnTimeout,
        OnIgnore
    }
}
