/*
 * Handles application startup and crash recovery. On creation, GlobalInit sets up the component
 * manager, the audio player, the HTTP connection limit, the image loader and handlers for
 * unhandled managed exceptions. Crash reporting is started next, and then CrashHandler is
 * installed as the Java default uncaught-exception handler. Every handler path ends in restartApp,
 * which launches Splash in a new task and kills the current process.
 */
using System;
using Obvono.AndroidDriver;
using com.solredex;
using Obvono.Shared.Messages;
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using Obvono.Shared;
using System.Diagnostics;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Runtime;
using Java.Lang;
using System.Net.Sockets;
using System.Net;
using IO = System.IO;
using com.solredex.controls;

namespace com.solredex {
	[global::Android.App.ApplicationAttribute]
	public class ObvonoApplication : global::Android.App.Application {
		public ObvonoApplication (System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}
		public override void OnCreate ()
		{
			base.OnCreate ();
			GlobalInit ();
			Com.Tencent.Bugly.Crashreport.CrashReport.InitCrashReport (this.ApplicationContext, "YOUR_BUGLY_APP_ID", false);
			CrashHandler.GetInstance ().Init (this.ApplicationContext);
		}

		void GlobalInit ()
		{
            ComponentManager.InitContext(ApplicationContext);
            XmAudioPlayer.Instance.Init(this.ApplicationContext);
            // Raises the System.Net limit on concurrent connections per host from the framework's
            // small default.
            System.Net.ServicePointManager.DefaultConnectionLimit = 1024;
            Com.Nostra13.Universalimageloader.Core.ImageLoaderConfiguration config = Com.Nostra13.Universalimageloader.Core.ImageLoaderConfiguration.CreateDefault(this.ApplicationContext);
            // The image loader singleton must be initialised before any display call, and this
            // happens once here with the default configuration.
            Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.Init(config);
            AndroidEnvironment.UnhandledExceptionRaiser += new System.EventHandler<RaiseThrowableEventArgs>((sender, e) =>
            {
                restartApp(Java.Lang.Throwable.FromException(e.Exception));
            });
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(((sender, e) =>
            {
                // ExceptionObject need not be a System.Exception, and in that case restartApp
                // receives null.
                System.Exception ex = (e.ExceptionObject as System.Exception);
                if (ex != null)
                {
                    restartApp(Java.Lang.Throwable.FromException(ex));
                }
                else
                {
                    restartApp(null);
                }
                return;
            }));
		}
        /// <summary>
        /// NewTask is required because the start comes from the application context instead of an
        /// activity. The process is killed after the start is requested, so Splash comes up in a
        /// fresh process.
        /// </summary>
        public void restartApp(Java.Lang.Throwable ex)
        {
            System.GC.Collect();
            Intent intent = new Intent(this.ApplicationContext, typeof(Splash));
            intent.AddFlags(ActivityFlags.NewTask);
            this.ApplicationContext.StartActivity(intent);
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

	}
    /// <summary>
    /// Lazily created singleton. Init remembers the previous default uncaught-exception handler and
    /// installs this object in its place.
    /// </summary>
    public class CrashHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
    {
        private Context _context = null;
        private Java.Lang.Thread.IUncaughtExceptionHandler mDefaultHandler;
        private static CrashHandler _instance;
        public void Init(Context ct)
        {
            this._context = ct;
            // The previous handler is kept so UncaughtException can still pass the crash to it.
            mDefaultHandler = Java.Lang.Thread.DefaultUncaughtExceptionHandler;
            Java.Lang.Thread.DefaultUncaughtExceptionHandler = (Java.Lang.Thread.IUncaughtExceptionHandler)this;
        }
        private CrashHandler()
        {
        }
        public static CrashHandler GetInstance()
        {
            // Created on the first call; later calls return the same instance.
            if (CrashHandler._instance == null)
            {
                CrashHandler._instance = new CrashHandler();
            }
            return CrashHandler._instance;
        }
        /// <summary>
        /// Passes the crash to the previous handler first, then restarts through Splash.
        /// </summary>
        public void UncaughtException(Java.Lang.Thread thread, Java.Lang.Throwable ex)
        {
            if (mDefaultHandler != null)
            {
                mDefaultHandler.UncaughtException(thread, ex);
            }
            restartApp(ex);
        }
        public void restartApp(Java.Lang.Throwable ex)
        {
            System.GC.Collect();
            Intent intent = new Intent(_context, typeof(Splash));
            intent.AddFlags(ActivityFlags.NewTask);
            // Uses the application context of the context stored by Init, which must have been
            // called before any crash reaches this handler.
            _context.ApplicationContext.StartActivity(intent);
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
    }
}
