/*
 * Holds only a gift name besides the inherited Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Gift
{
    public partial class GiftListsTem : BaseEntity
    {
        public virtual string GiftName { get; set; }
    }
}
