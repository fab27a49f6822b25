/*
 * Reads, writes and sums OrderDetail records held in a repository. The list methods start from the
 * repository table, add optional filters, sort, and hand the query to PagedList, which returns one
 * page. Inserting, updating or deleting a single entity raises the matching entity event after the
 * repository call. Deleting by bill code or by id removes records without raising events.
 * GetSumByGroup totals, per goods type, the details that belong to a given set of order logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Common;
using BrisaTec.Services.Events;
using BrisaTec.Services.Logging;


namespace BrisaTec.Services.Customers
{

    // <summary>
    // OrderDetailService.
    // </summary>
    public class OrderDetailService : IOrderDetailService
    {
        // <summary>
        // CustomerRoles all (cache)
        // </summary>
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";

        /// <summary>
        /// Key for caching
        /// </summary>
        /// <remarks>
        /// {0} : customer role ID
        /// </remarks>
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";

        /// <summary>
        /// Key for caching
        /// </summary>
        /// <remarks>
        /// {0} : customer role system name
        /// </remarks>
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";

        /// <summary>
        /// Key pattern to clear cache
        /// </summary>
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        /// <summary>
        /// Source of every OrderDetail query and write in this class.
        /// </summary>
        private readonly IRepository<OrderDetail> _orderDetailRepository;
        private readonly IRepository<OrderLog> _orderLogRepository;
        /// <summary>
        /// Tells subscribers about single-entity inserts, updates and deletes.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;


       /// <summary>
       /// Keeps the three injected dependencies as given, with no checks.
       /// </summary>
       public OrderDetailService(IRepository<OrderDetail> orderDetailRepository, IRepository<OrderLog> orderLogRepository,
         IEventPublisher eventPublisher)
        {
            this._orderDetailRepository = orderDetailRepository;
            _orderLogRepository = orderLogRepository;
            _eventPublisher = eventPublisher;
        }

        /// <summary>
        /// Gets all order details
        /// </summary>
        /// <returns>OrderDetail collection</returns>
        public IPagedList<OrderDetail> GetAllOrderDetails(string name, int pageIndex, int pageSize)
        {
            // Table is a query, so each Where and OrderBy below only extends it until PagedList
            // runs it.
            var query = _orderDetailRepository.Table;
            // A null, empty or whitespace name leaves the list unfiltered and returns all details.
            if (!String.IsNullOrWhiteSpace(name))
            {
                // Contains matches any GoodsName that holds the name as a substring, not only
                // exact matches.
                query = query.Where(c => c.GoodsName.Contains(name));
            }
            // Newest StartTime first, so page 0 holds the most recent details.
            query = query.OrderByDescending(c => c.StartTime);
            return new PagedList<OrderDetail>(query, pageIndex, pageSize);
        }
        /// <summary>
        /// Inserts an OrderDetail
        /// </summary>
        /// <param name="orderDetail">orderDetail</param>
        public void InsertOrderDetail(OrderDetail orderDetail)
        {
            // Throws before the repository is touched, so a null never reaches storage or
            // subscribers.
            if (orderDetail == null)
            {
                throw new ArgumentNullException("orderDetail");
            }

            // The event below follows the insert, so if Insert throws, no event is raised.
            _orderDetailRepository.Insert(orderDetail);

            //event notification
            _eventPublisher.EntityInserted<OrderDetail>(orderDetail);
        }

        public void UpdateOrderDetail(OrderDetail orderDetail)
        {
            if (orderDetail == null)
            {
                throw new ArgumentNullException("orderDetail");
            }

            // The event below is raised only once Update returns without throwing.
            _orderDetailRepository.Update(orderDetail);


            //event notification
            _eventPublisher.EntityUpdated<OrderDetail>(orderDetail);
        }

        public void DeleteOrderDetail(OrderDetail orderDetail)
        {
            if (orderDetail == null)
            {
                throw new ArgumentNullException("orderDetail");
            }

            // The event below follows the delete, as in insert and update.
            _orderDetailRepository.Delete(orderDetail);
            //event notification
            _eventPublisher.EntityDeleted<OrderDetail>(orderDetail);
        }

        /// <summary>
        /// For each goods type, gives a row of {type, sum of DiscountPrice × Number in "0.00" form,
        /// sum of Profit}. For example, two type-1 details at 2.5 × 4 and 1 × 3 give "13.00". A
        /// null list throws on Count(), and an empty list matches no details and returns an empty
        /// list.
        /// </summary>
        public List<string[]> GetSumByGroup(List<OrderLog> OrderLogList)
        {

            // Collects the logs' BillCode values into an array, so the filter below can match them
            // with Contains.
            string[] Order = new string[OrderLogList.Count()];
            for (int i = 0; i < OrderLogList.Count(); i++)
            {
                Order[i] = OrderLogList[i].BillCode;
            }

            // Keeps only details whose OrderCode is one of those bill codes, then groups and sums
            // them per GoodsType.
            var query = _orderDetailRepository.Table.Where(mc => Order.Contains(mc.OrderCode)).GroupBy(mc => mc.GoodsType).Select(o => new
            {
                Levelid = o.Key,
                LevelSum = o.Sum(p => p.DiscountPrice * p.Number),
                Profit = o.Sum(p => p.Profit)
            });
            var list = new List<string[]>();
            // The query runs here, while the grouped rows are turned into string arrays.
            foreach (var c in query)
            {
                list.Add(new[]{
                      c.Levelid.ToString(),
                      c.LevelSum.ToString("0.00"),
                      c.Profit.ToString()
                 });
            }
            return list;
        }

        /// <summary>
        /// 按订单删除订单明细
        /// </summary>
        /// <param name="billCode"></param>
        public void DeleteByBillCode(string billCode)
        {
            // ToList loads all matches before any delete, so rows are not removed while the query
            // is still being read.
            var details = _orderDetailRepository.Table.Where(p => p.OrderCode == billCode).ToList();
            foreach (var detail in details)
            {
                // Each detail is deleted on its own, and no entity events are raised.
                _orderDetailRepository.Delete(detail);
            }
        }
        /// <summary>
        /// 根据订单得到订单明细
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<OrderDetail> GetByBillCode(string name, int pageIndex, int pageSize)
        {

            var query = _orderDetailRepository.Table;
            // A blank bill code returns every detail rather than none.
            if (!String.IsNullOrWhiteSpace(name))
            {
                // OrderCode must equal the bill code exactly, unlike the substring match on
                // GoodsName above.
                query = query.Where(p => p.OrderCode == name);
            }
            query = query.OrderByDescending(c => c.StartTime);

            return new PagedList<OrderDetail>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// 根据录入单据编号得到订单明细
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<OrderDetail> GetByBillReturnCode(string name, int pageIndex, int pageSize)
        {

            var query = _orderDetailRepository.Table;
            if (!String.IsNullOrWhiteSpace(name))
            {
                query = query.Where(p => p.OrderCode == name);
            }

            // This filter applies even when no bill code is given.
            query = query.Where(p => p.GoodsType == 1 || p.GoodsType == 2);//退货单
            query = query.OrderByDescending(c => c.StartTime);

            return new PagedList<OrderDetail>(query, pageIndex, pageSize);
        }
        /// <summary>
        /// 根据所有订单得到订单明细
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<OrderDetail> GetByAllBillCode(string[] ids, bool orderdesc, string orderName, int pageIndex, int pageSize, int GoodsType)
        {

            var query = _orderDetailRepository.Table;

            // A null ids array means no filter, while an empty array matches no details.
            if (ids != null)
            {
                query = query.Where(p => ids.Contains(p.OrderCode));
            }
            // GoodsType 0 means every type, and any other value must match exactly.
            if (GoodsType != 0)
            {
                query = query.Where(p => p.GoodsType == GoodsType);
            }

            // Sorted by OrderCode descending, so details of one order sit together on a page.
            query = query.OrderByDescending(c => c.OrderCode);
            return new PagedList<OrderDetail>(query, pageIndex, pageSize);
        }




        /// <summary>
        /// 根据ID删除订单明细
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Loads the entity first, because the repository deletes by entity, not by key; no
            // event is raised.
            var od = _orderDetailRepository.GetById(id);
            _orderDetailRepository.Delete(od);
        }
        /// <summary>
        /// 根据ID得到订单明细
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public OrderDetail GetById(Guid id)
        {
            // Passes the lookup straight to the repository.
            return _orderDetailRepository.GetById(id);
        }

        /// <summary>
        /// 根据订单得到订单明细
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<OrderDetail> GetByBillCodes(string name, int pageIndex, int pageSize, int GoodsType)
        {

            var query = _orderDetailRepository.Table;
            // Same bill-code rule as GetByBillCode: blank means all, otherwise an exact match.
            if (!String.IsNullOrWhiteSpace(name))
            {
                query = query.Where(p => p.OrderCode == name);
            }
            // As in GetByAllBillCode, 0 turns off the goods type filter.
            if (GoodsType != 0)
            {
                query = query.Where(p => p.GoodsType == GoodsType);
            }


            query = query.OrderByDescending(c => c.StartTime);

            // GoodsType is also passed as the fourth PagedList constructor argument.
            return new PagedList<OrderDetail>(query,pageIndex,pageSize,GoodsType);
        }



    }
}
