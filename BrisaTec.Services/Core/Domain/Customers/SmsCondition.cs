/*
 * A minimal entity holding only a card name and a creation time besides Id.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class SmsCondition : BaseEntity
    {
        public virtual string CardName { get; set; }
        public virtual DateTime CreateTime { get; set; }
    }
}
