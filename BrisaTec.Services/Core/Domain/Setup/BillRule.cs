using System;

namespace BrisaTec.Core.Domain.Setup
{
    public partial class BillRule : BaseEntity
    {
    }
}
