// Stand-in for Mono.Android's Java.Lang (Enum, ICharSequence, JavaSystem, Thread); Object and Throwable are in ../Object.cs.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public abstract class Enum : Java.Lang.Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>Text a view can show; ToString gives the characters.</summary>
    public interface ICharSequence : IJavaObject
    {
        char CharAt(int index);
        int Length();
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }

    public class Thread : Java.Lang.Object
    {
        public Thread() { }
        protected Thread(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Handler the stand-in's UI loop gives an escaped exception to (after AndroidEnvironment's raiser).</summary>
        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }

        public interface IUncaughtExceptionHandler : IJavaObject
        {
            void UncaughtException(Thread t, Throwable e);
        }
    }
}
