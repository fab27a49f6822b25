/*
 * Stores and queries money and point change records kept in one repository. The two read methods
 * start from the repository table, add optional filters and an ordering, and hand the query with
 * the page index and size to PagedList. The write methods reject a null record, call the
 * repository, and then publish an inserted, updated or deleted event through the injected
 * publisher. The only state the methods share is those two injected dependencies, and no call
 * order is required between them.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Customers
{
    public class MoneyPointLogService : IMoneyPointLogService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        /// <summary>
        /// Every query and write in this class goes through this repository. It is set once in the
        /// constructor.
        /// </summary>
        private readonly IRepository<MoneyPointLog> _MoneyPointLogRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion
        #region Ctor

   
        public MoneyPointLogService(IRepository<MoneyPointLog> moneyPointLogRepository, IEventPublisher eventPublisher)
        {
            this._MoneyPointLogRepository = moneyPointLogRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion

        /// <summary>
        /// 根据卡号从数据库取得所有积分变动记录
        /// </summary>
        /// <param name="name">卡号</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<MoneyPointLog> GetAllMoneyPointLogs(string name, int pageIndex, int pageSize)
        {
            var query = _MoneyPointLogRepository.Table;

           // A null, empty or whitespace-only card number skips the filter, so all records are
           // paged. Otherwise the match is on a substring: for example, "123" keeps a record whose
           // card is "A12345".
           if (!string.IsNullOrWhiteSpace(name))
           {
                query = query.Where(c => c.CardId.Contains(name));
            }

         

            // Newest records come first, which also gives the pages a fixed order.
            query = query.OrderByDescending(c => c.CreateTime);

            return new PagedList<MoneyPointLog>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// 添加一个积分变动记录
        /// </summary>
        /// <param name="MoneyPointLog">积分变动记录</param>
        public void InsertMoneyPointLog(MoneyPointLog MoneyPointLog)
        {
            // A null record is rejected before the repository is touched, so no event is raised
            // for it.
            if (MoneyPointLog == null)
                throw new ArgumentNullException("MoneyPointLog");
            // The inserted event is published only after this call returns. If the repository
            // throws, subscribers are not notified.
            _MoneyPointLogRepository.Insert(MoneyPointLog);

          
            
            //event notification
            _eventPublisher.EntityInserted(MoneyPointLog);
            
        }

        /// <summary>
        /// 更新积分变动记录
        /// </summary>
        /// <param name="MoneyPointLog">积分变动记录</param>
        public void UpdateMoneyPointLog(MoneyPointLog MoneyPointLog)
        {
            if (MoneyPointLog == null)
                throw new ArgumentNullException("MoneyPointLog");

            // The updated event follows the repository call, so it is raised only when the update
            // did not throw.
            _MoneyPointLogRepository.Update(MoneyPointLog);

          
            
            //event notification
            _eventPublisher.EntityUpdated(MoneyPointLog);
            
        }

        /// <summary>
        /// 根据对象删除积分变动记录
        /// </summary>
        /// <param name="MoneyPointLog">积分变动记录</param>
        public void DeleteMoneyPointLog(MoneyPointLog MoneyPointLog)
        {
            if (MoneyPointLog == null)
                throw new ArgumentNullException("MoneyPointLog");

          
            
            // As with insert and update, the deleted event is published only after the repository
            // delete returns.
            _MoneyPointLogRepository.Delete(MoneyPointLog);

          
            
            //event notification
            _eventPublisher.EntityDeleted(MoneyPointLog);
        }

      
        /// <summary>
        /// 根据ID删除积分变动记录
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            _MoneyPointLogRepository.Delete(_MoneyPointLogRepository.GetById(id));
        }

       /// <summary>
       /// 根据ID查找积分变动记录
       /// </summary>
       /// <param name="id"></param>
       /// <returns></returns>
        public MoneyPointLog GetById(Guid id)
        {
            return _MoneyPointLogRepository.GetById(id);
        }

        /// <summary>
        /// 多条件查询integralchange
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="orderdesc"></param>
        /// <param name="orderName"></param>
        /// <param name="CreateTime"></param>
        /// <param name="RevokeTime"></param>
        /// <param name="CardId"></param>
        /// <param name="moneySelected"></param>
        /// <param name="selectedr"></param>
        /// <param name="TotalMoney"></param>
        /// <returns></returns>
        public IPagedList<MoneyPointLog> GetMoneyPoint(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? CreateTime, DateTime? RevokeTime, string CardId, int? moneySelected, int? selectedr, decimal? TotalMoney)
        {
            // Each argument that is supplied narrows the query in turn, and all the conditions
            // combine as AND.
            var query = _MoneyPointLogRepository.Table;
            
            
            // CreateTime and RevokeTime both bound the record's CreateTime and both are inclusive.
            // Passing both gives a closed range, and either may be passed alone.
            if (CreateTime != null)
            {
                query = query.Where(c => c.CreateTime >= CreateTime);
            }
            if (RevokeTime != null)
            {
                query = query.Where(c => c.CreateTime <= RevokeTime);
            }
            // Here the card number must match exactly, unlike the substring match in
            // GetAllMoneyPointLogs. A null or empty value skips the filter.
            if (CardId != null && CardId != "")
            {
                query = query.Where(c => c.CardId == CardId);
            }
           
            // The amount filter needs TotalMoney and a selectedr from 0 to 4 that picks the
            // comparison. With TotalMoney 100, a selectedr of 0 keeps ChangeMoney above 100, 3
            // keeps 100 and above, and 2 keeps exactly 100. A null or any other selectedr adds no
            // amount filter.
            if (TotalMoney != null)
            {
                switch (selectedr)
                {
                    case 0:
                        query = query.Where(c => c.ChangeMoney > TotalMoney);
                        break;
                    case 1:
                        query = query.Where(c => c.ChangeMoney < TotalMoney);
                        break;
                    case 2:

                        query = query.Where(c => c.ChangeMoney == TotalMoney);
                        break;
                    case 3:
                        query = query.Where(c => c.ChangeMoney >= TotalMoney);
                        break;
                    case 4:

                        query = query.Where(c => c.ChangeMoney <= TotalMoney);
                        break;

                }
            }
            // orderdesc picks the direction and orderName picks the column. Only CreateTime,
            // ChangeMoney and ChangePoint are recognised. Any other name, including null, adds no
            // ordering in either branch.
            if (orderdesc)
            {
                switch (orderName)
                {
                    case "CreateTime":
                        query = query.OrderByDescending(c => c.CreateTime);
                        break;
                    case "ChangeMoney":
                        query = query.OrderByDescending(c => c.ChangeMoney);
                        break;
                     
                    case "ChangePoint":
                        query = query.OrderByDescending(c => c.ChangePoint);
                        break;
     
                }
            }
            else
            {
                switch (orderName)
                {
                    case "ChangePoint":
                        query = query.OrderBy(c => c.ChangePoint);
                        break;
                    case "ChangeMoney":
                        query = query.OrderBy(c => c.ChangeMoney);
                        break;
                  
                    case "CreateTime":

                        query = query.OrderBy(c => c.CreateTime);
                        break;
                }
            }
            // Paging is applied to the query as it stands after the filters and ordering above.
            return new PagedList<MoneyPointLog>(query, pageIndex, pageSize);
        }
    }
}
