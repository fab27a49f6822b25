/*
 * Contract for money log records. It covers paged listing by name, insert, update, delete by
 * entity or Guid, and lookup by Guid or card id. It also offers filtered paged queries by date
 * range, card and bill code with a chosen sort column.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using System;
using System.Collections.Generic;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// MoneyLogService 接口
    /// </summary>
    public interface IMoneyLogService
    {
        /// <summary>
        /// With the defaults (page 0, size int.MaxValue), a call asks for everything on a single
        /// page.
        /// </summary>
        IPagedList<MoneyLog> GetAllMoneyLogs(string name="",int pageIndex = 0, int pageSize = int.MaxValue);
        void InsertMoneyLog(MoneyLog MoneyLog);
        void UpdateMoneyLog(MoneyLog MoneyLog);
        void DeleteMoneyLog(MoneyLog MoneyLog);
        void DeleteById(Guid id);
        MoneyLog GetById(Guid id);
        List<MoneyLog> GetCardId(string CardId);
        IPagedList<object> MoneyGetCurrent(int pageIndex,int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end);
        IPagedList<MoneyLog> GetAllMoneyLogss(int pageIndex, int pageSize, bool orderdesc , string orderName , DateTime? start , DateTime? end,string carid,string BillCode);
    }
}
