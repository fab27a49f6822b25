/*
 * Materialises one zero-based page into the list itself and records the paging totals. The
 * IQueryable constructor counts the source first. If the expression is ordered, it pages in the
 * database; otherwise it pulls the whole query into memory and skips there. The IList constructor
 * always pages in memory. Both paths end in Init, which stores the numbers and fills the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrisaTec.Core
{
    /// <summary>
    /// 分页列表（pageIndex 从 0 开始）
    /// </summary>
    public class PagedList<T> : List<T>, IPagedList<T>
    {
        /// <summary>
        /// 查询分页：已排序的查询在数据库中分页，未排序的查询（EF 不允许 Skip）在内存中分页
        /// </summary>
        public PagedList(IQueryable<T> source, int pageIndex, int pageSize)
        {
            // The count runs as a separate query before the page is fetched.
            int total = source.Count();
            // An expression ending in OrderBy or OrderByDescending has an IOrderedQueryable type,
            // so only sorted queries reach the database-side Skip.
            IEnumerable<T> items = typeof(IOrderedQueryable).IsAssignableFrom(source.Expression.Type)
                ? source.Skip(pageIndex * pageSize).Take(pageSize)
                : source.AsEnumerable().Skip(pageIndex * pageSize).Take(pageSize);
            Init(items.ToList(), total, pageIndex, pageSize);
        }

        /// <summary>
        /// 按商品类型筛选后的查询分页：goodsType 已由调用方用于筛选，分页同上
        /// </summary>
        public PagedList(IQueryable<T> source, int pageIndex, int pageSize, int goodsType)
            : this(source, pageIndex, pageSize)
        {
        }

        /// <summary>
        /// 列表分页
        /// </summary>
        public PagedList(IList<T> source, int pageIndex, int pageSize)
        {
            Init(source.Skip(pageIndex * pageSize).Take(pageSize).ToList(), source.Count, pageIndex, pageSize);
        }

        private void Init(List<T> items, int total, int pageIndex, int pageSize)
        {
            TotalCount = total;
            PageIndex = pageIndex;
            PageSize = pageSize;
            // This is ceiling division. For example, 25 items at size 10 give (25 + 9) / 10 = 3
            // pages, and a page size of zero or less gives 0 pages.
            TotalPages = pageSize > 0 ? (total + pageSize - 1) / pageSize : 0;
            AddRange(items);
        }

        public int PageIndex { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        public int TotalPages { get; private set; }
    }
}
