/*
 * Wraps a Java reverse-geocode result that pairs a query with its address, and exposes both as
 * read-write managed properties over JNI. Method IDs are looked up on first use and kept in static
 * fields. Each property's Register attribute names a handler that returns a cached delegate around
 * an n_ callback, through which Java reaches the managed property of a subclass. Getters turn the
 * returned Java reference into a wrapper that takes over the local reference. Setters and the
 * constructor pass the wrappers' own references, so this class never frees a temporary reference.
 */
using System;

using Android.Runtime;

namespace Com.Amap.Api.Services.Geocoder {
	[Register ("com/amap/api/services/geocoder/RegeocodeResult", DoNotGenerateAcw = true)]
	public class RegeocodeResult : Java.Lang.Object {
		/// <summary>
		/// class_ref stores the found class here. The IntPtr fields below hold method IDs that stay
		/// zero until first looked up, and the Delegate fields are filled by their handler methods
		/// on first request.
		/// </summary>
		internal static IntPtr java_class_handle;
		static IntPtr id_ctor_Lcom_amap_api_services_geocoder_RegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeAddress_;
		static Delegate cb_getRegeocodeAddress;
		static Delegate cb_setRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_;
		static IntPtr id_getRegeocodeAddress;
		static IntPtr id_setRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_;
		static Delegate cb_getRegeocodeQuery;
		static Delegate cb_setRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_;
		static IntPtr id_getRegeocodeQuery;
		static IntPtr id_setRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_;

		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/amap/api/services/geocoder/RegeocodeResult", ref java_class_handle); }
		}

		/// <summary>
		/// When GetType() equals ThresholdType, accessors make virtual Java calls. A managed
		/// subclass instead gets a nonvirtual call to this class's method, so an override calling
		/// base does not recurse back into itself.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (RegeocodeResult); }
		}

		/// <summary>
		/// Wraps a Java object that already exists, with transfer deciding how the base treats the
		/// given reference.
		/// </summary>
		protected RegeocodeResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Lcom/amap/api/services/geocoder/RegeocodeQuery;Lcom/amap/api/services/geocoder/RegeocodeAddress;)V", "")]
		public unsafe RegeocodeResult (RegeocodeQuery p0, RegeocodeAddress p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java peer exists, so the constructor returns
			// without creating another.
			if (Handle != IntPtr.Zero)
				return;

			// Both arguments are passed as their wrappers' references and no local reference is
			// created, so there is nothing to free if construction throws.
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			// A managed subclass is built through the Java class found from GetType() and the
			// signature string. Only the exact type uses the cached constructor ID.
			if (GetType () != typeof (RegeocodeResult)) {
				SetHandle (
					JNIEnv.StartCreateInstance (GetType (), "(Lcom/amap/api/services/geocoder/RegeocodeQuery;Lcom/amap/api/services/geocoder/RegeocodeAddress;)V", args),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/amap/api/services/geocoder/RegeocodeQuery;Lcom/amap/api/services/geocoder/RegeocodeAddress;)V", args);
				return;
			}

			// The constructor ID is looked up once, then reused by every later construction of
			// this exact type.
			if (id_ctor_Lcom_amap_api_services_geocoder_RegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeAddress_ == IntPtr.Zero)
				id_ctor_Lcom_amap_api_services_geocoder_RegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeAddress_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/amap/api/services/geocoder/RegeocodeQuery;Lcom/amap/api/services/geocoder/RegeocodeAddress;)V");
			// SetHandle takes ownership of the new local reference. The Java constructor then runs
			// in FinishCreateInstance with the same two arguments.
			SetHandle (
				JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_amap_api_services_geocoder_RegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeAddress_, args),
				JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_amap_api_services_geocoder_RegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeAddress_, args);
		}

		/// <summary>
		/// The RegeocodeAddress getter's Register attribute names this connector. It wraps
		/// n_GetRegeocodeAddress once and returns the same delegate afterwards.
		/// </summary>
		static Delegate GetGetRegeocodeAddressHandler ()
		{
			if (cb_getRegeocodeAddress == null)
				cb_getRegeocodeAddress = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetRegeocodeAddress));
			return cb_getRegeocodeAddress;
		}

		/// <summary>
		/// Called from Java. DoNotTransfer leaves native__this with the caller, and the address
		/// comes back as a new local reference.
		/// </summary>
		static IntPtr n_GetRegeocodeAddress (IntPtr jnienv, IntPtr native__this)
		{
			RegeocodeResult result = Java.Lang.Object.GetObject<RegeocodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (result.RegeocodeAddress);
		}

		static Delegate GetSetRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_Handler ()
		{
			if (cb_setRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_ == null)
				cb_setRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_));
			return cb_setRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_;
		}

		static void n_SetRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			RegeocodeResult result = Java.Lang.Object.GetObject<RegeocodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming address reference also stays owned by the Java caller.
			RegeocodeAddress address = Java.Lang.Object.GetObject<RegeocodeAddress> (native_p0, JniHandleOwnership.DoNotTransfer);
			result.RegeocodeAddress = address;
		}

		public virtual unsafe RegeocodeAddress RegeocodeAddress {
			[Register ("getRegeocodeAddress", "()Lcom/amap/api/services/geocoder/RegeocodeAddress;", "GetGetRegeocodeAddressHandler")]
			get {
				if (id_getRegeocodeAddress == IntPtr.Zero)
					id_getRegeocodeAddress = JNIEnv.GetMethodID (class_ref, "getRegeocodeAddress", "()Lcom/amap/api/services/geocoder/RegeocodeAddress;");

				// GetObject with TransferLocalRef takes over the local reference the call returns.
				// The nonvirtual branch looks up its method ID on each call.
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<RegeocodeAddress> (JNIEnv.CallObjectMethod (Handle, id_getRegeocodeAddress), JniHandleOwnership.TransferLocalRef);
				return Java.Lang.Object.GetObject<RegeocodeAddress> (
					JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRegeocodeAddress", "()Lcom/amap/api/services/geocoder/RegeocodeAddress;")),
					JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setRegeocodeAddress", "(Lcom/amap/api/services/geocoder/RegeocodeAddress;)V", "GetSetRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_Handler")]
			set {
				if (id_setRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_ == IntPtr.Zero)
					id_setRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_ = JNIEnv.GetMethodID (class_ref, "setRegeocodeAddress", "(Lcom/amap/api/services/geocoder/RegeocodeAddress;)V");

				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (value);
				// The value's own reference goes straight into the JValue, so no reference needs
				// deleting after the call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setRegeocodeAddress_Lcom_amap_api_services_geocoder_RegeocodeAddress_, args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRegeocodeAddress", "(Lcom/amap/api/services/geocoder/RegeocodeAddress;)V"), args);
			}
		}

		static Delegate GetGetRegeocodeQueryHandler ()
		{
			if (cb_getRegeocodeQuery == null)
				cb_getRegeocodeQuery = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetRegeocodeQuery));
			return cb_getRegeocodeQuery;
		}

		static IntPtr n_GetRegeocodeQuery (IntPtr jnienv, IntPtr native__this)
		{
			RegeocodeResult result = Java.Lang.Object.GetObject<RegeocodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle hands the Java caller a fresh local reference to the query.
			return JNIEnv.ToLocalJniHandle (result.RegeocodeQuery);
		}

		static Delegate GetSetRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_Handler ()
		{
			if (cb_setRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_ == null)
				cb_setRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_));
			return cb_setRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_;
		}

		static void n_SetRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			RegeocodeResult result = Java.Lang.Object.GetObject<RegeocodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer again, because the query reference belongs to the Java caller.
			RegeocodeQuery query = Java.Lang.Object.GetObject<RegeocodeQuery> (native_p0, JniHandleOwnership.DoNotTransfer);
			result.RegeocodeQuery = query;
		}

		public virtual unsafe RegeocodeQuery RegeocodeQuery {
			[Register ("getRegeocodeQuery", "()Lcom/amap/api/services/geocoder/RegeocodeQuery;", "GetGetRegeocodeQueryHandler")]
			get {
				if (id_getRegeocodeQuery == IntPtr.Zero)
					id_getRegeocodeQuery = JNIEnv.GetMethodID (class_ref, "getRegeocodeQuery", "()Lcom/amap/api/services/geocoder/RegeocodeQuery;");

				// The same dispatch rule as the address getter applies: a virtual call for the
				// exact type, and a nonvirtual call to this class's method for a subclass.
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<RegeocodeQuery> (JNIEnv.CallObjectMethod (Handle, id_getRegeocodeQuery), JniHandleOwnership.TransferLocalRef);
				return Java.Lang.Object.GetObject<RegeocodeQuery> (
					JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRegeocodeQuery", "()Lcom/amap/api/services/geocoder/RegeocodeQuery;")),
					JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setRegeocodeQuery", "(Lcom/amap/api/services/geocoder/RegeocodeQuery;)V", "GetSetRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_Handler")]
			set {
				if (id_setRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_ == IntPtr.Zero)
					id_setRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_ = JNIEnv.GetMethodID (class_ref, "setRegeocodeQuery", "(Lcom/amap/api/services/geocoder/RegeocodeQuery;)V");

				// The query wrapper's reference is passed directly, so no try/finally cleanup is
				// needed.
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setRegeocodeQuery_Lcom_amap_api_services_geocoder_RegeocodeQuery_, args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRegeocodeQuery", "(Lcom/amap/api/services/geocoder/RegeocodeQuery;)V"), args);
			}
		}
	}
}
