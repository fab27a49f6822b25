/*
 * Keeps BillRule records in step with the injected repository and announces each entity-level
 * insert, update or delete on the event publisher. Each of those three methods throws
 * ArgumentNullException for a null argument before any repository call, then writes, then
 * publishes, so a failed write sends no event. DeleteById and GetById take a Guid key and go only
 * to the repository.
 */
using System;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core;
using BrisaTec.Core.Data;

using BrisaTec.Services.Events;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// 计费规则服务
    /// </summary>
    public class BillRuleService : IBillRuleService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Store behind each insert, update, delete and lookup by id.
        /// </summary>
        private readonly IRepository<BillRule> _billRuleRepository;
        /// <summary>
        /// Receives EntityInserted, EntityUpdated or EntityDeleted for the BillRule just written.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor
        public BillRuleService(IRepository<BillRule> billRuleRepository,
            IEventPublisher eventPublisher)
        {
            this._billRuleRepository = billRuleRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        #region 分页查询
        public IPagedList<BillRule> GetAllBillRules(string name, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            return null;
        }
        #endregion

        #region 插入
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="billRule"></param>
        public void InsertBillRule(BillRule billRule)
        {
            if (billRule == null)
                throw new ArgumentNullException("billRule");

            // Publishing waits for this call to return, so subscribers only see rules the
            // repository accepted without throwing.
            _billRuleRepository.Insert(billRule);

            //event notification
            _eventPublisher.EntityInserted(billRule);
        }
        #endregion

        #region 修改
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="billRule"></param>
        public void UpdateBillRule(BillRule billRule)
        {
            if (billRule == null)
                throw new ArgumentNullException("billRule");

            // Matching the rule to its stored row is left to the repository, and the entity is
            // passed unchanged.
            _billRuleRepository.Update(billRule);
            //event notification
            _eventPublisher.EntityUpdated(billRule);
        }
        #endregion

        #region 删除实体
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="billRule"></param>
        public void DeleteBillRule(BillRule billRule)
        {
            if (billRule == null)
                throw new ArgumentNullException("billRule");

            _billRuleRepository.Delete(billRule);

            //event notification
            _eventPublisher.EntityDeleted(billRule);
        }
        #endregion

        /// <summary>
        /// 通过ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Resolves the id and deletes through the repository directly instead of
            // DeleteBillRule, so this path publishes no EntityDeleted event.
            _billRuleRepository.Delete(this._billRuleRepository.GetById(id));
        }
        #region 通过ID查找
        ///<summary>
        ///通过ID查找
        ///</summary>
        ///<param name="id"></param>
        ///<returns></returns>
        public BillRule GetById(Guid id)
        {
            // Reads go straight to the repository and publish nothing.
            return _billRuleRepository.GetById(id);
        }
        #endregion

        #endregion
    }
}
