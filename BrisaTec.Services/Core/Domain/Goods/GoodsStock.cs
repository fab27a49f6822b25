/*
 * Holds only a goods name besides the inherited Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsStock : BaseEntity
    {
        public virtual string GoodsName { get; set; }
    }
}
