/*
 * An operator account with account name, password, contact details, a role id and name, an AuthStr
 * string, the shop Guid and an int State.
 */
using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class Master : BaseEntity
    {
        public virtual string Address { get; set; }
        public virtual string AuthStr { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual string MasterAccount { get; set; }
        public virtual string MasterName { get; set; }
        public virtual string Mobile { get; set; }
        public virtual string Password { get; set; }
        public virtual string Phone { get; set; }
        public virtual string Remark { get; set; }
        /// <summary>
        /// RoleName is stored beside RoleId, so renaming a role does not update existing rows by
        /// itself.
        /// </summary>
        public virtual int RoleId { get; set; }
        public virtual string RoleName { get; set; }
        public virtual Guid ShopId { get; set; }
        public virtual int State { get; set; }
    }
}
