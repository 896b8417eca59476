/*
 * Exposes a Java geocoding class to .NET through JNI. Each method looks up its Java method ID
 * once, caches it in a static field, packs its argument into a stack-allocated JValue buffer and
 * calls the Java object behind Handle, wrapping any returned reference as a managed object.
 * Address-to-location and location-to-address queries each have a blocking form that returns
 * results and an "Asyn" form that returns nothing. The invoker class lets managed code call a
 * listener object that lives in Java, and its static n_ methods carry calls from Java into a
 * managed listener. Both events share one implementor, held weakly and installed through
 * SetOnGeocodeSearchListener.
 */
using System;
using Android.Runtime;

namespace Com.Amap.Api.Services.Geocoder {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']"
	[global::Android.Runtime.Register ("com/amap/api/services/geocoder/GeocodeSearch", DoNotGenerateAcw=true)]
	public sealed class GeocodeSearch : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']/field[@name='AMAP']"
		[Register ("AMAP")]
		public const string Amap = "autonavi";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']/field[@name='GPS']"
		[Register ("GPS")]
		public const string Gps = "gps";

		/// <summary>
		/// Cached JNI reference to the Java class; it stays zero until class_ref is first read.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// Passing the field by ref lets FindClass store the handle on the first call and
				// return that stored value on later calls; every method ID lookup below resolves
				// against it.
				return JNIEnv.FindClass ("com/amap/api/services/geocoder/GeocodeSearch", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this wrapper is bound to.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type paired with ThresholdClass above.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (GeocodeSearch); }
		}

		/// <summary>
		/// Wraps a Java reference that already exists; transfer says whether this wrapper takes
		/// ownership of that reference.
		/// </summary>
		internal GeocodeSearch (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Constructor method ID, resolved on the first direct construction and reused afterwards.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']/constructor[@name='GeocodeSearch' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe GeocodeSearch (global::Android.Content.Context p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java instance is already tied to this object, so a second
			// one is not created.
			if (Handle != IntPtr.Zero)
				return;

			// JNI signature for one android.content.Context argument and a void return.
			const string __id = "(Landroid/content/Context;)V";
			// The buffer lives on the stack, so it is only valid for the JNI calls made inside
			// this constructor.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () != typeof (GeocodeSearch)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), __id, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, __id, __args);
				return;
			}

			// The ID is resolved on first use against the cached class reference.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			// Allocation and the Java constructor call are split into two steps, and SetHandle
			// runs between them, so the Java constructor runs on an instance that is already tied
			// to this wrapper; TransferLocalRef makes the wrapper owner of the new local
			// reference.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, __args);
		}

		/// <summary>
		/// Cached ID for the blocking reverse lookup, which takes a RegeocodeQuery and returns one
		/// RegeocodeAddress.
		/// </summary>
		static IntPtr id_getFromLocation_Lcom_amap_api_services_geocoder_RegeocodeQuery_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']/method[@name='getFromLocation' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.geocoder.RegeocodeQuery']]"
		[Register ("getFromLocation", "(Lcom/amap/api/services/geocoder/RegeocodeQuery;)Lcom/amap/api/services/geocoder/RegeocodeAddress;", "")]
		public unsafe global::Com.Amap.Api.Services.Geocoder.RegeocodeAddress GetFromLocation (global::Com.Amap.Api.Services.Geocoder.RegeocodeQuery p0)
		{
			// Resolved on the first call and reused for every later call on any instance.
			if (id_getFromLocation_Lcom_amap_api_services_geocoder_RegeocodeQuery_ == IntPtr.Zero)
				id_getFromLocation_Lcom_amap_api_services_geocoder_RegeocodeQuery_ = JNIEnv.GetMethodID (class_ref, "getFromLocation", "(Lcom/amap/api/services/geocoder/RegeocodeQuery;)Lcom/amap/api/services/geocoder/RegeocodeAddress;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// CallObjectMethod yields a local reference; TransferLocalRef hands it to the new
			// managed wrapper, so it is not released here.
			global::Com.Amap.Api.Services.Geocoder.RegeocodeAddress __ret = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Geocoder.RegeocodeAddress> (JNIEnv.CallObjectMethod (Handle, id_getFromLocation_Lcom_amap_api_services_geocoder_RegeocodeQuery_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Cached ID for the asynchronous reverse lookup.
		/// </summary>
		static IntPtr id_getFromLocationAsyn_Lcom_amap_api_services_geocoder_RegeocodeQuery_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']/method[@name='getFromLocationAsyn' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.geocoder.RegeocodeQuery']]"
		[Register ("getFromLocationAsyn", "(Lcom/amap/api/services/geocoder/RegeocodeQuery;)V", "")]
		public unsafe void GetFromLocationAsyn (global::Com.Amap.Api.Services.Geocoder.RegeocodeQuery p0)
		{
			// Resolved once against the class and kept in the static.
			if (id_getFromLocationAsyn_Lcom_amap_api_services_geocoder_RegeocodeQuery_ == IntPtr.Zero)
				id_getFromLocationAsyn_Lcom_amap_api_services_geocoder_RegeocodeQuery_ = JNIEnv.GetMethodID (class_ref, "getFromLocationAsyn", "(Lcom/amap/api/services/geocoder/RegeocodeQuery;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Returns nothing. The listener interface below has an OnRegeocodeSearched callback
			// that takes a RegeocodeResult and an int.
			JNIEnv.CallVoidMethod  (Handle, id_getFromLocationAsyn_Lcom_amap_api_services_geocoder_RegeocodeQuery_, __args);
		}

		/// <summary>
		/// Cached ID for the blocking forward lookup, which returns a java.util.List.
		/// </summary>
		static IntPtr id_getFromLocationName_Lcom_amap_api_services_geocoder_GeocodeQuery_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']/method[@name='getFromLocationName' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.geocoder.GeocodeQuery']]"
		[Register ("getFromLocationName", "(Lcom/amap/api/services/geocoder/GeocodeQuery;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Geocoder.GeocodeAddress> GetFromLocationName (global::Com.Amap.Api.Services.Geocoder.GeocodeQuery p0)
		{
			// Resolved once against the class and kept in the static.
			if (id_getFromLocationName_Lcom_amap_api_services_geocoder_GeocodeQuery_ == IntPtr.Zero)
				id_getFromLocationName_Lcom_amap_api_services_geocoder_GeocodeQuery_ = JNIEnv.GetMethodID (class_ref, "getFromLocationName", "(Lcom/amap/api/services/geocoder/GeocodeQuery;)Ljava/util/List;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// FromJniHandle presents the returned java.util.List as IList<GeocodeAddress>, taking
			// ownership of the local reference the call returned.
			global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Geocoder.GeocodeAddress> __ret = global::Android.Runtime.JavaList<global::Com.Amap.Api.Services.Geocoder.GeocodeAddress>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getFromLocationName_Lcom_amap_api_services_geocoder_GeocodeQuery_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Cached ID for the asynchronous forward lookup.
		/// </summary>
		static IntPtr id_getFromLocationNameAsyn_Lcom_amap_api_services_geocoder_GeocodeQuery_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']/method[@name='getFromLocationNameAsyn' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.geocoder.GeocodeQuery']]"
		[Register ("getFromLocationNameAsyn", "(Lcom/amap/api/services/geocoder/GeocodeQuery;)V", "")]
		public unsafe void GetFromLocationNameAsyn (global::Com.Amap.Api.Services.Geocoder.GeocodeQuery p0)
		{
			// Resolved once against the class and kept in the static.
			if (id_getFromLocationNameAsyn_Lcom_amap_api_services_geocoder_GeocodeQuery_ == IntPtr.Zero)
				id_getFromLocationNameAsyn_Lcom_amap_api_services_geocoder_GeocodeQuery_ = JNIEnv.GetMethodID (class_ref, "getFromLocationNameAsyn", "(Lcom/amap/api/services/geocoder/GeocodeQuery;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Returns nothing. The matching listener callback is OnGeocodeSearched, which takes a
			// GeocodeResult and an int.
			JNIEnv.CallVoidMethod  (Handle, id_getFromLocationNameAsyn_Lcom_amap_api_services_geocoder_GeocodeQuery_, __args);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']/interface[@name='GeocodeSearch.OnGeocodeSearchListener']"
		[Register ("com/amap/api/services/geocoder/GeocodeSearch$OnGeocodeSearchListener", "", "Com.Amap.Api.Services.Geocoder.GeocodeSearch/IOnGeocodeSearchListenerInvoker")]
		public interface IOnGeocodeSearchListener : global::Android.Runtime.IJavaObject, IDisposable
		{

			/// <summary>
			/// The third Register argument names the invoker's handler getter, which the runtime
			/// uses to bind this Java callback to managed code; the int p1 is passed through
			/// unchanged.
			/// </summary>
			[Register ("onGeocodeSearched", "(Lcom/amap/api/services/geocoder/GeocodeResult;I)V", "GetOnGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_IHandler:Com.Amap.Api.Services.Geocoder.GeocodeSearch/IOnGeocodeSearchListenerInvoker, GaodeMap")]
			void OnGeocodeSearched (global::Com.Amap.Api.Services.Geocoder.GeocodeResult p0, int p1);

			/// <summary>
			/// Bound the same way as OnGeocodeSearched, through the regeocode handler getter in the
			/// invoker.
			/// </summary>
			[Register ("onRegeocodeSearched", "(Lcom/amap/api/services/geocoder/RegeocodeResult;I)V", "GetOnRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_IHandler:Com.Amap.Api.Services.Geocoder.GeocodeSearch/IOnGeocodeSearchListenerInvoker, GaodeMap")]
			void OnRegeocodeSearched (global::Com.Amap.Api.Services.Geocoder.RegeocodeResult p0, int p1);

		}

		/// <summary>
		/// Wraps a Java object that implements the listener interface, so managed code can call it
		/// through IOnGeocodeSearchListener.
		/// </summary>
		[global::Android.Runtime.Register ("com/amap/api/services/geocoder/GeocodeSearch$OnGeocodeSearchListener", DoNotGenerateAcw=true)]
		internal class IOnGeocodeSearchListenerInvoker : global::Java.Lang.Object, IOnGeocodeSearchListener {

			/// <summary>
			/// Global reference to the concrete Java class of the wrapped object; method IDs are
			/// resolved against it, not against the interface.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed listener for a JNI handle, following the given ownership rule.
			/// </summary>
			public static IOnGeocodeSearchListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnGeocodeSearchListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor, so a handle that does not implement the Java
			/// listener interface is never wrapped and InvalidCastException is thrown, naming both
			/// types.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.amap.api.services.geocoder.GeocodeSearch.OnGeocodeSearchListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference before base disposal; zeroing it stops a
			/// repeated Dispose from deleting the same reference twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// The handle is checked by Validate before the base constructor stores it.
			/// </summary>
			public IOnGeocodeSearchListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that is only valid in the current JNI
				// frame, so it is turned into a global one and the local one is deleted at once.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Uses the per-instance concrete class, unlike GeocodeSearch, which uses its static
			/// class reference.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return this.class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IOnGeocodeSearchListenerInvoker); }
			}

			/// <summary>
			/// Delegate created once and kept alive for as long as Java may call through it.
			/// </summary>
			static Delegate cb_onGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attributes above; the runtime calls it to get the native
			/// implementation of onGeocodeSearched.
			/// </summary>
			static Delegate GetOnGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_IHandler ()
			{
				// CreateDelegate wraps the static entry point so the runtime can bind it as the
				// implementation of the Java method.
				if (cb_onGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I == null)
					cb_onGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I);
				return cb_onGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I;
			}

			/// <summary>
			/// Entry point for calls from Java: jnienv and native__this come from JNI, and
			/// native_p0 is the Java result object.
			/// </summary>
			static void n_OnGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				// DoNotTransfer is used because JNI owns these references for the length of the
				// call.
				IOnGeocodeSearchListener __this = global::Java.Lang.Object.GetObject<IOnGeocodeSearchListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Amap.Api.Services.Geocoder.GeocodeResult p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Geocoder.GeocodeResult> (native_p0, JniHandleOwnership.DoNotTransfer);
				// Forwards to whatever managed object implements the interface, such as the
				// implementor below.
				__this.OnGeocodeSearched (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Instance field, not static, because it is resolved against this instance's
			/// class_ref.
			/// </summary>
			IntPtr id_onGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I;
			/// <summary>
			/// Calls the wrapped Java listener from managed code.
			/// </summary>
			public unsafe void OnGeocodeSearched (global::Com.Amap.Api.Services.Geocoder.GeocodeResult p0, int p1)
			{
				if (id_onGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I == IntPtr.Zero)
					id_onGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I = JNIEnv.GetMethodID (class_ref, "onGeocodeSearched", "(Lcom/amap/api/services/geocoder/GeocodeResult;I)V");
				// Two arguments in Java order: the result object, then the int.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_onGeocodeSearched_Lcom_amap_api_services_geocoder_GeocodeResult_I, __args);
			}

			/// <summary>
			/// Delegate for onRegeocodeSearched, created once like the geocode delegate.
			/// </summary>
			static Delegate cb_onRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I;
#pragma warning disable 0169
			/// <summary>
			/// Handler getter named in the OnRegeocodeSearched Register attribute.
			/// </summary>
			static Delegate GetOnRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_IHandler ()
			{
				if (cb_onRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I == null)
					cb_onRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I);
				return cb_onRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I;
			}

			/// <summary>
			/// Java entry point for the reverse-lookup callback; it takes the same steps as
			/// n_OnGeocodeSearched.
			/// </summary>
			static void n_OnRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				IOnGeocodeSearchListener __this = global::Java.Lang.Object.GetObject<IOnGeocodeSearchListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Amap.Api.Services.Geocoder.RegeocodeResult p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Geocoder.RegeocodeResult> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnRegeocodeSearched (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance ID cache resolved against class_ref.
			/// </summary>
			IntPtr id_onRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I;
			/// <summary>
			/// Calls onRegeocodeSearched on the wrapped Java listener.
			/// </summary>
			public unsafe void OnRegeocodeSearched (global::Com.Amap.Api.Services.Geocoder.RegeocodeResult p0, int p1)
			{
				if (id_onRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I == IntPtr.Zero)
					id_onRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I = JNIEnv.GetMethodID (class_ref, "onRegeocodeSearched", "(Lcom/amap/api/services/geocoder/RegeocodeResult;I)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_onRegeocodeSearched_Lcom_amap_api_services_geocoder_RegeocodeResult_I, __args);
			}

			/// <summary>
			/// Class reference for the listener interface, looked up during static initialization
			/// and used by Validate.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/amap/api/services/geocoder/GeocodeSearch$OnGeocodeSearchListener");
		}

		/// <summary>
		/// EventHelper reuses the implementor from the weak reference if it is still alive.
		/// Otherwise it makes one with __CreateIOnGeocodeSearchListenerImplementor and installs it
		/// through SetOnGeocodeSearchListener, then adds the handler.
		/// </summary>
		public event global::System.EventHandler<GeocodeSearchedEventArgs> GeocodeSearched {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<IOnGeocodeSearchListener, IOnGeocodeSearchListenerImplementor>(
					ref weak_implementor_SetOnGeocodeSearchListener,
					__CreateIOnGeocodeSearchListenerImplementor,
					SetOnGeocodeSearchListener,
					__h => __h.OnGeocodeSearchedHandler += value);
			}
			// After removing the handler, EventHelper asks __IsEmpty and, if no handlers remain,
			// detaches the Java listener by passing null.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<IOnGeocodeSearchListener, IOnGeocodeSearchListenerImplementor>(
					ref weak_implementor_SetOnGeocodeSearchListener,
					IOnGeocodeSearchListenerImplementor.__IsEmpty,
					__v => SetOnGeocodeSearchListener (null),
					__h => __h.OnGeocodeSearchedHandler -= value);
			}
		}

		/// <summary>
		/// Shares the weak reference with GeocodeSearched, so both events go through one installed
		/// listener.
		/// </summary>
		public event global::System.EventHandler<RegeocodeSearchedEventArgs> RegeocodeSearched {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<IOnGeocodeSearchListener, IOnGeocodeSearchListenerImplementor>(
					ref weak_implementor_SetOnGeocodeSearchListener,
					__CreateIOnGeocodeSearchListenerImplementor,
					SetOnGeocodeSearchListener,
					__h => __h.OnRegeocodeSearchedHandler += value);
			}
			// Clears the Java listener only once the other event has no handlers either.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<IOnGeocodeSearchListener, IOnGeocodeSearchListenerImplementor>(
					ref weak_implementor_SetOnGeocodeSearchListener,
					IOnGeocodeSearchListenerImplementor.__IsEmpty,
					__v => SetOnGeocodeSearchListener (null),
					__h => __h.OnRegeocodeSearchedHandler -= value);
			}
		}

		/// <summary>
		/// Passes this GeocodeSearch, which becomes the sender seen by every event handler.
		/// </summary>
		IOnGeocodeSearchListenerImplementor __CreateIOnGeocodeSearchListenerImplementor ()
		{
			return new IOnGeocodeSearchListenerImplementor (this);
		}

		/// <summary>
		/// Registered under its own Java class name, which is used when creating its Java instance.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/amap/api/services/geocoder/GeocodeSearch_OnGeocodeSearchListenerImplementor")]
		internal sealed class IOnGeocodeSearchListenerImplementor : global::Java.Lang.Object, IOnGeocodeSearchListener {
			/// <summary>
			/// Object passed as sender to the event handlers; for events it is the owning
			/// GeocodeSearch.
			/// </summary>
			object sender;

			/// <summary>
			/// Allocates the Java instance with the no-argument constructor signature, then runs
			/// that constructor once the wrapper owns the local reference.
			/// </summary>
			public IOnGeocodeSearchListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/amap/api/services/geocoder/GeocodeSearch_OnGeocodeSearchListenerImplementor", "()V"), 
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// Combined delegate that GeocodeSearched adds to and removes from; null when it has no
			/// subscribers.
			/// </summary>
			public global::System.EventHandler<GeocodeSearchedEventArgs> OnGeocodeSearchedHandler;
			public void OnGeocodeSearched (global::Com.Amap.Api.Services.Geocoder.GeocodeResult p0, int p1)
			{
				// Reading the field into a local means a handler removed between the check and the
				// call cannot cause a null invocation.
				var __h = OnGeocodeSearchedHandler;
				if (__h != null)
					__h (sender, new GeocodeSearchedEventArgs (p0, p1));
			}

			/// <summary>
			/// Delegate list for RegeocodeSearched, managed the same way.
			/// </summary>
			public global::System.EventHandler<RegeocodeSearchedEventArgs> OnRegeocodeSearchedHandler;
			public void OnRegeocodeSearched (global::Com.Amap.Api.Services.Geocoder.RegeocodeResult p0, int p1)
			{
				// Same local copy as in OnGeocodeSearched.
				var __h = OnRegeocodeSearchedHandler;
				if (__h != null)
					__h (sender, new RegeocodeSearchedEventArgs (p0, p1));
			}

			/// <summary>
			/// Used by both remove paths: true only when both handler lists are null, so
			/// unsubscribing from one event leaves the listener in place while the other still has
			/// subscribers.
			/// </summary>
			internal static bool __IsEmpty (IOnGeocodeSearchListenerImplementor value)
			{
				return value.OnGeocodeSearchedHandler == null && value.OnRegeocodeSearchedHandler == null;
			}
		}

		/// <summary>
		/// Carries the GeocodeResult and the int from the Java callback unchanged.
		/// </summary>
		public class GeocodeSearchedEventArgs : global::System.EventArgs {

			public GeocodeSearchedEventArgs (global::Com.Amap.Api.Services.Geocoder.GeocodeResult p0, int p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			global::Com.Amap.Api.Services.Geocoder.GeocodeResult p0;
			public global::Com.Amap.Api.Services.Geocoder.GeocodeResult P0 {
				get { return p0; }
			}

			int p1;
			public int P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// Carries the RegeocodeResult and the int from the Java callback unchanged.
		/// </summary>
		public class RegeocodeSearchedEventArgs : global::System.EventArgs {

			public RegeocodeSearchedEventArgs (global::Com.Amap.Api.Services.Geocoder.RegeocodeResult p0, int p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			global::Com.Amap.Api.Services.Geocoder.RegeocodeResult p0;
			public global::Com.Amap.Api.Services.Geocoder.RegeocodeResult P0 {
				get { return p0; }
			}

			int p1;
			public int P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// Cached ID for the Java listener setter.
		/// </summary>
		static IntPtr id_setOnGeocodeSearchListener_Lcom_amap_api_services_geocoder_GeocodeSearch_OnGeocodeSearchListener_;
		/// <summary>
		/// Holds the shared implementor only weakly. If it has been collected, the next
		/// subscription creates and installs a new one.
		/// </summary>
		WeakReference weak_implementor_SetOnGeocodeSearchListener;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.geocoder']/class[@name='GeocodeSearch']/method[@name='setOnGeocodeSearchListener' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.geocoder.GeocodeSearch.OnGeocodeSearchListener']]"
		[Register ("setOnGeocodeSearchListener", "(Lcom/amap/api/services/geocoder/GeocodeSearch$OnGeocodeSearchListener;)V", "")]
		public unsafe void SetOnGeocodeSearchListener (global::Com.Amap.Api.Services.Geocoder.GeocodeSearch.IOnGeocodeSearchListener p0)
		{
			// Resolved once against the class and kept in the static.
			if (id_setOnGeocodeSearchListener_Lcom_amap_api_services_geocoder_GeocodeSearch_OnGeocodeSearchListener_ == IntPtr.Zero)
				id_setOnGeocodeSearchListener_Lcom_amap_api_services_geocoder_GeocodeSearch_OnGeocodeSearchListener_ = JNIEnv.GetMethodID (class_ref, "setOnGeocodeSearchListener", "(Lcom/amap/api/services/geocoder/GeocodeSearch$OnGeocodeSearchListener;)V");
			JValue* __args = stackalloc JValue [1];
			// The event remove paths pass null here to detach the listener in Java.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_setOnGeocodeSearchListener_Lcom_amap_api_services_geocoder_GeocodeSearch_OnGeocodeSearchListener_, __args);
		}

	}
}
