/*
 * Holds an int GoodsId, unlike the Guid GoodsId on OrderDetail and PayCountList.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsAttr : BaseEntity
    {
        public virtual int GoodsId { get; set; }
    }
}
