/*
 * Exposes a Java point-of-interest detail object to C#. It extends the PoiItem wrapper with
 * cinema, dining, hotel and scenic sub-objects, discount and group-buy lists, and a nested
 * DeepType enumeration. Each member looks up its JNI class, field or method ID the first time it
 * is used, caches it in a static field, and then calls into the Java object behind Handle. Each
 * call compares the runtime type with ThresholdType to choose virtual or nonvirtual dispatch, so a
 * managed subclass can reach the Java base behavior without looping back into its own override.
 * For calls coming from Java, the Register attributes name static handlers that return cached
 * delegates; the n_ callbacks behind them wrap the incoming JNI handles and forward to the virtual
 * C# members.
 */
using System;
using System.Collections.Generic;

using Android.Runtime;
using Java.Interop;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Com.Amap.Api.Services.Poisearch {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']"
	[global::Android.Runtime.Register ("com/amap/api/services/poisearch/PoiItemDetail", DoNotGenerateAcw=true)]
	public class PoiItemDetail : global::Com.Amap.Api.Services.Core.PoiItem {
		/// <java-name>
		/// CREATOR
		/// </java-name>
		[Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator Creator {
			// Reads the static CREATOR field, which Android's Parcelable protocol uses to rebuild
			// instances from a Parcel. Only the field ID is cached. The field value is read again
			// on every access, so each call builds its wrapper from a fresh local reference.
			get {
				// A zero ID means the field has not been resolved yet. After the first access the
				// stored ID is reused and GetStaticFieldID is not called again.
				if (CREATOR_jfieldId == IntPtr.Zero)
					CREATOR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CREATOR", "Landroid/os/Parcelable$Creator;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, CREATOR_jfieldId);
				// TransferLocalRef hands the local reference returned by GetStaticObjectField to
				// the new wrapper, which then owns it; the getter must not delete it itself.
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached JNI field ID for CREATOR. It is zero until the Creator getter first runs.
		/// </summary>
		static IntPtr CREATOR_jfieldId;


		/// <summary>
		/// Storage for the class lookup. FindClass fills it through the ref parameter on first use
		/// and returns the stored value afterwards.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// Every field, method and constructor ID in the outer class is resolved against
				// this class reference. The class name here must therefore match the Java class
				// exactly, or every lookup fails.
				return JNIEnv.FindClass ("com/amap/api/services/poisearch/PoiItemDetail", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class used for nonvirtual calls when the object is a managed subclass. Pointing
		/// at this class makes those calls run the Java implementation declared here rather than
		/// any override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every member compares this with GetType(). Equal means the object is exactly this
		/// wrapper, and a normal virtual JNI call is made. Any other type means a managed subclass,
		/// and the member switches to a nonvirtual call on ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (PoiItemDetail); }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer argument tells the wrapper whether
		/// it takes ownership of javaReference or leaves its release to the caller.
		/// </summary>
		protected PoiItemDetail (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the four-argument Java constructor. It is filled only on the exact-type
		/// path, because subclass construction looks up its constructor by signature instead.
		/// </summary>
		static IntPtr id_ctor_Ljava_lang_String_Lcom_amap_api_services_core_LatLonPoint_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/constructor[@name='PoiItemDetail' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.amap.api.services.core.LatLonPoint'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;Lcom/amap/api/services/core/LatLonPoint;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe PoiItemDetail (string p0, global::Com.Amap.Api.Services.Core.LatLonPoint p1, string p2, string p3) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java peer is already attached to this managed object.
			// Creating another one here would leave a second Java object with nothing pointing to
			// it.
			if (Handle != IntPtr.Zero)
				return;

			// Each string argument becomes a JNI local reference, and the finally block releases
			// all three on every exit path. p1 needs no conversion because JValue accepts the
			// wrapped Java object directly.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			try {
				// The slot order must match the constructor signature string (String, LatLonPoint,
				// String, String). A mismatch would pass a LatLonPoint where Java expects a
				// String.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (native_p2);
				__args [3] = new JValue (native_p3);
				// A managed subclass needs a Java object of its own peer type rather than a plain
				// PoiItemDetail. Creation therefore goes through the Type-based overload, which
				// finds the matching constructor from the signature string.
				if (GetType () != typeof (PoiItemDetail)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;Lcom/amap/api/services/core/LatLonPoint;Ljava/lang/String;Ljava/lang/String;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// Creation has two steps. The handle from StartCreateInstance is stored first,
					// then FinishCreateInstance runs the constructor on that same object with the
					// same argument array. The early return skips the exact-type path below.
					JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;Lcom/amap/api/services/core/LatLonPoint;Ljava/lang/String;Ljava/lang/String;)V", __args);
					return;
				}

				// Only exact PoiItemDetail instances reach this point, so the constructor ID can
				// be resolved once against class_ref and kept for every later construction.
				if (id_ctor_Ljava_lang_String_Lcom_amap_api_services_core_LatLonPoint_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
					id_ctor_Ljava_lang_String_Lcom_amap_api_services_core_LatLonPoint_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;Lcom/amap/api/services/core/LatLonPoint;Ljava/lang/String;Ljava/lang/String;)V");
				// The same two-step creation as the subclass branch, but keyed by the cached
				// constructor ID instead of the managed Type.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_Lcom_amap_api_services_core_LatLonPoint_Ljava_lang_String_Ljava_lang_String_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_Lcom_amap_api_services_core_LatLonPoint_Ljava_lang_String_Ljava_lang_String_, __args);
			} finally {
				// Runs after both branches, including the early return for subclasses, so the
				// three string references never outlive the constructor call.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
			}

		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate handed to the runtime for Java calls of getCinema. It stays null until the
		/// handler named in the getter's Register attribute is first asked for it.
		/// </summary>
		static Delegate cb_getCinema;
#pragma warning restore 0169

		/// <summary>
		/// Builds the delegate once around n_GetCinema and returns that same instance on every
		/// later request.
		/// </summary>
		static Delegate GetGetCinemaHandler ()
		{
			if (cb_getCinema == null)
				cb_getCinema = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCinema);
			return cb_getCinema;
		}

		/// <summary>
		/// Called from Java for getCinema. It finds the managed wrapper for the Java this
		/// reference, reads the virtual Cinema property (so a C# override takes effect), and
		/// returns a new local reference for Java to receive.
		/// </summary>
		static IntPtr n_GetCinema (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the this reference belongs to the Java caller's frame;
			// taking ownership would delete a reference that Java still uses.
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Cinema);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate handed to the runtime for Java calls of setCinema. It is created lazily by the
		/// handler below.
		/// </summary>
		static Delegate cb_setCinema_Lcom_amap_api_services_poisearch_Cinema_;
#pragma warning restore 0169

		/// <summary>
		/// Creates the setter callback delegate on first request and returns the cached instance
		/// afterwards.
		/// </summary>
		static Delegate GetSetCinema_Lcom_amap_api_services_poisearch_Cinema_Handler ()
		{
			if (cb_setCinema_Lcom_amap_api_services_poisearch_Cinema_ == null)
				cb_setCinema_Lcom_amap_api_services_poisearch_Cinema_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCinema_Lcom_amap_api_services_poisearch_Cinema_);
			return cb_setCinema_Lcom_amap_api_services_poisearch_Cinema_;
		}

		/// <summary>
		/// Called from Java for setCinema. Both the target and the argument are wrapped with
		/// DoNotTransfer because the caller still owns those references. The value is then assigned
		/// through the virtual setter so a managed override sees it.
		/// </summary>
		static void n_SetCinema_Lcom_amap_api_services_poisearch_Cinema_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Amap.Api.Services.Poisearch.Cinema p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Cinema> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Cinema = p0;
		}

		/// <summary>
		/// Method ID for getCinema. It is resolved the first time the getter runs on an exact
		/// PoiItemDetail.
		/// </summary>
		static IntPtr id_getCinema;
		/// <summary>
		/// Method ID for setCinema, cached the same way by the setter.
		/// </summary>
		static IntPtr id_setCinema_Lcom_amap_api_services_poisearch_Cinema_;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/property[@name='cinema']"
		public virtual unsafe global::Com.Amap.Api.Services.Poisearch.Cinema Cinema {
			// The third Register argument names the static handler that supplies the callback
			// delegate for Java calls of this getter.
			[Register ("getCinema", "()Lcom/amap/api/services/poisearch/Cinema;", "GetGetCinemaHandler")]
			get {
				// The cached ID serves only the virtual branch. The subclass branch resolves its
				// ID against ThresholdClass again on every call and never caches it.
				if (id_getCinema == IntPtr.Zero)
					id_getCinema = JNIEnv.GetMethodID (class_ref, "getCinema", "()Lcom/amap/api/services/poisearch/Cinema;");
				// For an exact instance, a virtual call lets Java dispatch to the object's real
				// implementation. For a subclass, the nonvirtual call goes straight to this
				// class's Java method, so a C# override that calls base.Cinema is not routed back
				// into itself.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Cinema> (JNIEnv.CallObjectMethod (Handle, id_getCinema), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Cinema> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCinema", "()Lcom/amap/api/services/poisearch/Cinema;")), JniHandleOwnership.TransferLocalRef);
			}
			// Register entry for the Java setter and the handler that supplies its callback
			// delegate.
			[Register ("setCinema", "(Lcom/amap/api/services/poisearch/Cinema;)V", "GetSetCinema_Lcom_amap_api_services_poisearch_Cinema_Handler")]
			set {
				// Resolves the setCinema ID once and reuses it for later virtual calls.
				if (id_setCinema_Lcom_amap_api_services_poisearch_Cinema_ == IntPtr.Zero)
					id_setCinema_Lcom_amap_api_services_poisearch_Cinema_ = JNIEnv.GetMethodID (class_ref, "setCinema", "(Lcom/amap/api/services/poisearch/Cinema;)V");
				// The single argument is built on the stack and holds value's Java reference. No
				// local reference is created, so there is nothing to delete afterwards.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Same dispatch choice as the getter: virtual for an exact instance, nonvirtual on
				// ThresholdClass for a managed subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setCinema_Lcom_amap_api_services_poisearch_Cinema_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCinema", "(Lcom/amap/api/services/poisearch/Cinema;)V"), __args);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of getDining, following the same lazy pattern as the
		/// Cinema callbacks.
		/// </summary>
		static Delegate cb_getDining;
#pragma warning restore 0169

		/// <summary>
		/// Returns the cached getDining delegate, creating it on the first request.
		/// </summary>
		static Delegate GetGetDiningHandler ()
		{
			if (cb_getDining == null)
				cb_getDining = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDining);
			return cb_getDining;
		}

		/// <summary>
		/// Forwards a Java getDining call to the virtual Dining property and returns its value to
		/// Java as a new local reference.
		/// </summary>
		static IntPtr n_GetDining (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Dining);
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of setDining, filled by the handler below.
		/// </summary>
		static Delegate cb_setDining_Lcom_amap_api_services_poisearch_Dining_;
#pragma warning restore 0169

		/// <summary>
		/// Creates the setDining delegate once; later requests get the same instance.
		/// </summary>
		static Delegate GetSetDining_Lcom_amap_api_services_poisearch_Dining_Handler ()
		{
			if (cb_setDining_Lcom_amap_api_services_poisearch_Dining_ == null)
				cb_setDining_Lcom_amap_api_services_poisearch_Dining_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDining_Lcom_amap_api_services_poisearch_Dining_);
			return cb_setDining_Lcom_amap_api_services_poisearch_Dining_;
		}

		/// <summary>
		/// Wraps the caller-owned references without taking ownership and passes the Dining value
		/// through the virtual setter.
		/// </summary>
		static void n_SetDining_Lcom_amap_api_services_poisearch_Dining_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Amap.Api.Services.Poisearch.Dining p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Dining> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Dining = p0;
		}

		/// <summary>
		/// Method ID for getDining, resolved on the first exact-type read.
		/// </summary>
		static IntPtr id_getDining;
		/// <summary>
		/// Method ID for setDining, resolved on the first exact-type write.
		/// </summary>
		static IntPtr id_setDining_Lcom_amap_api_services_poisearch_Dining_;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/property[@name='dining']"
		public virtual unsafe global::Com.Amap.Api.Services.Poisearch.Dining Dining {
			// Maps this getter to Java getDining and names its callback handler.
			[Register ("getDining", "()Lcom/amap/api/services/poisearch/Dining;", "GetGetDiningHandler")]
			get {
				// The nonvirtual branch below does its own lookup against ThresholdClass on every
				// call and does not use this cached ID.
				if (id_getDining == IntPtr.Zero)
					id_getDining = JNIEnv.GetMethodID (class_ref, "getDining", "()Lcom/amap/api/services/poisearch/Dining;");
				// Exact type means a virtual call. A subclass gets a nonvirtual call to this
				// class's Java getDining, which keeps base calls from re-entering the override.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Dining> (JNIEnv.CallObjectMethod (Handle, id_getDining), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Dining> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDining", "()Lcom/amap/api/services/poisearch/Dining;")), JniHandleOwnership.TransferLocalRef);
			}
			// Maps this setter to Java setDining and names its callback handler.
			[Register ("setDining", "(Lcom/amap/api/services/poisearch/Dining;)V", "GetSetDining_Lcom_amap_api_services_poisearch_Dining_Handler")]
			set {
				// Caches the setDining ID on first use.
				if (id_setDining_Lcom_amap_api_services_poisearch_Dining_ == IntPtr.Zero)
					id_setDining_Lcom_amap_api_services_poisearch_Dining_ = JNIEnv.GetMethodID (class_ref, "setDining", "(Lcom/amap/api/services/poisearch/Dining;)V");
				// Passes value's Java reference as the only argument; no temporary reference is
				// created, so nothing needs cleanup.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Virtual call for an exact instance, nonvirtual call on ThresholdClass for a
				// managed subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setDining_Lcom_amap_api_services_poisearch_Dining_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDining", "(Lcom/amap/api/services/poisearch/Dining;)V"), __args);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of getDiscounts. Discounts has a getter only; entries
		/// reach the Java object through AddDiscount and InitDiscounts.
		/// </summary>
		static Delegate cb_getDiscounts;
#pragma warning restore 0169

		/// <summary>
		/// Lazily creates and then reuses the getDiscounts delegate.
		/// </summary>
		static Delegate GetGetDiscountsHandler ()
		{
			if (cb_getDiscounts == null)
				cb_getDiscounts = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDiscounts);
			return cb_getDiscounts;
		}

		/// <summary>
		/// Reads the virtual Discounts property and turns the managed list into a Java list local
		/// reference with JavaList.ToLocalJniHandle, so Java receives a java.util.List.
		/// </summary>
		static IntPtr n_GetDiscounts (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Discount>.ToLocalJniHandle (__this.Discounts);
		}

		/// <summary>
		/// Method ID for getDiscounts, cached after the first exact-type read.
		/// </summary>
		static IntPtr id_getDiscounts;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/property[@name='discounts']"
		public virtual global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Poisearch.Discount> Discounts {
			// The Java signature returns a raw java.util.List. The element type Discount is
			// applied only on the C# side, through JavaList.
			[Register ("getDiscounts", "()Ljava/util/List;", "GetGetDiscountsHandler")]
			get {
				// Resolves the getDiscounts ID once for the virtual branch.
				if (id_getDiscounts == IntPtr.Zero)
					id_getDiscounts = JNIEnv.GetMethodID (class_ref, "getDiscounts", "()Ljava/util/List;");
				// FromJniHandle with TransferLocalRef wraps the returned Java list as an IList of
				// Discount, and the wrapper takes over the local reference.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Discount>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getDiscounts), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Discount>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDiscounts", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of getGroupbuys. Like Discounts, the matching property
		/// has no setter.
		/// </summary>
		static Delegate cb_getGroupbuys;
#pragma warning restore 0169

		/// <summary>
		/// Creates the getGroupbuys delegate on first request and reuses it afterwards.
		/// </summary>
		static Delegate GetGetGroupbuysHandler ()
		{
			if (cb_getGroupbuys == null)
				cb_getGroupbuys = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGroupbuys);
			return cb_getGroupbuys;
		}

		/// <summary>
		/// Reads the virtual Groupbuys property and hands Java a list local reference built by
		/// JavaList.ToLocalJniHandle.
		/// </summary>
		static IntPtr n_GetGroupbuys (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Groupbuy>.ToLocalJniHandle (__this.Groupbuys);
		}

		/// <summary>
		/// Method ID for getGroupbuys, cached after the first exact-type read.
		/// </summary>
		static IntPtr id_getGroupbuys;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/property[@name='groupbuys']"
		public virtual global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Poisearch.Groupbuy> Groupbuys {
			[Register ("getGroupbuys", "()Ljava/util/List;", "GetGetGroupbuysHandler")]
			get {
				// Resolves the getGroupbuys ID once; the subclass branch looks up its own ID each
				// call.
				if (id_getGroupbuys == IntPtr.Zero)
					id_getGroupbuys = JNIEnv.GetMethodID (class_ref, "getGroupbuys", "()Ljava/util/List;");
				// Chooses virtual or nonvirtual dispatch, then wraps the returned Java list as an
				// IList of Groupbuy that owns the local reference.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Groupbuy>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getGroupbuys), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Groupbuy>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getGroupbuys", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of getHotel.
		/// </summary>
		static Delegate cb_getHotel;
#pragma warning restore 0169

		/// <summary>
		/// Returns the cached getHotel delegate, building it on the first request.
		/// </summary>
		static Delegate GetGetHotelHandler ()
		{
			if (cb_getHotel == null)
				cb_getHotel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHotel);
			return cb_getHotel;
		}

		/// <summary>
		/// Forwards a Java getHotel call to the virtual Hotel property and returns a new local
		/// reference to Java.
		/// </summary>
		static IntPtr n_GetHotel (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Hotel);
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of setHotel.
		/// </summary>
		static Delegate cb_setHotel_Lcom_amap_api_services_poisearch_Hotel_;
#pragma warning restore 0169

		/// <summary>
		/// Creates the setHotel delegate once and returns the same instance afterwards.
		/// </summary>
		static Delegate GetSetHotel_Lcom_amap_api_services_poisearch_Hotel_Handler ()
		{
			if (cb_setHotel_Lcom_amap_api_services_poisearch_Hotel_ == null)
				cb_setHotel_Lcom_amap_api_services_poisearch_Hotel_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetHotel_Lcom_amap_api_services_poisearch_Hotel_);
			return cb_setHotel_Lcom_amap_api_services_poisearch_Hotel_;
		}

		/// <summary>
		/// Wraps the target and the Hotel argument without taking their references, then assigns
		/// through the virtual setter.
		/// </summary>
		static void n_SetHotel_Lcom_amap_api_services_poisearch_Hotel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Amap.Api.Services.Poisearch.Hotel p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Hotel> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Hotel = p0;
		}

		/// <summary>
		/// Method ID for getHotel.
		/// </summary>
		static IntPtr id_getHotel;
		/// <summary>
		/// Method ID for setHotel. Both this and getHotel's ID stay zero until their accessor first
		/// runs on an exact instance.
		/// </summary>
		static IntPtr id_setHotel_Lcom_amap_api_services_poisearch_Hotel_;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/property[@name='hotel']"
		public virtual unsafe global::Com.Amap.Api.Services.Poisearch.Hotel Hotel {
			// Maps this getter to Java getHotel and names its callback handler.
			[Register ("getHotel", "()Lcom/amap/api/services/poisearch/Hotel;", "GetGetHotelHandler")]
			get {
				if (id_getHotel == IntPtr.Zero)
					id_getHotel = JNIEnv.GetMethodID (class_ref, "getHotel", "()Lcom/amap/api/services/poisearch/Hotel;");
				// Virtual call for an exact PoiItemDetail; for a subclass, a nonvirtual call that
				// always runs this class's Java getHotel.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Hotel> (JNIEnv.CallObjectMethod (Handle, id_getHotel), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Hotel> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHotel", "()Lcom/amap/api/services/poisearch/Hotel;")), JniHandleOwnership.TransferLocalRef);
			}
			// Maps this setter to Java setHotel and names its callback handler.
			[Register ("setHotel", "(Lcom/amap/api/services/poisearch/Hotel;)V", "GetSetHotel_Lcom_amap_api_services_poisearch_Hotel_Handler")]
			set {
				if (id_setHotel_Lcom_amap_api_services_poisearch_Hotel_ == IntPtr.Zero)
					id_setHotel_Lcom_amap_api_services_poisearch_Hotel_ = JNIEnv.GetMethodID (class_ref, "setHotel", "(Lcom/amap/api/services/poisearch/Hotel;)V");
				// One stack argument carrying value's Java reference. It is not a new local
				// reference, so no cleanup follows.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Same dispatch rule as the other setters, keyed by comparing GetType() with
				// ThresholdType.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setHotel_Lcom_amap_api_services_poisearch_Hotel_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHotel", "(Lcom/amap/api/services/poisearch/Hotel;)V"), __args);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of getScenic.
		/// </summary>
		static Delegate cb_getScenic;
#pragma warning restore 0169

		/// <summary>
		/// Creates the getScenic delegate on first request; later requests reuse it.
		/// </summary>
		static Delegate GetGetScenicHandler ()
		{
			if (cb_getScenic == null)
				cb_getScenic = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetScenic);
			return cb_getScenic;
		}

		/// <summary>
		/// Forwards a Java getScenic call to the virtual Scenic property and returns its Java
		/// reference as a new local handle.
		/// </summary>
		static IntPtr n_GetScenic (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Scenic);
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of setScenic.
		/// </summary>
		static Delegate cb_setScenic_Lcom_amap_api_services_poisearch_Scenic_;
#pragma warning restore 0169

		/// <summary>
		/// Lazily builds and then reuses the setScenic delegate.
		/// </summary>
		static Delegate GetSetScenic_Lcom_amap_api_services_poisearch_Scenic_Handler ()
		{
			if (cb_setScenic_Lcom_amap_api_services_poisearch_Scenic_ == null)
				cb_setScenic_Lcom_amap_api_services_poisearch_Scenic_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetScenic_Lcom_amap_api_services_poisearch_Scenic_);
			return cb_setScenic_Lcom_amap_api_services_poisearch_Scenic_;
		}

		/// <summary>
		/// Wraps the caller-owned references with DoNotTransfer and assigns the Scenic value
		/// through the virtual setter.
		/// </summary>
		static void n_SetScenic_Lcom_amap_api_services_poisearch_Scenic_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Amap.Api.Services.Poisearch.Scenic p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Scenic> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Scenic = p0;
		}

		/// <summary>
		/// Method ID for getScenic.
		/// </summary>
		static IntPtr id_getScenic;
		/// <summary>
		/// Method ID for setScenic.
		/// </summary>
		static IntPtr id_setScenic_Lcom_amap_api_services_poisearch_Scenic_;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/property[@name='scenic']"
		public virtual unsafe global::Com.Amap.Api.Services.Poisearch.Scenic Scenic {
			// Maps this getter to Java getScenic and names its callback handler.
			[Register ("getScenic", "()Lcom/amap/api/services/poisearch/Scenic;", "GetGetScenicHandler")]
			get {
				if (id_getScenic == IntPtr.Zero)
					id_getScenic = JNIEnv.GetMethodID (class_ref, "getScenic", "()Lcom/amap/api/services/poisearch/Scenic;");
				// Exact type calls virtually; a subclass calls this class's Java getScenic
				// nonvirtually, so a base call does not recurse into the override.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Scenic> (JNIEnv.CallObjectMethod (Handle, id_getScenic), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Scenic> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScenic", "()Lcom/amap/api/services/poisearch/Scenic;")), JniHandleOwnership.TransferLocalRef);
			}
			// Maps this setter to Java setScenic and names its callback handler.
			[Register ("setScenic", "(Lcom/amap/api/services/poisearch/Scenic;)V", "GetSetScenic_Lcom_amap_api_services_poisearch_Scenic_Handler")]
			set {
				if (id_setScenic_Lcom_amap_api_services_poisearch_Scenic_ == IntPtr.Zero)
					id_setScenic_Lcom_amap_api_services_poisearch_Scenic_ = JNIEnv.GetMethodID (class_ref, "setScenic", "(Lcom/amap/api/services/poisearch/Scenic;)V");
				// Passes value's Java reference as the single argument, with no temporary
				// reference to release.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Virtual call for an exact instance, nonvirtual call on ThresholdClass otherwise.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setScenic_Lcom_amap_api_services_poisearch_Scenic_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScenic", "(Lcom/amap/api/services/poisearch/Scenic;)V"), __args);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of addDiscount.
		/// </summary>
		static Delegate cb_addDiscount_Lcom_amap_api_services_poisearch_Discount_;
#pragma warning restore 0169

		/// <summary>
		/// Creates the addDiscount delegate once and returns the cached instance afterwards.
		/// </summary>
		static Delegate GetAddDiscount_Lcom_amap_api_services_poisearch_Discount_Handler ()
		{
			if (cb_addDiscount_Lcom_amap_api_services_poisearch_Discount_ == null)
				cb_addDiscount_Lcom_amap_api_services_poisearch_Discount_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddDiscount_Lcom_amap_api_services_poisearch_Discount_);
			return cb_addDiscount_Lcom_amap_api_services_poisearch_Discount_;
		}

		/// <summary>
		/// Wraps the Java this and Discount references without taking ownership and forwards to the
		/// virtual AddDiscount, so a managed override receives Java's call.
		/// </summary>
		static void n_AddDiscount_Lcom_amap_api_services_poisearch_Discount_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Amap.Api.Services.Poisearch.Discount p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Discount> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddDiscount (p0);
		}

		/// <summary>
		/// Method ID for addDiscount, cached on the first exact-type call.
		/// </summary>
		static IntPtr id_addDiscount_Lcom_amap_api_services_poisearch_Discount_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/method[@name='addDiscount' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.poisearch.Discount']]"
		[Register ("addDiscount", "(Lcom/amap/api/services/poisearch/Discount;)V", "GetAddDiscount_Lcom_amap_api_services_poisearch_Discount_Handler")]
		public virtual unsafe void AddDiscount (global::Com.Amap.Api.Services.Poisearch.Discount p0)
		{
			// Appends one Discount on the Java side; the result of the call is visible afterwards
			// through Discounts.
			if (id_addDiscount_Lcom_amap_api_services_poisearch_Discount_ == IntPtr.Zero)
				id_addDiscount_Lcom_amap_api_services_poisearch_Discount_ = JNIEnv.GetMethodID (class_ref, "addDiscount", "(Lcom/amap/api/services/poisearch/Discount;)V");
			// The Discount is passed as its existing Java reference, so no local reference is
			// created or deleted.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Virtual call for an exact instance; otherwise a nonvirtual call to this class's Java
			// addDiscount.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_addDiscount_Lcom_amap_api_services_poisearch_Discount_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addDiscount", "(Lcom/amap/api/services/poisearch/Discount;)V"), __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of addGroupbuy.
		/// </summary>
		static Delegate cb_addGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_;
#pragma warning restore 0169

		/// <summary>
		/// Builds the addGroupbuy delegate on first request and reuses it afterwards.
		/// </summary>
		static Delegate GetAddGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_Handler ()
		{
			if (cb_addGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_ == null)
				cb_addGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_);
			return cb_addGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_;
		}

		/// <summary>
		/// Converts the caller-owned references with DoNotTransfer and forwards the Groupbuy to the
		/// virtual AddGroupbuy.
		/// </summary>
		static void n_AddGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Amap.Api.Services.Poisearch.Groupbuy p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.Groupbuy> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddGroupbuy (p0);
		}

		/// <summary>
		/// Method ID for addGroupbuy, resolved on the first exact-type call.
		/// </summary>
		static IntPtr id_addGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/method[@name='addGroupbuy' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.poisearch.Groupbuy']]"
		[Register ("addGroupbuy", "(Lcom/amap/api/services/poisearch/Groupbuy;)V", "GetAddGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_Handler")]
		public virtual unsafe void AddGroupbuy (global::Com.Amap.Api.Services.Poisearch.Groupbuy p0)
		{
			// Appends one Groupbuy on the Java side; the result of the call is visible afterwards
			// through Groupbuys.
			if (id_addGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_ == IntPtr.Zero)
				id_addGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_ = JNIEnv.GetMethodID (class_ref, "addGroupbuy", "(Lcom/amap/api/services/poisearch/Groupbuy;)V");
			// Passes the Groupbuy's Java reference directly; no temporary reference is involved.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Chooses virtual or nonvirtual dispatch by comparing the runtime type with
			// ThresholdType.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_addGroupbuy_Lcom_amap_api_services_poisearch_Groupbuy_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addGroupbuy", "(Lcom/amap/api/services/poisearch/Groupbuy;)V"), __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of getDeepType.
		/// </summary>
		static Delegate cb_getDeepType;
#pragma warning restore 0169

		/// <summary>
		/// Lazily creates and then reuses the getDeepType delegate.
		/// </summary>
		static Delegate GetGetDeepTypeHandler ()
		{
			if (cb_getDeepType == null)
				cb_getDeepType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDeepType);
			return cb_getDeepType;
		}

		/// <summary>
		/// Forwards a Java getDeepType call to the virtual GetDeepType method and returns the enum
		/// constant's Java reference as a new local handle.
		/// </summary>
		static IntPtr n_GetDeepType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetDeepType ());
		}

		/// <summary>
		/// Method ID for getDeepType. Its Java return type is the nested enum, written with a $
		/// separator in the signature.
		/// </summary>
		static IntPtr id_getDeepType;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/method[@name='getDeepType' and count(parameter)=0]"
		[Register ("getDeepType", "()Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;", "GetGetDeepTypeHandler")]
		public virtual global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType GetDeepType ()
		{
			// Resolves the getDeepType ID once against class_ref for the virtual branch.
			if (id_getDeepType == IntPtr.Zero)
				id_getDeepType = JNIEnv.GetMethodID (class_ref, "getDeepType", "()Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;");
			// Wraps the returned constant as a DeepType that owns the local reference. The
			// subclass branch uses a nonvirtual call on ThresholdClass.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType> (JNIEnv.CallObjectMethod (Handle, id_getDeepType), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDeepType", "()Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of initDiscounts.
		/// </summary>
		static Delegate cb_initDiscounts_Ljava_util_List_;
#pragma warning restore 0169

		/// <summary>
		/// Creates the initDiscounts delegate once and returns the same instance on later requests.
		/// </summary>
		static Delegate GetInitDiscounts_Ljava_util_List_Handler ()
		{
			if (cb_initDiscounts_Ljava_util_List_ == null)
				cb_initDiscounts_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_InitDiscounts_Ljava_util_List_);
			return cb_initDiscounts_Ljava_util_List_;
		}

		/// <summary>
		/// Called from Java for initDiscounts. The incoming java.util.List is wrapped as an IList
		/// of Discount before being forwarded to the virtual InitDiscounts.
		/// </summary>
		static void n_InitDiscounts_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer is used because the list reference belongs to the Java caller, which
			// still holds it after this callback returns.
			global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Poisearch.Discount> p0 = global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Discount>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.InitDiscounts (p0);
		}

		/// <summary>
		/// Method ID for initDiscounts, cached on the first exact-type call.
		/// </summary>
		static IntPtr id_initDiscounts_Ljava_util_List_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/method[@name='initDiscounts' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.amap.api.services.poisearch.Discount&gt;']]"
		[Register ("initDiscounts", "(Ljava/util/List;)V", "GetInitDiscounts_Ljava_util_List_Handler")]
		public virtual unsafe void InitDiscounts (global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Poisearch.Discount> p0)
		{
			// Resolves the initDiscounts ID once; the signature takes a raw java.util.List.
			if (id_initDiscounts_Ljava_util_List_ == IntPtr.Zero)
				id_initDiscounts_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "initDiscounts", "(Ljava/util/List;)V");
			// Converts the managed list into a Java list local reference before the call.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Discount>.ToLocalJniHandle (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Virtual call for an exact instance; for a managed subclass, a nonvirtual call to
				// this class's Java initDiscounts.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_initDiscounts_Ljava_util_List_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initDiscounts", "(Ljava/util/List;)V"), __args);
			} finally {
				// Deletes only this method's local reference. If Java kept the list object,
				// deleting the reference does not free it.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of initGroupbuys.
		/// </summary>
		static Delegate cb_initGroupbuys_Ljava_util_List_;
#pragma warning restore 0169

		/// <summary>
		/// Builds the initGroupbuys delegate on first request and reuses it afterwards.
		/// </summary>
		static Delegate GetInitGroupbuys_Ljava_util_List_Handler ()
		{
			if (cb_initGroupbuys_Ljava_util_List_ == null)
				cb_initGroupbuys_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_InitGroupbuys_Ljava_util_List_);
			return cb_initGroupbuys_Ljava_util_List_;
		}

		/// <summary>
		/// Wraps the caller-owned list reference as an IList of Groupbuy and forwards it to the
		/// virtual InitGroupbuys.
		/// </summary>
		static void n_InitGroupbuys_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Poisearch.Groupbuy> p0 = global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Groupbuy>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.InitGroupbuys (p0);
		}

		/// <summary>
		/// Method ID for initGroupbuys, resolved on the first exact-type call.
		/// </summary>
		static IntPtr id_initGroupbuys_Ljava_util_List_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/method[@name='initGroupbuys' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.amap.api.services.poisearch.Groupbuy&gt;']]"
		[Register ("initGroupbuys", "(Ljava/util/List;)V", "GetInitGroupbuys_Ljava_util_List_Handler")]
		public virtual unsafe void InitGroupbuys (global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Poisearch.Groupbuy> p0)
		{
			// Caches the initGroupbuys ID; the subclass branch looks up its own ID each call.
			if (id_initGroupbuys_Ljava_util_List_ == IntPtr.Zero)
				id_initGroupbuys_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "initGroupbuys", "(Ljava/util/List;)V");
			// Turns the managed list into a Java list local reference that the finally block
			// releases.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Poisearch.Groupbuy>.ToLocalJniHandle (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Same dispatch rule as InitDiscounts, based on GetType() compared with
				// ThresholdType.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_initGroupbuys_Ljava_util_List_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initGroupbuys", "(Ljava/util/List;)V"), __args);
			} finally {
				// Releases the list reference on every exit, including when the Java call throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback delegate for Java calls of setDeepType.
		/// </summary>
		static Delegate cb_setDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_;
#pragma warning restore 0169

		/// <summary>
		/// Lazily creates and then reuses the setDeepType delegate.
		/// </summary>
		static Delegate GetSetDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_Handler ()
		{
			if (cb_setDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_ == null)
				cb_setDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_);
			return cb_setDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_;
		}

		/// <summary>
		/// Wraps the Java enum constant as a DeepType without taking ownership and forwards it to
		/// the virtual SetDeepType.
		/// </summary>
		static void n_SetDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetDeepType (p0);
		}

		/// <summary>
		/// Method ID for setDeepType, cached after the first exact-type call.
		/// </summary>
		static IntPtr id_setDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail']/method[@name='setDeepType' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.poisearch.PoiItemDetail.DeepType']]"
		[Register ("setDeepType", "(Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;)V", "GetSetDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_Handler")]
		public virtual unsafe void SetDeepType (global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType p0)
		{
			// Stores one of the DeepType constants on the Java object; GetDeepType reads it back.
			if (id_setDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_ == IntPtr.Zero)
				id_setDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_ = JNIEnv.GetMethodID (class_ref, "setDeepType", "(Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;)V");
			// The constant is passed as its existing Java reference, so no local reference needs
			// cleanup.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Virtual call for an exact instance; otherwise a nonvirtual call to this class's Java
			// setDeepType.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setDeepType_Lcom_amap_api_services_poisearch_PoiItemDetail_DeepType_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDeepType", "(Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;)V"), __args);
		}

		/// <summary>
		/// Wraps the Java enum nested in PoiItemDetail. Its five constants, valueOf and values all
		/// resolve against the nested class's own class reference.
		/// </summary>
		[global::Android.Runtime.Register ("com/amap/api/services/poisearch/PoiItemDetail$DeepType", DoNotGenerateAcw=true)]
		public sealed class DeepType : global::Java.Lang.Enum {

			/// <summary>
			/// Cached field ID for CINEMA, zero until the Cinema constant is first read.
			/// </summary>
			static IntPtr CINEMA_jfieldId;
			/// <java-name>
			/// CINEMA
			/// </java-name>
			[Register ("CINEMA")]
			public static global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType Cinema {
				// Each read fetches the static field again and wraps the returned local reference.
				// Only the field ID is cached.
				get {
					if (CINEMA_jfieldId == IntPtr.Zero)
						CINEMA_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CINEMA", "Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, CINEMA_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached field ID for DINING.
			/// </summary>
			static IntPtr DINING_jfieldId;
			/// <java-name>
			/// DINING
			/// </java-name>
			[Register ("DINING")]
			public static global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType Dining {
				// Resolves the DINING field once, then reads and wraps the constant on every
				// access.
				get {
					if (DINING_jfieldId == IntPtr.Zero)
						DINING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DINING", "Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, DINING_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached field ID for HOTEL.
			/// </summary>
			static IntPtr HOTEL_jfieldId;
			/// <java-name>
			/// HOTEL
			/// </java-name>
			[Register ("HOTEL")]
			public static global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType Hotel {
				// Same lookup-then-read pattern for the HOTEL constant.
				get {
					if (HOTEL_jfieldId == IntPtr.Zero)
						HOTEL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HOTEL", "Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, HOTEL_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached field ID for SCENIC.
			/// </summary>
			static IntPtr SCENIC_jfieldId;
			/// <java-name>
			/// SCENIC
			/// </java-name>
			[Register ("SCENIC")]
			public static global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType Scenic {
				// Same lookup-then-read pattern for the SCENIC constant.
				get {
					if (SCENIC_jfieldId == IntPtr.Zero)
						SCENIC_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SCENIC", "Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SCENIC_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached field ID for UNKNOWN.
			/// </summary>
			static IntPtr UNKNOWN_jfieldId;
			/// <java-name>
			/// UNKNOWN
			/// </java-name>
			[Register ("UNKNOWN")]
			public static global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType Unknown {
				// Same lookup-then-read pattern for the UNKNOWN constant.
				get {
					if (UNKNOWN_jfieldId == IntPtr.Zero)
						UNKNOWN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "UNKNOWN", "Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, UNKNOWN_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// The new modifier hides the class_ref and java_class_handle inherited from
			/// Java.Lang.Enum. Lookups inside DeepType therefore use the nested Java class rather
			/// than java.lang.Enum.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// The $ in the name is the JNI form for a nested class; with a dot the lookup
					// would not find the nested class.
					return JNIEnv.FindClass ("com/amap/api/services/poisearch/PoiItemDetail$DeepType", ref java_class_handle);
				}
			}

			/// <summary>
			/// Nonvirtual calls made on a DeepType target the nested enum class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Compared with GetType() to choose between virtual and nonvirtual dispatch, as in the
			/// outer class.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (PoiItemDetail.DeepType); }
			}

			/// <summary>
			/// Internal, so callers outside this assembly cannot create DeepType values; they get
			/// the existing constants from the static properties, ValueOf or Values.
			/// </summary>
			internal DeepType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached static method ID for valueOf.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail.DeepType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;", "")]
			public static unsafe global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType ValueOf (string p0)
			{
				// Looks up a constant by its exact Java name, such as HOTEL. Under the Java enum
				// contract, a name that matches no constant makes valueOf throw
				// IllegalArgumentException.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;");
				// The name becomes a local string reference that the finally block deletes after
				// the static call returns.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// The wrapper takes ownership of the returned constant's local reference
					// through TransferLocalRef.
					global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType __ret = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType> (JNIEnv.CallStaticObjectMethod (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Cached static method ID for values.
			/// </summary>
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.poisearch']/class[@name='PoiItemDetail.DeepType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;", "")]
			public static global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/amap/api/services/poisearch/PoiItemDetail$DeepType;");
				// values returns a new Java array of all constants in Java declaration order.
				// GetArray turns it into a managed DeepType array and takes over the array's local
				// reference.
				return (global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Amap.Api.Services.Poisearch.PoiItemDetail.DeepType));
			}

		}

	}
}
