namespace Obvono.Enums
{
    /// <summary>
    /// A single relation state, unlike the [Flags] RelationOption filter; implicit values run 0 to
    /// 6.
    /// </summary>
    public enum ERelationShip
    {
        None,

        /// <summary>
        /// 我关注
        /// </summary>
        Attention,

        /// <summary>
        /// 被关注
        /// </summary>
        BeAttention,

        /// <summary>
        /// 互相关注，朋友
        /// </summary>
        Friend,

        /// <summary>
        /// 在我黑名单中
        /// </summary>
        InMyBlackList,

        /// <summary>
        /// 在他黑名单中
        /// </summary>
        InHisBlackList,

        /// <summary>
        /// 互相在黑名单中
        /// </summary>
        InEachOtherBlackList,
        
    }
}
