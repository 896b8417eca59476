using System.Windows;
using System;

namespace Obvono.Shared
{
    public interface ITaskSettleInfo
    {
        /// <summary>
        /// Amounts below are ints; StartTime and FinishTime are DateTime with no time zone fixed
        /// here.
        /// </summary>
        string MasterName { get; set; }

        string MasterHeadImg { get; set; }

        /// <summary>
        /// 预付款
        /// </summary>
        int TotalAmount { get; set; }

        /// <summary>
        /// 任务开始执行时间
        /// </summary>
        DateTime StartTime { get; set; }

        /// <summary>
        /// 任务完成的时间
        /// </summary>
        DateTime FinishTime { get; set; }

        /// <summary>
        /// 任务实际的花费
        /// </summary>
        System.Collections.Generic.IList<UserSettleInfo> AllocationRet { get; set; }

        /// <summary>
        /// 服务费
        /// </summary>
        int ServiceAmount { get; set; }
    }
}
