using System;

namespace BrisaTec.Core.Domain.Logging
{
    public partial class ActivityLog : BaseEntity
    {
    }
}
