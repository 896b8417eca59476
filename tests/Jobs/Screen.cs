using Android.Host;
using Android.Views;
using Android.Widget;

namespace Obvono.Tests.Jobs
{
    /// <summary>Looks up, taps and types into views of the device's current screen, on its UI thread.</summary>
    static class Screen
    {
        internal static T View<T>(int id) where T : View { return Device.Run(() => Device.Current.FindViewById<T>(id)); }

        internal static void Tap(View v) { Device.Run(() => v.PerformClick()); }

        internal static void Tap(int id) { Tap(View<View>(id)); }

        internal static void Type(int id, string text) { Device.Run(() => Device.Current.FindViewById<TextView>(id).Text = text); }
    }
}
