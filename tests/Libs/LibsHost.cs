using Android.App;
using Android.Host;
using com.solredex.androidservice;
using Obvono.AndroidDriver;

namespace Obvono.Tests.Libs
{
    /// <summary>
    /// Boots the device stand-in with the service part loaded and gives 006 the application
    /// context, as the app's Application.OnCreate does.
    /// </summary>
    static class LibsHost
    {
        public static void Boot()
        {
            Device.Boot(typeof(XmTcpTxService).Assembly);
            Device.Run(() => ComponentManager.InitContext(Application.Context));
        }
    }
}
