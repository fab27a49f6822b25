/*
 * A message template record with key, name and content text, int codes for company, template and
 * type, an IsAble flag and a Systag value.
 */
using System;

namespace BrisaTec.Core.Domain.SmsClient
{
    public partial class SysTemp : BaseEntity
    {
        public virtual int CompCode { get; set; }
        public virtual int IsAble { get; set; }
        /// <summary>
        /// OldId is an int, separate from the inherited Guid Id.
        /// </summary>
        public virtual int OldId { get; set; }
        public virtual int Systag { get; set; }
        public virtual int TempCode { get; set; }
        public virtual string TempContent { get; set; }
        public virtual string TempKey { get; set; }
        public virtual string TempName { get; set; }
        public virtual int TempType { get; set; }
    }
}
