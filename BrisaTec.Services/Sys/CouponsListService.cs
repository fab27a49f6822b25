/*
 * Creates, issues and looks up coupons stored as CouponsList rows. InsertAllCouponsList writes a
 * batch of unsent, unused rows that share one cNo, each with an 18-digit random code.
 * GetBycNoCouponsLists then hands some of them to users by setting cUser, cSendState and
 * cSendTime. GetBycNo finds an issued coupon that a user can still redeem, and GetByDate finds one
 * already used. The cSendState and cUseState flags carry a coupon through these steps, so a coupon
 * must be issued before GetBycNo can return it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// Coupons list service
    /// </summary>
    public class CouponsListService : ICouponsListService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields

        private readonly IRepository<CouponsList> _couponsListRepository;
        private readonly Events.IEventPublisher _eventPublisher;
        #endregion

        #region Ctor

        public CouponsListService(IRepository<CouponsList> couponsListRepository,
            Services.Events.IEventPublisher eventPublisher)
        {
            _couponsListRepository = couponsListRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion


        #region Methods
        /// <summary>
        /// A null, empty or whitespace-only name lists every row; otherwise cNo must contain name
        /// as a substring, so "A1" also matches "XA12".
        /// </summary>
        public IPagedList<CouponsList> GetAllCouponsLists(string name, int pageIndex, int pageSize)
        {
            var query = _couponsListRepository.Table;
            if (!string.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.cNo.Contains(name));
            query = query.OrderByDescending(c => c.Id);//降序
            return new PagedList<CouponsList>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// Gets a list CouponsList
        /// </summary>
        /// <param name="cNo">cNo</param>
        /// <returns></returns>
        public List<CouponsList> GetBycNoCouponsLists(string cNo, long date, string[] mobiles, int count)
        {
            // The i-th row taken goes to mobiles[i], so mobiles needs at least as many entries as rows
            // returned, or the loop throws IndexOutOfRangeException. For example, with count 5 and
            // only 3 unsent rows, 3 rows come back and only mobiles[0] to mobiles[2] are used.
            var query = _couponsListRepository.Table;
            query = query.Where(c => c.cNo.Equals(cNo));
            query = query.Where(c => c.cSendState == false);

            query = query.OrderByDescending(c => c.Id);//降序

            // Limiting before ToList keeps the row count at most count; a count of 0 returns an empty
            // list and changes nothing.
            query = query.Take(count);//在查询的时候分号
            var coupons = query.ToList();

            for (int i = 0; i < coupons.Count(); i++)
            {
                coupons[i].cUser = mobiles[i];
                // Setting cSendState makes the row fail the unsent filter on later calls, so
                // successive calls hand out different coupons.
                coupons[i].cSendState = true;
                coupons[i].cSendTime = date;
                _couponsListRepository.Update(coupons[i]);
            }
            return coupons;
        }

        /// <summary>
        /// Inserts a CouponsList
        /// </summary>
        /// <param name="couponsList">CouponsList</param>
        public void InsertCouponsList(CouponsList couponsList)
        {
            if (couponsList == null)
                throw new ArgumentNullException("couponsList");
            _couponsListRepository.Insert(couponsList);
            _eventPublisher.EntityInserted(couponsList);
        }

        /// <summary>
        /// A cPreNum of zero or less inserts nothing. One generator serves the whole loop and is
        /// disposed when the loop ends. Rows are inserted one at a time, without entity events.
        /// </summary>
        public void InsertAllCouponsList(int cPreNum, string cNo)
        {
            using (var rng = RandomNumberGenerator.Create())
            for (int i = 0; i < cPreNum; i++)
            {
                var coupon = new CouponsList();
                coupon.cNo = cNo;
                coupon.cSendState = false;
                coupon.cUseState = false;
                coupon.cUser = "";
                coupon.cSendTime = 0;
                coupon.cUseTime = 0;
                coupon.cOrderNo = "";
                coupon.shopid = 0;
                coupon.compid = 0;
                coupon.Id = Guid.NewGuid();
                coupon.cCode = GenerateCouponCode(rng, 18);
                _couponsListRepository.Insert(coupon);
            }
        }

        private static string GenerateCouponCode(RandomNumberGenerator rng, int length)
        {
            var digits = new char[length];
            var buffer = new byte[1];
            int n = 0;
            while (n < length)
            {
                rng.GetBytes(buffer);
                // Bytes 250 to 255 are redrawn, so the kept range 0 to 249 holds each digit
                // exactly 25 times and digits stay uniform. For example, byte 137 gives '7', while
                // byte 252 is skipped and another byte is drawn.
                if (buffer[0] >= 250)
                    continue;
                digits[n++] = (char)('0' + buffer[0] % 10);
            }
            return new string(digits);
        }

        public void UpdateCouponsList(CouponsList couponsList)
        {
            if (couponsList == null)
                throw new ArgumentNullException("couponsList");
            _couponsListRepository.Update(couponsList);
            _eventPublisher.EntityUpdated(couponsList);
        }

        public void DeleteCouponsList(CouponsList couponsList)
        {
            if (couponsList == null)
                throw new ArgumentNullException("couponsList");
            _couponsListRepository.Delete(couponsList);
            _eventPublisher.EntityDeleted(couponsList);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            _couponsListRepository.Delete(_couponsListRepository.GetById(id));
        }
        /// <summary>
        /// 根据id 获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public CouponsList GetById(Guid id)
        {
            return _couponsListRepository.GetById(id);
        }

        /// <summary>
        /// 根据code/cNo 获取
        /// </summary>
        public CouponsList GetBycNo(string Mobile, string code)
        {
            var query = _couponsListRepository.Table;
            // The code is compared with cCode, not with the batch column cNo. The row must
            // also be issued to exactly Mobile and still be unused; otherwise null comes back.
            query = query.Where(c => c.cCode.Equals(code) && c.cUser == Mobile && c.cSendState == true && c.cUseState == false);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// 根据手机号/使用时间 获取
        /// </summary>
        public CouponsList GetByDate(string Mobile, long Date)
        {
            var query = _couponsListRepository.Table;
            // cUseTime must be strictly after Date. With no ordering, which row comes back is not
            // fixed when several match.
            query = query.Where(c => c.cUser == Mobile && c.cSendState == true && c.cUseState == true && c.cUseTime > Date);
            return query.FirstOrDefault();
        }
        #endregion
    }
}
