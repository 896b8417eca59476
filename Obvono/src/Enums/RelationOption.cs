using System;

namespace Obvono.Enums
{
    /// <summary>
    /// 关系选项
    /// </summary>
    [Flags]
    public enum RelationOption
    {
        /// <summary>
        /// 关注
        /// </summary>
        Attention = 1,

        /// <summary>
        /// 被关注
        /// </summary>
        BeAttention = 2,

        /// <summary>
        /// 朋友，相互关注
        /// </summary>
        Friend = 4,

        /// <summary>
        /// 黑名单
        /// </summary>
        BlackList = 8,

        /// <summary>
        /// 好友类型
        /// </summary>
        FriendType = Attention | BeAttention | Friend,

        /// <summary>
        /// 所有人
        /// </summary>
        All = Attention | BeAttention | Friend | BlackList
    }
}
