// Stand-in for Mono.Android's Android.Util: DisplayMetrics (a fixed 720x1280 display at density 2), IAttributeSet
// (the inflater's XML attributes) and Log (written to System.Diagnostics.Trace).
using System.Diagnostics;

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public int DensityDpi { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }

        internal static DisplayMetrics Device()
        {
            var m = new DisplayMetrics();
            m.SetToDevice();
            return m;
        }

        internal void SetToDevice()
        {
            Density = 2f;
            DensityDpi = 320;
            WidthPixels = 720;
            HeightPixels = 1280;
        }
    }

    public interface IAttributeSet : Android.Runtime.IJavaObject { }

    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            Trace.WriteLine(level + "/" + tag + ": " + msg);
            // Returns the message's character count, whereas Android returns the number of bytes
            // written.
            return msg == null ? 0 : msg.Length;
        }

        public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
        public static int Debug(string tag, string format, params object[] args) { return Write("D", tag, string.Format(format, args)); }
        public static int Info(string tag, string msg) { return Write("I", tag, msg); }
        public static int Info(string tag, string format, params object[] args) { return Write("I", tag, string.Format(format, args)); }
        public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
        public static int Warn(string tag, string format, params object[] args) { return Write("W", tag, string.Format(format, args)); }
        public static int Error(string tag, string msg) { return Write("E", tag, msg); }
        public static int Error(string tag, string format, params object[] args) { return Write("E", tag, string.Format(format, args)); }
    }
}
