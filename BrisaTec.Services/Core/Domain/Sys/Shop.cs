/*
 * Entity describing a shop: its address, a contact person and mobile number, a remark, and print
 * settings, which are an integer IsPrint value plus a title and footnote for printed output.
 */
using System;

namespace BrisaTec.Core.Domain.Sys
{
    public partial class Shop : BaseEntity
    {
        public virtual string Address { get; set; }
        public virtual int IsPrint { get; set; }
        public virtual string LinkMan { get; set; }
        public virtual string LinkMobile { get; set; }
        public virtual string PrintFootnote { get; set; }
        public virtual string PrintTitle { get; set; }
        public virtual string Remark { get; set; }
        public virtual string ShopName { get; set; }
    }
}
