// Stand-in for Mono.Android's Android.OS.BaseBundle / Bundle: a typed key-value map.
using System.Collections.Generic;

namespace Android.OS
{
    public class BaseBundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

        internal T Read<T>(string key, T defaultValue)
        {
            object v;
            return key != null && Map.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public bool GetBoolean(string key) { return Read(key, false); }
        public bool GetBoolean(string key, bool defaultValue) { return Read(key, defaultValue); }
        public int GetInt(string key) { return Read(key, 0); }
        public int GetInt(string key, int defaultValue) { return Read(key, defaultValue); }
        public long GetLong(string key) { return Read(key, 0L); }
        public long GetLong(string key, long defaultValue) { return Read(key, defaultValue); }
        public double GetDouble(string key) { return Read(key, 0d); }
        public double GetDouble(string key, double defaultValue) { return Read(key, defaultValue); }
        public string GetString(string key) { return Read<string>(key, null); }
        public string GetString(string key, string defaultValue) { return Read<string>(key, null) ?? defaultValue; }

        public void PutBoolean(string key, bool value) { Map[key] = value; }
        public void PutInt(string key, int value) { Map[key] = value; }
        public void PutLong(string key, long value) { Map[key] = value; }
        public void PutDouble(string key, double value) { Map[key] = value; }
        public void PutString(string key, string value) { Map[key] = value; }
    }

    public sealed class Bundle : BaseBundle
    {
        public Bundle() { }

        public Bundle(Bundle b)
        {
            if (b != null)
                foreach (var kv in b.Map)
                    Map[kv.Key] = kv.Value;
        }

        public Bundle GetBundle(string key) { return Read<Bundle>(key, null); }
        public void PutBundle(string key, Bundle value) { Map[key] = value; }
    }
}
