/*
 * Coupon service that sits between callers and the coupon repository. Reads go straight to the
 * repository's queryable table. Each insert, update and delete runs a null check, calls the
 * repository, and only after that call returns publishes the matching entity event, so a save that
 * throws raises no event.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// Coupons service  优惠券
    /// </summary>
    public class CouponsService : ICouponsService
    {
        #region Fields

        private readonly IRepository<Coupons> _couponsRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion

        #region Ctor

        public CouponsService(IRepository<Coupons> couponsRepository, IEventPublisher eventPublisher)
        {
            _couponsRepository = couponsRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        /// <summary>
        /// An empty or whitespace name skips the filter and lists every coupon. The descending Id
        /// sort gives paging a fixed order. For example, pageIndex 1 with pageSize 10 is handed to
        /// PagedList to select the second block of ten.
        /// </summary>
        public IPagedList<Coupons> GetAllCouponss(string name, int pageIndex, int pageSize)
        {
            var query = _couponsRepository.Table;
            if (!string.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.cName.Contains(name));
            query = query.OrderByDescending(c => c.Id);//降序
            return new PagedList<Coupons>(query, pageIndex, pageSize);
        }

        public void InsertCoupons(Coupons coupons)
        {
            if (coupons == null)
                throw new ArgumentNullException("coupons");
            _couponsRepository.Insert(coupons);
            _eventPublisher.EntityInserted(coupons);
        }

        public void UpdateCoupons(Coupons coupons)
        {
            if (coupons == null)
                throw new ArgumentNullException("coupons");
            _couponsRepository.Update(coupons);
            _eventPublisher.EntityUpdated(coupons);
        }

        public void DeleteCoupons(Coupons coupons)
        {
            if (coupons == null)
                throw new ArgumentNullException("coupons");
            _couponsRepository.Delete(coupons);
            _eventPublisher.EntityDeleted(coupons);
        }

        public void DeleteById(Guid id)
        {
            // The coupon is fetched by id and passed straight to the repository's Delete, so an id
            // with no match hands it null.
            _couponsRepository.Delete(_couponsRepository.GetById(id));
        }

        public Coupons GetById(Guid id)
        {
            return _couponsRepository.GetById(id);
        }

        /// <summary>
        /// 根据批次号 cNo 获取
        /// </summary>
        public Coupons GetBycNo(string cNo)
        {
            // Returns null when no coupon has this cNo. If several match, no ordering decides
            // which one is returned.
            return _couponsRepository.Table.FirstOrDefault(c => c.cNo == cNo);
        }
        #endregion
    }
}
