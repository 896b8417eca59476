/*
 * Response holder pairing an LPeoDetail with a success flag, error code and message. The
 * constructor sets none of them.
 */
using System.Windows;


namespace Obvono.Shared
{
    /// <summary>
    /// 获取关注人的坐标请求操作服的响应类
    /// </summary>
    public class LAttentionResult
    {
        public LAttentionResult()
        {
        }
        public LPeoDetail ResultPeoDetail { get; set; }
        public bool Successed { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        
    }
}
