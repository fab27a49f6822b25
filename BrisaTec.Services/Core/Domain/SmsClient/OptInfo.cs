using System;

namespace BraneTia.Entity.SmsClient
{
    public partial class OptInfo : BrisaTec.Core.BaseEntity
    {
    }
}
