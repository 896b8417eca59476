// Stand-in for Mono.Android's Java.Text.SimpleDateFormat: formats in local time with Java pattern letters.
using System;
using System.Text;

namespace Java.Text
{
    public class SimpleDateFormat : Java.Lang.Object
    {
        readonly string pattern;

        public SimpleDateFormat(string pattern) { this.pattern = pattern; }

        public string Format(Java.Util.Date date)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(date.Time).LocalDateTime.ToString(ToNetPattern(pattern));
        }

        // Java and .NET agree on y M d H h m s; quoted text and other letters are copied literally.
        static string ToNetPattern(string java)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in java)
            {
                if (c == '\'') { quoted = !quoted; continue; }
                if (quoted || "yMdHhmsS".IndexOf(c) < 0) { sb.Append('\\').Append(c); continue; }
                sb.Append(c == 'S' ? 'f' : c);
            }
            return sb.ToString();
        }
    }
}
