namespace Distribution
{
    /// <summary>Where the single-thread, poor-connection download stands (DownloadNewDBSinglePoorQuality).</summary>
    public enum PoorDownloadState
    {
        Started,
        StartedCancelling,
        Working,
        Finished,
        Failed,
        Cancelled
    }
}
