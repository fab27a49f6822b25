/*
 * Reads and changes pay log records through a repository, and publishes an entity event after each
 * insert, update and delete made through InsertPayLog, UpdatePayLog and DeletePayLog. The query
 * methods build filters on the repository table, order by CreateTime and wrap the result in
 * PagedList with the caller's page index and size. getAllList instead runs raw SQL against the
 * PointLog table through its own object context, fetching one calendar month of a member's
 * records. DeleteById and GetById act directly on the repository.
 */
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Common;
using BrisaTec.Services.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// Pay log service
    /// </summary>
    public class PayLogService : IPayLogService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields

        /// <summary>
        /// Source of every PayLog query and write except getAllList, which opens its own context.
        /// </summary>
        private readonly IRepository<PayLog> _payLogRepository;
        /// <summary>
        /// Receives the inserted, updated or deleted entity right after the matching repository
        /// call.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="payLogRepository">Pay log repository</param>
        /// <param name="eventPublisher">Event published</param>
        public PayLogService( 
            IRepository<PayLog> payLogRepository, IEventPublisher eventPublisher)
        {
            this._payLogRepository = payLogRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion
        #region Methods
        /// <summary>
        /// Gets all pay logs
        /// </summary>
        /// <param name="name">Card name to search for</param>
        /// <returns>Pay log collection</returns>
        public IPagedList<PayLog> GetAllPayLogs(string name,int pageIndex, int pageSize)
        {
            var query = _payLogRepository.Table;
            // A null, empty or whitespace-only name adds no filter, so all logs are paged;
            // otherwise CardName must contain the text.
            if (!String.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.CardName.Contains(name));     
            // Newest first; the order is set before paging so each page index maps to a fixed
            // slice.
            query = query.OrderByDescending(c => c.CreateTime);
            var payLogs = new PagedList<PayLog>(query, pageIndex,pageSize);
            return payLogs;
        }
        public List<PayLog> ComprehensiveLog(DateTime? start, DateTime? end)
        {
            var query = _payLogRepository.Table;
            // Both bounds are inclusive; unlike GetAllConditions, the end date is not moved
            // forward a day.
            query = query.Where(c => c.CreateTime >= start);
            query = query.Where(c => c.CreateTime <= end);
            return query.ToList();
        }
        public List<PayLog> getAllList(int pageIndex, int pageSize, Guid MemID, DateTime? CreateTimeMonth)
        {
            BrisaTec.Data.BrisaTecObjectContext dbcontext = new BrisaTec.Data.BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr());
            //获得客户的积分记录
            List<PayLog> paylog_list = dbcontext.Database.SqlQuery<PayLog>("select * from PointLog where MemId={0}  ORDER BY CreateTime", MemID).ToList();
            List<PayLog> plist = new List<PayLog>();
            // A given month wins; datediff by month equal to 0 keeps only records in the same
            // calendar month as that value.
            if (CreateTimeMonth != null)
            {
                plist = dbcontext.Database.SqlQuery<PayLog>("select * from PointLog where MemId={0} AND  datediff(M,CreateTime,{1})=0  ORDER BY CreateTime ", MemID, CreateTimeMonth.Value).ToList();
            }
            else if (paylog_list.Count > 0)
            {
                plist = dbcontext.Database.SqlQuery<PayLog>("select * from PointLog where MemId={0} AND  datediff(M,CreateTime,{1})=0  ORDER BY CreateTime ", MemID, paylog_list.First().CreateTime).ToList();
            }
            // Paging happens in memory over the fetched month, not in SQL.
            var paylogs = new PagedList<PayLog>(plist, pageIndex, pageSize);
            return paylogs;
        }
        /// <summary>
        /// Inserts a pay log
        /// </summary>
        /// <param name="payLog">Pay log</param>
        public void InsertPayLog(PayLog payLog)
        {
            if (payLog == null)
                throw new ArgumentNullException("payLog");

            // The event is raised only after the insert call returns; if it throws, no event is
            // published.
            _payLogRepository.Insert(payLog);

            //event notification
            _eventPublisher.EntityInserted(payLog);
        }
        /// <summary>
        /// Updates the pay log
        /// </summary>
        /// <param name="payLog">Pay log</param>
        public void UpdatePayLog(PayLog payLog)
        {
            if (payLog == null)
                throw new ArgumentNullException("payLog");

            _payLogRepository.Update(payLog);

            //event notification
            _eventPublisher.EntityUpdated(payLog);
        }

        /// <summary>
        /// Delete a pay log
        /// </summary>
        /// <param name="payLog">Pay log</param>
        public void DeletePayLog(PayLog payLog)
        {
            if (payLog == null)
                throw new ArgumentNullException("payLog");

            _payLogRepository.Delete(payLog);

            //event notification
            _eventPublisher.EntityDeleted(payLog);
        }
        /// <summary>
        /// Unlike DeletePayLog, this path publishes no deletion event.
        /// </summary>
        public void DeleteById(Guid id)
        {
            var payLog = _payLogRepository.GetById(id);
            _payLogRepository.Delete(payLog);
        }
        public PayLog GetById(Guid id)
        {
            return _payLogRepository.GetById(id);
        }
        [HttpPost]
        public IPagedList<PayLog> GetAllConditions(DateTime? start,DateTime? end,string CardId,string PayMoney,int pageIndex,int pageSize,int? sel)
        {
            var query = _payLogRepository.Table;
            if (start.HasValue)
            {
                // Strictly after start, so a record stamped exactly at start is excluded.
                query = query.Where(c => c.CreateTime > start);
            }
            if (end.HasValue)
            {
                // Moves the bound to the next midnight so a date-only end keeps its whole day: end
                // at day D 00:00 becomes a bound of D+1 00:00.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime < end);
            }
            // Null skips the filter; otherwise CardId must contain the given text.
            if (CardId != null)
            {
                query = query.Where(c => c.CardId.Contains(CardId));
            }
            decimal PayMoneys;
            // The amount filter applies only when sel is set and PayMoney parses; text such as
            // "abc" drops the filter entirely.
            if(sel != null && decimal.TryParse(PayMoney, out PayMoneys))
            {
                // sel codes: 0 greater, 1 less, 2 equal, 3 at least, 4 at most; sel 2 with "50"
                // keeps only amounts of exactly 50.
                switch (sel)
                {
                    case 0:
                        query = query.Where(c => c.PayMoney > PayMoneys);
                        break;
                    case 1:
                        query = query.Where(c => c.PayMoney < PayMoneys);
                        break;
                    case 2:
                        query = query.Where(c => c.PayMoney == PayMoneys);
                        break;
                    case 3:
                        query = query.Where(c => c.PayMoney >= PayMoneys);
                        break;
                    case 4:
                        query = query.Where(c => c.PayMoney <= PayMoneys);
                        break;
                    // Any other sel code leaves the query unfiltered by amount.
                    default:
                        break;
                }
            }
            query = query.OrderByDescending(p => p.CreateTime);
            return new PagedList<PayLog>(query, pageIndex, pageSize);
        }
        #endregion
    }
}
