namespace Obvono.Enums
{
    /// <summary>
    /// 账户变更类型
    /// </summary>
    public enum AccountCType
    {
        /// <summary>
        /// 充值操作
        /// </summary>
        Recharge = 1,

        /// <summary>
        /// 接收任务
        /// </summary>
        GetTask,

        /// <summary>
        /// 发布任务
        /// </summary>
        PubTask,

        /// <summary>
        /// 提现
        /// </summary>
        GetCash,

        /// <summary>
        /// 撤销任务
        /// </summary>
        CancelTask,

        /// <summary>
        /// 提现失败原款项
        /// </summary>
        GetCashFailed,

        /// <summary>
        /// 系统调账
        /// </summary>
        SysAdjustment,

        /// <summary>
        /// 系统赠予
        /// </summary>
        PresentedBySys = 20,

        /// <summary>
        /// 全呀注册奖励
        /// </summary>
        PresentedByRegReward,


    }
}
