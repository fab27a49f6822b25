/*
 * Service contract for GoodsPackageList rows, which are grouped under a package Guid. Listing and
 * DeleteByPackageId act on every row of one package, while the remaining members act on a single
 * row by its own id.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Core.Events;
using BrisaTec.Services.Common;
using System;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsPackageListService 接口
    /// </summary>
    public interface IGoodsPackageListService
    {
        IPagedList<GoodsPackageList> GetAllGoodsPackageLists(Guid packageId, int pageIndex, int pageSize);
        void InsertGoodsPackageList(GoodsPackageList goodsPackageList);
        void UpdateGoodsPackageList(GoodsPackageList goodsPackageList);
        void DeleteGoodsPackageList(GoodsPackageList goodsPackageList);
        void DeleteByPackageId(Guid PackageId);
        void DeleteById(Guid id);
        GoodsPackageList GetById(Guid id);
    }
}
