// Stand-in for Mono.Android's Android.Telephony.TelephonyManager: a phone with a SIM whose ids stay the same per data folder.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager() { }

        public static TelephonyManager FromContext(Context context)
        {
            return (TelephonyManager)context.GetSystemService(Context.TelephonyService);
        }

        /// <summary>The IMEI: 15 digits.</summary>
        public string DeviceId { get { return HostPaths.DeviceValue("imei", () => "86" + HostPaths.RandomDigits(13)); } }

        /// <summary>The SIM's ICCID: 20 digits.</summary>
        public string SimSerialNumber { get { return HostPaths.DeviceValue("iccid", () => "8986" + HostPaths.RandomDigits(16)); } }
    }
}
