using System.Web.Routing;
using BrisaTec.Core.Plugins;

namespace BrisaTec.Services.Common
{
    /// <summary>
    /// Provides an interface for creating miscellaneous plugins
    /// </summary>
    public partial interface IMiscPlugin : IPlugin
    {
        /// <summary>
        /// Gets a configuration route
        /// </summary>
        /// <param name="actionName">Action name</param>
        /// <param name="controllerName">Controller name</param>
        /// <param name="routeValues">Route values</param>
        void GetConfigurationRoute(out string actionName, out string controllerName, out RouteValueDictionary routeValues);
    }
}
