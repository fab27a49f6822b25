/*
 * Treats the database as installed once GetConnStr yields a non-empty string from either source.
 */
namespace BrisaTec.Core.Data
{
    /// <summary>
    /// 数据设置
    /// </summary>
    public static class DataSettingsHelper
    {
        /// <summary>
        /// 数据库是否已配置
        /// </summary>
        public static bool DatabaseIsInstalled()
        {
            return !string.IsNullOrEmpty(global::BrisaTec.Core.BrisaTec.GetConnStr());
        }
    }
}
