namespace Obvono.Enums
{
    /// <summary>
    /// 时间维度
    /// </summary>
    public enum ERecentTimeOption
    {
        /// <summary>
        /// 最近60秒
        /// </summary>
        LastMimite,

        /// <summary>
        /// 最近一小时
        /// </summary>
        LastHour,

        /// <summary>
        /// 最近一天
        /// </summary>
        LastDay,

        /// <summary>
        /// 近一周
        /// </summary>
        LastWeek,

        /// <summary>
        /// 最近一个月
        /// </summary>
        LastMonth,

        /// <summary>
        /// 最近三个月
        /// </summary>
        LastThreeMonth,

        /// <summary>
        /// 最近一年
        /// </summary>
        LastYear,
    }
}
