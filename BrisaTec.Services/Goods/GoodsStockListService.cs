/*
 * Keeps goods stock list records through one repository and publishes an entity event after each
 * insert, update and delete. The listing method filters by a substring of the goods name, orders
 * by newest CreateTime and pages the query with PagedList. DeleteById fetches the record and
 * routes it through DeleteGoodsStockList, so the null check and the deleted event both apply.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Goods
{
    public class GoodsStockListService : IGoodsStockListService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        /// <summary>
        /// This is the only data store for the service, and queries start from its Table.
        /// </summary>
        private readonly IRepository<GoodsStockList> _goodsStockListRepository;

        private readonly IEventPublisher _eventPublisher;

        public GoodsStockListService(IRepository<GoodsStockList> goodsStockListRepository, IEventPublisher eventPublisher)
        {
            _goodsStockListRepository = goodsStockListRepository;
            _eventPublisher = eventPublisher;
        }
        
        #region Methods
        /// <summary>
        /// 按名称查询商品出库
        /// </summary>
        public IPagedList<GoodsStockList> GetAllGoodsStockLists(string name, int pageIndex, int pageSize)
        {
            // An empty or whitespace name returns every record. The order is fixed to CreateTime
            // descending, and callers cannot change it.
            var query = _goodsStockListRepository.Table;
            if (!string.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.GoodsName.Contains(name));

            query = query.OrderByDescending(c => c.CreateTime);

            return new PagedList<GoodsStockList>(query, pageIndex, pageSize);
        }
        /// <summary>
        /// 增加商品进出库
        /// </summary>
        public void InsertGoodsStockList(GoodsStockList goodsStockList)
        {
            if (goodsStockList == null)
                throw new ArgumentNullException("goodsStockList");

            // The inserted event follows the write, so it is not raised when Insert throws.
            _goodsStockListRepository.Insert(goodsStockList);

           
            //event notification
            _eventPublisher.EntityInserted(goodsStockList);
        }
        /// <summary>
        /// 更新商品进出库
        /// </summary>
        public void UpdateGoodsStockList(GoodsStockList goodsStockList)
        {
            if (goodsStockList == null)
                throw new ArgumentNullException("goodsStockList");

            // EntityUpdated is published only after the repository update completes.
            _goodsStockListRepository.Update(goodsStockList);

         
            //event notification
            _eventPublisher.EntityUpdated(goodsStockList);
        }
        /// <summary>
        /// 删除商品进出库
        /// </summary>
        public void DeleteGoodsStockList(GoodsStockList goodsStockList)
        {
            if (goodsStockList == null)
                throw new ArgumentNullException("GoodsStockList");

            // The record is removed before EntityDeleted fires, so listeners run after the delete
            // has been requested.
            _goodsStockListRepository.Delete(goodsStockList);

          
            //event notification
            _eventPublisher.EntityDeleted(goodsStockList);
        }
        /// <summary>
        /// 按编号删除商品进出库
        /// </summary>
        public void DeleteById(Guid id)
        {
            // A null lookup result is skipped, so an unknown id deletes nothing and publishes no
            // event.
            var GoodsStockList = _goodsStockListRepository.GetById(id);
            if (GoodsStockList != null)
                DeleteGoodsStockList(GoodsStockList);
        }
        /// <summary>
        /// 按编号查询商品进出库
        /// </summary>
        public GoodsStockList GetById(Guid id)
        {
            return _goodsStockListRepository.GetById(id);
        }
        #endregion
    }
}
