using System;

namespace Obvono.Enums
{
    /// <summary>
    /// 任务需要的帮助人数
    /// </summary>
    public enum HelperNum
    {
        /// <summary>
        /// 不确定
        /// </summary>
        None,

        /// <summary>
        /// 一人
        /// </summary>
        Single,
        
        /// <summary>
        /// 多人
        /// </summary>
        Multi,


    }
}
