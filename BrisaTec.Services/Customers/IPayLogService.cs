/*
 * Contract for pay log records. It covers paged listing by name, insert, update, delete by entity
 * or Guid, lookup by Guid, and a date-ranged list.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Common;
using System;
using System.Collections.Generic;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// PayLogService 接口
    /// </summary>
    public interface IPayLogService
    {
        IPagedList<PayLog> GetAllPayLogs(string name,int pageIndex, int pageSize);
        List<PayLog> ComprehensiveLog(DateTime? start, DateTime? end);
        /// <summary>
        /// Returns a page of one member's logs, narrowed by an optional date, as a plain list.
        /// </summary>
        List<PayLog> getAllList(int pageIndex, int pageSize, Guid MemID, DateTime? CreateTimeMonth);
        void InsertPayLog(PayLog payLog);
        void UpdatePayLog(PayLog payLog);
        void DeletePayLog(PayLog payLog);
        void DeleteById(Guid id);
        PayLog GetById(Guid id);
        /// <summary>
        /// Filters by date range, card id, and a payment amount given as text with a nullable
        /// selector.
        /// </summary>
        IPagedList<PayLog> GetAllConditions(DateTime? start,DateTime? end,string CardId,string PayMoney,int pageIndex,int pageSize,int? sel);
    }
}
