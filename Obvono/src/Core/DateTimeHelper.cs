/*
 * Turns dates into display text: a zodiac sign name from a birthday's month and day, an age in
 * whole years, and a relative label made of a day word, a period-of-day word from Day and the
 * clock time. DateTime.MinValue stands for "no value" and yields 0 or an empty string. TimeStr
 * applies ToLocalTime first, so a value of Unspecified kind is read as UTC.
 */
using System;

namespace Obvono.Core
{
    /// <summary>
    /// 时间处理帮助
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// 计算星座
        /// </summary>
        /// <param name="birthday"></param>
        /// <returns></returns>
        public static string CalHoroscope(DateTime birthday)
        {
            // Month and day are packed into one number, month.day, with the day always two digits,
            // so the 5th becomes .05 and the 21st becomes .21. January days before the 20th are
            // written as month 13, so the sign that spans the new year keeps one unbroken range.
            float fAtomicNumber = 0;
            if (birthday.Month == 1 && birthday.Day < 20)
            {
                if (birthday.Day < 10)
                {
                    fAtomicNumber = float.Parse($"13.0{birthday.Day}");
                }
                else
                {
                    fAtomicNumber = float.Parse($"13.{birthday.Day}");
                }
            }
            else
            {
                if (birthday.Day < 10)
                {
                    fAtomicNumber = float.Parse($"{birthday.Month}.0{birthday.Day}");
                }
                else
                {
                    fAtomicNumber = float.Parse($"{birthday.Month}.{birthday.Day}");
                }
            }
            string strCons = "";
            // atomBound holds each sign's first month.day in ascending order and ends with 13.20
            // as an upper edge. The loop takes the half-open range that holds the value and
            // returns the entry of atoms at the same index. For example, month 1, day 5 gives
            // 13.05, which falls in [12.22, 13.20) at index 11, while month 3, day 21 gives 3.21,
            // which equals the start of index 2.
            for (int i = 0; i < atomBound.Length - 1; i++)
            {
                if (atomBound[i] <= fAtomicNumber && atomBound[i + 1] > fAtomicNumber)
                {
                    strCons = atoms[i];
                    break;
                }
            }
            return strCons;
        }

        /// <summary>
        /// 星座的起点分布
        /// </summary>
        private static float[] atomBound = new float[] { 1.2F, 2.2F, 3.21F, 4.21F, 5.21F, 6.22F, 7.23F, 8.23F, 9.23F, 10.23F, 11.21F, 12.22F, 13.20F };

        /// <summary>
        /// 各个星座的名称
        /// </summary>
        private static string[] atoms = new string[]{"水瓶座","双鱼座","白羊座","金牛座","双子座","巨蟹座","狮子座","处女座","天秤座","天蝎座","射手座","魔羯座"};

        /// <summary>
        /// 计算年龄
        /// </summary>
        /// <param name="birthday"></param>
        /// <returns></returns>
        public static int CalAge(this DateTime birthday)
        {
            if (birthday == DateTime.MinValue) return 0;

            DateTime now = DateTime.Today;
            // Starts from the difference in calendar years and subtracts one when today, moved
            // back by that many years, is still before the birthday. Someone born in month 6 and
            // checked in month 3 of a year 24 later gets 23.
            int age = now.Year - birthday.Year;

            if (birthday > now.AddYears(-age)) age--;
            return age;
        }

        public static string TimeStr(this DateTime dt)
        {
            if (dt == DateTime.MinValue) return "";
            DateTime locaTime = dt.ToLocalTime();
            if (locaTime == DateTime.MinValue) return "";
            // Future dates name tomorrow or the day after. Later dates show month and day, and a
            // two-digit year is added in front when the year differs from the current one.
            if (locaTime.Date > DateTime.Now.Date)
            {
                if (locaTime.Date == DateTime.Now.Date.AddDays(1)) return string.Format("明天{0} {1}", Day(locaTime.Hour), locaTime.ToString("H:mm"));
                else if (locaTime.Date == DateTime.Now.Date.AddDays(2)) return string.Format("后天{0} {1}", Day(locaTime.Hour), locaTime.ToString("H:mm"));
                else
                {
                    if (locaTime.Date.Year == DateTime.Now.Date.Year)
                    {
                        return string.Format("{0}{1} {2}", locaTime.ToString("M月d日"), Day(locaTime.Hour), locaTime.ToString("H:mm"));
                    }
                    else
                    {
                        return string.Format("{0}{1} {2}", locaTime.ToString("yy年M月d日"), Day(locaTime.Hour), locaTime.ToString("H:mm"));
                    }
                }
            }
            else
            {
                // Today and yesterday get day words, and older dates use the same month-day or
                // year-month-day forms as the future branch.
                if (locaTime.Date == DateTime.Now.Date) return string.Format("今天{0} {1}", Day(locaTime.Hour), locaTime.ToString("H:mm"));
                else if (locaTime.Date.AddDays(1) == DateTime.Now.Date) return string.Format("昨天{0} {1}", Day(locaTime.Hour), locaTime.ToString("H:mm"));
                else
                {
                    if (locaTime.Date.Year == DateTime.Now.Date.Year)
                    {
                        return string.Format("{0}{1} {2}", locaTime.ToString("M月d日"), Day(locaTime.Hour), locaTime.ToString("H:mm"));
                    }
                    else
                    {
                        return string.Format("{0}{1} {2}", locaTime.ToString("yy年M月d日"), Day(locaTime.Hour), locaTime.ToString("H:mm"));
                    }
                }
            }

        }

        /// <summary>
        /// Hours 0–5, 6–11 and 12–19 get the first three words, while 20–23 and any value outside
        /// 0–23 fall through to the last.
        /// </summary>
        public static string Day(int hour)
        {
            if (hour >= 0 && hour < 6)
                return "零晨";
            if (hour >= 6 && hour < 12)
                return "上午";
            if (hour >= 12 && hour < 20)
                return "下午";
            return "晚上";
        }
    }
}
