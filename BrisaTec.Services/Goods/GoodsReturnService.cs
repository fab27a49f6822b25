/*
 * Reads and writes goods return records through one repository and publishes an entity event after
 * each insert, update and delete. Both listing methods start from the repository's Table, add
 * optional filters and an ordering, and then pass the query to PagedList with the caller's page
 * index and size. DeleteById looks the record up first and reuses DeleteGoodsReturn, so a found
 * record gets the same null check and deleted event.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Goods
{
    public class GoodsReturnService : IGoodsReturnService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        /// <summary>
        /// Every query and write in this service goes through this repository, and its Table is the
        /// starting query for both listing methods.
        /// </summary>
        private readonly IRepository<GoodsReturn> _goodsReturnRepository;

        /// <summary>
        /// Receives the inserted, updated and deleted notifications, each raised after the matching
        /// repository call returns.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        public GoodsReturnService(IRepository<GoodsReturn> goodsReturnRepository, IEventPublisher eventPublisher)
        {
            _goodsReturnRepository = goodsReturnRepository;
            _eventPublisher = eventPublisher;
        }

        #region Methods
        /// <summary>
        /// 按名称查询商品进货退货
        /// </summary>
        public IPagedList<GoodsReturn> GetAllGoodsReturn(string name, int pageIndex, int pageSize)
        {
            // An empty or whitespace name skips the filter and pages over all records. Otherwise
            // GoodsName must contain the text. Results are always newest CreateTime first.
            var query = _goodsReturnRepository.Table;
            if (!string.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.GoodsName.Contains(name));

            query = query.OrderByDescending(c => c.CreateTime);

            return new PagedList<GoodsReturn>(query, pageIndex, pageSize);
        }
        /// <summary>
        /// 增加商品进货退价
        /// </summary>
        public void InsertGoodsReturn(GoodsReturn goodsReturn)
        {
            if (goodsReturn == null)
                throw new ArgumentNullException("goodsReturn");

            // The event is raised only after Insert returns, so if the insert throws, no
            // subscriber is notified.
            _goodsReturnRepository.Insert(goodsReturn);
         
            //event notification
            _eventPublisher.EntityInserted(goodsReturn);
        }
        /// <summary>
        /// 更新商品进货退价
        /// </summary>
        public void UpdateGoodsReturn(GoodsReturn goodsReturn)
        {
            if (goodsReturn == null)
                throw new ArgumentNullException("goodsReturn");
            // The update is written before EntityUpdated is published, so listeners see the stored
            // state.
            _goodsReturnRepository.Update(goodsReturn);
          
            //event notification
            _eventPublisher.EntityUpdated(goodsReturn);
        }
        /// <summary>
        /// 删除商品进货退价
        /// </summary>
        public void DeleteGoodsReturn(GoodsReturn goodsReturn)
        {
            if (goodsReturn == null)
                throw new ArgumentNullException("goodsReturn");

            _goodsReturnRepository.Delete(goodsReturn);
           
            //event notification
            _eventPublisher.EntityDeleted(goodsReturn);
        }
        /// <summary>
        /// 按编号删除商品进货退价
        /// </summary>
        public void DeleteById(Guid id)
        {
            // When GetById yields null, nothing is deleted and no event is raised.
            var GoodsReturn = _goodsReturnRepository.GetById(id);
            if (GoodsReturn != null)
                DeleteGoodsReturn(GoodsReturn);
        }
        /// <summary>
        /// 按编号查询商品进货退价
        /// </summary>
        public GoodsReturn GetById(Guid id)
        {
            return _goodsReturnRepository.GetById(id);
        }
        /// <summary>
        /// 搜索商品退货记录
        /// </summary>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="orderdesc">是否降序</param>
        /// <param name="orderName">排序名称</param>
        /// <param name="PurTotalMoney">总金额</param>
        /// <param name="start">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <param name="BatchCode">订单号</param>
        /// <returns></returns>
        public IPagedList<GoodsReturn> GetAllGoodsReturns(int pageIndex, int pageSize, bool orderdesc, string orderName, decimal? PurTotalMoney, DateTime? start, DateTime? end,string BatchCode,int? sel)
        {
            // Each optional filter narrows the same query, and a null or blank argument leaves the
            // query unchanged.
            var query = _goodsReturnRepository.Table;
            // BatchCode is matched exactly against OrderCode, not by substring.
            if (!string.IsNullOrWhiteSpace(BatchCode))
                query = query.Where(c => c.OrderCode == BatchCode);

            if (start.HasValue)
                query = query.Where(c => c.CreateTime >= start);

            if (end.HasValue)
            {
                // The end bound is moved one day later and compared with <, so a date-only end
                // includes its whole day. For example, an end of midnight on day D keeps rows up
                // to just before midnight on D+1. The start bound stays inclusive through >=.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime < end);
            }

            // The amount filter needs both PurTotalMoney and sel. Values 0 to 4 of sel pick >, <,
            // ==, >= and <= against Money, and any other value leaves amounts unfiltered. For
            // example, sel 3 with 100 keeps rows whose Money is at least 100.
            if (PurTotalMoney.HasValue && sel.HasValue)
            {
                switch (sel.Value)
                {
                    case 0: query = query.Where(c => c.Money > PurTotalMoney); break;
                    case 1: query = query.Where(c => c.Money < PurTotalMoney); break;
                    case 2: query = query.Where(c => c.Money == PurTotalMoney); break;
                    case 3: query = query.Where(c => c.Money >= PurTotalMoney); break;
                    case 4: query = query.Where(c => c.Money <= PurTotalMoney); break;
                }
            }

            // orderName chooses Money, Point, Count or CreateTime. Any other name, including null,
            // falls back to CreateTime, and orderdesc only flips the direction.
            if (orderdesc)
            {
                switch (orderName)
                {
                    case "Money": query = query.OrderByDescending(c => c.Money); break;
                    case "Point": query = query.OrderByDescending(c => c.Point); break;
                    case "Count": query = query.OrderByDescending(c => c.Count); break;
                    case "CreateTime": default: query = query.OrderByDescending(c => c.CreateTime); break;
                }
            }
            else
            {
                switch (orderName)
                {
                    case "Money": query = query.OrderBy(c => c.Money); break;
                    case "Count": query = query.OrderBy(c => c.Count); break;
                    case "Point": query = query.OrderBy(c => c.Point); break;
                    case "CreateTime": default: query = query.OrderBy(c => c.CreateTime); break;
                }
            }
            return new PagedList<GoodsReturn>(query, pageIndex, pageSize);
        }
        #endregion
    }
}
