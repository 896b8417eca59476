namespace Obvono.Enums
{
    /// <summary>
    /// 任务完成的标记
    /// <para>如果完成的标记大于0表示任务被成功标记为结束状态</para>
    /// <para>否则表示任务无效操作</para>
    /// </summary>
    public enum ETaskFinishCode
    {
        /// <summary>
        /// Values are not contiguous: ForceCancelByMaster follows BidingTimeOut and is implicitly
        /// 4, and RunningTimeOut is 10. Keep existing numbers fixed when adding members.
        /// </summary>
        None = 0,

        /// <summary>
        /// 任务执行世界成功
        /// </summary>
        Succeed = 1,

        /// <summary>
        /// 放弃任务-自己操作
        /// </summary>
        Abandon = 2,

        /// <summary>
        /// 招标时间结束从未有人选中任务
        /// </summary>
        BidingTimeOut = 3,

        /// <summary>
        /// 强制撤销任务
        /// </summary>
        ForceCancelByMaster,

        /// <summary>
        /// 因为接收者离开任务房间直接导致房间的人数不够，而任务被拆撤销
        /// </summary>
        CanceledByUserLeave,

        /// <summary>
        /// 因为投票的数量不够，任务被撤销
        /// </summary>
        CanceledByVote = 5,

        /// <summary>
        /// 任务执行时间超时
        /// </summary>
        RunningTimeOut = 10,
    }
}
