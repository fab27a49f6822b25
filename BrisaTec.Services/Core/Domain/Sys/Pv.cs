using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class Pv : BaseEntity
    {
    }
}
