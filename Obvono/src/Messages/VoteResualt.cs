namespace ObvoNo.Messages
{
    /// <summary>
    /// 投票结果
    /// </summary>
    public enum VoteResualt
    {
        /// <summary>
        /// 正在投票
        /// </summary>
        Voting,
        /// <summary>
        /// 同意
        /// </summary>
        Yes,
        /// <summary>
        /// 不同意
        /// </summary>
        No,
        /// <summary>
        /// 取消投票
        /// </summary>
        Cancel, 
    }
}
