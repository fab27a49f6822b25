/*
 * Keeps GoodsBatchStock records in a repository and lists them by page. A search matches GoodsName
 * by substring and sorts the results newest first by CreateTime. Insert, update and delete reject
 * null, write through the repository and then publish the matching entity event. DeleteById and
 * GetById go to the repository directly.
 */
using System;
using System.Linq;
using System.Web;
using BrisaTec.Core;
using BrisaTec.Services.Events;
using System.Data;
using System.Web.Security;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Goods;


namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// 货品批次
    /// </summary>
    public class GoodsBatchStockService : IGoodsBatchStockService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields
        private readonly IRepository<GoodsBatchStock> _goodsBatchStockRepository;
        private readonly IEventPublisher _eventPublisher;

        #endregion
        #region Ctor

        public GoodsBatchStockService(IRepository<GoodsBatchStock> goodsBatchStockRepository,
            IEventPublisher eventPublisher)
        {
            this._goodsBatchStockRepository = goodsBatchStockRepository;
            this._eventPublisher = eventPublisher;


        }

        #endregion


        public IPagedList<GoodsBatchStock> GetAllGoodsBatchStocks(string name, int pageIndex, int pageSize)
        {
            var query = _goodsBatchStockRepository.Table;

            // A null, empty or whitespace name means no filter, so all batches are paged.
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.GoodsName.Contains(name));
            }
            // The sort comes before paging so each page is a slice of the newest-first sequence.
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<GoodsBatchStock>(query, pageIndex, pageSize);
        }

        public void InsertGoodsBatchStock(GoodsBatchStock goodsBatchStock)
        {
            if (goodsBatchStock == null)
            {
                throw new ArgumentNullException("goodsBatchStock");
            }

            // The event follows the repository call, so subscribers are only told about a write
            // that did not throw.
            _goodsBatchStockRepository.Insert(goodsBatchStock);

            //event notification
            _eventPublisher.EntityInserted(goodsBatchStock);
        }

        public void UpdateGoodsBatchStock(GoodsBatchStock goodsBatchStock)
        {
            if (goodsBatchStock == null)
            {
                throw new ArgumentNullException("goodsBatchStock");
            }

            _goodsBatchStockRepository.Update(goodsBatchStock);

            //event notification
            _eventPublisher.EntityUpdated(goodsBatchStock);
        }

        /// <summary>
        /// Null is rejected before the repository is touched, so neither a delete nor an
        /// EntityDeleted event happens for it.
        /// </summary>
        public void DeleteGoodsBatchStock(GoodsBatchStock goodsBatchStock)
        {
            if (goodsBatchStock == null)
            {
                throw new ArgumentNullException("goodsBatchStock");
            }

            _goodsBatchStockRepository.Delete(goodsBatchStock);

            //event notification
            _eventPublisher.EntityDeleted(goodsBatchStock);

        }

        public void DeleteById(Guid id)
        {
            // Fetches and then deletes through the repository alone; unlike DeleteGoodsBatchStock,
            // no null check or EntityDeleted event is applied.
            _goodsBatchStockRepository.Delete(_goodsBatchStockRepository.GetById(id));
        }

        public GoodsBatchStock GetById(Guid id)
        {
            return _goodsBatchStockRepository.GetById(id);
        }
    }
}
