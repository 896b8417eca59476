namespace Obvono.Enums
{
    /// <summary>
    /// 投票类型
    /// </summary>
    public enum ETaskVoteType
    {
        None, 

        /// <summary>
        /// 撤销任务
        /// </summary>
        CancelTask,

        /// <summary>
        /// 任务执行者离开
        /// </summary>
        UserLeave,

        /// <summary>
        /// 踢出某个任务接收者
        /// </summary>
        KickOutUser,
        /// <summary>
        /// Implicitly 4, matching EVoteAction.FinishTask; UserLeave and KickOutUser also match
        /// numerically.
        /// </summary>
        FinishTask
    }
}
