/*
 * Wraps a Java route-result class over JNI so C# code can create it, read its Parcelable creator
 * and get or set its drive query, its list of drive paths and its taxi cost. Each property looks
 * up a JNI method ID once, caches it in a static field, and then calls the Java getter or setter
 * on Handle. When a Java caller reaches one of these methods on a managed subclass, the matching
 * Get...Handler delegate and n_ method carry the call back into the virtual C# property. class_ref
 * resolves the Java class on demand, and every constructor and accessor depends on it.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Amap.Api.Services.Route {

	/// <summary>
	/// Binds this type to the named Java class; DoNotGenerateAcw=true means no Java callable
	/// wrapper is emitted for this type itself.
	/// </summary>
	[global::Android.Runtime.Register ("com/amap/api/services/route/DriveRouteResult", DoNotGenerateAcw=true)]
	public class DriveRouteResult : global::Com.Amap.Api.Services.Route.RouteResult, global::Android.OS.IParcelable {
		/// <summary>
		/// Holds the Java class reference that FindClass fills on the first read of class_ref. The
		/// new modifier gives this class its own cache, separate from the base class's.
		/// </summary>
		internal new static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/amap/api/services/route/DriveRouteResult", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark the Java class boundary. When GetType() equals
		/// ThresholdType, accessors use virtual JNI calls; otherwise a managed subclass exists and
		/// calls go non-virtually to ThresholdClass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (DriveRouteResult); }
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java object; transfer says whether the wrapper
		/// takes over the given reference.
		/// </summary>
		protected DriveRouteResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Constructor method ID for the Parcel overload, looked up at most once and then reused.
		/// </summary>
		static IntPtr id_ctor_Landroid_os_Parcel_;
		[global::Android.Runtime.Register (".ctor", "(Landroid/os/Parcel;)V", "")]
		public unsafe DriveRouteResult (global::Android.OS.Parcel? p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already bound to this instance, so nothing
			// more is created.
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass must instantiate its own Java type, so the constructor is found
			// by the runtime type and signature instead of through the cached ID for this class.
			if (GetType () != typeof (DriveRouteResult)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/os/Parcel;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				// Creation runs in two steps with SetHandle between them, so the managed object is
				// bound to the new Java object before its constructor finishes.
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/os/Parcel;)V", __args);
				return;
			}

			// This path runs only for exactly this type, so the ID taken from class_ref is valid
			// and can be cached.
			if (id_ctor_Landroid_os_Parcel_ == IntPtr.Zero)
				id_ctor_Landroid_os_Parcel_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/os/Parcel;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_os_Parcel_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_os_Parcel_, __args);
		}

		/// <summary>
		/// Cached ID of the parameterless Java constructor.
		/// </summary>
		static IntPtr id_ctor;
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public DriveRouteResult ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Same subclass branch as the Parcel constructor, here with an empty argument array
			// for the ()V signature.
			if (GetType () != typeof (DriveRouteResult)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}

		/// <summary>
		/// Static field ID for CREATOR, looked up once.
		/// </summary>
		static IntPtr CREATOR_jfieldId;

		/// <summary>
		/// The new modifier hides the base class's Creator. Each read fetches the static field
		/// again, and TransferLocalRef lets the wrapper take over the returned local reference.
		/// </summary>
		[global::Android.Runtime.Register ("CREATOR")]
		public static new global::Android.OS.IParcelableCreator? Creator {
			get {
				if (CREATOR_jfieldId == IntPtr.Zero)
					CREATOR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CREATOR", "Landroid/os/Parcelable$Creator;");
				var __ret = JNIEnv.GetStaticObjectField (class_ref, CREATOR_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The delegate is created once and kept in a static field, so the same instance is handed
		/// to the runtime on every registration.
		/// </summary>
		static Delegate? cb_getDriveQuery;
#pragma warning disable 0169
		/// <summary>
		/// Named in the getter's Register attribute; the runtime asks for it when binding the Java
		/// getDriveQuery to managed code.
		/// </summary>
		static Delegate GetGetDriveQueryHandler ()
		{
			if (cb_getDriveQuery == null)
				cb_getDriveQuery = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDriveQuery);
			return cb_getDriveQuery;
		}

		/// <summary>
		/// Finds the managed object for native__this without taking over that reference, reads the
		/// virtual DriveQuery so any C# override runs, and returns a local reference for Java.
		/// </summary>
		static IntPtr n_GetDriveQuery (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Route.DriveRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.DriveRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.DriveQuery);
		}
#pragma warning restore 0169

		static Delegate? cb_setDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_;
#pragma warning disable 0169
		static Delegate GetSetDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_Handler ()
		{
			if (cb_setDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_ == null)
				cb_setDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_);
			return cb_setDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_;
		}

		/// <summary>
		/// Entry point for Java's setDriveQuery; p0 is nullable and is passed as-is to the virtual
		/// setter.
		/// </summary>
		static void n_SetDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Route.DriveRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.DriveRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Amap.Api.Services.Route.RouteSearch.DriveRouteQuery? p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteSearch.DriveRouteQuery> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DriveQuery = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getDriveQuery;
		static IntPtr id_setDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_;
		/// <summary>
		/// Reads and writes the query stored on the Java object.
		/// </summary>
		public virtual unsafe global::Com.Amap.Api.Services.Route.RouteSearch.DriveRouteQuery? DriveQuery {
			[Register ("getDriveQuery", "()Lcom/amap/api/services/route/RouteSearch$DriveRouteQuery;", "GetGetDriveQueryHandler")]
			get {
				if (id_getDriveQuery == IntPtr.Zero)
					id_getDriveQuery = JNIEnv.GetMethodID (class_ref, "getDriveQuery", "()Lcom/amap/api/services/route/RouteSearch$DriveRouteQuery;");
				// From a subclass, a virtual call would dispatch to the subclass's Java override,
				// which routes back into this property. The non-virtual call runs the Java class's
				// own method instead. That branch looks up its method ID on every call and does
				// not cache it.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteSearch.DriveRouteQuery> (JNIEnv.CallObjectMethod (Handle, id_getDriveQuery), JniHandleOwnership.TransferLocalRef)!;
				else
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteSearch.DriveRouteQuery> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDriveQuery", "()Lcom/amap/api/services/route/RouteSearch$DriveRouteQuery;")), JniHandleOwnership.TransferLocalRef)!;
			}
			[Register ("setDriveQuery", "(Lcom/amap/api/services/route/RouteSearch$DriveRouteQuery;)V", "GetSetDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_Handler")]
			set {
				if (id_setDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_ == IntPtr.Zero)
					id_setDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_ = JNIEnv.GetMethodID (class_ref, "setDriveQuery", "(Lcom/amap/api/services/route/RouteSearch$DriveRouteQuery;)V");
				// A one-slot stack buffer carries the single argument for the JNI call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setDriveQuery_Lcom_amap_api_services_route_RouteSearch_DriveRouteQuery_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDriveQuery", "(Lcom/amap/api/services/route/RouteSearch$DriveRouteQuery;)V"), __args);
			}
		}

		static Delegate? cb_getPaths;
#pragma warning disable 0169
		static Delegate GetGetPathsHandler ()
		{
			if (cb_getPaths == null)
				cb_getPaths = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPaths);
			return cb_getPaths;
		}

		/// <summary>
		/// JavaList.ToLocalJniHandle turns the managed list from Paths into a Java list reference
		/// that Java receives as the return value.
		/// </summary>
		static IntPtr n_GetPaths (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Route.DriveRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.DriveRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Amap.Api.Services.Route.DrivePath>.ToLocalJniHandle (__this.Paths);
		}
#pragma warning restore 0169

		static Delegate? cb_setPaths_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetPaths_Ljava_util_List_Handler ()
		{
			if (cb_setPaths_Ljava_util_List_ == null)
				cb_setPaths_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPaths_Ljava_util_List_);
			return cb_setPaths_Ljava_util_List_;
		}

		static void n_SetPaths_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Route.DriveRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.DriveRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer leaves ownership of native_p0 with the Java caller while the list is
			// wrapped.
			global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Route.DrivePath>? p0 = global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Route.DrivePath>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Paths = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getPaths;
		static IntPtr id_setPaths_Ljava_util_List_;
		/// <summary>
		/// Paths is exposed as an IList of DrivePath. The getter wraps the Java list from getPaths,
		/// and FromJniHandle takes over the local reference the call returns.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Route.DrivePath>? Paths {
			[Register ("getPaths", "()Ljava/util/List;", "GetGetPathsHandler")]
			get {
				if (id_getPaths == IntPtr.Zero)
					id_getPaths = JNIEnv.GetMethodID (class_ref, "getPaths", "()Ljava/util/List;");
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Route.DrivePath>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getPaths), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Route.DrivePath>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPaths", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setPaths", "(Ljava/util/List;)V", "GetSetPaths_Ljava_util_List_Handler")]
			set {
				if (id_setPaths_Ljava_util_List_ == IntPtr.Zero)
					id_setPaths_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setPaths", "(Ljava/util/List;)V");
				// The managed list is converted into a Java list local reference before the call,
				// because JNI accepts only Java references.
				IntPtr native_value = global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Route.DrivePath>.ToLocalJniHandle (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setPaths_Ljava_util_List_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPaths", "(Ljava/util/List;)V"), __args);
				} finally {
					// Deleting in finally frees the converted list's local reference even when the
					// Java call throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the taxi-cost getter callback; a float crosses JNI directly, so no
		/// handle conversion is needed.
		/// </summary>
		static Delegate? cb_getTaxiCost;
#pragma warning disable 0169
		static Delegate GetGetTaxiCostHandler ()
		{
			if (cb_getTaxiCost == null)
				cb_getTaxiCost = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetTaxiCost);
			return cb_getTaxiCost;
		}

		/// <summary>
		/// Returns the virtual TaxiCost value straight to Java as a float.
		/// </summary>
		static float n_GetTaxiCost (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Route.DriveRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.DriveRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TaxiCost;
		}
#pragma warning restore 0169

		static Delegate? cb_setTaxiCost_F;
#pragma warning disable 0169
		static Delegate GetSetTaxiCost_FHandler ()
		{
			if (cb_setTaxiCost_F == null)
				cb_setTaxiCost_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetTaxiCost_F);
			return cb_setTaxiCost_F;
		}

		/// <summary>
		/// Java passes the float directly, so no object lookup is needed for the argument, only for
		/// __this.
		/// </summary>
		static void n_SetTaxiCost_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Amap.Api.Services.Route.DriveRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.DriveRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.TaxiCost = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getTaxiCost;
		static IntPtr id_setTaxiCost_F;
		/// <summary>
		/// The value moves as a plain float in both directions. For example, setting 12.5f puts
		/// 12.5 into a JValue for setTaxiCost(F)V, and the getter returns the result of
		/// getTaxiCost()F unchanged.
		/// </summary>
		public virtual unsafe float TaxiCost {
			[Register ("getTaxiCost", "()F", "GetGetTaxiCostHandler")]
			get {
				if (id_getTaxiCost == IntPtr.Zero)
					id_getTaxiCost = JNIEnv.GetMethodID (class_ref, "getTaxiCost", "()F");
				// Uses the same threshold rule as the other getters: a virtual call for this exact
				// type, otherwise a non-virtual call with an uncached method ID.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getTaxiCost);
				else
					return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTaxiCost", "()F"));
			}
			[Register ("setTaxiCost", "(F)V", "GetSetTaxiCost_FHandler")]
			set {
				if (id_setTaxiCost_F == IntPtr.Zero)
					id_setTaxiCost_F = JNIEnv.GetMethodID (class_ref, "setTaxiCost", "(F)V");
				// The float is wrapped in a single JValue because the JNI call takes an argument
				// array even for one primitive value.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTaxiCost_F, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTaxiCost", "(F)V"), __args);
			}
		}

	}
}
