/*
 * Entity that holds only a creation time and an integer Type code.
 */
using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class WeixinNotice : BaseEntity
    {
        public virtual DateTime CreateTime { get; set; }
        public virtual int Type { get; set; }
    }
}
