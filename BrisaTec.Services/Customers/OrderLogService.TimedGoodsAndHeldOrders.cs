/*
 * Serves report queries that join OrderLog headers to OrderDetail lines through BillCode equal to
 * OrderCode. SelectAllquery lists timed goods (GoodsType 3) from orders with OrderType 2, with
 * optional price, date and goods-code filters and a caller-chosen sort. The two Guadan methods
 * share GuadanLines, which selects the lines of held orders (IsResting 0) and splits them into
 * timed or other goods by a boolean flag. Each Guadan method then projects its own columns and
 * sorts newest first before paging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Events;
using System.Linq.Expressions;

namespace BrisaTec.Services.Customers
{
    public partial class OrderLogService : IOrderLogService
    {

        /// <summary>
        /// sel selects how each line's DiscountPrice is compared with the DiscountPrice argument: 0
        /// greater, 1 less, 2 equal, 3 at least, 4 at most. When sel is null and DiscountPrice is
        /// positive, an exact match is applied instead.
        /// </summary>
        public IPagedList<OrderLogclass> SelectAllquery(int pageIndex, int pageSize, bool orderdesc, string orderName,
                                                           decimal? DiscountPrice, DateTime? start, DateTime? end,string GoodsCode,int? sel)
        {
            // The query stays an IQueryable, so every filter and sort added below becomes part of
            // one database query, which runs only when the paged list reads it.
            var res = (from p in _orderLogRepository.Table
                       where p.OrderType == 2
                       join c in _orderDetailRepository.Table on p.BillCode equals c.OrderCode
                       where c.GoodsType == 3
                       select new OrderLogclass()
                       {
                           CardName=p.CardName,
                           GoodsName = c.GoodsName,
                           GoodsCode = c.GoodsCode,
                           StartTime = c.StartTime.Value,
                           EndTime = c.EndTime.Value,
                           PurchasePrice = c.PurchasePrice,
                           DiscountPrice = c.DiscountPrice,
                           PriceUnit=c.PriceUnit.Value,
                           PriceNum=c.PriceNum.Value,//购买数量
                           CreateTime=p.CreateTime
                       });

            // With sel null, a null or non-positive DiscountPrice applies no price filter at all.
            if (DiscountPrice > 0 && DiscountPrice != null && sel == null)
            {
                res = res.Where(c => c.DiscountPrice == DiscountPrice);
            }
            if (start != null)
            {
                res = res.Where(c => c.CreateTime >= start);
            }
            if (end != null)
            {
                // One day is added so that, when the end date is midnight, records created at any
                // time on that date still pass CreateTime <= end.
                end = end.Value.AddDays(1);
                res = res.Where(c => c.CreateTime <= end);
            }
            // An empty GoodsCode is still applied here and matches only lines whose code is empty,
            // whereas GuadanLines skips both null and empty codes.
            if (GoodsCode != null)
            {
                res = res.Where(c => c.GoodsCode.Equals(GoodsCode));
            }
            if (sel!=null)
            {
                // A null DiscountPrice becomes 0, so sel on its own compares against zero;
                // rounding to two places turns, for instance, 9.996 into 10.00 before the
                // comparison.
                decimal TotalMoneys = Math.Round(DiscountPrice.GetValueOrDefault(), 2);//转换为两位小数
                // Values of sel outside 0 to 4 add no price condition.
                switch (sel)
                {
                    case 0:
                        res = res.Where(c => c.DiscountPrice > TotalMoneys);
                        break;
                    case 1:
                        res = res.Where(c => c.DiscountPrice < TotalMoneys);
                        break;
                    case 2:
                        res = res.Where(c => c.DiscountPrice == TotalMoneys);
                        break;
                    case 3:
                        res = res.Where(c => c.DiscountPrice >= TotalMoneys);
                        break;
                    case 4:
                        res = res.Where(c => c.DiscountPrice <= TotalMoneys);
                        break;
                    default:
                        break;
                }
            }

            // Only "DiscountPrice" and "CreateTime" sort the rows; any other orderName leaves them
            // in whatever order the database returns.
            if (orderdesc)
            {
                switch (orderName)
                {
                    case "DiscountPrice":
                        res = res.OrderByDescending(c => c.DiscountPrice);
                        break;
                    case "CreateTime":
                        res = res.OrderByDescending(c => c.CreateTime);
                        break;
                    default:
                        break;
                }
            }
            else 
            {
                switch (orderName)
                {
                    case "DiscountPrice":
                        res = res.OrderBy(c => c.DiscountPrice);
                        break;
                    case "CreateTime":
                        res = res.OrderBy(c => c.CreateTime);
                        break;
                    default:
                        break;
                }
            }
            return new PagedList<OrderLogclass>(res, pageIndex, pageSize); ;

        }


        /// <summary>
        /// 统计挂单：挂单（IsResting == 0）中非计时商品的明细
        /// </summary>
        public IPagedList<object> SelectAllqueryGuadan(int pageIndex, int pageSize, string PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {
            // Passing false selects held-order lines whose GoodsType is not 3; the projection
            // carries quantity, points and totals rather than time fields.
            var res = GuadanLines(false, PurchasePrice, start, end, GoodsCode, sel)
                .Select(x => new { x.Detail.GoodsType, x.Order.BillCode, x.Detail.GoodsCode, x.Order.CardName, x.Detail.GoodsName, x.Detail.Number, x.Detail.DiscountPrice, x.Detail.Point, x.Detail.TotalMoney, x.Order.CreateTime });
            return new PagedList<object>(res.OrderByDescending(c => c.CreateTime), pageIndex, pageSize);
        }

        /// <summary>
        /// 统计挂单即时：挂单（IsResting == 0）中计时商品的明细
        /// </summary>
        public IPagedList<object> SelectAllqueryGuadanJishi(int pageIndex, int pageSize, string PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {
            // Passing true keeps only GoodsType 3 lines; the projection carries StartTime, EndTime
            // and PriceUnit, the fields used by timed goods.
            var res = GuadanLines(true, PurchasePrice, start, end, GoodsCode, sel)
                .Select(x => new { x.Order.BillCode, x.Detail.GoodsCode, x.Order.CardName, x.Detail.GoodsName, x.Detail.StartTime, x.Detail.EndTime, x.Detail.PriceUnit, x.Detail.DiscountPrice, x.Detail.TotalMoney, x.Order.CreateTime });
            return new PagedList<object>(res.OrderByDescending(c => c.CreateTime), pageIndex, pageSize);
        }

        /// <summary>
        /// 挂单的明细（计时商品 GoodsType == 3 或其余），按消费时间、商品编号与单价（sel 比较）筛选
        /// </summary>
        private IQueryable<GuadanLine> GuadanLines(bool jishi, string PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {
            // (c.GoodsType == 3) == jishi covers both splits with one predicate: with jishi true
            // only type 3 passes, with false every other type passes, so no line appears in both
            // reports.
            var res = from p in _orderLogRepository.Table
                      where p.IsResting == 0
                      join c in _orderDetailRepository.Table on p.BillCode equals c.OrderCode
                      where (c.GoodsType == 3) == jishi
                      select new GuadanLine { Order = p, Detail = c };
            if (start != null)
                res = res.Where(x => x.Order.CreateTime >= start);
            if (end != null)
            {
                // Adding a day makes a midnight end date include that whole day; start is compared
                // as given.
                end = end.Value.AddDays(1);
                res = res.Where(x => x.Order.CreateTime <= end);
            }
            if (!string.IsNullOrEmpty(GoodsCode))
                res = res.Where(x => x.Detail.GoodsCode == GoodsCode);
            decimal price;
            // PurchasePrice is parsed with TryParse, so null, empty or non-numeric text drops the
            // price filter without throwing; the parsed price is compared with the line's
            // DiscountPrice.
            if (sel != null && decimal.TryParse(PurchasePrice, out price))
            {
                // sel uses the same codes as SelectAllquery: 0 greater, 1 less, 2 equal, 3 at
                // least, 4 at most; any other value adds nothing.
                switch (sel)
                {
                    case 0: res = res.Where(x => x.Detail.DiscountPrice > price); break;
                    case 1: res = res.Where(x => x.Detail.DiscountPrice < price); break;
                    case 2: res = res.Where(x => x.Detail.DiscountPrice == price); break;
                    case 3: res = res.Where(x => x.Detail.DiscountPrice >= price); break;
                    case 4: res = res.Where(x => x.Detail.DiscountPrice <= price); break;
                }
            }
            return res;
        }

        /// <summary>
        /// A named pair of header and line, so the shared query can be filtered on both sides and
        /// then projected differently by each caller.
        /// </summary>
        private class GuadanLine
        {
            public OrderLog Order { get; set; }
            public OrderDetail Detail { get; set; }
        }
    }
}
