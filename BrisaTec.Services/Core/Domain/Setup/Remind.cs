/*
 * A reminder record with title, content, condition and time text, plus nullable CarryTime and
 * TimeType dates.
 */
using System;

namespace BrisaTec.Core.Domain.Setup
{
    public partial class Remind : BaseEntity
    {
        public virtual DateTime? CarryTime { get; set; }
        public virtual string Condition { get; set; }
        public virtual string Content { get; set; }
        /// <summary>
        /// RemindType is stored as an int, so it must be cast to and from the RemindType enum.
        /// </summary>
        public virtual int RemindType { get; set; }
        public virtual string TimeInfo { get; set; }
        public virtual DateTime? TimeType { get; set; }
        public virtual string Title { get; set; }
    }
}
