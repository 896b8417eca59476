// The start: boots the app in the Android stand-in, starts its MainLauncher activity (as the launcher would), prints
// each screen, toast and device event, and exits when no activity is left (or after 60 s).
using System;
using System.Linq;
using System.Reflection;
using Android.App;

namespace Obvono.Device
{
    static class Program
    {
        static int Main()
        {
            Android.Host.Device.Log += Console.WriteLine;
            var app = typeof(com.solredex.Resource).Assembly;
            Android.Host.Device.Boot(app);
            var launcher = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true);
            if (launcher == null)
            {
                Console.WriteLine("No [Activity(MainLauncher = true)] in " + app.GetName().Name);
                return 2;
            }
            Android.Host.Device.Start(launcher);
            if (Android.Host.Device.WaitUntilNoActivity(60000))
                return 0;
            Console.WriteLine("Still running after 60 s:");
            Console.WriteLine(Android.Host.Device.Dump());
            return 1;
        }
    }
}
