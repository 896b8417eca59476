// Binding of the AMap search SDK class com.amap.api.services.geocoder.GeocodeResult, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Geocoder {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeResult']"
	[global::Android.Runtime.Register ("com/amap/api/services/geocoder/GeocodeResult", DoNotGenerateAcw=true)]
	public class GeocodeResult : global::Java.Lang.Object {

		protected GeocodeResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
