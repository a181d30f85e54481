namespace Alvolix.Utils
{
    /// <summary>
    /// How the HTTP clients reach the feed servers; stored as an int in the registry value AccessType.
    /// The callers use several spellings for the same three choices, so each has its aliases.
    /// </summary>
    public enum AccessTypes : int
    {
        /// <summary>No proxy: requests go straight out (Proxy = null).</summary>
        direct = 0,
        Direct = direct,
        DirectTraffic = direct,
        NoProxy = direct,
        windowsDefault = direct,

        /// <summary>The proxy configured on the machine (the request's default proxy).</summary>
        preConfig = 1,

        /// <summary>The proxy server, port and credentials given in the settings.</summary>
        Proxy = 2,
        ExplicitProxy = Proxy,
        ManualProxy = Proxy,
    }
}
