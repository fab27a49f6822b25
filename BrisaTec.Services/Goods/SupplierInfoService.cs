/*
 * Manages supplier records and builds a purchase report for them, all through the injected
 * repositories. Insert, update and delete write to the supplier repository and then raise the
 * matching entity event. The lookup methods read that repository's Table. The report joins batch
 * stock to goods bills by batch code and then to suppliers. Each query method keeps the query
 * deferred while filters and ordering are added, and hands it to PagedList to run one page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Data;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Goods
{
    public class SupplierInfoService : ISupplierInfoService
    {

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";

        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #region Fields

        /// <summary>
        /// This is the main store, and every supplier method here reads or writes through it. The
        /// other repositories feed the purchase report.
        /// </summary>
        private readonly IRepository<SupplierInfo> _supplierInfoRepository;
        private readonly IEventPublisher _eventPublisher;
        private readonly IRepository<GoodsInfo> _goodsInfoRepository;
        private readonly IRepository<GoodsBatchStock> _goodsBatchStockRepository;
        private readonly IRepository<GoodsBills> _goodsBillsRepository;
        private readonly IRepository<MemCard> _memCardRepository;
        private readonly IRepository<OrderLog> _orderLogRepository;
        private readonly IRepository<OrderDetail> _orderDetailRepository;
        #endregion

        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="supplierInfoRepository">Supplier data repository</param>
        /// <param name="eventPublisher">Event published</param>
        public SupplierInfoService(IRepository<SupplierInfo> supplierInfoRepository,
            IEventPublisher eventPublisher, IRepository<GoodsInfo> goodsInfoRepository, IRepository<GoodsBatchStock> goodsBatchStockRepository
            , IRepository<GoodsBills> goodsBillsRepository, IRepository<MemCard> memCardRepository, IRepository<OrderLog> orderLogRepository, IRepository<OrderDetail> orderDetailRepository)
        {
            this._supplierInfoRepository = supplierInfoRepository;
            this._eventPublisher = eventPublisher;
            this._goodsInfoRepository = goodsInfoRepository;
            this._goodsBatchStockRepository = goodsBatchStockRepository;
            this._goodsBillsRepository = goodsBillsRepository;
            this._memCardRepository = memCardRepository;
            this._orderLogRepository = orderLogRepository;
            this._orderDetailRepository = orderDetailRepository;


        }

        #endregion
        /// <summary>
        /// 获取所有供应商
        /// </summary>
        public IPagedList<SupplierInfo> GetAllSupplierInfos(string name, int pageIndex, int pageSize)
        {
            // Table is a deferred query, so the name filter and the ordering below are combined
            // into one query and only run when PagedList pages it.
            var query = _supplierInfoRepository.Table;
            if (!string.IsNullOrWhiteSpace(name))
            {
                // Contains is a substring match, so part of a name is enough. A blank or
                // whitespace name adds no filter and returns every supplier.
                query = query.Where(c => c.Name.Contains(name));

            }
            // Newest suppliers come first, so page one holds the most recently created records.
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<SupplierInfo>(query, pageIndex, pageSize);
        }

        public void InsertSupplierInfo(SupplierInfo supplierInfo)
        {
            // A null is rejected before the repository is touched, so no event is raised for it.
            if (supplierInfo == null)
                throw new ArgumentNullException("supplierInfo");

            // The entity is stored first and the event follows, so subscribers are notified only
            // after the insert call returns.
            _supplierInfoRepository.Insert(supplierInfo);

            //event notification
            _eventPublisher.EntityInserted(supplierInfo);
        }
        public void UpdateSupplierInfo(SupplierInfo supplierInfo)
        {
            if (supplierInfo == null)
                throw new ArgumentNullException("supplierInfo");

            _supplierInfoRepository.Update(supplierInfo);

            //event notification
            _eventPublisher.EntityUpdated(supplierInfo);
        }
        public void DeleteSupplierInfo(SupplierInfo supplierInfo)
        {

            if (supplierInfo == null)
                throw new ArgumentNullException("supplierInfo");

            _supplierInfoRepository.Delete(supplierInfo);

            //event notification
            _eventPublisher.EntityDeleted(supplierInfo);
        }

        public void DeleteById(Guid id)
        {
            // The entity is fetched by id and passed straight to Delete. Unlike
            // DeleteSupplierInfo, this path raises no deleted event.
            _supplierInfoRepository.Delete(_supplierInfoRepository.GetById(id));
        }
        public SupplierInfo GetById(Guid id)
        {
            return _supplierInfoRepository.GetById(id);
        }
        /// <summary>
        /// 根据名称查询供应商
        /// </summary>
        public SupplierInfo GetByName(string values)
        {
            var query = _supplierInfoRepository.Table;
            if (!string.IsNullOrWhiteSpace(values))
            {
                // One value is checked against both the name and the telephone as exact matches.
                // If several suppliers match, the first is returned; if none match, null is
                // returned.
                return query.FirstOrDefault(c => c.Name == values || c.SupplierTelephone == values);
            }
            // Blank or whitespace input returns null without querying the repository.
            return null;
        }
        /// <summary>
        /// 供应商管理
        /// </summary>
        public IPagedList<SupplierInfoList> GetAllSuppliers(int pageIndex, int pageSize, bool orderdesc, string orderName = null, decimal? PurTotalMoney = null, DateTime? start = null, DateTime? end = null, string BatchCode = null, int? sel = null)
        {
            var goodsBatchStock = _goodsBatchStockRepository.Table;
            var goodsBill = _goodsBillsRepository.Table;
            // Each batch-stock row is paired with every bill whose BillCode equals its BatchCode.
            // Because this is an inner join, stock rows with no matching bill are dropped.
            var supplier = (from p in goodsBatchStock
                            join c in goodsBill on p.BatchCode equals c.BillCode
                            select new
                            {
                                p,
                                c
                            });
            var supplierData = _supplierInfoRepository.Table;
            // A second inner join attaches the bill's supplier. The result has one row per
            // stock-bill pair, so a supplier with no bills never appears.
            var query = (from d in supplierData
                         join l in supplier on d.Id equals l.c.SupplierId
                         select new SupplierInfoList()
                             {
                                 Name = d.Name,
                                 SupplierLink = d.SupplierLink,
                                 GoodsName = l.p.GoodsName,
                                 BatchCode = l.p.BatchCode,
                                 Number = l.p.StockNum,
                                 Remark = l.c.Remark,
                                 PurTotalMoney = l.p.StockNum * l.p.PurchasePrice,
                                 CreateTime = l.c.CreateTime
                             });
            if (!string.IsNullOrWhiteSpace(BatchCode))
            {
                query = query.Where(c => c.BatchCode == BatchCode);
            }
            if (start != null)
            {
                query = query.Where(c => c.CreateTime >= start);
            }
            if (end != null)
            {
                // One day is added so the end date covers that whole day. An end of midnight on
                // day D becomes midnight on D+1, and the <= comparison also keeps rows stamped
                // exactly at that midnight.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime <= end);
            }
            if (sel != null)
            {

                // A missing PurTotalMoney becomes 0, so sel 0 with no amount keeps rows whose
                // total is above zero. The value is copied into a local, so the lambdas compare
                // against a plain decimal.
                decimal TotalMoneys = PurTotalMoney.GetValueOrDefault();
                // The sel codes mean 0 greater than, 1 less than, 2 equal, 3 at least and 4 at
                // most. Any other value adds no money filter.
                switch (sel)
                {
                    case 0:
                        query = query.Where(c => c.PurTotalMoney > TotalMoneys);
                        break;
                    case 1:
                        query = query.Where(c => c.PurTotalMoney < TotalMoneys);
                        break;
                    case 2:
                        query = query.Where(c => c.PurTotalMoney == TotalMoneys);
                        break;
                    case 3:
                        query = query.Where(c => c.PurTotalMoney >= TotalMoneys);
                        break;
                    case 4:
                        query = query.Where(c => c.PurTotalMoney <= TotalMoneys);
                        break;
                }
            }
            if (orderdesc)
            {
                // Only "Number" and "PurTotalMoney" select other keys. A null or unrecognised
                // orderName sorts by CreateTime, the same as "CreateTime" itself.
                switch (orderName)
                {
                    case "Number":
                        query = query.OrderByDescending(c => c.Number);
                        break;
                    case "PurTotalMoney":
                        query = query.OrderByDescending(c => c.PurTotalMoney);
                        break;
                    case "CreateTime":
                    default:
                        query = query.OrderByDescending(c => c.CreateTime);
                        break;
                }
            }
            else
            {
                // The ascending branch uses the same key choice as the descending branch above.
                switch (orderName)
                {
                    case "Number":
                        query = query.OrderBy(c => c.Number);
                        break;
                    case "PurTotalMoney":
                        query = query.OrderBy(c => c.PurTotalMoney);
                        break;
                    case "CreateTime":
                    default:
                        query = query.OrderBy(c => c.CreateTime);
                        break;
                }
            }

            // Filtering and ordering are already built into the query, so paging counts and slices
            // the final, sorted result.
            return new PagedList<SupplierInfoList>(query, pageIndex, pageSize);
        }
    }
}
