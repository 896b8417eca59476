// Stand-in for Mono.Android's Android.Runtime.JavaList<T>: a managed list; without a Java VM a handle wraps nothing.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public class JavaList<T> : List<T>
    {
        public JavaList() { }
        public JavaList(IEnumerable<T> items) : base(items) { }

        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            return handle == IntPtr.Zero ? null : new JavaList<T>();
        }

        public static IntPtr ToLocalJniHandle(IList<T> items)
        {
            return IntPtr.Zero;
        }
    }
}
