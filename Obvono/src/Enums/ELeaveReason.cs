namespace Obvono.Enums
{
    /// <summary>
    /// 离开房间的原因
    /// </summary>
    public enum ELeaveReason
    {
        /// <summary>
        /// 自己申请离开，同意
        /// </summary>
        SelfAgree,

        /// <summary>
        /// 自己申请离开，直接强制离开
        /// </summary>
        SeflForce,

        /// <summary>
        /// 被投票踢掉，全部同意
        /// </summary>
        BeKickAgree,

        /// <summary>
        /// 被投票踢掉，直接强制离开
        /// </summary>
        BeKickForce
    }
}
