/*
 * Wraps a Java reverse-geocode query so C# code can read and write its point, radius and
 * coordinate-type string over JNI, and so Java can call back into managed overrides. Each property
 * looks up its Java method ID on first use, caches it in a static field, then calls the Java
 * getter or setter on Handle. Each accessor's Register attribute names a static handler that
 * builds and caches a delegate around an n_ method. Java invokes that n_ method to reach the
 * managed property of the object it wraps.
 */
using System;
using System.Text;

using Android.Runtime;
using Com.Amap.Api.Services.Core;

namespace Com.Amap.Api.Services.Geocoder {
	[Register ("com/amap/api/services/geocoder/RegeocodeQuery", DoNotGenerateAcw = true)]
	public class RegeocodeQuery : Java.Lang.Object {
		/// <summary>
		/// Holds the class reference that class_ref finds. The IntPtr fields below hold method IDs
		/// that stay zero until first looked up, and the Delegate fields hold Java-to-managed
		/// callbacks built on first request.
		/// </summary>
		internal static IntPtr java_class_handle;
		static IntPtr id_ctor_Lcom_amap_api_services_core_LatLonPoint_FLjava_lang_String_;
		static Delegate cb_getLatLonType;
		static Delegate cb_setLatLonType_Ljava_lang_String_;
		static IntPtr id_getLatLonType;
		static IntPtr id_setLatLonType_Ljava_lang_String_;
		static Delegate cb_getPoint;
		static Delegate cb_setPoint_Lcom_amap_api_services_core_LatLonPoint_;
		static IntPtr id_getPoint;
		static IntPtr id_setPoint_Lcom_amap_api_services_core_LatLonPoint_;
		static Delegate cb_getRadius;
		static Delegate cb_setRadius_F;
		static IntPtr id_getRadius;
		static IntPtr id_setRadius_F;

		/// <summary>
		/// java_class_handle is passed by ref, so FindClass looks the class up on first access and
		/// later accesses return the stored handle.
		/// </summary>
		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/amap/api/services/geocoder/RegeocodeQuery", ref java_class_handle); }
		}

		/// <summary>
		/// Accessors compare GetType() with ThresholdType. If they are equal, the object is a plain
		/// instance and gets a virtual Java call. If not, it is a managed subclass and gets a
		/// nonvirtual call to this class's Java method, so an override that calls base does not
		/// dispatch back into itself.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (RegeocodeQuery); }
		}

		protected RegeocodeQuery (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Lcom/amap/api/services/core/LatLonPoint;FLjava/lang/String;)V", "")]
		public unsafe RegeocodeQuery (LatLonPoint p0, float p1, string p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java peer already exists, so no second Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// The Java string is a local reference that must stay alive through both create calls.
			// The finally block deletes it even if creation throws.
			IntPtr nativeType = JNIEnv.NewString (p2);
			try {
				JValue* args = stackalloc JValue [3];
				args [0] = new JValue (p0);
				args [1] = new JValue (p1);
				args [2] = new JValue (nativeType);
				// A managed subclass is created through its own Java class, found from the runtime
				// type and the constructor signature. Only the exact type uses the cached
				// constructor ID.
				if (GetType () != typeof (RegeocodeQuery)) {
					SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/amap/api/services/core/LatLonPoint;FLjava/lang/String;)V", args),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/amap/api/services/core/LatLonPoint;FLjava/lang/String;)V", args);
					return;
				}

				if (id_ctor_Lcom_amap_api_services_core_LatLonPoint_FLjava_lang_String_ == IntPtr.Zero)
					id_ctor_Lcom_amap_api_services_core_LatLonPoint_FLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/amap/api/services/core/LatLonPoint;FLjava/lang/String;)V");
				// TransferLocalRef gives the new local reference to SetHandle, which takes
				// ownership of it. FinishCreateInstance then runs the Java constructor with the
				// same three arguments.
				SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_amap_api_services_core_LatLonPoint_FLjava_lang_String_, args),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_amap_api_services_core_LatLonPoint_FLjava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeType);
			}
		}

		/// <summary>
		/// The LatLonType getter's Register attribute names this handler. It wraps n_GetLatLonType
		/// once and returns the same delegate on later calls.
		/// </summary>
		static Delegate GetGetLatLonTypeHandler ()
		{
			if (cb_getLatLonType == null)
				cb_getLatLonType = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetLatLonType));
			return cb_getLatLonType;
		}

		/// <summary>
		/// Java calls this on a managed peer. DoNotTransfer leaves native__this owned by the
		/// caller, and the property value goes back as a new local Java string.
		/// </summary>
		static IntPtr n_GetLatLonType (IntPtr jnienv, IntPtr native__this)
		{
			RegeocodeQuery query = Java.Lang.Object.GetObject<RegeocodeQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (query.LatLonType);
		}

		static Delegate GetSetLatLonType_Ljava_lang_String_Handler ()
		{
			if (cb_setLatLonType_Ljava_lang_String_ == null)
				cb_setLatLonType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetLatLonType_Ljava_lang_String_));
			return cb_setLatLonType_Ljava_lang_String_;
		}

		static void n_SetLatLonType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			RegeocodeQuery query = Java.Lang.Object.GetObject<RegeocodeQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// native_p0 still belongs to the Java caller, so the string is read without taking the
			// reference.
			string latLonType = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			query.LatLonType = latLonType;
		}

		public virtual unsafe string LatLonType {
			[Register ("getLatLonType", "()Ljava/lang/String;", "GetGetLatLonTypeHandler")]
			get {
				if (id_getLatLonType == IntPtr.Zero)
					id_getLatLonType = JNIEnv.GetMethodID (class_ref, "getLatLonType", "()Ljava/lang/String;");

				// GetString with TransferLocalRef consumes the returned local reference. The
				// nonvirtual branch looks up its method ID on every call instead of using the
				// cached one.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getLatLonType), JniHandleOwnership.TransferLocalRef);
				return JNIEnv.GetString (
					JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLatLonType", "()Ljava/lang/String;")),
					JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setLatLonType", "(Ljava/lang/String;)V", "GetSetLatLonType_Ljava_lang_String_Handler")]
			set {
				if (id_setLatLonType_Ljava_lang_String_ == IntPtr.Zero)
					id_setLatLonType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setLatLonType", "(Ljava/lang/String;)V");

				IntPtr nativeValue = JNIEnv.NewString (value);
				try {
					JValue* args = stackalloc JValue [1];
					args [0] = new JValue (nativeValue);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setLatLonType_Ljava_lang_String_, args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLatLonType", "(Ljava/lang/String;)V"), args);
				} finally {
					JNIEnv.DeleteLocalRef (nativeValue);
				}
			}
		}

		static Delegate GetGetPointHandler ()
		{
			if (cb_getPoint == null)
				cb_getPoint = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetPoint));
			return cb_getPoint;
		}

		static IntPtr n_GetPoint (IntPtr jnienv, IntPtr native__this)
		{
			RegeocodeQuery query = Java.Lang.Object.GetObject<RegeocodeQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle creates a fresh local reference for the Java caller to receive.
			return JNIEnv.ToLocalJniHandle (query.Point);
		}

		static Delegate GetSetPoint_Lcom_amap_api_services_core_LatLonPoint_Handler ()
		{
			if (cb_setPoint_Lcom_amap_api_services_core_LatLonPoint_ == null)
				cb_setPoint_Lcom_amap_api_services_core_LatLonPoint_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetPoint_Lcom_amap_api_services_core_LatLonPoint_));
			return cb_setPoint_Lcom_amap_api_services_core_LatLonPoint_;
		}

		static void n_SetPoint_Lcom_amap_api_services_core_LatLonPoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			RegeocodeQuery query = Java.Lang.Object.GetObject<RegeocodeQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			LatLonPoint point = Java.Lang.Object.GetObject<LatLonPoint> (native_p0, JniHandleOwnership.DoNotTransfer);
			query.Point = point;
		}

		public virtual unsafe LatLonPoint Point {
			[Register ("getPoint", "()Lcom/amap/api/services/core/LatLonPoint;", "GetGetPointHandler")]
			get {
				if (id_getPoint == IntPtr.Zero)
					id_getPoint = JNIEnv.GetMethodID (class_ref, "getPoint", "()Lcom/amap/api/services/core/LatLonPoint;");

				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<LatLonPoint> (JNIEnv.CallObjectMethod (Handle, id_getPoint), JniHandleOwnership.TransferLocalRef);
				return Java.Lang.Object.GetObject<LatLonPoint> (
					JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPoint", "()Lcom/amap/api/services/core/LatLonPoint;")),
					JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setPoint", "(Lcom/amap/api/services/core/LatLonPoint;)V", "GetSetPoint_Lcom_amap_api_services_core_LatLonPoint_Handler")]
			set {
				if (id_setPoint_Lcom_amap_api_services_core_LatLonPoint_ == IntPtr.Zero)
					id_setPoint_Lcom_amap_api_services_core_LatLonPoint_ = JNIEnv.GetMethodID (class_ref, "setPoint", "(Lcom/amap/api/services/core/LatLonPoint;)V");

				// No temporary reference is created here, because the JValue carries the
				// LatLonPoint wrapper's own reference, so nothing is deleted afterwards.
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setPoint_Lcom_amap_api_services_core_LatLonPoint_, args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPoint", "(Lcom/amap/api/services/core/LatLonPoint;)V"), args);
			}
		}

		static Delegate GetGetRadiusHandler ()
		{
			if (cb_getRadius == null)
				cb_getRadius = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, float> (n_GetRadius));
			return cb_getRadius;
		}

		/// <summary>
		/// A float crosses JNI as a plain value, so the radius callbacks and accessors need no
		/// reference handling.
		/// </summary>
		static float n_GetRadius (IntPtr jnienv, IntPtr native__this)
		{
			RegeocodeQuery query = Java.Lang.Object.GetObject<RegeocodeQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return query.Radius;
		}

		static Delegate GetSetRadius_FHandler ()
		{
			if (cb_setRadius_F == null)
				cb_setRadius_F = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, float> (n_SetRadius_F));
			return cb_setRadius_F;
		}

		static void n_SetRadius_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			RegeocodeQuery query = Java.Lang.Object.GetObject<RegeocodeQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			query.Radius = p0;
		}

		public virtual unsafe float Radius {
			[Register ("getRadius", "()F", "GetGetRadiusHandler")]
			get {
				if (id_getRadius == IntPtr.Zero)
					id_getRadius = JNIEnv.GetMethodID (class_ref, "getRadius", "()F");

				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getRadius);
				return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRadius", "()F"));
			}
			[Register ("setRadius", "(F)V", "GetSetRadius_FHandler")]
			set {
				if (id_setRadius_F == IntPtr.Zero)
					id_setRadius_F = JNIEnv.GetMethodID (class_ref, "setRadius", "(F)V");

				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setRadius_F, args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRadius", "(F)V"), args);
			}
		}
	}
}
