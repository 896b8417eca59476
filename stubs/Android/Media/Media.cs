// Stand-in for Mono.Android's Android.Media AudioManager and RingtoneManager.
using System;
using Android.Content;

namespace Android.Media
{
    public class AudioManager : Java.Lang.Object
    {
        internal AudioManager() { }

        public static AudioManager FromContext(Context context)
        {
            return (AudioManager)context.GetSystemService(Context.AudioService);
        }
    }

    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

    public class RingtoneManager : Java.Lang.Object
    {
        /// <summary>The settings URI Android gives for the user's default sound of the type.</summary>
        public static Android.Net.Uri GetDefaultUri([Android.Runtime.GeneratedEnum] RingtoneType type)
        {
            switch (type)
            {
                case RingtoneType.Ringtone: return Android.Net.Uri.Parse("content://settings/system/ringtone");
                case RingtoneType.Notification: return Android.Net.Uri.Parse("content://settings/system/notification_sound");
                case RingtoneType.Alarm: return Android.Net.Uri.Parse("content://settings/system/alarm_alert");
                // Combined flags such as All give null here; Android returns the ringtone URI for
                // them.
                default: return null;
            }
        }
    }
}
