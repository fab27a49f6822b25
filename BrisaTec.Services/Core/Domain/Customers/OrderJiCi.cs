/*
 * A flat row of bill, card, goods and quantity fields. It does not derive from BaseEntity, so it
 * has no Id and cannot be used with IRepository.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public class OrderJiCi
    {
        public virtual string BillCode { get; set; }
        public virtual string CardName { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual string GoodsCode { get; set; }
        public virtual string GoodsName { get; set; }
        public virtual int Number { get; set; }
        public virtual decimal PurchasePrice { get; set; }
    }
}
