namespace Obvono.PlatformComponent
{
    /// <summary>
    /// 页面
    /// </summary>
    public interface IXmPage
    {
        /// <summary>
        /// 关闭页面
        /// </summary>
        void ClosePage();
    }
}
