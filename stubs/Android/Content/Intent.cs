// Stand-in for Mono.Android's Android.Content.Intent: target class or action, data, flags and typed extras.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Host;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Only these two flags exist in this stub; Mono.Android's ActivityFlags has many more.
    /// </summary>
    [Flags]
    public enum ActivityFlags
    {
        BroughtToFront = 0x00400000,
        NewTask = 0x10000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionUserPresent = "android.intent.action.USER_PRESENT";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        Bundle extras;

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// The packageContext argument is ignored here, and only the type is kept, while Android
        /// builds a ComponentName from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        /// <summary>
        /// Package is not copied in this stub, while Android's copy constructor copies it along
        /// with the other fields.
        /// </summary>
        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            Type = o.Type;
            Flags = o.Flags;
            ComponentType = o.ComponentType;
            if (o.extras != null)
                extras = new Bundle(o.extras);
        }

        /// <summary>The class named by Intent(Context, Type); null for an intent resolved by its action.</summary>
        internal Type ComponentType { get; set; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }

        /// <summary>The package the intent is limited to; all receivers here are the app's own.</summary>
        public string Package { get; private set; }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        /// <summary>Targets a component by its Java class name: an [Activity]/[Service] Name, else the class's full name.</summary>
        public Intent SetClassName(Context packageContext, string className)
        {
            ComponentType = AppModel.Types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>(false)?.Name == className
                || t.GetCustomAttribute<ServiceAttribute>(false)?.Name == className) ?? AppModel.FindType(className);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        /// <summary>A copy of the extras, or null when there are none (as Android gives).</summary>
        public Bundle Extras { get { return extras == null ? null : new Bundle(extras); } }

        Bundle Put(string name, object value)
        {
            if (extras == null)
                extras = new Bundle();
            extras.Map[name] = value;
            return extras;
        }

        T Get<T>(string name, T defaultValue)
        {
            return extras == null ? defaultValue : extras.Read(name, defaultValue);
        }

        public Intent PutExtra(string name, bool value) { Put(name, value); return this; }
        public Intent PutExtra(string name, int value) { Put(name, value); return this; }
        public Intent PutExtra(string name, long value) { Put(name, value); return this; }
        public Intent PutExtra(string name, float value) { Put(name, value); return this; }
        public Intent PutExtra(string name, double value) { Put(name, value); return this; }
        public Intent PutExtra(string name, string value) { Put(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { Put(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Put(name, value); return this; }

        public Intent PutExtras(Bundle extras)
        {
            foreach (var kv in extras.Map)
                Put(kv.Key, kv.Value);
            return this;
        }

        public Intent PutExtras(Intent src)
        {
            if (src.extras != null)
                PutExtras(src.extras);
            return this;
        }

        public Intent PutStringArrayListExtra(string name, IList<string> value)
        {
            Put(name, value == null ? null : new List<string>(value));
            return this;
        }

        public bool HasExtra(string name) { return extras != null && extras.Map.ContainsKey(name); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return Get(name, defaultValue); }
        public int GetIntExtra(string name, int defaultValue) { return Get(name, defaultValue); }
        public double GetDoubleExtra(string name, double defaultValue) { return Get(name, defaultValue); }
        public string GetStringExtra(string name) { return Get<string>(name, null); }
        public Java.Lang.Object GetParcelableExtra(string name) { return Get<object>(name, null) as Java.Lang.Object; }
        public IList<string> GetStringArrayListExtra(string name) { return Get<List<string>>(name, null); }

        public override string ToString()
        {
            return "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "")
                + (ComponentType != null ? "cmp=" + ComponentType.FullName + " " : "") + "}";
        }
    }
}
