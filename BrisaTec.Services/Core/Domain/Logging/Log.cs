/*
 * A log entry with a LogLevel, short and full messages, an operator and a UTC creation time.
 */
using System;

namespace BrisaTec.Core.Domain.Logging
{
    /// <summary>
    /// 操作日志
    /// </summary>
    public partial class Log : BaseEntity
    {
        public virtual LogLevel LogLevel { get; set; }
        public virtual string ShortMessage { get; set; }
        public virtual string FullMessage { get; set; }
        /// <summary>
        /// MasterId is nullable, so entries can be written without an operator.
        /// </summary>
        public virtual Guid? MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual DateTime CreatedOnUtc { get; set; }
    }
}
