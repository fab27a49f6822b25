/*
 * Tracks a PayCount and a remaining SurplusCount for each member and goods item, keyed by bill and
 * card.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class PayCountList : BaseEntity
    {
        public virtual string BillCode { get; set; }
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        /// <summary>
        /// CompId is an int here, while the other entities in this namespace use a Guid, so their
        /// values cannot be copied across directly.
        /// </summary>
        public virtual int CompId { get; set; }
        public virtual string GoodsCode { get; set; }
        public virtual Guid GoodsId { get; set; }
        public virtual string GoodsName { get; set; }
        public virtual Guid MemId { get; set; }
        public virtual int PayCount { get; set; }
        public virtual decimal Price { get; set; }
        public virtual int SurplusCount { get; set; }
    }
}
