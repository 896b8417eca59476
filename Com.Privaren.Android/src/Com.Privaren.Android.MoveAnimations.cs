/*
 * Exposes a Java animation object to .NET and lets Java call back into .NET overrides of its
 * members. Each outgoing call looks up its JNI method ID once and caches it in a static field,
 * then calls it on Handle. It uses virtual dispatch when the instance is exactly this type and
 * nonvirtual dispatch against ThresholdClass when it is a managed subclass. Incoming calls go the
 * other way: Java reaches the static n_ methods through delegates returned by the Get...Handler
 * methods named in each Register attribute, and each n_ method finds the managed peer and calls
 * its virtual member. The MoveAnimation event sits on top of SetMoveAnimationListener and keeps
 * one listener implementor, held through a weak reference.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Privaren.Android {
	/// <summary>
	/// <para>Animates a image to the specific position</para>
	/// </summary>
	/// <java-name>
	/// com/privaren/android/MoveAnimations
	/// </java-name>
	[global::Android.Runtime.Register ("com/privaren/android/MoveAnimations", DoNotGenerateAcw=true)]
	public class MoveAnimations : global::Java.Lang.Object, global::Com.Privaren.Android.IAnimation {
		/// <summary>
		/// Class reference shared by all instances; it is zero until class_ref first runs, and
		/// FindClass fills it through the ref parameter.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass is passed the cached field by ref, so the class is looked up once and later
		/// reads return the stored handle; every method ID below is resolved against it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/privaren/android/MoveAnimations", ref java_class_handle);
			}
		}

		/// <summary>
		/// Paired with ThresholdType: when GetType() differs from ThresholdType, the caller is a
		/// managed subclass, and calls must be bound to this Java class rather than dispatched
		/// virtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (MoveAnimations); }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes ownership of
		/// javaReference or leaves it with the caller.
		/// </summary>
		protected MoveAnimations (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID of the no-argument Java constructor, resolved on first direct construction of
		/// this exact type and reused afterwards.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.privaren.android']/class[@name='MoveAnimations']/constructor[@name='MoveAnimations' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe MoveAnimations () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle may already exist when the Java side created the object first; returning
			// here avoids building a second Java instance for the same peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A subclass needs a Java object of its own registered Java type so that overrides
				// are reachable from Java, so creation goes by the runtime type instead of this
				// class's constructor ID.
				if (GetType () != typeof (MoveAnimations)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Reached only for this exact type; the constructor ID is looked up lazily and
				// cached in id_ctor.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// TransferLocalRef hands the local reference returned by StartCreateInstance to
				// the wrapper, which takes over managing it; FinishCreateInstance then runs the
				// constructor on that handle.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// The delegate is created at most once and reused; Java binds its getAnimationTimeMS
		/// native callback to whatever GetGetAnimationTimeMSHandler returns.
		/// </summary>
		static Delegate cb_getAnimationTimeMS;
		static Delegate GetGetAnimationTimeMSHandler ()
		{
			if (cb_getAnimationTimeMS == null)
				cb_getAnimationTimeMS = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetAnimationTimeMS);
			return cb_getAnimationTimeMS;
		}

		/// <summary>
		/// Entry point when Java code reads the value. DoNotTransfer is used because the incoming
		/// handle belongs to the JNI call, not to the wrapper; the call is then forwarded to the
		/// virtual property, so a managed override is honoured.
		/// </summary>
		static long n_GetAnimationTimeMS (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.MoveAnimations __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MoveAnimations> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AnimationTimeMS;
		}

		/// <summary>
		/// Same caching scheme as the getter delegate, for the setter callback that takes a Java
		/// long.
		/// </summary>
		static Delegate cb_setAnimationTimeMS_J;
		static Delegate GetSetAnimationTimeMS_JHandler ()
		{
			if (cb_setAnimationTimeMS_J == null)
				cb_setAnimationTimeMS_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetAnimationTimeMS_J);
			return cb_setAnimationTimeMS_J;
		}

		/// <summary>
		/// Java writes arrive here and go through the virtual setter, so a subclass override sees
		/// them.
		/// </summary>
		static void n_SetAnimationTimeMS_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Privaren.Android.MoveAnimations __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MoveAnimations> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AnimationTimeMS = p0;
		}

		/// <summary>
		/// Getter and setter IDs are cached separately because each is looked up on first use of
		/// its own accessor.
		/// </summary>
		static IntPtr id_getAnimationTimeMS;
		static IntPtr id_setAnimationTimeMS_J;
		/// <summary>
		/// Animation duration in milliseconds, as a Java long; the value is kept on the Java
		/// object, not in a managed field, so each get and set crosses JNI.
		/// </summary>
		public virtual unsafe long AnimationTimeMS {
			[Register ("getAnimationTimeMS", "()J", "GetGetAnimationTimeMSHandler")]
			get {
				if (id_getAnimationTimeMS == IntPtr.Zero)
					id_getAnimationTimeMS = JNIEnv.GetMethodID (class_ref, "getAnimationTimeMS", "()J");
				try {
					// Virtual call for the plain type. For a subclass, a virtual call would land
					// back in the managed override and recurse when it calls base, so the base
					// Java method is called nonvirtually; that branch looks up its method ID on
					// every call.
					if (GetType () == ThresholdType)
						return JNIEnv.CallLongMethod  (Handle, id_getAnimationTimeMS);
					else
						return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAnimationTimeMS", "()J"));
				} finally {
				}
			}
			[Register ("setAnimationTimeMS", "(J)V", "GetSetAnimationTimeMS_JHandler")]
			set {
				if (id_setAnimationTimeMS_J == IntPtr.Zero)
					id_setAnimationTimeMS_J = JNIEnv.GetMethodID (class_ref, "setAnimationTimeMS", "(J)V");
				// Argument buffer on the stack with one slot for the long; it lives only for this
				// call, so nothing has to be freed.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				try {

					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setAnimationTimeMS_J, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAnimationTimeMS", "(J)V"), __args);
				} finally {
				}
			}
		}

		static Delegate cb_getTargetX;
		static Delegate GetGetTargetXHandler ()
		{
			if (cb_getTargetX == null)
				cb_getTargetX = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetTargetX);
			return cb_getTargetX;
		}

		/// <summary>
		/// Callback for Java reads of the X target; it returns the virtual TargetX, so an override
		/// decides what Java sees.
		/// </summary>
		static float n_GetTargetX (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.MoveAnimations __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MoveAnimations> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TargetX;
		}

		static Delegate cb_setTargetX_F;
		static Delegate GetSetTargetX_FHandler ()
		{
			if (cb_setTargetX_F == null)
				cb_setTargetX_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetTargetX_F);
			return cb_setTargetX_F;
		}

		static void n_SetTargetX_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Privaren.Android.MoveAnimations __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MoveAnimations> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TargetX = p0;
		}

		static IntPtr id_getTargetX;
		static IntPtr id_setTargetX_F;
		/// <summary>
		/// X coordinate of the move target as a Java float; reading and writing follow the same
		/// cached-ID and dispatch pattern as AnimationTimeMS.
		/// </summary>
		public virtual unsafe float TargetX {
			[Register ("getTargetX", "()F", "GetGetTargetXHandler")]
			get {
				if (id_getTargetX == IntPtr.Zero)
					id_getTargetX = JNIEnv.GetMethodID (class_ref, "getTargetX", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getTargetX);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTargetX", "()F"));
				} finally {
				}
			}
			[Register ("setTargetX", "(F)V", "GetSetTargetX_FHandler")]
			set {
				if (id_setTargetX_F == IntPtr.Zero)
					id_setTargetX_F = JNIEnv.GetMethodID (class_ref, "setTargetX", "(F)V");
				// One float argument for setTargetX, packed as a JValue.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				try {

					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setTargetX_F, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTargetX", "(F)V"), __args);
				} finally {
				}
			}
		}

		static Delegate cb_getTargetY;
		static Delegate GetGetTargetYHandler ()
		{
			if (cb_getTargetY == null)
				cb_getTargetY = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetTargetY);
			return cb_getTargetY;
		}

		/// <summary>
		/// Callback for Java reads of the Y target, forwarded to the virtual TargetY.
		/// </summary>
		static float n_GetTargetY (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.MoveAnimations __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MoveAnimations> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TargetY;
		}

		static Delegate cb_setTargetY_F;
		static Delegate GetSetTargetY_FHandler ()
		{
			if (cb_setTargetY_F == null)
				cb_setTargetY_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetTargetY_F);
			return cb_setTargetY_F;
		}

		static void n_SetTargetY_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Privaren.Android.MoveAnimations __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MoveAnimations> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TargetY = p0;
		}

		static IntPtr id_getTargetY;
		static IntPtr id_setTargetY_F;
		/// <summary>
		/// Y coordinate of the move target; it mirrors TargetX, including the per-call ID lookup on
		/// the subclass path.
		/// </summary>
		public virtual unsafe float TargetY {
			[Register ("getTargetY", "()F", "GetGetTargetYHandler")]
			get {
				if (id_getTargetY == IntPtr.Zero)
					id_getTargetY = JNIEnv.GetMethodID (class_ref, "getTargetY", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getTargetY);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTargetY", "()F"));
				} finally {
				}
			}
			[Register ("setTargetY", "(F)V", "GetSetTargetY_FHandler")]
			set {
				if (id_setTargetY_F == IntPtr.Zero)
					id_setTargetY_F = JNIEnv.GetMethodID (class_ref, "setTargetY", "(F)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				try {

					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setTargetY_F, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTargetY", "(F)V"), __args);
				} finally {
				}
			}
		}

		static Delegate cb_reset;
		static Delegate GetResetHandler ()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Reset);
			return cb_reset;
		}

		/// <summary>
		/// Java calls to reset come back through here into the virtual Reset, so a managed subclass
		/// can add its own reset steps.
		/// </summary>
		static void n_Reset (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.MoveAnimations __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MoveAnimations> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Reset ();
		}

		/// <summary>
		/// Cached ID for the no-argument reset method.
		/// </summary>
		static IntPtr id_reset;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='MoveAnimations']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler")]
		public virtual unsafe void Reset ()
		{
			if (id_reset == IntPtr.Zero)
				id_reset = JNIEnv.GetMethodID (class_ref, "reset", "()V");
			try {

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_reset);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "reset", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Delegate for the listener setter callback, created once on first request.
		/// </summary>
		static Delegate cb_setMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_;
		static Delegate GetSetMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_Handler ()
		{
			if (cb_setMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_ == null)
				cb_setMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_);
			return cb_setMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_;
		}

		/// <summary>
		/// Both handles are wrapped with DoNotTransfer: the object and the listener belong to the
		/// JNI call frame.
		/// </summary>
		static void n_SetMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Privaren.Android.MoveAnimations __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MoveAnimations> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Privaren.Android.IMoveAnimationListener p0 = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.IMoveAnimationListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetMoveAnimationListener (p0);
		}

		static IntPtr id_setMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='MoveAnimations']/method[@name='setMoveAnimationListener' and count(parameter)=1 and parameter[1][@type='com.privaren.android.MoveAnimationListener']]"
		[Register ("setMoveAnimationListener", "(Lcom/privaren/android/MoveAnimationListener;)V", "GetSetMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_Handler")]
		public virtual unsafe void SetMoveAnimationListener (global::Com.Privaren.Android.IMoveAnimationListener p0)
		{
			// The signature string must match the Java parameter type exactly, or GetMethodID
			// cannot resolve the method.
			if (id_setMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_ == IntPtr.Zero)
				id_setMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_ = JNIEnv.GetMethodID (class_ref, "setMoveAnimationListener", "(Lcom/privaren/android/MoveAnimationListener;)V");
			JValue* __args = stackalloc JValue [1];
			// The listener goes in as its Java handle; the event's remove path passes null here to
			// detach the listener on the Java side.
			__args [0] = new JValue (p0);
			try {

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setMoveAnimationListener_Lcom_privaren_android_MoveAnimationListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMoveAnimationListener", "(Lcom/privaren/android/MoveAnimationListener;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for the update callback; its type maps the view handle, the long and the
		/// boolean result.
		/// </summary>
		static Delegate cb_update_Lcom_privaren_android_GestureImageView_J;
		static Delegate GetUpdate_Lcom_privaren_android_GestureImageView_JHandler ()
		{
			if (cb_update_Lcom_privaren_android_GestureImageView_J == null)
				cb_update_Lcom_privaren_android_GestureImageView_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, bool>) n_Update_Lcom_privaren_android_GestureImageView_J);
			return cb_update_Lcom_privaren_android_GestureImageView_J;
		}

		/// <summary>
		/// Java calls to update arrive here; the view handle is wrapped as a managed
		/// GestureImageView before the virtual Update runs, and its boolean goes back to Java
		/// unchanged.
		/// </summary>
		static bool n_Update_Lcom_privaren_android_GestureImageView_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			global::Com.Privaren.Android.MoveAnimations __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MoveAnimations> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Privaren.Android.GestureImageView p0 = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.GestureImageView> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.Update (p0, p1);
			return __ret;
		}

		static IntPtr id_update_Lcom_privaren_android_GestureImageView_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='MoveAnimations']/method[@name='update' and count(parameter)=2 and parameter[1][@type='com.privaren.android.GestureImageView'] and parameter[2][@type='long']"
		[Register ("update", "(Lcom/privaren/android/GestureImageView;J)Z", "GetUpdate_Lcom_privaren_android_GestureImageView_JHandler")]
		public virtual unsafe bool Update (global::Com.Privaren.Android.GestureImageView p0, long p1)
		{
			if (id_update_Lcom_privaren_android_GestureImageView_J == IntPtr.Zero)
				id_update_Lcom_privaren_android_GestureImageView_J = JNIEnv.GetMethodID (class_ref, "update", "(Lcom/privaren/android/GestureImageView;J)Z");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_update_Lcom_privaren_android_GestureImageView_J, __args);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "update", "(Lcom/privaren/android/GestureImageView;J)Z"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Listener implementor shared by every MoveAnimation subscriber; it is held weakly so this
		/// field alone does not keep it alive.
		/// </summary>
		WeakReference weak_implementor_SetMoveAnimationListener;

		// Metadata.xml XPath event reference: path="/api/package[@name='com.privaren.android']/class[@name='MoveAnimations']/method[@name='setMoveAnimationListener' and count(parameter)=1 and parameter[1][@type='com.privaren.android.MoveAnimationListener']]"
		public event EventHandler<global::Com.Privaren.Android.MoveAnimationEventArgs> MoveAnimation {
			// On subscribe, EventHelper reuses the implementor if the weak reference still holds
			// one. Otherwise it builds a new one with __CreateIMoveAnimationListenerImplementor
			// and installs it with SetMoveAnimationListener. Then it attaches the handler to the
			// implementor.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Privaren.Android.IMoveAnimationListener, global::Com.Privaren.Android.IMoveAnimationListenerImplementor>(
						ref weak_implementor_SetMoveAnimationListener,
						__CreateIMoveAnimationListenerImplementor,
						SetMoveAnimationListener,
						__h => __h.Handler += value);
			}
			// On unsubscribe, the handler is detached; when __IsEmpty reports that no handlers
			// remain, the Java listener is cleared by passing null.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Privaren.Android.IMoveAnimationListener, global::Com.Privaren.Android.IMoveAnimationListenerImplementor> (
						ref weak_implementor_SetMoveAnimationListener,
						global::Com.Privaren.Android.IMoveAnimationListenerImplementor.__IsEmpty,
						__v => SetMoveAnimationListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Builds the implementor bound to this instance; it is reached only through the event's
		/// add path.
		/// </summary>
		private IMoveAnimationListenerImplementor __CreateIMoveAnimationListenerImplementor ()
		{
			return new IMoveAnimationListenerImplementor (this);
		}
	}
}
