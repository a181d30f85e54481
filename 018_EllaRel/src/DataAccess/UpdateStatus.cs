/*
 * Four update outcomes, used as the argument type of PduUpdateEvent callbacks.
 */
namespace EllaRel.DataAccess
{
    internal enum UpdateStatus
    {
        DataUpdated,
        ProgramUpdated,
        NoSubscription,
        TooManyConnections
    };
}
