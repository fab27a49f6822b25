/*
 * Holds a goods name and a creation time besides the inherited Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsStockList : BaseEntity
    {
        public virtual DateTime CreateTime { get; set; }
        public virtual string GoodsName { get; set; }
    }
}
