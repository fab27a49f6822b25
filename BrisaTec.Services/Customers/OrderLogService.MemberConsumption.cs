/*
 * Builds a paged per-card summary of OrderLog rows with IsResting equal to 1, optionally limited
 * to a creation-time window. Rows are grouped on the CardId and CardName pair, and each group
 * yields the summed TotalNum as Count and the summed TotalMoney as SumMoney. The caller sorts on
 * either total by name, ascending or descending.
 */
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using System.Linq;
using System;

namespace BrisaTec.Services.Customers
{
    public partial class OrderLogService : IOrderLogService
    {
        public IPagedList<object> GetAllMemGetCurrent(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end)
        {
            var query = _orderLogRepository.Table;
            query = query.Where(c => c.IsResting == 1);
            if (start.HasValue)
            {
                query = query.Where(c => c.CreateTime >= start);
            }
            if (end.HasValue)
            {
                // The end date is moved forward one day so that, when a caller passes a midnight
                // date, records made at any time on that day still satisfy CreateTime <= end.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime <= end);
            }
            // Grouping on both CardId and CardName means one card stored under two names yields
            // two rows; for example three rows for one card with TotalNum 2, 1 and 4 give Count 7.
            var list = query.GroupBy(p=>new {p.CardId,p.CardName}).Select(c => new { c.Key.CardId, c.Key.CardName, Count = c.Sum(d => d.TotalNum), SumMoney = c.Sum(d => d.TotalMoney) });
            if (orderdesc)
            {
                // Any orderName other than "Count" or "SumMoney", including null, leaves the
                // grouped query unordered, in either direction.
                switch (orderName)
                {
                    case "Count":
                        {
                            list = list.OrderByDescending(c => c.Count);
                            break;
                        }
                    case "SumMoney":
                        {
                            list = list.OrderByDescending(c => c.SumMoney);
                            break;
                        }
                    default: { break; }
                }
            }
            else
            {
                switch (orderName)
                {
                    case "Count":
                        {
                            list = list.OrderBy(c => c.Count);
                            break;
                        }
                    case "SumMoney":
                        {
                            list = list.OrderBy(c => c.SumMoney);
                            break;
                        }
                    default: { break; }
                }
            }
            return new PagedList<object>(list, pageIndex, pageSize);
        }
    }
}
