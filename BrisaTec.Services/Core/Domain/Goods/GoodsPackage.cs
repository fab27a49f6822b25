/*
 * A package header with a name, money and point values, an int Count, an IsEnable flag, a remark,
 * and company, shop and operator ids.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsPackage : BaseEntity
    {
        public virtual Guid CompId { get; set; }
        public virtual int Count { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual int IsEnable { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual decimal Money { get; set; }
        public virtual string PackageName { get; set; }
        public virtual decimal Point { get; set; }
        public virtual string Remark { get; set; }
        public virtual Guid ShopId { get; set; }
    }
}
