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
            var gg = from od in _orderDetailRepository.Table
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
            gg = gg.Where(c => c.IsResting == 1);
            if (start != null)
                gg = gg.Where(c => c.CreateTime >= start);
            if (end != null)
            {
                end = end.Value.AddDays(1);
                gg = gg.Where(c => c.CreateTime <= end);
            }

            var it = gg.GroupBy(p => new { p.GoodsCode, p.GoodsName })
                    .Select(g => new
                    {
                        GoodsCode = g.Key.GoodsCode,
                        GoodsName = g.Key.GoodsName,
                        Count = g.Sum(c => c.Number),
                        SumMoney = g.Sum(c => c.TotalMoney),
                        SumProfit = g.Sum(c => c.Profit)
                    });
            if (orderdesc)
            {
                switch (orderName)
                {
                    case "Count":
                        it = it.OrderByDescending(c => c.Count);
                        break;
                    case "SumMoney":
                        it = it.OrderByDescending(c => c.SumMoney);
                        break;
                    case "SumProfit":
                        it = it.OrderByDescending(c => c.SumProfit);
                        break;
                }
            }
            else
            {
                switch (orderName)
                {
                    case "Count":
                        it = it.OrderBy(c => c.Count);
                        break;
                    case "SumMoney":
                        it = it.OrderBy(c => c.SumMoney);
                        break;
                    case "SumProfit":
                        it = it.OrderBy(c => c.SumProfit);
                        break;
                }
            }
            return new PagedList<object>(it, pageIndex, pageSize);
        }
    }
}
