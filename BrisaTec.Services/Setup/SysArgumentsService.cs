/*
 * Keeps the global argument settings as a single SysArguments row in the injected repository.
 * InsertSysArguments refuses to add a row when the table already has one. GetTopOne returns the
 * first row found, which is the lone row as long as inserts go through this class. The
 * entity-taking insert, update and delete methods reject null first and publish their entity event
 * only after the repository call returns, so a failed write raises no event.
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
    /// 全局参数服务
    /// </summary>
    public class SysArgumentsService : ISysArgumentsService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        private readonly IRepository<SysArguments> _sysArgumentsRepository;
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor
        public SysArgumentsService(IRepository<SysArguments> sysArgumentsRepository,
            IEventPublisher eventPublisher)
        {
            this._sysArgumentsRepository = sysArgumentsRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        #region 分页查询
        public IPagedList<SysArguments> GetAllSysArgumentss(string name, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            // Returns every row sorted by Id descending, paged by PagedList.
            var query = _sysArgumentsRepository.Table;
            
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<SysArguments>(query, pageIndex, pageSize);
        }
        #endregion

        #region 插入
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="sysArguments"></param>
        public void InsertSysArguments(SysArguments sysArguments)
        {
            if (sysArguments == null)
                throw new ArgumentNullException("sysArguments");
            // Any existing row blocks the insert: with one row stored, a second call throws
            // InvalidOperationException. The check runs before Insert, so a rejected call writes
            // and publishes nothing.
            if (_sysArgumentsRepository.Table.Any())
            {
                throw new InvalidOperationException("全局参数设置只能有一条数据");

                
            }

            _sysArgumentsRepository.Insert(sysArguments);

            //event notification
            _eventPublisher.EntityInserted(sysArguments);
        }

       
        #endregion

        #region 修改
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="sysArguments"></param>
        public void UpdateSysArguments(SysArguments sysArguments)
        {
            if (sysArguments == null)
                throw new ArgumentNullException("sysArguments");

            // Once a row exists, settings change by updating it, since inserting a second one is
            // refused.
            _sysArgumentsRepository.Update(sysArguments);
            //event notification
            _eventPublisher.EntityUpdated(sysArguments);
        }
        #endregion

        #region 删除实体
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="sysArguments"></param>
        public void DeleteSysArguments(SysArguments sysArguments)
        {
            if (sysArguments == null)
                throw new ArgumentNullException("sysArguments");

            // If this removes the only row, the next InsertSysArguments call passes its Any check.
            _sysArgumentsRepository.Delete(sysArguments);

            //event notification
            _eventPublisher.EntityDeleted(sysArguments);
        }
        #endregion

        /// <summary>
        /// 通过ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Deletes through the repository without DeleteSysArguments, so no EntityDeleted event
            // is published.
            _sysArgumentsRepository.Delete(this._sysArgumentsRepository.GetById(id));
        }
        #region 通过ID查找
        ///<summary>
        ///通过ID查找
        ///</summary>
        ///<param name="id"></param>
        ///<returns></returns>
        public SysArguments GetById(Guid id)
        {
            return _sysArgumentsRepository.GetById(id);
        }
        #endregion

        #region 获取第一条
        /// <summary>
        /// 获取第一条
        /// </summary>
        /// <returns></returns>
        public SysArguments GetTopOne()
        {
            // No ordering is applied, so with several rows the one returned depends on the store.
            // With no rows it returns the type's default value rather than throwing.
            return _sysArgumentsRepository.Table.FirstOrDefault();
        }
        #endregion

        #endregion
    }
}
