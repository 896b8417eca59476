// Binding of the AMap search SDK class com.amap.api.services.route.DrivePath, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Route {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='DrivePath']"
	[global::Android.Runtime.Register ("com/amap/api/services/route/DrivePath", DoNotGenerateAcw=true)]
	public class DrivePath : global::Java.Lang.Object {

		protected DrivePath (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
