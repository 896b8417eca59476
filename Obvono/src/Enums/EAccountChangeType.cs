namespace Obvono.Enums
{
    /// <summary>
    /// 账户变更类型
    /// </summary>
    public enum EAccountChangeType
    {
        /// <summary>
        /// 全部
        /// </summary>
        All,

        /// <summary>
        /// 收入
        /// </summary>
        In,

        /// <summary>
        /// 支出
        /// </summary>
        Out,
    }
}
