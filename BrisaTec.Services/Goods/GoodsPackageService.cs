/*
 * Serves goods packages from the repository. Two paged queries build a LINQ filter over the table,
 * order it by creation time, newest first, and hand it to PagedList. The write methods check for
 * null, call the repository and then publish the matching inserted, updated or deleted event. Each
 * call uses only the injected repository and publisher, so no call order is needed between them.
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
    /// Goods package service
    /// </summary>
    public class GoodsPackageService : IGoodsPackageService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        /// <summary>
        /// Repository whose Table supplies the queryable that every read starts from, and whose
        /// Insert, Update, Delete and GetById carry out the writes and single lookups.
        /// </summary>
        private readonly IRepository<GoodsPackage> _goodsPackageRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion

        #region Ctor
        public GoodsPackageService(IRepository<GoodsPackage> goodsPackageRepository,
            IEventPublisher eventPublisher)
        {
            this._goodsPackageRepository = goodsPackageRepository;
            this._eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets all Goods Packages
        /// </summary>
        /// <param name="id">Package identifier</param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Goods package collection</returns>
        public IPagedList<GoodsPackage> GetAllGoodsPackages(Guid id, int pageIndex, int pageSize)
        {
            var query = _goodsPackageRepository.Table;
            // Guid.Empty means no id filter, so every package is paged; any other id narrows the
            // result to at most the one package with that Id.
            if (id!=Guid.Empty)
                query = query.Where(c => c.Id == id);
            // The ordering is applied before PagedList takes the query, so pages are cut from the
            // newest-first sequence.
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<GoodsPackage>(query, pageIndex, pageSize);
        }
        /// <summary>
        /// Gets all Goods Packages by enabled state that have a count left
        /// </summary>
        /// <param name="IsEnable">Enabled state</param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Goods package collection</returns>
        public IPagedList<GoodsPackage> GoodsPackagesIsEnable(int IsEnable, int pageIndex, int pageSize)
        {
            var query = _goodsPackageRepository.Table;
            // Both conditions must hold: IsEnable must equal the given int exactly, and a Count of
            // zero or below drops the package, so only packages with stock left are listed; for
            // example, an enabled package with Count 0 is left out.
            query = query.Where(c => c.IsEnable == IsEnable&&c.Count>0);
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<GoodsPackage>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// Inserts a GoodsPackage
        /// </summary>
        /// <param name="goodsPackage">A GoodsPackage</param>
        public void InsertGoodsPackage(GoodsPackage goodsPackage)
        {
            if (goodsPackage == null)
            {
                throw new ArgumentNullException("goodsPackage");
            }
            // The event is published only after the repository call returns, so an exception from
            // Insert stops the notification.
            _goodsPackageRepository.Insert(goodsPackage);

            //event notification
            _eventPublisher.EntityInserted(goodsPackage);
        }

        /// <summary>
        /// Updates the GoodsPackage
        /// </summary>
        /// <param name="goodsPackage">A GoodsPackage</param>
        public void UpdateGoodsPackage(GoodsPackage goodsPackage)
        {
            if (goodsPackage == null)
                throw new ArgumentNullException("goodsPackage");

            // The same order holds here: the update event follows a completed repository Update.
            _goodsPackageRepository.Update(goodsPackage);

            //event notification
            _eventPublisher.EntityUpdated(goodsPackage);
        }

        /// <summary>
        /// Delete a GoodsPackage
        /// </summary>
        /// <param name="goodsPackage">GoodsPackage</param>
        public void DeleteGoodsPackage(GoodsPackage goodsPackage)
        {
            if (goodsPackage == null)
                throw new ArgumentNullException("goodsPackage");

            _goodsPackageRepository.Delete(goodsPackage);

            //event notification
            _eventPublisher.EntityDeleted(goodsPackage);
        }

        /// <summary>
        /// Delete a GoodsPackage
        /// </summary>
        /// <param name="id">id</param>
        public void DeleteById(Guid id)
        {
            // Looks the entity up with GetById and deletes it like DeleteGoodsPackage; an unknown
            // id deletes nothing.
            var goodsPackage = _goodsPackageRepository.GetById(id);
            if (goodsPackage != null)
                DeleteGoodsPackage(goodsPackage);
        }

        /// <summary>
        /// GetById
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>Goods package</returns>
        public GoodsPackage GetById(Guid id)
        {
            return _goodsPackageRepository.GetById(id);

        }
        #endregion
    }
}
