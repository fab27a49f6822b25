/*
 * Entity with a role name and a free-text remark, and no behavior.
 */
using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class MasterRole : BaseEntity
    {
        public virtual string Remark { get; set; }
        public virtual string RoleName { get; set; }
    }
}
