/*
 * Lets the user pick a location on an AMap map and returns it to the caller. The starting point
 * comes from the intent's lat, lng and "province@city@street" address, or from a GPS fix when
 * those are missing. Whenever the map reports a finished camera move, the centre is stored and
 * reverse-geocoded. The answer fills province, city and street and rebuilds the list, with the
 * centre first and nearby points of interest after it. Picking a list entry overwrites the stored
 * fields and moves the marker, and the submit button hands lat, lng and the joined address back
 * with an Ok result.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using System;
using Android.Runtime;
using Java.Interop;
using Com.Amap.Api.Services.Core;
using Com.Amap.Api.Maps2d;
using Com.Amap.Api.Maps2d.Model;
using System.Collections.Generic;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.TransModel;
using Obvono.Shared.Messages;
using Android.Content.PM;

namespace com.solredex.Activitys.HelpMe
{
    [Activity(Theme = "@style/Theme.MyHoloLight", Label = "标记位置", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MarkLocationActivity : ActivityBaseRegClose,
            AMap.IOnMarkerClickListener, AMap.IOnMarkerDragListener, AMap.IOnCameraChangeListener, ILocationSource
    {
        /// <summary>
        /// 地图
        /// </summary>
        private MapView mapView;
        /// <summary>
        /// 地图对象
        /// </summary>
        private AMap aMap;
        private global::Com.Amap.Api.Services.Geocoder.GeocodeSearch geoSearch;

        private ListView lvlocation;
        private Button btnsubmit;
        private TextView tvlocation;
        private LocationAdapter da;
        private LinearLayout linearLayoutInfo;
        private ImageButton back;

        /// <summary>
        /// Single marker shared by every placement; created lazily by MarkerTo and afterwards only
        /// moved.
        /// </summary>
        private Marker _marker;

        private IGpsProvider _gps;

        string xmUserName;
        long xmUserId;
        string xmUserHeader;

        /// <summary>
        /// Current selection; filled from the intent, the GPS fix, the reverse geocode and list
        /// clicks, whichever came last, and read by the submit button.
        /// </summary>
        string province;
        string city;
        string street;
        double lat;
        double lng;
        /// <summary>
        /// Listener the map hands over in Activate; given each GPS fix so the map can draw the
        /// user's position, and cleared in Deactivate and OnDestroy.
        /// </summary>
        ILocationSourceOnLocationChangedListener _mListener;
        public MarkLocationActivity() : base() { }
        public MarkLocationActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MarkLocationLayout);

            mapView = FindViewById<MapView>(Resource.Id.map);
            geoSearch = new Com.Amap.Api.Services.Geocoder.GeocodeSearch(this);

            aMap = mapView.Map;
            aMap.SetOnMarkerClickListener(this);
            aMap.SetOnCameraChangeListener(this);
            geoSearch.RegeocodeSearched += geoSearch_RegeocodeSearched;
            //设置zoomcontrols 不要在右边
            aMap.UiSettings.ZoomPosition = 1;
            // The map uses this activity as its location source, so the my-location button goes
            // through Activate and the GPS provider below.
            aMap.MyLocationEnabled = true;

            aMap.UiSettings.MyLocationButtonEnabled = true;
            aMap.SetLocationSource(this);
            _gps = ComponentManager.CreateGpsProvier();
            _gps.GetLocationCompleted += _gps_GetLocationCompleted;

            // Views must be found before Init writes to tvlocation and before RegEvent subscribes
            // to their events.
            InitView();
            Init(bundle);
            RegEvent();
            InitData();
        }

        private void InitView()
        {
            lvlocation = FindViewById<ListView>(Resource.Id.lvlocation);
            btnsubmit = FindViewById<Button>(Resource.Id.btnsubmit);
            tvlocation = FindViewById<TextView>(Resource.Id.tvlocation);
            linearLayoutInfo = FindViewById<LinearLayout>(Resource.Id.linearLayoutInfo);
            linearLayoutInfo.Visibility = ViewStates.Gone;
            back = FindViewById<ImageButton>(Resource.Id.xmtitle_back);
        }

        private void InitData()
        {
        }

        private void RegEvent()
        {
            lvlocation.ItemClick += lvlocation_ItemClick;
            btnsubmit.Click += btnsubmit_Click;
            back.Click += back_Click;
        }

        void back_Click(object sender, System.EventArgs e)
        {
            Finish();
        }

        void btnsubmit_Click(object sender, System.EventArgs e)
        {
            // Only a complete selection is returned: lat 30.2, lng 120.1 with province P, city C
            // and street S gives the address "P@C@S"; if any part is zero or empty the activity
            // closes as canceled instead.
            if (lat != 0 && lng != 0 && !string.IsNullOrEmpty(province) && !string.IsNullOrEmpty(city) && !string.IsNullOrEmpty(street))
            {
                Intent intent = new Intent();
                intent.PutExtra("lat", lat);
                intent.PutExtra("lng", lng);
                intent.PutExtra("address", province + "@" + city + "@" + street);
                XmFinish(true, intent);
            }
            else
            {
                XmFinish(false);
            }
        }

        void lvlocation_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the map centre built in the geocode handler; later positions are
            // points of interest in the order the geocoder returned them.
            da.SetChoose(e.Position);
            var pi = da.locationlist[e.Position];
            province = pi.Province;
            city = pi.City;
            // Falls back to the entry's Title when it carries no street.
            if (!string.IsNullOrEmpty(pi.Street))
                street = pi.Street;
            else
                street = pi.Title;
            lat = pi.Lat;
            lng = pi.Lng;
            tvlocation.Text = province + "·" + city + "·" + street;
            tvlocation.Visibility = ViewStates.Visible;
            MarkerTo(new LatLng(lat, lng));
        }

        private void Init(Bundle bundle)
        {
            lat = Intent.GetDoubleExtra("lat", 0);
            lng = Intent.GetDoubleExtra("lng", 0);
            var address = Intent.GetStringExtra("address");
            // The address needs an '@' after its first character and is expected to hold three
            // parts: province, city and street.
            if (address != null && address.IndexOf('@') > 0)
            {
                string[] arrAddress = address.Split('@');
                province = arrAddress[0];
                city = arrAddress[1];
                street = arrAddress[2];
            }

            // With a stored point and street the marker goes straight there; otherwise a GPS fix
            // is requested and its handler places the marker.
            if (lat != 0 && lng != 0 && !string.IsNullOrEmpty(street))
            {
                tvlocation.Text = province + "·" + city + "·" + street;
                LatLng location = new LatLng(lat, lng);
                MarkerTo(location);
            }
            else
            {
                _gps.GetLocation(true, false);
            }
            // The MapView is given the saved state only at the end of Init, after the first marker
            // has been placed.
            mapView.OnCreate(bundle);
        }

        private Marker CreateMarker(LatLng location)
        {
            MarkerOptions markerOptions = new MarkerOptions();
            markerOptions.InvokePosition(location);
            markerOptions.InvokeTitle("位置");

            // The snippet is the street known when the marker is created; later moves do not
            // change it.
            markerOptions.InvokeSnippet(street);
            markerOptions.Draggable(true);
            BitmapDescriptor bitmapDescriptor = BitmapDescriptorFactory.FromResource(Resource.Drawable.map_bomb_blue);
            markerOptions.InvokeIcon(bitmapDescriptor);
            return aMap.AddMarker(markerOptions);
        }

        private void MarkerTo(LatLng location)
        {
            if (_marker == null)
                _marker = CreateMarker(location);
            else
            {
                // The marker is moved by assigning a new position to it.
                _marker.Position = location;
            }
            // Centres the camera on the point at zoom level 16.
            var update = CameraUpdateFactory.NewLatLngZoom(location, 16);
            aMap.MoveCamera(update);
        }

        void _gps_GetLocationCompleted(object sender, LocationEventArgs e)
        {
            // A fix counts only when the provider reports success and supplies a location; its
            // coordinates become the current selection.
            if (e.LocationedSucess && e.SourceLocation != null)
            {
                var loca = (e.SourceLocation as Android.Locations.Location);
                var latlng = new LatLng(loca.Latitude, loca.Longitude);
                lat = latlng.Latitude;
                lng = latlng.Longitude;
                MarkerTo(latlng);
                // Forwarding the fix lets the map draw the my-location indicator; the listener is
                // null before Activate and after Deactivate.
                if (_mListener != null)
                    _mListener.OnLocationChanged(e.SourceLocation as Android.Locations.Location);
            }
            else
            {
                Action failAction = () => { Toast.MakeText(this, "定位失败", ToastLength.Short).Show(); };
                // The failure toast is posted through XmRunOnUiThread, so it is skipped once the
                // activity is being destroyed.
                XmRunOnUiThread(failAction);
            }
        }

        #region AMap.IOnMarkerDragListener
        public void OnMarkerDrag(Marker p0)
        {
        }

        public void OnMarkerDragEnd(Marker p0)
        {
            ComponentManager.Logger.Info("MarkLocaltion", "OnMarkerDragEnd");
        }

        public void OnMarkerDragStart(Marker p0)
        {
            ComponentManager.Logger.Info("MarkLocaltion", "OnMarkerDragStart");
        }
        #endregion AMap.IOnMarkerDragListener
        #region AMap.IOnMarkerClickListener

        public bool OnMarkerClick(Marker p0)
        {
            if (!p0.IsInfoWindowShown)
            {
                p0.ShowInfoWindow();
            }
            else
            {
                p0.HideInfoWindow();
            }
            // Returning true consumes the click, so only the toggle above changes the info window.
            return true;
        }
        #endregion AMap.IOnMarkerClickListener
        #region LifeCycle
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
        #endregion LifeCycle
        protected override void OnDestroy()
        {
            // Base teardown runs first, unregistering from the message center and marking the
            // activity destroyed; the GPS handler is then detached before the provider is
            // disposed.
            base.OnDestroy();
            _mListener = null;
            if (_gps != null)
            {
                _gps.GetLocationCompleted -= _gps_GetLocationCompleted;
                _gps.Dispose();
            }
            mapView.OnDestroy();
        }

        #region AMap.IOnCameraChangeListener

        public void OnCameraChange(CameraPosition p0)
        {
            if (_marker == null)
                return;
            // Keeps the marker on the camera target while the map is being panned, so it marks the
            // centre that OnCameraChangeFinish later geocodes.
            _marker.Position = p0.Target;
        }
        #endregion AMap.IOnCameraChangeListener

        void geoSearch_RegeocodeSearched(object sender, Com.Amap.Api.Services.Geocoder.GeocodeSearch.RegeocodeSearchedEventArgs e)
        {
            List<LocationItem> datasource = new List<LocationItem>();
            var ad = e.P0.RegeocodeAddress;
            province = ad.Province;
            city = ad.City;
            // Province and city are stripped out of the full address so the street part does not
            // repeat them; an empty province or city name is skipped.
            street = ad.FormatAddress;
            // A formatted address "PCStreet 1" with province "P" and city "C" leaves "Street 1";
            // Replace removes every occurrence, not only the leading one.
            if (!string.IsNullOrEmpty(province))
                street = street.Replace(province, "");
            if (!string.IsNullOrEmpty(city))
                street = street.Replace(city, "");
            tvlocation.Text = tvlocation.Text = province + "·" + city + "·" + street;
            // The first list entry is the centre point itself; it carries the centre's Lat/Lng.
            LocationItem lct = new LocationItem("位置", street);
            lct.Province = province;
            lct.City = city;
            lct.Lat = lat;
            lct.Lng = lng;
            datasource.Add(lct);
            foreach (PoiItem item in ad.Pois)
            {
                LocationItem pl = new LocationItem(item.Title, item.Snippet);
                pl.Province = province;
                pl.City = city;
                pl.Lat = item.LatLonPoint.Latitude;
                pl.Lng = item.LatLonPoint.Longitude;
                datasource.Add(pl);
            }
            linearLayoutInfo.Visibility = ViewStates.Gone;
            // Each result replaces the adapter, so lvlocation_ItemClick indexes the latest list.
            da = new LocationAdapter(this, datasource);
            lvlocation.Adapter = da;
        }

        public void OnCameraChangeFinish(CameraPosition p0)
        {
            // The centre is stored before the query is sent, so the first list entry, built from
            // lat and lng, gets the coordinates that were sent.
            lat = p0.Target.Latitude;
            lng = p0.Target.Longitude;
            var point = new global::Com.Amap.Api.Services.Core.LatLonPoint(p0.Target.Latitude, p0.Target.Longitude);
            // Reverse geocode around the centre with a radius of 200; the answer arrives later in
            // geoSearch_RegeocodeSearched.
            var regQuery = new Com.Amap.Api.Services.Geocoder.RegeocodeQuery(point, 200, "autonavi");
            geoSearch.GetFromLocationAsyn(regQuery);
        }
        #region ILocationSource
        public void Activate(ILocationSourceOnLocationChangedListener p0)
        {
            if (_mListener == null)
                _mListener = p0;
            // Removing before adding keeps a single subscription even if the map calls Activate
            // more than once.
            _gps.GetLocationCompleted -= _gps_GetLocationCompleted;
            _gps.GetLocationCompleted += _gps_GetLocationCompleted;
            _gps.GetLocation(true, false);
        }

        public void Deactivate()
        {
            _mListener = null;
            // Unsubscribes; a later Activate call subscribes again.
            _gps.GetLocationCompleted -= _gps_GetLocationCompleted;
        }

        #endregion ILocationSource
    }
}
