// Stand-in for Mono.Android's Java.Lang.Object: the base of every host type. No Java VM here; the handle is only kept.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable, IJavaObject
    {
        public Object() { }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        protected virtual IntPtr ThresholdClass { get { return IntPtr.Zero; } }

        protected virtual Type ThresholdType { get { return GetType(); } }

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
        }

        /// <summary>
        /// Always null here; Mono.Android returns, or creates, the managed peer of the Java handle.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return null;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does nothing here, so Handle keeps its value after Dispose; Mono.Android releases the
        /// Java reference and clears Handle.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        // Xamarin turns .NET values into Java objects (java.lang.Long, String) and back; here a box keeps the value.
        public static implicit operator Object(long value) { return new Boxed(value); }
        public static implicit operator Object(string value) { return value == null ? null : new Boxed(value); }
        public static explicit operator string(Object value) { return value?.ToString(); }

        sealed class Boxed : Object
        {
            readonly object value;

            public Boxed(object value) { this.value = value; }

            public override string ToString() { return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture); }
            public override bool Equals(object obj) { return obj is Boxed b && Equals(value, b.value); }
            public override int GetHashCode() { return value.GetHashCode(); }
        }
    }

    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
        public Throwable(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }

        public IntPtr Handle { get; private set; }

        public void Dispose() { }

        public static Throwable FromException(System.Exception e)
        {
            return e as Throwable ?? new Throwable(e.Message, e);
        }
    }
}
