/*
 * Holds only a ClassName besides the inherited Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsClass : BaseEntity
    {
        public virtual string ClassName { get; set; }
    }
}
