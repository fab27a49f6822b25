using System;

namespace BraneTia.Entity.SmsClient
{
    public partial class MemberInfo : BrisaTec.Core.BaseEntity
    {
    }
}
