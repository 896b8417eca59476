using System;
using System.IO;
using Android.Graphics;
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

        /// <summary>A 400x300 JPEG in a new temp file, handed out by the media picker stand-in (DEVICE_PICK_FILE).</summary>
        internal static void PickablePhoto()
        {
            var path = Path.Combine(Path.GetTempPath(), "pick-" + Guid.NewGuid().ToString("N") + ".jpg");
            using (var bitmap = Bitmap.CreateBitmap(400, 300, Bitmap.Config.Argb8888))
            using (var file = File.Create(path))
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, file);
            Environment.SetEnvironmentVariable("DEVICE_PICK_FILE", path);
        }
    }
}
