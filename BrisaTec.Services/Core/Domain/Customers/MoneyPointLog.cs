/*
 * Records a paired money and point change for a member, with the operator and a Proportion value.
 * Unlike MoneyLog, it keeps no before or after balances and no shop or company ids.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class MoneyPointLog : BaseEntity
    {
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        public virtual string ChangeInfo { get; set; }
        public virtual decimal ChangeMoney { get; set; }
        public virtual decimal ChangePoint { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual Guid MemId { get; set; }
        public virtual decimal Proportion { get; set; }
    }
}
