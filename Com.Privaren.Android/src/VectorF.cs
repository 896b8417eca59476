/*
 * Exposes the Java class com/privaren/android/VectorF to C# through JNI: four properties read and
 * write its angle, end, length and start fields directly, and six virtual methods forward to its
 * Java methods. Each JNI class, field and method ID is looked up on first use and kept in a
 * static, with zero meaning not yet resolved. Each method is paired with a static handler factory
 * and an n_ callback, named in its Register attribute, so that Java calls can reach a C# override.
 * The C# side holds no data of its own beyond the Java handle and these cached IDs.
 */
using System;
using Android.Runtime;

namespace Com.Privaren.Android {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']"
	[global::Android.Runtime.Register ("com/privaren/android/VectorF", DoNotGenerateAcw=true)]
	public class VectorF : Java.Lang.Object {
		/// <summary>
		/// Cached handle of the Java class; FindClass fills it through the ref argument on the
		/// first read of class_ref and reuses it on later reads.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/privaren/android/VectorF", ref java_class_handle);
			}
		}

		/// <summary>
		/// Compared with GetType() in each method wrapper: when they differ, the instance is a C#
		/// subclass and calls go non-virtually to this Java class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (VectorF); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/field[@name='angle']"
		[Register ("angle")]
		public float Angle {
			get {
				// The field ID is resolved once; "F" is the JNI signature for a Java float, so the
				// Java field must stay a float or the lookup fails.
				if (angle_jfieldId == IntPtr.Zero)
					angle_jfieldId = JNIEnv.GetFieldID (class_ref, "angle", "F");
				// Reads the Java field on every access; nothing is cached in C#, so changes made
				// by Java code are seen at once.
				return JNIEnv.GetFloatField (Handle, angle_jfieldId);
			}
			set {
				if (angle_jfieldId == IntPtr.Zero)
					angle_jfieldId = JNIEnv.GetFieldID (class_ref, "angle", "F");
				JNIEnv.SetField (Handle, angle_jfieldId, value);
			}
		}
		/// <summary>
		/// One field ID serves every instance, because JNI field IDs belong to the class, not to an
		/// object.
		/// </summary>
		static IntPtr angle_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/field[@name='end']"
		[Register ("end")]
		public global::Android.Graphics.PointF End {
			get {
				if (end_jfieldId == IntPtr.Zero)
					end_jfieldId = JNIEnv.GetFieldID (class_ref, "end", "Landroid/graphics/PointF;");
				// "Landroid/graphics/PointF;" is the JNI signature of an android.graphics.PointF
				// object field.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, end_jfieldId);
				// GetObjectField returns a new local reference; TransferLocalRef hands it to the
				// returned wrapper, which then owns and releases it, so no DeleteLocalRef is
				// needed here.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (end_jfieldId == IntPtr.Zero)
					end_jfieldId = JNIEnv.GetFieldID (class_ref, "end", "Landroid/graphics/PointF;");
				// The C# PointF is turned into a fresh local reference so JNI can store it; the
				// Java field then keeps its own reference to the object.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, end_jfieldId, native_value);
				} finally {
					// Deleting in finally frees the local reference even if SetField throws;
					// without it, local references would pile up on a thread that calls this
					// setter repeatedly.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		static IntPtr end_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/field[@name='length']"
		[Register ("length")]
		public float Length {
			get {
				if (length_jfieldId == IntPtr.Zero)
					length_jfieldId = JNIEnv.GetFieldID (class_ref, "length", "F");
				// Same pattern as Angle: a cached float field ID, read directly from the Java
				// object on each access.
				return JNIEnv.GetFloatField (Handle, length_jfieldId);
			}
			set {
				if (length_jfieldId == IntPtr.Zero)
					length_jfieldId = JNIEnv.GetFieldID (class_ref, "length", "F");
				JNIEnv.SetField (Handle, length_jfieldId, value);
			}
		}
		static IntPtr length_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/field[@name='start']"
		[Register ("start")]
		public global::Android.Graphics.PointF Start {
			get {
				if (start_jfieldId == IntPtr.Zero)
					start_jfieldId = JNIEnv.GetFieldID (class_ref, "start", "Landroid/graphics/PointF;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, start_jfieldId);
				// Same ownership rule as End: the local reference from GetObjectField passes to
				// the returned wrapper.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (start_jfieldId == IntPtr.Zero)
					start_jfieldId = JNIEnv.GetFieldID (class_ref, "start", "Landroid/graphics/PointF;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					// The local reference made above is released in finally, as in End.
					JNIEnv.SetField (Handle, start_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		static IntPtr start_jfieldId;

		// This empty constructor is required for proper activation of Java peer types which derive from
		// 'mono.android.TypeManager`2'. Failure to do so could produce a `Java.Lang.InstantiationException`
		// (or similar), depending on the specific Java peer type.  Ctor invocation is done by: 
		// https://github.com/xamarin/monodroid/blob/e0e01a23723ddd9c5b6eaf2032303287ddc2790f/src/Mono.Android/Runtime/JNIEnv.cs#L166
		// via:
		// https://github.com/xamarin/monodroid/blob/e0e01a23723ddd9c5b6eaf2032303287ddc2790f/src/Mono.Android/Android.Runtime/TypeManager.cs#L143
		// https://github.com/xamarin/monodroid/blob/e0e01a23723ddd9c5b6eaf2032303287ddc2790f/src/Mono.Android/Android.Runtime/TypeManager.cs#L152
		// This constructor is not necessary when the Ctor directly below this one is also present.
		// The delegating constructor ----
		// SomeType (int foo) : base (foo) {}
		// is also sufficient to act as an implicit Ctor(IntPtr, JniHandleOwnership) invoker and thus Ctor(int) not
		// required.  However, generation here is required for types which do not contain any (int) ctors.
		protected VectorF (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the Java no-argument constructor; used only when the instance is exactly
		/// VectorF.
		/// </summary>
		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public VectorF ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java instance is already bound to this object, so creating
			// another would leave two Java objects for one peer.
			if (Handle != IntPtr.Zero)
				return;

			// For a C# subclass, the Java object is created from the subclass's own Java peer
			// class, looked up by type, so that Java-side virtual calls reach the C# overrides;
			// using class_ref here would build a plain VectorF.
			if (GetType () != typeof (VectorF)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				// StartCreateInstance allocates the object and FinishCreateInstance runs its ()V
				// constructor; the handle is set between the two, so this peer is already bound
				// when the Java constructor runs.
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
		/// Kept in a static field so the delegate is built only once and stays referenced while
		/// Java may call through it.
		/// </summary>
		static Delegate cb_calculateAngle;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of CalculateAngle; the runtime asks for it when binding
		/// the Java method to C#, and JNINativeWrapper.CreateDelegate wraps n_CalculateAngle for
		/// use as a JNI native method.
		/// </summary>
		static Delegate GetCalculateAngleHandler ()
		{
			if (cb_calculateAngle == null)
				cb_calculateAngle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_CalculateAngle);
			return cb_calculateAngle;
		}

		/// <summary>
		/// Entry point when Java calls calculateAngle on an object whose class is a C# subclass;
		/// DoNotTransfer leaves the reference to the JNI call, and the virtual call then reaches
		/// the subclass override.
		/// </summary>
		static float n_CalculateAngle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.VectorF __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.VectorF> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CalculateAngle ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for calculateAngle with signature ()F, a no-argument method returning float.
		/// </summary>
		static IntPtr id_calculateAngle;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/method[@name='calculateAngle' and count(parameter)=0]"
		[Register ("calculateAngle", "()F", "GetCalculateAngleHandler")]
		public virtual unsafe float CalculateAngle ()
		{
			if (id_calculateAngle == IntPtr.Zero)
				id_calculateAngle = JNIEnv.GetMethodID (class_ref, "calculateAngle", "()F");
			// Exactly VectorF: a normal virtual JNI call. Otherwise the Java peer of the C#
			// subclass would dispatch back into the C# override, so a non-virtual call to
			// VectorF's own implementation is made instead; this is what lets an override call
			// base.CalculateAngle() without looping.
			if (GetType () == ThresholdType)
				return JNIEnv.CallFloatMethod  (Handle, id_calculateAngle);
			else
				return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "calculateAngle", "()F"));
		}

		static Delegate cb_calculateEndPoint;
#pragma warning disable 0169
		static Delegate GetCalculateEndPointHandler ()
		{
			if (cb_calculateEndPoint == null)
				cb_calculateEndPoint = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CalculateEndPoint);
			return cb_calculateEndPoint;
		}

		/// <summary>
		/// Void counterpart of n_CalculateAngle: resolves the peer without taking ownership and
		/// forwards to the virtual CalculateEndPoint.
		/// </summary>
		static void n_CalculateEndPoint (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.VectorF __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.VectorF> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CalculateEndPoint ();
		}
#pragma warning restore 0169

		static IntPtr id_calculateEndPoint;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/method[@name='calculateEndPoint' and count(parameter)=0]"
		[Register ("calculateEndPoint", "()V", "GetCalculateEndPointHandler")]
		public virtual unsafe void CalculateEndPoint ()
		{
			if (id_calculateEndPoint == IntPtr.Zero)
				id_calculateEndPoint = JNIEnv.GetMethodID (class_ref, "calculateEndPoint", "()V");
			// Same dispatch rule as CalculateAngle; in the subclass branch the method ID is looked
			// up on each call rather than taken from the cached field.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_calculateEndPoint);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "calculateEndPoint", "()V"));
		}

		static Delegate cb_calculateLength;
#pragma warning disable 0169
		static Delegate GetCalculateLengthHandler ()
		{
			if (cb_calculateLength == null)
				cb_calculateLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_CalculateLength);
			return cb_calculateLength;
		}

		/// <summary>
		/// Same callback shape as n_CalculateAngle, forwarding to CalculateLength.
		/// </summary>
		static float n_CalculateLength (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Privaren.Android.VectorF __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.VectorF> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CalculateLength ();
		}
#pragma warning restore 0169

		static IntPtr id_calculateLength;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/method[@name='calculateLength' and count(parameter)=0]"
		[Register ("calculateLength", "()F", "GetCalculateLengthHandler")]
		public virtual unsafe float CalculateLength ()
		{
			if (id_calculateLength == IntPtr.Zero)
				id_calculateLength = JNIEnv.GetMethodID (class_ref, "calculateLength", "()F");
			// Same virtual or non-virtual choice as CalculateAngle, for the ()F calculateLength
			// method.
			if (GetType () == ThresholdType)
				return JNIEnv.CallFloatMethod  (Handle, id_calculateLength);
			else
				return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "calculateLength", "()F"));
		}

		static Delegate cb_set_Landroid_view_MotionEvent_;
#pragma warning disable 0169
		static Delegate GetSet_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_set_Landroid_view_MotionEvent_ == null)
				cb_set_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Set_Landroid_view_MotionEvent_);
			return cb_set_Landroid_view_MotionEvent_;
		}

		static void n_Set_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Privaren.Android.VectorF __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.VectorF> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The MotionEvent argument is also wrapped with DoNotTransfer: its local reference
			// belongs to Java's call, so the wrapper must not delete it.
			global::Android.Views.MotionEvent p0 = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Set (p0);
		}
#pragma warning restore 0169

		static IntPtr id_set_Landroid_view_MotionEvent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/method[@name='set' and count(parameter)=1 and parameter[1][@type='android.view.MotionEvent']]"
		[Register ("set", "(Landroid/view/MotionEvent;)V", "GetSet_Landroid_view_MotionEvent_Handler")]
		public virtual unsafe void Set (global::Android.Views.MotionEvent p0)
		{
			if (id_set_Landroid_view_MotionEvent_ == IntPtr.Zero)
				id_set_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "set", "(Landroid/view/MotionEvent;)V");
			// One JValue on the stack carries the argument; it lives only until this method
			// returns, which is enough because JNI reads it during the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Same dispatch rule as the other methods, with the argument array passed to both
			// branches.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_set_Landroid_view_MotionEvent_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set", "(Landroid/view/MotionEvent;)V"), __args);
		}

		static Delegate cb_setEnd_Landroid_graphics_PointF_;
#pragma warning disable 0169
		static Delegate GetSetEnd_Landroid_graphics_PointF_Handler ()
		{
			if (cb_setEnd_Landroid_graphics_PointF_ == null)
				cb_setEnd_Landroid_graphics_PointF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEnd_Landroid_graphics_PointF_);
			return cb_setEnd_Landroid_graphics_PointF_;
		}

		static void n_SetEnd_Landroid_graphics_PointF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Both the instance and the PointF argument are borrowed references from Java, hence
			// DoNotTransfer for each.
			global::Com.Privaren.Android.VectorF __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.VectorF> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.PointF p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetEnd (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setEnd_Landroid_graphics_PointF_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/method[@name='setEnd' and count(parameter)=1 and parameter[1][@type='android.graphics.PointF']]"
		[Register ("setEnd", "(Landroid/graphics/PointF;)V", "GetSetEnd_Landroid_graphics_PointF_Handler")]
		public virtual unsafe void SetEnd (global::Android.Graphics.PointF p0)
		{
			if (id_setEnd_Landroid_graphics_PointF_ == IntPtr.Zero)
				id_setEnd_Landroid_graphics_PointF_ = JNIEnv.GetMethodID (class_ref, "setEnd", "(Landroid/graphics/PointF;)V");
			// The argument goes as a JValue array rather than through the End property, so the
			// Java setEnd method runs instead of a direct field write.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setEnd_Landroid_graphics_PointF_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setEnd", "(Landroid/graphics/PointF;)V"), __args);
		}

		static Delegate cb_setStart_Landroid_graphics_PointF_;
#pragma warning disable 0169
		static Delegate GetSetStart_Landroid_graphics_PointF_Handler ()
		{
			if (cb_setStart_Landroid_graphics_PointF_ == null)
				cb_setStart_Landroid_graphics_PointF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetStart_Landroid_graphics_PointF_);
			return cb_setStart_Landroid_graphics_PointF_;
		}

		static void n_SetStart_Landroid_graphics_PointF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Mirrors n_SetEnd_Landroid_graphics_PointF_, forwarding to SetStart.
			global::Com.Privaren.Android.VectorF __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.VectorF> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.PointF p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetStart (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setStart_Landroid_graphics_PointF_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/class[@name='VectorF']/method[@name='setStart' and count(parameter)=1 and parameter[1][@type='android.graphics.PointF']]"
		[Register ("setStart", "(Landroid/graphics/PointF;)V", "GetSetStart_Landroid_graphics_PointF_Handler")]
		public virtual unsafe void SetStart (global::Android.Graphics.PointF p0)
		{
			if (id_setStart_Landroid_graphics_PointF_ == IntPtr.Zero)
				id_setStart_Landroid_graphics_PointF_ = JNIEnv.GetMethodID (class_ref, "setStart", "(Landroid/graphics/PointF;)V");
			// As in SetEnd, the Java setStart method is called rather than writing the start field
			// directly, so any work that method does also runs.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setStart_Landroid_graphics_PointF_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setStart", "(Landroid/graphics/PointF;)V"), __args);
		}
	}
}
