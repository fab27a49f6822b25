/*
 * Service contract for GoodsStockList records: a name-filtered paged listing, insert, update and
 * delete, and delete or lookup by Guid id.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using System;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsStockListService 接口
    /// </summary>
    public interface IGoodsStockListService
    {
        IPagedList<GoodsStockList> GetAllGoodsStockLists(string name, int pageIndex, int pageSize);
        void InsertGoodsStockList(GoodsStockList goodsStockList);
        void UpdateGoodsStockList(GoodsStockList goodsStockList);
        void DeleteGoodsStockList(GoodsStockList goodsStockList);
        void DeleteById(Guid id);
        GoodsStockList GetById(Guid id);
    }
}
