/*
 * Holds a staff name and a creation time besides the inherited Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Staff
{
    public partial class StaffLog : BaseEntity
    {
        public virtual DateTime CreateTime { get; set; }
        public virtual string StaffName { get; set; }
    }
}
