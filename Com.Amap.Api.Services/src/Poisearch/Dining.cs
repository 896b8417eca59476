// Binding of the AMap search SDK class com.amap.api.services.poisearch.Dining, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Poisearch {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='Dining']"
	[global::Android.Runtime.Register ("com/amap/api/services/poisearch/Dining", DoNotGenerateAcw=true)]
	public class Dining : global::Java.Lang.Object {

		protected Dining (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
