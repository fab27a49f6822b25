using System;
using System.Collections.Generic;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// CouponsListService interface  单据监控
    /// </summary>
    public interface ICouponsListService
    {
        /// <summary>
        /// Gets all CouponsLists
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>CouponsLists</returns>
        IPagedList<CouponsList> GetAllCouponsLists(string name, int pageIndex, int pageSize);

        List<CouponsList> GetBycNoCouponsLists(string cNo, long date, string[] mobiles, int count);
    	
        /// <summary>
        /// Inserts an CouponsList
        /// </summary>
        /// <param name="CouponsList">CouponsList</param>
        void InsertCouponsList(CouponsList couponsList);

        void InsertAllCouponsList(int cPreNum, string cNo);
    	
        /// <summary>
        /// Updates the CouponsList
        /// </summary>
        /// <param name="CouponsList">CouponsList</param>
        void UpdateCouponsList(CouponsList couponsList);

        /// <summary>
        /// Deletes an CouponsList
        /// </summary>
        /// <param name="CouponsList">CouponsList</param>
        void DeleteCouponsList(CouponsList couponsList);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an CouponsList
        /// </summary>
        /// <param name="CouponsListId">CouponsList identifier</param>
        /// <returns>CouponsList</returns>
        CouponsList GetById(Guid id);

        CouponsList GetBycNo(string Mobile, string code);

        CouponsList GetByDate(string Mobile, long Date);
    }
}
