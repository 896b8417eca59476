// Binding of the Java interface com.privaren.android.Animation, written in the generator's form (no invoker: nothing wraps a Java-side animation here).
using System;
using Android.Runtime;

namespace Com.Privaren.Android {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.privaren.android']/interface[@name='Animation']"
	[Register ("com/privaren/android/Animation", DoNotGenerateAcw=true)]
	public partial interface IAnimation : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/interface[@name='Animation']/method[@name='update' and count(parameter)=2 and parameter[1][@type='com.privaren.android.GestureImageView'] and parameter[2][@type='long']]"
		[Register ("update", "(Lcom/privaren/android/GestureImageView;J)Z", "")]
		bool Update (global::Com.Privaren.Android.GestureImageView p0, long p1);
	}
}
