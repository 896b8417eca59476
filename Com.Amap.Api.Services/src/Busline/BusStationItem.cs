// Binding of the AMap search SDK class com.amap.api.services.busline.BusStationItem, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Busline {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusStationItem']"
	[global::Android.Runtime.Register ("com/amap/api/services/busline/BusStationItem", DoNotGenerateAcw=true)]
	public class BusStationItem : global::Java.Lang.Object {

		protected BusStationItem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
