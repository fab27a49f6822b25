/*
 * Service contract for GiftList records: a paged search by name, insert, update and delete, delete
 * and lookup by Guid id, and a paged lookup that takes an array of codes.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Gift;
using System;

namespace BrisaTec.Services.Gift
{
    /// <summary>
    /// GiftListService 接口
    /// </summary>
    public interface IGiftListService
    {
        IPagedList<GiftList> GetAllGiftLists(string name, int pageIndex, int pageSize);
        void InsertGiftList(GiftList giftList);
        void UpdateGiftList(GiftList giftList);
        void DeleteGiftList(GiftList giftList);
        void DeleteById(Guid id);
        GiftList GetById(Guid id);
        IPagedList<GiftList> GetByAllGiftCode(string[] billCodes, int pageIndex, int pageSize);
    }
}
