/*
 * Action filter that redirects requests from IP addresses missing from the configured admin list
 * to the access-denied page. An empty or missing list lets every address through. Child actions
 * and requests without a context or request are left alone.
 */
using System;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Core;
using BrisaTec.Core.Infrastructure;

namespace SoldaVio.Security
{
    public class AdminValidateIpAddressAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext == null || filterContext.HttpContext == null)
                return;

            if (filterContext.HttpContext.Request == null)
                return;

            //don't apply filter to child methods
            if (filterContext.IsChildAction)
                return;

            
            bool ipAllowed = false;
            
            var securitySettings = EngineContext.Current.Resolve<SecuritySettings>();
            var ips = securitySettings.AdminAreaAllowedIpAddresses;
            if (ips != null && ips.Count > 0)
            {
                //get current IP address
                var webHelper = EngineContext.Current.Resolve<IWebHelper>();
                foreach (string ip in ips)
                {
                    // The match is an exact string compare that ignores case, so an entry only
                    // matches when its text is identical to the client's address text.
                    if (ip.Equals(webHelper.GetCurrentIpAddress(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        ipAllowed = true;
                        break;
                    }
                }
            }
            else
            //none specified
            {
                ipAllowed = true;
            }
            if (!ipAllowed)
            {
                var webHelper = EngineContext.Current.Resolve<IWebHelper>();
                var pageUrl = webHelper.GetThisPageUrl(false);
                // No redirect is set on the access-denied page itself, which keeps that page
                // reachable and avoids a redirect loop. The check is a case-insensitive prefix
                // match of the store location plus admin/security/accessdenied.
                if (!pageUrl.StartsWith(string.Format("{0}admin/security/accessdenied", webHelper.GetStoreLocation()), StringComparison.InvariantCultureIgnoreCase))
                {
                    filterContext.Result = new RedirectResult(webHelper.GetStoreLocation() + "admin/security/accessdenied");
                }
            }
        }
    }
}
