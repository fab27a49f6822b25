/*
 * Sales summary per product. It left-joins detail lines to their order log by bill code and keeps
 * lines whose order has IsResting 1 within the date range. It then groups by goods code and name,
 * summing quantity, amount and profit. Finally it sorts by one of those totals and pages the
 * anonymous rows.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;

namespace BrisaTec.Services.Customers
{
    public partial class OrderLogService : IOrderLogService
    {
        public IPagedList<object> GoodsGetCurrent(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end)
        {
            // A line with no matching order gets null order fields, which the IsResting filter
            // below removes.
            var lines = from od in _orderDetailRepository.Table
                     join tt in _orderLogRepository.Table on od.OrderCode equals tt.BillCode into temp
                     from t in temp.DefaultIfEmpty()
                     select new
                     {
                         t.IsResting,
                         t.CreateTime,
                         od.GoodsCode,
                         od.GoodsName,
                         od.Number,
                         od.TotalMoney,
                         od.Profit
                     };
            // Filtering happens before grouping, so only lines from orders with IsResting 1 count
            // toward the sums.
            lines = lines.Where(c => c.IsResting == 1);
            if (start != null)
                lines = lines.Where(c => c.CreateTime >= start);
            if (end != null)
            {
                // The end is moved to the next day and compared with <=, so the whole end day is
                // included.
                end = end.Value.AddDays(1);
                lines = lines.Where(c => c.CreateTime <= end);
            }

            // Example: two lines for the same code and name, with Number 2 and 3 and TotalMoney 10
            // and 15, become one row with Count 5 and SumMoney 25. The same code under two
            // different names gives two rows.
            var totals = lines.GroupBy(p => new { p.GoodsCode, p.GoodsName })
                    .Select(g => new
                    {
                        GoodsCode = g.Key.GoodsCode,
                        GoodsName = g.Key.GoodsName,
                        Count = g.Sum(c => c.Number),
                        SumMoney = g.Sum(c => c.TotalMoney),
                        SumProfit = g.Sum(c => c.Profit)
                    });
            // Only Count, SumMoney and SumProfit sort. Any other name leaves the groups unsorted,
            // and PagedList then pages them in memory after loading them all.
            if (orderdesc)
            {
                switch (orderName)
                {
                    case "Count":
                        totals = totals.OrderByDescending(c => c.Count);
                        break;
                    case "SumMoney":
                        totals = totals.OrderByDescending(c => c.SumMoney);
                        break;
                    case "SumProfit":
                        totals = totals.OrderByDescending(c => c.SumProfit);
                        break;
                }
            }
            else
            {
                switch (orderName)
                {
                    case "Count":
                        totals = totals.OrderBy(c => c.Count);
                        break;
                    case "SumMoney":
                        totals = totals.OrderBy(c => c.SumMoney);
                        break;
                    case "SumProfit":
                        totals = totals.OrderBy(c => c.SumProfit);
                        break;
                }
            }
            // Paging is applied to the grouped rows, so pageSize counts products, not detail
            // lines.
            return new PagedList<object>(totals, pageIndex, pageSize);
        }
    }
}
