/*
 * Serves Activity records from the injected repository. The two paged queries add filters to the
 * repository's Table, sort by Id descending and hand the composed query to PagedList. Insert,
 * update and delete write through the repository and then raise the matching event on the
 * publisher. Because each event follows its repository call, an exception from the repository
 * means no event is published.
 */
using System;
using System.Linq;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core;
using BrisaTec.Core.Data;

using BrisaTec.Services.Events;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// 活动服务
    /// </summary>
    public class ActivityService : IActivityService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Backs every read and write here, and both queries start from its Table.
        /// </summary>
        private readonly IRepository<Activity> _activityRepository;
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor
        public ActivityService(IRepository<Activity> activityRepository,
            IEventPublisher eventPublisher)
        {
            this._activityRepository = activityRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        #region 分页查询活动
        /// <summary>
        /// A null, empty or whitespace-only name adds no filter, so the call returns every
        /// activity; otherwise only activities whose ActName contains name are kept. The defaults
        /// ask for page 0 with a page size of int.MaxValue.
        /// </summary>
        public IPagedList<Activity> GetAllActivitys(string name, int pageIndex = 0, int pageSize = int.MaxValue)
        {

            var query = _activityRepository.Table;
            if (!String.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.ActName.Contains(name));



            query = query.OrderByDescending(c => c.Id);
            return new PagedList<Activity>(query, pageIndex, pageSize);
        }
        #endregion

        #region 按类型范围查询活动
        /// <summary>
        /// Keeps activities whose ActType falls in the half-open range from start up to but not
        /// including end. Start 1 and end 3 match types 1 and 2 but not 3, and a start equal to or
        /// above end matches nothing.
        /// </summary>
        public IPagedList<Activity> GetAllActType(int start, int end, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            var query = _activityRepository.Table;
            query = query.Where(c => c.ActType >= start);
            query = query.Where(c => c.ActType < end);
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<Activity>(query, pageIndex, pageSize);
        } 
        #endregion

        #region 插入活动
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="activity"></param>
        public void InsertActivity(Activity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            // The event below follows the insert, so if Insert throws, subscribers never hear of
            // the activity.
            _activityRepository.Insert(activity);

            //event notification
            _eventPublisher.EntityInserted(activity);
        }
        #endregion

        #region 修改活动
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="activity"></param>
        public void UpdateActivity(Activity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            _activityRepository.Update(activity);
            //event notification
            _eventPublisher.EntityUpdated(activity);
        }
        #endregion

        #region 删除实体
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="activity"></param>
        public void DeleteActivity(Activity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            _activityRepository.Delete(activity);

            //event notification
            _eventPublisher.EntityDeleted(activity);
        }
        #endregion

        /// <summary>
        /// 通过ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Looks the entity up and deletes it directly through the repository rather than
            // through DeleteActivity, so this path publishes no EntityDeleted event.
            _activityRepository.Delete(this._activityRepository.GetById(id));
        }
        #region 通过ID查找
        ///<summary>
        ///通过ID查找
        ///</summary>
        ///<param name="id"></param>
        ///<returns></returns>
        public Activity GetById(Guid id)
        {
            return _activityRepository.GetById(id);
        }
        #endregion

        #endregion
    }
}
