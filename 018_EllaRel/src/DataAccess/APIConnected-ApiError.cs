using System;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Connect to database success or disaster
    /// </summary>
    /// <param name="state">Connection State</param>
    /// <param name="message">Message Receipt</param>
    [Obsolete("ApiConnected isn't used very often... we are considering removing this")]
    public delegate void ApiConnected(bool state, string message);

    /// <summary>
    /// Error Message
    /// </summary>
    /// <param name="message">Message Transcript</param>
    [Obsolete("ApiError isn't used very often - use OperationalResult for each call instead")]
    public delegate void ApiError(string message);

}
