/*
 * Contract for order logs and the reports built on them. Besides insert, update, delete by entity,
 * Guid, card id or bill code, and lookups by Guid, card, bill code or member, it offers filtered,
 * sorted and paged report queries. Several of these queries take a nullable selector, sel, that
 * picks a comparison for an amount given as text. Some report queries return anonymous rows as
 * object, so callers read their fields by name, not by type.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Setup;
using System;
using System.Collections.Generic;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// OrderLogService 接口
    /// </summary>
    public interface IOrderLogService
    {
        /// <summary>
        /// Returns only orders with OrderType 2 and IsResting 1, newest first. Monry must match
        /// TotalMoney exactly.
        /// </summary>
        Core.IPagedList<OrderLog> GetGoodsReturn(int pageIndex, int pageSize, DateTime? start, DateTime? end, string CardId, string BillCode, int? Monry);
        /// <summary>
        /// sel chooses the comparison applied to TotalMoney: 0 is greater than, 1 less than, 2
        /// equal, 3 at least, 4 at most. GoodsType 0 means every goods type.
        /// </summary>
        IPagedList<object> GetAllConditions(DateTime? start, DateTime? end, string CardId, string TotalMoney, int GoodsType, bool orderdesc, string orderName, int pageIndex, int pageSize, int? sel, string BillCode);
        /// <summary>
        /// ps is the page size (default 100) and sk is the page index (default 0). A non-null sel
        /// requires TotalMoney to parse as a number.
        /// </summary>
        IPagedList<object> GetData(string CardId, string TotalMoney, int? ps, int? sk, DateTime? start, DateTime? end, int? sel);
        IPagedList<object> GetAllMemGetCurrent(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end);
        /// <summary>
        /// Returns one row per goods code and name with summed quantity, amount and profit.
        /// </summary>
        IPagedList<object> GoodsGetCurrent(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end);
        List<string[]> GetAllXiaoshouTX();
        IPagedList<OrderLogclass> SelectAllquery(int pageIndex, int pageSize, bool orderdesc, string orderName, decimal? DiscountPrice, DateTime? start, DateTime? end,string GoodsCode,int? sel);
        IPagedList<object> SelectAllqueryGuadan(int pageIndex, int pageSize, string PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel);
        IPagedList<object> SelectAllqueryGuadanJishi(int pageIndex, int pageSize, string PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel);
        /// <summary>
        /// Lists detail rows of type-2 orders whose lines have goods type 4.
        /// </summary>
        IPagedList<OrderJiCi> SelectAllqueryJiCi(int pageIndex, int pageSize, bool orderdesc, string orderName, decimal? PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel);
        IPagedList<OrderLog> GetAllOrderLogs(string name, int pageIndex, int pageSize);
        void InsertOrderLog(OrderLog orderLog);
        void UpdateOrderLog(OrderLog orderLog);
        void DeleteOrderLog(OrderLog orderLog);
        void DeleteById(Guid id);
        void DeleteByCardId(string CardId);
        void DeleteByBillCode(string BillCode);
        OrderLog GetById(Guid id);
        List<OrderLog> GetCardId(string CardId);
        IPagedList<OrderLog> GetAllOrderLogss(int pageIndex, int pageSize, bool orderdesc, string orderName , string cardId, DateTime? start, DateTime? end, string TotalMoney, int? OrderType, int? sel, string BillCode);
        OrderLog GetByBillCode(string orderCode);
        OrderLog GetByCardIdCode(string id);
        OrderLog GetMemId(Guid memId, int isResting);
        List<OrderLog> GetMemIdAll(int pageIndex, int pageSize, Guid memId, int isResting);
        IPagedList<OrderLog> GetByOrderType(int pageIndex, int pageSize, int OrderType);
        List<OrderLog> ComprehensiveLog(DateTime? start, DateTime? end);
    }
}
