using Alvolix;

namespace AsyncHttpTools
{
    /// <summary>
    /// The form POST the database downloaders send for the history list, through the feed-server
    /// client's connection settings (proxy, time-out, user agent).
    /// </summary>
    public class SimpleAsyncWebRequest
    {
        /// <summary>Posts data (form-encoded) to url; on success data holds the server's reply.</summary>
        public bool Post(string url, ref string data)
        {
            return G.Http.SendPostData(url, ref data);
        }
    }
}
