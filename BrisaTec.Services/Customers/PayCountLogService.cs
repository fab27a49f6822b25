/*
 * Provides storage and lookup for PayCountLog records through an injected repository. Query
 * methods start from the repository's Table, add optional filters, sort by CreateTime newest first
 * and pass the query to PagedList for the requested page. Insert, update and delete first check
 * for null, then call the repository, then publish the matching entity event through the event
 * publisher.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// PayCountLog service
    /// </summary>
    public class PayCountLogService : IPayCountLogService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields

        /// <summary>
        /// Supplies both the queryable Table used by the filters and the Insert, Update, Delete and
        /// GetById calls.
        /// </summary>
        private readonly IRepository<PayCountLog> _payCountLogRepository;

        /// <summary>
        /// Notified after each successful repository write in the three entity write methods.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="payCountLogRepository">payCountLog repository</param>
        /// <param name="eventPublisher">Event publisher</param>
        public PayCountLogService(IRepository<PayCountLog> payCountLogRepository,
            IEventPublisher eventPublisher)
        {
            _payCountLogRepository = payCountLogRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region paycountlogs

        /// <summary>
        /// Returns a page of logs whose CardName contains name; a null, empty or whitespace name
        /// skips the filter, so all logs are paged.
        /// </summary>
        public IPagedList<PayCountLog> GetAllPayCountLogs(string name, int pageIndex, int pageSize)
        {
            var query = _payCountLogRepository.Table;
            if (!String.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.CardName.Contains(name));
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<PayCountLog>(query, pageIndex, pageSize);
        }


        public void InsertPayCountLog(PayCountLog payCountLog)
        {
            if (payCountLog == null)
                throw new ArgumentNullException("payCountLog");

            // The event is raised only after Insert returns, so an exception from the repository
            // means no notification is sent.
            _payCountLogRepository.Insert(payCountLog);

            //event notification
            _eventPublisher.EntityInserted(payCountLog);
        }

        public void UpdatePayCountLog(PayCountLog payCountLog)
        {
            if (payCountLog == null)
                throw new ArgumentNullException("payCountLog");

            _payCountLogRepository.Update(payCountLog);

            //event notification
            _eventPublisher.EntityUpdated(payCountLog);
        }

        public void DeletePayCountLog(PayCountLog payCountLog)
        {
            if (payCountLog == null)
                throw new ArgumentNullException("payCountLog");

            _payCountLogRepository.Delete(payCountLog);

            //event notification
            _eventPublisher.EntityDeleted(payCountLog);
        }

        /// <summary>
        /// Passes the GetById result straight to the repository's Delete; unlike DeletePayCountLog,
        /// this path publishes no deleted event.
        /// </summary>
        public void DeleteById(Guid id)
        {
            _payCountLogRepository.Delete(_payCountLogRepository.GetById(id));
        }

        public PayCountLog GetById(Guid id)
        {
            return _payCountLogRepository.GetById(id);
        }


        /// <summary>
        /// Matches CardId exactly and returns the first matching row, or null when none matches.
        /// </summary>
        public PayCountLog GetByCardId(string id)
        {
            return _payCountLogRepository.Table.FirstOrDefault(c => c.CardId == id);
        }

        public IPagedList<PayCountLog> GetAllConditions(DateTime? start, DateTime? end, string CardId, string TotalMoney, int pageIndex, int pageSize, int? sel)
        {
            var query = _payCountLogRepository.Table;
            if (start.HasValue)
                query = query.Where(c => c.CreateTime >= start);
            if (end.HasValue)
            {
                // Treats end as a whole day: an end at midnight of one day becomes midnight of the
                // next, so records created at any time on the end day pass the strict less-than
                // test below.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime < end);
            }
            // Only null skips this filter; an empty string is still applied as a Contains
            // condition.
            if (CardId != null)
                query = query.Where(c => c.CardId.Contains(CardId));
            if (sel != null)
            {
                // Parsed only when sel is set; a value without a decimal point gets ".00"
                // appended, so "50" becomes "50.00" while "12.5" is parsed as given, and an
                // unparsable string throws a FormatException.
                decimal TotalMoneys = decimal.Parse(TotalMoney != null && TotalMoney.Contains(".") ? TotalMoney : TotalMoney + ".00");
                // sel values 0 to 4 select greater than, less than, equal, at least and at most;
                // any other value leaves TotalMoney unfiltered.
                switch (sel)
                {
                    case 0: query = query.Where(p => p.TotalMoney > TotalMoneys); break;
                    case 1: query = query.Where(p => p.TotalMoney < TotalMoneys); break;
                    case 2: query = query.Where(p => p.TotalMoney == TotalMoneys); break;
                    case 3: query = query.Where(p => p.TotalMoney >= TotalMoneys); break;
                    case 4: query = query.Where(p => p.TotalMoney <= TotalMoneys); break;
                }
            }
            // Newest records come first, so page 0 holds the most recent matches.
            query = query.OrderByDescending(p => p.CreateTime);

            return new PagedList<PayCountLog>(query, pageIndex, pageSize);
        }

        #endregion

    }
}
