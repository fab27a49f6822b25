using System;

namespace BrisaTec.Core.Domain.Setup
{
    public partial class RefererSetup : BaseEntity
    {
    }
}
