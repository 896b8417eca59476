/*
 * Converts strings to numbers, dates and booleans without throwing, and formats task time limits
 * written as a number followed by a unit letter m, h or d. Each converter returns its default for
 * null, empty or unparsable input. The one-argument forms pass the type's zero value, false or
 * DateTime.MinValue as that default. The time helpers split off the last character as the unit,
 * add the number to a start time and render the deadline, reusing DateTimeHelper.Day for the
 * period of the day.
 */
using System;
using System.Collections.Generic;

namespace Obvono.Core
{
    public static class StringExtension
    {
        /// <summary>
        /// 转32位整数默认值0
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static int ToInt32(this string source)
        {
            // Delegates with 0, so a failed parse and a real "0" look the same to the caller.
            return ToInt32(source, 0);
        }
        /// <summary>
        /// 转32位整数带指定默认值
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int ToInt32(this string source, int defaultValue)
        {
            // Null and empty strings skip parsing. Whitespace-only strings still reach TryParse,
            // which fails and yields the default.
            if (String.IsNullOrEmpty(source))
            {
                return defaultValue;
            }

            int val = 0;
            // TryParse sets val to zero when it fails, so the default has to be assigned
            // afterwards. It follows the current culture and rejects values beyond Int32's range,
            // so "3000000000" gives the default here but parses with ToLong.
            if (!Int32.TryParse(source, out val))
            {
                val = defaultValue;
            }

            return val;
        }

        /// <summary>
        /// 转64位长整数
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static long ToLong(this string source)
        {
            return ToLong(source, 0);
        }

        /// <summary>
        /// 转64位长整数
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static long ToLong(this string source, long defaultValue)
        {
            if (String.IsNullOrEmpty(source))
            {
                return defaultValue;
            }

            long val = 0;
            // Same pattern as ToInt32 over the 64-bit range. "12.5" still fails, because
            // Int64.TryParse accepts no fraction, and the default is used.
            if (!Int64.TryParse(source, out val))
            {
                val = defaultValue;
            }

            return val;
        }
        /// <summary>
        /// 转16位整数
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static short ToShort(this string source)
        {
            return ToShort(source, 0);
        }

        /// <summary>
        /// 转16位整数
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static short ToShort(this string source, short defaultValue)
        {
            if (String.IsNullOrEmpty(source))
            {
                return defaultValue;
            }

            short val = 0;
            // Int16 holds -32768 to 32767, so "40000" returns the default.
            if (!Int16.TryParse(source, out val))
            {
                val = defaultValue;
            }

            return val;
        }
        /// <summary>
        /// 十进制数
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static decimal ToDecimal(this string source)
        {
            return ToDecimal(source, 0);
        }
        /// <summary>
        /// 十进制数
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static decimal ToDecimal(this string source, decimal defaultValue)
        {
            if (String.IsNullOrEmpty(source))
            {
                return defaultValue;
            }

            decimal val = 0;
            // Parsing follows the current culture, so the decimal separator it accepts depends on
            // the machine's settings.
            if (!decimal.TryParse(source, out val))
            {
                val = defaultValue;
            }

            return val;
        }
        public static double ToDouble(this string source)
        {
            return ToDouble(source, 0);
        }
        /// <summary>
        /// 双精度浮点数
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static double ToDouble(this string source, double defaultValue)
        {
            if (String.IsNullOrEmpty(source))
            {
                return defaultValue;
            }

            double val = 0;
            // Unlike decimal.TryParse, Double.TryParse also accepts exponent forms, so "1e3" gives
            // 1000 here but the default in ToDecimal.
            if (!Double.TryParse(source, out val))
            {
                val = defaultValue;
            }

            return val;
        }
        /// <summary>
        /// 字符转时间
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(this string source)
        {
            if (String.IsNullOrEmpty(source))
            {
                // MinValue doubles as the unset marker that TimeStr and TopStr turn into an empty
                // string.
                return DateTime.MinValue;
            }

            return ToDateTime(source, DateTime.MinValue);
        }
        /// <summary>
        /// 字符转时间
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(this string source, DateTime defaultValue)
        {
            if (String.IsNullOrEmpty(source))
            {
                return defaultValue;
            }

            DateTime val = DateTime.MinValue;
            // Accepts any form DateTime.TryParse recognises under the current culture. A result
            // without an offset has Unspecified kind, which the ToLocalTime-based formatters then
            // read as UTC.
            if (!DateTime.TryParse(source, out val))
            {
                val = defaultValue;
            }

            return val;
        }
        /// <summary>
        /// 转布尔型
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool ToBoolean(this string source)
        {
            return ToBoolean(source, false);
        }
        /// <summary>
        /// 转布尔型
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static bool ToBoolean(this string source, bool defaultValue)
        {
            if (String.IsNullOrEmpty(source))
            {
                return defaultValue;
            }

            bool val = false;
            // Boolean.TryParse accepts only "true" or "false" in any letter case, with surrounding
            // spaces allowed, so "1" or "yes" gives the default.
            if (!Boolean.TryParse(source, out val))
            {
                val = defaultValue;
            }

            return val;
        }

        #region 时间展示

        public static string ToTaskTimeUnStartLong(this string taskTime)
        {
            if (String.IsNullOrEmpty(taskTime))
            {
                return "";
            }
            string strShow = taskTime.Trim();
            // The last character is the unit and the rest is the number text. A single character
            // leaves an empty number. Input made only of spaces trims to empty, and Substring then
            // throws ArgumentOutOfRangeException.
            string unit = strShow.Substring(strShow.Length - 1, 1);
            string timeText = strShow.Remove(strShow.Length - 1);
            string strTips = "内完成";

            // For m, h or d the number text is returned unchanged, so "30m" gives "30". Any other
            // last character returns the initial phrase.
            switch (unit)
            {
                case "m":
                    strTips = timeText;
                    break;
                case "h":
                    strTips = timeText;
                    break;
                case "d":
                    strTips = timeText;
                    break;
                default:
                    break;
            }
            return strTips;
        }

        public static string ToTaskTimeUnStartShort(this string taskTime)
        {
            if (String.IsNullOrEmpty(taskTime))
            {
                return "";
            }
            string strShow = taskTime.Trim();
            string unit = strShow.Substring(strShow.Length - 1, 1);
            string timeText = strShow.Remove(strShow.Length - 1);
            string strTips = "内完成";

            // Returns the unit phrase for m, h or d and drops the number, so "30m" yields "30"
            // from ToTaskTimeUnStartLong and the minutes phrase here. Unknown units return the
            // initial phrase.
            switch (unit)
            {
                case "m":
                    strTips = "分钟内";
                    break;
                case "h":
                    strTips = "小时内";
                    break;
                case "d":
                    strTips = "天内";
                    break;
                default:
                    break;
            }
            return strTips;
        }

        public static string ToTaskTimeTop(this string taskTime, DateTime roomStarTime)
        {
            if (String.IsNullOrEmpty(taskTime))
            {
                return "";
            }
            string strShow = taskTime.Trim();
            string unit = strShow.Substring(strShow.Length - 1, 1);
            // Convert.ToInt32 throws FormatException when the part before the unit is not an
            // integer, unlike the tolerant parsers above. A leading minus sign is accepted and
            // moves the time backwards.
            int time = Convert.ToInt32(strShow.Remove(strShow.Length - 1));

            DateTime CompleteTime = DateTime.MinValue;

            // An unknown unit leaves CompleteTime at MinValue, which TopStr renders as empty, so
            // the result is just the 限 prefix.
            switch (unit)
            {
                case "m":
                    CompleteTime = roomStarTime.AddMinutes(time);
                    break;
                case "h":
                    CompleteTime = roomStarTime.AddHours(time);
                    break;
                case "d":
                    CompleteTime = roomStarTime.AddDays(time);
                    break;
                default:
                    break;
            }

            // For example, "2h" with a Local-kind start of 23:00 today gives 01:00 tomorrow,
            // rendered as the tomorrow word followed by Day's first period word.
            string strTip = CompleteTime.TopStr();
            return "限" + strTip;
        }

        public static string TopStr(this DateTime dt)
        {
            // Follows the same day-word and year rules as DateTimeHelper.TimeStr but leaves out
            // the clock time.
            if (dt == DateTime.MinValue) return "";
            DateTime locaTime = dt.ToLocalTime();
            if (locaTime == DateTime.MinValue) return "";
            if (locaTime.Date > DateTime.Now.Date)
            {
                if (locaTime.Date == DateTime.Now.Date.AddDays(1)) return string.Format("明天{0}", DateTimeHelper.Day(locaTime.Hour));
                else if (locaTime.Date == DateTime.Now.Date.AddDays(2)) return string.Format("后天{0}", DateTimeHelper.Day(locaTime.Hour));
                else
                {
                    if (locaTime.Date.Year == DateTime.Now.Date.Year)
                    {
                        return string.Format("{0}{1}", locaTime.ToString("M月d日"), DateTimeHelper.Day(locaTime.Hour));
                    }
                    else
                    {
                        return string.Format("{0}{1}", locaTime.ToString("yy年M月d日"), DateTimeHelper.Day(locaTime.Hour));
                    }
                }
            }
            else
            {
                if (locaTime.Date == DateTime.Now.Date) return string.Format("今天{0}", DateTimeHelper.Day(locaTime.Hour));
                else if (locaTime.Date.AddDays(1) == DateTime.Now.Date) return string.Format("昨天{0}", DateTimeHelper.Day(locaTime.Hour));
                else
                {
                    if (locaTime.Date.Year == DateTime.Now.Date.Year)
                    {
                        return string.Format("{0}{1}", locaTime.ToString("M月d日"), DateTimeHelper.Day(locaTime.Hour));
                    }
                    else
                    {
                        return string.Format("{0}{1}", locaTime.ToString("yy年M月d日"), DateTimeHelper.Day(locaTime.Hour));
                    }
                }
            }

        }

        public static string ToTaskTimeBottom(this string taskTime, DateTime roomStarTime)
        {
            if (String.IsNullOrEmpty(taskTime))
            {
                return "";
            }
            string strShow = taskTime.Trim();
            string unit = strShow.Substring(strShow.Length - 1, 1);
            int time = Convert.ToInt32(strShow.Remove(strShow.Length - 1));

            DateTime CompleteTime = DateTime.MinValue;

            switch (unit)
            {
                case "m":
                    CompleteTime = roomStarTime.AddMinutes(time);
                    break;
                case "h":
                    CompleteTime = roomStarTime.AddHours(time);
                    break;
                case "d":
                    CompleteTime = roomStarTime.AddDays(time);
                    break;
                default:
                    break;
            }

            string strTip = "";
            // Every branch renders only the local hour and minutes, never the date. The branch for
            // tomorrow after hour 12 adds a leading space, so results look like "9:05" or "
            // 15:00".
            var completeLt = CompleteTime.ToLocalTime();
            if (completeLt.Date == DateTime.Now.Date)
            {
                if (completeLt.Hour <= 12)
                {
                    strTip = completeLt.ToString("H:mm");
                }
                else
                {
                    strTip = completeLt.ToString("H:mm");
                }

            }
            else if (completeLt.Date == DateTime.Now.Date.AddDays(1))
            {
                if (completeLt.Hour <= 12)
                {
                    strTip = completeLt.ToString("H:mm");
                }
                else
                {
                    strTip = completeLt.ToString(" H:mm");
                }

            }
            else if (completeLt.Date == DateTime.Now.Date.AddDays(2))
            {
                if (completeLt.Hour <= 12)
                {
                    strTip = completeLt.ToString("H:mm");
                }
                else
                {
                    strTip = completeLt.ToString("H:mm");
                }
            }
            else if (completeLt.Month == DateTime.Now.Month)
            {
                strTip = completeLt.ToString("H:mm");
            }
            else if (CompleteTime.Year == DateTime.Now.Year)
            {
                strTip = completeLt.ToString("H:mm");
            }
            else
            {
                strTip = completeLt.ToString("H:mm");
            }
            return strTip;
        }

        public static string ToTaskTimeStarting(this string taskTime, DateTime roomStarTime)
        {
            if (String.IsNullOrEmpty(taskTime))
            {
                return "";
            }
            string strShow = taskTime.Trim();
            string unit = strShow.Substring(strShow.Length - 1, 1);
            int time = Convert.ToInt32(strShow.Remove(strShow.Length - 1));

            DateTime CompleteTime = DateTime.MinValue;

            switch (unit)
            {
                case "m":
                    CompleteTime = roomStarTime.AddMinutes(time);
                    break;
                case "h":
                    CompleteTime = roomStarTime.AddHours(time);
                    break;
                case "d":
                    CompleteTime = roomStarTime.AddDays(time);
                    break;
                default:
                    break;
            }

            string strTip = "";
            // Today, tomorrow and the day after get a day word plus a morning word for hours 0–12
            // or an afternoon word for 13–23. Hour 12 therefore counts as morning here, although
            // Day puts it in the afternoon.
            var completeLt = CompleteTime.ToLocalTime();
            if (completeLt.Date == DateTime.Now.Date)
            {
                if (completeLt.Hour <= 12)
                {
                    strTip = "今天上午" + completeLt.ToString(" H点mm分");
                }
                else
                {
                    strTip = "今天下午" + completeLt.ToString(" H点mm分");
                }

            }
            else if (completeLt.Date == DateTime.Now.Date.AddDays(1))
            {
                if (completeLt.Hour <= 12)
                {
                    strTip = "明天上午" + completeLt.ToString(" H点mm分");
                }
                else
                {
                    strTip = "明天下午" + completeLt.ToString(" H点mm分");
                }

            }
            else if (completeLt.Date == DateTime.Now.Date.AddDays(2))
            {
                if (completeLt.Hour <= 12)
                {
                    strTip = "后天上午" + completeLt.ToString(" H点mm分");
                }
                else
                {
                    strTip = "后天下午" + completeLt.ToString(" H点mm分");
                }
            }
            else if (completeLt.Month == DateTime.Now.Month)
            {
                strTip = "本月" + completeLt.ToString("d号 H点mm分");
            }
            else if (CompleteTime.Year == DateTime.Now.Year)
            {
                strTip = completeLt.ToString("M月d号 H点mm分");
            }
            else
            {
                strTip = completeLt.ToString("yy年M月d号 H点mm分");
            }
            // For example, "3d" from a start on the 10th, viewed that same day, lands on the 13th.
            // That is outside the first three branches, so it reads as the this-month form with
            // 13号 inside the 限…前完成 wrapper.
            return "限" + strTip + "前完成";
        }

        #endregion
    }
}
