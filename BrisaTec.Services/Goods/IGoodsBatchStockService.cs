/*
 * Service contract for GoodsBatchStock records: a paged search by name, plus insert, update,
 * delete, delete by Guid id and lookup by Guid id.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using System;
using System.Data;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsBatchStockService 接口
    /// </summary>
    public interface IGoodsBatchStockService
    {
        IPagedList<GoodsBatchStock> GetAllGoodsBatchStocks(string name, int pageIndex, int pageSize);
        void InsertGoodsBatchStock(GoodsBatchStock goodsBatchStock);
        void UpdateGoodsBatchStock(GoodsBatchStock goodsBatchStock);
        void DeleteGoodsBatchStock(GoodsBatchStock goodsBatchStock);
        void DeleteById(Guid id);
        GoodsBatchStock GetById(Guid id);
    }
}
