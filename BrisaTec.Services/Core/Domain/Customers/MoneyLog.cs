/*
 * Records one money change with StartMoney, ChangeMoney and EndMoney, plus bill, card, member,
 * shop and operator identifiers. Nothing here links the three amounts, so they agree only if the
 * writer computes them together.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class MoneyLog : BaseEntity
    {
        public virtual string BillCode { get; set; }
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        public virtual string ChangeInfo { get; set; }
        public virtual decimal ChangeMoney { get; set; }
        public virtual Guid CompId { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual decimal EndMoney { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual Guid MemId { get; set; }
        /// <summary>
        /// PointType is a decimal, unlike the int type codes on other entities.
        /// </summary>
        public virtual decimal PointType { get; set; }
        public virtual Guid ShopId { get; set; }
        public virtual decimal StartMoney { get; set; }
    }
}
