/*
 * Plain entity-shaped record of a member card with an integer Id, while the MemCard rows built in
 * the data copy get Guid ids. References to level, shop, company and master are Guids. Every
 * property is virtual, which lets Entity Framework build change-tracking or lazy-loading proxies
 * if the class is mapped.
 */
using BrisaTec.Core.Domain.Customers;
using System;

namespace Nop.Data.Tests
{
    public class MemCard2
    {
        public virtual int Id { get; set; }
        public virtual string CardId { get; set; }
        public virtual string CardName { get; set; }
        public virtual string Mobile { get; set; }
        /// <summary>
        /// Holds a level Guid, the same kind of value the data copy stores in MemCard.Level from a
        /// new level's Id.
        /// </summary>
        public virtual Guid Level { get; set; }
        public virtual Guid ShopId { get; set; }
        public virtual string PassWord { get; set; }
        public virtual string MasterName { get; set; }
        public virtual string Sex { get; set; }
        public virtual string IdentityCode { get; set; }
        public virtual string Phone { get; set; }
        /// <summary>
        /// Nullable so that a missing birthday, pass date, last purchase or creation time stays
        /// null instead of becoming DateTime.MinValue.
        /// </summary>
        public virtual DateTime? Birthday { get; set; }
        public virtual string Email { get; set; }
        public virtual int State { get; set; }
        public virtual DateTime? PassDate { get; set; }
        public virtual string Referer { get; set; }
        public virtual string RefererCardId { get; set; }
        public virtual string RefererName { get; set; }
        public virtual string ExtTree { get; set; }
        public virtual int Staff { get; set; }
        public virtual string StaffName { get; set; }
        /// <summary>
        /// Money, totals and points are decimal, so they keep exact base-10 values without binary
        /// rounding.
        /// </summary>
        public virtual decimal Money { get; set; }
        public virtual decimal TotalBuy { get; set; }
        public virtual decimal Point { get; set; }
        public virtual decimal TotalPay { get; set; }
        public virtual decimal TotalCount { get; set; }
        public virtual string Province { get; set; }
        public virtual string City { get; set; }
        public virtual string Area { get; set; }
        public virtual string Address { get; set; }
        public virtual string Avatar { get; set; }
        public virtual string Remark { get; set; }
        public virtual DateTime? LastBuy { get; set; }
        public virtual DateTime? CreateTime { get; set; }
        public virtual byte IsDelete { get; set; }
        public virtual Guid CompId { get; set; }
        public virtual Guid MasterId { get; set; }
        public virtual string MicroLetterId { get; set; }
    }
}
