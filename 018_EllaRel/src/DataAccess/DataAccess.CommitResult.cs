/*
 * Names the three outcomes a commit can report: ok, empty, failed.
 */
namespace EllaRel.DataAccess
{
    internal enum CommitResult
    {
        ok,
        empty,
        failed
    };
}
