/*
 * Lists per-line records of one kind of order. It inner-joins order logs with their detail lines
 * by bill code and keeps orders of type 2 whose lines have goods type 4. It then applies optional
 * filters on exact purchase price, date range and goods code, sorts by quantity or time, and pages
 * the projected OrderJiCi rows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using BrisaTec.Core.Data;
using BrisaTec.Services.Helpers;
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// Order log service
    /// </summary>
    public partial class OrderLogService : IOrderLogService
    {
        /// <summary>
        /// 查询集次统计
        /// </summary>
        public IPagedList<OrderJiCi> SelectAllqueryJiCi(int pageIndex, int pageSize, bool orderdesc, string orderName, decimal? PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {
            // Because this is an inner join, orders without a matching line are left out, and an
            // order with two such lines yields two rows.
            var query = from p in _orderLogRepository.Table
                        join c in _orderDetailRepository.Table on p.BillCode equals c.OrderCode
                        where p.OrderType == 2
                        where c.GoodsType == 4
                        select new OrderJiCi
                        {

                            CardName = p.CardName,
                            GoodsName = c.GoodsName,
                            GoodsCode = c.GoodsCode,
                            PurchasePrice = c.PurchasePrice,
                            Number = c.Number,
                            BillCode = p.BillCode,
                            CreateTime = p.CreateTime,

                        };
            // The price filter applies only to a positive value; null, zero or a negative price
            // adds no filter.
            if (PurchasePrice > 0 && PurchasePrice != null)
            {
                query = query.Where(c => c.PurchasePrice == PurchasePrice);
            }
            if (start != null)
            {
                query = query.Where(c => c.CreateTime >= start);
            }
            if (end != null)
            {
                // The end is moved to the next day and compared with <=, so the whole end day is
                // included.
                end = end.Value.AddDays(1); 
                query = query.Where(c => c.CreateTime <= end);
            }
            if (GoodsCode != null)
            {
                // Goods code must match exactly.
                query = query.Where(c => c.GoodsCode.Equals(GoodsCode));
            }
            // Only Number and CreateTime sort. Any other name leaves the query unsorted, and
            // PagedList then loads every matching row before paging in memory.
            if (orderdesc == true)
            {
                switch (orderName)
                {
                    case "Number":
                        query = query.OrderByDescending(c => c.Number);
                        break;
                    case "CreateTime":
                        query = query.OrderByDescending(c => c.CreateTime);
                        break;
                }
            }
            else
            {
                switch (orderName)
                {
                    case "Number":
                        query = query.OrderBy(c => c.Number);
                        break;
                    case "CreateTime":
                        query = query.OrderBy(c => c.CreateTime);
                        break;
                }
            }
            // When a sort was applied, the count and the page run in the database.
            return new PagedList<OrderJiCi>(query, pageIndex, pageSize);
        }
    }
}
