/*
 * Holds only a staff name besides the inherited Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Staff
{
    public partial class Staff : BaseEntity
    {
        public virtual string StaffName { get; set; }
    }
}
