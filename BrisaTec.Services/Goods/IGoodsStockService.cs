/*
 * Service contract for GoodsStock records: a name-filtered paged listing plus CRUD and lookup
 * keyed by Guid id.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using System;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsStockService 接口
    /// </summary>
    public interface IGoodsStockService
    {
        IPagedList<GoodsStock> GetAllGoodsStocks(string name, int pageIndex, int pageSize);
        void InsertGoodsStock(GoodsStock goodsStock);
        void UpdateGoodsStock(GoodsStock goodsStock);
        void DeleteGoodsStock(GoodsStock goodsStock);
        void DeleteById(Guid id);
        GoodsStock GetById(Guid id);
    }
}
