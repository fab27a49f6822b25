/*
 * Contract for pay count list records. It covers paged listing by name or card, insert, update,
 * delete by entity or Guid, lookup by Guid or card id, and lookups by goods and member.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using System;
using System.Collections.Generic;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// PayCountListService 接口
    /// </summary>
    public interface IPayCountListService
    {
        IPagedList<PayCountList> GetAllPayCountLists(string name, int pageIndex, int pageSize);
        IPagedList<PayCountList> GetCardPayCountLogs(string name, int pageIndex, int pageSize);
        void InsertPayCountList(PayCountList PayCountList);
        void UpdatePayCountList(PayCountList PayCountList);
        void DeletePayCountList(PayCountList PayCountList);
        void DeleteById(Guid id);
        PayCountList GetById(Guid id);
        List<PayCountList> GetCardId(string CardId);
        /// <summary>
        /// Takes goods ids, counts and a member id and returns the matching records.
        /// </summary>
        List<PayCountList> GetByBillReturn(Guid[] goodsIds, Guid memId, int[] counts);
        /// <summary>
        /// Returns one record for a goods and member pair.
        /// </summary>
        PayCountList GetByGoodsAndMember(Guid goodsId, Guid memId);
    }
}
