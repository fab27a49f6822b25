/*
 * 替身（stand-in）：SQL Server Compact 的 EF 连接工厂与 ADO 帮助类，转交本机 MariaDB。
 * Compact 连接串指向一个数据库文件：程序自己的库文件 BrisaTec.Db.sdf 打开程序自己的 MariaDB 库（GetConnStr()）；
 * 其他文件（如 ...\BrisaTec.Db111.sdf）打开以该文件名命名的 MariaDB 数据库（BrisaTec_Db111），服务器与账号取自程序自己的连接串。
 */
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;

namespace System.Data.Entity.Infrastructure
{
    public class SqlCeConnectionFactory : IDbConnectionFactory
    {
        public SqlCeConnectionFactory(string providerInvariantName)
        {
            ProviderInvariantName = providerInvariantName;
        }

        public string ProviderInvariantName { get; private set; }

        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            // 设为默认工厂后，本进程所有上下文都经过这里：程序自己的 MariaDB 连接串（不指向 .sdf）原样使用
            if (nameOrConnectionString.IndexOf(".sdf", StringComparison.OrdinalIgnoreCase) < 0)
                return new MySqlConnection(nameOrConnectionString);
            // The EF class of this name opens SQL Server Compact connections through its provider;
            // this stub ignores ProviderInvariantName and always returns a MySqlConnection,
            // rewriting an .sdf Data Source through ToMariaDb.
            return new MySqlConnection(ToMariaDb(nameOrConnectionString));
        }

        /// <summary>
        /// Compact 连接串 → MariaDB 连接串：BrisaTec.Db.sdf 即程序自己的库；其他库名取 .sdf 文件名，非字母数字改为下划线
        /// </summary>
        public static string ToMariaDb(string compactConnectionString)
        {
            var file = Regex.Match(compactConnectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
            var name = file.Substring(file.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            if (name.EndsWith(".sdf", StringComparison.OrdinalIgnoreCase))
                name = name.Substring(0, name.Length - 4);
            if (name.Equals("BrisaTec.Db", StringComparison.OrdinalIgnoreCase))
                return global::BrisaTec.Core.BrisaTec.GetConnStr();
            var builder = new MySqlConnectionStringBuilder(global::BrisaTec.Core.BrisaTec.GetConnStr());
            builder.Database = Regex.Replace(name, "[^A-Za-z0-9]", "_");
            return builder.ConnectionString;
        }
    }
}

namespace DBCode
{
    public static class SqlCeHelper
    {
        /// <summary>
        /// 执行查询并返回 DataTable
        /// </summary>
        public static DataTable ExecuteDataTable(string connectionString, CommandType commandType, string commandText)
        {
            using (var conn = new MySqlConnection(SqlCeConnectionFactory.ToMariaDb(connectionString)))
            using (var cmd = new MySqlCommand(commandText, conn) { CommandType = commandType })
            using (var adapter = new MySqlDataAdapter(cmd))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }
    }
}
