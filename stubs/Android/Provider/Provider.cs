// Stand-in for Mono.Android's Android.Provider: Settings.Secure (ANDROID_ID per data folder; the GPS provider is on
// when DEVICE_GPS is set) and the MediaStore column names the app queries.
using System;
using System.Security.Cryptography;
using Android.Content;
using Android.Runtime;

namespace Android.Provider
{
    public sealed class Settings
    {
        Settings() { }

        public sealed class Secure
        {
            Secure() { }

            public const string AndroidId = "android_id";

            /// <summary>The secure setting's value; null for settings this device does not hold.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                if (name == AndroidId)
                    return HostPaths.DeviceValue("android_id", () => Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant());
                return null;
            }

            public static bool IsLocationProviderEnabled(ContentResolver cr, string provider)
            {
                return provider == Android.Locations.LocationManager.GpsProvider && Android.Locations.LocationManager.DeviceFix(provider) != null;
            }
        }
    }

    public sealed class MediaStore
    {
        MediaStore() { }

        public sealed class Images
        {
            Images() { }

            public sealed class Media
            {
                Media() { }

                public static class InterfaceConsts
                {
                    public const string Data = "_data";
                }
            }
        }
    }
}
