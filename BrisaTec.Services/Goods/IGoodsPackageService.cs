/*
 * Service contract for GoodsPackage records. It provides a paged listing by Guid and a paged
 * listing filtered by an int IsEnable value. Insert, update, delete and lookup work by Guid id.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Core.Events;
using BrisaTec.Services.Common;
using System;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsPackageService 接口
    /// </summary>
    public interface IGoodsPackageService
    {
        IPagedList<GoodsPackage> GetAllGoodsPackages(Guid id, int pageIndex, int pageSize);
        IPagedList<GoodsPackage> GoodsPackagesIsEnable(int IsEnable, int pageIndex, int pageSize);
        void InsertGoodsPackage(GoodsPackage goodsPackage);
        void UpdateGoodsPackage(GoodsPackage goodsPackage);
        void DeleteGoodsPackage(GoodsPackage goodsPackage);
        void DeleteById(Guid id);
        GoodsPackage GetById(Guid id);
    }
}
