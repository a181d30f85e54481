/*
 * Declares the callback signature that hands an UpdateStatus to its handler.
 */
namespace EllaRel.DataAccess
{
    internal delegate void PduUpdateEvent(UpdateStatus status);
}
