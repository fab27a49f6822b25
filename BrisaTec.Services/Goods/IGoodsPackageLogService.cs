/*
 * Service contract for GoodsPackageLog records. Alongside CRUD and a paged listing by Guid,
 * SelectAllqueryPack returns a sorted page and accepts optional nullable filters for purchase
 * price, date range and an int selector, as well as a goods code.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Core.Events;
using BrisaTec.Services.Common;
using System;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsPackageLogService 接口
    /// </summary>
    public interface IGoodsPackageLogService
    {
        IPagedList<GoodsPackageLog> GetAllGoodsPackageLogs(Guid id, int pageIndex, int pageSize);
        void InsertGoodsPackageLog(GoodsPackageLog goodsPackageLog);
        void UpdateGoodsPackageLog(GoodsPackageLog goodsPackageLog);
        void DeleteGoodsPackageLog(GoodsPackageLog goodsPackageLog);
        void DeleteById(Guid id);
        IPagedList<GoodsPackageLog> SelectAllqueryPack(int pageIndex,int pageSize, bool orderdesc, string orderName, decimal? PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel);
        GoodsPackageLog GetById(Guid id);
    }
}
