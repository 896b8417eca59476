namespace Obvono.Shared.LocalDb
{
    /// <summary>
    ///     传输状态
    /// </summary>
    public enum TransState
    {
        /// <summary>
        /// 传输错误
        /// </summary>
        Error = 0,

        /// <summary>
        /// 传输中
        /// </summary>
        Transing = 1,

        /// <summary>
        /// 传输完成
        /// </summary>
        Done = 2
    }
}
