// Binding of the AMap search SDK class com.amap.api.services.poisearch.Hotel, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Poisearch {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='Hotel']"
	[global::Android.Runtime.Register ("com/amap/api/services/poisearch/Hotel", DoNotGenerateAcw=true)]
	public class Hotel : global::Java.Lang.Object {

		protected Hotel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
