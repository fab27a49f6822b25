/*
 * Authorization filter that moves GET requests between HTTP and HTTPS according to the requirement
 * given to the attribute, unless the security settings force SSL for every page. It does nothing
 * for child actions, for non-GET requests or before the database is installed. Yes redirects a
 * plain request to the secured URL only when SSL is enabled. No redirects a secured request to the
 * plain URL. NoMatter leaves the request as it is.
 */
using System;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Infrastructure;
using Nop.Web.Framework.Security;

namespace SoldaVio.Security
{
    /// <summary>
    /// Only one instance is allowed per class or action, and Inherited lets derived controllers
    /// keep the requirement.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class NopHttpsRequirementAttribute : FilterAttribute, IAuthorizationFilter
    {
        public NopHttpsRequirementAttribute(SslRequirement sslRequirement)
        {
            this.SslRequirement = sslRequirement;
        }
        
        public SslRequirement SslRequirement { get; set; }
  
        public virtual void OnAuthorization(AuthorizationContext filterContext)
        {
            if (filterContext == null)
                throw new ArgumentNullException("filterContext");


            if (filterContext.IsChildAction)
                //don't apply filter to child methods
                return;

            // A redirect makes the browser reissue the request as a GET, so redirecting a POST
            // would drop its posted data.
            if (!String.Equals(filterContext.HttpContext.Request.HttpMethod, "GET", StringComparison.OrdinalIgnoreCase))
                //only HTTP GET requests could be redirected to SSL pages
                return;
            
            bool currentConnectionSecured = filterContext.HttpContext.Request.IsSecureConnection;

            // Returns before any settings are resolved while the database is not installed.
            if (!DataSettingsHelper.DatabaseIsInstalled())
                return;

            var securitySettings = EngineContext.Current.Resolve<SecuritySettings>();
            #region Force SSL

            // Writes to the attribute's own property, so the switch below sees Yes for this
            // request and for any later request handled by the same attribute instance.
            if (securitySettings.ForceSslForAllPages)
                //all pages are forced to be shown over SSL regardless of yes or no
                SslRequirement = SslRequirement.Yes;

            #endregion

            switch (SslRequirement)
            {
                case SslRequirement.Yes:
                    {
                        //redirect if not in SSL
                        if (!currentConnectionSecured)
                        {
                            //redirect to HTTPS version of page
                            var webHelper = EngineContext.Current.Resolve<IWebHelper>();
                            
                            //ensure that SSL if enabled
                            if (!webHelper.SslEnabled())
                                break;

                            // When SSL is not enabled the code breaks out before this point, no
                            // result is set, and the page is served over the current connection.
                            string url = webHelper.GetThisPageUrl(true, true);
                            filterContext.Result = new RedirectResult(url);
                        }
                    }
                    break;
                case SslRequirement.No:
                    {
                        //redirect if in SSL
                        if (currentConnectionSecured)
                        {
                            //redirect to HTTP version of page
                            var webHelper = EngineContext.Current.Resolve<IWebHelper>();
                            string url = webHelper.GetThisPageUrl(true, false);
                            filterContext.Result = new RedirectResult(url);
                        }
                    }
                    break;
                case SslRequirement.NoMatter:
                    {
                        //do nothing
                    }
                    break;
                default:
                    // Reached only for an SslRequirement value outside Yes, No and NoMatter, such
                    // as an integer cast to the enum.
                    throw new NopException("Not supported SslProtected parameter");
            }
        }
    }
}
