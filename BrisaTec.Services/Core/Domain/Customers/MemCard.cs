/*
 * Holds one member card record: personal and address details, identifiers of the company, shop and
 * operator, and money, point and purchase totals. Every property is virtual, so a runtime subclass
 * can override it.
 */
using System;

namespace BrisaTec.Core.Domain.Customers
{
    public partial class MemCard : BaseEntity
    {
        public virtual string Address { get; set; }
        public virtual string Area { get; set; }
        public virtual string Avatar { get; set; }
        /// <summary>
        /// Birthday, LastBuy and PassDate are nullable, so a card can exist without any of these
        /// dates.
        /// </summary>
        public virtual DateTime? Birthday { get; set; }
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        public virtual string City { get; set; }
        public virtual Guid CompId { get; set; }
        public virtual DateTime CreateTime { get; set; }
        public virtual string Email { get; set; }
        public virtual string ExtTree { get; set; }
        public virtual string IdentityCode { get; set; }
        /// <summary>
        /// IsDelete is a byte rather than a bool, so readers must agree with writers on the values
        /// used.
        /// </summary>
        public virtual byte IsDelete { get; set; }
        public virtual DateTime? LastBuy { get; set; }
        /// <summary>
        /// Level is a Guid, so it stores an identifier rather than a numeric rank.
        /// </summary>
        public virtual Guid Level { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MasterName { get; set; }
        public virtual string MicroLetterId { get; set; }
        public virtual string Mobile { get; set; }
        /// <summary>
        /// Money, Point and the Total fields are decimal, which avoids binary floating-point
        /// rounding on amounts.
        /// </summary>
        public virtual decimal Money { get; set; }
        public virtual DateTime? PassDate { get; set; }
        public virtual string PassWord { get; set; }
        public virtual decimal Point { get; set; }
        public virtual string Province { get; set; }
        public virtual string Referer { get; set; }
        public virtual string RefererCardId { get; set; }
        public virtual string RefererName { get; set; }
        public virtual string Sex { get; set; }
        public virtual Guid ShopId { get; set; }
        public virtual int Staff { get; set; }
        public virtual int State { get; set; }
        public virtual decimal TotalBuy { get; set; }
        public virtual decimal TotalCount { get; set; }
        public virtual decimal TotalPay { get; set; }
    }
}
