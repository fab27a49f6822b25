/*
 * A coupon definition with name, number, content and type. It keeps issued, used, pre-set and
 * per-day counts, a cMinconsumption amount, a cValid string and a nullable last use day.
 */
using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class Coupons : BaseEntity
    {
        public virtual string MasterName { get; set; }
        public virtual string cContent { get; set; }
        public virtual int cIssuedNum { get; set; }
        public virtual DateTime? cLastUseDay { get; set; }
        public virtual decimal cMinconsumption { get; set; }
        public virtual string cName { get; set; }
        public virtual string cNo { get; set; }
        public virtual int cPreNum { get; set; }
        public virtual int cSingledayNum { get; set; }
        public virtual int cSingledayUseNum { get; set; }
        public virtual int cType { get; set; }
        public virtual int cUsedNum { get; set; }
        public virtual string cValid { get; set; }
        /// <summary>
        /// compid, masterid and shopid are Guids here, while CouponsList uses int compid and
        /// shopid, so the two cannot share these ids directly.
        /// </summary>
        public virtual Guid compid { get; set; }
        public virtual Guid masterid { get; set; }
        public virtual Guid shopid { get; set; }
    }
}
