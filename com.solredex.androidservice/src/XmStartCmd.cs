namespace com.solredex.androidservice
{
    /// <summary>
    /// 指令
    /// </summary>
    public enum XmStartCmd
    {
        /// <summary>
        /// 关闭连接
        /// </summary>
        CloseConnection = 1,
        /// <summary>
        /// 检查连接
        /// </summary>
        CheckAndConnection = 2,
        /// <summary>
        /// 强制重新连接
        /// </summary>
        ForceReConnection = 3,
        /// <summary>
        /// 心跳连接
        /// </summary>
        KeepAlive = 4
    }
}
