

using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// REST interface methods for data service status.
    /// </summary>
    public class StatusController : Controller
    {
        /// <summary>
        /// "status" - returns data service current status.
        /// </summary>
        [HttpGet("api/v1/status")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult status()
        {
            // Returns a fixed OK whenever the request passes the local-caller and subscription
            // check. It does not probe any data source.
            return (Ok("OK"));
        }
    }
}
