/*
 * Makes Java static and instance methods callable from C# through JNI. Each method fetches and
 * caches a Java method ID on first use, then copies its arguments into a stack-allocated JValue
 * array and calls the Java method, returning the float result where the signature has one. All
 * members share the class reference that class_ref looks up and caches in java_class_handle.
 * Rotate can also be called from Java: its registration names a handler that builds a delegate to
 * n_Rotate, which wraps the incoming JNI handles and calls the virtual Rotate. The public
 * constructor creates the Java peer, and takes a separate path when a subclass is being
 * constructed.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Privaren.Android
{
	[global::Android.Runtime.Register ("com/privaren/android/MathUtils", DoNotGenerateAcw=true)]
	public class MathUtils : global::Java.Lang.Object {

		/// <summary>
		/// Passed by ref to JNIEnv.FindClass, so the class reference found on the first read of
		/// class_ref is kept and reused on later reads.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/privaren/android/MathUtils", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType are read by Rotate to tell an exact MathUtils instance
		/// from a subclass instance.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (MathUtils); }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer states whether this wrapper takes over
		/// ownership of that handle.
		/// </summary>
		protected MathUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public MathUtils () : base ((IntPtr) 0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java peer is already attached, so no second Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// For a subclass, the instance is created from the runtime type with the "()V"
			// signature, so the Java object matches the subclass rather than the base class.
			if (GetType () != typeof (MathUtils)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// The constructor ID is looked up only while id_ctor is still zero, then reused for
			// every later construction.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Each id_ field caches one method ID. Zero means it has not been looked up yet, and the
		/// name plus JNI signature together select the matching Java overload.
		/// </summary>
		static IntPtr id_angle_Landroid_graphics_PointF_Landroid_graphics_PointF_;
		[global::Android.Runtime.Register ("angle", "(Landroid/graphics/PointF;Landroid/graphics/PointF;)F", "")]
		public unsafe static float Angle (global::Android.Graphics.PointF p0, global::Android.Graphics.PointF p1)
		{
			if (id_angle_Landroid_graphics_PointF_Landroid_graphics_PointF_ == IntPtr.Zero)
				id_angle_Landroid_graphics_PointF_Landroid_graphics_PointF_ = JNIEnv.GetStaticMethodID (class_ref, "angle", "(Landroid/graphics/PointF;Landroid/graphics/PointF;)F");
			// The array length equals the parameter count in the JNI signature. Each PointF is
			// passed as its Java handle, so the Java method works on the same object the caller
			// holds.
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);

			var __rm = JNIEnv.CallStaticFloatMethod (class_ref, id_angle_Landroid_graphics_PointF_Landroid_graphics_PointF_, __args);
			return __rm;
		}

		/// <summary>
		/// The "(FFFF)F" signature takes four floats and returns one float. The floats are stored
		/// in __args[0] to __args[3] in the order p0 to p3.
		/// </summary>
		static IntPtr id_angle_FFFF;
		[global::Android.Runtime.Register ("angle", "(FFFF)F", "")]
		public unsafe static float Angle (float p0, float p1, float p2, float p3)
		{
			if (id_angle_FFFF == IntPtr.Zero)
				id_angle_FFFF = JNIEnv.GetStaticMethodID (class_ref, "angle", "(FFFF)F");
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);

			var __rm = JNIEnv.CallStaticFloatMethod (class_ref, id_angle_FFFF, __args);
			return __rm;
		}
		/// <summary>
		/// This ID belongs to the "distance" overload with two PointF parameters. The MotionEvent
		/// and four-float overloads keep their own separate IDs.
		/// </summary>
		static IntPtr id_distance_Landroid_graphics_PointF_Landroid_graphics_PointF_;

		[global::Android.Runtime.Register ("distance", "(Landroid/graphics/PointF;Landroid/graphics/PointF;)F", "")]
		public unsafe static float Distance (global::Android.Graphics.PointF p0, global::Android.Graphics.PointF p1)
		{
			if (id_distance_Landroid_graphics_PointF_Landroid_graphics_PointF_ == IntPtr.Zero)
				id_distance_Landroid_graphics_PointF_Landroid_graphics_PointF_ = JNIEnv.GetStaticMethodID (class_ref, "distance", "(Landroid/graphics/PointF;Landroid/graphics/PointF;)F");
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);

			var __rm = JNIEnv.CallStaticFloatMethod (class_ref, id_distance_Landroid_graphics_PointF_Landroid_graphics_PointF_, __args);
			return __rm;
		}
		/// <summary>
		/// The one-argument overload passes only the MotionEvent handle, so the array holds a
		/// single JValue.
		/// </summary>
		static IntPtr id_distance_Landroid_view_MotionEvent_;

		[global::Android.Runtime.Register ("distance", "(Landroid/view/MotionEvent;)F", "")]
		public unsafe static float Distance (global::Android.Views.MotionEvent p0)
		{
			if (id_distance_Landroid_view_MotionEvent_ == IntPtr.Zero)
				id_distance_Landroid_view_MotionEvent_ = JNIEnv.GetStaticMethodID (class_ref, "distance", "(Landroid/view/MotionEvent;)F");
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [1];
			__args [0] = new JValue (p0);

			var __rm = JNIEnv.CallStaticFloatMethod (class_ref, id_distance_Landroid_view_MotionEvent_, __args);
			return __rm;
		}

		/// <summary>
		/// Same argument layout as the four-float Angle, but a separate cached ID for "distance".
		/// </summary>
		static IntPtr id_distance_FFFF;
		[global::Android.Runtime.Register ("distance", "(FFFF)F", "")]
		public unsafe static float Distance (float p0, float p1, float p2, float p3)
		{
			if (id_distance_FFFF == IntPtr.Zero)
				id_distance_FFFF = JNIEnv.GetStaticMethodID (class_ref, "distance", "(FFFF)F");
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);

			var __rm = JNIEnv.CallStaticFloatMethod (class_ref, id_distance_FFFF, __args);
			return __rm;
		}
		/// <summary>
		/// This "midpoint" method returns void. Any result can only reach the caller through the
		/// Java objects passed in, such as the PointF.
		/// </summary>
		static IntPtr id_midpoint_Landroid_view_MotionEvent_Landroid_graphics_PointF_;

		[global::Android.Runtime.Register ("midpoint", "(Landroid/view/MotionEvent;Landroid/graphics/PointF;)V", "")]
		public unsafe static void Midpoint (global::Android.Views.MotionEvent p0, global::Android.Graphics.PointF p1)
		{
			if (id_midpoint_Landroid_view_MotionEvent_Landroid_graphics_PointF_ == IntPtr.Zero)
				id_midpoint_Landroid_view_MotionEvent_Landroid_graphics_PointF_ = JNIEnv.GetStaticMethodID (class_ref, "midpoint", "(Landroid/view/MotionEvent;Landroid/graphics/PointF;)V");
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);

			JNIEnv.CallStaticVoidMethod (class_ref, id_midpoint_Landroid_view_MotionEvent_Landroid_graphics_PointF_, __args);
		}
		/// <summary>
		/// Five arguments: four floats, followed by a PointF handle in __args[4].
		/// </summary>
		static IntPtr id_midpoint_FFFFLandroid_graphics_PointF_;

		[global::Android.Runtime.Register ("midpoint", "(FFFFLandroid/graphics/PointF;)V", "")]
		public unsafe static void Midpoint (float p0, float p1, float p2, float p3, global::Android.Graphics.PointF p4)
		{
			if (id_midpoint_FFFFLandroid_graphics_PointF_ == IntPtr.Zero)
				id_midpoint_FFFFLandroid_graphics_PointF_ = JNIEnv.GetStaticMethodID (class_ref, "midpoint", "(FFFFLandroid/graphics/PointF;)V");
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [5];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4);

			JNIEnv.CallStaticVoidMethod (class_ref, id_midpoint_FFFFLandroid_graphics_PointF_, __args);
		}

		/// <summary>
		/// Caches the delegate so that repeated handler lookups all return the same instance.
		/// </summary>
		static Delegate cb_rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name in the Register attribute on Rotate. The code shown never calls it
		/// directly.
		/// </summary>
		static Delegate GetRotate_Landroid_graphics_PointF_Landroid_graphics_PointF_FHandler ()
		{
			if (cb_rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F == null)
				cb_rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, float>) n_Rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F);
			return cb_rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F;
		}

		/// <summary>
		/// Entry point used when Java calls rotate. DoNotTransfer wraps the handles without taking
		/// ownership of them. The call then goes through the virtual Rotate, so a C# override
		/// receives it.
		/// </summary>
		static void n_Rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, float p2)
		{
			global::Com.Privaren.Android.MathUtils __this = global::Java.Lang.Object.GetObject<global::Com.Privaren.Android.MathUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.PointF p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.PointF p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Rotate (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// The ID is looked up with GetMethodID rather than GetStaticMethodID, because rotate is an
		/// instance method called on this object's Handle.
		/// </summary>
		static IntPtr id_rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F;
		[global::Android.Runtime.Register ("rotate", "(Landroid/graphics/PointF;Landroid/graphics/PointF;F)V", "GetRotate_Landroid_graphics_PointF_Landroid_graphics_PointF_FHandler")]
		public virtual unsafe void Rotate (global::Android.Graphics.PointF p0, global::Android.Graphics.PointF p1, float p2)
		{
			if (id_rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F == IntPtr.Zero)
				id_rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F = JNIEnv.GetMethodID (class_ref, "rotate", "(Landroid/graphics/PointF;Landroid/graphics/PointF;F)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);

			// An exact MathUtils uses normal virtual dispatch. For a subclass, a nonvirtual call
			// runs the Java class's own rotate instead of dispatching back into the C# override
			// through n_Rotate, which would recurse. The method ID on this branch is looked up on
			// every call rather than cached.
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_rotate_Landroid_graphics_PointF_Landroid_graphics_PointF_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "rotate", "(Landroid/graphics/PointF;Landroid/graphics/PointF;F)V"), __args);
		}

	}
}
