/*
 * Service contract for GoodsClass records: a paged search by name and CRUD by Guid id. BatchUpdate
 * takes a list of classes and updates them in one call.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Services.Gift;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsClassService 接口
    /// </summary>
    public interface IGoodsClassService
    {
        IPagedList<GoodsClass> GetAllGoodsClass(string name, int pageIndex, int pageSize);
        void InsertGoodsClass(GoodsClass goodsClass);
        void UpdateGoodsClass(GoodsClass goodsClass);
        void DeleteGoodsClass(GoodsClass goodsClass);
        void DeleteById(Guid id);
        GoodsClass GetById(Guid id);
        void BatchUpdate(List<GoodsClass> list);
    }
}
