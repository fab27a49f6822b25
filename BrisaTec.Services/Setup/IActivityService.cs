using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Setup;
namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// ActivityService interface  活动设置
    /// </summary>
    public interface IActivityService
    {
        /// <summary>
        /// Gets all Activitys
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Activitys</returns>
        IPagedList<Activity> GetAllActivitys(string name, int pageIndex, int pageSize);

        IPagedList<Activity> GetAllActType(int start, int end, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an Activity
        /// </summary>
        /// <param name="Activity">Activity</param>
        void InsertActivity(Activity activity);
    	
        /// <summary>
        /// Updates the Activity
        /// </summary>
        /// <param name="Activity">Activity</param>
        void UpdateActivity(Activity activity);

        /// <summary>
        /// Deletes an Activity
        /// </summary>
        /// <param name="Activity">Activity</param>
        void DeleteActivity(Activity activity);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an Activity
        /// </summary>
        /// <param name="ActivityId">Activity identifier</param>
        /// <returns>Activity</returns>
        Activity GetById(Guid id);
    }
}
