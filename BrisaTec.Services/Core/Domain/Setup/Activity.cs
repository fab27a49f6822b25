/*
 * Holds an activity name and an int ActType besides the Guid Id.
 */
using System;

namespace BrisaTec.Core.Domain.Setup
{
    public partial class Activity : BaseEntity
    {
        public virtual string ActName { get; set; }
        public virtual int ActType { get; set; }
    }
}
