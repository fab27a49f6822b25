/*
 * Service contract for GoodsBills records: a name-filtered paged listing and basic create, update,
 * delete and Guid-id operations.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Goods;
using System;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// GoodsBillsService 接口
    /// </summary>
    public interface IGoodsBillsService
    {
        IPagedList<GoodsBills> GetAllGoodsBills(string name, int pageIndex, int pageSize);
        void InsertGoodsBills(GoodsBills goodsBills);
        void UpdateGoodsBills(GoodsBills goodsBills);
        void DeleteGoodsBills(GoodsBills goodsBills);
        void DeleteById(Guid id);
        GoodsBills GetById(Guid id);
    }
}
