/*
 * Service contract for ActivityLogType records, with the same shape: a name-filtered paged listing
 * and CRUD operations keyed by Guid id.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Logging;
using System;

namespace BrisaTec.Services.Logging
{
    /// <summary>
    /// ActivityLogTypeService 接口
    /// </summary>
    public interface IActivityLogTypeService
    {
        IPagedList<ActivityLogType> GetAllActivityLogTypes(string name, int pageIndex, int pageSize);
        void InsertActivityLogType(ActivityLogType activityLogType);
        void UpdateActivityLogType(ActivityLogType activityLogType);
        void DeleteActivityLogType(ActivityLogType activityLogType);
        void DeleteById(Guid id);
        ActivityLogType GetById(Guid id);
    }
}
