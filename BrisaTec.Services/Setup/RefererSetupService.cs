/*
 * Handles RefererSetup records by forwarding writes and lookups to the injected repository. The
 * methods that take an entity for insert, update or delete throw ArgumentNullException on null,
 * then call the repository, then raise the matching event on the publisher. A repository exception
 * therefore prevents the event. DeleteById and GetById use a Guid and the repository only.
 */
using System;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core;
using BrisaTec.Core.Data;

using BrisaTec.Services.Events;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// 推荐人设置服务
    /// </summary>
    public class RefererSetupService : IRefererSetupService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Every RefererSetup write and id lookup in this class goes through it.
        /// </summary>
        private readonly IRepository<RefererSetup> _refererSetupRepository;
        /// <summary>
        /// Fires one entity event per successful insert, update or delete that takes an entity.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor
        public RefererSetupService(IRepository<RefererSetup> refererSetupRepository,
            IEventPublisher eventPublisher)
        {
            this._refererSetupRepository = refererSetupRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        #region 分页查询
        public IPagedList<RefererSetup> GetAllRefererSetups(string name, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            return null;
        }
        #endregion

        #region 插入
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="refererSetup"></param>
        public void InsertRefererSetup(RefererSetup refererSetup)
        {
            // Rejecting null up front means neither the repository nor event handlers ever see one
            // from this method.
            if (refererSetup == null)
                throw new ArgumentNullException("refererSetup");

            // Must complete before the EntityInserted call, which runs only if this returns
            // normally.
            _refererSetupRepository.Insert(refererSetup);

            //event notification
            _eventPublisher.EntityInserted(refererSetup);
        }
        #endregion

        #region 修改
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="refererSetup"></param>
        public void UpdateRefererSetup(RefererSetup refererSetup)
        {
            if (refererSetup == null)
                throw new ArgumentNullException("refererSetup");

            // No fields are changed here, so the caller's edits reach the store as supplied.
            _refererSetupRepository.Update(refererSetup);
            //event notification
            _eventPublisher.EntityUpdated(refererSetup);
        }
        #endregion

        #region 删除实体
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="refererSetup"></param>
        public void DeleteRefererSetup(RefererSetup refererSetup)
        {
            if (refererSetup == null)
                throw new ArgumentNullException("refererSetup");

            _refererSetupRepository.Delete(refererSetup);

            //event notification
            _eventPublisher.EntityDeleted(refererSetup);
        }
        #endregion

        /// <summary>
        /// 通过ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // This route bypasses DeleteRefererSetup, so the deletion goes to the repository
            // without any EntityDeleted notification.
            _refererSetupRepository.Delete(this._refererSetupRepository.GetById(id));
        }
        #region 通过ID查找
        ///<summary>
        ///通过ID查找
        ///</summary>
        ///<param name="id"></param>
        ///<returns></returns>
        public RefererSetup GetById(Guid id)
        {
            // Returns the repository's result unchanged and publishes nothing.
            return _refererSetupRepository.GetById(id);
        }
        #endregion

        #endregion
    }
}
