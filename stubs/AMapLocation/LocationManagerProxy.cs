// Stands in for AMap's location SDK 1.x (Xamarin binding, Com.Amap.Api.Location), which is not
// served here. Fixes come from the setting DEVICE_GPS = "lat,lng" (the device's true WGS-84
// position), shifted to GCJ-02 as AMap reports positions in China. Without a usable DEVICE_GPS
// the listener gets a failed fix (a non-zero error code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Com.Amap.Api.Location
{
    public interface IAMapLocationListener
    {
        void OnLocationChanged(AMapLocation p0);
    }

    public class AMapLocException : Exception
    {
        public AMapLocException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }

    /// <summary>A fix; an android.location.Location, as in the SDK.</summary>
    public class AMapLocation : Android.Locations.Location
    {
        public AMapLocation() : base("lbs") { }

        public AMapLocException AMapException { get; internal set; }
        public string Address { get; internal set; }
        public string Country { get; internal set; }
        public string Province { get; internal set; }
        public string City { get; internal set; }
        public string CityCode { get; internal set; }
        public string District { get; internal set; }
        public string Road { get; internal set; }
        public string Street { get; internal set; }
    }

    public class LocationManagerProxy
    {
        private static readonly LocationManagerProxy _instance = new LocationManagerProxy();
        private readonly HashSet<IAMapLocationListener> _listeners = new HashSet<IAMapLocationListener>();

        public static LocationManagerProxy GetInstance(Android.Content.Context context)
        {
            return _instance;
        }

        /// <summary>
        /// Delivers a fix to the listener (on the caller's synchronization context, if any); with
        /// minTime -1 once, otherwise every minTime ms until RemoveUpdates.
        /// </summary>
        public void RequestLocationData(string provider, long minTime, float minDistance, IAMapLocationListener listener)
        {
            lock (_listeners)
            {
                _listeners.Add(listener);
            }
            var context = SynchronizationContext.Current;
            Task.Run(async () =>
            {
                do
                {
                    var fix = CurrentFix();
                    lock (_listeners)
                    {
                        if (!_listeners.Contains(listener)) return;
                    }
                    if (context != null)
                        context.Post(_ => listener.OnLocationChanged(fix), null);
                    else
                        listener.OnLocationChanged(fix);
                    if (minTime > 0) await Task.Delay(TimeSpan.FromMilliseconds(minTime));
                } while (minTime > 0);
            });
        }

        public void RemoveUpdates(IAMapLocationListener listener)
        {
            lock (_listeners)
            {
                _listeners.Remove(listener);
            }
        }

        /// <summary>
        /// This stub ignores the flag, while in the SDK it decides whether GPS may be used
        /// alongside network positioning.
        /// </summary>
        public void SetGpsEnable(bool enable)
        {
        }

        private static AMapLocation CurrentFix()
        {
            var parts = (Environment.GetEnvironmentVariable("DEVICE_GPS") ?? "").Split(',');
            double lat, lng;
            if (parts.Length != 2
                || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                || !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
            {
                return new AMapLocation { AMapException = new AMapLocException(12, "DEVICE_GPS is not set") };
            }
            double dLat, dLng;
            Gcj02Offset(lat, lng, out dLat, out dLng);
            return new AMapLocation { AMapException = new AMapLocException(0, "success"), Latitude = lat + dLat, Longitude = lng + dLng };
        }

        /// <summary>
        /// GCJ-02 minus WGS-84 at (lat, lng) in degrees; zero outside China.
        /// </summary>
        private static void Gcj02Offset(double lat, double lng, out double dLat, out double dLng)
        {
            dLat = dLng = 0;
            if (lng < 72.004 || lng > 137.8347 || lat < 0.8293 || lat > 55.8271) return;
            const double a = 6378245.0, ee = 0.00669342162296594323, pi = Math.PI;
            double x = lng - 105.0, y = lat - 35.0;
            dLat = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x))
                + (20.0 * Math.Sin(6.0 * x * pi) + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0
                + (20.0 * Math.Sin(y * pi) + 40.0 * Math.Sin(y / 3.0 * pi)) * 2.0 / 3.0
                + (160.0 * Math.Sin(y / 12.0 * pi) + 320 * Math.Sin(y * pi / 30.0)) * 2.0 / 3.0;
            dLng = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x))
                + (20.0 * Math.Sin(6.0 * x * pi) + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0
                + (20.0 * Math.Sin(x * pi) + 40.0 * Math.Sin(x / 3.0 * pi)) * 2.0 / 3.0
                + (150.0 * Math.Sin(x / 12.0 * pi) + 300.0 * Math.Sin(x / 30.0 * pi)) * 2.0 / 3.0;
            double radLat = lat / 180.0 * pi;
            double magic = 1 - ee * Math.Sin(radLat) * Math.Sin(radLat);
            double sqrtMagic = Math.Sqrt(magic);
            dLat = (dLat * 180.0) / ((a * (1 - ee)) / (magic * sqrtMagic) * pi);
            dLng = (dLng * 180.0) / (a / sqrtMagic * Math.Cos(radLat) * pi);
        }
    }
}
