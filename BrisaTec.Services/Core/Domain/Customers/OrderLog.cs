/*
 * The header record of one order. It records who bought, which operator served, which shop was
 * used, and how the total was split across PayCash, PayMoney, PayPoint and PayUnion. It also holds
 * activity and recommendation amounts and a revoke state.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class OrderLog : BaseEntity
    {
        public virtual Guid ActivityId { get; set; }
        public virtual decimal ActivityMoney { get; set; }
        public virtual decimal ActivityPoint { get; set; }
        public virtual string BillCode { get; set; }
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        public virtual Guid CompId { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual decimal DiscountMoney { get; set; }
        public virtual int GoodsNum { get; set; }
        public virtual string HandCode { get; set; }
        /// <summary>
        /// IsResting is an int flag rather than a bool.
        /// </summary>
        public virtual int IsResting { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual Guid MemId { get; set; }
        public virtual int OrderType { get; set; }
        public virtual decimal PayCash { get; set; }
        public virtual decimal PayMoney { get; set; }
        public virtual decimal PayPoint { get; set; }
        /// <summary>
        /// PayPointNum is an int count kept separately from the decimal PayPoint amount.
        /// </summary>
        public virtual int PayPointNum { get; set; }
        public virtual decimal PayUnion { get; set; }
        public virtual decimal Profit { get; set; }
        public virtual Guid RecommendId { get; set; }
        public virtual decimal RecommendMoeny { get; set; }
        public virtual decimal RecommendPoint { get; set; }
        public virtual string Remark { get; set; }
        /// <summary>
        /// RevokeState and RevokeTime are nullable, so an order with no revocation can leave both
        /// null.
        /// </summary>
        public virtual int? RevokeState { get; set; }
        public virtual DateTime? RevokeTime { get; set; }
        public virtual Guid ShopId { get; set; }
        public virtual decimal TotalMoney { get; set; }
        /// <summary>
        /// TotalNum is decimal while GoodsNum is int, so the two counts do not share a type.
        /// </summary>
        public virtual decimal TotalNum { get; set; }
        public virtual decimal TotalPoint { get; set; }
    }
}
