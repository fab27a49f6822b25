/*
 * Declares generic data access for any BaseEntity: lookup by Guid key, single-entity writes, a
 * composable IQueryable, in-memory filtering and DataTable export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrisaTec.Core.Data
{
    /// <summary>
    /// 仓储
    /// </summary>
    public interface IRepository<T> where T : BaseEntity
    {
        T GetById(Guid id);
        void Insert(T entity);
        void Update(T entity);
        void Delete(T entity);
        /// <summary>
        /// 在内存中筛选（条件可含 EF 无法翻译的调用）
        /// </summary>
        IEnumerable<T> FindAll(Func<T, bool> predicate);
        /// <summary>
        /// 查询结果转为 DataTable（列为实体属性）
        /// </summary>
        DataTable GetDataTable(IQueryable<T> query);
        /// <summary>
        /// Table is an IQueryable&lt;T&gt;, so a query composed from it can be passed to
        /// GetDataTable.
        /// </summary>
        IQueryable<T> Table { get; }
    }
}
