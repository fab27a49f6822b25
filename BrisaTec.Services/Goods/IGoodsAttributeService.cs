/*
 * Service contract for GoodsAttr records. The paged listing is scoped by an int goodsId, not a
 * name, while single records are keyed by Guid. BatchUpdate accepts a whole list of attributes in
 * one call.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsAttributeService 接口
    /// </summary>
    public interface IGoodsAttributeService
    {
        IPagedList<GoodsAttr> GetAllGoodsAttribute(int pageIndex, int pageSize, int goodsId);
        void InsertGoodsAttribute(GoodsAttr goodsAttribute);
        void UpdateGoodsAttribute(GoodsAttr goodsAttribute);
        void DeleteGoodsAttribute(GoodsAttr goodsAttribute);
        void DeleteById(Guid id);
        GoodsAttr GetById(Guid id);
        void BatchUpdate(List<GoodsAttr> list);
    }
}
