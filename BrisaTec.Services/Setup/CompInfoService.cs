/*
 * Manages CompInfo records through the injected repository and pairs each entity-level insert,
 * update and delete with the matching event on the publisher. Those three methods reject a null
 * CompInfo with ArgumentNullException before the repository is touched. They publish only once the
 * repository call has returned, so an exception there leaves subscribers uninformed. Lookup and
 * deletion by Guid use the repository alone.
 */
using System;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core;
using BrisaTec.Core.Data;

using BrisaTec.Services.Events;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// 公司信息服务
    /// </summary>
    public class CompInfoService : ICompInfoService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Holds every CompInfo the service inserts, updates, deletes or fetches by id.
        /// </summary>
        private readonly IRepository<CompInfo> _compInfoRepository;
        /// <summary>
        /// Shared by the three entity-level write methods for their post-write notifications.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor
        public CompInfoService(IRepository<CompInfo> compInfoRepository,
            IEventPublisher eventPublisher)
        {
            this._compInfoRepository = compInfoRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        #region 分页查询
        public IPagedList<CompInfo> GetAllCompInfos(string name, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            return null;
        }
        #endregion

        #region 插入
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="compInfo"></param>
        public void InsertCompInfo(CompInfo compInfo)
        {
            // Throwing here keeps a null out of both the repository and the published event.
            if (compInfo == null)
                throw new ArgumentNullException("compInfo");

            // If this insert throws, the EntityInserted call below never runs.
            _compInfoRepository.Insert(compInfo);

            //event notification
            _eventPublisher.EntityInserted(compInfo);
        }
        #endregion

        #region 修改
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="compInfo"></param>
        public void UpdateCompInfo(CompInfo compInfo)
        {
            if (compInfo == null)
                throw new ArgumentNullException("compInfo");

            // Update receives the caller's instance as is, and how it locates the stored row is up
            // to the repository.
            _compInfoRepository.Update(compInfo);
            //event notification
            _eventPublisher.EntityUpdated(compInfo);
        }
        #endregion

        #region 删除实体
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="compInfo"></param>
        public void DeleteCompInfo(CompInfo compInfo)
        {
            if (compInfo == null)
                throw new ArgumentNullException("compInfo");

            _compInfoRepository.Delete(compInfo);

            //event notification
            _eventPublisher.EntityDeleted(compInfo);
        }
        #endregion

        /// <summary>
        /// 通过ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Goes from id to the repository's Delete without DeleteCompInfo, so nothing is
            // published when a record is removed this way.
            _compInfoRepository.Delete(this._compInfoRepository.GetById(id));
        }
        #region 通过ID查找
        ///<summary>
        ///通过ID查找
        ///</summary>
        ///<param name="id"></param>
        ///<returns></returns>
        public CompInfo GetById(Guid id)
        {
            // Reads go directly to the repository and raise no event.
            return _compInfoRepository.GetById(id);
        }
        #endregion

        #endregion
    }
}
