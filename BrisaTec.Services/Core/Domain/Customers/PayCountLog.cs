/*
 * Logs a total money and total number per card, with operator name and remark. It stores no member
 * or shop Guid, only card identifiers and names.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class PayCountLog : BaseEntity
    {
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual string MasterName { get; set; }
        public virtual string Remark { get; set; }
        public virtual decimal TotalMoney { get; set; }
        public virtual decimal TotalNum { get; set; }
    }
}
