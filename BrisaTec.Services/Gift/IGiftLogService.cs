/*
 * Service contract for GiftLog records. Besides paged search by name and CRUD by Guid id,
 * GetCardId returns an unpaged List for a card id. GetAllGiftLogss takes sort direction and column
 * name plus a nullable date range, card id and gift name, and returns one page.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Gift;
using BrisaTec.Core.Domain.Goods;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrisaTec.Services.Gift
{
    /// <summary>
    /// GiftLogService 接口
    /// </summary>
    public interface IGiftLogService
    {
        IPagedList<GiftLog> GetAllGiftLogs(string name, int pageIndex, int pageSize);
        void InsertGiftLog(GiftLog giftLog);
        void UpdateGiftLog(GiftLog giftLog);
        void DeleteGiftLog(GiftLog giftLog);
        void DeleteById(Guid id);
        GiftLog GetById(Guid id);
        List<GiftLog> GetCardId(string CardId);
        IPagedList<GiftLog> GetAllGiftLogss(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end, string cardId, string giftname);
    }
}
