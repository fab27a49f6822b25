/*
 * A goods record with price figures, point settings, int flags, a measure unit and image text, and
 * a Guid GoodsClass.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsInfo : BaseEntity
    {
        public virtual int Count { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual decimal ExchangePoint { get; set; }
        /// <summary>
        /// GoodsClass is a Guid, not an object, so fetching the class record needs a separate
        /// lookup by that id.
        /// </summary>
        public virtual Guid GoodsClass { get; set; }
        /// <summary>
        /// GoodsId here is a string, separate from the inherited Guid Id.
        /// </summary>
        public virtual string GoodsId { get; set; }
        public virtual string GoodsName { get; set; }
        public virtual int GoodsType { get; set; }
        public virtual string Images { get; set; }
        /// <summary>
        /// IsDiscount, IsGift and IsPoint are int flags rather than bools.
        /// </summary>
        public virtual int IsDiscount { get; set; }
        public virtual int IsGift { get; set; }
        public virtual int IsPoint { get; set; }
        public virtual string MeasureUnit { get; set; }
        public virtual decimal MinDiscount { get; set; }
        public virtual string NameCode { get; set; }
        public virtual decimal PointType { get; set; }
        public virtual decimal Price { get; set; }
        public virtual int PriceNum { get; set; }
        public virtual decimal PriceUnit { get; set; }
        public virtual decimal XPrice { get; set; }
    }
}
