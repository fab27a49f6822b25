/*
 * Service contract for GiftListsTem records, keyed by Guid: a paged search by name, insert,
 * update, delete, delete by id and lookup by id.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Gift;
using System;

namespace BrisaTec.Services.Gift
{
    /// <summary>
    /// GiftLists_temService 接口
    /// </summary>
    public interface IGiftLists_temService
    {
        IPagedList<GiftListsTem> GetAllGiftListsTems(string name, int pageIndex, int pageSize);
        void InsertGiftListsTem(GiftListsTem GiftListsTem);
        void UpdateGiftListsTem(GiftListsTem GiftListsTem);
        void DeleteGiftListsTem(GiftListsTem GiftListsTem);
        void DeleteById(Guid id);
        GiftListsTem GetById(Guid id);
    }
}
