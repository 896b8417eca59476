namespace Obvono.Enums
{
    /// <summary>
    /// Starts at 1, so a default EUserState of 0 is no member.
    /// </summary>
    public enum EUserState
    {
        /// <summary>
        /// 正常
        /// </summary>
        Ok = 1,

        /// <summary>
        /// 被封
        /// </summary>
        Block,
    }
}
