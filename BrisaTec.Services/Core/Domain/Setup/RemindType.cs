namespace BrisaTec.Core.Domain.Setup
{
    /// <summary>
    /// 提醒类型
    /// </summary>
    public enum RemindType
    {
        /// <summary>会员提醒</summary>
        MemberRemind = 0,
        /// <summary>产品提醒</summary>
        ChanpinRemind = 1,
        /// <summary>消费提醒</summary>
        XiaoshouRemind = 2,
        /// <summary>时间提醒</summary>
        ShijianRemind = 3
    }

    /// <summary>
    /// 数量条件：大于、小于、等于
    /// </summary>
    public enum NumberConditionRemind
    {
        GT = 0,
        LT = 1,
        EQ = 2
    }
}
