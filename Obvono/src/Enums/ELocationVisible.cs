namespace Obvono.Enums
{
    /// <summary>
    /// 位置分享
    /// </summary>
    public enum ELocationVisible
    {
        /// <summary>
        /// 所有人可见
        /// </summary>
        All,

        /// <summary>
        /// 熟人可见
        /// </summary>
        HidingToStranger,

        /// <summary>
        /// 不分享
        /// </summary>
        HideAll,
    }
}
