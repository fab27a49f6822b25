/*
 * Keeps the goods package usage log. It offers a paged lookup by id, a searchable and sortable
 * paged query over amount, date range and bill code, and null-checked insert, update and delete
 * calls that publish change events after the repository call. Both queries start from the
 * repository's Table queryable, add Where clauses only for the criteria given, and pass the result
 * to PagedList with the page index and size.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Events;
using BrisaTec.Services.Common;
using BrisaTec.Services.Events;
using BrisaTec.Services.Helpers;
using BrisaTec.Core.Domain.Goods;

namespace BrisaTec.Services.Goods
{
    public class GoodsPackageLogService : IGoodsPackageLogService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Repository of log rows; every query in this class begins from its Table.
        /// </summary>
        private readonly IRepository<GoodsPackageLog> _goodsPackageLogRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion

        #region Ctor
        public GoodsPackageLogService(IRepository<GoodsPackageLog> goodsPackageLogRepository,
            IEventPublisher eventPublisher)
        {
            this._goodsPackageLogRepository = goodsPackageLogRepository;
            this._eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets all Goods PackageLogs
        /// </summary>
        /// <param name="id">Log identifier</param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Goods package log collection</returns>
        public IPagedList<GoodsPackageLog> GetAllGoodsPackageLogs(Guid id, int pageIndex, int pageSize)
        {
            var query = _goodsPackageLogRepository.Table;
            // Guid.Empty pages the whole log, and any other id yields at most the one log with
            // that Id; newest first.
            if (id!=Guid.Empty)
                query = query.Where(c => c.Id == id);
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<GoodsPackageLog>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// Inserts a GoodsPackageLog
        /// </summary>
        /// <param name="goodsPackageLog">A GoodsPackageLog</param>
        public void InsertGoodsPackageLog(GoodsPackageLog goodsPackageLog)
        {
            if (goodsPackageLog == null)
            {
                throw new ArgumentNullException("goodsPackageLog");
            }
            // The event follows the Insert, so an exception from the repository stops it.
            _goodsPackageLogRepository.Insert(goodsPackageLog);

            //event notification
            _eventPublisher.EntityInserted(goodsPackageLog);
        }

        /// <summary>
        /// Updates the GoodsPackageLog
        /// </summary>
        /// <param name="goodsPackageLog">A GoodsPackageLog</param>
        public void UpdateGoodsPackageLog(GoodsPackageLog goodsPackageLog)
        {
            if (goodsPackageLog == null)
                throw new ArgumentNullException("goodsPackageLog");

            _goodsPackageLogRepository.Update(goodsPackageLog);

            //event notification
            _eventPublisher.EntityUpdated(goodsPackageLog);
        }

        /// <summary>
        /// Delete a GoodsPackageLog
        /// </summary>
        /// <param name="goodsPackageLog">GoodsPackageLog</param>
        public void DeleteGoodsPackageLog(GoodsPackageLog goodsPackageLog)
        {
            if (goodsPackageLog == null)
                throw new ArgumentNullException("goodsPackageLog");

            _goodsPackageLogRepository.Delete(goodsPackageLog);

            //event notification
            _eventPublisher.EntityDeleted(goodsPackageLog);
        }

        /// <summary>
        /// Delete a GoodsPackageLog
        /// </summary>
        /// <param name="id">id</param>
        public void DeleteById(Guid id)
        {
            // GetById's result goes straight to the repository's Delete.
            _goodsPackageLogRepository.Delete(_goodsPackageLogRepository.GetById(id));
        }
        /// <summary>
        /// 查找出支出明细
        /// </summary>
        public IPagedList<GoodsPackageLog> SelectAllqueryPack(int pageIndex,int pageSize, bool orderdesc, string orderName, decimal? PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {
            // Every filter is optional and they combine with AND, so a call with all criteria null
            // and orderName null pages the whole log by CreateTime.
            var query = _goodsPackageLogRepository.Table;
            // The amount filter applies only for a positive PurchasePrice, which must match Money
            // exactly; null, zero or a negative value leaves amounts unfiltered.
            if (PurchasePrice != null && PurchasePrice > 0 && PurchasePrice.HasValue)
                query = query.Where(c => c.Money == PurchasePrice);
            // start is an inclusive lower bound on CreateTime.
            if (start.HasValue)
                query = query.Where(c => c.CreateTime >= start);
            if (end.HasValue)
            {
                // Adding one day stretches the end date over its whole day: an end at midnight of
                // a day becomes midnight of the next day, and the < test then keeps every log
                // created during the given day and none of the next.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime < end);
            }
            // A null GoodsCode skips the filter; any other value must equal BillCode exactly.
            if (GoodsCode != null)
                query = query.Where(c => c.BillCode.Equals(GoodsCode));
            // orderdesc picks the direction and orderName picks the column. Only the names Money,
            // Point and CreateTime are recognised, compared case-sensitively; any other name,
            // including null, orders by CreateTime.
            if (orderdesc)
            {
                switch (orderName)
                {
                    case "Money":
                        query = query.OrderByDescending(c => c.Money);
                        break;
                    case "Point":
                        query = query.OrderByDescending(c => c.Point);
                        break;
                    case "CreateTime":
                    default:
                        query = query.OrderByDescending(c => c.CreateTime);
                        break;
                }
            }
            else
            {
                switch (orderName)
                {
                    case "Money":
                        query = query.OrderBy(c => c.Money);
                        break;
                    case "Point":
                        query = query.OrderBy(c => c.Point);
                        break;
                    case "CreateTime":
                    default:
                        query = query.OrderBy(c => c.CreateTime);
                        break;
                }
            }
            // Paging is applied last, over the filtered and ordered query.
            return new PagedList<GoodsPackageLog>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// GetById
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>Goods package log</returns>
        public GoodsPackageLog GetById(Guid id)
        {

            return _goodsPackageLogRepository.GetById(id);
        }

        #endregion
    }
}
