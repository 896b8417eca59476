// Binding of the AMap search SDK class com.amap.api.services.route.WalkPath, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Route {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='WalkPath']"
	[global::Android.Runtime.Register ("com/amap/api/services/route/WalkPath", DoNotGenerateAcw=true)]
	public class WalkPath : global::Java.Lang.Object {

		protected WalkPath (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
