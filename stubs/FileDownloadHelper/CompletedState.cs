// Stand-in for the FileDownloadHelper library's CompletedState, which no registry here serves.
namespace FileDownloadHelper
{
    public enum CompletedState
    {
        OK,
        Failed,
        Cancelled
    }
}
