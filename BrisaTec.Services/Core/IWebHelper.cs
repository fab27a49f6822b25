/*
 * Contract for request helpers: client IP, current page URL with or without query string and SSL,
 * store location, and SSL status.
 */
namespace BrisaTec.Core
{
    /// <summary>
    /// Web 帮助接口（仅类型：Security 下的特性未被应用）
    /// </summary>
    public interface IWebHelper
    {
        string GetCurrentIpAddress();
        string GetThisPageUrl(bool includeQueryString);
        string GetThisPageUrl(bool includeQueryString, bool useSsl);
        string GetStoreLocation();
        bool SslEnabled();
    }
}
