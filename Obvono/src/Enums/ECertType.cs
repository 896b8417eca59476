namespace Obvono.Enums
{
    public enum ECertType
    {
        /// <summary>
        /// Zero value, so a default ECertType means no certificate type.
        /// </summary>
        None,
        /// <summary>
        /// 身份证
        /// </summary>
        IdCard
    }
}
