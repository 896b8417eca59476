namespace Obvono.Enums
{
    /// <summary>
    /// Values rise with connection progress: 0 offline, 1 app login, 2 push connected.
    /// </summary>
    public enum LoginState
    {
        /// <summary>
        /// 处于未登录状态
        /// </summary>
        OffLine=0,

        /// <summary>
        /// app本身登录成功
        /// </summary>
        AppLogin =1,

        /// <summary>
        /// 推送系统连接成功
        /// </summary>
        PushConnected =2,
    }
}
