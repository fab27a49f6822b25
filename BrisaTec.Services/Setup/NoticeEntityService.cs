/*
 * Stores and retrieves NoticeEntity records through the injected repository and reports changes on
 * the event publisher. InsertNoticeEntity, UpdateNoticeEntity and DeleteNoticeEntity each follow
 * the same order: reject null with ArgumentNullException, call the repository, then publish the
 * matching entity event. An exception from the repository therefore stops the event. DeleteById
 * and GetById work from a Guid key and involve only the repository.
 */
using System;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core;
using BrisaTec.Core.Data;

using BrisaTec.Services.Events;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// 公告服务
    /// </summary>
    public class NoticeEntityService : INoticeEntityService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Single persistence point for notices in this class.
        /// </summary>
        private readonly IRepository<NoticeEntity> _noticeEntityRepository;
        /// <summary>
        /// Used after a repository write succeeds, never for reads.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor
        public NoticeEntityService(IRepository<NoticeEntity> noticeEntityRepository,
            IEventPublisher eventPublisher)
        {
            this._noticeEntityRepository = noticeEntityRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        #region 分页查询
        public IPagedList<NoticeEntity> GetAllNoticeEntitys(string name, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            return null;
        }
        #endregion

        #region 插入
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="noticeEntity"></param>
        public void InsertNoticeEntity(NoticeEntity noticeEntity)
        {
            if (noticeEntity == null)
                throw new ArgumentNullException("noticeEntity");

            // Placed ahead of the publish so handlers are only told about notices the repository
            // took without throwing.
            _noticeEntityRepository.Insert(noticeEntity);

            //event notification
            _eventPublisher.EntityInserted(noticeEntity);
        }
        #endregion

        #region 修改
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="noticeEntity"></param>
        public void UpdateNoticeEntity(NoticeEntity noticeEntity)
        {
            if (noticeEntity == null)
                throw new ArgumentNullException("noticeEntity");

            // The notice is handed over unchanged, and finding the stored row is the repository's
            // job.
            _noticeEntityRepository.Update(noticeEntity);
            //event notification
            _eventPublisher.EntityUpdated(noticeEntity);
        }
        #endregion

        #region 删除实体
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="noticeEntity"></param>
        public void DeleteNoticeEntity(NoticeEntity noticeEntity)
        {
            if (noticeEntity == null)
                throw new ArgumentNullException("noticeEntity");

            // Removal comes first, and the EntityDeleted event fires only after it returns.
            _noticeEntityRepository.Delete(noticeEntity);

            //event notification
            _eventPublisher.EntityDeleted(noticeEntity);
        }
        #endregion

        /// <summary>
        /// 通过ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Deletes the repository's result for id directly and skips DeleteNoticeEntity, so
            // subscribers receive no EntityDeleted event for notices removed here.
            _noticeEntityRepository.Delete(this._noticeEntityRepository.GetById(id));
        }
        #region 通过ID查找
        ///<summary>
        ///通过ID查找
        ///</summary>
        ///<param name="id"></param>
        ///<returns></returns>
        public NoticeEntity GetById(Guid id)
        {
            // No event is published for lookups.
            return _noticeEntityRepository.GetById(id);
        }
        #endregion

        #endregion
    }
}
