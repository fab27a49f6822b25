/*
 * Service contract for GoodsInfo records. It offers many paged listing variants, filtered by name,
 * goods type, gift flag, package or a sample goods object. Single records can be fetched by Guid
 * id, by code string, or through GetByGiftId, which takes its id as a string. Bulk insertion and a
 * list of every goods id returned as strings are also included.
 */
using BrisaTec.Core;
using BrisaTec.Core.Configuration;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Goods;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsInfoService 接口
    /// </summary>
    public interface IGoodsInfoService
    {
        IPagedList<Core.Domain.Goods.GoodsInfo> GetAllGoodsInfos(string name, int pageIndex, int pageSize);
        IPagedList<Core.Domain.Goods.GoodsInfo> PackageByGoods(int pageIndex, int pageSize);
        IPagedList<Core.Domain.Goods.GoodsInfo> GetAllGoodsInfosTX(string name, int pageIndex, int pageSize, int GoodsType);
        /// <summary>
        /// The filter is passed as a whole GoodsInfo object rather than as separate parameters.
        /// </summary>
        IPagedList<Core.Domain.Goods.GoodsInfo> CustomerByGoods(Core.Domain.Goods.GoodsInfo goods, int pageIndex, int pageSize);
        Core.Domain.Goods.GoodsInfo GetGoodsCode(string Code);
        void InsertGoodsInfo(Core.Domain.Goods.GoodsInfo goodsInfo);
        void UpdateGoodsInfo(Core.Domain.Goods.GoodsInfo goodsInfo);
        void DeleteGoodsInfo(Core.Domain.Goods.GoodsInfo goodsInfo);
        IPagedList<Core.Domain.Goods.GoodsInfo> GetByGift(int isGift, int pageIndex, int pageSize);
        Core.Domain.Goods.GoodsInfo GetByGiftId(string id);
        IPagedList<Core.Domain.Goods.GoodsInfo> GetByGoodsTypeGift(int goodsType, int pageIndex, int pageSize);
        IPagedList<Core.Domain.Goods.GoodsInfo> GetByGoodsType(int goodsType, int pageIndex, int pageSize);
        IPagedList<Core.Domain.Goods.GoodsInfo> GetByName(string values, int pageIndex, int pageSize);
        void DeleteById(Guid id);
        Core.Domain.Goods.GoodsInfo GetById(Guid id);
        /// <summary>
        /// start and end are nullable, so callers can leave either end of the date range open.
        /// </summary>
        IPagedList<Core.Domain.Goods.GoodsInfo> GetTJGoodsInfo(int pageIndex, int pageSize, string giftname, string cardid, DateTime? start, DateTime? end);
        void BatchInsert(List<Core.Domain.Goods.GoodsInfo> entities);
        List<string> GetAllGoodsIds();
    }
}
