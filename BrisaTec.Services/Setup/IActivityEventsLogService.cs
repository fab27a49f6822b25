using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Setup;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// ActivityEventsLogService interface  活动事件
    /// </summary>
    public interface IActivityEventsLogService
    {
            /// <summary>
            /// Gets all ActivityEventsLogs
            /// </summary>
            /// <param name="pageIndex">Page index</param>
            /// <param name="pageSize">Page size</param>
            /// <returns>ActivityEventsLogs</returns>
            IPagedList<ActivityEventsLog> GetAllActivityEventsLogs(string name, int pageIndex, int pageSize);
    	
            /// <summary>
            /// Inserts an ActivityEventsLog
            /// </summary>
            /// <param name="ActivityEventsLog">ActivityEventsLog</param>
            void InsertActivityEventsLog(ActivityEventsLog activityEventsLog);
    	
            /// <summary>
            /// Updates the ActivityEventsLog
            /// </summary>
            /// <param name="ActivityEventsLog">ActivityEventsLog</param>
            void UpdateActivityEventsLog(ActivityEventsLog activityEventsLog);
    
            /// <summary>
            /// Deletes an ActivityEventsLog
            /// </summary>
            /// <param name="ActivityEventsLog">ActivityEventsLog</param>
            void DeleteActivityEventsLog(ActivityEventsLog activityEventsLog);
            void DeleteById(Guid id);
            /// <summary>
            /// Gets an ActivityEventsLog
            /// </summary>
            /// <param name="ActivityEventsLogId">ActivityEventsLog identifier</param>
            /// <returns>ActivityEventsLog</returns>
            ActivityEventsLog GetById(Guid id);
    }
}
