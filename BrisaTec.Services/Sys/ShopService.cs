/*
 * Shop service that wraps the shop repository. GetAllShops builds a filtered, Id-descending query
 * that PagedList cuts into pages. Insert, update and delete reject null and then publish an entity
 * event after the repository call returns. DeleteById and GetById work by Guid without events.
 */
namespace BrisaTec.Services.Sys
{
    using System;
    using System.Linq;
    using BrisaTec.Core;
    using BrisaTec.Core.Data;
    using BrisaTec.Core.Domain.Sys;
    using BrisaTec.Services.Events;

    /// <summary>
    /// 商家（分店）
    /// </summary>
    public class ShopService : IShopService
    {
        private readonly IRepository<Shop> _shopRepository;
        private readonly IEventPublisher _eventPublisher;

        public ShopService(IRepository<Shop> shopRepository, IEventPublisher eventPublisher)
        {
            _shopRepository = shopRepository;
            _eventPublisher = eventPublisher;
        }

        /// <summary>
        /// A null, empty or whitespace name lists every shop. Otherwise, only shops whose ShopName
        /// contains the text are kept.
        /// </summary>
        public IPagedList<Shop> GetAllShops(string name, int pageIndex, int pageSize)
        {
            var query = _shopRepository.Table;
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.ShopName.Contains(name));
            }
            // Sorting before PagedList gives every page the same fixed order, so consecutive pages
            // neither overlap nor skip rows.
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<Shop>(query, pageIndex, pageSize);
        }

        public void InsertShop(Shop shop)
        {
            if (shop == null)
            {
                throw new ArgumentNullException("shop");
            }
            // The event is published only after this call returns, so subscribers are told about a
            // shop the repository has accepted.
            _shopRepository.Insert(shop);
            //publish event
            _eventPublisher.EntityInserted(shop);
        }

        public void UpdateShop(Shop shop)
        {
            if (shop == null)
            {
                throw new ArgumentNullException("shop");
            }
            _shopRepository.Update(shop);
            //publish event
            _eventPublisher.EntityUpdated(shop);
        }

        public void DeleteShop(Shop shop)
        {
            if (shop == null)
            {
                throw new ArgumentNullException("shop");
            }
            _shopRepository.Delete(shop);
            //publish event
            _eventPublisher.EntityDeleted(shop);
        }

        public void DeleteById(Guid id)
        {
            // A Guid with no matching shop yields null, and that null is then passed to Delete.
            var shop = _shopRepository.GetById(id);
            // No EntityDeleted event is published on this path, unlike DeleteShop.
            _shopRepository.Delete(shop);
        }

        public Shop GetById(Guid id)
        {
            return _shopRepository.GetById(id);
        }
    }
}
