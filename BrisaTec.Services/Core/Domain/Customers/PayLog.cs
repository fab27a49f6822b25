/*
 * Records one payment for a bill, split across PayCash, PayMoney and PayUnion. It also holds
 * RealMoney and a privilege name and description, plus member, shop and operator ids.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class PayLog : BaseEntity
    {
        public virtual string BillCode { get; set; }
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        public virtual Guid CompId { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual Guid MemId { get; set; }
        public virtual decimal PayCash { get; set; }
        public virtual decimal PayMoney { get; set; }
        public virtual decimal PayUnion { get; set; }
        public virtual string PrivilegeInfo { get; set; }
        public virtual string PrivilegeName { get; set; }
        /// <summary>
        /// RealMoney is stored separately from the three pay columns, and nothing here ties it to
        /// their sum.
        /// </summary>
        public virtual decimal RealMoney { get; set; }
        public virtual string Remark { get; set; }
        public virtual Guid ShopId { get; set; }
    }
}
