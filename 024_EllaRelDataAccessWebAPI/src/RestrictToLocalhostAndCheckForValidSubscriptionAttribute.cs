using System.Net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// A caller not on this machine gets 403; so does every caller while no database holds a
    /// current subscription (Api.HasValidSubscription).
    /// </summary>
    public class RestrictToLocalhostAndCheckForValidSubscriptionAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            IPAddress remote = context.HttpContext.Connection.RemoteIpAddress;
            if (remote == null || !IPAddress.IsLoopback(remote))
                context.Result = new ContentResult { StatusCode = 403, Content = "Can Only Access from localhost or 127.0.0.1" };
            else if (!Api.HasValidSubscription())
                context.Result = new ContentResult { StatusCode = 403, Content = "No valid subscription" };
        }
    }
}
