/*
 * Holds only StaffTempName besides the inherited Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Staff
{
    public partial class StaffTemp : BaseEntity
    {
        public virtual string StaffTempName { get; set; }
    }
}
