/*
 * Defines the Entity Framework context on the MySQL provider, together with a command interceptor
 * that repairs LIKE patterns. The static constructor registers the interceptor once, and from then
 * on it rewrites the text of every command before execution. Model building maps each concrete
 * BaseEntity subclass to a table named after the class and marks Guid Id properties as values that
 * code must assign.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;
using System.Text.RegularExpressions;
using BrisaTec.Core;
using MySql.Data.Entity;

namespace BrisaTec.Data
{
    /// <summary>
    /// 数据上下文（MariaDB，经 MySql.Data.Entity）：表名与实体类名相同，数据库不存在时由 EF 创建
    /// </summary>
    [DbConfigurationType(typeof(MySqlEFConfiguration))]
    public class BrisaTecObjectContext : DbContext
    {
        static BrisaTecObjectContext()
        {
            // DbInterception.Add registers the interceptor for the whole process, so it is done
            // once here rather than in each context instance.
            DbInterception.Add(new MySqlLikeInterceptor());
        }

        public BrisaTecObjectContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // If this convention were not removed, EF would pluralize table names and expect, for
            // example, an OrderLogs table for OrderLog.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            foreach (var type in typeof(BaseEntity).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(BaseEntity).IsAssignableFrom(t)))
            {
                modelBuilder.RegisterEntityType(type);
            }
            // Because the database does not generate these keys, every entity must have its Id set
            // before insert, as the seeder does with Guid.NewGuid().
            modelBuilder.Properties<System.Guid>().Where(p => p.Name == "Id")
                .Configure(p => p.HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None));
            base.OnModelCreating(modelBuilder);
        }
    }
}

namespace BrisaTec.Data
{
    /// <summary>
    /// MySql.Data.Entity 6.9.5 把 Contains/StartsWith/EndsWith 的变量写成字面量 LIKE '%p__linq__0%'：
    /// 改为 LIKE CONCAT('%', @p__linq__0, '%')
    /// </summary>
    public class MySqlLikeInterceptor : IDbCommandInterceptor
    {
        /// <summary>
        /// The three groups capture an optional leading %, the parameter name, and an optional
        /// trailing %.
        /// </summary>
        private static readonly Regex Literal = new Regex(@"LIKE '(%?)(p__linq__\d+)(%?)'");

        private static void Fix(DbCommand command)
        {
            // For a StartsWith pattern LIKE 'p__linq__1%', group 1 is empty and the result is LIKE
            // CONCAT('', @p__linq__1, '%').
            command.CommandText = Literal.Replace(command.CommandText, m => "LIKE CONCAT('" + m.Groups[1].Value + "', @" + m.Groups[2].Value + ", '" + m.Groups[3].Value + "')");
        }

        /// <summary>
        /// Only the Executing hooks rewrite the command text; the Executed hooks do nothing.
        /// </summary>
        public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) { Fix(command); }
        public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) { }
        public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext) { Fix(command); }
        public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext) { }
        public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) { Fix(command); }
        public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) { }
    }
}
