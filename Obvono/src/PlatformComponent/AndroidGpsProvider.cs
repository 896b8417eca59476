/*
 * Wraps the AMap location library as the app's position source, reporting fixes through
 * GetLocationCompleted and caching the last fix per logged-in user in the preference store.
 * GetLocation chooses between answering from that cache, starting a fresh request, or both.
 * StartLocation registers this object as listener and, for waiting requests, arms a 10-second
 * timer. OnLocationChanged or LocationTimeOut ends a request, and each stops the timer, switches
 * GPS off and removes the listener. _isInWorking and _returnAsync carry the request state between
 * these calls.
 */
using System;
using System.Text;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.App;
using Obvono.TransModel;
using Obvono.Core;
using Obvono.Shared.Core;
using Obvono.AndroidDriver;
using System.Threading;

namespace Obvono.PlatformComponent
{
    class AndroidGpsProvider : Java.Lang.Object, IGpsProvider, Com.Amap.Api.Location.IAMapLocationListener, ILocationListener
    {
        private Android.Content.Context _context;

        private Com.Amap.Api.Location.LocationManagerProxy _managerProxy;

        public AndroidGpsProvider(Android.Content.Context ct)
        {
            _context = ct;
            _managerProxy = Com.Amap.Api.Location.LocationManagerProxy.GetInstance(ct);
        }

        System.Threading.Timer _timer;
        /// <summary>
        /// Set by StartLocation and cleared by a result or a timeout; while it is set, GetLocation
        /// answers from cache instead of starting another request.
        /// </summary>
        Boolean _isInWorking = false;
        /// <summary>
        /// True for background refreshes, whose result updates the cache without raising the event
        /// because the caller already got the cached fix.
        /// </summary>
        Boolean _returnAsync = false;
        public void GetLocation(bool needAddress = false, bool requestAsync = true)
        {
            if (!requestAsync) //需要同步方式，该方式很少，一般只有启动
            {
                StartLocation(false);
                return;
            }
            // The user id stored under LoginXmUserId in the shared store (id 0) selects whose
            // last-fix time is read; a missing or unparsable value counts as no cached fix.
            var lastTime = ComponentManager.PreferenceProviderInstance().GetString("LastLocationTime", ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0));
            DateTime baseTie;
            if (!String.IsNullOrEmpty(lastTime) && DateTime.TryParse(lastTime, out baseTie))//有上次的数据
            {
                if (_isInWorking)//正在工作当中
                {
                    ReturnLastLocation();//取消
                    return;
                }
                // Example: a fix saved 12 minutes ago plus 10 minutes is still before now, so it
                // is stale and a waiting request runs; its result, or the cache on timeout, is
                // what gets reported.
                if (baseTie.AddMinutes(10) < DateTime.UtcNow)
                {
                    StartLocation(false); //直接开始同步
                }
                else
                {
                    // Fresh cache: it is reported at once, then refreshed in the background
                    // without a second event.
                    ReturnLastLocation();
                    StartLocation(true);//异步
                }
                return;
            }
            // No usable cached time: start a waiting request unless one is already running;
            // otherwise report what is stored, which is a failed result if nothing is.
            if (!_isInWorking)
            {
                StartLocation(false);
                return;
            }
            
            ReturnLastLocation();
        }

        private void StartLocation(Boolean isAsync)
        {
            _isInWorking = true;
            this._returnAsync = isAsync;
            _managerProxy.RequestLocationData("lbs", -1, 15, this);
            _managerProxy.SetGpsEnable(true);
            if (!isAsync) //同步方式，添加超时
            {
               // Background requests get no timer and stay in progress until OnLocationChanged
               // runs; this timer fires after 10 seconds and LocationTimeOut stops it on its first
               // run.
               this._timer = new Timer(LocationTimeOut, null, 10 * 1000, 10 * 1000);
            }
        }

        private void LocationTimeOut(Object state)
        {
            if (this._timer != null)
            {
                this._timer.Change(-1, 0);
                this._timer = null;
            }
            // Acts only if no result arrived first, ending the request the way OnLocationChanged
            // does and reporting the cached fix.
            if (this._isInWorking) //超时还木有结果，返回上次结果
            {
                _managerProxy.RemoveUpdates(this);
                this._isInWorking = false;
                _managerProxy.SetGpsEnable(false);
                ReturnLastLocation();
            }
        }

        public Boolean LocationIsOpened()
        {
            var gpsEnable = Android.Provider.Settings.Secure.IsLocationProviderEnabled(_context.ContentResolver, LocationManager.GpsProvider);
            return gpsEnable;
        }

        public event EventHandler<TransModel.LocationEventArgs> GetLocationCompleted;

        /// <summary>
        /// Reports the logged-in user's stored fix with a null sender, and only when there are
        /// subscribers. Success needs both the stored flag and a LocationWs84 value; with nothing
        /// stored, a new failed LocationEventArgs is sent.
        /// </summary>
        private void ReturnLastLocation()
        {
            if (GetLocationCompleted != null)
            {
                Obvono.TransModel.LocationEventArgs args = null;
                var pref = ComponentManager.PreferenceProviderInstance();
                var xmuserId = pref.GetInt64("LoginXmUserId", 0);
                var lastLocationJsonStr = pref.GetString("LastLocationEventArgs", xmuserId);
                if (!String.IsNullOrEmpty(lastLocationJsonStr))
                {
                    args = lastLocationJsonStr.ToObject<LocationEventArgs>(true);
                    if (args.LocationedSucess && args.LocationWs84 != null)
                    {
                        args.LocationedSucess = true;
                    }
                    else
                    {
                        args.LocationedSucess = false;
                    }
                }
                else
                {
                    args = new LocationEventArgs();
                    args.LocationedSucess = false;
                }
                GetLocationCompleted(null, args);
            }
        }

        /// <summary>
        /// Tearing down first leaves _isInWorking false, so a timer callback that runs afterwards
        /// does nothing.
        /// </summary>
        public void OnLocationChanged(Com.Amap.Api.Location.AMapLocation p0)
        {
            if (this._timer != null)
            {
                this._timer.Change(-1, 0);
                this._timer = null;
            }
            this._isInWorking = false;
            _managerProxy.SetGpsEnable(false);
            _managerProxy.RemoveUpdates(this);
            // A fix is taken when there is no exception or when its ErrorCode is 0.
            if (p0.AMapException == null || (p0.AMapException != null && p0.AMapException.ErrorCode == 0))
            {
                Obvono.TransModel.LocationEventArgs arg = new TransModel.LocationEventArgs();
                arg.LocationedSucess = true;
                // Address fields are copied only when an address came back, and in that case
                // CountryCode is set to the fixed "86".
                if (!String.IsNullOrEmpty(p0.Address))
                {
                    arg.City = p0.City;
                    arg.CityCode = p0.CityCode;
                    arg.Country = p0.Country;
                    arg.CountryCode = "86";
                    arg.FullAddress = p0.Address;
                    arg.District = p0.District;
                    arg.Road = p0.Road;
                    arg.Street = p0.Street;
                    arg.Province = p0.Province;
                }
                // Coordinates go through GpsHelper.gcj_To_Gps84 and are stored as LocationWs84,
                // the value that the cache readers return.
                arg.LocationWs84 = GpsHelper.gcj_To_Gps84(p0.Latitude, p0.Longitude);
                arg.SourceLocation = p0;
                var preference = ComponentManager.PreferenceProviderInstance();
                var xmuserId = preference.GetInt64("LoginXmUserId", 0);
                preference.SaveString("LastLocationEventArgs", arg.ToJson(), xmuserId);
                // The UTC time saved here is what GetLocation's 10-minute check parses.
                preference.SaveString("LastLocationTime", Convert.ToString(DateTime.UtcNow), xmuserId);
                if (!this._returnAsync && GetLocationCompleted != null)
                {
                    this.GetLocationCompleted(null, arg);
                }
            }
            else if (!this._returnAsync)
            {
                // A failed waiting request falls back to the cache; a failed background request
                // raises nothing.
                ReturnLastLocation();
            }
        }

        /// <summary>
        /// These platform callbacks are empty; results arrive only through the AMap overload.
        /// </summary>
        public void OnLocationChanged(Android.Locations.Location location)
        {
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        /// <summary>
        /// Reads the cache only and starts no request.
        /// </summary>
        public Obvono.TransModel.Location2D GetLastLocation()
        {
            var pref = ComponentManager.PreferenceProviderInstance();
            var xmuserId = pref.GetInt64("LoginXmUserId", 0);
            var lastLocationJsonStr = pref.GetString("LastLocationEventArgs", xmuserId);
            if (String.IsNullOrEmpty(lastLocationJsonStr))
            {
                return new Location2D();
            }
            return lastLocationJsonStr.ToObject<LocationEventArgs>(true).LocationWs84;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (this._managerProxy != null)
                {
                    this._managerProxy.RemoveUpdates(this);
                    this._managerProxy.SetGpsEnable(false);
                }
            }
        }
    }
}
