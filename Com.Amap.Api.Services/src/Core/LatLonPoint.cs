// Binding of the AMap search SDK class com.amap.api.services.core.LatLonPoint, written in the generator's form: only the members the bindings and the app name.
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Core {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.core']/class[@name='LatLonPoint']"
	[global::Android.Runtime.Register ("com/amap/api/services/core/LatLonPoint", DoNotGenerateAcw=true)]
	public class LatLonPoint : global::Java.Lang.Object {

		/// <summary>
		/// A JNI class cache of its own for LatLonPoint, filled on the first read of class_ref. It
		/// is separate from the same-named static fields in the other bindings.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/amap/api/services/core/LatLonPoint", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (LatLonPoint); }
		}

		/// <summary>
		/// The runtime calls this to wrap a Java LatLonPoint that already exists, such as the value
		/// that PoiItem.LatLonPoint returns.
		/// </summary>
		protected LatLonPoint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_DD;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amap.api.services.core']/class[@name='LatLonPoint']/constructor[@name='LatLonPoint' and count(parameter)=2 and parameter[1][@type='double'] and parameter[2][@type='double']]"
		[Register (".ctor", "(DD)V", "")]
		public unsafe LatLonPoint (double p0, double p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call leaves the handle at zero. A non-zero handle here means this wrapper
			// is already bound to a Java instance, so no new one is constructed.
			if (Handle != IntPtr.Zero)
				return;

			// p0 and p1 fill the two double slots of (DD)V in that order. The same array serves
			// both the subclass path and the direct path below.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// A managed subclass has its own Java peer type. Its instance is therefore created
			// from GetType() and the signature, not from this class's cached constructor ID.
			if (GetType () != typeof (LatLonPoint)) {
				// Creation runs in two steps. The local reference from StartCreateInstance goes to
				// SetHandle with TransferLocalRef, and only after that does FinishCreateInstance
				// run the Java constructor with the same arguments.
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(DD)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(DD)V", __args);
				return;
			}

			// The constructor ID is cached like the method IDs and looked up under the special
			// name <init> with the same (DD)V signature.
			if (id_ctor_DD == IntPtr.Zero)
				id_ctor_DD = JNIEnv.GetMethodID (class_ref, "<init>", "(DD)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_DD, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_DD, __args);
		}

		static IntPtr id_getLatitude;
		public unsafe double Latitude {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.core']/class[@name='LatLonPoint']/method[@name='getLatitude' and count(parameter)=0]"
			[Register ("getLatitude", "()D", "")]
			get {
				// Only the method ID is cached on the managed side, so every read asks the Java
				// object again.
				if (id_getLatitude == IntPtr.Zero)
					id_getLatitude = JNIEnv.GetMethodID (class_ref, "getLatitude", "()D");
				if (GetType () == ThresholdType)
					return JNIEnv.CallDoubleMethod (Handle, id_getLatitude);
				return JNIEnv.CallNonvirtualDoubleMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLatitude", "()D"));
			}
		}

		static IntPtr id_getLongitude;
		public unsafe double Longitude {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.core']/class[@name='LatLonPoint']/method[@name='getLongitude' and count(parameter)=0]"
			[Register ("getLongitude", "()D", "")]
			get {
				// Same pattern as Latitude. A subclass instance looks up the ID afresh through
				// ThresholdClass on every read.
				if (id_getLongitude == IntPtr.Zero)
					id_getLongitude = JNIEnv.GetMethodID (class_ref, "getLongitude", "()D");
				if (GetType () == ThresholdType)
					return JNIEnv.CallDoubleMethod (Handle, id_getLongitude);
				return JNIEnv.CallNonvirtualDoubleMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLongitude", "()D"));
			}
		}
	}
}
