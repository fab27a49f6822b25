/*
 * Core create, read, update and delete operations for OrderLog records, backed by injected
 * repositories. Insert, update and delete of a passed entity go through the repository and then
 * publish the matching entity event; the deletes by id, card and bill code call the repository
 * directly. The query methods build IQueryable filters on the OrderLog table (date window, order
 * type, card, bill code, money comparisons, IsResting state) and hand them to PagedList or load
 * them with ToList.
 */
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Services.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// Order log service
    /// </summary>
    public partial class OrderLogService : IOrderLogService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Every method in this class reads or writes through this repository; the report queries
        /// also join it with the detail repository.
        /// </summary>
        private readonly IRepository<OrderLog> _orderLogRepository;
        /// <summary>
        /// 订单
        /// </summary>
        private readonly IRepository<OrderDetail> _orderDetailRepository;
        private readonly IRepository<PayCountList> _PayCountListRepository;
        private readonly IRepository<PayCountLog> _payCountLogRepository;
        private readonly IEventPublisher _eventPublisher;
        /// <summary>
        /// Supplies the reminder rules that GetAllXiaoshouTX reads.
        /// </summary>
        private readonly IRepository<Remind> _RemindRepository;
        #endregion

        #region Ctor

        /// <summary>
        /// All six dependencies are injected and kept in readonly fields; none of them is checked
        /// for null here.
        /// </summary>
        public OrderLogService(IRepository<OrderLog> orderLogRepository,
            IRepository<PayCountLog> payCountLogRepository,
            IEventPublisher eventPublisher, IRepository<OrderDetail> orderDetailRepository,
            IRepository<Remind> RemindRepository, IRepository<PayCountList> payCountListRepository)
        {
            this._orderLogRepository = orderLogRepository;
            this._eventPublisher = eventPublisher;
            this._orderDetailRepository = orderDetailRepository;
            this._payCountLogRepository = payCountLogRepository;
            this._RemindRepository = RemindRepository;
            this._PayCountListRepository = payCountListRepository;

        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets all Order Logs
        /// </summary>
        public IPagedList<OrderLog> GetAllOrderLogs(string name, int pageIndex, int pageSize)
        {
            var query = _orderLogRepository.Table;
            // A null, empty or whitespace name applies no filter; otherwise CardName must contain
            // the text, which becomes a LIKE pattern that MySqlLikeInterceptor rewrites to use the
            // bound parameter.
            if (!String.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.CardName.Contains(name));
            // The newest records come first.
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<OrderLog>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// 订单记录新增
        /// </summary>
        /// <param name="orderLog">orderLog</param>
        public void InsertOrderLog(OrderLog orderLog)
        {
            // The null check runs before the repository call so that null never reaches Insert;
            // EntityInserted is published only after Insert returns, so a failed insert raises no
            // event.
            if (orderLog == null)
                throw new ArgumentNullException("orderLog");
            _orderLogRepository.Insert(orderLog);
            //event notification
            _eventPublisher.EntityInserted(orderLog);

        }

        /// <summary>
        /// 订单记录更新
        /// </summary>
        /// <param name="orderLog">OrderLog</param>
        public void UpdateOrderLog(OrderLog orderLog)
        {
            if (orderLog == null)
                throw new ArgumentNullException("orderLog");
            // As in InsertOrderLog, the EntityUpdated event is published only after the update has
            // completed.
            _orderLogRepository.Update(orderLog);
            //event notification
            _eventPublisher.EntityUpdated(orderLog);

        }

        /// <summary>
        /// 订单记录删除
        /// </summary>
        /// <param name="orderLog">OrderLog</param>
        public void DeleteOrderLog(OrderLog orderLog)
        {
            if (orderLog == null)
                throw new ArgumentNullException("orderLog");

            _orderLogRepository.Delete(orderLog);
            //event notification
            _eventPublisher.EntityDeleted(orderLog);
        }


        /// <summary>
        /// 订单记录删除
        /// </summary>
        /// <param name="id">OrderLogId</param>
        public void DeleteById(Guid id)
        {
            // Deletes by id without publishing EntityDeleted, unlike DeleteOrderLog.
            var orderLog = _orderLogRepository.GetById(id);
            _orderLogRepository.Delete(orderLog);
        }

        /// <summary>
        /// 订单记录删除
        /// </summary>
        /// <param name="CardId">CardId</param>
        public void DeleteByCardId(string CardId)
        {
            // Only the first held record (IsResting 0) for the card is removed; records for the
            // same card with any other IsResting value are kept.
            var orderLog = _orderLogRepository.Table.FirstOrDefault(c => c.CardId.Equals(CardId) && c.IsResting == 0);
            _orderLogRepository.Delete(orderLog);
        }

        /// <summary>
        /// 订单记录删除
        /// </summary>
        /// <param name="BillCode">BillCode</param>
        public void DeleteByBillCode(string BillCode)
        {
            // BillCode must match exactly and the record must be held, so a record with the same
            // bill code and any other IsResting value is left alone.
            var orderLog = _orderLogRepository.Table.FirstOrDefault(c => c.BillCode.Equals(BillCode) && c.IsResting == 0);
            _orderLogRepository.Delete(orderLog);
        }

        /// <summary>
        /// 订单记录查询
        /// </summary>
        /// <param name="id">OrderLogId</param>
        public OrderLog GetById(Guid id)
        {
            var orderLog = _orderLogRepository.GetById(id);
            return orderLog;
        }

        /// <summary>
        /// 订单记录查询
        /// </summary>
        /// <param name="CardId">CardId</param>
        public List<OrderLog> GetCardId(string CardId)
        {
            var query = _orderLogRepository.Table;
            // A blank CardId returns every OrderLog, newest first, fully loaded into memory.
            if (!String.IsNullOrWhiteSpace(CardId))
                query = query.Where(c => c.CardId == CardId);
            query = query.OrderByDescending(c => c.CreateTime);
            return query.ToList();
        }


        /// <summary>
        /// 多条件查询
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="orderdesc"></param>
        /// <param name="orderName"></param>
        /// <param name="cardId"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="TotalMoney"></param>
        /// <param name="OrderType"></param>
        /// <param name="sel"></param>
        /// <returns></returns>
        [HttpPost]
        public IPagedList<OrderLog> GetAllOrderLogss(int pageIndex, int pageSize, bool orderdesc, string orderName
               , string cardId, DateTime? start, DateTime? end, string TotalMoney, int? OrderType, int? sel, string BillCode)
        {

            // Each filter below narrows the same query only when its argument is supplied, and all
            // of them are combined with AND.
            var query = _orderLogRepository.Table;

            if (start.HasValue == true)
            {
                query = query.Where(c => c.CreateTime >= start);
            }

            if (end.HasValue == true)
            {
                // The end date gains one day, so a midnight end value includes that whole day.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime <= end);
            }
            if (OrderType.HasValue == true)
            {
                query = query.Where(c => c.OrderType == OrderType);
            }

            // cardId and BillCode are substring matches, so "12" also finds "0123".
            if (cardId != null)
            {
                query = query.Where(c => c.CardId.Contains(cardId));
            }

            if (BillCode != null)
            {

                query = query.Where(c => c.BillCode.Contains(BillCode));
            }
            //查询大于、小于、等于、大于等于、小于等于
            if (TotalMoney != null && sel != null)
            {
                decimal totalMoneys;
                // Convert.ToDecimal uses the current culture and throws FormatException on
                // non-numeric text, so here a bad TotalMoney fails the call instead of being
                // skipped as in GuadanLines.
                totalMoneys = Convert.ToDecimal(TotalMoney);
                // The sel codes compare against TotalMoney: 0 greater, 1 less, 2 equal, 3 at
                // least, 4 at most. For example, sel 3 with "100" keeps totals of 100 and above;
                // other values add nothing.
                switch (sel)
                {
                    case 0:
                        query = query.Where(c => c.TotalMoney > totalMoneys);
                        break;
                    case 1:
                        query = query.Where(c => c.TotalMoney < totalMoneys);
                        break;
                    case 2:
                        query = query.Where(c => c.TotalMoney == totalMoneys);
                        break;
                    case 3:
                        query = query.Where(c => c.TotalMoney >= totalMoneys);
                        break;
                    case 4:
                        query = query.Where(c => c.TotalMoney <= totalMoneys);
                        break;
                }
            }
            // The sortable names are TotalPoint, TotalMoney, DiscountMoney and CreateTime; any
            // other name leaves the query unsorted.
            if (orderdesc == true)
            {
                switch (orderName)
                {

                    case "TotalPoint":
                        query = query.OrderByDescending(c => c.TotalPoint);
                        break;
                    case "TotalMoney":
                        query = query.OrderByDescending(c => c.TotalMoney);
                        break;
                    case "DiscountMoney":
                        query = query.OrderByDescending(c => c.DiscountMoney);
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
                    case "TotalPoint":
                        query = query.OrderBy(c => c.TotalPoint);
                        break;
                    case "TotalMoney":
                        query = query.OrderBy(c => c.TotalMoney);
                        break;
                    case "DiscountMoney":
                        query = query.OrderBy(c => c.DiscountMoney);
                        break;
                    case "CreateTime":
                        query = query.OrderBy(c => c.CreateTime);
                        break;
                }
            }


            return new PagedList<OrderLog>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// 订单记录查询
        /// </summary>
        /// <param name="orderCode">order</param>
        public OrderLog GetByBillCode(string orderCode)
        {
            var q = from c in _orderLogRepository.Table
                    where c.BillCode == orderCode
                    select c;


            // Returns null when no record has the bill code; if several do, the database decides
            // which comes first, because no order is set.
            return q.FirstOrDefault();
        }

        /// <summary>
        /// 订单记录查询
        /// </summary>
        /// <param name="id">OrderLog</param>
        public OrderLog GetByCardIdCode(string id)
        {
            // Looks only at held records (IsResting 0) for the card id and returns null when there
            // is none.
            var q = from c in _orderLogRepository.Table
                    where (c.CardId == id && c.IsResting == 0)
                    select c;

            return q.FirstOrDefault();
        }

        /// <summary>
        /// 订单记录查询
        /// </summary>
        /// <param name="memId">OrderLog</param>
        public OrderLog GetMemId(Guid memId, int isResting)
        {
            // Here isResting must equal the stored value, the opposite of the filter in
            // GetMemIdAll.
            var q = from c in _orderLogRepository.Table
                    where (c.MemId == memId && c.IsResting == isResting)
                    select c;

            return q.FirstOrDefault();
        }

        /// <summary>
        /// 订单记录查询
        /// </summary>
        /// <param name="memId">OrderLog</param>
        public List<OrderLog> GetMemIdAll(int pageIndex, int pageSize, Guid memId, int isResting)
        {
            var q = _orderLogRepository.Table;
            // The filter is IsResting != isResting, so passing 0 returns the member's records with
            // any IsResting value other than 0.
            q = q.Where(c => (c.MemId == memId && c.IsResting != isResting));
            // The PagedList is returned through the List<OrderLog> return type, so the list holds
            // only the requested page of rows.
            var orderLogs = new PagedList<OrderLog>(q, pageIndex, pageSize);
            return orderLogs;
        }

        /// <summary>
        /// 代扣记录查询
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="OrderType"></param>
        /// <returns></returns>
        [HttpPost]
        public IPagedList<OrderLog> GetByOrderType(int pageIndex, int pageSize, int OrderType)
        {
            var OrderLogs = _orderLogRepository.Table;

            // Lists only records of the given OrderType with IsResting 1, newest first.
            OrderLogs = OrderLogs.Where(c => c.OrderType == OrderType);
            //扣回商品时 尚未支付
            OrderLogs = OrderLogs.Where(c => c.IsResting == 1);
            OrderLogs = OrderLogs.OrderByDescending(p => p.CreateTime);
            return new PagedList<OrderLog>(OrderLogs, pageIndex, pageSize);
        }

        /// <summary>
        /// 综合分析查询会员取物记录
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<OrderLog> ComprehensiveLog(DateTime? start, DateTime? end)
        {

            // start and end are used as given, without adding a day to end, so a midnight end
            // excludes the later records of that day.
            var q = _orderLogRepository.Table;
            //时间开始查询
            q = q.Where(c => c.CreateTime >= start);
            //时间结束查询
            q = q.Where(c => c.CreateTime <= end);
            // Keeps only IsResting 1 records and excludes OrderType 3; the list is loaded in full,
            // with no paging or ordering.
            q = q.Where(c => c.IsResting == 1);
            //查询出不是代扣的会员记录
            q = q.Where(c => c.OrderType != 3);
            var orderlogs = q.ToList();

            return orderlogs;
        }


        #endregion
    }
}
