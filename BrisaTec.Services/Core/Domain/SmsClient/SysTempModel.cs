using System;

namespace BrisaTec.Core.Domain.SmsClient
{
    public partial class SysTempModel : BaseEntity
    {
    }
}
