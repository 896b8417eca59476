namespace Obvono.Enums
{
    /// <summary>
    /// 客户端平台
    /// </summary>
    public enum EPlatform
    {
        /// <summary>
        /// 安卓平台
        /// </summary>
        Android = 1,

        /// <summary>
        /// 苹果平台
        /// </summary>
        Ios = 2,

        /// <summary>
        /// Winphone
        /// </summary>
        Winphone = 3,

        /// <summary>
        /// Windows
        /// </summary>
        Windows = 11,

        /// <summary>
        /// Linux
        /// </summary>
        Linux = 12,
    }
}
