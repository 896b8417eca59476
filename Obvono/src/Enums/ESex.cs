namespace Obvono.Enums
{
    /// <summary>
    /// 性别
    /// </summary>
    public enum ESex
    {
        /// <summary>
        /// Zero, so an unset Sex reads as None.
        /// </summary>
        None, 

        /// <summary>
        /// 男性
        /// </summary>
        Male, 

        /// <summary>
        /// 女性
        /// </summary>
        Famale
    }
}
