/*
 * Wraps a Java bus route result object so managed code can read and write its bus query, its list
 * of bus paths and its taxi cost through JNI. A constructor must first create the Java peer and
 * bind it to Handle, because every property accessor calls the Java getter or setter on that
 * handle. Each accessor looks up its JNI method ID once, stores it in a static field and reuses it
 * afterwards. The n_ methods and their Get...Handler factories carry calls the other way, from
 * Java into the managed property, so a managed subclass can override the values Java sees. The
 * Creator property exposes the Java class's static CREATOR field for Parcelable support.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace Com.Amap.Api.Services.Route
{
	/// <summary>
	/// The Java class name ties this managed type to its Java peer, and DoNotGenerateAcw means no
	/// Java wrapper class is emitted for this type itself.
	/// </summary>
	[Register("com/amap/api/services/route/BusRouteResult", DoNotGenerateAcw = true)]
	public class BusRouteResult : RouteResult, IParcelable, IJavaObject, IDisposable
	{
		/// <summary>
		/// Holds the JNI field ID of the static CREATOR field and stays zero until Creator is first
		/// read.
		/// </summary>
		static IntPtr CREATOR_jfieldId;

		[Register("CREATOR")]
		public static IParcelableCreator Creator
		{
			get
			{
				if (CREATOR_jfieldId == IntPtr.Zero)
					CREATOR_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CREATOR", "Landroid/os/Parcelable$Creator;");
				IntPtr result = JNIEnv.GetStaticObjectField(class_ref, CREATOR_jfieldId);
				// TransferLocalRef hands the local reference to the returned wrapper, so it is not
				// deleted here.
				return global::Java.Lang.Object.GetObject<IParcelableCreator>(result, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Holds the cached class reference that FindClass fills in on its first successful lookup.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref
		{
			get { return JNIEnv.FindClass("com/amap/api/services/route/BusRouteResult", ref java_class_handle); }
		}

		/// <summary>
		/// This and ThresholdType let each accessor tell an exact BusRouteResult from a managed
		/// subclass.
		/// </summary>
		protected override IntPtr ThresholdClass
		{
			get { return class_ref; }
		}

		protected override Type ThresholdType
		{
			get { return typeof(BusRouteResult); }
		}

		/// <summary>
		/// Used when an existing Java object is wrapped, where transfer states who owns
		/// javaReference.
		/// </summary>
		protected BusRouteResult(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Landroid_os_Parcel_;

		[Register(".ctor", "(Landroid/os/Parcel;)V", "")]
		public unsafe BusRouteResult(Parcel p0) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists, as when Java constructed it
			// and activated this managed peer, so creating a second one is skipped.
			if (Handle != IntPtr.Zero)
				return;

			JValue* args = stackalloc JValue[1];
			args[0] = new JValue(p0);
			// A managed subclass gets an instance of its own Java class, built from its runtime
			// type, so Java calls reach the subclass's overrides.
			if (GetType() != typeof(BusRouteResult))
			{
				SetHandle(JNIEnv.StartCreateInstance(GetType(), "(Landroid/os/Parcel;)V", args), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance(Handle, "(Landroid/os/Parcel;)V", args);
				return;
			}

			if (id_ctor_Landroid_os_Parcel_ == IntPtr.Zero)
				id_ctor_Landroid_os_Parcel_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Landroid/os/Parcel;)V");
			// Creation is split into two steps so that Handle is set before the Java constructor
			// runs, which lets callbacks made during construction find this peer.
			SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_os_Parcel_, args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_os_Parcel_, args);
		}

		static IntPtr id_ctor;

		[Register(".ctor", "()V", "")]
		public BusRouteResult() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			if (GetType() != typeof(BusRouteResult))
			{
				SetHandle(JNIEnv.StartCreateInstance(GetType(), "()V", new JValue[0]), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance(Handle, "()V", new JValue[0]);
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID(class_ref, "<init>", "()V");
			SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor, new JValue[0]), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor, new JValue[0]);
		}

		static Delegate cb_getBusQuery;
		/// <summary>
		/// The runtime calls this factory, named in the getter's Register attribute, when it binds
		/// Java's getBusQuery to a managed subclass. The delegate is built once and then reused.
		/// </summary>
		static Delegate GetGetBusQueryHandler()
		{
			if (cb_getBusQuery == null)
				cb_getBusQuery = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, IntPtr>(n_GetBusQuery));
			return cb_getBusQuery;
		}

		static IntPtr n_GetBusQuery(IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the reference belongs to the calling Java frame and
			// must not be released here.
			BusRouteResult self = global::Java.Lang.Object.GetObject<BusRouteResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns a new local reference, which Java takes as the method's return value.
			return JNIEnv.ToLocalJniHandle(self.BusQuery);
		}

		static Delegate cb_setBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_;
		static Delegate GetSetBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_Handler()
		{
			if (cb_setBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_ == null)
				cb_setBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_SetBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_));
			return cb_setBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_;
		}

		static void n_SetBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			BusRouteResult self = global::Java.Lang.Object.GetObject<BusRouteResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The argument is wrapped without taking ownership, for the same reason as the
			// receiver.
			RouteSearch.BusRouteQuery query = global::Java.Lang.Object.GetObject<RouteSearch.BusRouteQuery>(native_p0, JniHandleOwnership.DoNotTransfer);
			self.BusQuery = query;
		}

		static IntPtr id_getBusQuery;
		static IntPtr id_setBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_;

		public virtual unsafe RouteSearch.BusRouteQuery BusQuery
		{
			[Register("getBusQuery", "()Lcom/amap/api/services/route/RouteSearch$BusRouteQuery;", "GetGetBusQueryHandler")]
			get
			{
				if (id_getBusQuery == IntPtr.Zero)
					id_getBusQuery = JNIEnv.GetMethodID(class_ref, "getBusQuery", "()Lcom/amap/api/services/route/RouteSearch$BusRouteQuery;");

				// For an exact BusRouteResult a virtual call is enough, while a subclass gets a
				// nonvirtual call to the Java implementation so that its own override is not
				// entered again. The method ID for the nonvirtual call is looked up again on every
				// call.
				if (GetType() == ThresholdType)
					return global::Java.Lang.Object.GetObject<RouteSearch.BusRouteQuery>(JNIEnv.CallObjectMethod(Handle, id_getBusQuery), JniHandleOwnership.TransferLocalRef);
				return global::Java.Lang.Object.GetObject<RouteSearch.BusRouteQuery>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getBusQuery", "()Lcom/amap/api/services/route/RouteSearch$BusRouteQuery;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register("setBusQuery", "(Lcom/amap/api/services/route/RouteSearch$BusRouteQuery;)V", "GetSetBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_Handler")]
			set
			{
				if (id_setBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_ == IntPtr.Zero)
					id_setBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_ = JNIEnv.GetMethodID(class_ref, "setBusQuery", "(Lcom/amap/api/services/route/RouteSearch$BusRouteQuery;)V");

				JValue* args = stackalloc JValue[1];
				// The query's Java handle is passed as the only argument of setBusQuery.
				args[0] = new JValue(value);
				if (GetType() == ThresholdType)
					JNIEnv.CallVoidMethod(Handle, id_setBusQuery_Lcom_amap_api_services_route_RouteSearch_BusRouteQuery_, args);
				else
					JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setBusQuery", "(Lcom/amap/api/services/route/RouteSearch$BusRouteQuery;)V"), args);
			}
		}

		static Delegate cb_getPaths;
		static Delegate GetGetPathsHandler()
		{
			if (cb_getPaths == null)
				cb_getPaths = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, IntPtr>(n_GetPaths));
			return cb_getPaths;
		}

		static IntPtr n_GetPaths(IntPtr jnienv, IntPtr native__this)
		{
			BusRouteResult self = global::Java.Lang.Object.GetObject<BusRouteResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed list is converted to a Java list handle that Java receives as the return
			// value.
			return JavaList<BusPath>.ToLocalJniHandle(self.Paths);
		}

		static Delegate cb_setPaths_Ljava_util_List_;
		static Delegate GetSetPaths_Ljava_util_List_Handler()
		{
			if (cb_setPaths_Ljava_util_List_ == null)
				cb_setPaths_Ljava_util_List_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_SetPaths_Ljava_util_List_));
			return cb_setPaths_Ljava_util_List_;
		}

		static void n_SetPaths_Ljava_util_List_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			BusRouteResult self = global::Java.Lang.Object.GetObject<BusRouteResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming java.util.List as an IList<BusPath> without taking ownership of
			// the reference.
			IList<BusPath> paths = JavaList<BusPath>.FromJniHandle(native_p0, JniHandleOwnership.DoNotTransfer);
			self.Paths = paths;
		}

		static IntPtr id_getPaths;
		static IntPtr id_setPaths_Ljava_util_List_;

		public virtual unsafe IList<BusPath> Paths
		{
			[Register("getPaths", "()Ljava/util/List;", "GetGetPathsHandler")]
			get
			{
				if (id_getPaths == IntPtr.Zero)
					id_getPaths = JNIEnv.GetMethodID(class_ref, "getPaths", "()Ljava/util/List;");

				// The returned list is a wrapper over the Java list that getPaths returns, and it
				// owns that local reference.
				if (GetType() == ThresholdType)
					return JavaList<BusPath>.FromJniHandle(JNIEnv.CallObjectMethod(Handle, id_getPaths), JniHandleOwnership.TransferLocalRef);
				return JavaList<BusPath>.FromJniHandle(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getPaths", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register("setPaths", "(Ljava/util/List;)V", "GetSetPaths_Ljava_util_List_Handler")]
			set
			{
				if (id_setPaths_Ljava_util_List_ == IntPtr.Zero)
					id_setPaths_Ljava_util_List_ = JNIEnv.GetMethodID(class_ref, "setPaths", "(Ljava/util/List;)V");

				// The managed list is converted before the call. The finally block deletes the
				// local reference even if the Java call throws, so repeated sets do not build up
				// local references.
				IntPtr native_value = JavaList<BusPath>.ToLocalJniHandle(value);
				try
				{
					JValue* args = stackalloc JValue[1];
					args[0] = new JValue(native_value);
					if (GetType() == ThresholdType)
						JNIEnv.CallVoidMethod(Handle, id_setPaths_Ljava_util_List_, args);
					else
						JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setPaths", "(Ljava/util/List;)V"), args);
				}
				finally
				{
					JNIEnv.DeleteLocalRef(native_value);
				}
			}
		}

		static Delegate cb_getTaxiCost;
		static Delegate GetGetTaxiCostHandler()
		{
			if (cb_getTaxiCost == null)
				cb_getTaxiCost = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, float>(n_GetTaxiCost));
			return cb_getTaxiCost;
		}

		/// <summary>
		/// The float crosses JNI as a primitive, so no handle has to be converted or released.
		/// </summary>
		static float n_GetTaxiCost(IntPtr jnienv, IntPtr native__this)
		{
			BusRouteResult self = global::Java.Lang.Object.GetObject<BusRouteResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return self.TaxiCost;
		}

		static Delegate cb_setTaxiCost_F;
		static Delegate GetSetTaxiCost_FHandler()
		{
			if (cb_setTaxiCost_F == null)
				cb_setTaxiCost_F = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, float>(n_SetTaxiCost_F));
			return cb_setTaxiCost_F;
		}

		static void n_SetTaxiCost_F(IntPtr jnienv, IntPtr native__this, float p0)
		{
			BusRouteResult self = global::Java.Lang.Object.GetObject<BusRouteResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Goes through the virtual TaxiCost property, so a subclass override receives the
			// value that Java set.
			self.TaxiCost = p0;
		}

		static IntPtr id_getTaxiCost;
		static IntPtr id_setTaxiCost_F;

		public virtual unsafe float TaxiCost
		{
			[Register("getTaxiCost", "()F", "GetGetTaxiCostHandler")]
			get
			{
				if (id_getTaxiCost == IntPtr.Zero)
					id_getTaxiCost = JNIEnv.GetMethodID(class_ref, "getTaxiCost", "()F");

				// Same dispatch rule as BusQuery: a virtual call for the exact type and a
				// nonvirtual call for a subclass.
				if (GetType() == ThresholdType)
					return JNIEnv.CallFloatMethod(Handle, id_getTaxiCost);
				return JNIEnv.CallNonvirtualFloatMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getTaxiCost", "()F"));
			}
			[Register("setTaxiCost", "(F)V", "GetSetTaxiCost_FHandler")]
			set
			{
				if (id_setTaxiCost_F == IntPtr.Zero)
					id_setTaxiCost_F = JNIEnv.GetMethodID(class_ref, "setTaxiCost", "(F)V");

				JValue* args = stackalloc JValue[1];
				// The float is packed straight into the argument slot with no reference to free
				// afterwards.
				args[0] = new JValue(value);
				if (GetType() == ThresholdType)
					JNIEnv.CallVoidMethod(Handle, id_setTaxiCost_F, args);
				else
					JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setTaxiCost", "(F)V"), args);
			}
		}
	}
}
