using System.Web;

namespace BrisaTec.Services.Common
{
    /// <summary>
    /// Mobile device helper
    /// </summary>
    public partial interface IMobileDeviceHelper
    {
        /// <summary>
        /// Check whether request is made by mobile device
        /// </summary>
        /// <param name="httpContext">Context</param>
        /// <returns>Result</returns>
        bool IsMobileDevice(HttpContextBase httpContext);

        /// <summary>
        /// Gets a value indicating whether mobile devices support is enabled
        /// </summary>
        /// <returns>Result</returns>
        bool MobileDevicesSupported();

        /// <summary>
        /// Mobile devices support is enabled and a user agent is of mobile device
        /// </summary>
        /// <returns>Result</returns>
        bool CustomerDontUseMobileVersion();
    }
}
