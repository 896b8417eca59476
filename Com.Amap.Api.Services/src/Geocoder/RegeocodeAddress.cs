// Binding of the AMap search SDK class com.amap.api.services.geocoder.RegeocodeAddress, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Geocoder {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='RegeocodeAddress']"
	[global::Android.Runtime.Register ("com/amap/api/services/geocoder/RegeocodeAddress", DoNotGenerateAcw=true)]
	public sealed class RegeocodeAddress : global::Java.Lang.Object {

		/// <summary>
		/// A JNI class cache for RegeocodeAddress, filled on the first read of class_ref.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/amap/api/services/geocoder/RegeocodeAddress", ref java_class_handle);
			}
		}

		/// <summary>
		/// These overrides serve the Java.Lang.Object base. The getters in this class never compare
		/// against ThresholdType.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RegeocodeAddress); }
		}

		/// <summary>
		/// The class is sealed and this constructor is internal, so code outside this assembly
		/// cannot subclass or construct it. Instances are obtained by wrapping an existing Java
		/// reference.
		/// </summary>
		internal RegeocodeAddress (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_getCity;
		public unsafe string City {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='RegeocodeAddress']/method[@name='getCity' and count(parameter)=0]"
			[Register ("getCity", "()Ljava/lang/String;", "")]
			get {
				// Because the class is sealed, GetType() is always RegeocodeAddress. Each getter
				// here therefore calls its Java method virtually, without the subclass branch the
				// other bindings carry.
				if (id_getCity == IntPtr.Zero)
					id_getCity = JNIEnv.GetMethodID (class_ref, "getCity", "()Ljava/lang/String;");
				// Converts the Java string result to a .NET string and releases the local
				// reference it came in.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getCity), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getFormatAddress;
		public unsafe string FormatAddress {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='RegeocodeAddress']/method[@name='getFormatAddress' and count(parameter)=0]"
			[Register ("getFormatAddress", "()Ljava/lang/String;", "")]
			get {
				// Lazy ID lookup as in City; the Java method name is getFormatAddress.
				if (id_getFormatAddress == IntPtr.Zero)
					id_getFormatAddress = JNIEnv.GetMethodID (class_ref, "getFormatAddress", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getFormatAddress), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getPois;
		public unsafe global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Core.PoiItem> Pois {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='RegeocodeAddress']/method[@name='getPois' and count(parameter)=0]"
			[Register ("getPois", "()Ljava/util/List;", "")]
			get {
				// The JNI signature only says java.util.List. The PoiItem element type comes from
				// this binding's declaration, not from anything JNI checks.
				if (id_getPois == IntPtr.Zero)
					id_getPois = JNIEnv.GetMethodID (class_ref, "getPois", "()Ljava/util/List;");
				// FromJniHandle wraps the returned list reference as an IList<PoiItem>, taking
				// ownership of the local reference through TransferLocalRef.
				return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Core.PoiItem>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getPois), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getProvince;
		public unsafe string Province {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='RegeocodeAddress']/method[@name='getProvince' and count(parameter)=0]"
			[Register ("getProvince", "()Ljava/lang/String;", "")]
			get {
				// Lazy ID lookup as in City; the Java method name is getProvince.
				if (id_getProvince == IntPtr.Zero)
					id_getProvince = JNIEnv.GetMethodID (class_ref, "getProvince", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getProvince), JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
