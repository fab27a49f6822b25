/*
 * Records a package given to a member card on a bill. It stores both PackageId and PackageName,
 * and both MemId and MemName, so a row can be read without looking up either entity.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsPackageLog : BaseEntity
    {
        public virtual string BillCode { get; set; }
        public virtual string CardId { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual Guid MemId { get; set; }
        public virtual string MemName { get; set; }
        public virtual decimal Money { get; set; }
        public virtual Guid PackageId { get; set; }
        public virtual string PackageName { get; set; }
        public virtual decimal Point { get; set; }
    }
}
