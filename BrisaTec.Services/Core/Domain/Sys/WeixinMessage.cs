/*
 * Entity recording a message with its content, creation time, a name and a MicroLetterID string.
 */
using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class WeixinMessage : BaseEntity
    {
        public virtual string Content { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual string MicroLetterID { get; set; }
        public virtual string Name { get; set; }
    }
}
