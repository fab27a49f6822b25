/*
 * Serves the items that belong to a goods package, keyed by PackageId. One paged query lists a
 * package's items, and DeleteByPackageId removes all of them. The single-item methods check for
 * null, call the repository and publish the matching change event. Reads start from the
 * repository's Table queryable and are handed to PagedList after filtering and ordering.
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
    /// <summary>
    /// Goods package list service
    /// </summary>
    public class GoodsPackageListService : IGoodsPackageListService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Repository for package item rows; its Table is the starting point of both the paged list
        /// and the bulk delete.
        /// </summary>
        private readonly IRepository<GoodsPackageList> _goodsPackageListRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion

        #region Ctor
        public GoodsPackageListService(IRepository<GoodsPackageList> goodsPackageListRepository,
            IEventPublisher eventPublisher)
        {
            this._goodsPackageListRepository = goodsPackageListRepository;
            this._eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets all Goods PackageLists
        /// </summary>
        /// <param name="packageId">Package identifier</param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Goods package list collection</returns>
        public IPagedList<GoodsPackageList> GetAllGoodsPackageLists(Guid packageId, int pageIndex, int pageSize)
        {
            var query = _goodsPackageListRepository.Table;
            // The PackageId filter is always applied, even for Guid.Empty, so an empty id lists
            // only items whose PackageId is itself empty rather than every item.
            query = query.Where(c => c.PackageId == packageId);
            // Items are ordered by their Guid Id, descending, before paging; this order follows
            // Guid comparison, not creation time.
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<GoodsPackageList>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// Inserts a GoodsPackageList
        /// </summary>
        /// <param name="goodsPackageList">A GoodsPackageList</param>
        public void InsertGoodsPackageList(GoodsPackageList goodsPackageList)
        {
            if (goodsPackageList == null)
            {
                throw new ArgumentNullException("goodsPackageList");
            }
            // Publishing follows the repository call, so a failed Insert raises no event.
            _goodsPackageListRepository.Insert(goodsPackageList);

            //event notification
            _eventPublisher.EntityInserted(goodsPackageList);
        }

        /// <summary>
        /// Updates the GoodsPackageList
        /// </summary>
        /// <param name="goodsPackageList">A GoodsPackageList</param>
        public void UpdateGoodsPackageList(GoodsPackageList goodsPackageList)
        {
            if (goodsPackageList == null)
                throw new ArgumentNullException("goodsPackageList");

            _goodsPackageListRepository.Update(goodsPackageList);

            //event notification
            _eventPublisher.EntityUpdated(goodsPackageList);
        }

        /// <summary>
        /// Delete a GoodsPackageList
        /// </summary>
        /// <param name="goodsPackageList">GoodsPackageList</param>
        public void DeleteGoodsPackageList(GoodsPackageList goodsPackageList)
        {
            if (goodsPackageList == null)
                throw new ArgumentNullException("goodsPackageList");

            _goodsPackageListRepository.Delete(goodsPackageList);

            //event notification
            _eventPublisher.EntityDeleted(goodsPackageList);
        }
        /// <summary>
        /// Delete all GoodsPackageLists of a package
        /// </summary>
        /// <param name="PackageId">Package identifier</param>
        public void DeleteByPackageId(Guid PackageId)
        {
            var query = _goodsPackageListRepository.Table;
            query = query.Where(c => c.PackageId == PackageId);
            // ToList runs the query once and holds the matches in memory, so the following Delete
            // calls do not alter a query that is still being read; an id with no items gives an
            // empty list and the loop does nothing.
            var packageItems = query.ToList();
            for (int i = 0; i < packageItems.Count(); i++)
            {
                // Each item is deleted with its own repository call; a package with three items
                // takes three Delete calls.
                _goodsPackageListRepository.Delete(packageItems[i]);
            }
            
        }

        /// <summary>
        /// Delete a GoodsPackageList
        /// </summary>
        /// <param name="id">id</param>
        public void DeleteById(Guid id)
        {
            // Looks the item up with GetById and passes the result directly to the repository's
            // Delete.
            _goodsPackageListRepository.Delete(_goodsPackageListRepository.GetById(id));
        }

        /// <summary>
        /// GetById
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>Goods package list</returns>
        public GoodsPackageList GetById(Guid id)
        {
            return _goodsPackageListRepository.GetById(id);

        }
        #endregion
    }
}
