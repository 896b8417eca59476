/*
 * Lets .NET code drive the Java class com/privaren/android/FlingAnimation, which implements
 * IAnimation: setting a factor, a listener and X and Y velocities, and calling update with a
 * GestureImageView and a long. Each public method looks up its Java method ID once, packs its
 * arguments into a stack array of JValue and calls into Java. In the other direction, each
 * Register attribute names a handler getter whose delegate Java uses to reach an n_ method. That
 * method finds the managed peer and calls the virtual .NET method, so a .NET subclass's override
 * runs. The static ID and delegate fields are shared by every instance.
 */
using System;
using Android.Runtime;

namespace Com.Privaren.Android
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.privaren.android']/class[@name='FlingAnimation']"
	[global::Android.Runtime.Register ("com/privaren/android/FlingAnimation", DoNotGenerateAcw=true)]
	public class FlingAnimation : global::Java.Lang.Object, global::Com.Privaren.Android.IAnimation {
		static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/privaren/android/FlingAnimation", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType are the Java class and .NET type that each method
		/// compares against to choose virtual or nonvirtual dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (FlingAnimation); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer tells whether this wrapper takes over
		/// the given JNI reference.
		/// </summary>
		protected FlingAnimation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.privaren.android']/class[@name='FlingAnimation']/constructor[@name='FlingAnimation' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe FlingAnimation () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already attached, the Java object exists, so no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A .NET subclass gets a Java object of its own type, built from the subclass's
				// type with signature ()V, instead of a plain FlingAnimation.
				if (GetType () != typeof (FlingAnimation)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"), 
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}
				// The constructor ID is looked up once and kept in id_ctor for later
				// constructions.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor), 
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}


		static Delegate cb_setFactor_F;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate Java calls for setFactor, building it on first use and caching it
		/// in cb_setFactor_F.
		/// </summary>
		static Delegate GetSetFactor_FHandler ()
		{
			if (cb_setFactor_F == null)
				cb_setFactor_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetFactor_F);
			return cb_setFactor_F;
		}

		/// <summary>
		/// Entry point from Java: maps native__this back to its managed peer without taking over
		/// the reference, then calls the virtual SetFactor so that an override in a .NET subclass
		/// is the code that runs.
		/// </summary>
		static void n_SetFactor_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Privaren.Android.FlingAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.FlingAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetFactor (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached JNI method ID for setFactor; it stays zero until the first call resolves it.
		/// </summary>
		static IntPtr id_setFactor_F;
		[Register ("setFactor", "(F)V", "GetSetFactor_FHandler")]
		public virtual unsafe void SetFactor (float p0)
		{
			if (id_setFactor_F == IntPtr.Zero)
				id_setFactor_F = JNIEnv.GetMethodID (class_ref, "setFactor", "(F)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// An exact FlingAnimation uses ordinary virtual dispatch. A subclass calls
			// FlingAnimation's Java setFactor nonvirtually, so base.SetFactor from a .NET override
			// reaches Java's implementation instead of dispatching back into the override and
			// looping. That path looks up its method ID on every call.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setFactor_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFactor", "(F)V"), __args);
		}


		static Delegate cb_setListener_Lcom_privaren_android_FlingAnimationListener_;
#pragma warning disable 0169
		static Delegate GetSetListener_Lcom_privaren_android_FlingAnimationListener_Handler ()
		{
			if (cb_setListener_Lcom_privaren_android_FlingAnimationListener_ == null)
				cb_setListener_Lcom_privaren_android_FlingAnimationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetListener_Lcom_privaren_android_FlingAnimationListener_);
			return cb_setListener_Lcom_privaren_android_FlingAnimationListener_;
		}

		static void n_SetListener_Lcom_privaren_android_FlingAnimationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Privaren.Android.FlingAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.FlingAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener argument is also resolved to its managed peer, as the
			// IFlingAnimationListener interface, before SetListener is called.
			global::Com.Privaren.Android.IFlingAnimationListener p0 = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.IFlingAnimationListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns a new IFlingAnimationListenerImplementor bound to this animation.
		/// </summary>
		IFlingAnimationListenerImplementor CreateIFlingAnimationListenerImplementor ()
		{
			return new IFlingAnimationListenerImplementor (this);
		}

		static IntPtr id_setListener_Lcom_privaren_android_FlingAnimationListener_;
		[Register ("setListener", "(Lcom/privaren/android/FlingAnimationListener;)V", "GetSetListener_Lcom_privaren_android_FlingAnimationListener_Handler")]
		public virtual unsafe void SetListener (global::Com.Privaren.Android.IFlingAnimationListener p0)
		{
			if (id_setListener_Lcom_privaren_android_FlingAnimationListener_ == IntPtr.Zero)
				id_setListener_Lcom_privaren_android_FlingAnimationListener_ = JNIEnv.GetMethodID (class_ref, "setListener", "(Lcom/privaren/android/FlingAnimationListener;)V");
			JValue* __args = stackalloc JValue [1];
			// The listener is sent to Java as its JNI reference in the single argument slot.
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setListener_Lcom_privaren_android_FlingAnimationListener_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setListener", "(Lcom/privaren/android/FlingAnimationListener;)V"), __args);
		}


		static Delegate cb_setVelocityX_F;
#pragma warning disable 0169
		static Delegate GetSetVelocityX_FHandler ()
		{
			if (cb_setVelocityX_F == null)
				cb_setVelocityX_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetVelocityX_F);
			return cb_setVelocityX_F;
		}

		static void n_SetVelocityX_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Privaren.Android.FlingAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.FlingAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetVelocityX (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setVelocityX_F;
		[Register ("setVelocityX", "(F)V", "GetSetVelocityX_FHandler")]
		public virtual unsafe void SetVelocityX (float p0)
		{
			if (id_setVelocityX_F == IntPtr.Zero)
				id_setVelocityX_F = JNIEnv.GetMethodID (class_ref, "setVelocityX", "(F)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Same dispatch rule as SetFactor: virtual for an exact FlingAnimation, nonvirtual
			// through ThresholdClass for a subclass.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setVelocityX_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setVelocityX", "(F)V"), __args);
		}


		static Delegate cb_setVelocityY_F;
#pragma warning disable 0169
		static Delegate GetSetVelocityY_FHandler ()
		{
			if (cb_setVelocityY_F == null)
				cb_setVelocityY_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetVelocityY_F);
			return cb_setVelocityY_F;
		}

		/// <summary>
		/// Mirrors n_SetVelocityX_F for the Y axis: Java's float arrives unchanged and is handed to
		/// the virtual SetVelocityY.
		/// </summary>
		static void n_SetVelocityY_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Privaren.Android.FlingAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.FlingAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetVelocityY (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setVelocityY_F;
		[Register ("setVelocityY", "(F)V", "GetSetVelocityY_FHandler")]
		public virtual unsafe void SetVelocityY (float p0)
		{
			if (id_setVelocityY_F == IntPtr.Zero)
				id_setVelocityY_F = JNIEnv.GetMethodID (class_ref, "setVelocityY", "(F)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setVelocityY_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setVelocityY", "(F)V"), __args);
		}


		static Delegate cb_update_Lcom_privaren_android_GestureImageView_J;
#pragma warning disable 0169
		static Delegate GetUpdate_Lcom_privaren_android_GestureImageView_JHandler ()
		{
			if (cb_update_Lcom_privaren_android_GestureImageView_J == null)
				cb_update_Lcom_privaren_android_GestureImageView_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, bool>) n_Update_Lcom_privaren_android_GestureImageView_J);
			return cb_update_Lcom_privaren_android_GestureImageView_J;
		}

		static bool n_Update_Lcom_privaren_android_GestureImageView_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			global::Com.Privaren.Android.FlingAnimation __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.FlingAnimation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Privaren.Android.GestureImageView p0 = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.GestureImageView> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The override's boolean result is returned directly to the Java caller.
			bool __ret = __this.Update (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_update_Lcom_privaren_android_GestureImageView_J;
		[Register ("update", "(Lcom/privaren/android/GestureImageView;J)Z", "GetUpdate_Lcom_privaren_android_GestureImageView_JHandler")]
		public virtual unsafe bool Update (global::Com.Privaren.Android.GestureImageView p0, long p1)
		{
			if (id_update_Lcom_privaren_android_GestureImageView_J == IntPtr.Zero)
				id_update_Lcom_privaren_android_GestureImageView_J = JNIEnv.GetMethodID (class_ref, "update", "(Lcom/privaren/android/GestureImageView;J)Z");
			// Slot order must match the "(Lcom/privaren/android/GestureImageView;J)Z" signature:
			// the view first, then the long.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			bool __ret;
			// For example, a subclass that overrides Update has GetType() not equal to
			// typeof(FlingAnimation), so this call goes nonvirtually to FlingAnimation's Java
			// update and returns its boolean result.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod  (Handle, id_update_Lcom_privaren_android_GestureImageView_J, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "update", "(Lcom/privaren/android/GestureImageView;J)Z"), __args);
			return __ret;
		}
	}
}
