// Stand-in for Mono.Android's Android.Locations: fixes come from DEVICE_GPS ("lat,lng"); without it there is no fix.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public long Time { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        readonly Dictionary<ILocationListener, Timer> updates = new Dictionary<ILocationListener, Timer>();

        internal LocationManager() { }

        /// <summary>The device's position now, from DEVICE_GPS = "lat,lng"; null when unset or unreadable.</summary>
        internal static Location DeviceFix(string provider)
        {
            var parts = (Environment.GetEnvironmentVariable("DEVICE_GPS") ?? "").Split(',');
            double lat, lng;
            if (parts.Length != 2
                || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                || !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
                return null;
            return new Location(provider) { Latitude = lat, Longitude = lng, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
        }

        /// <summary>
        /// A fresh fix stamped with the current time on every call; Android returns the provider's
        /// cached last fix, which can be old.
        /// </summary>
        public Location GetLastKnownLocation(string provider) { return DeviceFix(provider); }

        /// <summary>
        /// Delivers a fix at once and then every minTime ms (at least 1 s) while registered, on the caller's
        /// SynchronizationContext when it has one (the UI thread), else on the thread pool. No fix, no call.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            var context = SynchronizationContext.Current;
            RemoveUpdates(listener);
            var timer = new Timer(_ =>
            {
                var fix = DeviceFix(provider);
                if (fix == null)
                    return;
                SendOrPostCallback deliver = __ =>
                {
                    lock (updates)
                        if (!updates.ContainsKey(listener))
                            return;
                    listener.OnLocationChanged(fix);
                };
                if (context != null)
                    context.Post(deliver, null);
                else
                    deliver(null);
            });
            lock (updates)
                updates[listener] = timer;
            // minDistance is ignored here, so every tick delivers the DEVICE_GPS fix even when it
            // is unchanged; Android delivers an update only after the device has moved at least
            // minDistance metres.
            timer.Change(0, Math.Max(1000, minTime));
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (updates)
            {
                Timer timer;
                if (updates.TryGetValue(listener, out timer))
                {
                    timer.Dispose();
                    updates.Remove(listener);
                }
            }
        }
    }
}
