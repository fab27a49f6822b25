namespace SoldaVio
{
    /// <summary>
    /// 短信类型
    /// </summary>
    public enum SmsType
    {
        /// <summary>验证码</summary>
        Confim,
        /// <summary>业务通知</summary>
        Event,
        /// <summary>广告</summary>
        Ad
    }
}
