namespace Obvono.Enums
{
    /// <summary>
    /// 支付类型
    /// </summary>
    public enum PayType
    {
        /// <summary>
        /// 平台支付
        /// </summary>
        ObvoNo = 1,

        /// <summary>
        /// 支付宝
        /// </summary>
        Alipay,

        /// <summary>
        /// 微信支付
        /// </summary>
        Weixin,
    }
}
