/*
 * One coupon code tied to a coupon by cNo. It holds bool send and use states and long cSendTime
 * and cUseTime values whose unit is set by their writers.
 */
using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class CouponsList : BaseEntity
    {
        public virtual string cCode { get; set; }
        public virtual string cNo { get; set; }
        public virtual string cOrderNo { get; set; }
        public virtual bool cSendState { get; set; }
        public virtual long cSendTime { get; set; }
        public virtual bool cUseState { get; set; }
        public virtual long cUseTime { get; set; }
        public virtual string cUser { get; set; }
        /// <summary>
        /// compid and shopid are ints, unlike the Guids on Coupons.
        /// </summary>
        public virtual int compid { get; set; }
        public virtual int shopid { get; set; }
    }
}
