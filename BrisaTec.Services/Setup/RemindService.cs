/*
 * Stores and queries Remind records through the injected repository. Both paged queries start from
 * the repository's Table, apply their filter, sort by CarryTime with the latest first and hand the
 * query to PagedList. The insert, update and delete methods that take an entity check for null,
 * write through the repository and then raise the matching event on the publisher, so a repository
 * exception means no event. The four insert variants share that exact sequence and differ only in
 * name.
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
    /// 提醒服务
    /// </summary>
    public class RemindService : IRemindService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Source for both queries and target of every write.
        /// </summary>
        private readonly IRepository<Remind> _remindRepository;
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor
        public RemindService(IRepository<Remind> remindRepository,
            IEventPublisher eventPublisher)
        {
            this._remindRepository = remindRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        #region 分页查询提醒
        /// <summary>
        /// Title is matched only when name has non-whitespace text, so null, empty or blank input
        /// returns every reminder, latest CarryTime first. The defaults ask for page 0 with a page
        /// size of int.MaxValue.
        /// </summary>
        public IPagedList<Remind> GetAllReminds(string name, int pageIndex = 0, int pageSize = int.MaxValue)
        {

            var query = _remindRepository.Table;
            if (!String.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.Title.Contains(name));



            query = query.OrderByDescending(c => c.CarryTime);
            return new PagedList<Remind>(query, pageIndex, pageSize);
        }
        #endregion

        #region 类型查询提醒
        /// <summary>
        /// Unlike GetAllReminds, the paging arguments come first and have no defaults, so all three
        /// must be supplied in this order.
        /// </summary>
        public IPagedList<Remind> RemindTypeID(int pageIndex, int pageSize, int remindType)
        {

            var query = _remindRepository.Table;

            // Exact match on the type: remindType 2 keeps only reminds whose RemindType equals 2.
            query = query.Where(c => c.RemindType == remindType);

            query = query.OrderByDescending(c => c.CarryTime);
            return new PagedList<Remind>(query, pageIndex, pageSize);
        }
        #endregion

        #region 插入提醒
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="remind"></param>
        public void InsertRemind(Remind remind)
        {
            if (remind == null)
                throw new ArgumentNullException("remind");

            _remindRepository.Insert(remind);

            //event notification
            _eventPublisher.EntityInserted(remind);
        }

        /// <summary>
        /// 插入产品到期提醒
        /// </summary>
        /// <param name="remind"></param>
        public void InsertRemindChanpin(Remind remind)
        {
            // Same null check, insert and EntityInserted sequence as InsertRemind. Nothing on
            // remind is set or altered here, so anything that marks this kind of reminder must
            // already be on the entity.
            if (remind == null)
                throw new ArgumentNullException("remind");

            _remindRepository.Insert(remind);

            //event notification
            _eventPublisher.EntityInserted(remind);

        }

        /// <summary>
        /// 插入消费到期提醒
        /// </summary>
        /// <param name="remind"></param>
        public void InsertRemindXiaofei(Remind remind)
        {
            // Identical in behavior to InsertRemind.
            if (remind == null)
                throw new ArgumentNullException("remind");

            _remindRepository.Insert(remind);

            //event notification
            _eventPublisher.EntityInserted(remind);
        }

        /// <summary>
        /// Also identical to InsertRemind: null check, repository insert, then EntityInserted.
        /// </summary>
        public void InsertRemindShijian(Remind remind)
        {
            if (remind == null)
                throw new ArgumentNullException("remind");

            _remindRepository.Insert(remind);

            //event notification
            _eventPublisher.EntityInserted(remind);
        }
        #endregion

        #region 修改提醒
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="remind"></param>
        public void UpdateRemind(Remind remind)
        {
            if (remind == null)
                throw new ArgumentNullException("remind");

            _remindRepository.Update(remind);
            //event notification
            _eventPublisher.EntityUpdated(remind);
        }
        #endregion

        #region 删除实体
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="remind"></param>
        public void DeleteRemind(Remind remind)
        {
            if (remind == null)
                throw new ArgumentNullException("remind");

            _remindRepository.Delete(remind);

            //event notification
            _eventPublisher.EntityDeleted(remind);
        }
        #endregion

        /// <summary>
        /// 通过ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Deletes through the repository directly rather than through DeleteRemind, so this
            // path publishes no EntityDeleted event.
            _remindRepository.Delete(this._remindRepository.GetById(id));
        }
        #region 通过ID查找
        ///<summary>
        ///通过ID查找
        ///</summary>
        ///<param name="id"></param>
        ///<returns></returns>
        public Remind GetById(Guid id)
        {
            return _remindRepository.GetById(id);
        }
        #endregion

        #endregion
    }
}
