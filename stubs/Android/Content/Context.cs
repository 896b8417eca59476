// Stand-in for Mono.Android's Android.Content.Context (with what ContextWrapper adds): folders under the data folder,
// shared preferences, system services, and starting activities, services and broadcasts through the stand-in's system.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string AudioService = "audio";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string SensorService = "sensor";
        public const string TelephonyService = "phone";
        public const string VibratorService = "vibrator";
        public const string WindowService = "window";

        // Managers of the other namespaces are made by name, so each stays in its own file.
        static readonly Dictionary<string, string> serviceTypes = new Dictionary<string, string>
        {
            { AlarmService, "Android.App.AlarmManager" },
            { AudioService, "Android.Media.AudioManager" },
            { ConnectivityService, "Android.Net.ConnectivityManager" },
            { InputMethodService, "Android.Views.InputMethods.InputMethodManager" },
            { LocationService, "Android.Locations.LocationManager" },
            { NotificationService, "Android.App.NotificationManager" },
            { SensorService, "Android.Hardware.SensorManager" },
            { TelephonyService, "Android.Telephony.TelephonyManager" },
            { VibratorService, "Android.OS.Vibrator" },
            { WindowService, "Android.Views.WindowManagerImpl" },
        };
        internal static readonly Dictionary<string, Java.Lang.Object> Services = new Dictionary<string, Java.Lang.Object>();

        protected Context() { }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Context ApplicationContext { get { return (Context)Android.App.Application.Current ?? this; } }

        public ContentResolver ContentResolver { get { return ContentResolver.Instance; } }

        public PackageManager PackageManager { get { return PackageManager.Instance; } }

        public string PackageName { get { return AppModel.PackageName; } }

        public virtual Resources Resources { get { return Resources.System; } }

        public string GetString(int resId) { return Resources.GetString(resId); }

        internal static string AppDir(params string[] parts)
        {
            var dir = Path.Combine(HostPaths.DataDir, "data", AppModel.PackageName);
            foreach (var p in parts)
                if (!string.IsNullOrEmpty(p))
                    dir = Path.Combine(dir, p);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The app's folder on "external storage": &lt;data&gt;/sdcard/Android/data/&lt;package&gt;/files[/type].</summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = Path.Combine(HostPaths.DataDir, "sdcard", "Android", "data", AppModel.PackageName, "files");
            if (!string.IsNullOrEmpty(type))
                dir = Path.Combine(dir, type);
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // The mode argument is ignored in this stub, and every name maps to its own JSON file
            // under shared_prefs, while Android takes the mode as the file's access mode.
            return SharedPreferences.Open(Path.Combine(AppDir("shared_prefs"), name + ".json"));
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            if (name == LayoutInflaterService)
                return new Android.Views.LayoutInflater(this);
            lock (Services)
            {
                Java.Lang.Object service;
                if (Services.TryGetValue(name, out service))
                    return service;
                string typeName;
                if (!serviceTypes.TryGetValue(name, out typeName))
                    return null;
                var type = typeof(Context).Assembly.GetType(typeName);
                if (type == null)
                    return null;
                service = (Java.Lang.Object)Activator.CreateInstance(type, true);
                Services[name] = service;
                return service;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            SystemServer.StartActivity(intent, null, null, -1);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public ComponentName StartService(Intent service)
        {
            return SystemServer.StartService(service);
        }

        public void SendBroadcast(Intent intent)
        {
            SystemServer.SendBroadcast(intent);
        }
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            // Null package or class names are stored as given here, while Android's ComponentName
            // constructor throws a NullPointerException for either.
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }
        public string ClassName { get; }
    }

    /// <summary>No content providers run here; Settings.Secure and friends take it as their handle.</summary>
    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        ContentResolver() { }
    }

    /// <summary>
    /// Only Private exists in this stub; Mono.Android's FileCreationMode also has Append and the
    /// other file modes.
    /// </summary>
    public enum FileCreationMode
    {
        Private = 0,
    }

    /// <summary>
    /// Derives straight from System.Exception in this stub, unlike Mono.Android, where it is a Java
    /// runtime exception type.
    /// </summary>
    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }

        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract void OnReceive(Context context, Intent intent);
    }
}
