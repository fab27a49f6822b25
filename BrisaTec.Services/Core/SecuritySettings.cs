/*
 * Settings object holding the IP addresses allowed into the admin area and a flag that forces SSL
 * on every page.
 */
using System.Collections.Generic;
using BrisaTec.Core.Configuration;

namespace BrisaTec.Core
{
    /// <summary>
    /// 安全设置
    /// </summary>
    public class SecuritySettings : ISettings
    {
        public List<string> AdminAreaAllowedIpAddresses { get; set; }
        public bool ForceSslForAllPages { get; set; }
    }
}
