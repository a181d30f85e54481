/*
 * Creates the EllaRel watchlist control after attaching the static assembly resolver, which stays
 * attached once however many controls are made.
 */
using System.ComponentModel;
using AssemblyResolver;
using RightEdge.Common;

namespace EllaRel.Integration.RightEdge
{
    [DisplayName("EllaRel Watchlist")]
    [HasNoSettingsAttribute]
    public class WatchListPlugin : IWatchListPlugin
    {
        public IWatchListControl CreateWatchlistControl(IRightEdgeApp rightEdgeApp)
        {
            StaticPluginAssemblyResolver.HandleUnresovledAssemblies();
            return new RightEdgeWatchListSelector(rightEdgeApp);
        }
    }
}
