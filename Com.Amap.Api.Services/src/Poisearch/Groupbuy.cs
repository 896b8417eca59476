// Binding of the AMap search SDK class com.amap.api.services.poisearch.Groupbuy, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Poisearch {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='Groupbuy']"
	[global::Android.Runtime.Register ("com/amap/api/services/poisearch/Groupbuy", DoNotGenerateAcw=true)]
	public class Groupbuy : global::Java.Lang.Object {

		protected Groupbuy (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
