/*
 * Contract for money point log records: paged listing by name, insert, update, delete by entity or
 * Guid, and lookup by Guid.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using System;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// MoneyPointLogService 接口
    /// </summary>
    public interface IMoneyPointLogService
    {
        IPagedList<MoneyPointLog> GetAllMoneyPointLogs(string name, int pageIndex, int pageSize);
        void InsertMoneyPointLog(MoneyPointLog MoneyPointLog);
        void UpdateMoneyPointLog(MoneyPointLog MoneyPointLog);
        void DeleteMoneyPointLog(MoneyPointLog MoneyPointLog);
        void DeleteById(Guid id);
        MoneyPointLog GetById(Guid id);
        /// <summary>
        /// Combined filter query on two time values, card id, a money total and two nullable
        /// selector integers, paged and sorted by the named column.
        /// </summary>
        IPagedList<MoneyPointLog> GetMoneyPoint(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? CreateTime, DateTime? RevokeTime, string CardId, int? moneySelected, int? selectedr, decimal? TotalMoney);
    }
}
