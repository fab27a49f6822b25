/*
 * Stock for one batch: a batch code, goods name, decimal purchase price, integer quantity and
 * creation time.
 */
using System;

namespace BrisaTec.Core.Domain.Goods
{
    public partial class GoodsBatchStock : BaseEntity
    {
        public virtual string BatchCode { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual string GoodsName { get; set; }
        public virtual decimal PurchasePrice { get; set; }
        public virtual int StockNum { get; set; }
    }
}
