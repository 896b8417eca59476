namespace Obvono.Shared.Core
{
    /// <summary>
    /// Codes are plain ints, not an enum. 0 is TaskCanceled, so a zero code does not mean no error.
    /// Negative codes cover version, session and account cases. Values must stay unique, and
    /// because they are consts they are compiled into callers, which must be rebuilt after a
    /// change.
    /// </summary>
    public static class ErrorCode
    {
        /// <summary>
        /// 任务已经被其他人选中，取消之前选择
        /// </summary>
        public const int TaskCanceled = 0;

        /// <summary>
        /// 没有错误，一般错误
        /// </summary>
        public const int UntreatedError = 1;

        /// <summary>
        /// 没有网络
        /// </summary>
        public const int NetNotAvailable = 2;

        /// <summary>
        /// JSON格式错误
        /// </summary>
        public const int JsonSeariError = 10;

        /// <summary>
        /// 检测到新版本，请更新
        /// </summary>
        public const int HasNewVersion = -10;

        /// <summary>
        /// 强制更新
        /// </summary>
        public const int ForceUpdateVersion = -11;

        /// <summary>
        /// 授权超时，返回登录页
        /// </summary>
        public const int SessionTimeout = -20;

        /// <summary>
        /// 账号重复登录，原设备下线
        /// </summary>
        public const int LoginOnOther = -21;

        /// <summary>
        /// 账户被封禁，直接退出程序
        /// </summary>
        public const int UserStoped = -22;

        /// <summary>
        /// 老的设备登录需要发送验证码登录
        /// </summary>
        public const int LoginRequireCode = -23;

        #region Client Error Code

        /// <summary>
        /// 手机号已经被使用
        /// </summary>
        public const int PhoneNumHasBeUsed = -111;

        /// <summary>
        /// 需要重定向到login
        /// </summary>
        public const int RedirectLogin = 101;

        /// <summary>
        /// 用户为登录过
        /// </summary>
        public const int Login_NewUser = 102;

        

        #endregion
    }
}
