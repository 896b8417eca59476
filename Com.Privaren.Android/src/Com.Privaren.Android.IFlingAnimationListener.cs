// Binding of the Java interface com.privaren.android.FlingAnimationListener, written in the generator's form (no invoker: nothing wraps a Java-side listener here).
using System;
using Android.Runtime;

namespace Com.Privaren.Android {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.privaren.android']/interface[@name='FlingAnimationListener']"
	[Register ("com/privaren/android/FlingAnimationListener", DoNotGenerateAcw=true)]
	public partial interface IFlingAnimationListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/interface[@name='FlingAnimationListener']/method[@name='onComplete' and count(parameter)=0]"
		[Register ("onComplete", "()V", "")]
		void OnComplete ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/interface[@name='FlingAnimationListener']/method[@name='onMove' and count(parameter)=2]"
		[Register ("onMove", "(FF)V", "")]
		void OnMove (float p0, float p1);
	}

	public partial class MoveEventArgs : global::System.EventArgs {

		/// <summary>
		/// Carries the two floats from OnMove to OnMoveHandler subscribers unchanged and in the
		/// same order. Both are read-only after construction.
		/// </summary>
		public MoveEventArgs (float p0, float p1)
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

	[global::Android.Runtime.Register ("mono/com/privaren/android/FlingAnimationListenerImplementor")]
	internal sealed partial class IFlingAnimationListenerImplementor : global::Java.Lang.Object, IFlingAnimationListener {

		/// <summary>
		/// The object given at construction, passed as the sender argument of every handler
		/// invocation.
		/// </summary>
		object sender;

		/// <summary>
		/// Starts a Java peer of type mono/com/privaren/android/FlingAnimationListenerImplementor
		/// with its no-argument signature and hands the local reference to the base.
		/// FinishCreateInstance then runs the Java constructor before sender is stored.
		/// </summary>
		public IFlingAnimationListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/privaren/android/FlingAnimationListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler OnCompleteHandler;
#pragma warning restore 0649

		public void OnComplete ()
		{
			// The delegate is copied to a local first, so the null check and the call use the same
			// delegate even if the field changes in between. With no handler, the callback does
			// nothing.
			var __h = OnCompleteHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

#pragma warning disable 0649
		public EventHandler<MoveEventArgs> OnMoveHandler;
#pragma warning restore 0649

		/// <summary>
		/// For example, OnMove(3.5f, -2f) gives handlers P0 = 3.5 and P1 = -2.
		/// </summary>
		public void OnMove (float p0, float p1)
		{
			var __h = OnMoveHandler;
			if (__h != null)
				__h (sender, new MoveEventArgs (p0, p1));
		}

		/// <summary>
		/// True only when both handler fields are null. A single subscribed handler makes it false.
		/// </summary>
		internal static bool __IsEmpty (IFlingAnimationListenerImplementor value)
		{
			return value.OnCompleteHandler == null && value.OnMoveHandler == null;
		}
	}
}
