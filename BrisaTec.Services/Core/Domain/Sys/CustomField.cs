/*
 * Holds a field name and a creation time besides the inherited Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class CustomField : BaseEntity
    {
        public virtual DateTime CreateTime { get; set; }
        public virtual string FieldName { get; set; }
    }
}
