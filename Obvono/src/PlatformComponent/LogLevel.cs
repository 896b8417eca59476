namespace Obvono.PlatformComponent
{
    /// <summary>
    /// 日志记录
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Higher values are more verbose; None at 0 sits below Error.
        /// </summary>
        None = 0,

        /// <summary>
        /// 错误信息
        /// </summary>
        Error = 1,

        /// <summary>
        /// 警告信息
        /// </summary>
        Warn = 2,

        /// <summary>
        /// 一般说明信息
        /// </summary>
        Info = 3,

        /// <summary>
        /// 调试信息
        /// </summary>
        Debug = 4
    }
}
