/*
 * Service contract for GoodsReturn records. It offers a name-filtered page, CRUD by Guid id, and
 * GetAllGoodsReturns, which sorts by a named column and applies optional nullable money,
 * date-range and selector filters along with a batch code.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using System;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsReturnService 接口
    /// </summary>
    public interface IGoodsReturnService
    {
        IPagedList<GoodsReturn> GetAllGoodsReturn(string name, int pageIndex, int pageSize);
        void InsertGoodsReturn(GoodsReturn goodsReturn);
        void UpdateGoodsReturn(GoodsReturn goodsReturn);
        void DeleteGoodsReturn(GoodsReturn goodsReturn);
        void DeleteById(Guid id);
        GoodsReturn GetById(Guid id);
        IPagedList<GoodsReturn> GetAllGoodsReturns(int pageIndex, int pageSize, bool orderdesc, string orderName, decimal? PurTotalMoney, DateTime? start, DateTime? end,string BatchCode,int? sel);
    }
}
