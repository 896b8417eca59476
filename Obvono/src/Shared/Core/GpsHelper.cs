using System;
using Obvono.TransModel;

namespace Obvono.Shared.Core
{
    /// <summary>
    /// Converts AMap's GCJ-02 coordinates to WGS-84.
    /// </summary>
    public static class GpsHelper
    {
        const double pi = Math.PI;
        // Krasovsky 1940 ellipsoid, as GCJ-02 uses.
        const double a = 6378245.0;
        const double ee = 0.00669342162296594323;

        /// <summary>
        /// Inverse of the GCJ-02 offset by one step (error of about a metre); outside China the
        /// two systems are the same.
        /// </summary>
        public static Location2D gcj_To_Gps84(double lat, double lon)
        {
            if (OutOfChina(lat, lon))
            {
                return new Location2D(lon, lat);
            }
            double dLat, dLon;
            Offset(lat, lon, out dLat, out dLon);
            return new Location2D(lon - dLon, lat - dLat);
        }

        static bool OutOfChina(double lat, double lon)
        {
            return lon < 72.004 || lon > 137.8347 || lat < 0.8293 || lat > 55.8271;
        }

        /// <summary>
        /// GCJ-02 minus WGS-84 at (lat, lon), in degrees.
        /// </summary>
        static void Offset(double lat, double lon, out double dLat, out double dLon)
        {
            double x = lon - 105.0, y = lat - 35.0;
            dLat = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x))
                + (20.0 * Math.Sin(6.0 * x * pi) + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0
                + (20.0 * Math.Sin(y * pi) + 40.0 * Math.Sin(y / 3.0 * pi)) * 2.0 / 3.0
                + (160.0 * Math.Sin(y / 12.0 * pi) + 320 * Math.Sin(y * pi / 30.0)) * 2.0 / 3.0;
            dLon = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x))
                + (20.0 * Math.Sin(6.0 * x * pi) + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0
                + (20.0 * Math.Sin(x * pi) + 40.0 * Math.Sin(x / 3.0 * pi)) * 2.0 / 3.0
                + (150.0 * Math.Sin(x / 12.0 * pi) + 300.0 * Math.Sin(x / 30.0 * pi)) * 2.0 / 3.0;
            double radLat = lat / 180.0 * pi;
            double magic = Math.Sin(radLat);
            magic = 1 - ee * magic * magic;
            double sqrtMagic = Math.Sqrt(magic);
            dLat = (dLat * 180.0) / ((a * (1 - ee)) / (magic * sqrtMagic) * pi);
            dLon = (dLon * 180.0) / (a / sqrtMagic * Math.Cos(radLat) * pi);
        }
    }
}
