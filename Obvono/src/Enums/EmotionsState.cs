using System;

namespace Obvono.Enums
{
    /// <summary>
    /// 情感状态
    /// </summary>
    public enum EmotionsState
    {
        /// <summary>
        /// Zero, so an unset value reads as None.
        /// </summary>
        None,

        /// <summary>
        /// 单身
        /// </summary>
        Single, 

        /// <summary>
        /// 恋爱中
        /// </summary>
        InLove,
    }
}
