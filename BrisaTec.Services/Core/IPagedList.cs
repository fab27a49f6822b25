/*
 * Contract for a list that holds one page of results together with its paging totals.
 */
using System.Collections.Generic;

namespace BrisaTec.Core
{
    /// <summary>
    /// 分页列表
    /// </summary>
    public interface IPagedList<T> : IList<T>
    {
        int PageIndex { get; }
        int PageSize { get; }
        int TotalCount { get; }
        int TotalPages { get; }
    }
}
