namespace Obvono.Enums
{
    /// <summary>
    /// 任务状态
    /// </summary>
    public enum ETaskState
    {
        /// <summary>
        /// Values are explicit and spaced (1, then 70 to 120), leaving room for new states between
        /// them without renumbering existing ones.
        /// </summary>
        None = 0,

        /// <summary>
        /// 支付过程中
        /// </summary>
        Paying = 1,

        /// <summary>
        /// 任务刚发出去，还没有人选中接，任务全员可见
        /// </summary>
        Bidding = 70,

        /// <summary>
        /// 任务接受被选中以后发生的，表明对这个任务置否
        /// 自己主动不接，其他人可以任务为可选状态。
        /// 任务放弃才发生，用户放弃的标识
        /// </summary>
        Abandon = 75,

        /// <summary>
        /// 任务进行中
        /// </summary>
        Running = 80,

        /// <summary>
        /// 任务完成
        /// </summary>
        Finished = 90,

        /// <summary>
        /// 申诉中
        /// </summary>
        Appealing = 100,

        /// <summary>
        /// 投票表决的过程状态，无法更改任务的标识
        /// </summary>
        Canceling = 105,

        /// <summary>
        /// 任务已被撤销
        /// </summary>
        Canceled = 110,

        /// <summary>
        /// 任务已开始、没到任务限定时间，任取消
        /// </summary>
        RunningCanceled = 120,
    }
}
