/*
 * Holds only a class name besides the inherited Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Staff
{
    public partial class StaffClass : BaseEntity
    {
        public virtual string ClassName { get; set; }
    }
}
