/*
 * One line of an order, linked to that order by the OrderCode string rather than a Guid. It
 * carries the goods identity, quantity, pricing, cost, profit and point figures.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class OrderDetail : BaseEntity
    {
        public virtual Guid CompId { get; set; }
        public virtual decimal DiscountPrice { get; set; }
        /// <summary>
        /// StartTime and EndTime are nullable, so a line without a time window leaves them empty.
        /// </summary>
        public virtual DateTime? EndTime { get; set; }
        public virtual string GoodsCode { get; set; }
        public virtual Guid GoodsId { get; set; }
        public virtual string GoodsName { get; set; }
        public virtual byte GoodsType { get; set; }
        public virtual int IsPoint { get; set; }
        public virtual decimal LevelJf { get; set; }
        public virtual decimal LevelJg { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual int Number { get; set; }
        public virtual string OrderCode { get; set; }
        public virtual decimal Point { get; set; }
        public virtual decimal PointPercent { get; set; }
        /// <summary>
        /// PriceNum and PriceUnit are nullable here but non-nullable on GoodsInfo, so copying
        /// values from a line to GoodsInfo needs a default for null.
        /// </summary>
        public virtual int? PriceNum { get; set; }
        public virtual decimal? PriceUnit { get; set; }
        public virtual decimal Profit { get; set; }
        public virtual decimal PurchasePrice { get; set; }
        /// <summary>
        /// RefundableQty is decimal while Number is int.
        /// </summary>
        public virtual decimal RefundableQty { get; set; }
        public virtual Guid ShopId { get; set; }
        public virtual DateTime? StartTime { get; set; }
        public virtual decimal TotalMoney { get; set; }
    }
}
