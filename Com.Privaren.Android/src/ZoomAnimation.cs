/*
 * Exposes the Java class com/privaren/android/ZoomAnimation to .NET code through JNI, with a
 * managed wrapper object holding a handle to its Java peer. Calls flow both ways: each property
 * accessor or method looks up and caches a Java method ID, then calls into Java, while the static
 * n_ methods, reached through the Get...Handler delegates, let Java calls run the managed virtual
 * members so .NET subclasses can override them. The accessors choose a virtual or a nonvirtual JNI
 * call by comparing GetType() with ThresholdType. The Complete and ZoomEvent events share one
 * listener implementor, held through a weak reference and installed through the
 * ZoomAnimationListener setter.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Privaren.Android {
	/// <summary>
	/// The Register attribute binds this type to the existing Java class name, and
	/// DoNotGenerateAcw=true stops a Java callable wrapper from being produced for this type
	/// itself, because the Java class it names already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/privaren/android/ZoomAnimation", DoNotGenerateAcw=true)]
	public class ZoomAnimation : global::Java.Lang.Object, global::Com.Privaren.Android.IAnimation {

		/// <summary>
		/// Cached jclass reference for the Java class; it stays IntPtr.Zero until class_ref first
		/// resolves it.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass takes the cache by ref, so the class lookup runs once and later reads reuse
		/// the stored handle. The new modifier hides the base class member of the same name, so
		/// code here resolves the ZoomAnimation class rather than java/lang/Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/privaren/android/ZoomAnimation", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class that owns this binding's method implementations; the nonvirtual call
		/// paths below target it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with GetType() in every accessor: equality means the object is exactly this
		/// type, while any other result means it is a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ZoomAnimation); }
		}

		/// <summary>
		/// Used by the runtime to wrap an already existing Java object; transfer tells the wrapper
		/// whether it takes ownership of the given JNI reference.
		/// </summary>
		protected ZoomAnimation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached method ID of the Java no-argument constructor, filled on first construction of an
		/// exact ZoomAnimation.
		/// </summary>
		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public ZoomAnimation () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{

			// A non-zero Handle here means a Java peer is already bound to this wrapper, so
			// creating another Java object would leave the wrapper pointing at the wrong instance.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, StartCreateInstance is given the runtime type, so the Java
			// object created is that subclass's Java wrapper type and Java-side calls to
			// overridden members can reach the managed overrides.
			if (GetType () != typeof (ZoomAnimation)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance runs the Java "()V" constructor on the new object; the
				// early return keeps the exact-type path below from creating a second Java object.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// Exact-type path: the constructor ID is looked up only once and then reused for every
			// later instance.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// TransferLocalRef hands the local reference returned by StartCreateInstance to the
			// wrapper, which keeps it as this object's Handle.
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}


		/// <summary>
		/// Delegate cached once and returned on every later request, so the runtime always
		/// registers the same object for the native Java getter.
		/// </summary>
		static Delegate cb_getAnimationLengthMS;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the getter's Register attribute; when the runtime registers
		/// native methods it calls this to obtain the delegate that routes Java calls of
		/// getAnimationLengthMS into n_GetAnimationLengthMS.
		/// </summary>
		static Delegate GetGetAnimationLengthMSHandler ()
		{
			if (cb_getAnimationLengthMS == null)
				cb_getAnimationLengthMS = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetAnimationLengthMS);
			return cb_getAnimationLengthMS;
		}

		/// <summary>
		/// Entry point from Java. DoNotTransfer is used because the reference for this belongs to
		/// the JNI call, and the value is read through the virtual property so any managed override
		/// is the one that answers.
		/// </summary>
		static long n_GetAnimationLengthMS (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AnimationLengthMS;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setter's native entry point, built the same way as the getter's.
		/// </summary>
		static Delegate cb_setAnimationLengthMS_J;
#pragma warning disable 0169
		/// <summary>
		/// Connector named by the setter's Register attribute, creating the wrapper delegate on
		/// first request only.
		/// </summary>
		static Delegate GetSetAnimationLengthMS_JHandler ()
		{
			if (cb_setAnimationLengthMS_J == null)
				cb_setAnimationLengthMS_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetAnimationLengthMS_J);
			return cb_setAnimationLengthMS_J;
		}

		/// <summary>
		/// Java's long argument arrives as p0 and is assigned through the virtual property, so a
		/// managed override of the setter runs.
		/// </summary>
		static void n_SetAnimationLengthMS_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AnimationLengthMS = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached Java method IDs for the two accessors, each filled on first use by its own
		/// accessor.
		/// </summary>
		static IntPtr id_getAnimationLengthMS;
		static IntPtr id_setAnimationLengthMS_J;
		/// <summary>
		/// Maps to the Java long getter and setter; the JNI signatures use J for the 64-bit long
		/// value.
		/// </summary>
		public virtual unsafe long AnimationLengthMS {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='getAnimationLengthMS' and count(parameter)=0]"
			[Register ("getAnimationLengthMS", "()J", "GetGetAnimationLengthMSHandler")]
			get {
				// The method ID lookup runs once per process and is then kept in the static field.
				if (id_getAnimationLengthMS == IntPtr.Zero)
					id_getAnimationLengthMS = JNIEnv.GetMethodID (class_ref, "getAnimationLengthMS", "()J");
				// An exact ZoomAnimation uses an ordinary virtual call. A managed subclass instead
				// gets a nonvirtual call pinned to ThresholdClass, so a subclass override that
				// calls base.AnimationLengthMS reaches the Java implementation instead of being
				// dispatched back through its own Java wrapper into the override again.
				if (GetType () == ThresholdType)
					return JNIEnv.CallLongMethod  (Handle, id_getAnimationLengthMS);
				else
					return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAnimationLengthMS", "()J"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='setAnimationLengthMS' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setAnimationLengthMS", "(J)V", "GetSetAnimationLengthMS_JHandler")]
			set {
				// Same lazy ID caching as the getter, keyed on the "(J)V" signature.
				if (id_setAnimationLengthMS_J == IntPtr.Zero)
					id_setAnimationLengthMS_J = JNIEnv.GetMethodID (class_ref, "setAnimationLengthMS", "(J)V");

				unsafe {
					// One JValue slot holds the single long argument; stackalloc keeps it on the
					// stack only for the duration of this call.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Same virtual or nonvirtual choice as the getter, for the same reason.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setAnimationLengthMS_J, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAnimationLengthMS", "(J)V"), __args);
				}
			}
		}

		/// <summary>
		/// TouchX follows the AnimationLengthMS pattern with float values, using F in the JNI
		/// signatures.
		/// </summary>
		static Delegate cb_getTouchX;
#pragma warning disable 0169
		static Delegate GetGetTouchXHandler ()
		{
			if (cb_getTouchX == null)
				cb_getTouchX = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetTouchX);
			return cb_getTouchX;
		}

		/// <summary>
		/// Java call into the managed getter; it returns whatever the virtual TouchX property
		/// yields for the wrapper of native__this.
		/// </summary>
		static float n_GetTouchX (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TouchX;
		}
#pragma warning restore 0169

		static Delegate cb_setTouchX_F;
#pragma warning disable 0169
		static Delegate GetSetTouchX_FHandler ()
		{
			if (cb_setTouchX_F == null)
				cb_setTouchX_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetTouchX_F);
			return cb_setTouchX_F;
		}

		/// <summary>
		/// Java call into the managed setter, assigning the float argument through the virtual
		/// TouchX property.
		/// </summary>
		static void n_SetTouchX_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TouchX = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getTouchX;
		static IntPtr id_setTouchX_F;
		public virtual unsafe float TouchX {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='getTouchX' and count(parameter)=0]"
			[Register ("getTouchX", "()F", "GetGetTouchXHandler")]
			get {
				if (id_getTouchX == IntPtr.Zero)
					id_getTouchX = JNIEnv.GetMethodID (class_ref, "getTouchX", "()F");
				// Virtual call for the exact type, nonvirtual call on ThresholdClass for managed
				// subclasses.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getTouchX);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTouchX", "()F"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='setTouchX' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setTouchX", "(F)V", "GetSetTouchX_FHandler")]
			set {
				if (id_setTouchX_F == IntPtr.Zero)
					id_setTouchX_F = JNIEnv.GetMethodID (class_ref, "setTouchX", "(F)V");

				unsafe {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// The one-slot argument array carries the float value into setTouchX.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setTouchX_F, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTouchX", "(F)V"), __args);
				}
			}
		}

		/// <summary>
		/// TouchY mirrors TouchX, with its own cached delegates and method IDs.
		/// </summary>
		static Delegate cb_getTouchY;
#pragma warning disable 0169
		static Delegate GetGetTouchYHandler ()
		{
			if (cb_getTouchY == null)
				cb_getTouchY = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetTouchY);
			return cb_getTouchY;
		}

		/// <summary>
		/// Java call into the managed TouchY getter.
		/// </summary>
		static float n_GetTouchY (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TouchY;
		}
#pragma warning restore 0169

		static Delegate cb_setTouchY_F;
#pragma warning disable 0169
		static Delegate GetSetTouchY_FHandler ()
		{
			if (cb_setTouchY_F == null)
				cb_setTouchY_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetTouchY_F);
			return cb_setTouchY_F;
		}

		/// <summary>
		/// Java call into the managed TouchY setter.
		/// </summary>
		static void n_SetTouchY_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TouchY = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getTouchY;
		static IntPtr id_setTouchY_F;
		public virtual unsafe float TouchY {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='getTouchY' and count(parameter)=0]"
			[Register ("getTouchY", "()F", "GetGetTouchYHandler")]
			get {
				if (id_getTouchY == IntPtr.Zero)
					id_getTouchY = JNIEnv.GetMethodID (class_ref, "getTouchY", "()F");
				// Same dispatch choice as the other getters.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getTouchY);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTouchY", "()F"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='setTouchY' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setTouchY", "(F)V", "GetSetTouchY_FHandler")]
			set {
				if (id_setTouchY_F == IntPtr.Zero)
					id_setTouchY_F = JNIEnv.GetMethodID (class_ref, "setTouchY", "(F)V");

				unsafe {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Same dispatch choice as the other setters.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setTouchY_F, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTouchY", "(F)V"), __args);
				}
			}
		}

		/// <summary>
		/// Zoom repeats the float accessor pattern against getZoom and setZoom.
		/// </summary>
		static Delegate cb_getZoom;
#pragma warning disable 0169
		static Delegate GetGetZoomHandler ()
		{
			if (cb_getZoom == null)
				cb_getZoom = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetZoom);
			return cb_getZoom;
		}

		/// <summary>
		/// Java call into the managed Zoom getter.
		/// </summary>
		static float n_GetZoom (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Zoom;
		}
#pragma warning restore 0169

		static Delegate cb_setZoom_F;
#pragma warning disable 0169
		static Delegate GetSetZoom_FHandler ()
		{
			if (cb_setZoom_F == null)
				cb_setZoom_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetZoom_F);
			return cb_setZoom_F;
		}

		/// <summary>
		/// Java call into the managed Zoom setter.
		/// </summary>
		static void n_SetZoom_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Zoom = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getZoom;
		static IntPtr id_setZoom_F;
		public virtual unsafe float Zoom {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='getZoom' and count(parameter)=0]"
			[Register ("getZoom", "()F", "GetGetZoomHandler")]
			get {
				if (id_getZoom == IntPtr.Zero)
					id_getZoom = JNIEnv.GetMethodID (class_ref, "getZoom", "()F");
				// Exact type calls virtually, and a subclass calls the ZoomAnimation
				// implementation nonvirtually.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getZoom);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getZoom", "()F"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='setZoom' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setZoom", "(F)V", "GetSetZoom_FHandler")]
			set {
				if (id_setZoom_F == IntPtr.Zero)
					id_setZoom_F = JNIEnv.GetMethodID (class_ref, "setZoom", "(F)V");

				unsafe {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Same dispatch choice, passing the one float argument.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setZoom_F, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setZoom", "(F)V"), __args);
				}
			}
		}

		static Delegate cb_getZoomAnimationListener;
#pragma warning disable 0169
		static Delegate GetGetZoomAnimationListenerHandler ()
		{
			if (cb_getZoomAnimationListener == null)
				cb_getZoomAnimationListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetZoomAnimationListener);
			return cb_getZoomAnimationListener;
		}

		/// <summary>
		/// The managed listener is handed back to Java through ToLocalJniHandle, which returns a
		/// JNI local reference for the object's Java peer.
		/// </summary>
		static IntPtr n_GetZoomAnimationListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ZoomAnimationListener);
		}
#pragma warning restore 0169

		static Delegate cb_setZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_;
#pragma warning disable 0169
		static Delegate GetSetZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_Handler ()
		{
			if (cb_setZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_ == null)
				cb_setZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_);
			return cb_setZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_;
		}

		static void n_SetZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming listener reference is wrapped with DoNotTransfer, so the wrapper does
			// not take ownership of the caller's reference.
			global::Com.Privaren.Android.IZoomAnimationListener p0 = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.IZoomAnimationListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ZoomAnimationListener = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getZoomAnimationListener;
		static IntPtr id_setZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_;
		/// <summary>
		/// The listener property is also the slot that the Complete and ZoomEvent events fill, so
		/// setting it directly swaps out the implementor those events use.
		/// </summary>
		public virtual unsafe global::Com.Privaren.Android.IZoomAnimationListener ZoomAnimationListener {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='getZoomAnimationListener' and count(parameter)=0]"
			[Register ("getZoomAnimationListener", "()Lcom/privaren/android/ZoomAnimationListener;", "GetGetZoomAnimationListenerHandler")]
			get {
				if (id_getZoomAnimationListener == IntPtr.Zero)
					id_getZoomAnimationListener = JNIEnv.GetMethodID (class_ref, "getZoomAnimationListener", "()Lcom/privaren/android/ZoomAnimationListener;");
				// TransferLocalRef lets the returned wrapper take over the local reference that
				// CallObjectMethod returned.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.IZoomAnimationListener> (JNIEnv.CallObjectMethod  (Handle, id_getZoomAnimationListener), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.IZoomAnimationListener> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getZoomAnimationListener", "()Lcom/privaren/android/ZoomAnimationListener;")), JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='setZoomAnimationListener' and count(parameter)=1 and parameter[1][@type='com.privaren.android.ZoomAnimationListener']]"
			[Register ("setZoomAnimationListener", "(Lcom/privaren/android/ZoomAnimationListener;)V", "GetSetZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_Handler")]
			set {
				if (id_setZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_ == IntPtr.Zero)
					id_setZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_ = JNIEnv.GetMethodID (class_ref, "setZoomAnimationListener", "(Lcom/privaren/android/ZoomAnimationListener;)V");

				unsafe {
					JValue* __args = stackalloc JValue [1];
					// For an object value, the JValue carries the listener's Java handle into
					// setZoomAnimationListener.
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setZoomAnimationListener_Lcom_privaren_android_ZoomAnimationListener_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setZoomAnimationListener", "(Lcom/privaren/android/ZoomAnimationListener;)V"), __args);
				}
			}
		}

		static Delegate cb_reset;
#pragma warning disable 0169
		static Delegate GetResetHandler ()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Reset);
			return cb_reset;
		}

		/// <summary>
		/// Java call into the managed Reset, through the virtual method so overrides run.
		/// </summary>
		static void n_Reset (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Reset ();
		}
#pragma warning restore 0169

		static IntPtr id_reset;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler")]
		public virtual void Reset ()
		{
			// The reset method ID is cached on first call.
			if (id_reset == IntPtr.Zero)
				id_reset = JNIEnv.GetMethodID (class_ref, "reset", "()V");
			// Virtual call for the exact type, nonvirtual for managed subclasses.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_reset);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "reset", "()V"));
		}

		static Delegate cb_update_Lcom_privaren_android_GestureImageView_J;
#pragma warning disable 0169
		static Delegate GetUpdate_Lcom_privaren_android_GestureImageView_JHandler ()
		{
			if (cb_update_Lcom_privaren_android_GestureImageView_J == null)
				cb_update_Lcom_privaren_android_GestureImageView_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, bool>) n_Update_Lcom_privaren_android_GestureImageView_J);
			return cb_update_Lcom_privaren_android_GestureImageView_J;
		}

		/// <summary>
		/// Java call into Update: the GestureImageView argument is wrapped without taking
		/// ownership, and the long is passed through unchanged.
		/// </summary>
		static bool n_Update_Lcom_privaren_android_GestureImageView_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			global::Com.Privaren.Android.ZoomAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.ZoomAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Privaren.Android.GestureImageView p0 = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.GestureImageView> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The bool from the managed Update becomes the Java boolean return value.
			var __ret = __this.Update (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_update_Lcom_privaren_android_GestureImageView_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='ZoomAnimation']/method[@name='update' and count(parameter)=2 and parameter[1][@type='com.privaren.android.GestureImageView'] and parameter[2][@type='long']]"
		[Register ("update", "(Lcom/privaren/android/GestureImageView;J)Z", "GetUpdate_Lcom_privaren_android_GestureImageView_JHandler")]
		public virtual unsafe bool Update (global::Com.Privaren.Android.GestureImageView p0, long p1)
		{
			// The ID is resolved with the full "(Lcom/privaren/android/GestureImageView;J)Z"
			// signature on first use.
			if (id_update_Lcom_privaren_android_GestureImageView_J == IntPtr.Zero)
				id_update_Lcom_privaren_android_GestureImageView_J = JNIEnv.GetMethodID (class_ref, "update", "(Lcom/privaren/android/GestureImageView;J)Z");

			unsafe {
				// The slots follow Java parameter order, the view first and then the long.
				// Swapping them would no longer match the
				// "(Lcom/privaren/android/GestureImageView;J)Z" signature.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Same virtual or nonvirtual choice as the accessors, returning Java's boolean
				// result.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_update_Lcom_privaren_android_GestureImageView_J, __args);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "update", "(Lcom/privaren/android/GestureImageView;J)Z"), __args);
			}
		}

		// event implementors

		global::System.WeakReference weak_implementor___SetZoomAnimationListener;



		/// <summary>
		/// Factory that AddEventHandler calls when the weak reference holds no live implementor;
		/// the new implementor is tied to this instance.
		/// </summary>
		IZoomAnimationListenerImplementor __CreateIZoomAnimationListenerImplementor ()
		{
			return new IZoomAnimationListenerImplementor (this);
		}

		// event point
		public event EventHandler Complete {
			// AddEventHandler reuses the implementor held by the weak reference when it is still
			// alive. Otherwise it creates one, installs it as ZoomAnimationListener, and then
			// attaches the handler, so subscribing can replace a listener previously assigned
			// directly.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Privaren.Android.IZoomAnimationListener, global::Com.Privaren.Android.IZoomAnimationListenerImplementor>(
						ref weak_implementor___SetZoomAnimationListener,
						__CreateIZoomAnimationListenerImplementor,
						__v => ZoomAnimationListener = __v,
						__h => __h.OnCompleteHandler += value);
			}
			// RemoveEventHandler detaches the handler, and once __IsEmpty reports that no handlers
			// remain, it sets ZoomAnimationListener to null so Java stops calling the implementor.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Privaren.Android.IZoomAnimationListener, global::Com.Privaren.Android.IZoomAnimationListenerImplementor>(
						ref weak_implementor___SetZoomAnimationListener,
						global::Com.Privaren.Android.IZoomAnimationListenerImplementor.__IsEmpty,
						__v => ZoomAnimationListener = null,
						__h => __h.OnCompleteHandler -= value);
			}
		}
		// event point
		public event EventHandler<global::Com.Privaren.Android.ZoomEventArgs> ZoomEvent {
			// ZoomEvent shares the same weak reference and implementor as Complete, so both events
			// live on one listener and subscribing to one keeps the other's handlers.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Privaren.Android.IZoomAnimationListener, global::Com.Privaren.Android.IZoomAnimationListenerImplementor>(
						ref weak_implementor___SetZoomAnimationListener,
						__CreateIZoomAnimationListenerImplementor,
						__v => ZoomAnimationListener = __v,
						__h => __h.OnZoomHandler += value);
			}
			// The listener is cleared only when both OnZoomHandler and OnCompleteHandler are
			// empty, as judged by __IsEmpty.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Privaren.Android.IZoomAnimationListener, global::Com.Privaren.Android.IZoomAnimationListenerImplementor>(
						ref weak_implementor___SetZoomAnimationListener,
						global::Com.Privaren.Android.IZoomAnimationListenerImplementor.__IsEmpty,
						__v => ZoomAnimationListener = null,
						__h => __h.OnZoomHandler -= value);
			}
		}
	}
}
