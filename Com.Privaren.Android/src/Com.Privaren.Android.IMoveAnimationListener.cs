// Binding of the Java interface com.privaren.android.MoveAnimationListener, written in the generator's form (no invoker: nothing wraps a Java-side listener here).
using System;
using Android.Runtime;

namespace Com.Privaren.Android {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.privaren.android']/interface[@name='MoveAnimationListener']"
	[Register ("com/privaren/android/MoveAnimationListener", DoNotGenerateAcw=true)]
	public partial interface IMoveAnimationListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/interface[@name='MoveAnimationListener']/method[@name='onMove' and count(parameter)=2]"
		[Register ("onMove", "(FF)V", "")]
		void OnMove (float p0, float p1);
	}

	public partial class MoveAnimationEventArgs : global::System.EventArgs {

		/// <summary>
		/// Keeps both floats in the order Java's onMove passed them: the first as P0, the second as
		/// P1.
		/// </summary>
		public MoveAnimationEventArgs (float p0, float p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		float p0;
		public float P0 {
			get { return p0; }
		}

		float p1;
		public float P1 {
			get { return p1; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/privaren/android/MoveAnimationListenerImplementor")]
	internal sealed partial class IMoveAnimationListenerImplementor : global::Java.Lang.Object, IMoveAnimationListener {

		/// <summary>
		/// Passed as the sender of every Handler call; set once by the constructor.
		/// </summary>
		object sender;

		/// <summary>
		/// StartCreateInstance makes the Java peer of the registered implementor class, the base
		/// takes over its local reference, and only then can FinishCreateInstance run the
		/// no-argument Java constructor on Handle.
		/// </summary>
		public IMoveAnimationListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/privaren/android/MoveAnimationListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<MoveAnimationEventArgs> Handler;
#pragma warning restore 0649

		public void OnMove (float p0, float p1)
		{
			// Reads Handler once, so a change made between the null check and the call cannot lead
			// to invoking null.
			var __h = Handler;
			if (__h != null)
				__h (sender, new MoveAnimationEventArgs (p0, p1));
		}

		/// <summary>
		/// True when Handler is null, so no subscriber is left; value itself must not be null,
		/// since it is dereferenced.
		/// </summary>
		internal static bool __IsEmpty (IMoveAnimationListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
