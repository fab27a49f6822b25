using System;

namespace BrisaTec.Core.Domain.Configuration
{
    public partial class Setting : BaseEntity
    {
    }
}
