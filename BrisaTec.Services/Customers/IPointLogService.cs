/*
 * Contract for point log records. It covers paged listing by name, insert, update, delete by
 * entity or Guid, lookup by Guid or card id, and a date-ranged list.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Data;
using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// PointLogService 接口
    /// </summary>
    public interface IPointLogService
    {
        IPagedList<PointLog> GetAllPointLogs(string name, int pageIndex, int pageSize);
        /// <summary>
        /// Returns a page of one member's logs, narrowed by an optional date, as a plain list.
        /// </summary>
        List<PointLog> getAllList(int pageIndex, int pageSize, Guid MemID, DateTime? CreateTimeMonth);
        void InsertPointLog(PointLog pointLog);
        void UpdatePointLog(PointLog pointLog);
        void DeletePointLog(PointLog pointLog);
        void DeleteById(Guid id);
        PointLog GetById(Guid id);
        List<PointLog> ComprehensiveLog(DateTime? start, DateTime? end);
        List<PointLog> GetCardId(string CardId);
        /// <summary>
        /// Paged and sorted query by date range and card id.
        /// </summary>
        IPagedList<PointLog> GetAllPointLogss(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end, string carid);
    }
}
