/*
 * Resolves the database connection string: a non-empty BRISATEC_CONN environment variable takes
 * precedence over the "BrisaTec" entry in the application configuration.
 */
using System;
using System.Configuration;

namespace BrisaTec.Core
{
    /// <summary>
    /// 全局配置
    /// </summary>
    public static class BrisaTec
    {
        /// <summary>
        /// 数据库（MariaDB）连接字符串：环境变量 BRISATEC_CONN 优先，否则取配置文件中的 BrisaTec 连接
        /// </summary>
        public static string GetConnStr()
        {
            var conn = Environment.GetEnvironmentVariable("BRISATEC_CONN");
            if (!string.IsNullOrEmpty(conn))
                return conn;
            var setting = ConfigurationManager.ConnectionStrings["BrisaTec"];
            // Yields null when the configuration has no such entry, so callers must handle null.
            return setting == null ? null : setting.ConnectionString;
        }
    }
}
