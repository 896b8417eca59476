/*
 * Wraps a Java walking-route result object so managed code can create it, read its parcel creator,
 * and get or set its path list and its walk query through JNI. Each class handle, field ID, method
 * ID and callback delegate is looked up on first use and kept in a static for later calls.
 * Property accessors call into Java. The static n_ methods run the other way, when Java calls
 * those methods on an instance of a managed subclass.
 */
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Route
{
	/// <summary>
	/// 步行规划结果类。包括起点、终点、步行距离等信息，通过WalkRouteResult.getPaths()得到WalkPath类获取路线结果。<br />
	/// 不允许自己构造步行规划结果类对象。<br />
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='WalkRouteResult']"
	[global::Android.Runtime.Register ("com/amap/api/services/route/WalkRouteResult", DoNotGenerateAcw=true)]
	public class WalkRouteResult : global::Com.Amap.Api.Services.Route.RouteResult, global::Android.OS.IParcelable {
		/// <summary>
		/// Cached JNI field ID of the static CREATOR field; IntPtr.Zero means it has not been
		/// looked up yet.
		/// </summary>
		static IntPtr CREATOR_jfieldId;

		/// <summary>
		/// Gets the CREATOR value.
		/// </summary>
		[global::Android.Runtime.Register ("CREATOR")]
		public static new global::Android.OS.IParcelableCreator Creator {
			get {
				if (CREATOR_jfieldId == IntPtr.Zero)
					CREATOR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CREATOR", "Landroid/os/Parcelable$Creator;");
				// The field value is read on every access; only its ID is cached. TransferLocalRef
				// lets the wrapper take over the local reference, so nothing is left to delete
				// here.
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, CREATOR_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// Filled in by JNIEnv.FindClass on the first class_ref access, so later accesses reuse the
		/// same class handle.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/amap/api/services/route/WalkRouteResult", ref java_class_handle);
			}
		}

		/// <summary>
		/// Used with ThresholdType so accessors can tell an exact WalkRouteResult from a managed
		/// subclass and pick a virtual or nonvirtual Java call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (WalkRouteResult); }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating a Java object; the ownership
		/// argument says whether this wrapper takes over the reference.
		/// </summary>
		protected WalkRouteResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Landroid_os_Parcel_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='WalkRouteResult']/constructor[@name='WalkRouteResult' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
		[Register (".ctor", "(Landroid/os/Parcel;)V", "")]
		public unsafe WalkRouteResult (global::Android.OS.Parcel p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the base constructor bound an existing Java object,
			// so creating a second one here must be skipped.
			if (Handle != IntPtr.Zero)
				return;

			// The Parcel argument goes to the Java constructor in a one-slot argument buffer on
			// the stack.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// For a managed subclass, such as a class deriving from WalkRouteResult, the instance
			// is created from the subclass's own type so that Java callbacks reach its overrides;
			// the cached constructor ID is not used on that path.
			if (GetType () != typeof (WalkRouteResult)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/os/Parcel;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/os/Parcel;)V", __args);
				return;
			}

			// The constructor ID is looked up only once and then reused by every later exact-type
			// construction.
			if (id_ctor_Landroid_os_Parcel_ == IntPtr.Zero)
				id_ctor_Landroid_os_Parcel_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/os/Parcel;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_os_Parcel_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_os_Parcel_, __args);
		}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='WalkRouteResult']/constructor[@name='WalkRouteResult' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public WalkRouteResult ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same rule as the Parcel constructor: an already bound handle means no new Java
			// object is created.
			if (Handle != IntPtr.Zero)
				return;

			// Subclass path, as in the Parcel constructor, but calling the no-argument Java
			// constructor.
			if (GetType () != typeof (WalkRouteResult)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Cached delegate handed to Java so that a Java call to getPaths reaches n_GetPaths.
		/// </summary>
		static Delegate cb_getPaths;
#pragma warning disable 0169
		static Delegate GetGetPathsHandler ()
		{
			if (cb_getPaths == null)
				cb_getPaths = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPaths);
			return cb_getPaths;
		}

		/// <summary>
		/// Runs when Java calls getPaths on a managed subclass instance. It returns the managed
		/// Paths value converted into a new local JNI list reference.
		/// </summary>
		static IntPtr n_GetPaths (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer: the this-reference belongs to the Java caller, so the wrapper must
			// not release it.
			global::Com.Amap.Api.Services.Route.WalkRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.WalkRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Route.WalkPath>.ToLocalJniHandle (__this.Paths);
		}
#pragma warning restore 0169

		static Delegate cb_setPaths_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetPaths_Ljava_util_List_Handler ()
		{
			if (cb_setPaths_Ljava_util_List_ == null)
				cb_setPaths_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPaths_Ljava_util_List_);
			return cb_setPaths_Ljava_util_List_;
		}

		/// <summary>
		/// Runs when Java calls setPaths on a managed subclass instance and forwards the list to
		/// the managed Paths setter.
		/// </summary>
		static void n_SetPaths_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Route.WalkRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.WalkRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming list is wrapped without taking ownership, because Java still owns
			// native_p0.
			global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Route.WalkPath> p0 = global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Route.WalkPath>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Paths = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs shared by the Paths getter and setter, each resolved on first use.
		/// </summary>
		static IntPtr id_getPaths;
		static IntPtr id_setPaths_Ljava_util_List_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='WalkRouteResult']/method[@name='getPaths' and count(parameter)=0]"
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='WalkRouteResult']/method[@name='setPaths' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.amap.api.services.route.WalkPath&gt;']]"
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Route.WalkPath> Paths {
			[Register ("getPaths", "()Ljava/util/List;", "GetGetPathsHandler")]
			get {
				if (id_getPaths == IntPtr.Zero)
					id_getPaths = JNIEnv.GetMethodID (class_ref, "getPaths", "()Ljava/util/List;");
				// An exact WalkRouteResult uses a normal virtual call. A subclass uses a
				// nonvirtual call on ThresholdClass, so Java's own getPaths runs instead of
				// dispatching back into the managed override.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Route.WalkPath>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getPaths), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Route.WalkPath>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPaths", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setPaths", "(Ljava/util/List;)V", "GetSetPaths_Ljava_util_List_Handler")]
			set {
				if (id_setPaths_Ljava_util_List_ == IntPtr.Zero)
					id_setPaths_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setPaths", "(Ljava/util/List;)V");
				// The managed list is turned into a new local JNI reference, which is this
				// setter's to release.
				IntPtr native_value = global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Route.WalkPath>.ToLocalJniHandle (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setPaths_Ljava_util_List_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPaths", "(Ljava/util/List;)V"), __args);
				} finally {
					// The local reference is deleted in finally, so it is freed even when the Java
					// call throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-managed getWalkQuery calls, created once by
		/// GetGetWalkQueryHandler.
		/// </summary>
		static Delegate cb_getWalkQuery;
#pragma warning disable 0169
		static Delegate GetGetWalkQueryHandler ()
		{
			if (cb_getWalkQuery == null)
				cb_getWalkQuery = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWalkQuery);
			return cb_getWalkQuery;
		}

		static IntPtr n_GetWalkQuery (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Route.WalkRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.WalkRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed query is returned to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.WalkQuery);
		}
#pragma warning restore 0169

		static Delegate cb_setWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_;
#pragma warning disable 0169
		static Delegate GetSetWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_Handler ()
		{
			if (cb_setWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_ == null)
				cb_setWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_);
			return cb_setWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_;
		}

		/// <summary>
		/// Entry point for Java setWalkQuery calls on managed subclass instances; both references
		/// stay owned by Java.
		/// </summary>
		static void n_SetWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Route.WalkRouteResult __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.WalkRouteResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Amap.Api.Services.Route.RouteSearch.WalkRouteQuery p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteSearch.WalkRouteQuery> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.WalkQuery = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for getWalkQuery and setWalkQuery, cached after their first lookup.
		/// </summary>
		static IntPtr id_getWalkQuery;
		static IntPtr id_setWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='WalkRouteResult']/method[@name='getWalkQuery' and count(parameter)=0]"
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='WalkRouteResult']/method[@name='setWalkQuery' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.route.RouteSearch.WalkRouteQuery']]"
		public virtual unsafe global::Com.Amap.Api.Services.Route.RouteSearch.WalkRouteQuery WalkQuery {
			[Register ("getWalkQuery", "()Lcom/amap/api/services/route/RouteSearch$WalkRouteQuery;", "GetGetWalkQueryHandler")]
			get {
				if (id_getWalkQuery == IntPtr.Zero)
					id_getWalkQuery = JNIEnv.GetMethodID (class_ref, "getWalkQuery", "()Lcom/amap/api/services/route/RouteSearch$WalkRouteQuery;");
				// Same split as Paths: a virtual call for an exact instance, a nonvirtual call on
				// ThresholdClass for subclasses to avoid calling back into a managed override.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteSearch.WalkRouteQuery> (JNIEnv.CallObjectMethod  (Handle, id_getWalkQuery), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteSearch.WalkRouteQuery> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWalkQuery", "()Lcom/amap/api/services/route/RouteSearch$WalkRouteQuery;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setWalkQuery", "(Lcom/amap/api/services/route/RouteSearch$WalkRouteQuery;)V", "GetSetWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_Handler")]
			set {
				if (id_setWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_ == IntPtr.Zero)
					id_setWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_ = JNIEnv.GetMethodID (class_ref, "setWalkQuery", "(Lcom/amap/api/services/route/RouteSearch$WalkRouteQuery;)V");
				// The query's existing handle is passed directly, so unlike Paths no temporary
				// local reference is created and none needs deleting.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// The subclass branch looks up the method ID on ThresholdClass on every call
				// instead of using the cached ID.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setWalkQuery_Lcom_amap_api_services_route_RouteSearch_WalkRouteQuery_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setWalkQuery", "(Lcom/amap/api/services/route/RouteSearch$WalkRouteQuery;)V"), __args);
			}
		}
	}
}
