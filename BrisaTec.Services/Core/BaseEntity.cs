using System;

namespace BrisaTec.Core
{
    /// <summary>
    /// 所有实体的基类（Guid 主键）
    /// </summary>
    public abstract class BaseEntity
    {
        public virtual Guid Id { get; set; }
    }
}
