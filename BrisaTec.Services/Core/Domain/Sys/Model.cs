/*
 * Entity that adds one string property, ConName, to what BaseEntity provides.
 */
using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class Model : BaseEntity
    {
        public virtual string ConName { get; set; }
    }
}
