/*
 * Pages order logs of type 2 with IsResting 1, newest first. Before those fixed conditions, it
 * applies optional filters on date range, bill code, a card id or card name, and an exact total.
 */
using System;
using System.Linq;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using System.Web.Http;

namespace BrisaTec.Services.Customers
{
    public partial class OrderLogService : IOrderLogService
    {
        [HttpPost]
        public  Core.IPagedList<OrderLog> GetGoodsReturn(int pageIndex, int pageSize, DateTime? start, DateTime? end, string CardId,
            string BillCode, int? Monry)
        {
           var  query = _orderLogRepository.Table;
            if (start.HasValue)
            {
                query = query.Where(c => c.CreateTime >= start);
            }
            if (end.HasValue)
            {
                // Unlike the other queries, the end is used as given. With a midnight end value,
                // records later that day are not included.
                query = query.Where(c => c.CreateTime <= end);

            }

            // Null and empty strings both skip the bill code filter.
            if (BillCode != null && BillCode != "")
            {
                query = query.Where(c => c.BillCode == BillCode);
            }
            if (CardId != null && CardId != "")
            {
                // One text value matches either the card id or the card name.
                query = query.Where(c => c.CardId == CardId || c.CardName == CardId);
            }
            if (Monry != null)
            {
                // The integer is compared with the decimal total, so 12 matches a total of 12.00
                // but not 12.50.
                query = query.Where(c => c.TotalMoney == Monry);
            }

            query = query.Where(c => c.OrderType == 2);
            query = query.Where(c => c.IsResting == 1);
            query = query.OrderByDescending(p => p.CreateTime);

            // The query is ordered, so paging runs in the database.
            return new Core.PagedList<OrderLog>(query, pageIndex, pageSize);
        }
    }
}
