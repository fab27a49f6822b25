using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// CouponsService interface  优惠券
    /// </summary>
    public interface ICouponsService
    {
        /// <summary>
        /// Gets all Couponss
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Couponss</returns>
        IPagedList<Coupons> GetAllCouponss(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an Coupons
        /// </summary>
        /// <param name="Coupons">Coupons</param>
        void InsertCoupons(Coupons coupons);
    	
        /// <summary>
        /// Updates the Coupons
        /// </summary>
        /// <param name="Coupons">Coupons</param>
        void UpdateCoupons(Coupons coupons);

        /// <summary>
        /// Deletes an Coupons
        /// </summary>
        /// <param name="Coupons">Coupons</param>
        void DeleteCoupons(Coupons coupons);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an Coupons
        /// </summary>
        /// <param name="CouponsId">Coupons identifier</param>
        /// <returns>Coupons</returns>
        Coupons GetById(Guid id);

        Coupons GetBycNo(string cNo);
    }
}
