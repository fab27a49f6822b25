/*
 * Service contract for ActivityLog records: a paged search by name, insert, update and delete, and
 * delete or lookup by Guid id.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Logging;
using System;

namespace BrisaTec.Services.Logging
{
    /// <summary>
    /// ActivityLogService 接口
    /// </summary>
    public interface IActivityLogService
    {
        IPagedList<ActivityLog> GetAllActivityLogs(string name, int pageIndex, int pageSize);
        void InsertActivityLog(ActivityLog activityLog);
        void UpdateActivityLog(ActivityLog activityLog);
        void DeleteActivityLog(ActivityLog activityLog);
        void DeleteById(Guid id);
        ActivityLog GetById(Guid id);
    }
}
