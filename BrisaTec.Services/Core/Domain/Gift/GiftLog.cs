/*
 * Records a gift event for a member card with ExcNum, ExcPoint and ExcType values. It also holds
 * Name, Mobile and Address contact fields, the operator and shop ids, and a remark.
 */
using System;

namespace BrisaTec.Core.Domain.Gift
{
    public partial class GiftLog : BaseEntity
    {
        public virtual string Address { get; set; }
        public virtual string BillCode { get; set; }
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        public virtual Guid CompId { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual decimal ExcNum { get; set; }
        public virtual decimal ExcPoint { get; set; }
        /// <summary>
        /// ExcType is a decimal, not an int code.
        /// </summary>
        public virtual decimal ExcType { get; set; }
        public virtual string GiftName { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual Guid MemId { get; set; }
        public virtual string Mobile { get; set; }
        public virtual string Name { get; set; }
        public virtual string Remark { get; set; }
        /// <summary>
        /// RevokeTime is nullable, so a null means no revoke time was recorded.
        /// </summary>
        public virtual DateTime? RevokeTime { get; set; }
        public virtual Guid ShopId { get; set; }
    }
}
