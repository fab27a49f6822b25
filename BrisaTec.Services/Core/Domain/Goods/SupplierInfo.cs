/*
 * A supplier record with Name, SupplierLink and SupplierTelephone strings and a creation time.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class SupplierInfo : BaseEntity
    {
        public virtual DateTime CreateTime { get; set; }
        public virtual string Name { get; set; }
        public virtual string SupplierLink { get; set; }
        public virtual string SupplierTelephone { get; set; }
    }
}
