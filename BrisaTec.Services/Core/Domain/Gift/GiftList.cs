/*
 * One gift line of a bill, tying a GiftId to its code, name, GiftPoint value, int type and a
 * decimal ExcNum.
 */
using System;

namespace BrisaTec.Core.Domain.Gift
{
    public partial class GiftList : BaseEntity
    {
        public virtual string BillCode { get; set; }
        public virtual decimal ExcNum { get; set; }
        public virtual string GiftCode { get; set; }
        public virtual Guid GiftId { get; set; }
        public virtual string GiftName { get; set; }
        public virtual decimal GiftPoint { get; set; }
        public virtual int GiftType { get; set; }
    }
}
