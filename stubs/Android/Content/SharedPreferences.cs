// Stand-in for Mono.Android's Android.Content.ISharedPreferences: one JSON file per name under the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Android.Content
{
    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    /// <summary>One instance per file (as Android caches them); values keep their type in the file.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        internal static readonly Dictionary<string, SharedPreferences> Cache = new Dictionary<string, SharedPreferences>();
        readonly string path;
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        internal static SharedPreferences Open(string path)
        {
            lock (Cache)
            {
                SharedPreferences p;
                if (!Cache.TryGetValue(path, out p))
                    Cache[path] = p = new SharedPreferences(path);
                return p;
            }
        }

        SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path))
                return;
            using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    var v = p.Value.GetProperty("value");
                    switch (p.Value.GetProperty("type").GetString())
                    {
                        case "boolean": map[p.Name] = v.GetBoolean(); break;
                        case "int": map[p.Name] = v.GetInt32(); break;
                        case "long": map[p.Name] = v.GetInt64(); break;
                        default: map[p.Name] = v.GetString(); break;
                    }
                }
        }

        T Get<T>(string key, T defValue)
        {
            lock (map)
            {
                object v;
                if (!map.TryGetValue(key, out v))
                    return defValue;
                if (v is T)
                    return (T)v;
                throw new InvalidCastException(v.GetType().Name + " cannot be cast to " + typeof(T).Name + " (" + key + ")");
            }
        }

        public bool Contains(string key) { lock (map) return map.ContainsKey(key); }
        public bool GetBoolean(string key, bool defValue) { return Get(key, defValue); }
        public int GetInt(string key, int defValue) { return Get(key, defValue); }
        public long GetLong(string key, long defValue) { return Get(key, defValue); }
        public string GetString(string key, string defValue) { return Get(key, defValue); }
        public ISharedPreferencesEditor Edit() { return new Editor(this); }

        void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var doc = new Dictionary<string, object>();
            foreach (var kv in map)
                doc[kv.Key] = new Dictionary<string, object>
                {
                    { "type", kv.Value is bool ? "boolean" : kv.Value is int ? "int" : kv.Value is long ? "long" : "string" },
                    { "value", kv.Value },
                };
            var tmp = path + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(doc, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tmp, path, true);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            readonly List<string> removed = new List<string>();
            bool clear;

            public Editor(SharedPreferences prefs) { this.prefs = prefs; }

            ISharedPreferencesEditor Put(string key, object value)
            {
                lock (changes)
                    changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) { return Put(key, value); }
            public ISharedPreferencesEditor PutInt(string key, int value) { return Put(key, value); }
            public ISharedPreferencesEditor PutLong(string key, long value) { return Put(key, value); }
            public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }

            public ISharedPreferencesEditor Remove(string key)
            {
                lock (changes)
                    removed.Add(key);
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                clear = true;
                return this;
            }

            public bool Commit()
            {
                lock (prefs.map)
                {
                    lock (changes)
                    {
                        if (clear)
                            prefs.map.Clear();
                        // Removals run before all puts here, so a key both put and removed in one
                        // editor keeps the put value whatever the call order. On Android, the
                        // later call on that key wins.
                        foreach (var k in removed)
                            prefs.map.Remove(k);
                        foreach (var kv in changes)
                        {
                            if (kv.Value == null)
                                prefs.map.Remove(kv.Key);
                            else
                                prefs.map[kv.Key] = kv.Value;
                        }
                        changes.Clear();
                        removed.Clear();
                        clear = false;
                    }
                    prefs.Write();
                }
                // Always true here, and a failed write throws from Write instead, while Android's
                // commit returns false when the write fails.
                return true;
            }

            /// <summary>
            /// Writes the file at once in this stub, while Android's apply updates memory at once
            /// and writes to disk in the background.
            /// </summary>
            public void Apply() { Commit(); }
        }
    }
}
