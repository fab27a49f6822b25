/*
 * Persists ShopSmsLog entries through the injected repository and publishes a change event for
 * each entity-level insert, update or delete. Each of those three methods refuses null with
 * ArgumentNullException before the repository call and raises its event only after the repository
 * returns, so a failed write is not announced. DeleteById and GetById operate on a Guid key and
 * use the repository alone.
 */
using System;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core;
using BrisaTec.Core.Data;

using BrisaTec.Services.Events;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// 门店短信日志服务
    /// </summary>
    public class ShopSmsLogService : IShopSmsLogService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Target of every log write and id lookup made by this service.
        /// </summary>
        private readonly IRepository<ShopSmsLog> _shopSmsLogRepository;
        /// <summary>
        /// Receives exactly one event per successful entity-level write.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor
        public ShopSmsLogService(IRepository<ShopSmsLog> shopSmsLogRepository,
            IEventPublisher eventPublisher)
        {
            this._shopSmsLogRepository = shopSmsLogRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        #region 分页查询
        public IPagedList<ShopSmsLog> GetAllShopSmsLogs(string name, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            return null;
        }
        #endregion

        #region 插入
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="shopSmsLog"></param>
        public void InsertShopSmsLog(ShopSmsLog shopSmsLog)
        {
            if (shopSmsLog == null)
                throw new ArgumentNullException("shopSmsLog");

            // The event below depends on this call finishing without an exception.
            _shopSmsLogRepository.Insert(shopSmsLog);

            //event notification
            _eventPublisher.EntityInserted(shopSmsLog);
        }
        #endregion

        #region 修改
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="shopSmsLog"></param>
        public void UpdateShopSmsLog(ShopSmsLog shopSmsLog)
        {
            if (shopSmsLog == null)
                throw new ArgumentNullException("shopSmsLog");

            // The log entry goes to the repository unchanged, and locating its stored row is left
            // there.
            _shopSmsLogRepository.Update(shopSmsLog);
            //event notification
            _eventPublisher.EntityUpdated(shopSmsLog);
        }
        #endregion

        #region 删除实体
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="shopSmsLog"></param>
        public void DeleteShopSmsLog(ShopSmsLog shopSmsLog)
        {
            if (shopSmsLog == null)
                throw new ArgumentNullException("shopSmsLog");

            // Deletion comes before the EntityDeleted event, so handlers run only after the
            // repository's Delete has returned.
            _shopSmsLogRepository.Delete(shopSmsLog);

            //event notification
            _eventPublisher.EntityDeleted(shopSmsLog);
        }
        #endregion

        /// <summary>
        /// 通过ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Skips DeleteShopSmsLog and its event, deleting the repository's result for id
            // directly.
            _shopSmsLogRepository.Delete(this._shopSmsLogRepository.GetById(id));
        }
        #region 通过ID查找
        ///<summary>
        ///通过ID查找
        ///</summary>
        ///<param name="id"></param>
        ///<returns></returns>
        public ShopSmsLog GetById(Guid id)
        {
            // Plain repository read with no event.
            return _shopSmsLogRepository.GetById(id);
        }
        #endregion

        #endregion
    }
}
