/*
 * One item of a package: a goods Guid with its type and count, linked by PackageId, plus company,
 * shop and operator ids.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsPackageList : BaseEntity
    {
        public virtual Guid CompId { get; set; }
        public virtual int Count { get; set; }
        public virtual Guid GoodsId { get; set; }
        public virtual int GoodsType { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual Guid PackageId { get; set; }
        public virtual Guid ShopId { get; set; }
    }
}
