/*
 * Formats money amounts as text with at most two decimals and no trailing zero decimals.
 */
using System;
using System.Collections.Generic;

namespace Obvono.Core
{
    public static class DecimalExtension
    {
        public static string ToMoneyStr(this decimal money)
        {
            // ".00" is trimmed before a single "0" is tried, so 3 becomes "3" rather than "3.0";
            // 12.5 gives "12.5" and 1.234 gives "1.23".
            string sMoney1 = money.ToString("#0.00");
            if (sMoney1.EndsWith(".00"))
                return sMoney1.Remove(sMoney1.Length - 3);
            if (sMoney1.EndsWith("0"))
                return sMoney1.Remove(sMoney1.Length - 1);
            return sMoney1;
        }

        public static string ToMoneyStr(this int money)
        {
            // The integer is read as hundredths, so 1250 gives "12.5".
            return ((decimal)(money) / 100).ToString();
        }
    }
}
