// Binding of the AMap search SDK class com.amap.api.services.geocoder.GeocodeAddress, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Geocoder {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeAddress']"
	[global::Android.Runtime.Register ("com/amap/api/services/geocoder/GeocodeAddress", DoNotGenerateAcw=true)]
	public class GeocodeAddress : global::Java.Lang.Object {

		protected GeocodeAddress (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
