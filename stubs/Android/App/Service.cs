// Stand-in for Mono.Android's Android.App.Service: created once by the stand-in's system on the first StartService,
// then OnStart per start request, on the UI thread.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public abstract class Service : Context
    {
        protected Service() { }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate() { }

        public virtual void OnStart(Intent intent, int startId) { }

        public virtual void OnDestroy() { }
    }
}
