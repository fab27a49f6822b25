/*
 * Records one point change with StartPoint, ChangePoint and EndPoint, plus bill, member, shop and
 * operator ids. Unlike MoneyLog, it can also carry a revoke time and a revoke remark.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class PointLog : BaseEntity
    {
        public virtual string BillCode { get; set; }
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        public virtual string ChangeInfo { get; set; }
        public virtual decimal ChangePoint { get; set; }
        public virtual Guid CompId { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual decimal EndPoint { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual Guid MemId { get; set; }
        public virtual decimal PointType { get; set; }
        public virtual string RevokeRemark { get; set; }
        /// <summary>
        /// RevokeTime is nullable, so an entry can carry no revoke date.
        /// </summary>
        public virtual DateTime? RevokeTime { get; set; }
        public virtual Guid ShopId { get; set; }
        public virtual decimal StartPoint { get; set; }
    }
}
