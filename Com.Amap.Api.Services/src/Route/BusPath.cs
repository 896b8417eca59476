// Binding of the AMap search SDK class com.amap.api.services.route.BusPath, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Route {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='BusPath']"
	[global::Android.Runtime.Register ("com/amap/api/services/route/BusPath", DoNotGenerateAcw=true)]
	public class BusPath : global::Java.Lang.Object {

		protected BusPath (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
