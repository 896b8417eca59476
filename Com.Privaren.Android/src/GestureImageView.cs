/*
 * Exposes a Java ImageView subclass to managed code, forwarding every property and method here to
 * the Java method named in its Register attribute through JNI. Each forwarder looks up its JNI
 * method ID on first use and caches it in a static field. It then compares the runtime type with
 * ThresholdType to choose a virtual call or a non-virtual call on the Java class. Each Java method
 * also has a static pair, a cached delegate and an n_ function, so that calls arriving from Java
 * on a managed subclass reach the managed override. The three events share one listener
 * implementor, which is installed through the GestureImageViewListener setter.
 */
using System;
using Android.Runtime;

namespace Com.Privaren.Android {
	/// <summary>
	/// Maps this managed type to the Java class with the same JNI name. DoNotGenerateAcw means no
	/// Java wrapper class is produced for this type, so the Java class named here must already
	/// exist in the app. ThresholdClass and ThresholdType below let managed subclasses dispatch
	/// correctly to it.
	/// </summary>
	[Register ("com/privaren/android/GestureImageView", DoNotGenerateAcw=true)]
	public class GestureImageView : global::Android.Widget.ImageView {

		/// <summary>
		/// A string constant paired with the Java static field GLOBAL_NS. It is an XML namespace
		/// URI, so it can be compared with attribute namespaces when reading layout attributes.
		/// </summary>
		[Register ("GLOBAL_NS")]
		public const string GlobalNs = "http://schemas.android.com/apk/res/android";

		/// <summary>
		/// A second namespace URI constant, paired with the Java field LOCAL_NS. It sits beside
		/// GlobalNs and is used the same way when attributes are looked up by namespace.
		/// </summary>
		[Register ("LOCAL_NS")]
		public const string LocalNs = "http://schemas.example/android";

		/// <summary>
		/// Caches the JNI reference to the Java class. It stays IntPtr.Zero until class_ref first
		/// runs; FindClass then fills it through the ref parameter.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method ID lookup and every non-subclass constructor call in this type starts from
		/// this class reference. The lookup happens on the first read and reuses the cached handle
		/// after that.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/privaren/android/GestureImageView", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class that non-virtual calls target when the runtime object is a managed
		/// subclass. Returning class_ref means a base call made from an override still runs the
		/// Java implementation in this class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every member compares GetType() with this type. When they are equal, the object is a
		/// plain instance and a virtual Java call is used. When they differ, a managed subclass may
		/// override the member, so a non-virtual call avoids calling back into that override and
		/// recursing.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (GestureImageView); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java instance that already exists. The transfer argument
		/// says whether the wrapper takes ownership of the JNI reference it is given.
		/// </summary>
		protected GestureImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Caches the JNI ID of the Java (Context) constructor. It is only used when the object
		/// being built is exactly GestureImageView.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe GestureImageView (global::Android.Content.Context p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already non-zero when a Java instance was attached before this body runs,
			// as happens when Java code constructs the object and the runtime builds its managed
			// peer. Returning here keeps a second Java object from being created.
			if (Handle != IntPtr.Zero)
				return;

			// The JValue array lives on the stack, so it is valid only for the duration of this
			// constructor. That is enough because both create calls below finish before the method
			// returns.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// For a managed subclass, the Java class to instantiate belongs to that subclass
			// rather than this one. The instance is therefore created from the runtime type and
			// the JNI signature, not from class_ref and a cached ID.
			if (GetType () != typeof (GestureImageView)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				// Creation is split in two. StartCreateInstance allocates the Java object, and
				// SetHandle binds it to this wrapper by taking over the returned local reference.
				// FinishCreateInstance then runs the Java constructor. Because the handle is bound
				// first, callbacks fired during that constructor can already find this managed
				// peer.
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", __args);
				return;
			}

			// Looks up the constructor ID only once. After that, later constructions of plain
			// GestureImageView instances reuse the cached value.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			// Same two-step creation as the subclass branch, but it uses this class and its cached
			// constructor ID instead of the runtime type.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, __args);
		}

		/// <summary>
		/// Caches the (Context, AttributeSet) constructor ID. This is the constructor form that
		/// takes XML attributes.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe GestureImageView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Two slots hold the context and the attribute set, in the order given by the JNI
			// signature. A null attribute set is wrapped like any other value.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// A managed subclass is instantiated through its own Java class, as in the
			// single-argument constructor. Handle is set before the Java constructor runs.
			if (GetType () != typeof (GestureImageView)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args);
				return;
			}

			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args);
		}

		/// <summary>
		/// Caches the ID for the three-argument Java constructor. Its final int is passed through
		/// unchanged as a Java int.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I;
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe GestureImageView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1, int p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			// Apart from the third slot holding the int, this follows the same subclass and
			// plain-class split as the other two constructors.
			if (GetType () != typeof (GestureImageView)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", __args);
				return;
			}

			// The signature ends in I, so the int argument must stay in the third slot of the args
			// array.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, __args);
		}

		/// <summary>
		/// Holds the delegate that Java uses to call the getCenterX override of a managed subclass.
		/// It stays null until the handler method is first asked for it.
		/// </summary>
		static Delegate cb_getCenterX;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on CenterX, so it is looked up by that name rather than
		/// called directly. The 0169 warning is suppressed around these members because nothing
		/// else in the code refers to them.
		/// </summary>
		static Delegate GetGetCenterXHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_GetCenterX so that managed exceptions are
			// handled at the JNI boundary. The result is cached so the same delegate is returned
			// on every request.
			if (cb_getCenterX == null)
				cb_getCenterX = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCenterX);
			return cb_getCenterX;
		}

		/// <summary>
		/// The entry point from Java. It looks up the managed object for the Java this reference,
		/// then reads the virtual CenterX property, so a subclass override supplies the value.
		/// </summary>
		static float n_GetCenterX (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the reference belongs to the JNI call frame; the
			// wrapper must not free it.
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CenterX;
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the getCenterX method ID. IntPtr.Zero means it has not been looked up yet.
		/// </summary>
		static IntPtr id_getCenterX;
		/// <summary>
		/// Reads the float returned by the Java getCenterX. Overriding it in a subclass also
		/// changes what Java sees, through the callback above.
		/// </summary>
		public virtual unsafe float CenterX {
			[Register ("getCenterX", "()F", "GetGetCenterXHandler")]
			get {
				// The ID is looked up once per process and shared by all instances.
				if (id_getCenterX == IntPtr.Zero)
					id_getCenterX = JNIEnv.GetMethodID (class_ref, "getCenterX", "()F");
				// For a subclass, the else branch looks up the method ID on ThresholdClass on
				// every call instead of using the cached field. It then calls non-virtually, so
				// the Java implementation runs even when an override exists.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getCenterX);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCenterX", "()F"));
			}
		}

		/// <summary>
		/// Same delegate caching as for CenterX, applied to getCenterY.
		/// </summary>
		static Delegate cb_getCenterY;
#pragma warning disable 0169
		static Delegate GetGetCenterYHandler ()
		{
			if (cb_getCenterY == null)
				cb_getCenterY = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCenterY);
			return cb_getCenterY;
		}

		static float n_GetCenterY (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CenterY;
		}
#pragma warning restore 0169

		static IntPtr id_getCenterY;
		/// <summary>
		/// Returns the float from the Java getCenterY, using the same lazy ID lookup and the same
		/// dispatch choice as CenterX.
		/// </summary>
		public virtual unsafe float CenterY {
			[Register ("getCenterY", "()F", "GetGetCenterYHandler")]
			get {
				if (id_getCenterY == IntPtr.Zero)
					id_getCenterY = JNIEnv.GetMethodID (class_ref, "getCenterY", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getCenterY);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCenterY", "()F"));
			}
		}

		/// <summary>
		/// Cached callback delegate for getDeviceOrientation. It is created on first request
		/// through GetGetDeviceOrientationHandler.
		/// </summary>
		static Delegate cb_getDeviceOrientation;
#pragma warning disable 0169
		static Delegate GetGetDeviceOrientationHandler ()
		{
			if (cb_getDeviceOrientation == null)
				cb_getDeviceOrientation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDeviceOrientation);
			return cb_getDeviceOrientation;
		}

		static int n_GetDeviceOrientation (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DeviceOrientation;
		}
#pragma warning restore 0169

		static IntPtr id_getDeviceOrientation;
		/// <summary>
		/// Returns the Java int unchanged. No managed enum or range check is applied, so callers
		/// see whatever integer the Java method produces.
		/// </summary>
		public virtual unsafe int DeviceOrientation {
			[Register ("getDeviceOrientation", "()I", "GetGetDeviceOrientationHandler")]
			get {
				if (id_getDeviceOrientation == IntPtr.Zero)
					id_getDeviceOrientation = JNIEnv.GetMethodID (class_ref, "getDeviceOrientation", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getDeviceOrientation);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDeviceOrientation", "()I"));
			}
		}

		/// <summary>
		/// Cached callback delegate for the listener getter. It lets a subclass override of
		/// GestureImageViewListener answer calls made from Java.
		/// </summary>
		static Delegate cb_getGestureImageViewListener;
#pragma warning disable 0169
		static Delegate GetGetGestureImageViewListenerHandler ()
		{
			if (cb_getGestureImageViewListener == null)
				cb_getGestureImageViewListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGestureImageViewListener);
			return cb_getGestureImageViewListener;
		}

		/// <summary>
		/// Returns an object reference to Java, so the managed listener must be turned back into a
		/// JNI handle before it is returned.
		/// </summary>
		static IntPtr n_GetGestureImageViewListener (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a fresh local reference to the listener's Java peer,
			// which the JNI caller then owns.
			return JNIEnv.ToLocalJniHandle (__this.GestureImageViewListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback delegate for setGestureImageViewListener. It routes Java calls to the
		/// managed setter of a subclass.
		/// </summary>
		static Delegate cb_setGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_;
#pragma warning disable 0169
		static Delegate GetSetGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_Handler ()
		{
			if (cb_setGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_ == null)
				cb_setGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_);
			return cb_setGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_;
		}

		/// <summary>
		/// Takes the raw Java listener reference and assigns it through the virtual property, so
		/// any override of the setter runs.
		/// </summary>
		static void n_SetGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming listener reference without taking ownership, since the JNI frame
			// keeps it.
			Com.Privaren.Android.IGestureImageViewListener p0 = Java.Lang.Object.GetObject<Com.Privaren.Android.IGestureImageViewListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GestureImageViewListener = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Separate cached IDs for the getter and the setter. Each one is looked up the first time
		/// its own accessor runs.
		/// </summary>
		static IntPtr id_getGestureImageViewListener;
		static IntPtr id_setGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_;
		/// <summary>
		/// Reads and writes the Java listener slot. The Position, ScaleEvent and Touch events
		/// install their shared implementor through this same setter, so assigning it directly goes
		/// through the same Java call the events use.
		/// </summary>
		public virtual unsafe Com.Privaren.Android.IGestureImageViewListener GestureImageViewListener {
			[Register ("getGestureImageViewListener", "()Lcom/privaren/android/GestureImageViewListener;", "GetGetGestureImageViewListenerHandler")]
			get {
				if (id_getGestureImageViewListener == IntPtr.Zero)
					id_getGestureImageViewListener = JNIEnv.GetMethodID (class_ref, "getGestureImageViewListener", "()Lcom/privaren/android/GestureImageViewListener;");
				// CallObjectMethod returns a local reference. TransferLocalRef lets GetObject take
				// it over, so the wrapper ends up owning that reference.
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<Com.Privaren.Android.IGestureImageViewListener> (JNIEnv.CallObjectMethod  (Handle, id_getGestureImageViewListener), JniHandleOwnership.TransferLocalRef);
				else
					return Java.Lang.Object.GetObject<Com.Privaren.Android.IGestureImageViewListener> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getGestureImageViewListener", "()Lcom/privaren/android/GestureImageViewListener;")), JniHandleOwnership.TransferLocalRef);
			}
			// The setter passes the managed listener's Java peer to the Java setter. It uses the
			// same virtual or non-virtual choice as every other member.
			[Register ("setGestureImageViewListener", "(Lcom/privaren/android/GestureImageViewListener;)V", "GetSetGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_Handler")]
			set {
				if (id_setGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_ == IntPtr.Zero)
					id_setGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_ = JNIEnv.GetMethodID (class_ref, "setGestureImageViewListener", "(Lcom/privaren/android/GestureImageViewListener;)V");
				// A single stack slot carries the listener, and JValue wraps its JNI handle.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Plain instances call setGestureImageViewListener virtually. Subclasses call the
				// ThresholdClass version non-virtually.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setGestureImageViewListener_Lcom_privaren_android_GestureImageViewListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setGestureImageViewListener", "(Lcom/privaren/android/GestureImageViewListener;)V"), __args);
			}
		}

		/// <summary>
		/// Shared by all three events. It holds the one implementor that collects their handlers.
		/// Because the reference is weak, this field does not keep the implementor alive by itself.
		/// </summary>
		System.WeakReference weak_implementor___SetGestureImageViewListener;

		/// <summary>
		/// Subscribing goes through EventHelper. It reuses the implementor in the weak field, or
		/// creates one with __CreateIGestureImageViewListenerImplementor when the field is empty. A
		/// new implementor is installed through the GestureImageViewListener setter, and then the
		/// handler is added to OnPositionHandler.
		/// </summary>
		public event System.EventHandler<Com.Privaren.Android.PositionEventArgs> Position {
			add {
				// The third argument is called only when a new implementor has to be installed.
				// The fourth adds this handler to the implementor's position list.
				global::Java.Interop.EventHelper.AddEventHandler<Com.Privaren.Android.IGestureImageViewListener, Com.Privaren.Android.IGestureImageViewListenerImplementor>  (
						ref weak_implementor___SetGestureImageViewListener,
						__CreateIGestureImageViewListenerImplementor,
						(v) => GestureImageViewListener = v,
						(h) => h.OnPositionHandler += value);
			}
			// Removes the handler from OnPositionHandler. The listener is set to null only when
			// the implementor's __IsEmpty check reports that nothing remains, so handlers on the
			// other two events keep it installed.
			remove {
				// The v => null lambda clears the Java listener slot. It is the counterpart of the
				// installing lambda in add.
				global::Java.Interop.EventHelper.RemoveEventHandler<Com.Privaren.Android.IGestureImageViewListener, Com.Privaren.Android.IGestureImageViewListenerImplementor> (
						ref weak_implementor___SetGestureImageViewListener,
						Com.Privaren.Android.IGestureImageViewListenerImplementor.__IsEmpty,
						(v) => GestureImageViewListener = null,
						(h) => h.OnPositionHandler -= value);
			}
		}

		/// <summary>
		/// Works like Position but adds to OnScaleHandler on the same shared implementor.
		/// Subscribing to both events therefore installs only one listener in the Java view.
		/// </summary>
		public event System.EventHandler<Com.Privaren.Android.ScaleEventArgs> ScaleEvent {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<Com.Privaren.Android.IGestureImageViewListener, Com.Privaren.Android.IGestureImageViewListenerImplementor>  (
						ref weak_implementor___SetGestureImageViewListener,
						__CreateIGestureImageViewListenerImplementor,
						(v) => GestureImageViewListener = v,
						(h) => h.OnScaleHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<Com.Privaren.Android.IGestureImageViewListener, Com.Privaren.Android.IGestureImageViewListenerImplementor> (
						ref weak_implementor___SetGestureImageViewListener,
						Com.Privaren.Android.IGestureImageViewListenerImplementor.__IsEmpty,
						(v) => GestureImageViewListener = null,
						(h) => h.OnScaleHandler -= value);
			}
		}

		/// <summary>
		/// Again uses the shared implementor, this time with OnTouchHandler. Removing a Touch
		/// handler clears the Java listener only if __IsEmpty then holds.
		/// </summary>
		public event System.EventHandler<Com.Privaren.Android.TouchEventArgs> Touch {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<Com.Privaren.Android.IGestureImageViewListener, Com.Privaren.Android.IGestureImageViewListenerImplementor>  (
						ref weak_implementor___SetGestureImageViewListener,
						__CreateIGestureImageViewListenerImplementor,
						(v) => GestureImageViewListener = v,
						(h) => h.OnTouchHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<Com.Privaren.Android.IGestureImageViewListener, Com.Privaren.Android.IGestureImageViewListenerImplementor> (
						ref weak_implementor___SetGestureImageViewListener,
						Com.Privaren.Android.IGestureImageViewListenerImplementor.__IsEmpty,
						(v) => GestureImageViewListener = null,
						(h) => h.OnTouchHandler -= value);
			}
		}

		/// <summary>
		/// The factory EventHelper calls when no live implementor is stored. It passes this view
		/// into the new implementor's constructor.
		/// </summary>
		Com.Privaren.Android.IGestureImageViewListenerImplementor __CreateIGestureImageViewListenerImplementor ()
		{
			return new Com.Privaren.Android.IGestureImageViewListenerImplementor (this);
		}

		/// <summary>
		/// Cached callback delegate for getImageHeight.
		/// </summary>
		static Delegate cb_getImageHeight;
#pragma warning disable 0169
		static Delegate GetGetImageHeightHandler ()
		{
			if (cb_getImageHeight == null)
				cb_getImageHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetImageHeight);
			return cb_getImageHeight;
		}

		static int n_GetImageHeight (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ImageHeight;
		}
#pragma warning restore 0169

		static IntPtr id_getImageHeight;
		/// <summary>
		/// Returns the Java int from getImageHeight, with a lazily cached method ID and the usual
		/// virtual or non-virtual choice.
		/// </summary>
		public virtual unsafe int ImageHeight {
			[Register ("getImageHeight", "()I", "GetGetImageHeightHandler")]
			get {
				if (id_getImageHeight == IntPtr.Zero)
					id_getImageHeight = JNIEnv.GetMethodID (class_ref, "getImageHeight", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getImageHeight);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getImageHeight", "()I"));
			}
		}

		static Delegate cb_getImageWidth;
#pragma warning disable 0169
		static Delegate GetGetImageWidthHandler ()
		{
			if (cb_getImageWidth == null)
				cb_getImageWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetImageWidth);
			return cb_getImageWidth;
		}

		static int n_GetImageWidth (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ImageWidth;
		}
#pragma warning restore 0169

		static IntPtr id_getImageWidth;
		/// <summary>
		/// Returns the Java int from getImageWidth, using the same lookup and dispatch as
		/// ImageHeight.
		/// </summary>
		public virtual unsafe int ImageWidth {
			[Register ("getImageWidth", "()I", "GetGetImageWidthHandler")]
			get {
				if (id_getImageWidth == IntPtr.Zero)
					id_getImageWidth = JNIEnv.GetMethodID (class_ref, "getImageWidth", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getImageWidth);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getImageWidth", "()I"));
			}
		}

		static Delegate cb_getImageX;
#pragma warning disable 0169
		static Delegate GetGetImageXHandler ()
		{
			if (cb_getImageX == null)
				cb_getImageX = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetImageX);
			return cb_getImageX;
		}

		static float n_GetImageX (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ImageX;
		}
#pragma warning restore 0169

		static IntPtr id_getImageX;
		/// <summary>
		/// Returns the float from the Java getImageX. A subclass override is also what Java sees
		/// through n_GetImageX.
		/// </summary>
		public virtual unsafe float ImageX {
			[Register ("getImageX", "()F", "GetGetImageXHandler")]
			get {
				if (id_getImageX == IntPtr.Zero)
					id_getImageX = JNIEnv.GetMethodID (class_ref, "getImageX", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getImageX);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getImageX", "()F"));
			}
		}

		static Delegate cb_getImageY;
#pragma warning disable 0169
		static Delegate GetGetImageYHandler ()
		{
			if (cb_getImageY == null)
				cb_getImageY = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetImageY);
			return cb_getImageY;
		}

		static float n_GetImageY (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ImageY;
		}
#pragma warning restore 0169

		static IntPtr id_getImageY;
		/// <summary>
		/// Returns the float from the Java getImageY, using the same dispatch rules as ImageX.
		/// </summary>
		public virtual unsafe float ImageY {
			[Register ("getImageY", "()F", "GetGetImageYHandler")]
			get {
				if (id_getImageY == IntPtr.Zero)
					id_getImageY = JNIEnv.GetMethodID (class_ref, "getImageY", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getImageY);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getImageY", "()F"));
			}
		}

		/// <summary>
		/// Cached callback delegate for isLandscape. Boolean getters follow the same pattern, with
		/// the delegate type returning bool.
		/// </summary>
		static Delegate cb_isLandscape;
#pragma warning disable 0169
		static Delegate GetIsLandscapeHandler ()
		{
			if (cb_isLandscape == null)
				cb_isLandscape = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLandscape);
			return cb_isLandscape;
		}

		static bool n_IsLandscape (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLandscape;
		}
#pragma warning restore 0169

		static IntPtr id_isLandscape;
		/// <summary>
		/// Calls the Java isLandscape through CallBooleanMethod and returns its result directly.
		/// </summary>
		public virtual unsafe bool IsLandscape {
			[Register ("isLandscape", "()Z", "GetIsLandscapeHandler")]
			get {
				if (id_isLandscape == IntPtr.Zero)
					id_isLandscape = JNIEnv.GetMethodID (class_ref, "isLandscape", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isLandscape);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLandscape", "()Z"));
			}
		}

		static Delegate cb_isOrientationAligned;
#pragma warning disable 0169
		static Delegate GetIsOrientationAlignedHandler ()
		{
			if (cb_isOrientationAligned == null)
				cb_isOrientationAligned = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsOrientationAligned);
			return cb_isOrientationAligned;
		}

		static bool n_IsOrientationAligned (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsOrientationAligned;
		}
#pragma warning restore 0169

		static IntPtr id_isOrientationAligned;
		/// <summary>
		/// Calls the Java isOrientationAligned. The result comes only from that Java method;
		/// nothing here combines it with IsLandscape or IsPortrait.
		/// </summary>
		public virtual unsafe bool IsOrientationAligned {
			[Register ("isOrientationAligned", "()Z", "GetIsOrientationAlignedHandler")]
			get {
				if (id_isOrientationAligned == IntPtr.Zero)
					id_isOrientationAligned = JNIEnv.GetMethodID (class_ref, "isOrientationAligned", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isOrientationAligned);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isOrientationAligned", "()Z"));
			}
		}

		static Delegate cb_isPortrait;
#pragma warning disable 0169
		static Delegate GetIsPortraitHandler ()
		{
			if (cb_isPortrait == null)
				cb_isPortrait = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsPortrait);
			return cb_isPortrait;
		}

		static bool n_IsPortrait (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsPortrait;
		}
#pragma warning restore 0169

		static IntPtr id_isPortrait;
		/// <summary>
		/// Calls the Java isPortrait. It is a separate Java call from IsLandscape, so the two are
		/// read independently.
		/// </summary>
		public virtual unsafe bool IsPortrait {
			[Register ("isPortrait", "()Z", "GetIsPortraitHandler")]
			get {
				if (id_isPortrait == IntPtr.Zero)
					id_isPortrait = JNIEnv.GetMethodID (class_ref, "isPortrait", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isPortrait);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isPortrait", "()Z"));
			}
		}

		/// <summary>
		/// Cached callback delegate for isRecycled. It is distinct from cb_isRecycle further down,
		/// which serves the Recycle property.
		/// </summary>
		static Delegate cb_isRecycled;
#pragma warning disable 0169
		static Delegate GetIsRecycledHandler ()
		{
			if (cb_isRecycled == null)
				cb_isRecycled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsRecycled);
			return cb_isRecycled;
		}

		static bool n_IsRecycled (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsRecycled;
		}
#pragma warning restore 0169

		static IntPtr id_isRecycled;
		/// <summary>
		/// Protected and read-only, mapped to the Java isRecycled. This is a different Java method
		/// from isRecycle, which backs the public Recycle property, so the two must not be
		/// confused.
		/// </summary>
		protected virtual unsafe bool IsRecycled {
			[Register ("isRecycled", "()Z", "GetIsRecycledHandler")]
			get {
				if (id_isRecycled == IntPtr.Zero)
					id_isRecycled = JNIEnv.GetMethodID (class_ref, "isRecycled", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isRecycled);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isRecycled", "()Z"));
			}
		}

		/// <summary>
		/// Cached callback delegate for isRecycle, the getter half of the Recycle property.
		/// </summary>
		static Delegate cb_isRecycle;
#pragma warning disable 0169
		static Delegate GetIsRecycleHandler ()
		{
			if (cb_isRecycle == null)
				cb_isRecycle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsRecycle);
			return cb_isRecycle;
		}

		static bool n_IsRecycle (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the virtual Recycle property, so a subclass override of the getter answers
			// Java's isRecycle call.
			return __this.Recycle;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback delegate for setRecycle. The _Z suffix follows the JNI boolean parameter
		/// in the signature.
		/// </summary>
		static Delegate cb_setRecycle_Z;
#pragma warning disable 0169
		static Delegate GetSetRecycle_ZHandler ()
		{
			if (cb_setRecycle_Z == null)
				cb_setRecycle_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetRecycle_Z);
			return cb_setRecycle_Z;
		}

		static void n_SetRecycle_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Assigns through the managed setter, so a subclass override of Recycle's setter
			// handles Java's setRecycle call.
			__this.Recycle = p0;
		}
#pragma warning restore 0169

		static IntPtr id_isRecycle;
		static IntPtr id_setRecycle_Z;
		/// <summary>
		/// Gets through isRecycle and sets through setRecycle. Each accessor caches its own method
		/// ID, so reading the property never looks up the setter ID.
		/// </summary>
		public virtual unsafe bool Recycle {
			[Register ("isRecycle", "()Z", "GetIsRecycleHandler")]
			get {
				if (id_isRecycle == IntPtr.Zero)
					id_isRecycle = JNIEnv.GetMethodID (class_ref, "isRecycle", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isRecycle);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isRecycle", "()Z"));
			}
			// The boolean is packed into one JValue and passed to setRecycle. The dispatch rules
			// match the getter.
			[Register ("setRecycle", "(Z)V", "GetSetRecycle_ZHandler")]
			set {
				if (id_setRecycle_Z == IntPtr.Zero)
					id_setRecycle_Z = JNIEnv.GetMethodID (class_ref, "setRecycle", "(Z)V");
				// The stack slot only has to live until the call below returns.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setRecycle_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRecycle", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Cached callback delegate for getScale, paired with cb_setScale_F for the setter.
		/// </summary>
		static Delegate cb_getScale;
#pragma warning disable 0169
		static Delegate GetGetScaleHandler ()
		{
			if (cb_getScale == null)
				cb_getScale = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetScale);
			return cb_getScale;
		}

		static float n_GetScale (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Scale;
		}
#pragma warning restore 0169

		static Delegate cb_setScale_F;
#pragma warning disable 0169
		static Delegate GetSetScale_FHandler ()
		{
			if (cb_setScale_F == null)
				cb_setScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetScale_F);
			return cb_setScale_F;
		}

		static void n_SetScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Scale = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getScale;
		static IntPtr id_setScale_F;
		/// <summary>
		/// Reads through getScale and writes through setScale, both with float values. No clamping
		/// is done here, so any limits set with SetMinScale or SetMaxScale apply only if the Java
		/// setter enforces them.
		/// </summary>
		public virtual unsafe float Scale {
			[Register ("getScale", "()F", "GetGetScaleHandler")]
			get {
				if (id_getScale == IntPtr.Zero)
					id_getScale = JNIEnv.GetMethodID (class_ref, "getScale", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getScale);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScale", "()F"));
			}
			// Passes the float unchanged to the Java setScale.
			[Register ("setScale", "(F)V", "GetSetScale_FHandler")]
			set {
				if (id_setScale_F == IntPtr.Zero)
					id_setScale_F = JNIEnv.GetMethodID (class_ref, "setScale", "(F)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setScale_F, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScale", "(F)V"), __args);
			}
		}

		/// <summary>
		/// Cached callback delegate for getScaledHeight.
		/// </summary>
		static Delegate cb_getScaledHeight;
#pragma warning disable 0169
		static Delegate GetGetScaledHeightHandler ()
		{
			if (cb_getScaledHeight == null)
				cb_getScaledHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetScaledHeight);
			return cb_getScaledHeight;
		}

		static int n_GetScaledHeight (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ScaledHeight;
		}
#pragma warning restore 0169

		static IntPtr id_getScaledHeight;
		/// <summary>
		/// Returns the int from the Java getScaledHeight. It is read separately from Scale and
		/// ImageHeight rather than computed from them here.
		/// </summary>
		public virtual unsafe int ScaledHeight {
			[Register ("getScaledHeight", "()I", "GetGetScaledHeightHandler")]
			get {
				if (id_getScaledHeight == IntPtr.Zero)
					id_getScaledHeight = JNIEnv.GetMethodID (class_ref, "getScaledHeight", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getScaledHeight);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScaledHeight", "()I"));
			}
		}

		static Delegate cb_getScaledWidth;
#pragma warning disable 0169
		static Delegate GetGetScaledWidthHandler ()
		{
			if (cb_getScaledWidth == null)
				cb_getScaledWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetScaledWidth);
			return cb_getScaledWidth;
		}

		static int n_GetScaledWidth (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ScaledWidth;
		}
#pragma warning restore 0169

		static IntPtr id_getScaledWidth;
		/// <summary>
		/// Returns the int from the Java getScaledWidth, with the same lookup and dispatch as
		/// ScaledHeight.
		/// </summary>
		public virtual unsafe int ScaledWidth {
			[Register ("getScaledWidth", "()I", "GetGetScaledWidthHandler")]
			get {
				if (id_getScaledWidth == IntPtr.Zero)
					id_getScaledWidth = JNIEnv.GetMethodID (class_ref, "getScaledWidth", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getScaledWidth);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScaledWidth", "()I"));
			}
		}

		/// <summary>
		/// Cached callback delegate for isStrict, paired with cb_setStrict_Z for the setter.
		/// </summary>
		static Delegate cb_isStrict;
#pragma warning disable 0169
		static Delegate GetIsStrictHandler ()
		{
			if (cb_isStrict == null)
				cb_isStrict = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsStrict);
			return cb_isStrict;
		}

		static bool n_IsStrict (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Strict;
		}
#pragma warning restore 0169

		static Delegate cb_setStrict_Z;
#pragma warning disable 0169
		static Delegate GetSetStrict_ZHandler ()
		{
			if (cb_setStrict_Z == null)
				cb_setStrict_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetStrict_Z);
			return cb_setStrict_Z;
		}

		static void n_SetStrict_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Strict = p0;
		}
#pragma warning restore 0169

		static IntPtr id_isStrict;
		static IntPtr id_setStrict_Z;
		/// <summary>
		/// A boolean property backed by the Java isStrict and setStrict, with a separate cached
		/// method ID for each accessor.
		/// </summary>
		public virtual unsafe bool Strict {
			[Register ("isStrict", "()Z", "GetIsStrictHandler")]
			get {
				if (id_isStrict == IntPtr.Zero)
					id_isStrict = JNIEnv.GetMethodID (class_ref, "isStrict", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isStrict);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isStrict", "()Z"));
			}
			[Register ("setStrict", "(Z)V", "GetSetStrict_ZHandler")]
			set {
				if (id_setStrict_Z == IntPtr.Zero)
					id_setStrict_Z = JNIEnv.GetMethodID (class_ref, "setStrict", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setStrict_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setStrict", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Cached callback delegate for animationStart. It receives the animation as a raw Java
		/// reference.
		/// </summary>
		static Delegate cb_animationStart_Lcom_privaren_android_Animation_;
#pragma warning disable 0169
		static Delegate GetAnimationStart_Lcom_privaren_android_Animation_Handler ()
		{
			if (cb_animationStart_Lcom_privaren_android_Animation_ == null)
				cb_animationStart_Lcom_privaren_android_Animation_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AnimationStart_Lcom_privaren_android_Animation_);
			return cb_animationStart_Lcom_privaren_android_Animation_;
		}

		static void n_AnimationStart_Lcom_privaren_android_Animation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java animation reference as IAnimation without taking ownership, then
			// calls the virtual managed method.
			Com.Privaren.Android.IAnimation p0 = Java.Lang.Object.GetObject<Com.Privaren.Android.IAnimation> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AnimationStart (p0);
		}
#pragma warning restore 0169

		static IntPtr id_animationStart_Lcom_privaren_android_Animation_;
		/// <summary>
		/// Passes the animation's Java peer to animationStart. The method returns nothing, so any
		/// effect happens on the Java side.
		/// </summary>
		[Register ("animationStart", "(Lcom/privaren/android/Animation;)V", "GetAnimationStart_Lcom_privaren_android_Animation_Handler")]
		public virtual unsafe void AnimationStart (Com.Privaren.Android.IAnimation p0)
		{
			if (id_animationStart_Lcom_privaren_android_Animation_ == IntPtr.Zero)
				id_animationStart_Lcom_privaren_android_Animation_ = JNIEnv.GetMethodID (class_ref, "animationStart", "(Lcom/privaren/android/Animation;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_animationStart_Lcom_privaren_android_Animation_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "animationStart", "(Lcom/privaren/android/Animation;)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for animationStop, which takes no arguments.
		/// </summary>
		static Delegate cb_animationStop;
#pragma warning disable 0169
		static Delegate GetAnimationStopHandler ()
		{
			if (cb_animationStop == null)
				cb_animationStop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AnimationStop);
			return cb_animationStop;
		}

		static void n_AnimationStop (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AnimationStop ();
		}
#pragma warning restore 0169

		static IntPtr id_animationStop;
		/// <summary>
		/// Calls the Java animationStop. It has no parameters, so no argument array is built.
		/// </summary>
		[Register ("animationStop", "()V", "GetAnimationStopHandler")]
		public virtual unsafe void AnimationStop ()
		{
			if (id_animationStop == IntPtr.Zero)
				id_animationStop = JNIEnv.GetMethodID (class_ref, "animationStop", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_animationStop);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "animationStop", "()V"));
		}

		/// <summary>
		/// Cached callback delegate for computeCropScale. Its delegate type carries four int
		/// parameters after the JNI environment and this pointers.
		/// </summary>
		static Delegate cb_computeCropScale_IIII;
#pragma warning disable 0169
		static Delegate GetComputeCropScale_IIIIHandler ()
		{
			if (cb_computeCropScale_IIII == null)
				cb_computeCropScale_IIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int>) n_ComputeCropScale_IIII);
			return cb_computeCropScale_IIII;
		}

		static void n_ComputeCropScale_IIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ComputeCropScale (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		static IntPtr id_computeCropScale_IIII;
		/// <summary>
		/// Protected, so it can be called or overridden from subclasses. The four ints are passed
		/// to the Java computeCropScale unchanged and in the same order.
		/// </summary>
		[Register ("computeCropScale", "(IIII)V", "GetComputeCropScale_IIIIHandler")]
		protected virtual unsafe void ComputeCropScale (int p0, int p1, int p2, int p3)
		{
			if (id_computeCropScale_IIII == IntPtr.Zero)
				id_computeCropScale_IIII = JNIEnv.GetMethodID (class_ref, "computeCropScale", "(IIII)V");
			// The slot order must match the (IIII) signature, because the Java method receives
			// them by position.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_computeCropScale_IIII, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "computeCropScale", "(IIII)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for computeStartingScale, with the same four-int shape as
		/// computeCropScale.
		/// </summary>
		static Delegate cb_computeStartingScale_IIII;
#pragma warning disable 0169
		static Delegate GetComputeStartingScale_IIIIHandler ()
		{
			if (cb_computeStartingScale_IIII == null)
				cb_computeStartingScale_IIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int>) n_ComputeStartingScale_IIII);
			return cb_computeStartingScale_IIII;
		}

		static void n_ComputeStartingScale_IIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ComputeStartingScale (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		static IntPtr id_computeStartingScale_IIII;
		/// <summary>
		/// Passes its four ints in order to the Java computeStartingScale. Like ComputeCropScale,
		/// it returns nothing.
		/// </summary>
		[Register ("computeStartingScale", "(IIII)V", "GetComputeStartingScale_IIIIHandler")]
		protected virtual unsafe void ComputeStartingScale (int p0, int p1, int p2, int p3)
		{
			if (id_computeStartingScale_IIII == IntPtr.Zero)
				id_computeStartingScale_IIII = JNIEnv.GetMethodID (class_ref, "computeStartingScale", "(IIII)V");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_computeStartingScale_IIII, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "computeStartingScale", "(IIII)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for initImage.
		/// </summary>
		static Delegate cb_initImage;
#pragma warning disable 0169
		static Delegate GetInitImageHandler ()
		{
			if (cb_initImage == null)
				cb_initImage = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_InitImage);
			return cb_initImage;
		}

		static void n_InitImage (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InitImage ();
		}
#pragma warning restore 0169

		static IntPtr id_initImage;
		/// <summary>
		/// Protected, no-argument forwarder to the Java initImage. A subclass override also runs
		/// when Java calls initImage, through n_InitImage.
		/// </summary>
		[Register ("initImage", "()V", "GetInitImageHandler")]
		protected virtual unsafe void InitImage ()
		{
			if (id_initImage == IntPtr.Zero)
				id_initImage = JNIEnv.GetMethodID (class_ref, "initImage", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_initImage);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initImage", "()V"));
		}

		/// <summary>
		/// Cached callback delegate for moveBy, which takes two floats.
		/// </summary>
		static Delegate cb_moveBy_FF;
#pragma warning disable 0169
		static Delegate GetMoveBy_FFHandler ()
		{
			if (cb_moveBy_FF == null)
				cb_moveBy_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float>) n_MoveBy_FF);
			return cb_moveBy_FF;
		}

		static void n_MoveBy_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MoveBy (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_moveBy_FF;
		/// <summary>
		/// Forwards two floats to the Java moveBy. The first fills slot 0 and the second slot 1,
		/// matching the (FF) signature.
		/// </summary>
		[Register ("moveBy", "(FF)V", "GetMoveBy_FFHandler")]
		public virtual unsafe void MoveBy (float p0, float p1)
		{
			if (id_moveBy_FF == IntPtr.Zero)
				id_moveBy_FF = JNIEnv.GetMethodID (class_ref, "moveBy", "(FF)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_moveBy_FF, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "moveBy", "(FF)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for the Java recycle method, used by InvokeRecycle.
		/// </summary>
		static Delegate cb_recycle;
#pragma warning disable 0169
		static Delegate GetInvokeRecycleHandler ()
		{
			if (cb_recycle == null)
				cb_recycle = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_InvokeRecycle);
			return cb_recycle;
		}

		static void n_InvokeRecycle (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InvokeRecycle ();
		}
#pragma warning restore 0169

		static IntPtr id_recycle;
		/// <summary>
		/// Mapped to the Java recycle(). It is named InvokeRecycle because a C# class cannot have a
		/// method and a property both named Recycle.
		/// </summary>
		[Register ("recycle", "()V", "GetInvokeRecycleHandler")]
		protected virtual unsafe void InvokeRecycle ()
		{
			if (id_recycle == IntPtr.Zero)
				id_recycle = JNIEnv.GetMethodID (class_ref, "recycle", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_recycle);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "recycle", "()V"));
		}

		/// <summary>
		/// Cached callback delegate for redraw.
		/// </summary>
		static Delegate cb_redraw;
#pragma warning disable 0169
		static Delegate GetRedrawHandler ()
		{
			if (cb_redraw == null)
				cb_redraw = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Redraw);
			return cb_redraw;
		}

		static void n_Redraw (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Redraw ();
		}
#pragma warning restore 0169

		static IntPtr id_redraw;
		/// <summary>
		/// Forwards to the Java redraw with no arguments and no result.
		/// </summary>
		[Register ("redraw", "()V", "GetRedrawHandler")]
		public virtual unsafe void Redraw ()
		{
			if (id_redraw == IntPtr.Zero)
				id_redraw = JNIEnv.GetMethodID (class_ref, "redraw", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_redraw);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "redraw", "()V"));
		}

		/// <summary>
		/// Cached callback delegate for reset.
		/// </summary>
		static Delegate cb_reset;
#pragma warning disable 0169
		static Delegate GetResetHandler ()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Reset);
			return cb_reset;
		}

		static void n_Reset (IntPtr jnienv, IntPtr native__this)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Reset ();
		}
#pragma warning restore 0169

		static IntPtr id_reset;
		/// <summary>
		/// Forwards to the Java reset. Nothing in this wrapper says what state reset affects; that
		/// is decided by the Java method alone.
		/// </summary>
		[Register ("reset", "()V", "GetResetHandler")]
		public virtual unsafe void Reset ()
		{
			if (id_reset == IntPtr.Zero)
				id_reset = JNIEnv.GetMethodID (class_ref, "reset", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_reset);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "reset", "()V"));
		}

		/// <summary>
		/// Cached callback delegate for setMaxScale.
		/// </summary>
		static Delegate cb_setMaxScale_F;
#pragma warning disable 0169
		static Delegate GetSetMaxScale_FHandler ()
		{
			if (cb_setMaxScale_F == null)
				cb_setMaxScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMaxScale_F);
			return cb_setMaxScale_F;
		}

		static void n_SetMaxScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMaxScale (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setMaxScale_F;
		/// <summary>
		/// A setter-only Java method, exposed as a method rather than a property because there is
		/// no matching getter.
		/// </summary>
		[Register ("setMaxScale", "(F)V", "GetSetMaxScale_FHandler")]
		public virtual unsafe void SetMaxScale (float p0)
		{
			if (id_setMaxScale_F == IntPtr.Zero)
				id_setMaxScale_F = JNIEnv.GetMethodID (class_ref, "setMaxScale", "(F)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setMaxScale_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxScale", "(F)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for setMinScale.
		/// </summary>
		static Delegate cb_setMinScale_F;
#pragma warning disable 0169
		static Delegate GetSetMinScale_FHandler ()
		{
			if (cb_setMinScale_F == null)
				cb_setMinScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMinScale_F);
			return cb_setMinScale_F;
		}

		static void n_SetMinScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMinScale (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setMinScale_F;
		/// <summary>
		/// Like SetMaxScale, a method rather than a property because no matching getter exists. The
		/// float is passed unchanged.
		/// </summary>
		[Register ("setMinScale", "(F)V", "GetSetMinScale_FHandler")]
		public virtual unsafe void SetMinScale (float p0)
		{
			if (id_setMinScale_F == IntPtr.Zero)
				id_setMinScale_F = JNIEnv.GetMethodID (class_ref, "setMinScale", "(F)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setMinScale_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMinScale", "(F)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for setPosition, which takes two floats.
		/// </summary>
		static Delegate cb_setPosition_FF;
#pragma warning disable 0169
		static Delegate GetSetPosition_FFHandler ()
		{
			if (cb_setPosition_FF == null)
				cb_setPosition_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float>) n_SetPosition_FF);
			return cb_setPosition_FF;
		}

		static void n_SetPosition_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPosition (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setPosition_FF;
		/// <summary>
		/// Sends two floats to the Java setPosition in the order given. It returns nothing, so
		/// callers read the result through ImageX and ImageY or the center properties.
		/// </summary>
		[Register ("setPosition", "(FF)V", "GetSetPosition_FFHandler")]
		public virtual unsafe void SetPosition (float p0, float p1)
		{
			if (id_setPosition_FF == IntPtr.Zero)
				id_setPosition_FF = JNIEnv.GetMethodID (class_ref, "setPosition", "(FF)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setPosition_FF, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPosition", "(FF)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for setStartingPosition.
		/// </summary>
		static Delegate cb_setStartingPosition_FF;
#pragma warning disable 0169
		static Delegate GetSetStartingPosition_FFHandler ()
		{
			if (cb_setStartingPosition_FF == null)
				cb_setStartingPosition_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float>) n_SetStartingPosition_FF);
			return cb_setStartingPosition_FF;
		}

		static void n_SetStartingPosition_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStartingPosition (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setStartingPosition_FF;
		/// <summary>
		/// Passes two floats to the Java setStartingPosition. It is a separate Java call from
		/// SetPosition.
		/// </summary>
		[Register ("setStartingPosition", "(FF)V", "GetSetStartingPosition_FFHandler")]
		public virtual unsafe void SetStartingPosition (float p0, float p1)
		{
			if (id_setStartingPosition_FF == IntPtr.Zero)
				id_setStartingPosition_FF = JNIEnv.GetMethodID (class_ref, "setStartingPosition", "(FF)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setStartingPosition_FF, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setStartingPosition", "(FF)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for setStartingScale.
		/// </summary>
		static Delegate cb_setStartingScale_F;
#pragma warning disable 0169
		static Delegate GetSetStartingScale_FHandler ()
		{
			if (cb_setStartingScale_F == null)
				cb_setStartingScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetStartingScale_F);
			return cb_setStartingScale_F;
		}

		static void n_SetStartingScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStartingScale (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setStartingScale_F;
		/// <summary>
		/// Passes one float to the Java setStartingScale. It is a separate Java call from the Scale
		/// setter.
		/// </summary>
		[Register ("setStartingScale", "(F)V", "GetSetStartingScale_FHandler")]
		public virtual unsafe void SetStartingScale (float p0)
		{
			if (id_setStartingScale_F == IntPtr.Zero)
				id_setStartingScale_F = JNIEnv.GetMethodID (class_ref, "setStartingScale", "(F)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setStartingScale_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setStartingScale", "(F)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for setupCanvas. Its delegate type carries three int
		/// parameters.
		/// </summary>
		static Delegate cb_setupCanvas_III;
#pragma warning disable 0169
		static Delegate GetSetupCanvas_IIIHandler ()
		{
			if (cb_setupCanvas_III == null)
				cb_setupCanvas_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int>) n_SetupCanvas_III);
			return cb_setupCanvas_III;
		}

		static void n_SetupCanvas_III (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetupCanvas (p0, p1, p2);
		}
#pragma warning restore 0169

		static IntPtr id_setupCanvas_III;
		/// <summary>
		/// Protected forwarder that passes three ints to the Java setupCanvas, in the order of the
		/// (III) signature.
		/// </summary>
		[Register ("setupCanvas", "(III)V", "GetSetupCanvas_IIIHandler")]
		protected virtual unsafe void SetupCanvas (int p0, int p1, int p2)
		{
			if (id_setupCanvas_III == IntPtr.Zero)
				id_setupCanvas_III = JNIEnv.GetMethodID (class_ref, "setupCanvas", "(III)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setupCanvas_III, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setupCanvas", "(III)V"), __args);
		}

		/// <summary>
		/// Cached callback delegate for waitForDraw. It takes a Java long and returns a boolean.
		/// </summary>
		static Delegate cb_waitForDraw_J;
#pragma warning disable 0169
		static Delegate GetWaitForDraw_JHandler ()
		{
			if (cb_waitForDraw_J == null)
				cb_waitForDraw_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, bool>) n_WaitForDraw_J);
			return cb_waitForDraw_J;
		}

		/// <summary>
		/// Passes the long straight through and returns the managed result to Java, so a subclass
		/// override decides the boolean Java receives.
		/// </summary>
		static bool n_WaitForDraw_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			Com.Privaren.Android.GestureImageView __this = Java.Lang.Object.GetObject<Com.Privaren.Android.GestureImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.WaitForDraw (p0);
		}
#pragma warning restore 0169

		static IntPtr id_waitForDraw_J;
		/// <summary>
		/// Sends a C# long as a Java long (J) and returns the Java boolean. How long the call
		/// blocks is determined entirely by the Java method.
		/// </summary>
		[Register ("waitForDraw", "(J)Z", "GetWaitForDraw_JHandler")]
		public virtual unsafe bool WaitForDraw (long p0)
		{
			if (id_waitForDraw_J == IntPtr.Zero)
				id_waitForDraw_J = JNIEnv.GetMethodID (class_ref, "waitForDraw", "(J)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The boolean comes back from the same Java call that received the argument, whether
			// it was dispatched virtually or non-virtually.
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_waitForDraw_J, __args);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "waitForDraw", "(J)Z"), __args);
		}

	}
}
