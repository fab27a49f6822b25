/*
 * Two filtered, paged queries over order logs and pay count logs. GetAllConditions narrows the
 * order log table by date range, bill code, card id and an optional amount comparison. It then
 * left-joins each order to its detail lines by bill code, which gives one row per detail line, or
 * one row with null detail fields for an order that has no lines. Finally it can keep a single
 * goods type, sorts by a named column and pages. GetData applies similar filters to the pay count
 * log table, uses defaults for missing paging values and always pages newest first.
 */
using System;
using System.Linq;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// 消费日志相关
    /// </summary>
    public partial class OrderLogService : IOrderLogService
    {
        /// <summary>
        /// 查询“商品消费”类别里消费记录
        /// </summary>
        /// <param name="start">起始时间</param>
        /// <param name="end">结束时间</param>
        /// <param name="CardId">卡编号</param>
        /// <param name="sel">0表示大于,1表示小于,2表示等于,3表示大于等于，4表示小于等于</param>
        /// <param name="TotalMoney">消费金额</param>
        /// <param name="GoodsType">账户类型：0所有/1水吧消费/2公用水吧消费</param>
        /// <param name="orderName">按照什么进行排序（CreateTime,Number,TotalMoney,DiscountMoney）</param>
        /// <param name="orderdesc">正序排列==false,倒序排列==true</param>
        public IPagedList<object> GetAllConditions(DateTime? start, DateTime? end, string CardId, string TotalMoney, int GoodsType, bool orderdesc, string orderName, int pageIndex, int pageSize, int? sel, string BillCode)
       {

            // Each Where below composes into one SQL query, which runs only when PagedList counts
            // and fetches.
            var query = _orderLogRepository.Table;
           if (start.HasValue)
               query = query.Where(c => c.CreateTime >= start);

           if (end.HasValue)
           {
               // The end bound is moved one day forward and compared with <=. An end of midnight
               // on day D becomes midnight on D+1, so all of day D is included, plus any record
               // stamped exactly at midnight of D+1.
               end = end.Value.AddDays(1);
               query = query.Where(c => c.CreateTime <= end);
           }
           // Only null skips this filter; an empty string still filters for an empty bill code.
           if (BillCode != null)
           {
               query = query.Where(c => c.BillCode.Equals(BillCode));
           }
           if (CardId != null)
           {
               query = query.Where(c => c.CardId.Equals(CardId));

           }
          
           decimal TotalMoneys;
           // The amount filter needs both a selector and a parsable TotalMoney. Text that fails to
           // parse skips the filter without an error. TryParse uses the current culture's number
           // format.
           if (sel != null && decimal.TryParse(TotalMoney, out TotalMoneys))
           {
               // For example, sel 3 with TotalMoney "50" keeps orders whose total is 50 or more. A
               // selector outside 0 to 4 applies no amount filter.
               switch (sel)
               {
                   case 0: query = query.Where(c => c.TotalMoney > TotalMoneys); break;
                   case 1: query = query.Where(c => c.TotalMoney < TotalMoneys); break;
                   case 2: query = query.Where(c => c.TotalMoney == TotalMoneys); break;
                   case 3: query = query.Where(c => c.TotalMoney >= TotalMoneys); break;
                   case 4: query = query.Where(c => c.TotalMoney <= TotalMoneys); break;
               }
           }
           // This is a left join, so an order with three detail lines yields three rows, and the
           // order-level columns such as TotalMoney repeat on each of them. The nullable casts let
           // EF return null for an order that has no lines.
           var logs = from p in query
                        join temp in _orderDetailRepository.Table on p.BillCode equals temp.OrderCode into h
                        from tt in h.DefaultIfEmpty()
                        select new
                            {
                                p.BillCode,
                                p.CardName,
                                p.CreateTime,
                                p.CardId,
                                Number = (int?)tt.Number,
                                tt.GoodsName,
                                GoodsType = (byte?)tt.GoodsType,
                                p.TotalMoney,
                                p.PayCash,
                                p.PayMoney,
                                p.PayUnion,
                                p.DiscountMoney,
                                p.MasterName,
                                p.Remark
                            };
                // When a goods type is given, rows from orders without detail lines have a null
                // GoodsType and drop out.
                if (GoodsType!=0)
                {
                    logs = logs.Where(p => p.GoodsType == GoodsType);
                }
                // An orderName outside these four leaves the query unsorted. PagedList then loads
                // every matching row and pages in memory.
                if (orderdesc)
                {
                    switch (orderName)
                    {
                        case "Number": logs = logs.OrderByDescending(c => c.Number); break;
                        case "TotalMoney": logs = logs.OrderByDescending(c => c.TotalMoney); break;
                        case "DiscountMoney": logs = logs.OrderByDescending(c => c.DiscountMoney); break;
                        case "CreateTime": logs = logs.OrderByDescending(c => c.CreateTime); break;
                    }
                }
                else
                {
                    switch (orderName)
                    {
                        case "Number": logs = logs.OrderBy(c => c.Number); break;
                        case "TotalMoney": logs = logs.OrderBy(c => c.TotalMoney); break;
                        case "DiscountMoney": logs = logs.OrderBy(c => c.DiscountMoney); break;
                        case "CreateTime": logs = logs.OrderBy(c => c.CreateTime); break;
                    }
                }
                // A sorted query is counted and paged in the database.
                return new PagedList<object>(logs, pageIndex, pageSize);
        }
        /// <summary>
        /// 按条件查询充次日志
        /// </summary>
        /// <param name="sel">0表示大于,1表示小于,2表示等于,3表示大于等于，4表示小于等于</param>
        public IPagedList<object> GetData(string CardId, string TotalMoney, int? ps, int? sk, DateTime? start, DateTime? end, int? sel)
        {
            // Queries the pay count log table directly, with no join.
            var query = _payCountLogRepository.Table;
            if (start.HasValue)
                query = query.Where(c => c.CreateTime >= start);
            if (end.HasValue)
            {
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime <= end);
            }
            // Here CardId is a substring match, unlike the exact match in GetAllConditions.
            if (CardId != null)
                query = query.Where(c => c.CardId.Contains(CardId));
            if (sel != null)
            {
                // When sel is set, TotalMoney must parse or decimal.Parse throws. "12" becomes
                // "12.00", "12.5" is used as it is, and a null becomes ".00", which parses as 0.
                var TotalMoneys = decimal.Parse(TotalMoney != null && TotalMoney.Contains(".") ? TotalMoney : TotalMoney + ".00");
                // Uses the same 0 to 4 comparison codes as GetAllConditions; any other value adds
                // no filter.
                switch (sel)
                {
                    case 0: query = query.Where(c => c.TotalMoney > TotalMoneys); break;
                    case 1: query = query.Where(c => c.TotalMoney < TotalMoneys); break;
                    case 2: query = query.Where(c => c.TotalMoney == TotalMoneys); break;
                    case 3: query = query.Where(c => c.TotalMoney >= TotalMoneys); break;
                    case 4: query = query.Where(c => c.TotalMoney <= TotalMoneys); break;
                }
            }
            // The query is always ordered, so paging runs in the database. sk defaults to page 0
            // and ps to 100 rows.
            return new PagedList<object>(query.OrderByDescending(c => c.CreateTime), sk ?? 0, ps ?? 100);
        }

      
    }
}
