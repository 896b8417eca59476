/*
 * Computes great-circle distances with the haversine formula on a sphere of EARTH_RADIUS km, and
 * formats distances and last-seen times as short labels. A distance of -1 marks a hidden position,
 * and GetDistanceStr shows any negative value as the hidden label.
 */
using System;
using Obvono.TransModel;

namespace Obvono.Shared.Core
{
    public class GeoHelper
    {
        /// <summary>
        /// 地球半径（单位km）
        /// </summary>
        private const double EARTH_RADIUS = 6378.137;

        ///<summary>
        ///根据给定的经度、纬度得到距离
        ///</summary>       
        ///<returns>距离：单位km</returns>
        public static double GetDistance(Location2D location1, Location2D location2)
        {
            // Null locations give 0 here, which formats as "0.00km", whereas the Location2D
            // overload of GetDistanceStr shows null as hidden.
            if(location1==null || location2==null) return 0;
            return GetDistance(location1.Longitude, location1.Latitude, location2.Longitude, location2.Latitude);
        }

        public static string GetDistanceStr(Location2D location1, Location2D location2)
        {
            if (location1 == null || location2 == null) return "隐身";
            return GetDistanceStr(GetDistance(location1.Longitude, location1.Latitude, location2.Longitude, location2.Latitude));
        }

        public static string GetDistanceStr(double distance)
        {
            // Two decimals below 1 km, one below 10 km and none above: 0.5 gives "0.50km", 3.14159
            // gives "3.1km" and 123.4 gives "123km".
            if (distance < 0) return "隐身";
            if (distance < 1) return distance.ToString("F2") + "km";
            if (distance < 10) return distance.ToString("F1") + "km";
            return distance.ToString("F0") + "km";
        }

        public static string GetOnlineTime(DateTime time)
        {
            // time must be UTC because it is compared with UtcNow, and a future time reads as just
            // now. Past 72 hours the label stays at three days. 100 seconds is 1.67 minutes and
            // shows "2分钟前".
            var span = DateTime.UtcNow - time;
            if (span.TotalMinutes < 1)
            {
                return "刚刚";
            }
            if (span.TotalHours < 1)
            {
                return span.TotalMinutes.ToString("F0") + "分钟前";
            }
            if (span.TotalHours < 24)
            {
                return span.TotalHours.ToString("F0") + "小时前";
            }
            if (span.TotalHours < 48)
            {
                return "1天前";
            }
            if (span.TotalHours < 72)
            {
                return "2天前";
            }
            return "3天前";
        }

        public static string ShowDistanceAndTime(double distance, DateTime time)
        {
            return GetDistanceStr(distance) + ' ' + GetOnlineTime(time);
        }

        /// <summary>
        /// 角度转弧度
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private static double rad(double d)
        {
            return (d * 3.1415926) / 180.0;
        }

        /// <summary>
        /// 根据坐标获取距离
        /// </summary>
        /// <param name="lat1"></param>
        /// <param name="lng1"></param>
        /// <param name="lat2"></param>
        /// <param name="lng2"></param>
        /// <returns></returns>
        public static double GetDistance(double lng1, double lat1, double lng2, double lat2)
        {
            // Longitude comes first in the signature. Returns -1 before any trigonometry when lat1
            // is zero or when lng2 and lat2 are both zero.
            if ((lat1 == 0 && lat1 == 0) ||(lng2 == 0 && lat2 == 0))
                return -1;//坐标为0则为隐身
            double radLat1 = rad(lat1);
            double radLat2 = rad(lat2);
            double a = radLat1 - radLat2;
            double b = rad(lng1) - rad(lng2);
            double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));
            result = result * EARTH_RADIUS;
            // Rounds to four decimals of a kilometre, which is 0.1 m.
            result = Math.Round(result * 10000) / 10000;
            return result;
        }
    }
}
