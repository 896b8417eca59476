namespace Obvono.Enums
{
    /// <summary>
    /// Values step by powers of ten and are not flags; compare them exactly.
    /// </summary>
    public enum EFreshTime
    {
        /// <summary>
        /// 置空
        /// </summary>
        None = 0,

        /// <summary>
        /// 半小时
        /// </summary>
        FiftenMin = 1,

        /// <summary>
        /// 一小时
        /// </summary>
        OneHour = 10,

        /// <summary>
        /// 一天
        /// </summary>
        OneDay = 100,

        /// <summary>
        /// 三天
        /// </summary>
        ThreeDay = 1000,
    }

    
}
