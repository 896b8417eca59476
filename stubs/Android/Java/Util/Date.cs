// Stand-in for Mono.Android's Java.Util.Date: milliseconds since the epoch.
using System;

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date() { Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

        public long Time { get; set; }
    }
}
