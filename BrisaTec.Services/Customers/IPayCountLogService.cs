/*
 * Contract for pay count log records: paged listing by name, insert, update, delete by entity or
 * Guid, and lookup by Guid or card id.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using System;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// PayCountLogService 接口
    /// </summary>
    public interface IPayCountLogService
    {
        IPagedList<PayCountLog> GetAllPayCountLogs(string name, int pageIndex, int pageSize);
        void InsertPayCountLog(PayCountLog payCountLog);
        void UpdatePayCountLog(PayCountLog payCountLog);
        void DeletePayCountLog(PayCountLog payCountLog);
        void DeleteById(Guid id);
        PayCountLog GetById(Guid id);
        PayCountLog GetByCardId(string id);
        /// <summary>
        /// Filters by date range, card id, and a total given as text with a nullable selector, then
        /// pages.
        /// </summary>
        IPagedList<PayCountLog> GetAllConditions(DateTime? start, DateTime? end, string CardId, string TotalMoney, int pageIndex, int pageSize, int? sel);
    }
}
