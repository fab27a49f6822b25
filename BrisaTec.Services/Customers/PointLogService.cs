/*
 * Reads and maintains point log records through an injected repository, and publishes an entity
 * event after each insert, update or delete made through the methods that take an entity. Most
 * listing methods build a LINQ query on the repository table, add optional filters and an
 * ordering, then either hand the query to PagedList for one page or turn it into a plain list. The
 * monthly member view works differently: it opens its own object context from the connection
 * string and runs raw SQL against the PointLog table. The repository and event publisher are set
 * once in the constructor and shared by every method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Services.Events;
using BrisaTec.Core.Domain.Customers;
using System.Data.Entity;
using BrisaTec.Data;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// 消费记录服务层  
    /// </summary>
    public class PointLogService : IPointLogService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Backing store for all LINQ-based reads and writes; the raw SQL in getAllList does not go
        /// through it.
        /// </summary>
        private readonly IRepository<PointLog> _pointLogRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion

        #region Methods
        #region 构造函数

        public PointLogService(IRepository<PointLog> pointLogRepository,IEventPublisher eventPublisher)
        {
            this._pointLogRepository = pointLogRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion

        #region PointLog


       
        /// <summary>
        /// Gets all point logs
        /// </summary>
        /// <param name="name">Card name filter</param>
        /// <returns>PointLog collection</returns>
        public IPagedList<PointLog> GetAllPointLogs(string name, int pageIndex, int pageSize)
        {

            // The name filter applies only when the text is not blank. Newest-first ordering gives
            // PagedList a fixed order to page over.
            var query = _pointLogRepository.Table;
            if (!String.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.CardName.Contains(name));
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<PointLog>(query, pageIndex, pageSize);
        }
        /// <summary>
        /// Gets the point logs of a member for one month
        /// </summary>   当月消费显示
        /// <returns>PointLog collection</returns>
        public List<PointLog> getAllList(int pageIndex, int pageSize, Guid MemID, DateTime? CreateTimeMonth)
        {
            // This context is created per call from the connection string, so it is not the one
            // behind the injected repository.
            BrisaTecObjectContext db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr());
            List<PointLog> pointLog = new List<PointLog>();
            // Ascending CreateTime order makes First() below the member's earliest log. SqlQuery
            // passes the {0} value as a parameter, not as spliced text.
            List<PointLog> memberPointLogs = db.Database.SqlQuery<PointLog>("select * from PointLog where MemId={0}  ORDER BY CreateTime", MemID).ToList();
            //取出会员当月消费记录
            if (CreateTimeMonth != null)
            {
                // datediff(M, CreateTime, date) = 0 keeps only rows in the same calendar month as
                // the given date, so any day in a month selects that whole month.
                pointLog = db.Database.SqlQuery<PointLog>(@"select * from PointLog where MemId={0} AND  datediff(M,CreateTime,{1})=0  ORDER BY CreateTime ", MemID, CreateTimeMonth.Value).ToList();
            }
            else if (memberPointLogs.Count > 0)
            {
                // With no month given, the month of the member's earliest log is used. A member
                // with no logs and no month gets an empty list.
                pointLog = db.Database.SqlQuery<PointLog>(@"select * from PointLog where MemId={0} AND  datediff(M,CreateTime,{1})=0  ORDER BY CreateTime ", MemID, memberPointLogs.First().CreateTime).ToList();
            }

            // Paging runs in memory over the month's rows, which are already loaded.
            return new PagedList<PointLog>(pointLog, pageIndex, pageSize);
        }
        /// <summary>
        /// Inserts a point log
        /// </summary>
        /// <param name="pointLog">PointLog</param>
        public void InsertPointLog(PointLog pointLog)
        {
            // A null entity is rejected before the repository is touched, so no event is raised
            // for it.
            if (pointLog == null)
                throw new ArgumentNullException("pointLog");

            // The event below is published only after the insert returns; if the insert throws, no
            // event goes out.
            _pointLogRepository.Insert(pointLog);

            //event notification
            _eventPublisher.EntityInserted(pointLog);
        }
        /// <summary>
        /// Updates the point log
        /// </summary>
        /// <param name="pointLog">PointLog</param>
        public void UpdatePointLog(PointLog pointLog)
        {
            if (pointLog == null)
                throw new ArgumentNullException("pointLog");

            // The updated event follows the repository update, the same order used by insert and
            // delete.
            _pointLogRepository.Update(pointLog);

            //event notification
            _eventPublisher.EntityUpdated(pointLog);
        }

        /// <summary>
        /// Delete a point log
        /// </summary>
        /// <param name="pointLog">PointLog</param>
        public void DeletePointLog(PointLog pointLog)
        {
            if (pointLog == null)
                throw new ArgumentNullException("pointLog");

            _pointLogRepository.Delete(pointLog);

            //event notification
            _eventPublisher.EntityDeleted(pointLog);
        }

        /// <summary>
        /// Delete a point log by identifier
        /// </summary>
        /// <param name="id">PointLog identifier</param>
        public void DeleteById(Guid id)
        {
            // The record is deleted straight through the repository, so unlike DeletePointLog this
            // publishes no deleted event and does not guard against a missing record.
            _pointLogRepository.Delete(_pointLogRepository.GetById(id));
        }

        /// <summary>
        /// Gets a point log
        /// </summary>
        /// <param name="id">PointLog identifier</param>
        /// <returns>PointLog</returns>
        public PointLog GetById(Guid id)
        {
            return _pointLogRepository.GetById(id);
        }

       

        #endregion
            
        #region Storeinvalue

        /// <summary>
        /// 综合统计消费记录统计
        /// </summary>        
        public List<PointLog> ComprehensiveLog(DateTime? start, DateTime? end)
        {
            // Both bounds are inclusive and only rows with PointType 1 are kept. The list comes
            // back in no set order.
            var query = _pointLogRepository.Table;
            query = query.Where(c => c.CreateTime >=start );
            query = query.Where(c => c.CreateTime <=end);
            query = query.Where(c => c.PointType ==1);
            return query.ToList();
        }

        /// <summary>
        /// 根据会员卡查询消费记录
        /// </summary>        
        public List<PointLog> GetCardId(string CardId)
        {
            var query = _pointLogRepository.Table;
            // A blank or null card id returns every log, newest first; otherwise the card id must
            // match exactly.
            if (!String.IsNullOrWhiteSpace(CardId))
                query = query.Where(c => c.CardId == CardId);
            query = query.OrderByDescending(c => c.CreateTime);
            return query.ToList();
        }

        #endregion
        #region 消费积分变更日志
        /// <summary>
        /// Gets all point logs
        /// </summary>
        /// <returns>PointLog collection</returns>
        ///
        //分页，OrderName=排序字段，Orderdesc=是否是倒序，start=开始时间,end=结束时间
        public IPagedList<PointLog> GetAllPointLogss(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end, string carid)
        {

            // Each filter below is ANDed onto the query, and the whole filtered query is paged at
            // the end.
            var query = _pointLogRepository.Table;
            if (start!=null)
            {
                // The start bound is strict, so a log stamped exactly at start is left out.
                query = query.Where(c => c.CreateTime >start);
            }
            if (end != null)
            {
                // Moving end forward a day and comparing with < takes in the whole end day when
                // end is a midnight date. For example, midnight on the 10th admits logs up to, but
                // not including, midnight on the 11th. The lambda captures the variable end, so it
                // sees the shifted value.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime < end);
            }
            // Only the empty string skips the card filter; any other value, null included, goes
            // into an exact Equals match.
            if (carid!="")
            {
                query = query.Where(c => c.CardId.Equals(carid));
            }
            if (orderdesc)
            {
                // Only ChangePoint, StartPoint, EndPoint and CreateTime are recognised. Any other
                // orderName leaves the query without an ordering before it is paged.
                switch (orderName)
                {
                    case "ChangePoint":
                        query = query.OrderByDescending(c => c.ChangePoint);
                        break;
                    case "StartPoint":
                        query = query.OrderByDescending(c => c.StartPoint);
                        break;
                    case "EndPoint":
                        query = query.OrderByDescending(c => c.EndPoint);
                        break;
                case "CreateTime":
                        query = query.OrderByDescending(c => c.CreateTime);
                        break;
                }
            }
            else
            {
                switch (orderName)
                {
                    case "StartPoint":
                        query = query.OrderBy(c => c.StartPoint);
                        break;
                    case "ChangePoint":
                        query = query.OrderBy(c => c.ChangePoint);
                        break;
                    case "EndPoint":
                        query = query.OrderBy(c => c.EndPoint);
                        break;
                    case "CreateTime":
                        query = query.OrderBy(c => c.CreateTime);
                        break;
                }
            }


            // PagedList receives the query with filters and ordering applied, and fetches the
            // requested page from it.
            return new PagedList<PointLog>(query, pageIndex, pageSize);
        }
        #endregion
        #endregion
    }
}
