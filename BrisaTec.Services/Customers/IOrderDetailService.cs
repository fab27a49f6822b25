/*
 * Contract for order detail lines. It covers paged listing, insert, update, delete by entity, bill
 * code or Guid, and lookup by Guid. It also provides paged lookups by bill code or return bill
 * code, with or without a goods type.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Common;
using System;
using System.Collections.Generic;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// OrderDetailService 接口
    /// </summary>
    public interface IOrderDetailService
    {
        IPagedList<OrderDetail> GetAllOrderDetails(string name, int pageIndex, int pageSize);
        void InsertOrderDetail(OrderDetail orderDetail);
        void UpdateOrderDetail(OrderDetail orderDetail);
        void DeleteOrderDetail(OrderDetail orderDetail);
        /// <summary>
        /// Takes a list of order logs and returns grouped sums as rows of strings.
        /// </summary>
        List<string[]> GetSumByGroup(List<OrderLog> OrderLogList);
        void DeleteByBillCode(string billCode);
        IPagedList<OrderDetail> GetByBillCode(string name, int pageIndex, int pageSize);
        IPagedList<OrderDetail> GetByBillReturnCode(string name, int pageIndex, int pageSize);
        /// <summary>
        /// Pages the detail lines of several bill codes at once, sorted by the named column and
        /// limited by a goods type.
        /// </summary>
        IPagedList<OrderDetail> GetByAllBillCode(string[] ids, bool orderdesc, string orderName, int pageIndex, int pageSize, int GoodsType);
        void DeleteById(Guid id);
        OrderDetail GetById(Guid id);
        IPagedList<OrderDetail> GetByBillCodes(string name, int pageIndex, int pageSize, int GoodsType);
    }
}
