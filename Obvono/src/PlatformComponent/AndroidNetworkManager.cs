/*
 * Android implementation of the network-availability check used through `INetworkManager`.
 */
using Android.Content;
using System.Net.NetworkInformation;
using Obvono.Shared.ComponentInterface;

namespace Obvono.PlatformComponent
{
    public class AndroidNetworkManager : INetworkManager
    {
        Context _context;
        public AndroidNetworkManager(Context ct)
        {
            _context = ct;
        }

        /// <summary>
        /// True when some network interface is up.
        /// </summary>
        public System.Threading.Tasks.Task<bool> CheckNetworkEnable()
        {
            // The interface query runs on the calling thread; `FromResult` hands back an already
            // completed task, so awaiting it never suspends.
            return System.Threading.Tasks.Task.FromResult(NetworkInterface.GetIsNetworkAvailable());
        }
    }
}
