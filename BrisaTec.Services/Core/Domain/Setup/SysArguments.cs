/*
 * Holds system-wide parameters. They include int flags named for password, printing and SMS
 * options, precision values for money and points, print header and footer text, and recommendation
 * settings. Every member is a plain property with no defaults or checks, so any valid range is
 * enforced only by the code that sets or reads it.
 */
using System;

namespace BrisaTec.Core.Domain.Setup
{
    public partial class SysArguments : BaseEntity
    {
        public virtual decimal CashPercent { get; set; }
        /// <summary>
        /// The Is* switches are ints rather than bools, so readers must agree with writers on which
        /// values mean on and off.
        /// </summary>
        public virtual int IsBusinessPwd { get; set; }
        public virtual int IsConsumptionPwd { get; set; }
        public virtual int IsModifyProPriceCons { get; set; }
        public virtual int IsModifyProTotalCons { get; set; }
        public virtual int IsPinMemConsumeRef { get; set; }
        public virtual int IsPointExchangePwd { get; set; }
        public virtual int IsPrintGiftExchange { get; set; }
        public virtual int IsPrintGoodsConsume { get; set; }
        public virtual int IsPrintQuickConsume { get; set; }
        public virtual int IsPrintRechargeCount { get; set; }
        public virtual int IsPrintRechargeMoney { get; set; }
        public virtual int IsPrintReturnGoods { get; set; }
        public virtual int IsRegMemNullPwd { get; set; }
        public virtual int IsRegMemPwd { get; set; }
        public virtual int IsSmsMemChangePoints { get; set; }
        public virtual int IsSmsMemChangecard { get; set; }
        public virtual int IsSmsMemConsumeRef { get; set; }
        public virtual int IsSmsMemConsumerProducts { get; set; }
        public virtual int IsSmsMemGiftExchange { get; set; }
        public virtual int IsSmsMemLossLock { get; set; }
        public virtual int IsSmsMemPointsClear { get; set; }
        public virtual int IsSmsMemPostponedt { get; set; }
        public virtual int IsSmsMemPwdReset { get; set; }
        public virtual int IsSmsMemRapidConsumption { get; set; }
        public virtual int IsSmsMemRecharge { get; set; }
        public virtual int IsSmsMemRef { get; set; }
        public virtual int IsSmsMemReg { get; set; }
        public virtual int IsSmsMemRelegation { get; set; }
        public virtual int IsSmsMemRenewalTimes { get; set; }
        public virtual int IsSystemSms { get; set; }
        /// <summary>
        /// Istuijiansongjifen and IstuijiansongjifenMoney are decimals, unlike the int Is* flags
        /// around them.
        /// </summary>
        public virtual decimal Istuijiansongjifen { get; set; }
        public virtual decimal IstuijiansongjifenMoney { get; set; }
        /// <summary>
        /// The Jxc fields are strings, so any structure inside them is parsed by the code that
        /// reads them.
        /// </summary>
        public virtual string JxcInformationSharing { get; set; }
        public virtual string JxcInventoryAlarm { get; set; }
        public virtual string JxcSalesApproach { get; set; }
        public virtual string MemberDefaultPassword { get; set; }
        /// <summary>
        /// MoneyPrecision and PointPrecision are decimals, and how they affect rounding is decided
        /// by their callers.
        /// </summary>
        public virtual decimal MoneyPrecision { get; set; }
        public virtual string Phone { get; set; }
        public virtual decimal PointPrecision { get; set; }
        /// <summary>
        /// PrintTop and PrintDown are free text.
        /// </summary>
        public virtual string PrintDown { get; set; }
        public virtual string PrintTop { get; set; }
        /// <summary>
        /// Most recommendation settings come in pairs with and without a Money suffix:
        /// RecommendConditions, RecommendFixed and RecommendType each have a Money counterpart.
        /// RecommendBuy and RecommendMoney stand alone.
        /// </summary>
        public virtual decimal RecommendBuy { get; set; }
        public virtual int RecommendConditions { get; set; }
        public virtual int RecommendConditionsMoney { get; set; }
        public virtual decimal RecommendFixed { get; set; }
        public virtual decimal RecommendFixedMoney { get; set; }
        public virtual decimal RecommendMoney { get; set; }
        public virtual int RecommendType { get; set; }
        public virtual int RecommendTypeMoney { get; set; }
        /// <summary>
        /// jifenbiandong and yueduihuan are decimal members with lower-case names, so mappings must
        /// use the names exactly as written.
        /// </summary>
        public virtual decimal jifenbiandong { get; set; }
        public virtual decimal yueduihuan { get; set; }
    }
}
