/*
 * A flat row that mixes order fields with goods line fields such as price and time window. It is
 * not a BaseEntity and has no Id. Unlike OrderDetail, its PriceNum and PriceUnit are non-nullable.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public class OrderLogclass
    {
        public virtual string CardName { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual decimal DiscountPrice { get; set; }
        public virtual DateTime? EndTime { get; set; }
        public virtual string GoodsCode { get; set; }
        public virtual string GoodsName { get; set; }
        public virtual int PriceNum { get; set; }
        public virtual decimal PriceUnit { get; set; }
        public virtual decimal PurchasePrice { get; set; }
        public virtual DateTime? StartTime { get; set; }
    }
}
