using System.Threading.Tasks;

namespace Obvono.Shared.ComponentInterface
{
    /// <summary>
    /// 网络管理
    /// </summary>
    public interface INetworkManager
    {
        /// <summary>
        /// 检查网络是否可用
        /// </summary>
        /// <returns></returns>
        Task<bool> CheckNetworkEnable();
    }
}
