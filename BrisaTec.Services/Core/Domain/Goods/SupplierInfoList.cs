/*
 * A flat row combining supplier and batch fields with Number and PurTotalMoney. It does not derive
 * from BaseEntity, so it has no Id and cannot be used with IRepository.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public class SupplierInfoList
    {
        public virtual string BatchCode { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual string GoodsName { get; set; }
        public virtual string Name { get; set; }
        public virtual int Number { get; set; }
        public virtual decimal PurTotalMoney { get; set; }
        public virtual string Remark { get; set; }
        public virtual string SupplierLink { get; set; }
    }
}
