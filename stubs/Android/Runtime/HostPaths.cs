// Stand-in helper (no Mono.Android counterpart): the device's data folder and the calls the stand-in records.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Runtime
{
    internal static class HostPaths
    {
        static string dataDir;
        static readonly object gate = new object();

        /// <summary>ANDROID_DATA_DIR, else one new temp folder for this process. Created on first use.</summary>
        internal static string DataDir
        {
            get
            {
                lock (gate)
                {
                    if (dataDir == null)
                    {
                        var env = Environment.GetEnvironmentVariable("ANDROID_DATA_DIR");
                        dataDir = string.IsNullOrEmpty(env)
                            ? Path.Combine(Path.GetTempPath(), "android-data-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N").Substring(0, 8))
                            : Path.GetFullPath(env);
                        Directory.CreateDirectory(dataDir);
                    }
                    return dataDir;
                }
            }
        }

        /// <summary>A device value (ids) kept in &lt;data&gt;/device/&lt;name&gt;: made once, then the same for this data folder.</summary>
        internal static string DeviceValue(string name, Func<string> make)
        {
            lock (gate)
            {
                var file = Path.Combine(DataDir, "device", name);
                if (File.Exists(file))
                    return File.ReadAllText(file);
                var value = make();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, value);
                return value;
            }
        }

        /// <summary>count random decimal digits.</summary>
        internal static string RandomDigits(int count)
        {
            var chars = new char[count];
            for (int i = 0; i < count; i++)
                chars[i] = (char)('0' + System.Security.Cryptography.RandomNumberGenerator.GetInt32(10));
            return new string(chars);
        }

        /// <summary>Device calls with no other visible effect (sounds played, vibrations), oldest first.</summary>
        internal static readonly List<string> Recorded = new List<string>();

        internal static void Record(string what)
        {
            lock (Recorded)
                Recorded.Add(what);
        }
    }
}
