/*
 * Service contract for SupplierInfo records. It covers a name-filtered page, CRUD by Guid id and a
 * single lookup by name string.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Data;
using System;
using System.Collections.Generic;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// SupplierInfoService 接口
    /// </summary>
    public interface ISupplierInfoService
    {
        IPagedList<SupplierInfo> GetAllSupplierInfos(string name, int pageIndex, int pageSize);
        void InsertSupplierInfo(SupplierInfo supplierInfo);
        void UpdateSupplierInfo(SupplierInfo supplierInfo);
        void DeleteSupplierInfo(SupplierInfo supplierInfo);
        void DeleteById(Guid id);
        SupplierInfo GetById(Guid id);
        SupplierInfo GetByName(string values);
        /// <summary>
        /// Every parameter after orderdesc has a null default, so callers can supply only paging
        /// and sort direction. The result is a page of SupplierInfoList, not SupplierInfo.
        /// </summary>
        IPagedList<SupplierInfoList> GetAllSuppliers(int pageIndex, int pageSize, bool orderdesc, string orderName = null, decimal? PurTotalMoney = null, DateTime? start = null, DateTime? end = null, string BatchCode = null, int? sel = null);
    }
}
