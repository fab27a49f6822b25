using System;

namespace BrisaTec.Core.Domain.Logging
{
    public partial class ActivityLogType : BaseEntity
    {
    }
}
