/*
 * A bill header with a code, remark, creation time and the Guid of its supplier.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsBills : BaseEntity
    {
        public virtual string BillCode { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual string Remark { get; set; }
        public virtual Guid SupplierId { get; set; }
    }
}
