// Binding of the AMap search SDK class com.amap.api.services.core.PoiItem, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Core {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.core']/class[@name='PoiItem']"
	[global::Android.Runtime.Register ("com/amap/api/services/core/PoiItem", DoNotGenerateAcw=true)]
	public class PoiItem : global::Java.Lang.Object {

		/// <summary>
		/// A JNI class cache for PoiItem, filled on the first read of class_ref and reused after
		/// that.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/amap/api/services/core/PoiItem", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType below, this lets each getter tell a plain PoiItem from a
		/// managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (PoiItem); }
		}

		/// <summary>
		/// The runtime calls this when a Java PoiItem reference needs a managed wrapper, for
		/// example an element read from RegeocodeAddress.Pois.
		/// </summary>
		protected PoiItem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_getLatLonPoint;
		public unsafe global::Com.Amap.Api.Services.Core.LatLonPoint LatLonPoint {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.core']/class[@name='PoiItem']/method[@name='getLatLonPoint' and count(parameter)=0]"
			[Register ("getLatLonPoint", "()Lcom/amap/api/services/core/LatLonPoint;", "")]
			get {
				// Lazy lookup: a zero field means getLatLonPoint has not been resolved yet. The
				// signature string must name the Java return type exactly, or the lookup fails.
				if (id_getLatLonPoint == IntPtr.Zero)
					id_getLatLonPoint = JNIEnv.GetMethodID (class_ref, "getLatLonPoint", "()Lcom/amap/api/services/core/LatLonPoint;");
				// getLatLonPoint returns a JNI local reference. GetObject with TransferLocalRef
				// turns it into a LatLonPoint wrapper and takes charge of releasing that local
				// reference.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Core.LatLonPoint> (JNIEnv.CallObjectMethod (Handle, id_getLatLonPoint), JniHandleOwnership.TransferLocalRef);
				// A managed subclass of PoiItem reaches the same Java getter non-virtually. The
				// method ID is looked up on ThresholdClass for each call.
				return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Core.LatLonPoint> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLatLonPoint", "()Lcom/amap/api/services/core/LatLonPoint;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getSnippet;
		public unsafe string Snippet {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.core']/class[@name='PoiItem']/method[@name='getSnippet' and count(parameter)=0]"
			[Register ("getSnippet", "()Ljava/lang/String;", "")]
			get {
				// The method name and signature string appear twice in each getter, once for the
				// cached ID and once in the subclass branch. A change must keep both copies in
				// step.
				if (id_getSnippet == IntPtr.Zero)
					id_getSnippet = JNIEnv.GetMethodID (class_ref, "getSnippet", "()Ljava/lang/String;");
				// JNIEnv.GetString turns the returned java.lang.String into a .NET string.
				// TransferLocalRef lets it release the local reference after the conversion.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getSnippet), JniHandleOwnership.TransferLocalRef);
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSnippet", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getTitle;
		public unsafe string Title {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.core']/class[@name='PoiItem']/method[@name='getTitle' and count(parameter)=0]"
			[Register ("getTitle", "()Ljava/lang/String;", "")]
			get {
				// Same shape as Snippet; only the Java method name differs, and both use the
				// signature ()Ljava/lang/String;.
				if (id_getTitle == IntPtr.Zero)
					id_getTitle = JNIEnv.GetMethodID (class_ref, "getTitle", "()Ljava/lang/String;");
				// Each read makes a JNI call and produces a new .NET string from the Java value.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getTitle), JniHandleOwnership.TransferLocalRef);
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTitle", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
