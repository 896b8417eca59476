// Stand-in for the AMap (AutoNavi) 2D map SDK, com.amap.api.maps2d: MapView / AMap keep camera, markers,
// listeners and the my-location source in memory; moving the camera raises the camera-change events. A shown
// info window's view sits on the map view (as the SDK draws it over the map).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Com.Amap.Api.Maps2d.Model;

namespace Com.Amap.Api.Maps2d
{
    public class MapView : Android.Widget.FrameLayout
    {
        readonly AMap map = new AMap();

        public MapView(Context context) : base(context) { map.Host = this; }
        public MapView(Context context, IAttributeSet attrs) : base(context, attrs) { map.Host = this; }

        public AMap Map { get { return map; } }

        /// <summary>
        /// OnCreate and OnSaveInstanceState do nothing in this stub; the SDK's MapView builds and
        /// restores its map in onCreate and saves its state in onSaveInstanceState.
        /// </summary>
        public void OnCreate(Bundle savedInstanceState) { }
        public void OnSaveInstanceState(Bundle outState) { }
        /// <summary>As the SDK: the location layer starts with the view and stops with it.</summary>
        public void OnResume() { map.ActivateLocation(true); }
        public void OnPause() { map.ActivateLocation(false); }
        public void OnDestroy() { map.ActivateLocation(false); }
    }

    public class AMap : Java.Lang.Object
    {
        readonly UiSettings uiSettings = new UiSettings();
        readonly List<Marker> markers = new List<Marker>();
        CameraPosition camera = new CameraPosition(new LatLng(39.90923, 116.397428), 10);
        IOnCameraChangeListener cameraListener;
        internal IOnMarkerClickListener MarkerClickListener;
        internal IInfoWindowAdapter InfoWindowAdapter;
        internal MapView Host;
        ILocationSource locationSource;
        bool locationActive;

        public interface IInfoWindowAdapter
        {
            View GetInfoWindow(Marker p0);
            View GetInfoContents(Marker p0);
        }

        public interface IOnCameraChangeListener
        {
            void OnCameraChange(CameraPosition p0);
            void OnCameraChangeFinish(CameraPosition p0);
        }

        public interface IOnMarkerClickListener
        {
            bool OnMarkerClick(Marker p0);
        }

        /// <summary>
        /// No method of this stub's AMap takes this listener, so drag callbacks never fire; the SDK
        /// registers it through setOnMarkerDragListener.
        /// </summary>
        public interface IOnMarkerDragListener
        {
            void OnMarkerDrag(Marker p0);
            void OnMarkerDragEnd(Marker p0);
            void OnMarkerDragStart(Marker p0);
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker) { Handled = handled; Marker = marker; }
            public bool Handled { get; set; }
            public Marker Marker { get; }
        }

        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public UiSettings UiSettings { get { return uiSettings; } }
        public CameraPosition CameraPosition { get { return camera; } }
        /// <summary>
        /// Setting this only records the flag in this stub, and the location source is activated at
        /// the map view's next OnResume. The SDK starts the location layer as soon as it is
        /// enabled.
        /// </summary>
        public bool MyLocationEnabled { get; set; }
        /// <summary>The last fix the location source gave the map.</summary>
        public Android.Locations.Location MyLocation { get; private set; }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options);
            markers.Add(marker);
            return marker;
        }

        public void MoveCamera(CameraUpdate update)
        {
            camera = new CameraPosition(update.Target, update.Zoom);
            cameraListener?.OnCameraChange(camera);
            cameraListener?.OnCameraChangeFinish(camera);
        }

        public void SetOnCameraChangeListener(IOnCameraChangeListener listener) { cameraListener = listener; }
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) { MarkerClickListener = listener; }
        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) { InfoWindowAdapter = adapter; }

        public void SetLocationSource(ILocationSource source)
        {
            ActivateLocation(false);
            locationSource = source;
        }

        internal void ActivateLocation(bool on)
        {
            if (on && !locationActive && MyLocationEnabled && locationSource != null)
            {
                locationActive = true;
                locationSource.Activate(new LocationListener(this));
            }
            else if (!on && locationActive)
            {
                locationActive = false;
                locationSource.Deactivate();
            }
        }

        class LocationListener : Java.Lang.Object, ILocationSourceOnLocationChangedListener
        {
            readonly AMap map;
            public LocationListener(AMap map) { this.map = map; }
            public void OnLocationChanged(Android.Locations.Location location) { map.MyLocation = location; }
        }
    }

    public class UiSettings : Java.Lang.Object
    {
        /// <summary>
        /// Both settings are only stored here and change nothing on screen. The SDK moves the zoom
        /// controls and shows or hides the location button.
        /// </summary>
        public int ZoomPosition { get; set; }
        public bool MyLocationButtonEnabled { get; set; }
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal LatLng Target;
        internal float Zoom;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom)
        {
            return new CameraUpdate { Target = new LatLng(latLng.Latitude, latLng.Longitude), Zoom = zoom };
        }
    }

    public interface ILocationSource
    {
        void Activate(ILocationSourceOnLocationChangedListener p0);
        void Deactivate();
    }

    public interface ILocationSourceOnLocationChangedListener
    {
        void OnLocationChanged(Android.Locations.Location p0);
    }

    public class AMapException : Exception
    {
        public AMapException(string message) : base(message) { }
    }

    public static class AMapUtils
    {
        /// <summary>The AMap navigation app is not installed on this device, as the SDK reports by throwing.</summary>
        public static void OpenAMapNavi(NaviPara para, Context context)
        {
            throw new AMapException("AMap navigation app is not installed");
        }

        /// <summary>The SDK opens the app's download page in a browser; the device stand-in has none, so nothing opens.</summary>
        public static void GetLatestAMapApp(Context context) { }
    }
}

namespace Com.Amap.Api.Maps2d.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal int ResourceId;
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId)
        {
            return new BitmapDescriptor { ResourceId = resourceId };
        }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        internal string Title, Snippet;
        internal bool IsDraggable;
        internal BitmapDescriptor Icon;

        public MarkerOptions InvokePosition(LatLng position) { Position = position; return this; }
        public MarkerOptions InvokeTitle(string title) { Title = title; return this; }
        public MarkerOptions InvokeSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions Draggable(bool draggable) { IsDraggable = draggable; return this; }
        public MarkerOptions InvokeIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        readonly AMap map;
        readonly MarkerOptions options;
        bool infoWindowShown;

        internal Marker(AMap map, MarkerOptions options)
        {
            this.map = map;
            this.options = options;
            Position = options.Position == null ? null : new LatLng(options.Position.Latitude, options.Position.Longitude);
        }

        /// <summary>The marker's position: assigning it moves the marker.</summary>
        public LatLng Position { get; set; }
        public bool IsInfoWindowShown { get { return infoWindowShown; } }
        /// <summary>The view the map's info window adapter gave for the shown window (null: the default window).</summary>
        internal View InfoWindow { get; private set; }

        /// <summary>Asks the map's info window adapter for the window's view, as the SDK does when showing it.</summary>
        public void ShowInfoWindow()
        {
            HideInfoWindow();
            var adapter = map.InfoWindowAdapter;
            InfoWindow = adapter == null ? null : adapter.GetInfoWindow(this) ?? adapter.GetInfoContents(this);
            infoWindowShown = true;
            if (InfoWindow != null && map.Host != null)
                map.Host.AddView(InfoWindow);
        }

        public void HideInfoWindow()
        {
            if (InfoWindow != null && map.Host != null)
                map.Host.RemoveView(InfoWindow);
            infoWindowShown = false;
            InfoWindow = null;
        }
    }

    public class NaviPara : Java.Lang.Object
    {
        public LatLng TargetPoint { get; set; }
    }
}
