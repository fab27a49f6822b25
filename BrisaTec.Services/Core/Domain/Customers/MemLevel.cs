/*
 * Describes a membership level. The percentage fields are strings, so callers must parse them
 * before doing arithmetic and must handle malformed text.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class MemLevel : BaseEntity
    {
        public virtual string BuyPercent { get; set; }
        public virtual string DiscountPercent { get; set; }
        /// <summary>
        /// IsValueCard is an int flag, not a bool.
        /// </summary>
        public virtual int IsValueCard { get; set; }
        public virtual string LevelName { get; set; }
        public virtual string MemLevelPurl { get; set; }
        public virtual string MoneyPercent { get; set; }
        public virtual string Remark { get; set; }
        public virtual string UpLevelDown { get; set; }
        public virtual int UpLevelNum { get; set; }
        public virtual int UpLevelType { get; set; }
    }
}
