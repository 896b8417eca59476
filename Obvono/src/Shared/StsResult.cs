using System;

namespace Obvono.Shared
{
    /// <summary>
    /// Result of asking the server for temporary storage credentials. Credentials are only
    /// meaningful when CheckToken is true.
    /// </summary>
    public class StsResult
    {
        /// <summary>
        /// 是否校验TOKEN成功
        /// </summary>
        public bool CheckToken { get; set; }
        /// <summary>
        /// 节点终端
        /// </summary>
        public string EndPoint { get; set; }
        /// <summary>
        /// AccessKey和token
        /// </summary>
        public Credentials Credentials { get; set; }
    }

    /// <summary>
    /// Temporary key pair and security token, usable until Expiration. The secret and token must
    /// not be logged or stored beyond that time.
    /// </summary>
    public class Credentials
    {
        /// <summary>
        /// AccessKey
        /// </summary>
        public string AccessKeyId { get; set; }

        /// <summary>
        /// 钥匙码
        /// </summary>
        public string AccessKeySecret { get; set; }

        /// <summary>
        /// 令牌
        /// </summary>
        public string SecurityToken { get; set; }

        /// <summary>
        /// 过期时间
        /// </summary>
        public DateTime Expiration { get; set; }
    }
}
