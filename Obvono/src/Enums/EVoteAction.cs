namespace Obvono.Enums
{
    /// <summary>
    /// 操作问题的原因
    /// </summary>
    public enum EVoteAction
    {
        /// <summary>
        /// Agree is 1 here, where ETaskVoteType has CancelTask; values 2 to 4 line up.
        /// </summary>
        None = 0,
        /// <summary>
        /// 想正常离开房间的用户第一次提交的原因，只是征求同意的过程
        /// </summary>
        Agree = 1,
        /// <summary>
        /// 用户想离开房间，需要征询同意
        /// </summary>
        UserLeave,

        /// <summary>
        /// 用户想把其他用户踢出房间，需要征询同意
        /// </summary>
        KickOutUser,

        /// <summary>
        /// 完成任务
        /// </summary>
        FinishTask
    }
}
