/*
 * Stores goods stock records through one repository and publishes an entity event after each
 * insert, update and delete made through the entity methods. The name search pages matching
 * records ordered by Id descending instead of by a time field. The write methods reject a null
 * entity before touching the repository.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Goods
{
    public class GoodsStockService : IGoodsStockService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        /// <summary>
        /// All reads and writes for goods stock records go through this repository.
        /// </summary>
        private readonly IRepository<GoodsStock> _goodsStockRepository;

        private readonly IEventPublisher _eventPublisher;

        public GoodsStockService(IRepository<GoodsStock> goodsStockRepository, IEventPublisher eventPublisher)
        {
            _goodsStockRepository = goodsStockRepository;
            _eventPublisher = eventPublisher;
        }

        #region Methods
        /// <summary>
        /// 按名称查询商品进出库
        /// </summary>
        public IPagedList<GoodsStock> GetAllGoodsStocks(string name, int pageIndex, int pageSize)
        {
            // A blank name means no filter. Results are sorted by Id descending, not by CreateTime
            // as in the other goods listings.
            var query = _goodsStockRepository.Table;
            if (!string.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.GoodsName.Contains(name));

            query = query.OrderByDescending(c => c.Id);

            return new PagedList<GoodsStock>(query, pageIndex, pageSize);
        }
        /// <summary>
        /// 增加商品进出库
        /// </summary>
        public void InsertGoodsStock(GoodsStock goodsStock)
        {
            if (goodsStock == null)
                throw new ArgumentNullException("goodsStock");

            // The inserted event follows the write, so it is skipped when Insert throws.
            _goodsStockRepository.Insert(goodsStock);

           
            //event notification
            _eventPublisher.EntityInserted(goodsStock);
        }
        /// <summary>
        /// 更新商品进出库
        /// </summary>
        public void UpdateGoodsStock(GoodsStock goodsStock)
        {
            if (goodsStock == null)
                throw new ArgumentNullException("goodsStock");

            // EntityUpdated is published only after the repository update returns.
            _goodsStockRepository.Update(goodsStock);

            
            //event notification
            _eventPublisher.EntityUpdated(goodsStock);
        }
        /// <summary>
        /// 删除商品进出库
        /// </summary>
        public void DeleteGoodsStock(GoodsStock goodsStock)
        {
            if (goodsStock == null)
                throw new ArgumentNullException("goodsStock");

            _goodsStockRepository.Delete(goodsStock);

           
            //event notification
            _eventPublisher.EntityDeleted(goodsStock);
        }
        /// <summary>
        /// 按编号删除商品进出库
        /// </summary>
        public void DeleteById(Guid id)
        {
            // The lookup result goes straight to the repository's Delete instead of through
            // DeleteGoodsStock, so no EntityDeleted event is published on this path.
            var GoodsStock = _goodsStockRepository.GetById(id);
            _goodsStockRepository.Delete(GoodsStock);
        }
        /// <summary>
        /// 按编号查询商品进出库
        /// </summary>
        public GoodsStock GetById(Guid id)
        {
            return _goodsStockRepository.GetById(id);
        }
        #endregion
    }
}
