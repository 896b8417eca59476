// Binding of the AMap search SDK class com.amap.api.services.route.RouteSearch, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Route {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteSearch']"
	[global::Android.Runtime.Register ("com/amap/api/services/route/RouteSearch", DoNotGenerateAcw=true)]
	public class RouteSearch : global::Java.Lang.Object {

		protected RouteSearch (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteSearch.BusRouteQuery']"
		[global::Android.Runtime.Register ("com/amap/api/services/route/RouteSearch$BusRouteQuery", DoNotGenerateAcw=true)]
		public class BusRouteQuery : global::Java.Lang.Object {

			protected BusRouteQuery (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteSearch.DriveRouteQuery']"
		[global::Android.Runtime.Register ("com/amap/api/services/route/RouteSearch$DriveRouteQuery", DoNotGenerateAcw=true)]
		public class DriveRouteQuery : global::Java.Lang.Object {

			protected DriveRouteQuery (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteSearch.WalkRouteQuery']"
		[global::Android.Runtime.Register ("com/amap/api/services/route/RouteSearch$WalkRouteQuery", DoNotGenerateAcw=true)]
		public class WalkRouteQuery : global::Java.Lang.Object {

			protected WalkRouteQuery (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
