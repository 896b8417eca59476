namespace Obvono.Enums
{
    /// <summary>
    /// 房间内用户关系状态
    /// </summary>
    public enum ERelationState
    {
        /// <summary>
        /// 出于未知状态
        /// </summary>
        None,

        /// <summary>
        /// 
        /// <para>1、没有被选中</para>
        /// <para>2、被选中但未回复</para>
        /// 
        /// </summary>
        InRoom,

        /// <summary>
        /// 被选中且确认参与
        /// </summary>
        BeSelected,

        /// <summary>
        /// 被踢掉
        /// </summary>
        BeKicked,

        /// <summary>
        /// 任务创建者
        /// </summary>
        Master,
    }
}
