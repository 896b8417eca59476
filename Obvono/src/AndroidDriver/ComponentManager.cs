/*
 * Static registry of Android-side components that the shared code reaches through interfaces. It
 * keeps the application context and a weak reference to the main activity. Nearly every factory
 * here passes that context on, so `InitMainActivityContext` or `InitContext` must run first, or
 * the providers are built with null. It also caches one database for the current user, swapping it
 * when the user id changes, and sends broadcasts that stay inside this app's package.
 */
using Android.Content;
using System;
using Obvono.Shared.ComponentInterface;
using Obvono.Shared.LocalDb;
using Android.App;
using Android;
using Android.Widget;
using Android.Support.V4.App;
using Android.Content.PM;
using Obvono.PlatformComponent;
using Obvono.Core;
using Java.Util;
using Obvono.Shared.Messages;

namespace Obvono.AndroidDriver
{
    public static class ComponentManager
    {
        /// <summary>
        /// Set only by the first `InitContext` call that finds it null; later calls keep the first
        /// context.
        /// </summary>
        static Context _applicationContext;
        /// <summary>
        /// Held weakly, so this class does not keep a destroyed activity alive. Each
        /// `InitMainActivityContext` call replaces it.
        /// </summary>
        static WeakReference<Activity> _activity;



        public static void InitMainActivityContext(Activity mainActivity)
        {
            _activity = new WeakReference<Activity>(mainActivity);
            if (_applicationContext == null)
            {
                InitContext(mainActivity.ApplicationContext);
            }
        }

        public static void InitContext(Context ct)
        {
            if (_applicationContext == null)
            {
                _applicationContext = ct;
            }

            // Runs on every `InitContext` call, even when the context was already set.
            InitGlobalReceiverUnUserActivity();
        }

        /// <summary>
        /// Created during type initialization at Debug level; as a public field, callers can
        /// replace it.
        /// </summary>
        public static ILogger Logger = new AndroidLogger(PlatformComponent.LogLevel.Debug);

        static ObvonoDb _obvonoDbInstance;
        /// <summary>
        /// Guards `_obvonoDbInstance` in both `ObvonoDbInstance` and `LogoutDbInstance`.
        /// </summary>
        static object xmDbLockobj = new object();
        public static void InitGlobalReceiverUnUserActivity()
        {
            // `Instance` is read only to force `LocalMsgCenter` to be created; the value is
            // discarded.
            var clsLocalMsgCenter = LocalMsgCenter.Instance;
        }

        public static ObvonoDb ObvonoDbInstance(long xmUserId)
        {
            // Zero or negative ids return null and leave the cached database untouched.
            if (xmUserId <= 0) return null;

            lock (xmDbLockobj)
            {
                // Example: the cache holds user 5 and the call asks for user 7. The user-5
                // database is disposed and one at user 7's path is opened. A second call for 7
                // returns that same object.
                if (_obvonoDbInstance == null || _obvonoDbInstance.XmUserId != xmUserId)
                {
                    if (_obvonoDbInstance != null)
                    {
                        _obvonoDbInstance.Dispose();
                    }
                    // The path comes from the device info provider, which needs the application
                    // context.
                    var dbPath = DeviceInfoProviderInstance().UserDbFilePath(xmUserId);
                    _obvonoDbInstance = new ObvonoDb(dbPath, xmUserId, true);
                }

                return _obvonoDbInstance;
            }
        }

        /// <summary>
        /// Runs under the database lock; any failure from Dispose is swallowed, and then the
        /// field keeps the old instance.
        /// </summary>
        public static void LogoutDbInstance()
        {
            lock (xmDbLockobj)
            {
                if (_obvonoDbInstance != null)
                {
                    try
                    {
                        _obvonoDbInstance.Dispose();
                        _obvonoDbInstance = null;
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
        }

        static object _preferenceLck = new object();
        static IPreferenceProvider _PreferenceProvider;
        /// <summary>
        /// Built once under its lock with whatever context is set at that first call.
        /// </summary>
        public static IPreferenceProvider PreferenceProviderInstance()
        {
            lock (_preferenceLck)
            {
                if (_PreferenceProvider == null)
                {
                    _PreferenceProvider = new AndroidPreferenceProvider(_applicationContext);
                }
            }
            

            return _PreferenceProvider;
        }

        public static IGpsProvider CreateGpsProvier()
        {
            // Builds a new GPS provider on each call; nothing is cached.
            return new AndroidGpsProvider(_applicationContext);
        }

        static object mediaObj = new object();
        static IMediaResProvider mediaResProvider;
        public static IMediaResProvider MediaResProvider()
        {
            // Built on first use and then returned from the field.
            if (mediaResProvider == null)
            {
                lock (mediaObj)
                {
                    mediaResProvider = new OosMediaResProvider();
                }
            }
            return mediaResProvider;
        }

        static object dinfoObj = new object();
        static IDeviceInfoProvider _deviceInfoProvider;
        public static IDeviceInfoProvider DeviceInfoProviderInstance()
        {
            if (_deviceInfoProvider == null)
            {
                lock (dinfoObj)
                {
                    _deviceInfoProvider = new DeviceInfoProvider(_applicationContext);
                }
            }
            
            return _deviceInfoProvider;
        }

        public static INetworkManager NetworkManagerInstance()
        {
            // Builds a new network manager on each call.
            return new AndroidNetworkManager(_applicationContext);
        }


        public static void SendBroadCastMsg(int msgType, string message, string chatRec = null)
        {
            Intent intent = new Intent("com.solredex.localmsg.send");
            // Limits delivery to receivers in this app's own package.
            intent.SetPackage(_applicationContext.PackageName);
            intent.PutExtra("MsgType", msgType);
            intent.PutExtra("Msg", message);
            // The "Chat" extra is present only when a value is passed, so receivers must treat it
            // as optional.
            if (chatRec != null)
                intent.PutExtra("Chat", chatRec);
            _applicationContext.SendBroadcast(intent);
        }

        public static void ReportError(Exception ex)
        {
            // Wraps the .NET exception in a Java throwable so the crash-report library can post it
            // as a caught exception. Nothing is rethrown.
            Com.Tencent.Bugly.Crashreport.CrashReport.PostCatchedException(Java.Lang.Throwable.FromException(ex));
        }
    }
}
