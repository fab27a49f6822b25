/*
 * Reads and writes MoneyLog records through an injected repository and publishes entity events
 * after InsertMoneyLog, UpdateMoneyLog and DeleteMoneyLog. The listing methods compose LINQ
 * filters on the repository's Table, then hand the query to PagedList or materialize it with
 * ToList. MoneyGetCurrent keeps records with PointType 1, groups them by card and sums ChangeMoney
 * per card. GetAllMoneyLogss returns the individual PointType 1 records, with optional card, bill
 * and date filters and a caller-chosen sort. Both date-range methods shift end forward one day
 * before comparing.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Events;
using System.Collections.Generic;


namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// Money log service
    /// </summary>
    public class MoneyLogService : IMoneyLogService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Every query below starts from this repository's Table.
        /// </summary>
        private readonly IRepository<MoneyLog> _MoneyLogRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion

        #region Ctor
        /// <summary>
        /// Ctor
        /// </summary>
        public MoneyLogService(IRepository<MoneyLog> moneyLogRepository,
            IEventPublisher eventPublisher)
        {
            _MoneyLogRepository = moneyLogRepository;
            _eventPublisher = eventPublisher;

        }

        #endregion


        #region Methods

        /// <summary>
        /// Gets all MoneyLogs
        /// </summary>
        /// <returns>MoneyLogs</returns>
        public IPagedList<MoneyLog> GetAllMoneyLogs(string name="",int pageIndex = 0, int pageSize = int.MaxValue)
        {
            // A blank name skips the BillCode substring filter. Results come back newest first by
            // CreateTime before paging.
            var query = _MoneyLogRepository.Table;
            if (!string.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.BillCode.Contains(name));

            query = query.OrderByDescending(c => c.CreateTime);
            var list = new PagedList<MoneyLog>(query, pageIndex, pageSize);
            return list;
        }

        /// <summary>
        /// Inserts a MoneyLogs
        /// </summary>
        /// <param name="MoneyLog">MoneyLogs</param>
        public void InsertMoneyLog(MoneyLog MoneyLog)
        {
            // A null argument throws before any repository call, so no event is published.
            if (MoneyLog == null)
                throw new ArgumentNullException("MoneyLog");

            _MoneyLogRepository.Insert(MoneyLog);


            //event notification
            _eventPublisher.EntityInserted(MoneyLog);
        }

        /// <summary>
        /// Updates the MoneyLogs
        /// </summary>
        /// <param name="MoneyLog">MoneyLogs</param>
        public void UpdateMoneyLog(MoneyLog MoneyLog)
        {
            if (MoneyLog == null)
                throw new ArgumentNullException("MoneyLog");

            _MoneyLogRepository.Update(MoneyLog);


            //event notification
            _eventPublisher.EntityUpdated(MoneyLog);
        }



        /// <summary>
        /// Delete a MoneyLogs
        /// </summary>
        /// <param name="MoneyLog">MoneyLogs</param>
        public void DeleteMoneyLog(MoneyLog MoneyLog)
        {
            if (MoneyLog == null)
                throw new ArgumentNullException("MoneyLog");

            _MoneyLogRepository.Delete(MoneyLog);

            //event notification
            _eventPublisher.EntityDeleted(MoneyLog);
        }

        /// <summary>
        /// Looks up by id and deletes through the repository without raising EntityDeleted.
        /// </summary>
        public void DeleteById(Guid id)
        {
            _MoneyLogRepository.Delete(_MoneyLogRepository.GetById(id));
        }

        public MoneyLog GetById(Guid id)
        {
            return _MoneyLogRepository.GetById(id);
        }

        /// <summary>
        /// A null, empty or whitespace CardId skips the filter and returns every record, newest
        /// first, loaded into a list.
        /// </summary>
        public List<MoneyLog> GetCardId(string CardId)
        {
            var query = _MoneyLogRepository.Table;
            if (!string.IsNullOrWhiteSpace(CardId))
                query = query.Where(c => c.CardId == CardId);
            query = query.OrderByDescending(c => c.CreateTime);
            return query.ToList();
        }

        public IPagedList<object> MoneyGetCurrent(int pageIndex,int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end)
        {
            var query = _MoneyLogRepository.Table;

            // Only records with PointType 1 are counted in the per-card sums.
            query = query.Where(c => c.PointType == 1);

            if (start.HasValue)
            {
                // The start bound is inclusive.
                query = query.Where(c => c.CreateTime >= start);
            }
            if (end.HasValue)
            {
                // End is moved forward one day and the comparison is <=, so an end of midnight on
                // day D admits records up to and including midnight on D+1. The lambda captures
                // end, so it reads the shifted value.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime <= end);
            }

            // Groups on the CardId and CardName pair, so one card recorded under two names yields
            // two rows. For example, three records on one card with ChangeMoney 10, -4 and 6 give
            // one row with SumMoney 12.
            var query2 = query.GroupBy(p => new { p.CardId ,p.CardName}).Select(g => new
            {
                CardId = g.Key.CardId,
                CardName=g.Key.CardName,
                SumMoney = g.Sum(c => c.ChangeMoney)
            }).AsQueryable();

            // Only "SumMoney" sets an order. Any other orderName leaves the grouped rows unsorted
            // before paging.
            if (orderdesc)
            {
                switch (orderName)
                {
                    case "SumMoney":
                        query2 = query2.OrderByDescending(c => c.SumMoney);
                        break;
                }
            }
            else
            {
                switch (orderName)
                {
                    case "SumMoney":
                        query2 = query2.OrderBy(c => c.SumMoney);
                        break;
                }
            }

            // The anonymous rows are returned as object, so the element type carries no
            // compile-time property names.
            return new PagedList<object>(query2, pageIndex, pageSize);
        }

        public IPagedList<MoneyLog> GetAllMoneyLogss(int pageIndex, int pageSize, bool orderdesc , string orderName , DateTime? start , DateTime? end,string carid,string BillCode)
        {
            var query = _MoneyLogRepository.Table;

            if (start.HasValue)
            {
                query = query.Where(c => c.CreateTime >= start);
            }
            if (end.HasValue)
            {
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime <= end);
            }
            // Only the empty string skips these filters. Otherwise CardId, and below BillCode,
            // must match exactly.
            if (carid!="")
            {
                query = query.Where(c => c.CardId.Equals(carid));
            }

            if (BillCode != "")
            {
                query = query.Where(c => c.BillCode.Equals(BillCode));
            } 

            // The PointType filter comes after the optional filters, but because the Where calls
            // are combined, their order does not change the result.
            query = query.Where(c => c.PointType == 1);

            // "ChangeMoney" or "CreateTime" picks the sort key, and orderdesc picks the direction.
            // Any other orderName applies no ordering.
            if (orderdesc)
            {
                switch (orderName)
                {
                    case "ChangeMoney":
                        query = query.OrderByDescending(c => c.ChangeMoney);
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
                    case "ChangeMoney":
                        query = query.OrderBy(c => c.ChangeMoney);
                        break;
                    case "CreateTime":
                        query = query.OrderBy(c => c.CreateTime);
                        break;
                }
            }

            // Pages the filtered and optionally sorted records using pageIndex and pageSize.
            return new PagedList<MoneyLog>(query, pageIndex, pageSize);
        }
        #endregion

    }
}
