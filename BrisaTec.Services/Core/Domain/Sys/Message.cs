using System;

namespace BrisaTec.Core.Domain.Sys
{
    /// <summary>
    /// 已发送短信（列顺序：Id、手机号、内容、时间，供 insert into Message value(...) 使用）
    /// </summary>
    public partial class Message : BaseEntity
    {
        public virtual string User { get; set; }
        public virtual string Content { get; set; }
        public virtual DateTime CreateTime { get; set; }
    }
}
