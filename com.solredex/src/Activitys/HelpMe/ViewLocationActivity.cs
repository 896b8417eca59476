/*
 * Shows one fixed location on an AMap map with a custom info window and offers navigation to it.
 * Init reads lat, lng, the head image and an "a@b@c" address from the intent extras, then centres
 * the map there at zoom 16. It drops a non-draggable marker and opens its info window, whose
 * navigate area calls back into NaviTo. The activity is also the map's location source: each
 * Activate requests one GPS fix and forwards it to the map.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.solredex.controls;
using Com.Amap.Api.Maps2d;
using Com.Amap.Api.Maps2d.Model;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Display;
using System;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.PlatformComponent;
using Obvono.TransModel;

namespace com.solredex.Activitys.HelpMe
{
    [Activity(Theme = "@style/Theme.MyHoloLight", Label = "查看地图", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ViewLocationActivity : ActivityBaseRegClose, ILocationSource
    {
        private MapView mapView;
        private AMap aMap;
        DisplayImageOptions options;
        /// <summary>
        /// Target point for NaviTo; stays null when the intent carried no coordinates.
        /// </summary>
        LatLng tolocation;
        ImageButton ib_back;
        IGpsProvider gpsProvider;
        ILocationSourceOnLocationChangedListener _mListener;

        public ViewLocationActivity() : base() { }
        public ViewLocationActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            gpsProvider = ComponentManager.CreateGpsProvier();
            SetContentView(Resource.Layout.ViewLocationLayout);
            mapView = FindViewById<MapView>(Resource.Id.map);
            ib_back = FindViewById<ImageButton>(Resource.Id.ib_back);
            ib_back.Click += ib_back_Click;
            aMap = mapView.Map;
            //设置可显示定位按钮
            aMap.MyLocationEnabled = true;
            aMap.UiSettings.MyLocationButtonEnabled = true;
            aMap.SetLocationSource(this);
            Android.OS.Bundle extras = Intent.Extras;
            Init(extras);
        }

        void ib_back_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void Init(Bundle bundle)
        {
            // Image options for the head picture in the info window: corner radius 30, a stub and
            // a failure image, memory and disk caching, RGB 565 bitmaps and a 100 ms delay before
            // loading.
            options = new DisplayImageOptions.Builder()
            .Displayer(new RoundedBitmapDisplayer(30))
            .ShowStubImage(Resource.Drawable.obvono_login)
            .ShowImageOnFail(Resource.Drawable.obvono_login)
            .CacheInMemory(true)
            .CacheOnDisc(true)
            .BitmapConfig(Bitmap.Config.Rgb565)
            .DelayBeforeLoading(100)
            .Build();
            var lat = bundle.GetDouble("lat", -1);
            var lng = bundle.GetDouble("lng", -1);
            // -1 marks a missing coordinate; unless both are present, no marker or info window is
            // set up.
            if (lat == -1 || lng == -1)
                return;
            var username = bundle.GetString("username");
            var userid = bundle.GetLong("userid");
            var headerimg = bundle.GetString("headimg");
            var address = bundle.GetString("address");
            string street = "", formatAddress = "";
            // The address "a@b@c" gives the title "a·b" and the address line "c"; with fewer than
            // three parts both stay empty.
            if (address != null)
            {
                string[] arr = address.Split('@');
                if (arr.Length > 2)
                {
                    street = arr[0] + "·" + arr[1];
                    formatAddress = arr[2];
                }
            }

            XmViewInfoWindowAdapter adapter = new XmViewInfoWindowAdapter(this, username, userid, headerimg, street, formatAddress, options);
            aMap.SetInfoWindowAdapter(adapter); // 设置自定义InfoWindow样式
            LatLng latLng = new LatLng(lat, lng);
            tolocation = latLng;
            var update = CameraUpdateFactory.NewLatLngZoom(latLng, 16);
            aMap.MoveCamera(update);

            MarkerOptions markerOptions = new MarkerOptions();
            markerOptions.InvokePosition(latLng);
            markerOptions.InvokeTitle("");
            markerOptions.InvokeSnippet("");
            markerOptions.Draggable(false);
            BitmapDescriptor bitmapDescriptor = BitmapDescriptorFactory.FromResource(Resource.Drawable.position_marker2);
            markerOptions.InvokeIcon(bitmapDescriptor);
            Marker maker = aMap.AddMarker(markerOptions);
            // Tapping the marker toggles its info window; the window is also opened straight away
            // so it is visible on arrival.
            aMap.MarkerClick += (param0, param1) =>
            {
                if (maker.IsInfoWindowShown)
                {
                    maker.HideInfoWindow();
                }
                else
                {
                    maker.ShowInfoWindow();
                }
            }; maker.ShowInfoWindow();

            mapView.OnCreate(bundle);
        }


        public void NaviTo()
        {
            NaviPara para = new NaviPara();
            para.TargetPoint = tolocation;
            // Any exception from launching navigation is taken to mean the navigation app is
            // absent, and the user is offered a download.
            try
            {
                AMapUtils.OpenAMapNavi(para, this);
            }
            catch
            {
                MessageBox box = new MessageBox(this);
                box.ShowTwoChoiceDialog("温馨提醒", "您的手机没有安装 高德导航软件\r\n要立刻去下载安装吗？", "下载安装", "稍候安装", () =>
                {
                    AMapUtils.GetLatestAMapApp(this);
                });
            }
        }
        protected override void OnResume()
        {
            base.OnResume();
            mapView.OnResume();
        }
        protected override void OnPause()
        {
            base.OnPause();
            mapView.OnPause();
        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            mapView.OnSaveInstanceState(outState);
        }

        protected override void OnDestroy()
        {
            // The map view and GPS provider are torn down after the base class has unregistered
            // and marked the activity destroyed.
            base.OnDestroy();
            mapView.OnDestroy();
            if (gpsProvider != null)
                gpsProvider.Dispose();
            _mListener = null;
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Back closes the activity without setting a result.
            if (keyCode == Keycode.Back)
            {
                Finish();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        #region ILocationSource

        public void Activate(ILocationSourceOnLocationChangedListener p0)
        {
            // Only the first listener is kept; a later one passed while one is held is ignored.
            if (_mListener == null)
                _mListener = p0;
            gpsProvider.GetLocationCompleted += ViewLocationActivity_GetLocationCompleted;
            // Each Activate adds the completion handler and requests a fix; the handler removes
            // itself, so each subscription serves one result.
            gpsProvider.GetLocation(false, true);
        }

        void ViewLocationActivity_GetLocationCompleted(object sender, LocationEventArgs e)
        {
            gpsProvider.GetLocationCompleted -= ViewLocationActivity_GetLocationCompleted;
            // The fix is forwarded only on success with a listener present; in every other case,
            // including success after Deactivate, the failure toast is shown.
            if (_mListener != null && e.LocationedSucess)
                _mListener.OnLocationChanged(e.SourceLocation as Android.Locations.Location);
            else
            {
                Action failAction = () => { Toast.MakeText(this, "定位失败", ToastLength.Short).Show(); };
                XmRunOnUiThread(failAction);
            }
        }

        public void Deactivate()
        {
            _mListener = null;
            gpsProvider.GetLocationCompleted -= ViewLocationActivity_GetLocationCompleted;
        }
        #endregion ILocationSource
    }

    /// <summary>
    /// Builds the marker's info window from the head image, a title and an address line, and wires
    /// its navigate area to the activity.
    /// </summary>
    public class XmViewInfoWindowAdapter : Java.Lang.Object, AMap.IInfoWindowAdapter
    {
        ViewLocationActivity context;
        private string userhead;
        private string address;
        string _title;
        private View view;
        DisplayImageOptions option;

        #region ViewInfoWindowADAPTER
        public XmViewInfoWindowAdapter(ViewLocationActivity context, string userName, long userId, string userHeader, string title, string address, DisplayImageOptions options)
        {
            this.context = context;
            this.userhead = userHeader;
            this.address = address;
            option = options;
            _title = title;
        }
        #endregion ViewInfoWindowADAPTER

        /// <summary>
        /// Returning null here while GetInfoWindow returns a view lets the custom layout replace
        /// the whole default window.
        /// </summary>
        public View GetInfoContents(Marker p0)
        {
            return null;
        }

        public View GetInfoWindow(Marker p0)
        {
            // A fresh view is inflated on every call, and its navigate area gets its own click
            // handler.
            view = context.LayoutInflater.Inflate(Resource.Layout.MapItemLayout, null);
            ImageView header = view.FindViewById<ImageView>(Resource.Id.maphead);
            TextView tvtitle = view.FindViewById<TextView>(Resource.Id.maptitle);
            TextView tvaddrs = view.FindViewById<TextView>(Resource.Id.mapaddress);
            // Loads the head image at 60 by 60 using the rounded options from the activity.
            XmImageLoader.XmInstance.DisplayPhoto(userhead, header, option, 60, 60);
            tvaddrs.Text = address;
            tvtitle.Text = _title;
            LinearLayout linearLayoutNavigate = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutNavigate);
            linearLayoutNavigate.Click += layoutnavito_Click;
            return view;
        }

        void layoutnavito_Click(object sender, EventArgs e)
        {
            context.NaviTo();
        }
    }
}
